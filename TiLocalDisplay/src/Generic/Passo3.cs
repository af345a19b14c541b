/*
 * Shows the third step: the general-parameters grid, a clock in the information label, and buttons
 * that export the project's function to CSV or download the configuration to the display. The
 * constructor adds Export to the file-buttons row and Download to column 2 of the buttons row
 * before InitGrid and SetTexts use them. A one-second timer, shared with the grid, refreshes the
 * hour. The timer starts at the end of InitGrid and stops when the form closes, which also clears
 * GenericUtility.p3 and sets Navi back to passo2.
 */
using System;
using System.Windows.Forms;
using calravia.common.Exceptions;
using calravia.TiLocalDisplay.Protocol;
using Janus.Windows.EditControls;

namespace calravia.TiLocalDisplay.Generic
{
    /// <summary>
    /// Third step (Navi.passo3): the display's general parameters, with the hour shown by its
    /// timer; Back returns to Passo2.
    /// </summary>
    public class Passo3 : PassoForm
    {
        #region Fields

        private MyPropertyGridParamGen _grid;
        private Timer _updateHourTimer;
        private UIButton uiButtonExport;
        private UIButton uiButtonDownload;

        #endregion

        #region Constructors

        public Passo3(Form passo2)
            : base(passo2, "Passo3")
        {
            // The timer has to exist before InitGrid, because the grid receives it.
            _updateHourTimer = new Timer();
            _updateHourTimer.Interval = 1000;
            _updateHourTimer.Tick += new EventHandler(updateHourTimer_Tick);
            uiButtonExport = new UIButton();
            uiButtonExport.Size = new System.Drawing.Size(120, 30);
            uiButtonExport.Name = "uiButtonExport";
            uiButtonExport.Click += new EventHandler(uiButtonExport_Click);
            flowLayoutPanelFile.Controls.Add(uiButtonExport);
            uiButtonDownload = new UIButton();
            uiButtonDownload.Size = new System.Drawing.Size(160, 30);
            uiButtonDownload.Name = "uiButtonDownload";
            uiButtonDownload.Click += new EventHandler(uiButtonDownload_Click);
            // PassoForm gives column 2 a width of 130; 170 leaves room for the 160-wide download
            // button.
            tableLayoutPanelCtrl.ColumnStyles[2].Width = 170F;
            tableLayoutPanelCtrl.Controls.Add(uiButtonDownload, 2, 0);
            InitGrid();
            SetTexts();
            GenericUtility.ThemeParser.ApplyTheme(this);
        }

        #endregion

        #region Properties

        internal MyPropertyGridParamGen Grid
        {
            get { return _grid; }
        }

        #endregion

        #region Methods

        private void InitGrid()
        {
            _grid = new MyPropertyGridParamGen(BlankImages(4, 16), BlankImages(7, 16), _updateHourTimer);
            panelGrid.Controls.Add(_grid);
            _grid.FullfillValues();
            _grid.Populate();
            // A failed cross-check can only lower validity here; a passing one leaves the value
            // Passo2 set.
            if (!_grid.DoCrossCheck())
                GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.noValid;
            _updateHourTimer.Start();
            // Called once right away, so the label is right before the first tick a second later.
            UpdateHour();
        }

        internal override void SetTexts()
        {
            base.SetTexts();
            uiButtonExport.Text = GenericUtility.RM.GetString("exportcsv");
            uiButtonDownload.Text = GenericUtility.RM.GetString("downloadconf");
        }

        /// <summary>
        /// Writes the project's function to a CSV file.
        /// </summary>
        internal void ExportProject(string file)
        {
            try
            {
                // Only BTException is caught and shown; other exceptions leave this method.
                ExportCsv.Export(XMLManager.GetProjectFunction(), file);
            }
            catch (BTException ex)
            {
                MessageBox.Show(ex.Message, GenericUtility.RM.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The protocol wizard downloads the project to the display.
        /// </summary>
        internal void DownloadProject()
        {
            using (ProtocolOperations wizard = new ProtocolOperations(this, ProtocolOperations.ProtocolOperation.DownloadConf))
            {
                wizard.ShowDialog(this);
            }
        }

        private void UpdateHour()
        {
            // HH.mm gives a 24-hour time with a dot, e.g. 14.05. It overwrites labelInfo, the
            // information label PassoForm places at the top of the panel.
            labelInfo.Text = DateTime.Now.ToString("HH.mm");
        }

        #endregion

        #region Events

        private void updateHourTimer_Tick(object sender, EventArgs e)
        {
            UpdateHour();
        }

        private void uiButtonExport_Click(object sender, EventArgs e)
        {
            string file = AskFile("csvfiles");
            if (file != null)
                ExportProject(file);
        }

        private void uiButtonDownload_Click(object sender, EventArgs e)
        {
            DownloadProject();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The timer is stopped first, so its ticks no longer update this closed form's label.
            _updateHourTimer.Stop();
            GenericUtility.p3 = null;
            GenericUtility.Navi = Navi.passo2;
            base.OnFormClosed(e);
        }

        #endregion
    }
}
