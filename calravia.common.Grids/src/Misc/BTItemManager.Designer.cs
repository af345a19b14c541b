namespace calravia.common.Grids.Misc
{
	partial class BTItemManager
	{
		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BTItemManager));
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.uiButtonRemoveAll = new Janus.Windows.EditControls.UIButton();
            this.uiButtonRemove = new Janus.Windows.EditControls.UIButton();
            this.uiButtonAdd = new Janus.Windows.EditControls.UIButton();
            this.uiButtonAdd2 = new Janus.Windows.EditControls.UIButton();
            this.uiButtonPopulate = new Janus.Windows.EditControls.UIButton();
            this.uiButtonAddPage = new Janus.Windows.EditControls.UIButton();
            this.uiButtonRemovePage = new Janus.Windows.EditControls.UIButton();
            this.uiButtonRenamePage = new Janus.Windows.EditControls.UIButton();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(211)))), ((int)(((byte)(211)))));
            this._tableLayoutPanel.ColumnCount = 10;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.Controls.Add(this.uiButtonAdd, 0, 0);
            this._tableLayoutPanel.Controls.Add(this.uiButtonAdd2, 1, 0);
            this._tableLayoutPanel.Controls.Add(this.uiButtonRemove, 2, 0);
            this._tableLayoutPanel.Controls.Add(this.uiButtonRemoveAll, 3, 0);
            this._tableLayoutPanel.Controls.Add(this.uiButtonAddPage, 5, 0);
            this._tableLayoutPanel.Controls.Add(this.uiButtonRemovePage, 6, 0);
            this._tableLayoutPanel.Controls.Add(this.uiButtonRenamePage, 7, 0);
            this._tableLayoutPanel.Controls.Add(this.uiButtonPopulate, 9, 0);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(1, 1);
            this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 1;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            // 
            // uiButtonAdd
            // 
            this.uiButtonAdd.Image = ((System.Drawing.Image)(resources.GetObject("uiButtonAdd.Image")));
            this.uiButtonAdd.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
            this.uiButtonAdd.ImageSize = new System.Drawing.Size(24, 24);
            this.uiButtonAdd.Location = new System.Drawing.Point(1, 3);
            this.uiButtonAdd.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.uiButtonAdd.Name = "uiButtonAdd";
            this.uiButtonAdd.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            this.uiButtonAdd.ShowFocusRectangle = false;
            this.uiButtonAdd.Size = new System.Drawing.Size(36, 34);
            this.uiButtonAdd.TabIndex = 1;
            this.uiButtonAdd.VisualStyle = Janus.Windows.UI.VisualStyle.TabSharedTab;
            this.uiButtonAdd.Visible = false;
            this.uiButtonAdd.Click += new System.EventHandler(this.uiButtonAdd_Click);
            // 
            // uiButtonAdd2
            // 
            this.uiButtonAdd2.Image = ((System.Drawing.Image)(resources.GetObject("uiButtonAdd2.Image")));
            this.uiButtonAdd2.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
            this.uiButtonAdd2.ImageSize = new System.Drawing.Size(24, 24);
            this.uiButtonAdd2.Location = new System.Drawing.Point(1, 3);
            this.uiButtonAdd2.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.uiButtonAdd2.Name = "uiButtonAdd2";
            this.uiButtonAdd2.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            this.uiButtonAdd2.ShowFocusRectangle = false;
            this.uiButtonAdd2.Size = new System.Drawing.Size(36, 34);
            this.uiButtonAdd2.TabIndex = 1;
            this.uiButtonAdd2.VisualStyle = Janus.Windows.UI.VisualStyle.TabSharedTab;
            this.uiButtonAdd2.Visible = false;
            this.uiButtonAdd2.Click += new System.EventHandler(this.uiButtonAdd2_Click);
            // 
            // uiButtonRemove
            // 
            this.uiButtonRemove.Image = ((System.Drawing.Image)(resources.GetObject("uiButtonRemove.Image")));
            this.uiButtonRemove.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
            this.uiButtonRemove.ImageSize = new System.Drawing.Size(24, 24);
            this.uiButtonRemove.Location = new System.Drawing.Point(39, 3);
            this.uiButtonRemove.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.uiButtonRemove.Name = "uiButtonRemove";
            this.uiButtonRemove.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            this.uiButtonRemove.ShowFocusRectangle = false;
            this.uiButtonRemove.Size = new System.Drawing.Size(36, 34);
            this.uiButtonRemove.TabIndex = 2;
            this.uiButtonRemove.VisualStyle = Janus.Windows.UI.VisualStyle.TabSharedTab;
            this.uiButtonRemove.Visible = false;
            this.uiButtonRemove.Click += new System.EventHandler(this.uiButtonRemove_Click);
            // 
            // uiButtonRemoveAll
            // 
            this.uiButtonRemoveAll.Image = ((System.Drawing.Image)(resources.GetObject("uiButtonRemoveAll.Image")));
            this.uiButtonRemoveAll.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
            this.uiButtonRemoveAll.ImageSize = new System.Drawing.Size(24, 24);
            this.uiButtonRemoveAll.Location = new System.Drawing.Point(77, 3);
            this.uiButtonRemoveAll.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.uiButtonRemoveAll.Name = "uiButtonRemoveAll";
            this.uiButtonRemoveAll.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            this.uiButtonRemoveAll.ShowFocusRectangle = false;
            this.uiButtonRemoveAll.Size = new System.Drawing.Size(36, 34);
            this.uiButtonRemoveAll.TabIndex = 3;
            this.uiButtonRemoveAll.VisualStyle = Janus.Windows.UI.VisualStyle.TabSharedTab;
            this.uiButtonRemoveAll.Visible = false;
            this.uiButtonRemoveAll.Click += new System.EventHandler(this.uiButtonRemoveAll_Click);
            // 
            // uiButtonAddPage
            // 
            this.uiButtonAddPage.Image = ((System.Drawing.Image)(resources.GetObject("uiButtonAddPage.Image")));
            this.uiButtonAddPage.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
            this.uiButtonAddPage.ImageSize = new System.Drawing.Size(24, 24);
            this.uiButtonAddPage.Location = new System.Drawing.Point(1, 3);
            this.uiButtonAddPage.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.uiButtonAddPage.Name = "uiButtonAddPage";
            this.uiButtonAddPage.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            this.uiButtonAddPage.ShowFocusRectangle = false;
            this.uiButtonAddPage.Size = new System.Drawing.Size(36, 34);
            this.uiButtonAddPage.TabIndex = 1;
            this.uiButtonAddPage.VisualStyle = Janus.Windows.UI.VisualStyle.TabSharedTab;
            this.uiButtonAddPage.Visible = false;
            this.uiButtonAddPage.Click += new System.EventHandler(this.uiButtonAddPage_Click);
            // 
            // uiButtonRemovePage
            // 
            this.uiButtonRemovePage.Image = ((System.Drawing.Image)(resources.GetObject("uiButtonRemovePage.Image")));
            this.uiButtonRemovePage.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
            this.uiButtonRemovePage.ImageSize = new System.Drawing.Size(24, 24);
            this.uiButtonRemovePage.Location = new System.Drawing.Point(1, 3);
            this.uiButtonRemovePage.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.uiButtonRemovePage.Name = "uiButtonRemovePage";
            this.uiButtonRemovePage.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            this.uiButtonRemovePage.ShowFocusRectangle = false;
            this.uiButtonRemovePage.Size = new System.Drawing.Size(36, 34);
            this.uiButtonRemovePage.TabIndex = 1;
            this.uiButtonRemovePage.VisualStyle = Janus.Windows.UI.VisualStyle.TabSharedTab;
            this.uiButtonRemovePage.Visible = false;
            this.uiButtonRemovePage.Click += new System.EventHandler(this.uiButtonRemovePage_Click);
            // 
            // uiButtonRenamePage
            // 
            this.uiButtonRenamePage.Image = ((System.Drawing.Image)(resources.GetObject("uiButtonRenamePage.Image")));
            this.uiButtonRenamePage.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
            this.uiButtonRenamePage.ImageSize = new System.Drawing.Size(24, 24);
            this.uiButtonRenamePage.Location = new System.Drawing.Point(1, 3);
            this.uiButtonRenamePage.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.uiButtonRenamePage.Name = "uiButtonRenamePage";
            this.uiButtonRenamePage.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            this.uiButtonRenamePage.ShowFocusRectangle = false;
            this.uiButtonRenamePage.Size = new System.Drawing.Size(36, 34);
            this.uiButtonRenamePage.TabIndex = 1;
            this.uiButtonRenamePage.VisualStyle = Janus.Windows.UI.VisualStyle.TabSharedTab;
            this.uiButtonRenamePage.Visible = false;
            this.uiButtonRenamePage.Click += new System.EventHandler(this.uiButtonRenamePage_Click);
            // 
            // uiButtonPopulate
            // 
            this.uiButtonPopulate.Image = ((System.Drawing.Image)(resources.GetObject("uiButtonPopulate.Image")));
            this.uiButtonPopulate.ImageHorizontalAlignment = Janus.Windows.EditControls.ImageHorizontalAlignment.Center;
            this.uiButtonPopulate.ImageSize = new System.Drawing.Size(24, 24);
            this.uiButtonPopulate.Location = new System.Drawing.Point(336, 3);
            this.uiButtonPopulate.Margin = new System.Windows.Forms.Padding(1, 3, 1, 3);
            this.uiButtonPopulate.Name = "uiButtonPopulate";
            this.uiButtonPopulate.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
            this.uiButtonPopulate.ShowFocusRectangle = false;
            this.uiButtonPopulate.Size = new System.Drawing.Size(36, 34);
            this.uiButtonPopulate.TabIndex = 4;
            this.uiButtonPopulate.VisualStyle = Janus.Windows.UI.VisualStyle.TabSharedTab;
            this.uiButtonPopulate.Visible = false;
            this.uiButtonPopulate.Click += new System.EventHandler(this.uiButtonPopulate_Click);
            // 
            // btItemManager
            // 
            this.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.ColumnCount = 1;
            this.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Controls.Add(this._tableLayoutPanel, 0, 0);
            this.Name = "btItemManager";
            this.RowCount = 1;
            this.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Add, Add2, AddPage, RemovePage and RenamePage share designer location (1, 3); the table
		/// cell decides where they really sit.
		/// </summary>
		private Janus.Windows.EditControls.UIButton uiButtonAdd;
		private Janus.Windows.EditControls.UIButton uiButtonAdd2;
		private Janus.Windows.EditControls.UIButton uiButtonRemove;
		private Janus.Windows.EditControls.UIButton uiButtonRemoveAll;
		private Janus.Windows.EditControls.UIButton uiButtonAddPage;
		private Janus.Windows.EditControls.UIButton uiButtonRemovePage;
		private Janus.Windows.EditControls.UIButton uiButtonRenamePage;
		private Janus.Windows.EditControls.UIButton uiButtonPopulate;
		private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
	}
}
