/*
 * A read-only log view built on the smart property grid, where each message is appended as a root
 * category row with an icon picked by message type. A running counter supplies the row ids, and
 * the newest row is kept selected: any selection of another row is redirected to the row with id
 * Id - 1. Long messages are measured so that their rows get two or three times the normal height.
 * Clear must go through this class so that the counter restarts at zero.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VisualHint.SmartPropertyGrid;


namespace calravia.common.Grids.PropertyGrids
{
    public class PrpProtocolOperations : VisualHint.SmartPropertyGrid.PropertyGrid
    {
        #region Constructor(s)

        public PrpProtocolOperations()
        {
            DoubleBuffered = false;

            ToolTipMode = ToolTipModes.All;
            
            ReadOnlyVisual = ReadOnlyVisuals.Forecolor;

            // Uses the feel registered under the name "list" as the default interaction for rows.
            DefaultFeel = GetRegisteredFeel("list");
           
            //borders and back color grid
            DrawingManager = DrawManagers.Light;
            // Replaces the stock light manager with the custom one. The cast below works because
            // ProtocolDrawManager derives from LightColorDrawManager.
            DrawManager = new ProtocolDrawManager();
                       
            
            ( DrawManager as LightColorDrawManager ).UseBoldFontForCategories = false;



            // Sets the colour that ProtocolDrawManager uses to fill a selected, focused row.
            DrawManager.Grid.SelectedBackColor = Color.LightGray;
            DrawManager.Grid.SelectedNotFocusedBackColor = Color.LightGray;

            HighlightedTextColor = Color.Black;

            
            
            CommentsVisibility = false;
            PropertyVerticalMargin = 15;
            GridColor = Color.Gray;
            GridBackColor = Color.WhiteSmoke;

            Font = new Font("Tahoma", 9.0F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));

            
            // Sets the left column width to zero.
            LeftColumnWidth = 0;
            
            InitializeComponent();
            // Must follow InitializeComponent, which is where newImgList is created and loaded.
            SetImages(newImgList);
        }
        #endregion


        #region Object Methods

        public void Clear()
        {
            base.Clear();
            // Restarts row ids at 0 so that the next message gets id 0 and the Id - 1 lookup
            // matches the rows that now exist.
            ResetID();

        }        
        #endregion

       
        #region propagazione Selezione
        /// <summary>
        /// Holds the id of the next row to append, so the newest row always has id Id - 1.
        /// </summary>
        protected int Id = 0; //progressivo di selezione riga
        protected bool _noSelect = true;
        protected override void OnPropertySelected(PropertySelectedEventArgs e)
        {
            base.OnPropertySelected(e);

            if (e.PropertyEnum.Property != null)
            {
                // If any row other than the newest is picked, the selection is moved back to the
                // newest row.
                if (e.PropertyEnum.Property.Id != Id - 1)
                {
                    _noSelect = true;

                    SelectProperty(FindProperty(Id - 1));
                    _noSelect = false;
                }
            }
        }


        public void ResetID()
        {
            Id = 0;
        }

        #endregion

        #region Operation management
        public void AddOperation(PrpGridMessageType prpGridMessageType,
             string operationText)
        {
            // Errors while adding, scrolling or selecting are swallowed, so a failed log line
            // never reaches the caller.
            try
            {
                VisualHint.SmartPropertyGrid.PropertyEnumerator pe = AddOperationAction(prpGridMessageType,
                 operationText);
                //questo  posiziona la scroll bar verticale alla fine
                EnsureVisible(pe);
                //seleziona la riga aggiunta
                _noSelect = true;
                SelectProperty(pe);
                _noSelect = false;                
            }
            catch (Exception)
            {
            }
        }

        //aggiunge l'operazione ma non scrolla giù la vista opertazioni
        public void AddOperationWithoutScrollDown(PrpGridMessageType prpGridMessageType,
          string operationText)
        {
            // Unlike AddOperation, this leaves the scroll position and selection alone and passes
            // any error on to the caller.
            try
            {
                AddOperationAction(prpGridMessageType,
                 operationText);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Takes the current Id as the row id and then increments it, so ids run 0, 1, 2 in
        /// insertion order.
        /// </summary>
        private VisualHint.SmartPropertyGrid.PropertyEnumerator AddOperationAction(PrpGridMessageType prpGridMessageType,
            string operationText)
        {
            //aggiunge riga sfruttando il progressivo per l'id
            VisualHint.SmartPropertyGrid.PropertyEnumerator pe = AppendRootCategory(Id++, operationText);

            //trovo le larghezze per gestire le vari righe o quantomeno separarle con uno spazio
            System.Drawing.SizeF size;
            // The text is measured with a temporary Graphics, which is disposed right after
            // measuring.
            using (Graphics graf = CreateGraphics())
                size = graf.MeasureString(operationText, Font);
            pe.Property.HeightMultiplier = 1;
            // With Width 300 the limits are 260 and 460: text measuring 300 wide gets double
            // height and text measuring 500 wide gets triple height.
            if ((size.Width > Width - 40) && size.Width < (2 * Width - 140)) pe.Property.HeightMultiplier = 2;
            else if (size.Width > 2 * Width - 140) pe.Property.HeightMultiplier = 3;


            // The image is chosen by case name, not by the enum's numeric value; for example
            // Success (3) shows image 4 and Debugmsg (4) shows image 3. Undefinied matches no
            // case, so ImageIndex is not set.
            switch (prpGridMessageType)
            {
                case PrpGridMessageType.Info:
                    pe.Property.ImageIndex = 0;
                    break;
                case PrpGridMessageType.Warning:
                    pe.Property.ImageIndex = 1;
                    break;
                case PrpGridMessageType.Error:
                    pe.Property.ImageIndex = 2;
                    break;
                case PrpGridMessageType.Debugmsg:
                    pe.Property.ImageIndex = 3;
                    break;
                case PrpGridMessageType.Success:
                    pe.Property.ImageIndex = 4;
                    break;
                case PrpGridMessageType.CriticalOperation:
                    pe.Property.ImageIndex = 5;
                    break;
               

            }

            return pe;
        }
        #endregion

        #region Manage Images
        public void SetImages( ImageList imageList)
        {
            
            // Icons are looked up through ImageIndex, so the list's order must match the switch in
            // AddOperationAction.
            ImageList = imageList;          
        }
        #endregion

        /// <summary>
        /// Builds both image lists from the form's resources and gives their six images their key
        /// names.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrpProtocolOperations));
            this.defaultImgList = new System.Windows.Forms.ImageList(this.components);
            this.newImgList = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // defaultImgList
            // 
            this.defaultImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("defaultImgList.ImageStream")));
            this.defaultImgList.TransparentColor = System.Drawing.Color.Transparent;
            this.defaultImgList.Images.SetKeyName(0, "about.png");
            this.defaultImgList.Images.SetKeyName(1, "warning.png");
            this.defaultImgList.Images.SetKeyName(2, "delete.png");
            this.defaultImgList.Images.SetKeyName(3, "bug_yellow.png");
            this.defaultImgList.Images.SetKeyName(4, "check2.png");
            this.defaultImgList.Images.SetKeyName(5, "");
            // 
            // newImgList
            // 
            this.newImgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("newImgList.ImageStream")));
            this.newImgList.TransparentColor = System.Drawing.Color.Transparent;
            this.newImgList.Images.SetKeyName(0, "info");
            this.newImgList.Images.SetKeyName(1, "warning");
            this.newImgList.Images.SetKeyName(2, "error");
            this.newImgList.Images.SetKeyName(3, "bug");
            this.newImgList.Images.SetKeyName(4, "op_simple");
            this.newImgList.Images.SetKeyName(5, "op_title");
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The numeric values are not used as image indexes; AddOperationAction maps each name to
        /// its icon.
        /// </summary>
        public enum PrpGridMessageType
        {
            Undefinied = -1,
            Info = 0,
            Warning = 1,
            Error = 2,
            Success = 3,
            Debugmsg = 4,
            CriticalOperation = 5,
            
        }

        private System.Windows.Forms.ImageList defaultImgList;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The list actually given to the grid; in order it holds info, warning, error, bug,
        /// op_simple and op_title.
        /// </summary>
        private System.Windows.Forms.ImageList newImgList;
    }
}
