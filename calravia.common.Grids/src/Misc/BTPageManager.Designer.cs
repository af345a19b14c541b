namespace calravia.common.Grids.Misc
{
	partial class BTPageManager
	{
		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.uiTab = new Janus.Windows.UI.Tab.UITab();
			((System.ComponentModel.ISupportInitialize)(this.uiTab)).BeginInit();
			this.SuspendLayout();
			// 
			// uiTab
			// 
			this.uiTab.Dock = System.Windows.Forms.DockStyle.Fill;
			this.uiTab.Name = "uiTab";
			this.uiTab.Office2007ColorScheme = Janus.Windows.UI.Office2007ColorScheme.Black;
			this.uiTab.TabStripAlignment = Janus.Windows.UI.Tab.TabStripAlignment.Bottom;
			this.uiTab.VisualStyle = Janus.Windows.UI.Tab.TabVisualStyle.TabSharedTab;
			this.uiTab.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
			this.uiTab.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
			this.uiTab.SelectedTabChanged += new Janus.Windows.UI.Tab.TabEventHandler(this.uiTab_SelectedTabChanged);
			// 
			// btPageManager
			// 
			this.ColumnCount = 1;
			this.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.Controls.Add(this.uiTab, 0, 0);
			this.Name = "btPageManager";
			this.RowCount = 1;
			this.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
			this.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			((System.ComponentModel.ISupportInitialize)(this.uiTab)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// The tab strip sits at the bottom and fills the single cell of this panel.
		/// </summary>
		private Janus.Windows.UI.Tab.UITab uiTab;
	}
}
