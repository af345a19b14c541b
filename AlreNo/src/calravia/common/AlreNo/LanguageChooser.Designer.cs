namespace calravia.common.AlreNo
{
    partial class LanguageChooser
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_manager != null)
                    _manager.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LanguageChooser));
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLPControllo = new System.Windows.Forms.TableLayoutPanel();
            this.btnCancel = new Janus.Windows.EditControls.UIButton();
            this.btnConfirm = new Janus.Windows.EditControls.UIButton();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.tableLPscreen = new System.Windows.Forms.TableLayoutPanel();
            this.rdEN = new System.Windows.Forms.RadioButton();
            this.rdDE = new System.Windows.Forms.RadioButton();
            this.rdES = new System.Windows.Forms.RadioButton();
            this.rdNL = new System.Windows.Forms.RadioButton();
            this.rdPT = new System.Windows.Forms.RadioButton();
            this.rdIT = new System.Windows.Forms.RadioButton();
            this.rdFR = new System.Windows.Forms.RadioButton();
            this.rdZHCN = new System.Windows.Forms.RadioButton();
            this.rdZHTW = new System.Windows.Forms.RadioButton();
            this.rdAR = new System.Windows.Forms.RadioButton();
            this.rdRU = new System.Windows.Forms.RadioButton();
            this.rdTR = new System.Windows.Forms.RadioButton();
            this.rdEL = new System.Windows.Forms.RadioButton();
            this.rdPL = new System.Windows.Forms.RadioButton();
            this.rdHU = new System.Windows.Forms.RadioButton();
            this.rdCS = new System.Windows.Forms.RadioButton();
            this.rdHR = new System.Windows.Forms.RadioButton();
            this.rdRO = new System.Windows.Forms.RadioButton();
            this.rdBG = new System.Windows.Forms.RadioButton();
            this.rdSR = new System.Windows.Forms.RadioButton();
            this.rdSL = new System.Windows.Forms.RadioButton();
            this.panel1.SuspendLayout();
            this.tableLPControllo.SuspendLayout();
            this.tableLPscreen.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightGray;
            this.panel1.Controls.Add(this.tableLPControllo);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 402);
            this.panel1.MaximumSize = new System.Drawing.Size(0, 50);
            this.panel1.MinimumSize = new System.Drawing.Size(0, 50);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(578, 50);
            this.panel1.TabIndex = 2;
            // 
            // tableLPControllo
            // 
            this.tableLPControllo.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tableLPControllo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tableLPControllo.BackgroundImage")));
            this.tableLPControllo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.tableLPControllo.ColumnCount = 6;
            this.tableLPControllo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLPControllo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLPControllo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLPControllo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLPControllo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLPControllo.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLPControllo.Controls.Add(this.btnCancel, 4, 0);
            this.tableLPControllo.Controls.Add(this.btnConfirm, 5, 0);
            this.tableLPControllo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLPControllo.Location = new System.Drawing.Point(0, 0);
            this.tableLPControllo.Name = "tableLPControllo";
            this.tableLPControllo.RowCount = 1;
            this.tableLPControllo.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLPControllo.Size = new System.Drawing.Size(578, 50);
            this.tableLPControllo.TabIndex = 0;
            this.tableLPControllo.Tag = "standardForm/tableLayoutPanel";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Icon = ((System.Drawing.Icon)(resources.GetObject("btnCancel.Icon")));
            this.btnCancel.Location = new System.Drawing.Point(381, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Blue;
            this.btnCancel.Size = new System.Drawing.Size(94, 34);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Annula";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnConfirm.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConfirm.Icon = ((System.Drawing.Icon)(resources.GetObject("btnConfirm.Icon")));
            this.btnConfirm.Location = new System.Drawing.Point(481, 8);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Silver;
            this.btnConfirm.Size = new System.Drawing.Size(94, 34);
            this.btnConfirm.TabIndex = 0;
            this.btnConfirm.Text = "Conferma";
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // splitter1
            // 
            this.splitter1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(102)))), ((int)(((byte)(34)))));
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 397);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(578, 5);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            this.splitter1.Tag = "standardForm/splitter";
            // 
            // tableLPscreen
            // 
            this.tableLPscreen.BackColor = System.Drawing.Color.WhiteSmoke;
            this.tableLPscreen.ColumnCount = 3;
            this.tableLPscreen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLPscreen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLPscreen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLPscreen.Controls.Add(this.rdEN, 0, 2);
            this.tableLPscreen.Controls.Add(this.rdDE, 0, 3);
            this.tableLPscreen.Controls.Add(this.rdES, 0, 4);
            this.tableLPscreen.Controls.Add(this.rdNL, 0, 5);
            this.tableLPscreen.Controls.Add(this.rdPT, 0, 6);
            this.tableLPscreen.Controls.Add(this.rdIT, 0, 0);
            this.tableLPscreen.Controls.Add(this.rdFR, 0, 1);
            this.tableLPscreen.Controls.Add(this.rdZHCN, 1, 0);
            this.tableLPscreen.Controls.Add(this.rdZHTW, 1, 1);
            this.tableLPscreen.Controls.Add(this.rdAR, 1, 2);
            this.tableLPscreen.Controls.Add(this.rdRU, 1, 3);
            this.tableLPscreen.Controls.Add(this.rdTR, 1, 4);
            this.tableLPscreen.Controls.Add(this.rdEL, 1, 5);
            this.tableLPscreen.Controls.Add(this.rdPL, 1, 6);
            this.tableLPscreen.Controls.Add(this.rdHU, 1, 7);
            this.tableLPscreen.Controls.Add(this.rdCS, 2, 0);
            this.tableLPscreen.Controls.Add(this.rdHR, 2, 1);
            this.tableLPscreen.Controls.Add(this.rdRO, 2, 2);
            this.tableLPscreen.Controls.Add(this.rdBG, 2, 3);
            this.tableLPscreen.Controls.Add(this.rdSR, 2, 4);
            this.tableLPscreen.Controls.Add(this.rdSL, 2, 5);
            this.tableLPscreen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLPscreen.Location = new System.Drawing.Point(0, 0);
            this.tableLPscreen.Name = "tableLPscreen";
            this.tableLPscreen.RowCount = 8;
            this.tableLPscreen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLPscreen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLPscreen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLPscreen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLPscreen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLPscreen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLPscreen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLPscreen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.5F));
            this.tableLPscreen.Size = new System.Drawing.Size(578, 397);
            this.tableLPscreen.TabIndex = 4;
            // 
            // rdEN
            // 
            this.rdEN.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdEN.Enabled = false;
            this.rdEN.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdEN.Location = new System.Drawing.Point(50, 111);
            this.rdEN.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdEN.Name = "rdEN";
            this.rdEN.Size = new System.Drawing.Size(120, 23);
            this.rdEN.TabIndex = 9;
            this.rdEN.TabStop = true;
            this.rdEN.Text = "$Inglese";
            this.rdEN.UseVisualStyleBackColor = true;
            this.rdEN.CheckedChanged += new System.EventHandler(this.CheckChanged);
            // 
            // rdDE
            // 
            this.rdDE.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdDE.Enabled = false;
            this.rdDE.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdDE.Location = new System.Drawing.Point(50, 160);
            this.rdDE.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdDE.Name = "rdDE";
            this.rdDE.Size = new System.Drawing.Size(120, 23);
            this.rdDE.TabIndex = 10;
            this.rdDE.TabStop = true;
            this.rdDE.Text = "$Tedesco";
            this.rdDE.UseVisualStyleBackColor = true;
            this.rdDE.CheckedChanged += new System.EventHandler(this.CheckChanged);
            // 
            // rdES
            // 
            this.rdES.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdES.Enabled = false;
            this.rdES.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdES.Location = new System.Drawing.Point(50, 209);
            this.rdES.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdES.Name = "rdES";
            this.rdES.Size = new System.Drawing.Size(120, 23);
            this.rdES.TabIndex = 11;
            this.rdES.TabStop = true;
            this.rdES.Text = "$Spagnolo";
            this.rdES.UseVisualStyleBackColor = true;
            this.rdES.CheckedChanged += new System.EventHandler(this.CheckChanged);
            // 
            // rdNL
            // 
            this.rdNL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdNL.Enabled = false;
            this.rdNL.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdNL.Location = new System.Drawing.Point(50, 258);
            this.rdNL.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdNL.Name = "rdNL";
            this.rdNL.Size = new System.Drawing.Size(120, 23);
            this.rdNL.TabIndex = 12;
            this.rdNL.TabStop = true;
            this.rdNL.Text = "$Fiammingo";
            this.rdNL.UseVisualStyleBackColor = true;
            this.rdNL.CheckedChanged += new System.EventHandler(this.CheckChanged);
            // 
            // rdPT
            // 
            this.rdPT.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdPT.AutoSize = true;
            this.rdPT.Enabled = false;
            this.rdPT.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdPT.Location = new System.Drawing.Point(50, 307);
            this.rdPT.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdPT.Name = "rdPT";
            this.rdPT.Size = new System.Drawing.Size(130, 23);
            this.rdPT.TabIndex = 13;
            this.rdPT.TabStop = true;
            this.rdPT.Text = "$Portoghese";
            this.rdPT.UseVisualStyleBackColor = true;
            this.rdPT.CheckedChanged += new System.EventHandler(this.CheckChanged);
            // 
            // rdIT
            // 
            this.rdIT.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdIT.Enabled = false;
            this.rdIT.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdIT.Location = new System.Drawing.Point(50, 10);
            this.rdIT.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdIT.Name = "rdIT";
            this.rdIT.Size = new System.Drawing.Size(120, 28);
            this.rdIT.TabIndex = 7;
            this.rdIT.TabStop = true;
            this.rdIT.Text = "$Italiano";
            this.rdIT.UseVisualStyleBackColor = true;
            this.rdIT.CheckedChanged += new System.EventHandler(this.CheckChanged);
            // 
            // rdFR
            // 
            this.rdFR.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdFR.Enabled = false;
            this.rdFR.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdFR.Location = new System.Drawing.Point(50, 62);
            this.rdFR.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdFR.Name = "rdFR";
            this.rdFR.Size = new System.Drawing.Size(120, 23);
            this.rdFR.TabIndex = 8;
            this.rdFR.TabStop = true;
            this.rdFR.Text = "$Francese";
            this.rdFR.UseVisualStyleBackColor = true;
            this.rdFR.CheckedChanged += new System.EventHandler(this.CheckChanged);
            // 
            // rdZHCN
            // 
            this.rdZHCN.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdZHCN.AutoSize = true;
            this.rdZHCN.Enabled = false;
            this.rdZHCN.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdZHCN.Location = new System.Drawing.Point(242, 13);
            this.rdZHCN.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdZHCN.Name = "rdZHCN";
            this.rdZHCN.Size = new System.Drawing.Size(139, 23);
            this.rdZHCN.TabIndex = 15;
            this.rdZHCN.TabStop = true;
            this.rdZHCN.Text = "$Cinese simplificato";
            this.rdZHCN.UseVisualStyleBackColor = true;
            this.rdZHCN.CheckedChanged += new System.EventHandler(this.CheckChanged);
            // 
            // rdZHTW
            // 
            this.rdZHTW.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.rdZHTW.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdZHTW.AutoSize = true;
            this.rdZHTW.Enabled = false;
            this.rdZHTW.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdZHTW.Location = new System.Drawing.Point(242, 62);
            this.rdZHTW.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdZHTW.Name = "rdZHTW";
            this.rdZHTW.Size = new System.Drawing.Size(139, 23);
            this.rdZHTW.TabIndex = 16;
            this.rdZHTW.TabStop = true;
            this.rdZHTW.Text = "$Cinese tradizionale";
            this.rdZHTW.UseVisualStyleBackColor = true;
            this.rdZHTW.CheckedChanged += new System.EventHandler(this.CheckChanged);
            // 
            // rdAR
            // 
            this.rdAR.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdAR.AutoSize = true;
            this.rdAR.Enabled = false;
            this.rdAR.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdAR.Location = new System.Drawing.Point(242, 111);
            this.rdAR.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdAR.Name = "rdAR";
            this.rdAR.Size = new System.Drawing.Size(86, 23);
            this.rdAR.TabIndex = 14;
            this.rdAR.TabStop = true;
            this.rdAR.Text = "$Arabo";
            this.rdAR.UseVisualStyleBackColor = true;
            this.rdAR.CheckedChanged += new System.EventHandler(this.CheckChanged);
            // 
            // rdRU
            // 
            this.rdRU.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdRU.Enabled = false;
            this.rdRU.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdRU.Location = new System.Drawing.Point(242, 157);
            this.rdRU.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdRU.Name = "rdRU";
            this.rdRU.Size = new System.Drawing.Size(120, 28);
            this.rdRU.TabIndex = 17;
            this.rdRU.TabStop = true;
            this.rdRU.Text = "$Russo";
            this.rdRU.UseVisualStyleBackColor = true;
            this.rdRU.CheckedChanged += new System.EventHandler(this.rdRU_CheckedChanged);
            // 
            // rdTR
            // 
            this.rdTR.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdTR.Enabled = false;
            this.rdTR.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdTR.Location = new System.Drawing.Point(242, 208);
            this.rdTR.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdTR.Name = "rdTR";
            this.rdTR.Size = new System.Drawing.Size(120, 25);
            this.rdTR.TabIndex = 18;
            this.rdTR.TabStop = true;
            this.rdTR.Text = "$Turco";
            this.rdTR.UseVisualStyleBackColor = true;
            this.rdTR.CheckedChanged += new System.EventHandler(this.rdTR_CheckedChanged);
            // 
            // rdEL
            // 
            this.rdEL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdEL.Enabled = false;
            this.rdEL.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdEL.Location = new System.Drawing.Point(242, 257);
            this.rdEL.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdEL.Name = "rdEL";
            this.rdEL.Size = new System.Drawing.Size(120, 25);
            this.rdEL.TabIndex = 19;
            this.rdEL.TabStop = true;
            this.rdEL.Text = "$Greco";
            this.rdEL.UseVisualStyleBackColor = true;
            this.rdEL.CheckedChanged += new System.EventHandler(this.rdEL_CheckedChanged);
            // 
            // rdPL
            // 
            this.rdPL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdPL.Enabled = false;
            this.rdPL.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdPL.Location = new System.Drawing.Point(242, 306);
            this.rdPL.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdPL.Name = "rdPL";
            this.rdPL.Size = new System.Drawing.Size(120, 25);
            this.rdPL.TabIndex = 20;
            this.rdPL.TabStop = true;
            this.rdPL.Text = "$Polacco";
            this.rdPL.UseVisualStyleBackColor = true;
            this.rdPL.CheckedChanged += new System.EventHandler(this.rdPL_CheckedChanged);
            // 
            // rdHU
            // 
            this.rdHU.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdHU.Enabled = false;
            this.rdHU.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdHU.Location = new System.Drawing.Point(242, 357);
            this.rdHU.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdHU.Name = "rdHU";
            this.rdHU.Size = new System.Drawing.Size(131, 25);
            this.rdHU.TabIndex = 21;
            this.rdHU.TabStop = true;
            this.rdHU.Text = "$Ungherese";
            this.rdHU.UseVisualStyleBackColor = true;
            this.rdHU.CheckedChanged += new System.EventHandler(this.rdHU_CheckedChanged);
            // 
            // rdCS
            // 
            this.rdCS.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdCS.AutoSize = true;
            this.rdCS.Enabled = false;
            this.rdCS.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdCS.Location = new System.Drawing.Point(434, 13);
            this.rdCS.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdCS.Name = "rdCS";
            this.rdCS.Size = new System.Drawing.Size(76, 23);
            this.rdCS.TabIndex = 22;
            this.rdCS.TabStop = true;
            this.rdCS.Text = "$Ceco";
            this.rdCS.UseVisualStyleBackColor = true;
            this.rdCS.CheckedChanged += new System.EventHandler(this.rdCS_CheckedChanged);
            // 
            // rdHR
            // 
            this.rdHR.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdHR.AutoSize = true;
            this.rdHR.Enabled = false;
            this.rdHR.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdHR.Location = new System.Drawing.Point(434, 62);
            this.rdHR.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdHR.Name = "rdHR";
            this.rdHR.Size = new System.Drawing.Size(92, 23);
            this.rdHR.TabIndex = 23;
            this.rdHR.TabStop = true;
            this.rdHR.Text = "$Croato";
            this.rdHR.UseVisualStyleBackColor = true;
            this.rdHR.CheckedChanged += new System.EventHandler(this.rdHR_CheckedChanged);
            // 
            // rdRO
            // 
            this.rdRO.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdRO.AutoSize = true;
            this.rdRO.Enabled = false;
            this.rdRO.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdRO.Location = new System.Drawing.Point(434, 111);
            this.rdRO.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdRO.Name = "rdRO";
            this.rdRO.Size = new System.Drawing.Size(104, 23);
            this.rdRO.TabIndex = 24;
            this.rdRO.TabStop = true;
            this.rdRO.Text = "$Rumeno";
            this.rdRO.UseVisualStyleBackColor = true;
            this.rdRO.CheckedChanged += new System.EventHandler(this.rdRO_CheckedChanged);
            // 
            // rdBG
            // 
            this.rdBG.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdBG.AutoSize = true;
            this.rdBG.Enabled = false;
            this.rdBG.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdBG.Location = new System.Drawing.Point(434, 160);
            this.rdBG.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdBG.Name = "rdBG";
            this.rdBG.Size = new System.Drawing.Size(100, 23);
            this.rdBG.TabIndex = 25;
            this.rdBG.TabStop = true;
            this.rdBG.Text = "$Bulgaro";
            this.rdBG.UseVisualStyleBackColor = true;
            this.rdBG.CheckedChanged += new System.EventHandler(this.rdBG_CheckedChanged);
            // 
            // rdSR
            // 
            this.rdSR.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdSR.AutoSize = true;
            this.rdSR.Enabled = false;
            this.rdSR.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdSR.Location = new System.Drawing.Point(434, 209);
            this.rdSR.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdSR.Name = "rdSR";
            this.rdSR.Size = new System.Drawing.Size(84, 23);
            this.rdSR.TabIndex = 26;
            this.rdSR.TabStop = true;
            this.rdSR.Text = "$Serbo";
            this.rdSR.UseVisualStyleBackColor = true;
            this.rdSR.CheckedChanged += new System.EventHandler(this.rdSR_CheckedChanged);
            // 
            // rdSL
            // 
            this.rdSL.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.rdSL.AutoSize = true;
            this.rdSL.Enabled = false;
            this.rdSL.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rdSL.Location = new System.Drawing.Point(434, 258);
            this.rdSL.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.rdSL.Name = "rdSL";
            this.rdSL.Size = new System.Drawing.Size(101, 23);
            this.rdSL.TabIndex = 27;
            this.rdSL.TabStop = true;
            this.rdSL.Text = "$Sloveno";
            this.rdSL.UseVisualStyleBackColor = true;
            this.rdSL.CheckedChanged += new System.EventHandler(this.rdSL_CheckedChanged);
            // 
            // LanguageChooser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(578, 452);
            this.ControlBox = false;
            this.Controls.Add(this.tableLPscreen);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel1);
            this.EnableGlass = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "LanguageChooser";
            this.Opacity = 0.9D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Tag = "standardForm/mainOffice2007Form";
            this.Text = "$Cambio Lingua";
            this.Activated += new System.EventHandler(this.FormActivated);
            this.panel1.ResumeLayout(false);
            this.tableLPControllo.ResumeLayout(false);
            this.tableLPscreen.ResumeLayout(false);
            this.tableLPscreen.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion


        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TableLayoutPanel tableLPControllo;
        private Janus.Windows.EditControls.UIButton btnCancel;
        private Janus.Windows.EditControls.UIButton btnConfirm;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.TableLayoutPanel tableLPscreen;
        private System.Windows.Forms.RadioButton rdFR;
        private System.Windows.Forms.RadioButton rdIT;
        private System.Windows.Forms.RadioButton rdEN;
        private System.Windows.Forms.RadioButton rdDE;
        private System.Windows.Forms.RadioButton rdES;
        private System.Windows.Forms.RadioButton rdNL;
        private System.Windows.Forms.RadioButton rdPT;
        private System.Windows.Forms.RadioButton rdZHTW;
        private System.Windows.Forms.RadioButton rdAR;
        private System.Windows.Forms.RadioButton rdZHCN;
        private System.Windows.Forms.RadioButton rdRU;
        private System.Windows.Forms.RadioButton rdTR;
        private System.Windows.Forms.RadioButton rdEL;
        private System.Windows.Forms.RadioButton rdPL;
        private System.Windows.Forms.RadioButton rdHU;
        private System.Windows.Forms.RadioButton rdCS;
        private System.Windows.Forms.RadioButton rdHR;
        private System.Windows.Forms.RadioButton rdRO;
        private System.Windows.Forms.RadioButton rdBG;
        private System.Windows.Forms.RadioButton rdSR;
        private System.Windows.Forms.RadioButton rdSL;
    }
}
