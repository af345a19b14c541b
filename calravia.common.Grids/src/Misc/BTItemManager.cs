/*
 * Builds a strip of eight icon buttons, shows only those chosen by a flag set, and turns each
 * click into a public event. The designer code creates every button hidden and wires its Click to
 * a private handler here. The constructor then reveals the flagged buttons, and callers can change
 * tooltips and enabled state afterwards through the setter methods. Each handler re-raises its own
 * event with the clicked button as sender.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace calravia.common.Grids.Misc
{
	public partial class BTItemManager : TableLayoutPanel
	{
		/// <summary>
		/// Each member is a distinct bit, so values combine with | to pick any subset of the eight
		/// buttons.
		/// </summary>
		[Flags()]
		public enum VisibleButtons
		{
			Add = 0x1,
			Add2 = 0x2,
			Remove = 0x4,
			RemoveAll = 0x8,
			AddPage = 0x10,
			RemovePage = 0x20,
			RenamePage = 0x40,
			Populate = 0x80
		}

		/// <summary>
		/// This nested delegate hides System.EventHandler inside the class, which is why the
		/// designer code names System.EventHandler in full when wiring the Click handlers.
		/// </summary>
		public delegate void EventHandler(object sender, EventArgs e);


		/// <summary>
		/// Each event is raised only by the matching private click handler below, one event per
		/// button.
		/// </summary>
		public event EventHandler AddClick;
		public event EventHandler Add2Click;
		public event EventHandler RemoveClick;
		public event EventHandler RemoveAllClick;
		public event EventHandler AddPageClick;
		public event EventHandler RemovePageClick;
		public event EventHandler RenamePageClick;
		public event EventHandler PopulateClick;

		/// <summary>
		/// Flags only ever set Visible to true. For example, Add | Remove (0x5) shows uiButtonAdd
		/// and uiButtonRemove, and 0 leaves all eight hidden as the designer created them.
		/// </summary>
		public BTItemManager(VisibleButtons visibleButtons)
		{
			//This call is required by the designer.
			InitializeComponent();

			//Add any initialization after the InitializeComponent() call.
			if ((visibleButtons & VisibleButtons.Add) == VisibleButtons.Add)
				uiButtonAdd.Visible = true;
			if ((visibleButtons & VisibleButtons.Add2) == VisibleButtons.Add2)
				uiButtonAdd2.Visible = true;
			if ((visibleButtons & VisibleButtons.Remove) == VisibleButtons.Remove)
				uiButtonRemove.Visible = true;
			if ((visibleButtons & VisibleButtons.RemoveAll) == VisibleButtons.RemoveAll)
				uiButtonRemoveAll.Visible = true;
			if ((visibleButtons & VisibleButtons.AddPage) == VisibleButtons.AddPage)
				uiButtonAddPage.Visible = true;
			if ((visibleButtons & VisibleButtons.RemovePage) == VisibleButtons.RemovePage)
				uiButtonRemovePage.Visible = true;
			if ((visibleButtons & VisibleButtons.RenamePage) == VisibleButtons.RenamePage)
				uiButtonRenamePage.Visible = true;
			if ((visibleButtons & VisibleButtons.Populate) == VisibleButtons.Populate)
				uiButtonPopulate.Visible = true;
		}

		/// <summary>
		/// Sets all eight tooltips in one call, whether or not each button is visible.
		/// </summary>
		public void SetToolTipTexts(string add, string add2, string remove, string removeAll, string addPage, string removePage, string renamePage, string populate)
		{
			uiButtonAdd.ToolTipText = add;
			uiButtonAdd2.ToolTipText = add2;
			uiButtonRemove.ToolTipText = remove;
			uiButtonRemoveAll.ToolTipText = removeAll;
			uiButtonAddPage.ToolTipText = addPage;
			uiButtonRemovePage.ToolTipText = removePage;
			uiButtonRenamePage.ToolTipText = renamePage;
			uiButtonPopulate.ToolTipText = populate;
		}

		public void SetAddButtonEnabling(bool isEnabled)
		{
			uiButtonAdd.Enabled = isEnabled;
		}

		public void SetAdd2ButtonEnabling(bool isEnabled)
		{
			uiButtonAdd2.Enabled = isEnabled;
		}

		/// <summary>
		/// Remove and RemoveAll share one enabled state, so neither can be enabled without the
		/// other through these setters.
		/// </summary>
		public void SetRemoveButtonsEnabling(bool isEnabled)
		{
			uiButtonRemove.Enabled = isEnabled;
			uiButtonRemoveAll.Enabled = isEnabled;
		}

		public void SetAddPageButtonEnabling(bool isEnabled)
		{
			uiButtonAddPage.Enabled = isEnabled;
		}

		public void SetRemovePageButtonEnabling(bool isEnabled)
		{
			uiButtonRemovePage.Enabled = isEnabled;
		}

		public void SetRenamePageButtonEnabling(bool isEnabled)
		{
			uiButtonRenamePage.Enabled = isEnabled;
		}

		#region Control Events

		/// <summary>
		/// Passes the clicked button, not this panel, as sender. With no subscribers the click does
		/// nothing.
		/// </summary>
		private void uiButtonRemovePage_Click(object sender, EventArgs e)
		{
			if (RemovePageClick != null)
				RemovePageClick(sender, e);
		}

		private void uiButtonAddPage_Click(object sender, EventArgs e)
		{
			if (AddPageClick != null)
				AddPageClick(sender, e);
		}

		private void uiButtonAdd2_Click(object sender, EventArgs e)
		{
			if (Add2Click != null)
				Add2Click(sender, e);
		}

		private void uiButtonAdd_Click(object sender, EventArgs e)
		{
			if (AddClick != null)
				AddClick(sender, e);
		}

		private void uiButtonRemove_Click(object sender, EventArgs e)
		{
			if (RemoveClick != null)
				RemoveClick(sender, e);
		}

		private void uiButtonRemoveAll_Click(object sender, EventArgs e)
		{
			if (RemoveAllClick != null)
				RemoveAllClick(sender, e);
		}

		private void uiButtonPopulate_Click(object sender, EventArgs e)
		{
			if (PopulateClick != null)
				PopulateClick(sender, e);
		}

		private void uiButtonRenamePage_Click(object sender, EventArgs e)
		{
			if (RenamePageClick != null)
				RenamePageClick(sender, e);
		}

		#endregion
	}
}
