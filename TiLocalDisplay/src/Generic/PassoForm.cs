/*
 * Builds the frame each step shares: panelGrid filling the window, panelInfo on the left with the
 * information, validity and saved labels, and a bottom row with Back, a flow of Save and Save As,
 * and a third column for the step's own button. Subclasses add their controls to the protected
 * panels and call SetTexts, which fills the title, the button texts and both status labels from
 * GenericUtility.CurrentProject. Saving goes through GenericUtility.Save and then refreshes the
 * texts. Back closes the step, and closing shows the window passed to the constructor again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using calravia.common.Exceptions;
using Janus.Windows.EditControls;

namespace calravia.TiLocalDisplay.Generic
{
    /// <summary>
    /// Layout shared by the steps of a project (Passo2, Passo3): the grid, an information panel
    /// with the project's validity and saved state, and the buttons row; the previous window comes
    /// back when the step closes.
    /// </summary>
    public abstract class PassoForm : DevComponents.DotNetBar.Office2007Form
    {
        #region Fields

        /// <summary>
        /// Each shown caller passes itself here: StartMenu for Passo2, Passo2 for Passo3.
        /// </summary>
        private readonly Form _previous;

        protected Panel panelGrid;
        protected Panel panelInfo;
        protected Label labelInfo;
        private Label labelValidity;
        private Label labelSaved;
        protected TableLayoutPanel tableLayoutPanelCtrl;
        protected UIButton uiButtonBack;
        protected FlowLayoutPanel flowLayoutPanelFile;
        private UIButton uiButtonSave;
        private UIButton uiButtonSaveAs;

        #endregion

        #region Constructors

        protected PassoForm(Form previous, string name)
        {
            _previous = previous;

            panelGrid = new Panel();
            panelInfo = new Panel();
            labelInfo = new Label();
            labelValidity = new Label();
            labelSaved = new Label();
            tableLayoutPanelCtrl = new TableLayoutPanel();
            uiButtonBack = new UIButton();

            labelInfo.Location = new Point(10, 10);
            labelInfo.Size = new Size(180, 40);
            labelInfo.Name = "labelInfo";
            labelInfo.Tag = "standardForm/label";
            labelValidity.Location = new Point(10, 180);
            labelValidity.Size = new Size(180, 40);
            labelValidity.Name = "labelValidity";
            labelSaved.Location = new Point(10, 230);
            labelSaved.Size = new Size(180, 40);
            labelSaved.Name = "labelSaved";
            panelInfo.Controls.Add(labelInfo);
            panelInfo.Controls.Add(labelValidity);
            panelInfo.Controls.Add(labelSaved);
            panelInfo.Dock = DockStyle.Left;
            panelInfo.Width = 200;
            panelInfo.Tag = "plugInForm/panel";

            panelGrid.Dock = DockStyle.Fill;

            uiButtonBack.Size = new Size(120, 30);
            uiButtonBack.Name = "uiButtonBack";
            uiButtonBack.Tag = "standardForm/buttonsBack";
            uiButtonBack.Click += new EventHandler(uiButtonBack_Click);

            flowLayoutPanelFile = new FlowLayoutPanel();
            uiButtonSave = new UIButton();
            uiButtonSaveAs = new UIButton();
            uiButtonSave.Size = new Size(120, 30);
            uiButtonSave.Name = "uiButtonSave";
            uiButtonSave.Click += new EventHandler(uiButtonSave_Click);
            uiButtonSaveAs.Size = new Size(120, 30);
            uiButtonSaveAs.Name = "uiButtonSaveAs";
            uiButtonSaveAs.Click += new EventHandler(uiButtonSaveAs_Click);
            flowLayoutPanelFile.Controls.Add(uiButtonSave);
            flowLayoutPanelFile.Controls.Add(uiButtonSaveAs);
            flowLayoutPanelFile.Dock = DockStyle.Fill;

            // Three columns: Back at 130, the file buttons taking the rest, and 130 for the step's
            // own button in column 2, which subclasses may widen.
            tableLayoutPanelCtrl.ColumnCount = 3;
            tableLayoutPanelCtrl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            tableLayoutPanelCtrl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanelCtrl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130F));
            tableLayoutPanelCtrl.Controls.Add(uiButtonBack, 0, 0);
            tableLayoutPanelCtrl.Controls.Add(flowLayoutPanelFile, 1, 0);
            tableLayoutPanelCtrl.Dock = DockStyle.Bottom;
            tableLayoutPanelCtrl.Height = 40;
            tableLayoutPanelCtrl.Tag = "plugInForm/tableLayoutPanel";

            // Docking lays out the last-added control first: the buttons row takes the full width
            // at the bottom, panelInfo takes the left of what remains, and panelGrid fills the
            // rest.
            Controls.Add(panelGrid);
            Controls.Add(panelInfo);
            Controls.Add(tableLayoutPanelCtrl);

            // Position, size and window state come from the shared GenericUtility.FormDimension,
            // so every step opens with the same geometry.
            FormDimension fd = GenericUtility.FormDimension;
            StartPosition = FormStartPosition.Manual;
            Location = new Point(fd.left, fd.top);
            Size = new Size(fd.width, fd.height);
            WindowState = fd.fws;
            Name = name;
            Tag = "standardForm/mainOffice2007Form";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Blank images stand in for the missing art; the count is what the grids index.
        /// </summary>
        internal static ImageList BlankImages(int count, int side)
        {
            // Each bitmap is side by side pixels; for example, BlankImages(9, 96) gives nine 96x96
            // images at indexes 0 to 8.
            ImageList imgList = new ImageList();
            imgList.ImageSize = new Size(side, side);
            for (int i = 0; i < count; i++)
                imgList.Images.Add(new Bitmap(side, side));
            return imgList;
        }

        /// <summary>
        /// Texts from the current language; called again after a language change.
        /// </summary>
        internal virtual void SetTexts()
        {
            // A project with no file yet shows the software's name in the title; one with a file
            // shows the name as FormatFileName renders it.
            if (GenericUtility.CurrentProject.Name != null)
                Text = GenericUtility.FormatFileName(GenericUtility.CurrentProject.Name);
            else
                Text = ConfiguratorAttributes.SoftwareFriendlyName;
            uiButtonBack.Text = GenericUtility.RM.GetString("back");
            uiButtonSave.Text = GenericUtility.RM.GetString("save");
            uiButtonSaveAs.Text = GenericUtility.RM.GetString("saveas");
            // The status labels are refreshed here, so a language change or a save reaches them
            // too.
            ValidityIcon();
            SaveIcon();
        }

        public void ValidityIcon()
        {
            // Any validity other than valid shows the red not-valid text.
            bool valid = GenericUtility.CurrentProject.ProjectValidity == ProjectValidity.valid;
            labelValidity.Text = GenericUtility.RM.GetString(valid ? "projectvalid" : "projectnotvalid");
            labelValidity.ForeColor = valid ? Color.DarkGreen : Color.Red;
        }

        public void SaveIcon()
        {
            // Only ProjectState.saved counts as saved; every other state shows the not-saved text.
            bool saved = GenericUtility.CurrentProject.projectState == ProjectState.saved;
            labelSaved.Text = GenericUtility.RM.GetString(saved ? "projectsaved" : "projectnotsaved");
        }

        /// <summary>
        /// Asks the user for a file; null when the dialog is cancelled.
        /// </summary>
        protected string AskFile(string filterKey)
        {
            // This is a save dialog, because the steps write to the chosen file. Filter is the
            // resource string named by filterKey.
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = GenericUtility.RM.GetString(filterKey);
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return null;
                return dlg.FileName;
            }
        }

        /// <summary>
        /// Saves the project in the file; the title shows the file and SaveIcon the saved state.
        /// </summary>
        internal void SaveProject(string file)
        {
            try
            {
                // A failed save shows its message and still goes on to SetTexts, so the title and
                // labels show whatever state the project holds after the attempt.
                GenericUtility.Save(file);
            }
            catch (BTException ex)
            {
                MessageBox.Show(ex.Message, GenericUtility.RM.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            SetTexts();
        }

        #endregion

        #region Events

        private void uiButtonSave_Click(object sender, EventArgs e)
        {
            // Save reuses the project's file when it has one and asks only when Name is null; Save
            // As always asks.
            string file = GenericUtility.CurrentProject.Name ?? AskFile("tilocalfiles");
            if (file != null)
                SaveProject(file);
        }

        private void uiButtonSaveAs_Click(object sender, EventArgs e)
        {
            string file = AskFile("tilocalfiles");
            if (file != null)
                SaveProject(file);
        }

        private void uiButtonBack_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Subclasses clear their own GenericUtility reference and Navi before calling this; then
        /// the previous window is shown again.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            _previous.Show();
        }

        #endregion
    }
}
