/*
 * Checks the source list of a DiffusioneSonora project on Passo2: buttons add, move and remove
 * sources, and each change must show both in XMLManager and in p2.Grid. Names reads element 1 of
 * each source from the XML; GridNames reads grid property (i + 1) × 5 + 2 for source i counted
 * from 0, ids 7, 12 and 17, so both lists compare in order. A name edited in the grid must reach
 * the XML.
 */
using System.Windows.Forms;
using calravia.TiLocalDisplay;
using calravia.TiLocalDisplay.Generic;
using Xunit;

namespace TiLocalDisplay.Tests
{
    public class ElementTests
    {
        /// <summary>
        /// Find searches nested controls; indexing [0] throws if the button is missing.
        /// </summary>
        static void Click(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
        }

        static string[] Names()
        {
            string[] names = new string[XMLManager.GetDiffSourceNum()];
            for (int i = 0; i < names.Length; i++)
                names[i] = XMLManager.GetDiffSource(i + 1)[1];
            return names;
        }

        static string[] GridNames(Passo2 p2)
        {
            string[] names = new string[XMLManager.GetDiffSourceNum()];
            for (int i = 0; i < names.Length; i++)
                names[i] = p2.Grid.FindProperty((i + 1) * 5 + 2).Property.Value.DisplayString;
            return names;
        }

        [Fact]
        public void SourcesAreAddedMovedAndRemovedInTheXmlAndTheGrid()
        {
            using (StartMenu start = App.StartMenu())
            {
                Passo2 p2 = Passo2Tests.NewProject(start, Functions.DiffusioneSonora);
                Assert.Equal(new[] { "Source1" }, Names());

                // uiButton1 adds a source, so two clicks give three.
                Click(p2, "uiButton1");
                Click(p2, "uiButton1");
                Assert.Equal(new[] { "Source1", "Source2", "Source3" }, Names());
                Assert.Equal(Names(), GridNames(p2));

                // the second up
                p2.Grid.SelectProperty(p2.Grid.FindProperty(11));
                // Id 11 selects the second source, and uiButton3 moves it above the first.
                Click(p2, "uiButton3");
                Assert.Equal(new[] { "Source2", "Source1", "Source3" }, Names());
                Assert.Equal(Names(), GridNames(p2));

                // the last one in use does not go down into a free slot
                p2.Grid.SelectProperty(p2.Grid.FindProperty(16));
                // Id 16 selects the third source; uiButton4 must leave the order unchanged.
                Click(p2, "uiButton4");
                Assert.Equal(new[] { "Source2", "Source1", "Source3" }, Names());

                // remove the first
                p2.Grid.SelectProperty(p2.Grid.FindProperty(6));
                // uiButton2 removes the source selected through id 6, after which id 16 no longer
                // exists.
                Click(p2, "uiButton2");
                Assert.Equal(new[] { "Source1", "Source3" }, Names());
                Assert.Equal(Names(), GridNames(p2));
                Assert.Null(p2.Grid.FindProperty(16).Property);

                // a remove with no source selected changes nothing
                p2.Grid.SelectProperty(p2.Grid.FindProperty(1));
                // Id 1 lies outside every source's ids, so the removal is refused with a message
                // box whose text AnswerMessageBox returns.
                Assert.Equal("Select a source first.", App.AnswerMessageBox(() => Click(p2, "uiButton2")));
                Assert.Equal(new[] { "Source1", "Source3" }, Names());
                p2.Close();
            }
        }

        [Fact]
        public void ASourceNameEditedInTheGridReachesTheXml()
        {
            using (StartMenu start = App.StartMenu())
            {
                Passo2 p2 = Passo2Tests.NewProject(start, Functions.DiffusioneSonora);
                // Id 7 holds the first source's name; CommitEdit must accept the new text.
                p2.Grid.BeginEdit(p2.Grid.FindProperty(7)).Text = "Radio1";
                Assert.True(p2.Grid.CommitEdit());
                Assert.Equal("Radio1", XMLManager.GetDiffSource(1)[1]);
                p2.Close();
            }
        }
    }
}
