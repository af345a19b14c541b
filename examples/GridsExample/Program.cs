/*
 * Builds a window holding a button strip, page tabs and a DeviceGrid, then drives each of them
 * from code and prints what they report. Everything runs on the main thread without
 * Application.Run, and the form is shown only so that its controls exist and are visible while
 * they are driven.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using calravia.common.Grids;
using calravia.common.Grids.Misc;
using calravia.common.Grids.PropertyGrids;
using calravia.GaldeTix.validation;
using VisualHint.SmartPropertyGrid;

namespace GridsExample
{
    /// <summary>
    /// Shows a button strip, page tabs and a device grid on one window, uses them as a user would
    /// and prints their state; the window closes itself at the end.
    /// </summary>
    class Program
    {
        [STAThread]
        static void Main()
        {
            BTItemManager items = new BTItemManager(BTItemManager.VisibleButtons.Add | BTItemManager.VisibleButtons.Remove | BTItemManager.VisibleButtons.Populate);
            items.Dock = DockStyle.Top;
            items.Height = 44;
            BTPageManager pages = new BTPageManager { Dock = DockStyle.Bottom, Height = 60 };
            DeviceGrid grid = new DeviceGrid();

            Form form = new Form { Text = "Grids example", ClientSize = new Size(600, 500) };
            form.Controls.Add(grid);
            form.Controls.Add(pages);
            form.Controls.Add(items);
            // The form must be shown before the buttons are driven. Visible reads false for every
            // control of a form not yet shown, and PerformClick does nothing for a control that
            // cannot be selected.
            form.Show();

            // Buttons: only the shown ones can be clicked
            BTItemManager.EventHandler clicked = (sender, e) => Console.WriteLine("clicked " + ((Control)sender).Name);
            items.AddClick += clicked;
            items.Add2Click += clicked;
            items.RemoveClick += clicked;
            items.PopulateClick += clicked;
            // The buttons are taken from the strip's first child control, so this loop depends on
            // that layout.
            foreach (Control button in items.Controls[0].Controls)
            {
                Console.WriteLine("{0}: {1}", button.Name, button.Visible ? "shown" : "hidden");
                ((Button)button).PerformClick();
            }

            // Pages
            pages.SelectedIndexChanged += (sender, e) => Console.WriteLine("page {0} '{1}' selected", e.SelectedId, e.PageTitle);
            pages.AddPage("Ground floor");
            pages.AddPage("First floor");
            pages.AddPage("Garden");
            pages.RenameSelectedPage("Garage");
            Console.WriteLine("renamed: {0} '{1}'", pages.SelectedPageIndex, pages.SelectedPageName);
            // Index 0 is selected, then RemovePage is called once for each of the three pages
            // added.
            pages.SelectedPageIndex = 0;
            pages.RemovePage();
            pages.RemovePage();
            pages.RemovePage();

            // Rows with their status
            NodeStatus nodeStatus;
            // The grid is validated before Draw so that the row tags, built in Draw, carry this
            // status. With the defaults, name has an error and address a warning.
            grid.CheckValidity(ValidityCheckModes.All, out nodeStatus);
            grid.Draw("Device");
            Console.WriteLine("status {0}", nodeStatus);
            foreach (DeviceGrid.PrpGridID id in new[] { DeviceGrid.PrpGridID.name, DeviceGrid.PrpGridID.address, DeviceGrid.PrpGridID.room })
            {
                // FindProperty takes the same ids that DeviceGrid passed to AppendProperty. The
                // cast below expects the tag stored from GetTagFromStatus to be a BTPropertyTag.
                PropertyEnumerator prop = grid.FindProperty((int)id);
                // Each row is selected before CommentsForeColor is read, so the printed colour is
                // the one in effect while that row is selected.
                grid.SelectProperty(prop);
                BTPropertyTag tag = (BTPropertyTag)prop.Property.Tag;
                Console.WriteLine("row {0}: {1} '{2}', comment in {3}", prop.Property.DisplayName, tag, tag.Message, grid.CommentsForeColor.Name);
            }
            form.Close();
        }
    }
}
