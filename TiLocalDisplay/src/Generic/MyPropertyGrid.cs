/*
 * Abstract base for the editable configuration grids. It restyles the inherited TiPropertyGrid
 * look and declares the operations each concrete grid must supply: load fields, build the tree,
 * add, delete, move and cross-check. It also records the value shown when a property is selected.
 * The base constructor runs first, so every setting made here overrides the one made there, such
 * as comment visibility, font size and grid colour. Each selection stores the shown text in
 * _tempValue, which MyPropertyGridDiff reads back in its change handler to restore a rejected
 * edit.
 */
using System.Drawing;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;
using calravia.common.Grids;
using calravia.common.Grids.PropertyGrids;

namespace calravia.TiLocalDisplay.Generic
{
	/// <summary>
	/// classe property grid base
	/// </summary>
    public abstract class MyPropertyGrid : TiPropertyGrid
    {
        #region ENUMS

        /// <summary>
        /// Result of AddElement, DelElement and MoveElement; noCatSelected tells the caller that
        /// the selected property belongs to no element that can be moved or removed.
        /// </summary>
        public enum ReturnValue
        {
            done,
            undone,
            noCatSelected
        }

        #endregion

        #region GENERIC VARIABLES

        /// <summary>
        /// Counter for the next property id while a subclass builds its tree;
        /// MyPropertyGridDiff.Populate resets it to 0 on each rebuild.
        /// </summary>
        protected int _id;
        /// <summary>
        /// Optional second image list; it stays null when the constructor receives none, and
        /// MyPropertyGridDiff checks for null before using it.
        /// </summary>
        protected ImageList _imgList2;
        protected PropertyEnumerator _rootEnum;
        /// <summary>
        /// Display text of the value when its property was selected, which is the value before the
        /// user's next edit.
        /// </summary>
        protected string _tempValue;
        /// <summary>
        /// Outcome of the last DoCrossCheck; as a bool field it reads false until a check sets it.
        /// </summary>
        protected bool _gridValidity;

        #endregion

        #region GENERIC ABSTRACT METHODS

        public abstract void Populate();
        public abstract ReturnValue AddElement();
        public abstract ReturnValue DelElement();
        public abstract ReturnValue MoveElement(XMLManager.MoveWay moveWay);
        public abstract void FullfillValues();
        public abstract bool DoCrossCheck();

        #endregion

        #region GENERIC METHODS

        public bool IsGridValid
        {
            get { return _gridValidity; }
        }

        public PropertyEnumerator RootEnum
        {
            get { return _rootEnum; }
        }

        public string TempValue
        {
            get { return _tempValue; }
        }

        public MyPropertyGrid(ImageList imgList, ImageList imgList2)
        {
            if (imgList2 != null)
                _imgList2 = imgList2;

            ToolTipMode = ToolTipModes.Custom | ToolTipModes.NameColumn | ToolTipModes.ValueColumn;
            ReadOnlyVisual = ReadOnlyVisuals.ValueColumn;
            DefaultFeel = GetRegisteredFeel("list");

            // A new draw manager replaces the one made by the base constructor, so the selected
            // colour has to be set after this line, not before.
            DrawManager = new BTPropertyGridDrawManager();

            DrawManager.Grid.SelectedBackColor = Color.FromArgb(193, 193, 193);
            
            
            CommentsBackColor = Color.Wheat;
            CommentsVisibility = true;
            CommentsHeight = 80;
            GridColor = Color.Gainsboro;
            GridBackColor = Color.WhiteSmoke;
            ImageList = imgList;
            PropertyVerticalMargin = 10;
            LeftColumnWidth = 12;
            Font = new Font("Tahoma", 10f, FontStyle.Regular, GraphicsUnit.Point, 0);
            Dock = DockStyle.Fill;
            Location = new Point(3, 3);
            ColumnsLock = true;
            CommentsLock = true;
        }

        protected override void OnPropertySelected(PropertySelectedEventArgs e)
        {
            base.OnPropertySelected (e);
            // A property without a value leaves _tempValue as it was and puts the comment area
            // back to its normal colour.
            if (e.PropertyEnum.Property.Value != null)
            {
                _tempValue = e.PropertyEnum.Property.Value.DisplayString;
                
                // A value drawn on a red background is mirrored by the comment panel, so the panel
                // colour follows the selected property.
                if (e.PropertyEnum.Property.Value.BackColor == Color.Red)
                    CommentsBackColor = Color.Red;
                else
                    CommentsBackColor = Color.Wheat;
                
            }
            else
                CommentsBackColor = Color.Wheat;
        }

        protected override void OnPropertyExpanded(PropertyExpandedEventArgs e)
        {
            base.OnPropertyExpanded(e);
            // Only properties at depth 0 get the extra ExpandProperty call; nested properties
            // expand with the default behaviour.
            if (e.PropertyEnum.Depth == 0)
            {
                ExpandProperty(e.PropertyEnum, true);
            }
        }

        #endregion
    }
}
