/*
 * Shows the second step of a project: a property grid chosen by the project's function, an extra
 * element-handling bar for DiffusioneSonora, and an icon in the information panel. The constructor
 * builds the controls, then the grid, then the texts, then the theme, so SetTexts and ApplyTheme
 * find every control in place. After each element change the grid is refilled from the XML,
 * populated and cross-checked, and each check rewrites the project's validity shown in the panel.
 * Next opens Passo3 with this form as its previous window and hides this one. Closing resets the
 * shared GenericUtility.p2 and Navi to the start menu.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Janus.Windows.EditControls;

namespace calravia.TiLocalDisplay.Generic
{
    /// <summary>
    /// Second step (Navi.passo2): the grid of the project's function; Back returns to the start
    /// menu, Next goes to the general parameters (Passo3).
    /// </summary>
    public class Passo2 : PassoForm
    {
        #region Fields

        private MyPropertyGrid _grid;
        private MyElemHandling _elemHandling;
        private ImageList _imgList;
        private ImageList _imgList2;
        private ImageList _imgBackground;
        private PictureBox pictureBoxIcon;
        private UIButton uiButtonAhead;

        #endregion

        #region Constructors

        /// <summary>
        /// startMenu goes to PassoForm as the window shown again when this step closes.
        /// </summary>
        public Passo2(Form startMenu)
            : base(startMenu, "Passo2")
        {
            // InitializeComponent must come first: the grids built in InitGrid take _imgList and
            // _imgList2, and SetTexts writes to uiButtonAhead.
            InitializeComponent();
            InitGrid();
            // SetTexts follows InitGrid because it calls ChangeButtonsText on _elemHandling, which
            // InitGrid creates only for DiffusioneSonora, and because it shows the validity
            // InitGrid has just set.
            SetTexts();
            GenericUtility.ThemeParser.ApplyTheme(this);
        }

        #endregion

        #region Properties

        internal MyPropertyGrid Grid
        {
            get { return _grid; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The image counts limit the indexes the icon setters can use: _imgList2 has 16 images (0
        /// to 15) and _imgBackground has 9 (0 to 8).
        /// </summary>
        private void InitializeComponent()
        {
            _imgList = BlankImages(4, 16);
            _imgList2 = BlankImages(16, 16);
            _imgBackground = BlankImages(9, 96);

            pictureBoxIcon = new PictureBox();
            pictureBoxIcon.Location = new Point(45, 60);
            pictureBoxIcon.Size = new Size(96, 96);
            panelInfo.Controls.Add(pictureBoxIcon);

            uiButtonAhead = new UIButton();
            uiButtonAhead.Size = new Size(120, 30);
            uiButtonAhead.Name = "uiButtonAhead";
            uiButtonAhead.Tag = "standardForm/buttonsNext";
            uiButtonAhead.Click += new EventHandler(uiButtonAhead_Click);
            tableLayoutPanelCtrl.Controls.Add(uiButtonAhead, 2, 0);
        }

        /// <summary>
        /// The grid of the project's function, filled from XMLManager.XmlDoc.
        /// </summary>
        private void InitGrid()
        {
            // Both thermoregulation modes share one grid class. DiffusioneSonora also gets the
            // element bar docked at the bottom of panelGrid. Every other function falls back to
            // the scenarios grid.
            switch (GenericUtility.CurrentProject.Function)
            {
                case Functions.TermoregolazioneMODa:
                case Functions.TermoregolazioneMODb:
                    _grid = new MyPropertyGridTermo(_imgList, _imgList2);
                    break;
                case Functions.DiffusioneSonora:
                    _grid = new MyPropertyGridDiff(_imgList, _imgList2);
                    // _elemHandling stays null for every other function, and SetTexts checks for
                    // that.
                    _elemHandling = new MyElemHandling(BlankImages(4, 16));
                    Panel panelElem = new Panel();
                    panelElem.Dock = DockStyle.Bottom;
                    panelElem.Height = 44;
                    panelElem.Controls.Add(_elemHandling);
                    panelGrid.Controls.Add(panelElem);
                    break;
                default:
                    _grid = new MyPropertyGridScenarios(_imgList, _imgList2);
                    break;
            }
            panelGrid.Controls.Add(_grid);
            // The grid is added after the element panel, so BringToFront puts it above panelGrid's
            // other children.
            _grid.BringToFront();

            // The order matters: values are filled from the XML before Populate shows them, and
            // IsGridValid is read only after DoCrossCheck has run on the populated grid.
            _grid.FullfillValues();
            _grid.Populate();
            _grid.DoCrossCheck();
            GenericUtility.CurrentProject.ProjectValidity = _grid.IsGridValid ? ProjectValidity.valid : ProjectValidity.noValid;
        }

        internal override void SetTexts()
        {
            base.SetTexts();
            // TermoregolazioneMODb borrows MODa's description, so both modes show the same
            // information text.
            int function = (int)GenericUtility.CurrentProject.Function;
            if (GenericUtility.CurrentProject.Function == Functions.TermoregolazioneMODb)
                function = (int)Functions.TermoregolazioneMODa;
            labelInfo.Text = GenericUtility.GetFunctionDescFromConf(function);
            uiButtonAhead.Text = GenericUtility.RM.GetString("next");
            if (_elemHandling != null)
                _elemHandling.ChangeButtonsText();
        }

        /// <summary>
        /// index must be 0 to 8, the range of _imgBackground; a larger index makes ImageList throw.
        /// </summary>
        public void SetBackgroundIcon(int index)
        {
            pictureBoxIcon.Image = _imgBackground.Images[index];
        }

        /// <summary>
        /// icon must be 0 to 15, the range of _imgList2.
        /// </summary>
        public void SetAutoScenarioIcon(int scenario, int icon)
        {
            pictureBoxIcon.Image = _imgList2.Images[icon];
        }

        /// <summary>
        /// The grid edits the XML and reports a ReturnValue, and ElementChanged decides what
        /// follows from it.
        /// </summary>
        public void AddElement()
        {
            ElementChanged(_grid.AddElement());
        }

        public void DelElement()
        {
            ElementChanged(_grid.DelElement());
        }

        public void MoveElement(XMLManager.MoveWay moveWay)
        {
            ElementChanged(_grid.MoveElement(moveWay));
        }

        /// <summary>
        /// A change of the elements redraws the grid from the XML; a selection outside any element
        /// is told to the user, an element that can't be added, removed or moved changes nothing.
        /// </summary>
        private void ElementChanged(MyPropertyGrid.ReturnValue result)
        {
            switch (result)
            {
                // A done change is redrawn from the XML, marks the project unsaved and refreshes
                // both status labels in the panel.
                case MyPropertyGrid.ReturnValue.done:
                    _grid.FullfillValues();
                    _grid.Populate();
                    _grid.DoCrossCheck();
                    GenericUtility.CurrentProject.ProjectValidity = _grid.IsGridValid ? ProjectValidity.valid : ProjectValidity.noValid;
                    GenericUtility.CurrentProject.projectState = ProjectState.noSaved;
                    ValidityIcon();
                    SaveIcon();
                    break;
                case MyPropertyGrid.ReturnValue.noCatSelected:
                    MessageBox.Show(GenericUtility.RM.GetString("noSourceSelected"), GenericUtility.RM.GetString("warning"),
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    break;
            }
        }

        /// <summary>
        /// Called by the advanced-scenario tabs only, which no function reaches.
        /// </summary>
        public void tabChanged()
        {
        }

        /// <summary>
        /// Called by the advanced-scenario command choice only, which no function reaches.
        /// </summary>
        public void SelectCommand(string command)
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Passo3 gets this form as its previous window, so closing Passo3 shows this hidden form
        /// again; p2 and the grid stay as they are meanwhile.
        /// </summary>
        private void uiButtonAhead_Click(object sender, EventArgs e)
        {
            GenericUtility.p3 = new Passo3(this);
            GenericUtility.Navi = Navi.passo3;
            Hide();
            GenericUtility.p3.Show();
        }

        /// <summary>
        /// Back closes this step. The base OnFormClosed in PassoForm then shows the start menu
        /// again.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            GenericUtility.p2 = null;
            GenericUtility.Navi = Navi.startMenu;
            base.OnFormClosed(e);
        }

        #endregion
    }
}
