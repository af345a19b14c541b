using System;
using System.Windows.Forms;
using Janus.Windows.UI.Tab;

namespace calravia.common.Grids.Misc
{
	public partial class BTPageManager : TableLayoutPanel
	{
		public int SelectedPageIndex
		{
			get
			{
				return this.uiTab.SelectedIndex;
			}
			set
			{
				this.uiTab.SelectedIndex = value;
			}
		}

		public string SelectedPageName
		{
			get
			{
				// Throws when no page is selected, since SelectedTab is then null.
				return this.uiTab.SelectedTab.Text;
			}
		}

		public delegate void EventHandler(object sender, PageManagerEventArgs e);
		public event EventHandler SelectedIndexChanged;

		/// <summary>
		/// Reads the index and title after the change has happened; with no page left selected,
		/// the index is -1 and the title null.
		/// </summary>
		private void uiTab_SelectedTabChanged(object sender, TabEventArgs e)
		{
			PageManagerEventArgs args = new PageManagerEventArgs(this.uiTab.SelectedIndex, this.uiTab.SelectedTab?.Text);
			if (SelectedIndexChanged != null)
				SelectedIndexChanged(sender, args);
		}

		public BTPageManager()
		{
			//This call is required by the designer.
			InitializeComponent();

			//Add any initialization after the InitializeComponent() call.
		}
		/// <summary>
		/// Appends the page at the end and selects it, which raises SelectedIndexChanged.
		/// </summary>
		public void AddPage(string pageName)
		{
			this.uiTab.TabPages.Add(new UITabPage(pageName));
			this.uiTab.SelectedIndex = this.uiTab.TabPages.Count - 1;
		}

		/// <summary>
		/// Removes the selected page; with no page selected the index is -1 and RemoveAt throws.
		/// </summary>
		public void RemovePage()
		{
			this.uiTab.TabPages.RemoveAt(this.uiTab.SelectedIndex);
		}

		public void RenameSelectedPage(string pageName)
		{
			this.uiTab.SelectedTab.Text = pageName;
		}
	}

	/// <summary>
	/// SelectedId holds the tab index at the time of the event, not a stable key; it changes when
	/// earlier pages are removed.
	/// </summary>
	public class PageManagerEventArgs : EventArgs
	{
		public int SelectedId;
		public string PageTitle;

		public PageManagerEventArgs(int selectedId, string pageTitle)
		{
			this.SelectedId = selectedId;
			this.PageTitle= pageTitle;
		}
	}
}
