using Janus.Windows.EditControls;

namespace calravia.TiLocalDisplay.Protocol
{
    partial class ProtocolOperations
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.ComponentResourceManager GetFormResources()
        {
            return new System.ComponentModel.ComponentResourceManager(typeof(ProtocolOperations));
        }
        /// <summary>
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProtocolOperations));
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.groupConnectionPort = new Janus.Windows.EditControls.UIGroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelDescrConnectionPort = new System.Windows.Forms.Label();
            this.textBoxMemAddress = new System.Windows.Forms.TextBox();
            this.labelMemAddress = new System.Windows.Forms.Label();
            this.labelFWFile = new System.Windows.Forms.Label();
            this.textBoxFWFile = new System.Windows.Forms.TextBox();
            this.uiComboBoxPort = new Janus.Windows.EditControls.UIComboBox();
            this.uiButtonRefresh = new Janus.Windows.EditControls.UIButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.rdChoosePort = new System.Windows.Forms.RadioButton();
            this.rdAutoFindPort = new System.Windows.Forms.RadioButton();
            this.uiProgressBar = new Janus.Windows.EditControls.UIProgressBar();
            this.groupTransfer = new Janus.Windows.EditControls.UIGroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.labelChrono = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.prpProtocolOperations1 = new calravia.common.Grids.PropertyGrids.PrpProtocolOperations();
            this.uiButtonExportGridRows = new Janus.Windows.EditControls.UIButton();
            this.tableLayoutPanelCtrl = new System.Windows.Forms.TableLayoutPanel();
            this.uiButtonCancel = new Janus.Windows.EditControls.UIButton();
            this.uiButtonAhead = new Janus.Windows.EditControls.UIButton();
            this.uiButtonBack = new Janus.Windows.EditControls.UIButton();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.timerChrono = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.groupConnectionPort)).BeginInit();
            this.groupConnectionPort.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupTransfer)).BeginInit();
            this.groupTransfer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.prpProtocolOperations1)).BeginInit();
            this.tableLayoutPanelCtrl.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(102)))), ((int)(((byte)(34)))));
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 265);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(972, 5);
            this.splitter1.TabIndex = 7;
            this.splitter1.TabStop = false;
            this.splitter1.Tag = "standardForm/splitter";
            // 
            // groupConnectionPort
            // 
            this.groupConnectionPort.Controls.Add(this.panel1);
            this.groupConnectionPort.Controls.Add(this.textBoxMemAddress);
            this.groupConnectionPort.Controls.Add(this.labelMemAddress);
            this.groupConnectionPort.Controls.Add(this.labelFWFile);
            this.groupConnectionPort.Controls.Add(this.textBoxFWFile);
            this.groupConnectionPort.Controls.Add(this.uiComboBoxPort);
            this.groupConnectionPort.Controls.Add(this.uiButtonRefresh);
            this.groupConnectionPort.Controls.Add(this.rdChoosePort);
            this.groupConnectionPort.Controls.Add(this.rdAutoFindPort);
            this.groupConnectionPort.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupConnectionPort.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.groupConnectionPort.Location = new System.Drawing.Point(12, 12);
            this.groupConnectionPort.Name = "groupConnectionPort";
            this.groupConnectionPort.Size = new System.Drawing.Size(470, 230);
            this.groupConnectionPort.TabIndex = 11;
            this.groupConnectionPort.Text = "$Scelta Porta Connessione";
            this.groupConnectionPort.UseThemes = false;
            this.groupConnectionPort.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Wheat;
            this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
            this.panel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.labelDescrConnectionPort);
            this.panel1.Location = new System.Drawing.Point(6, 21);
            this.panel1.Margin = new System.Windows.Forms.Padding(60, 20, 60, 20);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(35, 0, 35, 0);
            this.panel1.Size = new System.Drawing.Size(458, 59);
            this.panel1.TabIndex = 29;
            this.panel1.Tag = "plugInForm/panel";
            // 
            // labelDescrConnectionPort
            // 
            this.labelDescrConnectionPort.BackColor = System.Drawing.Color.Transparent;
            this.labelDescrConnectionPort.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelDescrConnectionPort.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this.labelDescrConnectionPort.ForeColor = System.Drawing.Color.Black;
            this.labelDescrConnectionPort.ImageAlign = System.Drawing.ContentAlignment.TopRight;
            this.labelDescrConnectionPort.Location = new System.Drawing.Point(35, 0);
            this.labelDescrConnectionPort.Margin = new System.Windows.Forms.Padding(0);
            this.labelDescrConnectionPort.Name = "labelDescrConnectionPort";
            this.labelDescrConnectionPort.Size = new System.Drawing.Size(386, 57);
            this.labelDescrConnectionPort.TabIndex = 2;
            this.labelDescrConnectionPort.Text = "$Selezionare la modalità di connessione con l\'articolo";
            this.labelDescrConnectionPort.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBoxMemAddress
            // 
            this.textBoxMemAddress.BackColor = System.Drawing.Color.WhiteSmoke;
            this.textBoxMemAddress.Location = new System.Drawing.Point(372, 202);
            this.textBoxMemAddress.Name = "textBoxMemAddress";
            this.textBoxMemAddress.Size = new System.Drawing.Size(66, 22);
            this.textBoxMemAddress.TabIndex = 28;
            this.textBoxMemAddress.Text = "100000";
            // 
            // labelMemAddress
            // 
            this.labelMemAddress.AutoSize = true;
            this.labelMemAddress.Location = new System.Drawing.Point(357, 185);
            this.labelMemAddress.Name = "labelMemAddress";
            this.labelMemAddress.Size = new System.Drawing.Size(97, 14);
            this.labelMemAddress.TabIndex = 27;
            this.labelMemAddress.Text = "Mem Addr (hex)";
            // 
            // labelFWFile
            // 
            this.labelFWFile.AutoSize = true;
            this.labelFWFile.Location = new System.Drawing.Point(6, 185);
            this.labelFWFile.Name = "labelFWFile";
            this.labelFWFile.Size = new System.Drawing.Size(50, 14);
            this.labelFWFile.TabIndex = 26;
            this.labelFWFile.Text = "File FW:";
            // 
            // textBoxFWFile
            // 
            this.textBoxFWFile.BackColor = System.Drawing.Color.WhiteSmoke;
            this.textBoxFWFile.Location = new System.Drawing.Point(9, 202);
            this.textBoxFWFile.Name = "textBoxFWFile";
            this.textBoxFWFile.Size = new System.Drawing.Size(357, 22);
            this.textBoxFWFile.TabIndex = 25;
            this.textBoxFWFile.Text = "C:\\\\work\\\\bt_dsp_domotica\\\\configuratori\\\\TiLocalDisplay\\\\test\\\\fw\\\\define.HEX";
            // 
            // uiComboBoxPort
            // 
            this.uiComboBoxPort.BackColor = System.Drawing.Color.WhiteSmoke;
            this.uiComboBoxPort.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.uiComboBoxPort.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(102)))), ((int)(((byte)(34)))));
            this.uiComboBoxPort.Location = new System.Drawing.Point(307, 119);
            this.uiComboBoxPort.Name = "uiComboBoxPort";
            this.uiComboBoxPort.Size = new System.Drawing.Size(157, 22);
            this.uiComboBoxPort.TabIndex = 12;
            this.uiComboBoxPort.UseThemes = false;
            this.uiComboBoxPort.VisualStyle = Janus.Windows.UI.VisualStyle.Office2010;
            this.uiComboBoxPort.SelectedItemChanged += new System.EventHandler(this.uiComboBoxPort_Click);
            // 
            // uiButtonRefresh
            // 
            this.uiButtonRefresh.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.uiButtonRefresh.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiButtonRefresh.Icon = ((System.Drawing.Icon)(resources.GetObject("uiButtonRefresh.Icon")));
            this.uiButtonRefresh.ImageList = this.imageList;
            this.uiButtonRefresh.Location = new System.Drawing.Point(270, 119);
            this.uiButtonRefresh.Name = "uiButtonRefresh";
            this.uiButtonRefresh.Size = new System.Drawing.Size(30, 22);
            this.uiButtonRefresh.TabIndex = 68;
            this.uiButtonRefresh.Click += new System.EventHandler(this.uiButtonRefresh_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "info.ico");
            this.imageList.Images.SetKeyName(1, "warning.ico");
            this.imageList.Images.SetKeyName(2, "error.ico");
            this.imageList.Images.SetKeyName(3, "debug.ico");
            this.imageList.Images.SetKeyName(4, "ok.ico");
            this.imageList.Images.SetKeyName(5, "check.png");
            this.imageList.Images.SetKeyName(6, "error.png");
            // 
            // rdChoosePort
            // 
            this.rdChoosePort.AutoSize = true;
            this.rdChoosePort.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdChoosePort.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(102)))), ((int)(((byte)(34)))));
            this.rdChoosePort.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rdChoosePort.Location = new System.Drawing.Point(9, 119);
            this.rdChoosePort.Margin = new System.Windows.Forms.Padding(60, 3, 3, 3);
            this.rdChoosePort.Name = "rdChoosePort";
            this.rdChoosePort.Size = new System.Drawing.Size(135, 20);
            this.rdChoosePort.TabIndex = 24;
            this.rdChoosePort.TabStop = true;
            this.rdChoosePort.Text = "$Selezione porta";
            this.rdChoosePort.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.rdChoosePort.UseVisualStyleBackColor = true;
            // 
            // rdAutoFindPort
            // 
            this.rdAutoFindPort.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdAutoFindPort.AutoSize = true;
            this.rdAutoFindPort.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdAutoFindPort.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(102)))), ((int)(((byte)(34)))));
            this.rdAutoFindPort.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.rdAutoFindPort.Location = new System.Drawing.Point(9, 147);
            this.rdAutoFindPort.Margin = new System.Windows.Forms.Padding(60, 3, 3, 3);
            this.rdAutoFindPort.Name = "rdAutoFindPort";
            this.rdAutoFindPort.Size = new System.Drawing.Size(191, 20);
            this.rdAutoFindPort.TabIndex = 23;
            this.rdAutoFindPort.TabStop = true;
            this.rdAutoFindPort.Text = "$Rileva automaticamente";
            this.rdAutoFindPort.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.rdAutoFindPort.UseVisualStyleBackColor = true;
            // 
            // uiProgressBar
            // 
            this.uiProgressBar.BorderStyle = Janus.Windows.UI.BorderStyle.FixedSingle;
            this.uiProgressBar.Location = new System.Drawing.Point(6, 156);
            this.uiProgressBar.Name = "uiProgressBar";
            this.uiProgressBar.Size = new System.Drawing.Size(458, 20);
            this.uiProgressBar.TabIndex = 61;
            this.uiProgressBar.VisualStyle = Janus.Windows.UI.VisualStyle.Office2007;
            // 
            // groupTransfer
            // 
            this.groupTransfer.Controls.Add(this.pictureBox1);
            this.groupTransfer.Controls.Add(this.labelChrono);
            this.groupTransfer.Controls.Add(this.progressBar1);
            this.groupTransfer.Controls.Add(this.prpProtocolOperations1);
            this.groupTransfer.Controls.Add(this.uiButtonExportGridRows);
            this.groupTransfer.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.groupTransfer.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.groupTransfer.Location = new System.Drawing.Point(488, 12);
            this.groupTransfer.Name = "groupTransfer";
            this.groupTransfer.Size = new System.Drawing.Size(470, 230);
            this.groupTransfer.TabIndex = 12;
            this.groupTransfer.Text = "$Trasferimento dati";
            this.groupTransfer.UseThemes = false;
            this.groupTransfer.VisualStyle = Janus.Windows.UI.Dock.PanelVisualStyle.Office2003;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = global::calravia.TiLocalDisplay.Properties.Resources.clock;
            this.pictureBox1.Location = new System.Drawing.Point(6, 195);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(36, 34);
            this.pictureBox1.TabIndex = 68;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Visible = false;
            // 
            // labelChrono
            // 
            this.labelChrono.AutoSize = true;
            this.labelChrono.BackColor = System.Drawing.Color.Transparent;
            this.labelChrono.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelChrono.Location = new System.Drawing.Point(48, 213);
            this.labelChrono.Name = "labelChrono";
            this.labelChrono.Size = new System.Drawing.Size(43, 14);
            this.labelChrono.TabIndex = 67;
            this.labelChrono.Text = "00:00";
            this.labelChrono.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(6, 175);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(458, 18);
            this.progressBar1.TabIndex = 66;
            // 
            // prpProtocolOperations1
            // 
            this.prpProtocolOperations1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.prpProtocolOperations1.DrawingManager = VisualHint.SmartPropertyGrid.PropertyGrid.DrawManagers.Office2003;
            this.prpProtocolOperations1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.prpProtocolOperations1.GridBackColor = System.Drawing.Color.WhiteSmoke;
            this.prpProtocolOperations1.GridColor = System.Drawing.Color.CornflowerBlue;
            this.prpProtocolOperations1.HighlightedTextColor = System.Drawing.Color.Black;
            this.prpProtocolOperations1.LabelColumnWidthRatio = 0.39189189189189188D;
            this.prpProtocolOperations1.LeftColumnWidth = 0;
            this.prpProtocolOperations1.Location = new System.Drawing.Point(6, 21);
            this.prpProtocolOperations1.Name = "prpProtocolOperations1";
            this.prpProtocolOperations1.PropertyLabelBackColor = System.Drawing.Color.WhiteSmoke;
            this.prpProtocolOperations1.PropertyValueBackColor = System.Drawing.Color.WhiteSmoke;
            this.prpProtocolOperations1.PropertyVerticalMargin = 5;
            this.prpProtocolOperations1.ReadOnlyVisual = VisualHint.SmartPropertyGrid.PropertyGrid.ReadOnlyVisuals.Style2;
            this.prpProtocolOperations1.SelectedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(218)))), ((int)(((byte)(249)))));
            this.prpProtocolOperations1.SelectedNotFocusedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(195)))), ((int)(((byte)(218)))), ((int)(((byte)(249)))));
            this.prpProtocolOperations1.Size = new System.Drawing.Size(458, 148);
            this.prpProtocolOperations1.TabIndex = 65;
            this.prpProtocolOperations1.Text = "prpProtocolOperations1";
            this.prpProtocolOperations1.ToolTipMode = VisualHint.SmartPropertyGrid.PropertyGrid.ToolTipModes.ShowInPlaceHelpWithVisualTips;
            // 
            // uiButtonExportGridRows
            // 
            this.uiButtonExportGridRows.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.uiButtonExportGridRows.Enabled = false;
            this.uiButtonExportGridRows.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiButtonExportGridRows.Icon = ((System.Drawing.Icon)(resources.GetObject("uiButtonExportGridRows.Icon")));
            this.uiButtonExportGridRows.Location = new System.Drawing.Point(364, 199);
            this.uiButtonExportGridRows.Name = "uiButtonExportGridRows";
            this.uiButtonExportGridRows.Size = new System.Drawing.Size(100, 25);
            this.uiButtonExportGridRows.TabIndex = 62;
            this.uiButtonExportGridRows.Text = "$export";
            // 
            // tableLayoutPanelCtrl
            // 
            this.tableLayoutPanelCtrl.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tableLayoutPanelCtrl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tableLayoutPanelCtrl.BackgroundImage")));
            this.tableLayoutPanelCtrl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLayoutPanelCtrl.ColumnCount = 5;
            this.tableLayoutPanelCtrl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelCtrl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelCtrl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelCtrl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelCtrl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelCtrl.Controls.Add(this.uiButtonCancel, 4, 0);
            this.tableLayoutPanelCtrl.Controls.Add(this.uiButtonAhead, 2, 0);
            this.tableLayoutPanelCtrl.Controls.Add(this.uiButtonBack, 1, 0);
            this.tableLayoutPanelCtrl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanelCtrl.Location = new System.Drawing.Point(0, 270);
            this.tableLayoutPanelCtrl.Name = "tableLayoutPanelCtrl";
            this.tableLayoutPanelCtrl.RowCount = 1;
            this.tableLayoutPanelCtrl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelCtrl.Size = new System.Drawing.Size(972, 50);
            this.tableLayoutPanelCtrl.TabIndex = 6;
            this.tableLayoutPanelCtrl.Tag = "plugInForm/tableLayoutPanel";
            // 
            // uiButtonCancel
            // 
            this.uiButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.uiButtonCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiButtonCancel.ImageList = this.imageList;
            this.uiButtonCancel.Location = new System.Drawing.Point(869, 12);
            this.uiButtonCancel.Name = "uiButtonCancel";
            this.uiButtonCancel.Size = new System.Drawing.Size(100, 25);
            this.uiButtonCancel.TabIndex = 3;
            this.uiButtonCancel.Text = "$cancel";
            this.uiButtonCancel.Click += new System.EventHandler(this.uiButtonCancel_Click);
            // 
            // uiButtonAhead
            // 
            this.uiButtonAhead.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.uiButtonAhead.Enabled = false;
            this.uiButtonAhead.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiButtonAhead.Icon = ((System.Drawing.Icon)(resources.GetObject("uiButtonAhead.Icon")));
            this.uiButtonAhead.Location = new System.Drawing.Point(763, 12);
            this.uiButtonAhead.Name = "uiButtonAhead";
            this.uiButtonAhead.Size = new System.Drawing.Size(100, 25);
            this.uiButtonAhead.TabIndex = 2;
            this.uiButtonAhead.Tag = "standardForm/buttonsNext";
            this.uiButtonAhead.Text = "$ahead";
            this.uiButtonAhead.Click += new System.EventHandler(this.uiButtonAhead_Click);
            // 
            // uiButtonBack
            // 
            this.uiButtonBack.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.uiButtonBack.Enabled = false;
            this.uiButtonBack.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uiButtonBack.Icon = ((System.Drawing.Icon)(resources.GetObject("uiButtonBack.Icon")));
            this.uiButtonBack.Location = new System.Drawing.Point(657, 12);
            this.uiButtonBack.Name = "uiButtonBack";
            this.uiButtonBack.Size = new System.Drawing.Size(100, 25);
            this.uiButtonBack.TabIndex = 1;
            this.uiButtonBack.Tag = "standardForm/buttonsBack";
            this.uiButtonBack.Text = "$back";
            this.uiButtonBack.Click += new System.EventHandler(this.uiButtonBack_Click);
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Interval = 3500;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // timerChrono
            // 
            this.timerChrono.Enabled = true;
            this.timerChrono.Interval = 1000;
            this.timerChrono.Tick += new System.EventHandler(this.timerChrono_Tick);
            // 
            // ProtocolOperations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(972, 320);
            this.ControlBox = false;
            this.Controls.Add(this.groupTransfer);
            this.Controls.Add(this.groupConnectionPort);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.tableLayoutPanelCtrl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "ProtocolOperations";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "standardForm/mainOffice2007Form";
            this.Text = "$ProtocolOperations";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProtocolOperations_FormClosing);
            this.Load += new System.EventHandler(this.ProtocolOperations_Load);
            ((System.ComponentModel.ISupportInitialize)(this.groupConnectionPort)).EndInit();
            this.groupConnectionPort.ResumeLayout(false);
            this.groupConnectionPort.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupTransfer)).EndInit();
            this.groupTransfer.ResumeLayout(false);
            this.groupTransfer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.prpProtocolOperations1)).EndInit();
            this.tableLayoutPanelCtrl.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        private void ProtocolOperations_Load(object sender, System.EventArgs e)
        {
            prpProtocolOperations1.SetImages(imageList);
        }
        #endregion

        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelCtrl;
        private UIButton uiButtonCancel;
        private UIButton uiButtonRefresh;
        private UIButton uiButtonAhead;
        private UIButton uiButtonBack;

        private UIGroupBox groupConnectionPort;
        private System.Windows.Forms.RadioButton rdAutoFindPort;
        private System.Windows.Forms.RadioButton rdChoosePort;
        private UIComboBox uiComboBoxPort;
        private UIProgressBar uiProgressBar;
        
        private UIGroupBox groupTransfer;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.ImageList imageList;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.IO.Ports.SerialPort serialPort;
        private System.Windows.Forms.Label labelFWFile;
        private System.Windows.Forms.TextBox textBoxFWFile;
        private System.Windows.Forms.TextBox textBoxMemAddress;
        private System.Windows.Forms.Label labelMemAddress;
        private System.Windows.Forms.Label labelDescrConnectionPort;
        private System.Windows.Forms.Panel panel1;
        private calravia.common.Grids.PropertyGrids.PrpProtocolOperations prpProtocolOperations1;
        
        private UIButton uiButtonExportGridRows;
        private System.Windows.Forms.Label labelChrono;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Timer timerChrono;
    }
}
