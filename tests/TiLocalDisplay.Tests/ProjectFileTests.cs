/*
 * Covers project files and export: saving and reopening, refusing altered or foreign files, and
 * the CSV rows per function. TempFile returns a path in a shared folder under the system temp
 * path, creating the folder if needed. A project is always made through the start menu and closed
 * before the next one opens.
 */
using System.Collections.Generic;
using System.IO;
using calravia.common.utils;
using calravia.TiLocalDisplay;
using calravia.TiLocalDisplay.Generic;
using calravia.TiLocalDisplay.Managers;
using Xunit;

namespace TiLocalDisplay.Tests
{
    public class ProjectFileTests
    {
        static string TempFile(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "TiLocalDisplay.Tests");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        [Fact]
        public void ASavedProjectOpensWithItsFunctionAndValues()
        {
            string file = TempFile("saved.tld");
            using (StartMenu start = App.StartMenu())
            {
                Passo2 p2 = Passo2Tests.NewProject(start, Functions.DiffusioneSonora);
                // Row 2 at index 4 stores amplifier "5", which the grid shows as "Phonic point 5".
                Passo2Tests.Pick(p2.Grid, 2, 4);
                p2.SaveProject(file);
                Assert.Equal("Saved", Passo2Tests.Label(p2, "labelSaved"));
                Assert.EndsWith("saved.tld", p2.Text);
                p2.Close();

                // Another project is opened in between, so the values checked after reopening can
                // only come from the file.
                Passo2Tests.NewProject(start, Functions.Scenari).Close();

                start.OpenProject(file);
                p2 = GenericUtility.p2;
                Assert.Equal(Functions.DiffusioneSonora, GenericUtility.CurrentProject.Function);
                Assert.IsType<MyPropertyGridDiff>(p2.Grid);
                Assert.Equal("5", XMLManager.GetDiffAmplifier()[1]);
                Assert.Equal("Phonic point 5", p2.Grid.FindProperty(2).Property.Value.DisplayString);
                Assert.Equal("Saved", Passo2Tests.Label(p2, "labelSaved"));
                p2.Close();
            }
        }

        [Fact]
        public void ATamperedOrForeignFileIsRefused()
        {
            string file = TempFile("tampered.tld");
            using (StartMenu start = App.StartMenu())
            {
                Passo2 p2 = Passo2Tests.NewProject(start, Functions.Scenari);
                p2.SaveProject(file);
                p2.Close();

                // one byte of the XML changed, zipped again as the program zips it
                GenericUtility.Load(file);
                string xml = Path.Combine(AppFolderManager.GetFolder(FolderTypes.TemporaryFolder), "TiLocalDisplay.xml");
                string text = File.ReadAllText(xml);
                int at = text.IndexOf("<contrast>") + "<contrast>".Length;
                // Replaces the first character after <contrast> with "5".
                File.WriteAllText(xml, text.Substring(0, at) + "5" + text.Substring(at + 1));
                File.Delete(file);
                BTUtil.Zip(file, "ZIP_PASSWORD_PLACEHOLDER", new List<string> { xml });

                Passo2Tests.NewProject(start, Functions.TermoregolazioneMODa).Close();
                // The file is refused as corrupted, no Passo2 opens, and the project opened just
                // before stays loaded.
                Assert.Equal("The file is corrupted.", App.AnswerMessageBox(() => start.OpenProject(file)));
                Assert.Null(GenericUtility.p2);
                Assert.Equal(Functions.TermoregolazioneMODa, XMLManager.GetProjectFunction());

                File.WriteAllText(file, "no project");
                // A file that is not an archive gets the "errorfileload" text instead.
                Assert.Equal(GenericUtility.RM.GetString("errorfileload"), App.AnswerMessageBox(() => start.OpenProject(file)));
                Assert.Null(GenericUtility.p2);
            }
        }

        [Theory]
        [InlineData(Functions.Scenari, "\"Configurator PL\";\"?\"", 26)]
        [InlineData(Functions.TermoregolazioneMODa, "\"Configurator ZB\";\"?\"", 12)]
        [InlineData(Functions.DiffusioneSonora, "\"Source 1\";\"\"", 11)]
        public void ExportWritesTheRowsOfTheFunction(Functions function, string row, int rows)
        {
            // Each case expects one quoted, semicolon-separated row and a total line count that
            // includes the "Function" header line.
            string file = TempFile("export.csv");
            using (StartMenu start = App.StartMenu())
            {
                Passo2 p2 = Passo2Tests.NewProject(start, function);
                Passo3 p3 = Passo3Tests.Next(p2);
                p3.ExportProject(file);
                string[] lines = File.ReadAllLines(file);
                Assert.StartsWith("\"Function\";", lines[0]);
                Assert.Contains(row, lines);
                Assert.Equal(rows, lines.Length);
                p3.Close();
                p2.Close();
            }
        }
    }
}
