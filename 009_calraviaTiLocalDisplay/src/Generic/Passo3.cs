using System;
using System.Windows.Forms;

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

        #endregion

        #region Constructors

        public Passo3(Form passo2)
            : base(passo2, "Passo3")
        {
            _updateHourTimer = new Timer();
            _updateHourTimer.Interval = 1000;
            _updateHourTimer.Tick += new EventHandler(updateHourTimer_Tick);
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
            if (!_grid.DoCrossCheck())
                GenericUtility.CurrentProject.ProjectValidity = ProjectValidity.noValid;
            _updateHourTimer.Start();
            UpdateHour();
        }

        private void UpdateHour()
        {
            labelInfo.Text = DateTime.Now.ToString("HH.mm");
        }

        #endregion

        #region Events

        private void updateHourTimer_Tick(object sender, EventArgs e)
        {
            UpdateHour();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _updateHourTimer.Stop();
            GenericUtility.p3 = null;
            GenericUtility.Navi = Navi.passo2;
            base.OnFormClosed(e);
        }

        #endregion
    }
}
