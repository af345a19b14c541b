/*
 * Moves a new project from Passo2 to the general parameters step, Passo3, and checks what its grid
 * writes to the XML. Next presses Ahead and returns the window the program stores in
 * GenericUtility.p3. Back shows Passo2 again and clears p3. Reopening the step shows the validity
 * of values that were changed directly in the XML.
 */
using System.Drawing;
using System.Windows.Forms;
using calravia.TiLocalDisplay;
using calravia.TiLocalDisplay.Generic;
using VisualHint.SmartPropertyGrid;
using Xunit;

namespace TiLocalDisplay.Tests
{
    public class Passo3Tests
    {
        internal static Passo3 Next(Passo2 p2)
        {
            ((Button)p2.Controls.Find("uiButtonAhead", true)[0]).PerformClick();
            return GenericUtility.p3;
        }

        /// <summary>
        /// Clicks "Download to the display" as a user would, only when it lies inside Passo3's
        /// client area at the form's own size.
        /// </summary>
        internal static void Download(Passo3 p3)
        {
            Button download = (Button)p3.Controls.Find("uiButtonDownload", true)[0];
            // The button's rectangle is mapped to the screen and back into p3's client
            // coordinates, so the offsets of any nested containers count.
            Rectangle bounds = p3.RectangleToClient(download.RectangleToScreen(download.ClientRectangle));
            // The form's size is checked first, so that containment is judged at the designed
            // dimensions.
            Assert.Equal(new Size(GenericUtility.FormDimension.width, GenericUtility.FormDimension.height), p3.Size);
            Assert.True(download.Visible && p3.ClientRectangle.Contains(bounds), bounds + " lies outside " + p3.ClientRectangle);
            download.PerformClick();
        }

        [Fact]
        public void GeneralParametersAreWrittenToTheXml()
        {
            using (StartMenu start = App.StartMenu())
            {
                Passo2 p2 = Passo2Tests.NewProject(start, Functions.Scenari);
                Passo3 p3 = Next(p2);
                Assert.False(p2.Visible);
                MyPropertyGridParamGen grid = p3.Grid;

                PropInPlaceTrackbar contrast = (PropInPlaceTrackbar)grid.BeginEdit(grid.FindProperty((int)MyPropertyGridParamGen.PrpGridID.contrast));
                // The test expects trackbar position 3 to be stored as 50.
                contrast.Value = 3;
                grid.CommitEdit();
                Assert.Equal(50, XMLManager.GetContrast());

                Passo2Tests.Pick(grid, (int)MyPropertyGridParamGen.PrpGridID.brightness, 1);
                Passo2Tests.Pick(grid, (int)MyPropertyGridParamGen.PrpGridID.language, 3);
                Passo2Tests.Pick(grid, (int)MyPropertyGridParamGen.PrpGridID.screenSaver, 1);
                Assert.Equal("1", XMLManager.GetBrightness());
                Assert.Equal(3, XMLManager.GetLanguage());
                Assert.Equal("1", XMLManager.GetScreensaver());
                Assert.Equal("Not saved", Passo2Tests.Label(p3, "labelSaved"));

                // Back returns to Passo2
                ((Button)p3.Controls.Find("uiButtonBack", true)[0]).PerformClick();
                Assert.True(p2.Visible);
                // Back shows Passo2 again and leaves no Passo3 stored.
                Assert.Null(GenericUtility.p3);

                // a stored contrast out of the display's range
                XMLManager.SetContrast("80");
                // Opening the step again evaluates the contrast of 80 written above and marks the
                // project invalid.
                p3 = Next(p2);
                Assert.Equal(ProjectValidity.noValid, GenericUtility.CurrentProject.ProjectValidity);
                Assert.Equal("The project is not valid", Passo2Tests.Label(p3, "labelValidity"));
                p3.Close();
                p2.Close();
            }
        }
    }
}
