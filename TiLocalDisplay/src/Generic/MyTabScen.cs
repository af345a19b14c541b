/*
 * A two-page Janus UITab that fills its parent and is styled with grey gradient tabs. Its second
 * page is titled from the "generalsettings" resource string, while the first page's tab text is
 * left empty. Every change of the selected tab is forwarded to GenericUtility.p2.tabChanged, so
 * this control holds no page-switching logic of its own.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

using Janus.Windows.UI;
using Janus.Windows.UI.Tab;

using DevComponents.DotNetBar;


namespace calravia.TiLocalDisplay.Generic
{
	/// <summary>
	/// UITab a cui viene chiamato principalmente il metodo tabChanged().
	/// </summary>
	internal class MyTabScen : UITab
	{
		/// <summary>
		/// Both pages are public fields created with the instance. The constructor adds each one
		/// twice: to Controls and to TabPages.
		/// </summary>
		public UITabPage uiTabPage1 = new UITabPage();
		// General Settings
		public UITabPage uiTabPage2 = new UITabPage();

		/// <summary>
		/// Construttore dove vengono settate le opzioni di stile, la posizione, le dimensioni e le proprietà sui controlli UITab, caricate le proprietà colori e aggiunto l'handler di cambiamento tab
		/// </summary>
		public MyTabScen()
		{
			BackColor = Color.WhiteSmoke;
			UseThemes = false;
			Controls.Add(uiTabPage1);
			Controls.Add(uiTabPage2);
			
			// Because Dock is Fill, the parent's layout decides the bounds, so the Location and
			// Size set below only apply until the control is docked.
			Dock = DockStyle.Fill;
			Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((Byte)(0)));
			ForeColor = Color.DimGray;
			PageBorder = PageBorder.ApplicationThemed;
			Location = new Point(3, 78);
			Name = "uiTab";
			Size = new Size(462, 359);
			TabIndex = 0;
			TabPages.AddRange(new UITabPage[] {uiTabPage1, uiTabPage2});

			TabsStateStyles.FormatStyle.BackColor = Color.WhiteSmoke;
			TabsStateStyles.FormatStyle.BackColorGradient = Color.LightGray;
			TabsStateStyles.FormatStyle.BackgroundGradientMode = BackgroundGradientMode.DiagonalRight;

			TabsStateStyles.SelectedFormatStyle.BackColor = Color.LightGray;
			TabsStateStyles.SelectedFormatStyle.BackColorGradient = Color.LightGray;
			TabsStateStyles.SelectedFormatStyle.ForeColor = Color.DimGray;

			TabsStateStyles.FormatStyle.ForeColor = Color.Gray;
			TabsStateStyles.HotFormatStyle.ForeColor = Color.Coral;

			// The handler is attached once, in the constructor, and lives as long as the control.
			SelectedTabChanged += new TabEventHandler(uiTab1_SelectedTabChanged);
			// 
			// uiTabPage1
			// 
			uiTabPage1.Location = new Point(1, 23);
			uiTabPage1.Name = "uiTabPage1";
			
			uiTabPage1.PanelFormatStyle.BackColor = Color.WhiteSmoke;
			uiTabPage1.PanelFormatStyle.BackColorGradient = Color.LightGray;
			uiTabPage1.PanelFormatStyle.BackgroundGradientMode = BackgroundGradientMode.DiagonalRight;

			uiTabPage1.Size = new Size(460, 335);
			uiTabPage1.TabIndex = 0;
			uiTabPage1.Text = "";

			// 
			// uiTabPage2
			// 
			uiTabPage2.Location = new Point(1, 23);
			uiTabPage2.Name = "uiTabPage2";

			uiTabPage2.PanelFormatStyle.BackColor = Color.WhiteSmoke;
			uiTabPage2.PanelFormatStyle.BackColorGradient = Color.LightGray;
			uiTabPage2.PanelFormatStyle.BackgroundGradientMode = BackgroundGradientMode.DiagonalRight;

			uiTabPage2.Size = new Size(460, 335);
			uiTabPage2.TabIndex = 1;
			// The title is read from the resource manager only here, at construction, so a later
			// change of language does not retitle this page.
			uiTabPage2.Text = GenericUtility.RM.GetString("generalsettings", new string[0]);
		}

		/// <summary>
		/// Handler di cambiamento della UITab
		/// </summary>
		private void uiTab1_SelectedTabChanged(object sender, EventArgs e)
		{
			// GenericUtility.p2 must already be set before the first tab change. The sender and
			// event arguments are not passed on.
			GenericUtility.p2.tabChanged();
		}
	}
}
