/*
 * Drives the project's second step, the Passo2 window, after a new or opened project. The start
 * menu stores the window in GenericUtility.p2, and its grid type depends on the project function.
 * Choosing list entries in the grid writes values through XMLManager and updates the validity and
 * saved labels. NewProject, Pick and Label are shared with the other test classes, and each test
 * closes p2 while the start menu is still open.
 */
using System.IO;
using System.Windows.Forms;
using calravia.common.Grids.PropertyGrids;
using calravia.TiLocalDisplay;
using calravia.TiLocalDisplay.Generic;
using VisualHint.SmartPropertyGrid;
using Xunit;

namespace TiLocalDisplay.Tests
{
    public class Passo2Tests
    {
        /// <summary>
        /// A new project of the function from the start menu, as the New button makes it.
        /// </summary>
        internal static Passo2 NewProject(StartMenu start, Functions function)
        {
            // The test returns the window that the start menu leaves in GenericUtility.p2.
            start.NewProject(function);
            return GenericUtility.p2;
        }

        /// <summary>
        /// The row must have an in-place list editor, and index is a position in that list, not the
        /// stored value. For example, row 3 at index 0 stores "1", and row 14 at index 2 stores
        /// "4".
        /// </summary>
        internal static void Pick(VisualHint.SmartPropertyGrid.PropertyGrid grid, int id, int index)
        {
            ((PropInPlaceList)grid.BeginEdit(grid.FindProperty(id))).Pick(index);
        }

        /// <summary>
        /// Searches all nested controls and takes the first one with the given name.
        /// </summary>
        internal static string Label(Form form, string name)
        {
            return form.Controls.Find(name, true)[0].Text;
        }

        [Fact]
        public void ScenariosProjectIsEditedInItsGridUntilValid()
        {
            using (StartMenu start = App.StartMenu())
            {
                Passo2 p2 = NewProject(start, Functions.Scenari);
                Assert.IsType<MyPropertyGridScenarios>(p2.Grid);
                // A new scenarios project starts out invalid.
                Assert.Equal(ProjectValidity.noValid, GenericUtility.CurrentProject.ProjectValidity);
                Assert.Equal("The project is not valid", Label(p2, "labelValidity"));

                Pick(p2.Grid, 2, 3);
                Pick(p2.Grid, 3, 0);
                Assert.Equal(new[] { "3", "1" }, XMLManager.GetScenModule());
                // The physical configuration is expected to be "0" followed by the two chosen
                // module values.
                Assert.Equal(new[] { "0", "3", "1" }, XMLManager.GetPhisicalConfiguration());
                Assert.Equal(ProjectValidity.valid, GenericUtility.CurrentProject.ProjectValidity);
                Assert.Equal("The project is valid", Label(p2, "labelValidity"));
                Assert.Equal("Not saved", Label(p2, "labelSaved"));

                // scenario 2: number, name and icon
                Pick(p2.Grid, 12, 5);
                // The typed name is committed, and row 11's display name then shows it.
                p2.Grid.BeginEdit(p2.Grid.FindProperty(13)).Text = "Kitchen";
                Assert.True(p2.Grid.CommitEdit());
                Pick(p2.Grid, 14, 2);
                Assert.Equal(new[] { "5", "Kitchen", "4" }, XMLManager.GetScenScenario(2));
                Assert.Equal("Kitchen", p2.Grid.FindProperty(11).Property.DisplayName);
                p2.Close();
            }
        }

        [Fact]
        public void AStoredScenarioWithNoIconIsMarked()
        {
            string file = Path.Combine(Path.GetTempPath(), "TiLocalDisplay.Tests", "stored.tld");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (StartMenu start = App.StartMenu())
            {
                Passo2 p2 = NewProject(start, Functions.Scenari);
                // The stored icon of scenario 2 is set to "?", a value that is not a list entry,
                // before saving.
                XMLManager.XmlDoc.SelectSingleNode("//automazione/scen2/icon").InnerText = "?";
                p2.SaveProject(file);
                p2.Close();

                start.OpenProject(file);
                p2 = GenericUtility.p2;
                // After reopening, row 14 is marked KO and shows nothing.
                Assert.Equal(PropertyStatusTags.KO, p2.Grid.FindProperty(14).Property.Tag);
                Assert.Equal("", p2.Grid.FindProperty(14).Property.Value.DisplayString);
                p2.Close();
            }
        }

        [Fact]
        public void ThermoregulationProjectFollowsTheLocalProbe()
        {
            using (StartMenu start = App.StartMenu())
            {
                Passo2 p2 = NewProject(start, Functions.TermoregolazioneMODa);
                Assert.IsType<MyPropertyGridTermo>(p2.Grid);

                // Row 2 at index 1 stores "1" for A, and row 3 at index 2 stores "2" for PL.
                Pick(p2.Grid, 2, 1);
                Pick(p2.Grid, 3, 2);
                Assert.Equal("1", XMLManager.GetTermoA());
                Assert.Equal("2", XMLManager.GetTermoPL());
                Assert.Equal(ProjectValidity.valid, GenericUtility.CurrentProject.ProjectValidity);

                // a pump value out of range has no row of its own to mark
                XMLManager.SetTermoPump("9");
                // Row 2 is picked again so that a validity check sees the pump value written
                // behind the grid's back.
                Pick(p2.Grid, 2, 1);
                Assert.Equal(ProjectValidity.noValid, GenericUtility.CurrentProject.ProjectValidity);
                Assert.Equal(PropertyStatusTags.OK, p2.Grid.FindProperty(6).Property.Tag);
                // The pump is reset so that the next invalidity comes only from the slave address.
                XMLManager.SetTermoPump("0");

                // no local probe: MODb, where a slave address 0 is refused
                Pick(p2.Grid, 5, 1);
                // Row 5 changes the project function itself.
                Assert.Equal(Functions.TermoregolazioneMODb, XMLManager.GetProjectFunction());
                Pick(p2.Grid, 8, 0);
                Assert.Equal(ProjectValidity.noValid, GenericUtility.CurrentProject.ProjectValidity);
                p2.Close();
            }
        }
    }
}
