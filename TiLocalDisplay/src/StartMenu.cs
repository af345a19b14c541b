/*
 * Shows the start window and begins each way into a project: a new one from the template of the
 * chosen function, a saved file checked by its HMAC, or a configuration uploaded from the display,
 * each ending in ShowPasso2. It also runs the firmware update, opening the service pack on a
 * BackgroundForm before the protocol wizard, and switches the language. Each project path sets
 * GenericUtility.Action and a fresh GenericUtility.CurrentProject before Passo2 is built, because
 * Passo2 reads the project's function and the XML in its constructor.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using calravia.common.Exceptions;
using calravia.TiLocalDisplay.Generic;
using calravia.TiLocalDisplay.Managers;
using calravia.TiLocalDisplay.Protocol;
using Janus.Windows.EditControls;

namespace calravia.TiLocalDisplay
{
    /// <summary>
    /// Start window (Navi.startMenu): new project of a function, open a project, upload from the
    /// device, update the firmware and change the language.
    /// </summary>
    public class StartMenu : DevComponents.DotNetBar.Office2007Form
    {
        #region Controls

        private Panel panelMain;
        private UIGroupBox groupBoxFunction;
        private UIRadioButton radioScenari;
        private UIRadioButton radioTermo;
        private UIRadioButton radioDiff;
        private UIButton uiButtonNew;
        private UIButton uiButtonOpen;
        private UIButton uiButtonUpload;
        private UIButton uiButtonFirmware;
        private UIButton uiButtonLanguage;

        #endregion

        #region Constructors

        public StartMenu()
        {
            // The controls have to exist before SetTexts fills them.
            InitializeComponent();
            SetTexts();
            GenericUtility.ThemeParser.ApplyTheme(this);
        }

        #endregion

        #region Methods

        /// <summary>
        /// The four side buttons stack at x 390, 45 pixels apart, at y 30, 75, 120 and 165.
        /// radioScenari starts checked, so Scenari is the default function.
        /// </summary>
        private void InitializeComponent()
        {
            panelMain = new Panel();
            groupBoxFunction = new UIGroupBox();
            radioScenari = new UIRadioButton();
            radioTermo = new UIRadioButton();
            radioDiff = new UIRadioButton();
            uiButtonNew = new UIButton();
            uiButtonOpen = new UIButton();
            uiButtonUpload = new UIButton();
            uiButtonFirmware = new UIButton();
            uiButtonLanguage = new UIButton();

            radioScenari.Location = new Point(15, 25);
            radioScenari.Size = new Size(300, 24);
            radioScenari.Checked = true;
            radioTermo.Location = new Point(15, 55);
            radioTermo.Size = new Size(300, 24);
            radioDiff.Location = new Point(15, 85);
            radioDiff.Size = new Size(300, 24);

            groupBoxFunction.Location = new Point(20, 20);
            groupBoxFunction.Size = new Size(340, 160);
            groupBoxFunction.Tag = "groupBox";
            groupBoxFunction.Controls.Add(radioScenari);
            groupBoxFunction.Controls.Add(radioTermo);
            groupBoxFunction.Controls.Add(radioDiff);

            uiButtonNew.Location = new Point(15, 118);
            uiButtonNew.Size = new Size(200, 30);
            uiButtonNew.Name = "uiButtonNew";
            uiButtonNew.Click += new EventHandler(uiButtonNew_Click);
            groupBoxFunction.Controls.Add(uiButtonNew);

            UIButton[] buttons = { uiButtonOpen, uiButtonUpload, uiButtonFirmware, uiButtonLanguage };
            string[] names = { "uiButtonOpen", "uiButtonUpload", "uiButtonFirmware", "uiButtonLanguage" };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new Point(390, 30 + i * 45);
                buttons[i].Size = new Size(250, 34);
                buttons[i].Name = names[i];
                buttons[i].Tag = "standardForm/buttonsNext";
                panelMain.Controls.Add(buttons[i]);
            }
            uiButtonOpen.Click += new EventHandler(uiButtonOpen_Click);
            uiButtonUpload.Click += new EventHandler(uiButtonUpload_Click);
            uiButtonFirmware.Click += new EventHandler(uiButtonFirmware_Click);
            uiButtonLanguage.Click += new EventHandler(uiButtonLanguage_Click);

            panelMain.Dock = DockStyle.Fill;
            panelMain.Tag = "plugInForm/panel";
            panelMain.Controls.Add(groupBoxFunction);

            Controls.Add(panelMain);
            ClientSize = new Size(680, 260);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Name = "StartMenu";
            Tag = "standardForm/mainOffice2007Form";
        }

        /// <summary>
        /// Texts from the current language; called again after a language change.
        /// </summary>
        private void SetTexts()
        {
            Text = ConfiguratorAttributes.SoftwareFriendlyName + " " + ConfiguratorAttributes.SoftwareVersion;
            groupBoxFunction.Text = GenericUtility.RM.GetString("chooseFunction");
            radioScenari.Text = GenericUtility.GetFunctionDescFromConf((int)Functions.Scenari);
            // The thermoregulation radio shows MODa's description, and SelectedFunction maps it to
            // MODa only, so a new project from here is never MODb.
            radioTermo.Text = GenericUtility.GetFunctionDescFromConf((int)Functions.TermoregolazioneMODa);
            radioDiff.Text = GenericUtility.GetFunctionDescFromConf((int)Functions.DiffusioneSonora);
            uiButtonNew.Text = GenericUtility.RM.GetString("newproject");
            uiButtonOpen.Text = GenericUtility.RM.GetString("openproject");
            uiButtonUpload.Text = GenericUtility.RM.GetString("uploadconf");
            uiButtonFirmware.Text = GenericUtility.RM.GetString("updatefirmware");
            uiButtonLanguage.Text = GenericUtility.RM.GetString("changelanguage");
        }

        /// <summary>
        /// The radios are tested in order, and Scenari is the fallback when neither of the other
        /// two is checked.
        /// </summary>
        internal Functions SelectedFunction
        {
            get
            {
                if (radioTermo.Checked)
                    return Functions.TermoregolazioneMODa;
                if (radioDiff.Checked)
                    return Functions.DiffusioneSonora;
                return Functions.Scenari;
            }
        }

        /// <summary>
        /// A fresh template of the chosen function, shown in Passo2.
        /// </summary>
        internal void NewProject(Functions function)
        {
            // Action is set and the template loaded before the function is written into the XML.
            GenericUtility.Action = Generic.Action.New;
            GenericUtility.GetXMLfromDLL();
            XMLManager.SetProjectFunction(function);
            // A new project has no Name, so its first Save asks for a file.
            GenericUtility.CurrentProject = new CurrentProject();
            GenericUtility.CurrentProject.Function = function;
            ShowPasso2();
        }

        /// <summary>
        /// Opens a saved project: its XML holds when its HMAC does, then Passo2 shows it; a
        /// tampered file or a file that is no project changes nothing.
        /// </summary>
        internal void OpenProject(string file)
        {
            // The document read is TiLocalDisplay.xml in the temporary folder, after
            // GenericUtility.Load of the chosen file. Any exception from either step, not only
            // BTException, is logged and shown as a load error.
            XmlDocument doc = new XmlDocument();
            try
            {
                GenericUtility.Load(file);
                doc.Load(Path.Combine(AppFolderManager.GetFolder(FolderTypes.TemporaryFolder), "TiLocalDisplay.xml"));
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex, "[StartMenu][OpenProject]");
                MessageBox.Show(GenericUtility.RM.GetString("errorfileload"), GenericUtility.RM.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Only a matching HMAC under GenericUtility.Key lets the document replace
            // XMLManager.XmlDoc; until then the previous document and project stay.
            if (!GenericUtility.CompareHMAC(GenericUtility.Key, doc))
            {
                MessageBox.Show(GenericUtility.RM.GetString("corruptedFile"), GenericUtility.RM.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            XMLManager.XmlDoc = doc;
            GenericUtility.Action = Generic.Action.Open;
            GenericUtility.CurrentProject = new CurrentProject();
            // Name holds the opened file, so Save writes back to it, and the project starts as
            // saved.
            GenericUtility.CurrentProject.Name = file;
            GenericUtility.CurrentProject.Function = XMLManager.GetProjectFunction();
            GenericUtility.CurrentProject.projectState = ProjectState.saved;
            ShowPasso2();
        }

        /// <summary>
        /// The protocol wizard uploads the display's configuration into the template; when it
        /// succeeds Passo2 shows it as a new, unsaved project.
        /// </summary>
        internal void UploadProject()
        {
            using (ProtocolOperations wizard = new ProtocolOperations(this, ProtocolOperations.ProtocolOperation.UploadConf))
            {
                wizard.ShowDialog(this);
                // A false FormOperationResult leaves the start menu and the current project as
                // they were.
                if (!wizard.FormOperationResult)
                    return;
            }
            GenericUtility.Action = Generic.Action.Upload;
            GenericUtility.CurrentProject = new CurrentProject();
            // The function is read from the uploaded XML. Name stays null, so the project saves
            // like a new one.
            GenericUtility.CurrentProject.Function = XMLManager.GetProjectFunction();
            ShowPasso2();
        }

        /// <summary>
        /// Opens the service pack on a background form, then the protocol wizard updates the
        /// display's firmware from it; a service pack that is refused stops with its message.
        /// </summary>
        internal void UpdateFirmware(string servicePack)
        {
            try
            {
                // Only a BTException thrown out of StartBackgroundFormWork is shown here and stops
                // before the wizard.
                GenericUtility.StartBackgroundFormWork(OpenServicePack, GenericUtility.RM.GetString("wait"), servicePack);
            }
            catch (BTException ex)
            {
                MessageBox.Show(ex.Message, GenericUtility.RM.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            using (ProtocolOperations wizard = new ProtocolOperations(this, ProtocolOperations.ProtocolOperation.UpdateFirmwareBootloader))
            {
                wizard.ShowDialog(this);
            }
        }

        /// <summary>
        /// FileManager.OpenFirmware in the shape of GenericUtility.Deleg: args holds the file.
        /// </summary>
        private static void OpenServicePack(object[] args, BackgroundWorker worker, DoWorkEventArgs e)
        {
            // args[0] is the service-pack path passed to StartBackgroundFormWork. worker and e are
            // handed on unchanged to OpenFirmware.
            FileManager.OpenFirmware((string)args[0], worker, e);
        }

        /// <summary>
        /// Asks the user for a file to open; null when the dialog is cancelled.
        /// </summary>
        private string AskFile(string filterKey)
        {
            // Unlike PassoForm's AskFile, this one picks an existing file to open.
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = GenericUtility.RM.GetString(filterKey);
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return null;
                return dlg.FileName;
            }
        }

        /// <summary>
        /// Passo2 on the project in XMLManager.XmlDoc; the start menu comes back when it closes.
        /// </summary>
        internal void ShowPasso2()
        {
            // p2 and Navi are shared state; Passo2 resets both when it closes and then shows this
            // hidden form again.
            GenericUtility.p2 = new Passo2(this);
            GenericUtility.Navi = Navi.passo2;
            Hide();
            GenericUtility.p2.Show();
        }

        #endregion

        #region Events

        private void uiButtonNew_Click(object sender, EventArgs e)
        {
            try
            {
                NewProject(SelectedFunction);
            }
            catch (BTException ex)
            {
                MessageBox.Show(ex.Message, GenericUtility.RM.GetString("error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void uiButtonOpen_Click(object sender, EventArgs e)
        {
            string file = AskFile("tilocalfiles");
            if (file != null)
                OpenProject(file);
        }

        private void uiButtonUpload_Click(object sender, EventArgs e)
        {
            UploadProject();
        }

        private void uiButtonFirmware_Click(object sender, EventArgs e)
        {
            string file = AskFile("servicepackfiles");
            if (file != null)
                UpdateFirmware(file);
        }

        private void uiButtonLanguage_Click(object sender, EventArgs e)
        {
            // SetTexts runs after the change so every string is reloaded in the new language.
            GenericUtility.ChangeLanguage(this);
            SetTexts();
        }

        #endregion
    }
}
