/*
 * Base for Janus GridEX views that follow the same IBTView contract as the property grids.
 * Subclasses supply data loading, drawing and validity checks. The base keeps the node's name and
 * validation status and applies one shared visual setup. The named constructor creates the
 * NodeStatus, stores the image list and sets docking, colours, fonts and edit behaviour; the
 * parameterless one leaves all of that at the GridEX defaults and the fields null.
 */
using Janus.Windows.GridEX;

namespace calravia.common.Grids.GridEXes
{
    using calravia.GaldeTix.validation;
    using calravia.common.Grids.PropertyGrids;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public abstract class BTGridEx : GridEX, IBTView
    {
        protected string NodeName;
        /// <summary>
        /// Built from the node name in the named constructor; it stays null after the parameterless
        /// one.
        /// </summary>
        protected NodeStatus CurrentNodeStatus;
        /// <summary>
        /// Not assigned in this class; subclasses give it its value.
        /// </summary>
        protected BTPropertyTag PrpTag;

        #region IBTView Members
        public abstract void SetData(Object data);

        public abstract void Draw(string nodeLabel);

        [Obsolete]
        public abstract bool CheckValidity();

        public abstract bool CheckValidity(ValidityCheckModes validityCheckMode, out NodeStatus nodeStatus);

        #endregion
        #region Ctor

        protected BTGridEx()
        {
        }

        protected BTGridEx(string nodeName, ImageList imageList)
        {
            CurrentNodeStatus = new NodeStatus(nodeName);
            NodeName = nodeName;

            ImageList = imageList;

            Padding = new Padding(0, 0, 0, 0);
            Margin = new Padding(0, 0, 0, 0);
            AllowColumnDrag = false;
            AlternatingRowFormatStyle.BackColor = Color.Empty;
            BackColor = Color.WhiteSmoke;
            // Tooltips appear only on cells the grid marks as having errors.
            CellToolTip = CellToolTip.ShowForCellsWithErrors;
            AllowDelete = InheritableBoolean.True;
            ColumnAutoResize = true;
            ControlStyle.ControlTextColor = Color.Black;
            Dock = DockStyle.Fill;
            FocusCellFormatStyle.BackColor = Color.LightGray;
            FocusStyle = FocusStyle.None;
            Font = new Font("Tahoma", 9);
            GridLineColor = Color.DimGray;
            GridLineStyle = GridLineStyle.Dotted;
            GroupByBoxVisible = false;
            HideSelection = HideSelection.Highlight;
            Office2007ColorScheme = Office2007ColorScheme.Custom;
            RowFormatStyle.BackColor = Color.WhiteSmoke;
            RowFormatStyle.BackColorGradient = Color.Gainsboro;
            RowFormatStyle.BackgroundGradientMode = BackgroundGradientMode.Vertical;
            SelectedFormatStyle.BackColor = Color.LightGray;            
            SelectedInactiveFormatStyle.BackColor = Color.WhiteSmoke;
            ThemedAreas = ThemedArea.None;
            TreeLineColor = Color.DimGray;
            // Edited values are pushed to the grid as they change, not only when the cell is left.
            UpdateMode = UpdateMode.WhenValueChanges;
            VisualStyle = VisualStyle.Office2007;
            VisualStyleAreas.CheckBoxStyle = VisualStyle.Office2007;

            TableHeaderFormatStyle.BackColor = Color.WhiteSmoke;
            TableHeaderFormatStyle.BackColorGradient = Color.Gainsboro;
            TableHeaderFormatStyle.BackgroundGradientMode = BackgroundGradientMode.Diagonal;
            TableHeaderFormatStyle.FontBold = TriState.True;
            TableHeaderFormatStyle.ForeColor = Color.OrangeRed;
            TableHeaders = InheritableBoolean.True;
            AllowDelete = InheritableBoolean.True;
            // Only one row can be selected at a time.
            SelectionMode = SelectionMode.One;                   
        }
        #endregion
    }
}
