/*
 * Runs a serial-port wizard that finds COM ports, lets the user pick one port or a range, and then
 * runs a firmware update, configuration upload or configuration download on a BackgroundWorker
 * before showing the outcome. Control moves through _currentStep. InitWizardControls lays out the
 * form for the current step and starts the worker for the search and device steps, while
 * RunWorkerCompleted, progress reports and the Ahead and Back buttons change the step and call it
 * again. Each job writes an OperationResult into its DoWorkEventArgs, which is kept in
 * _doWorkEventArgs and read later on the UI thread to report success, error or abort. What the
 * Cancel button does depends on _currentCancelButtonMode, and FormOperationResult tells the caller
 * whether the job succeeded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using AMS.Profile;
using AlreNo;
using calravia.common.Exceptions;
using calravia.TiLocalDisplay.Generic;
using calravia.TiLocalDisplay.Managers;
using Janus.Windows.EditControls;
using GaldeTix;
namespace calravia.TiLocalDisplay.Protocol
{
    public partial class ProtocolOperations : DevComponents.DotNetBar.Office2007Form, ProtocolWizard
    {
        #region Enums-Constant-Variables
        /// <summary>
        /// The operation chosen by the caller. It sets the captions and, at the device step, which
        /// worker job runs.
        /// </summary>
        public enum ProtocolOperation
        {
            undefined = -1,
            UpdateFirmwareBootloader,
            UpdateImages,
            UploadConf,
            DownloadConf
        }

        /// <summary>
        /// Steps of the wizard. Values 0 and 1 are reached by ++ and --, but DeviceCommunication is
        /// 7, so StepAhead jumps to it explicitly. 7 + 1 gives EndWizard (8), which the DoNextStep
        /// progress report relies on.
        /// </summary>
        public enum WizardStepProtocol
        {
            RS232SearchStart,
            RS232SearchEnd,
            DeviceCommunication  = 7,
            EndWizard            = 8
        }

        /// <summary>
        /// Selects the job that backgroundWorker_DoWork runs, and how ProgressChanged and
        /// RunWorkerCompleted treat the worker's output. It keeps its last value until a step sets
        /// it again.
        /// </summary>
        public enum BackgroundWorkerOperation
        {
            undefined = -1,
            SearchSerial,
            UpdateFW,
            DownloadConfiguration,
            UploadConfiguration
        }

        /// <summary>
        /// Tells uiButtonCancel_Click how to react. In abort mode it asks the worker to cancel and
        /// leaves the form open. The two close modes show the parent form and close, setting
        /// FormOperationResult to true or false.
        /// </summary>
        public enum CancelButtonMode
        {
            undefined = -1,
            abort = 0,
            closeFormEndOk = 1,
            closeFormEndCancel = 2
        }

        /// <summary>
        /// Base for the BTException codes raised here: 6000 + 11 = 6011 when InitComm finds no
        /// device, and 6000 + 6 = 6006 when no COM port is found.
        /// </summary>
        private const int ERR_OFFSET = 6000;



        /// <summary>
        /// tiene in memoria il Form chiamante, che sarà sempre il form 
        /// del display che si sta configurando
        /// </summary>
        private readonly Form _parentForm;
        /// <summary>
        /// Starts at RS232SearchStart (0), the enum's default value, so the first
        /// InitWizardControls call begins the port search.
        /// </summary>
        private WizardStepProtocol _currentStep;
        /// <summary>
        /// The group box shown for the current step. GetGroupFromStep picks it and
        /// InitWizardControls moves it to the top left corner.
        /// </summary>
        private UIGroupBox _currentGroup;
        /// <summary>
        /// tipo di connessione usata per la comunicazione
        /// </summary>
        private readonly ProtocolUtility.Protocol _currentProtocol;
        /// <summary>
        /// Assigned only inside SetCancelButtonMode, so the button's caption and image change
        /// together with what a click will do.
        /// </summary>
        private CancelButtonMode _currentCancelButtonMode;

        //Communication Driver
        private RS232Manager _commDrv;

        //Port Range
        private int startPort;
        /// <summary>
        /// Inclusive port-number range handed to InitComm. StepAhead fills it from the combo box
        /// values, with start equal to end when a single port is chosen.
        /// </summary>
        private int endPort;
        /// <summary>
        /// Available Ports
        /// </summary>
        private string[] _availablePorts = null;
        /// <summary>
        /// operation parameter of background worker event
        /// </summary>
        private static DoWorkEventArgs _doWorkEventArgs;

        /// <summary>
        /// if true then at least one update has been done
        /// </summary>
        private bool formOperationResult;

        /// <summary>
        /// Fixed by the constructor. InitCaptions, InitWizardControls and the device step all
        /// branch on it.
        /// </summary>
        private readonly ProtocolOperation _operation = ProtocolOperation.undefined;
        /// <summary>
        /// Set just before each RunWorkerAsync call, because DoWork reads it on the worker thread.
        /// </summary>
        private BackgroundWorkerOperation _bkgWkOperation = BackgroundWorkerOperation.undefined;
        /// <summary>
        /// Seconds counted by timerChrono_Tick since the long progress display last started.
        /// GetElapsedTime formats it.
        /// </summary>
        private int _elapsedTime = 0;
        #endregion

        #region Constructors
        /// <summary>
        /// Order matters: InitializeComponent creates the controls the later calls use, and
        /// InitWizardControls starts the port search right away. InitCaptions runs after it, so it
        /// hides the memory address fields again and captions Cancel in the abort mode the search
        /// step set.
        /// </summary>
        public ProtocolOperations(Form parentForm, ProtocolOperation operation)
        {
            _parentForm = parentForm;
            _operation = operation;
            InitializeComponent();
            InitializeComponentInternal();
            // The worker's handlers are attached before InitWizardControls calls RunWorkerAsync,
            // so the completion of the first search reaches RunWorkerCompleted.
            InitializeBackgroundWorker();
            InitWizardControls();
            InitCaptions();
            GenericUtility.ThemeParser.ApplyTheme(this);
        }
        #endregion

        #region Props
        /// <summary>
        /// Read by the caller after the form closes. It is true after a Success result, and false
        /// after an error, an abort, or a close from the search steps.
        /// </summary>
        public bool FormOperationResult
        {
            get { return formOperationResult; }
            set { formOperationResult = value; }
        }
        #endregion

        /// <summary>
        /// Inizializza le label in funzione della operazione richiesta
        /// </summary>
        private void InitCaptions()
        {
            // These fields are hidden unconditionally, even in NoCheckMode where
            // InitWizardControls has just shown them. The next InitWizardControls call shows them
            // again in that mode.
            labelMemAddress.Hide();
            labelMemAddress.Visible = false;
            textBoxMemAddress.Hide();
            textBoxMemAddress.Visible = false;
            
            //
            //Init Form Caption
            //
            switch (_operation)
            {
                case ProtocolOperation.UpdateFirmwareBootloader:
                    Text = GenericUtility.RM.GetString("updateFrwTitle");
                    break;

                // For image updates the file field is relabelled and given a default bitmap path.
                // Like the firmware path, it is visible only in NoCheckMode.
                case ProtocolOperation.UpdateImages:
                    labelFWFile.Text = "File BMP";
                    Text = GenericUtility.RM.GetString("updateImagesTitle");
                    textBoxFWFile.Text = @"C:\temp\BTBase.bmp";
                    break;

                case ProtocolOperation.UploadConf:
                    Text = GenericUtility.RM.GetString("uplConfTitle");
                    break;

                case ProtocolOperation.DownloadConf:
                    Text = GenericUtility.RM.GetString("dwnConfTitle");
                    break;
            }
            

            //
            // Init Wizard Connection Port
            //
            groupConnectionPort.Text = GenericUtility.RM.GetString("groupConnectionPortText");
            groupTransfer.Text = GenericUtility.RM.GetString("groupTransferText");
            rdAutoFindPort.Text = GenericUtility.RM.GetString("rdAutoFindPortText");
            rdChoosePort.Text = GenericUtility.RM.GetString("rdChoosePortText");
            uiButtonAhead.Text = GenericUtility.RM.GetString("uiButtonAheadText");
            uiButtonBack.Text = GenericUtility.RM.GetString("uiButtonBackText");

            uiButtonExportGridRows.Text = GenericUtility.RM.GetString("uiButtonExportGridRowsText");

            // NoCheckMode marks the title. In that mode InitWizardControls also shows the file and
            // address fields.
            if (ProtocolUtility.NoCheckMode)
            {
                Text += " *** NOCHECK ***";
            }
            // Keeps the abort mode that the search step set in the constructor, so Cancel aborts
            // the running search instead of closing the form under it.
            SetCancelButtonMode(_currentCancelButtonMode, true);
        }

        /// <summary>
        /// Effettua l'inizializzazione del componente
        /// </summary>
        private void InitializeComponentInternal()
        {
            // The single driver wrapped around the designer's serialPort. The port search and all
            // three jobs go through it, and FormClosing releases it.
            _commDrv = new RS232Manager(serialPort);
        }

        #region RotatingBar
        private void StartRotatingBar()
        {
            //Sfruttiamo lo stile Marquee della progress bar perchè non abbiamo la progress delle operazioni
            progressBar1.Style = ProgressBarStyle.Marquee;
        }

        private void StopRotatingBar()
        {
            progressBar1.Style = ProgressBarStyle.Continuous;
        }
        #endregion

        #region Wizard Control Management
        /// <summary>
        /// Maps a step to the group box it shows. Both search steps use the connection group, the
        /// device and end steps use the transfer group, and any other value falls back to the
        /// connection group.
        /// </summary>
        private UIGroupBox GetGroupFromStep(WizardStepProtocol wizardStep)
        {
            switch (wizardStep)
            {
                case WizardStepProtocol.RS232SearchStart:
                case WizardStepProtocol.RS232SearchEnd:
                    return groupConnectionPort;
                    
                case WizardStepProtocol.DeviceCommunication:
                    return groupTransfer;

                case WizardStepProtocol.EndWizard:
                    return groupTransfer;

                default:
                    return groupConnectionPort;
            }
        }
        #endregion

        #region Events Management

        private void uiButtonAhead_Click(object sender, EventArgs e)
        {
            StepAhead();
        }

        private void uiButtonBack_Click(object sender, EventArgs e)
        {
            StepBack();
        }

        /// <summary>
        /// In abort mode the click only requests cancellation. The job keeps running until it ends
        /// by itself. If it ends with a BTException, its catch block records Aborted, and
        /// RunWorkerCompleted then moves the wizard on.
        /// </summary>
        private void uiButtonCancel_Click(object sender, EventArgs e)
        {
            switch (_currentCancelButtonMode)
            {
                case CancelButtonMode.abort:
                    backgroundWorker.CancelAsync();
                    break;

                case CancelButtonMode.closeFormEndCancel:
                    formOperationResult = false;
                    _parentForm.Show();
                    // Close raises FormClosing, which releases the communication resources.
                    Close();
                    break;

                case CancelButtonMode.closeFormEndOk:
                    formOperationResult = true;
                    _parentForm.Show();
                    Close();
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the port list from the names the system reports, storing each name together
        /// with its port number.
        /// </summary>
        private void uiButtonRefresh_Click(object sender, EventArgs e)
        {
            uiComboBoxPort.Items.Clear();
            string[] ports = SerialPort.GetPortNames();

            foreach (string item in ports)
            {
                // The characters after the first three become the number: "COM7" gives 7, "COM12"
                // gives 12 and "COM123" gives 123. Names of any other length keep 0, and a
                // non-digit in those positions makes int.Parse throw.
                int portNumber = 0;
                if (item.Length == 4)
                {
                    string temp0 = item[3].ToString();
                    portNumber = int.Parse(temp0);
                }
                if (item.Length == 5)
                {
                    string temp0 = item[3].ToString();
                    string temp1 = item[4].ToString();
                    temp0 += temp1;
                    portNumber = int.Parse(temp0);
                }
                if (item.Length == 6)
                {
                    string temp0 = item[3].ToString();
                    string temp1 = item[4].ToString();
                    string temp2 = item[5].ToString();
                    temp0 += temp1;
                    temp0 += temp2;
                    portNumber = int.Parse(temp0);
                }

                // The value is an int here, while RS232SearchEnd stores strings. StepAhead reads
                // either kind through ToString and int.Parse.
                uiComboBoxPort.Items.Add(item, portNumber);
                // The first entry is selected again on every pass. The designer wires
                // SelectedItemChanged to uiComboBoxPort_Click, so a change of selection checks
                // rdChoosePort.
                uiComboBoxPort.SelectedItem = uiComboBoxPort.Items[0];
            }
        }

        /// <summary>
        /// Picking a port by hand switches to single-port mode, so StepAhead uses the selected
        /// entry instead of the whole list.
        /// </summary>
        private void uiComboBoxPort_Click(object sender, EventArgs e)
        {
            rdChoosePort.Checked = true;
        }
        #endregion

        #region BackgroundWorker
        /// <summary>
        /// Must run exactly once, before the first RunWorkerAsync call. Each += adds another
        /// subscription, so calling it twice would run every handler twice.
        /// </summary>
        public void InitializeBackgroundWorker()
        {
            backgroundWorker.DoWork += (backgroundWorker_DoWork);
            backgroundWorker.RunWorkerCompleted += (backgroundWorker_RunWorkerCompleted);
            backgroundWorker.ProgressChanged += (backgroundWorker_ProgressChanged);
        }
        #endregion

        #region Interface Implementation
        /// <summary>
        /// Lays out the form for _currentStep and starts the worker for the search and device
        /// steps. StepAhead, StepBack, DoNextStep and RunWorkerCompleted all route through it.
        /// </summary>
        public void InitWizardControls()
        {
            _currentGroup = groupConnectionPort;
            // Both timers stop on every step change, so the long progress display ends whenever
            // the wizard moves.
            timer.Enabled = false;
            timerChrono.Enabled = false;
            labelChrono.Text = string.Empty;
            // The designer's 972-pixel client area holds both groups side by side, and the
            // transfer group starts at x = 488. Shrinking the form to 500 leaves room for only one
            // group, which is why the shown group is moved to (12, 12) below.
            Width = 500;
            Height = 325;
            
            // The firmware update works on a single chosen port, so auto-find is disabled and
            // manual choice is preselected.
            if (_operation == ProtocolOperation.UpdateFirmwareBootloader)
            {
                rdAutoFindPort.Enabled = false;
                rdChoosePort.Checked = true;
            }

            if (ProtocolUtility.NoCheckMode)
            {
                labelFWFile.Visible = true;
                textBoxFWFile.Visible = true;
                labelMemAddress.Visible = true;
                textBoxMemAddress.Visible = true;
            }
            else
            {
                labelFWFile.Visible = false;
                textBoxFWFile.Visible = false;
                labelMemAddress.Visible = false;
                textBoxMemAddress.Visible = false;                
            }

            // At EndWizard the layout stays as the device step left it, so the transfer group
            // remains on screen.
            if (_currentStep != WizardStepProtocol.EndWizard)
            {
                groupTransfer.Visible = false;
                groupConnectionPort.Visible = false;
                _currentGroup = GetGroupFromStep(_currentStep);
                _currentGroup.Visible = true;
                _currentGroup.Top = 12;
                _currentGroup.Left = 12;
            }

            switch (_currentStep)
            {
                //Search For Serial Ports ...
                case WizardStepProtocol.RS232SearchStart:
                    labelDescrConnectionPort.Text = GenericUtility.RM.GetString("searchingSerial");
                    // Abort mode lets Cancel stop the search while it runs.
                    SetCancelButtonMode(CancelButtonMode.abort, true);
                    
                    uiComboBoxPort.Items.Clear();
                    Cursor = Cursors.WaitCursor;
                    uiButtonBack.Enabled = false;
                    uiButtonAhead.Enabled = false;
                    uiComboBoxPort.Visible = false;
                    rdChoosePort.Visible = false;
                    rdAutoFindPort.Visible = false;
                    _bkgWkOperation = BackgroundWorkerOperation.SearchSerial;
                    backgroundWorker.RunWorkerAsync();
                    break;

                ////Show Available Seial Ports Found ...
                case WizardStepProtocol.RS232SearchEnd:
                    // From here until the device step, Cancel closes the form with a false result.
                    SetCancelButtonMode(CancelButtonMode.closeFormEndCancel, true);
                    Cursor = Cursors.Default;
                    // If no ports were stored, the else branch shows the message from the search's
                    // OperationResult and closes. That message is empty after an abort, and it
                    // holds the internal error text when RunWorkerCompleted saw another exception.
                    if (_availablePorts != null && _availablePorts.Length > 0)
                    {
                        labelDescrConnectionPort.Text = GenericUtility.RM.GetString("labelDescrConnectionPortText");
                        uiButtonBack.Enabled = false;
                        uiButtonAhead.Enabled = true;
                        uiComboBoxPort.Visible = true;
                        rdChoosePort.Visible = true;
                        rdAutoFindPort.Visible = true;
                        for (int i = 0; i < _availablePorts.Length; i++)
                        {
                            // The display text comes from the resource manager for "com" and the
                            // port. The value keeps the raw port string, which StepAhead parses
                            // with int.Parse.
                            uiComboBoxPort.Items.Add(GenericUtility.RM.GetString("com", _availablePorts[i]), _availablePorts[i]);
                        }
                        // Selecting index 0 raises SelectedItemChanged, which checks rdChoosePort,
                        // so the auto-find click has to come after it.
                        uiComboBoxPort.SelectedIndex = 0;
                        rdAutoFindPort.Visible = true;
                        rdAutoFindPort.PerformClick();
                    }
                    else
                    {
                        MessageBox.Show(((OperationResult)_doWorkEventArgs.Result).Msg,
                                        GenericUtility.RM.GetString("error"),
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                        // The parent form is shown again before closing, as on the Cancel close
                        // paths.
                        _parentForm.Show();
                        Close();
                    }
                    break;

                case WizardStepProtocol.DeviceCommunication:
                    SetCancelButtonMode(CancelButtonMode.abort, true);
                    progressBar1.Visible = true;
                    uiButtonAhead.Enabled = false;
                    uiButtonBack.Enabled = false;
                    switch (_operation)
                    {
                        case ProtocolOperation.UpdateFirmwareBootloader:
                            // The firmware update cannot be aborted. Cancel is disabled here,
                            // right after SetCancelButtonMode enabled it.
                            uiButtonCancel.Enabled = false;
                            _bkgWkOperation = BackgroundWorkerOperation.UpdateFW;
                            break;

                        case ProtocolOperation.DownloadConf:
                            _bkgWkOperation = BackgroundWorkerOperation.DownloadConfiguration;
                            break;

                        case ProtocolOperation.UploadConf:
                            _bkgWkOperation = BackgroundWorkerOperation.UploadConfiguration;
                            break;
                    }
                    // DoWork stores the new args over the search's, so EndWizard reads this job's
                    // outcome.
                    backgroundWorker.RunWorkerAsync();
                    break;

                case WizardStepProtocol.EndWizard:
                    
                    progressBar1.Visible = false;
                    labelChrono.Text = string.Empty;
                    // Result is set by the catch or success paths of the three jobs, or by
                    // RunWorkerCompleted for any other exception.
                    OperationResult result = (OperationResult)_doWorkEventArgs.Result;
                    // Each outcome sets its Cancel mode, a grid line and FormOperationResult.
                    // Aborted shows a fixed warning because the aborted result carries an empty
                    // message.
                    switch (result.OperationRes)
                    {
                        case OperationResult.OpResult.Error:
                            SetCancelButtonMode(CancelButtonMode.closeFormEndCancel, true);
                            prpProtocolOperations1.AddOperation(calravia.common.Grids.PropertyGrids.PrpProtocolOperations.PrpGridMessageType.Error, result.Msg);
                            FormOperationResult = false;
                            break;

                        case OperationResult.OpResult.Success:
                            SetCancelButtonMode(CancelButtonMode.closeFormEndOk, true);
                            prpProtocolOperations1.AddOperation(calravia.common.Grids.PropertyGrids.PrpProtocolOperations.PrpGridMessageType.Success, result.Msg);
                            FormOperationResult = true;
                            break;

                        case OperationResult.OpResult.Aborted:
                            SetCancelButtonMode(CancelButtonMode.closeFormEndCancel, true);
                            prpProtocolOperations1.AddOperation(calravia.common.Grids.PropertyGrids.PrpProtocolOperations.PrpGridMessageType.Warning, GenericUtility.RM.GetString("abortedOp"));
                            FormOperationResult = false;
                            break;
                    }


                    //Enable/Disable cury bottoms...
                    uiButtonCancel.Enabled = true;
                    uiButtonAhead.Enabled = false;
                    // Back from EndWizard goes through StepBack, which for the serial protocol
                    // restarts the port search.
                    uiButtonBack.Enabled = true;

                    break;
            }
        }

        /// <summary>
        /// Ahead is enabled only at RS232SearchEnd, so the first case is where the button leads.
        /// The default case covers other callers of the wizard interface.
        /// </summary>
        public void StepAhead()
        {
            switch (_currentStep)
            {
                case WizardStepProtocol.RS232SearchEnd:
                    if (rdAutoFindPort.Checked)
                    {//range di porte
                        // The range is taken from the first and last entries in list order. For
                        // example, values 3, 5 and 9 give startPort 3 and endPort 9.
                        startPort = int.Parse(uiComboBoxPort.Items[0].Value.ToString());
                        endPort = int.Parse(uiComboBoxPort.Items[uiComboBoxPort.Items.Count - 1].Value.ToString());
                    }
                    else
                    {//porta singola
                        startPort = int.Parse(uiComboBoxPort.Items[uiComboBoxPort.SelectedIndex].Value.ToString());
                        endPort = startPort;
                    }
                    // The step is set directly because DeviceCommunication is 7, and ++ would give
                    // 2, which is not a step.
                    _currentStep = WizardStepProtocol.DeviceCommunication;
                    break;
                

                default:
                    // Other steps move to the next enum value, e.g. RS232SearchStart (0) to
                    // RS232SearchEnd (1).
                    _currentStep++;
                    break;
            }
            InitWizardControls();
        }

        /// <summary>
        /// Within this form the Back button is the caller, and it is enabled only at EndWizard.
        /// </summary>
        public void StepBack()
        {
            switch (_currentStep)
            {
                case WizardStepProtocol.RS232SearchEnd:
                    _currentStep = WizardStepProtocol.RS232SearchStart;
                    break;

                case WizardStepProtocol.EndWizard:
                    // Only the serial protocol has a step to return to. For any other value the
                    // step stays EndWizard, and the form is laid out again with the same result.
                    switch (_currentProtocol)
                    {
                        case ProtocolUtility.Protocol.Serial:
                            _currentStep = WizardStepProtocol.RS232SearchStart;
                            break;
                    }
                    break;

                default:
                    _currentStep--;
                    break;
            }
            InitWizardControls();
        }
        #endregion

        #region BackgroundWorker Events Management
        /// <summary>
        /// Runs on the worker thread. The args go into a static field, shared by every instance of
        /// this form, so the UI thread can read the job's Result after it ends. ResetData runs
        /// before every job.
        /// </summary>
        private void backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            _doWorkEventArgs = e;
            ProtocolUtility.ResetData();
            switch (_bkgWkOperation)
            {
                case BackgroundWorkerOperation.SearchSerial:
                    FindAvailableSerialPorts((BackgroundWorker)sender, e);
                    break;

                case BackgroundWorkerOperation.DownloadConfiguration:

                    // The question is asked before DwnConfiguration runs, after ResetData, so the
                    // answer applies to this run. Answering No leaves DoDownloadImages as
                    // ResetData left it. It is shown on the wizard's own thread.
                    if ((DialogResult)Invoke(new Func<DialogResult>(() => MessageBox.Show(this, GenericUtility.RM.GetString("sendStyleDuringDownload"), GenericUtility.RM.GetString("confirm"), MessageBoxButtons.YesNo, MessageBoxIcon.Question))) == DialogResult.Yes)
                    {
                        ProtocolUtility.DoDownloadImages = true;
                    }
                    DownloadConfiguration((BackgroundWorker)sender, e);
                    break;

                case BackgroundWorkerOperation.UploadConfiguration:
                    UploadConfiguration((BackgroundWorker)sender, e);
                    break;

                case BackgroundWorkerOperation.UpdateFW:
                    UpdateFirmware((BackgroundWorker)sender, e);
                    break;
            }
        }

        /// <summary>
        /// Connects over startPort..endPort, uploads the configuration and records Success. A
        /// BTException becomes Error, or Aborted if cancellation was requested. Any other exception
        /// is left for RunWorkerCompleted to report.
        /// </summary>
        private void UploadConfiguration(BackgroundWorker worker, DoWorkEventArgs e)
        {
            try
            {
                LogManager.Log("==> UPLOAD CONFIG <==");
                // A return of -1 is treated as no device found and turned into BTException 6011,
                // so it reaches the same catch path as protocol errors.
                if (ProtocolUtility.InitComm(_commDrv, startPort, endPort, true, worker, e) != -1)
                {
                    ProtocolUtility.UplConfiguration(_commDrv, worker, e);
                    e.Result = new OperationResult(OperationResult.OpResult.Success, GenericUtility.RM.GetString("uplCfgOk"));
                }
                else
                {
                    throw new BTException(ERR_OFFSET + 11, GenericUtility.RM.GetString("noDeviceFound"));
                }
                LogManager.Log("XX> END UPLOAD CONFIG <XX");
            }
            catch (BTException bte)
            {
                // A BTException thrown after Cancel was pressed is reported as Aborted with an
                // empty message, not with the exception text.
                if (!worker.CancellationPending)
                {
                    e.Result = new OperationResult(OperationResult.OpResult.Error, bte.Message);
                }
                else
                {
                    e.Result = new OperationResult(OperationResult.OpResult.Aborted, string.Empty);
                }
            }
        }
        /// <summary>
        /// Same flow as UploadConfiguration, calling DwnConfiguration and reporting the download
        /// message instead.
        /// </summary>
        private void DownloadConfiguration(BackgroundWorker worker, DoWorkEventArgs e)
        {
            try
            {
                LogManager.Log("==> DOWNLOAD CONFIG <==");
                if (ProtocolUtility.InitComm(_commDrv, startPort, endPort, true, worker, e) != -1)
                {
                    ProtocolUtility.DwnConfiguration(_commDrv, worker, e);
                    e.Result = new OperationResult(OperationResult.OpResult.Success, GenericUtility.RM.GetString("dwnCfgOk"));
                }
                else
                {
                    throw new BTException(ERR_OFFSET + 11, GenericUtility.RM.GetString("noDeviceFound"));
                }
                LogManager.Log("XX> END DOWNLOAD CONFIG <XX");
            }
            catch (BTException bte)
            {
                if (!worker.CancellationPending)
                {
                    e.Result = new OperationResult(OperationResult.OpResult.Error, bte.Message);
                }
                else
                {
                    e.Result = new OperationResult(OperationResult.OpResult.Aborted, string.Empty);
                }
            }
        }



        /// <summary>
        /// Same flow as the configuration jobs, except that InitComm gets false as its fourth
        /// argument and UpdFirmware does the transfer.
        /// </summary>
        private void UpdateFirmware(BackgroundWorker worker, DoWorkEventArgs e)
        {
            try
            {
                LogManager.Log("==> UPDATE FIRMWARE <==");
                //stabilisce la comunicazione e blocca il progetto con apertura canale prg
                if (ProtocolUtility.InitComm(_commDrv, startPort, endPort, false, worker, e) != -1)
                {
                    ProtocolUtility.UpdFirmware(_commDrv, worker, e);        //scarica il firmware
                    LogManager.Log("Update firmware completed, sending e.result...");
                    e.Result = new OperationResult(OperationResult.OpResult.Success, GenericUtility.RM.GetString("updateFwOk"));
                }
                else
                {
                    throw new BTException(ERR_OFFSET + 11, GenericUtility.RM.GetString("noDeviceFound"));
                }
                LogManager.Log("XX> END UPDATE FIRMWARE <XX");
            }
            catch (BTException bte)
            {
                if (!worker.CancellationPending)
                {
                    e.Result = new OperationResult(OperationResult.OpResult.Error, bte.Message);
                }
                else
                {
                    e.Result = new OperationResult(OperationResult.OpResult.Aborted, string.Empty);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread for each ReportProgress call, so it may touch controls directly.
        /// </summary>
        private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (_bkgWkOperation == BackgroundWorkerOperation.SearchSerial)
            {
                // The search reports plain strings. Any other state becomes null through as, which
                // empties the label.
                labelDescrConnectionPort.Text = (e.UserState as string);
            }
            else
            {
                // Every device report first returns the bar to continuous, so the marquee lasts
                // only until the next report unless that report starts it again.
                StopRotatingBar();
                // Reports from the device jobs must carry an OperationState, or the cast throws.
                OperationState opState = (OperationState)e.UserState;
                switch (opState.OperationType)
                {
                    case OperationState.OpType.StartRotatingBar:
                        StartRotatingBar();
                        break;

                    case OperationState.OpType.DoNextStep:
                        // Adds one to the step and lays the form out again. From
                        // DeviceCommunication (7) this gives EndWizard (8).
                        _currentStep++;
                        InitWizardControls();
                        break;

                    case OperationState.OpType.ReportPercentageOnly:
                        // ProgressBar's default range is 0 to 100, and Value throws outside it.
                        progressBar1.Value = e.ProgressPercentage;
                        break;

                    case OperationState.OpType.ReportMsgStatusAndPercentage:
                        progressBar1.Value = e.ProgressPercentage;
                        prpProtocolOperations1.AddOperation(calravia.common.Grids.PropertyGrids.PrpProtocolOperations.PrpGridMessageType.Success, opState.Msg);
                        break;

                    case OperationState.OpType.ReportMsgStatusOnly:
                        prpProtocolOperations1.AddOperation(calravia.common.Grids.PropertyGrids.PrpProtocolOperations.PrpGridMessageType.Success, opState.Msg);
                        break;

                    // One report type both starts and stops the long progress display, and
                    // timer.Enabled decides which. The reports therefore have to come in start and
                    // stop pairs.
                    case OperationState.OpType.StartStop10MinProgress:
                        if (timer.Enabled)
                        {
                            StopRotatingBar();
                            timer.Stop();
                            timerChrono.Stop();
                            labelChrono.Text = string.Empty; 
                            pictureBox1.Visible = false;
                        }
                        else
                        {
                            StartRotatingBar();
                            // The count is reset before the clock starts, so the first tick shows
                            // 00:01.
                            _elapsedTime = 0;
                            timerChrono.Start();
                            timer.Start();
                            pictureBox1.Visible = true;
                        }
                        break;
                }
            }
        }

        private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Completion only moves the wizard forward. The outcome is read later from
            // _doWorkEventArgs.Result in InitWizardControls; a job that ended on an exception
            // other than BTException set none, and is reported as an internal error.
            if (e.Error != null)
                _doWorkEventArgs.Result = new OperationResult(OperationResult.OpResult.Error, GenericUtility.RM.GetString("internalError"));
            // The search completes to RS232SearchEnd, and each device job completes to EndWizard,
            // where the stored result is shown.
            switch (_bkgWkOperation)
            {
                case BackgroundWorkerOperation.UpdateFW:
                case BackgroundWorkerOperation.DownloadConfiguration:
                case BackgroundWorkerOperation.UploadConfiguration:
                    _currentStep = WizardStepProtocol.EndWizard;
                    InitWizardControls();
                    break;

                case BackgroundWorkerOperation.SearchSerial:
                    _currentStep = WizardStepProtocol.RS232SearchEnd;
                    InitWizardControls();
                    break;
            }
        }

        #region Search Ports for Serial/LAN Connections
        
        /// <summary>
        /// Trova le porte Com disponibili
        /// </summary>
        /// <param name="worker"></param>
        /// <param name="e"></param>
        private void FindAvailableSerialPorts(BackgroundWorker worker, DoWorkEventArgs e)
        {
            try
            {
                // The list is kept in _availablePorts so that RS232SearchEnd can fill the combo
                // box on the UI thread.
                _availablePorts = RS232ProtocolUtility.EnumSerialPorts(this, _commDrv);
                if (_availablePorts != null && _availablePorts.Length > 0)
                {
                    e.Result = new OperationResult(OperationResult.OpResult.Success, string.Empty);
                }
                else
                {
                    // An empty or null list becomes BTException 6006, which the catch turns into
                    // an Error result carrying the cantFindComPorts text.
                    throw new BTException(ERR_OFFSET + 6, GenericUtility.RM.GetString("cantFindComPorts"));
                }
            }
            catch (BTException bte)
            {
                if (!worker.CancellationPending)
                {
                    e.Result = new OperationResult(OperationResult.OpResult.Error, bte.Message);
                }
                else
                {
                    e.Result = new OperationResult(OperationResult.OpResult.Aborted, string.Empty);
                }
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Keeps the mode, the enabled state, the image and the caption in step. Abort and
        /// closeFormEndCancel use image 6 (error.png), and closeFormEndOk uses image 5 (check.png).
        /// Refresh repaints the button at once.
        /// </summary>
        private void SetCancelButtonMode(CancelButtonMode mode, bool enabled)
        {
            _currentCancelButtonMode = mode;
            uiButtonCancel.Enabled    = enabled;
            switch (mode)
            {
                case CancelButtonMode.abort:
                    uiButtonCancel.Image = imageList.Images[6];
                    uiButtonCancel.Text = GenericUtility.RM.GetString("abort");
                    uiButtonCancel.Refresh();
                    break;

                case CancelButtonMode.closeFormEndCancel:
                    uiButtonCancel.Image = imageList.Images[6];
                    uiButtonCancel.Text = GenericUtility.RM.GetString("cancel");
                    uiButtonCancel.Refresh();
                    break;

                case CancelButtonMode.closeFormEndOk:
                    uiButtonCancel.Image = imageList.Images[5];
                    uiButtonCancel.Text = GenericUtility.RM.GetString("close");
                    uiButtonCancel.Refresh();
                    break;
            }
        }

        /// <summary>
        /// Runs on every Close call, including those from the Cancel button and from a failed
        /// search, so the driver's resources are released when the wizard ends.
        /// </summary>
        private void ProtocolOperations_FormClosing(object sender, FormClosingEventArgs e)
        {
            ProtocolUtility.CloseProtocolResources(_commDrv);
        }

        /// <summary>
        /// Ticks every 3500 ms during the long progress display, raising Value by one and wrapping
        /// after 100. A full cycle is 101 ticks, about 354 seconds.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            if (progressBar1.Value != 100)
            {
                progressBar1.Value += 1;
            }
            else
            {
                progressBar1.Value = 0;
            }
        }

        /// <summary>
        /// Formats _elapsedTime as minutes:seconds, with each field padded to two digits below 10:
        /// 65 gives 01:05 and 725 gives 12:05. Minutes never wrap into hours, so 3600 gives 60:00.
        /// </summary>
        private string GetElapsedTime()
        {
            int minutes = _elapsedTime/ 60;
            int seconds = _elapsedTime % 60;
            if (minutes < 10 & seconds < 10)
            {
                return string.Format("{0}:{1}", "0" + minutes, "0" + seconds);
            }

            if (minutes < 10)
            {
                if (seconds < 10)
                {
                    return string.Format("{0}:{1}", "0" + minutes, "0" + seconds);
                }
                else
                {
                    return string.Format("{0}:{1}", "0" + minutes, seconds);
                }
            }

            if (seconds < 10)
            {
                if (minutes < 10)
                {
                    return string.Format("{0}:{1}", "0" + minutes, "0" + seconds);
                }
                else
                {
                    return string.Format("{0}:{1}", minutes, "0" + seconds);
                }
            }

            //tutti>9
            if (minutes > 9 & seconds > 9)
            {
                return string.Format("{0}:{1}", minutes, seconds);
            }
            else
            {
                return string.Format("{0}:{1}", minutes, seconds);
            }
        }

        /// <summary>
        /// Runs every 1000 ms, so _elapsedTime counts whole seconds.
        /// </summary>
        private void timerChrono_Tick(object sender, EventArgs e)
        {
            _elapsedTime++;
            labelChrono.Text = GetElapsedTime();
        }
    }
}
