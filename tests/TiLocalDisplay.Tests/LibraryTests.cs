/*
 * Uses the library's controls and utilities through their public members, as a caller would. Show
 * hosts a control on a visible form so that it is created, laid out and raises events, and the
 * caller disposes that form. TempFolder gives a test an empty folder under the system temp path
 * with a content/conf tree. The tests cover button flags and click events, page selection events,
 * grid row tags built from a NodeStatus, building and reading an extra package, password zips, the
 * icon cache and small helpers, status counting, and error message text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using calravia.common.Exceptions;
using calravia.common.Grids;
using calravia.common.Grids.Misc;
using calravia.common.Grids.PropertyGrids;
using calravia.common.ResManager;
using calravia.common.utils;
using calravia.GaldeTix.validation;
using calravia.TiLocalDisplay;
using Xunit;

namespace TiLocalDisplay.Tests
{
    /// <summary>
    /// The library jobs the program does not call, used as a caller would.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// Rows 1 to 3 take their tag from the node status.
        /// </summary>
        class StatusGrid : BTPropertyGrid
        {
            /// <summary>
            /// Every row binds to this property by its name "Value".
            /// </summary>
            public string Value { get; set; } = "x";

            /// <summary>
            /// The status is stored before Draw, because Draw reads it for each row's tag.
            /// </summary>
            public StatusGrid(NodeStatus nodeStatus)
            {
                CurrentNodeStatus = nodeStatus;
            }

            public override void SetData(object data)
            {
            }

            [Obsolete]
            public override bool CheckValidity()
            {
                return true;
            }

            /// <summary>
            /// Hands back the status given to the constructor, so the grid reports exactly what the
            /// test built.
            /// </summary>
            public override bool CheckValidity(ValidityCheckModes validityCheckMode, out NodeStatus nodeStatus)
            {
                nodeStatus = CurrentNodeStatus;
                return true;
            }

            /// <summary>
            /// AppendRootCategory takes Id before it is incremented, and the loop then appends rows
            /// until Id passes 3. Each row's tag comes from GridsUtil.GetTagFromStatus for that
            /// row's id.
            /// </summary>
            public override void Draw(string nodeLabel)
            {
                base.Draw(nodeLabel);
                RootEnum = AppendRootCategory(Id++, nodeLabel);
                for (; Id <= 3; Id++)
                    AppendProperty(RootEnum, Id, "Row" + Id, this, "Value", "").Property.Tag = GridsUtil.GetTagFromStatus(CurrentNodeStatus, Id);
            }
        }

        /// <summary>
        /// The form is returned so that the caller's using block disposes it together with the
        /// control.
        /// </summary>
        static Form Show(Control control)
        {
            Form form = new Form();
            form.Controls.Add(control);
            form.Show();
            return form;
        }

        /// <summary>
        /// Any folder left by an earlier run is deleted first, so old files cannot change package
        /// sizes or file listings. The content/conf tree is what the extra package and zip tests
        /// write into.
        /// </summary>
        static string TempFolder(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "TiLocalDisplay.Tests", name);
            BTUtil.SafeDeleteDirectory(dir);
            Directory.CreateDirectory(Path.Combine(dir, "content", "conf"));
            return dir;
        }

        [Fact]
        public void TheItemManagerShowsTheFlaggedButtonsAndPassesOnTheirClicks()
        {
            // Only Add and RenamePage are flagged. The same handler is attached to all three
            // events, so a click reaching the unflagged Add2 button would show up in the list.
            BTItemManager items = new BTItemManager(BTItemManager.VisibleButtons.Add | BTItemManager.VisibleButtons.RenamePage);
            using (Show(items))
            {
                List<string> clicked = new List<string>();
                BTItemManager.EventHandler handler = (sender, e) => clicked.Add(((Control)sender).Name);
                items.AddClick += handler;
                items.Add2Click += handler;
                items.RenamePageClick += handler;
                // The buttons are the children of the manager's first control. Every one of them
                // is clicked, hidden ones included.
                Control[] buttons = items.Controls[0].Controls.Cast<Control>().ToArray();
                foreach (Control button in buttons)
                    ((Button)button).PerformClick();

                Assert.Equal(new[] { "uiButtonAdd", "uiButtonRenamePage" }, buttons.Where(b => b.Visible).Select(b => b.Name));
                // The test expects only the two visible buttons to raise their events.
                Assert.Equal(new[] { "uiButtonAdd", "uiButtonRenamePage" }, clicked);
            }
        }

        [Fact]
        public void ThePageManagerAddsRenamesAndRemovesPages()
        {
            BTPageManager pages = new BTPageManager();
            using (Form form = Show(pages))
            {
                List<string> selected = new List<string>();
                // Each event is recorded as "id title".
                pages.SelectedIndexChanged += (sender, e) => selected.Add(e.SelectedId + " " + e.PageTitle);
                pages.AddPage("Ground floor");
                pages.AddPage("Garden");
                pages.RenameSelectedPage("Garage");
                Assert.Equal("Garage", pages.SelectedPageName);
                // the page follows the window's size
                form.Width += 100;
                Control tab = pages.Controls[0];
                // The second tab page, Garage, must fill the tab's display rectangle after the
                // resize.
                Assert.Equal(tab.DisplayRectangle, tab.Controls[1].Bounds);

                pages.SelectedPageIndex = 0;
                pages.RemovePage();
                Assert.Equal("Garage", pages.SelectedPageName);
                // the last page removed leaves none selected
                pages.RemovePage();
                // The trace runs as follows: adding the two pages gives "0 Ground floor" and "1
                // Garden". The rename raises nothing. Selecting index 0 gives "0 Ground floor",
                // removing it leaves Garage at 0, and removing Garage gives -1 with an empty
                // title.
                Assert.Equal(new[] { "0 Ground floor", "1 Garden", "0 Ground floor", "0 Garage", "-1 " }, selected);
            }
        }

        [Fact]
        public void GridRowsTakeTheirStatusFromTheNode()
        {
            NodeStatus nodeStatus = new NodeStatus("device");
            // Row 1 gets both a warning and an error, row 2 only a dependent warning, and row 3
            // nothing.
            nodeStatus.AddWarningInternal("1", "Name too long.");
            nodeStatus.AddErrorInternal("1", "Name empty.");
            nodeStatus.AddWarningDependent("2", "Address above 100.");
            StatusGrid grid = new StatusGrid(nodeStatus);
            using (Show(grid))
            {
                grid.Draw("Device");
                BTPropertyTag[] tags = new[] { 1, 2, 3 }.Select(id => (BTPropertyTag)grid.FindProperty(id).Property.Tag).ToArray();
                // An error outranks a warning on the same row, so row 1 is KO with the error text.
                // Row 2 is WA, and row 3 is OK with an empty message.
                Assert.Equal(new[] { "KO Name empty.", "WA Address above 100.", "OK " }, tags.Select(t => t + " " + t.Message));

                grid.SelectProperty(grid.FindProperty(1));
                // Selecting an error row turns the comments text red.
                Assert.Equal(Color.Red, grid.CommentsForeColor);
                // a warning row after an error row is not shown as an error
                grid.SelectProperty(grid.FindProperty(2));
                Assert.Equal(Color.Black, grid.CommentsForeColor);
            }
        }

        [Fact]
        public void AnExtraPackageIsBuiltFromAFolderAndReadBack()
        {
            // Only readme.txt (100 bytes) and conf/db.xml (50 bytes) are real content.
            string root = TempFolder("extra");
            string content = Path.Combine(root, "content");
            File.WriteAllText(Path.Combine(content, "readme.txt"), new string('a', 100));
            File.WriteAllText(Path.Combine(content, "conf", "db.xml"), new string('b', 50));
            // neither counts in the size
            File.WriteAllText(Path.Combine(content, "Thumbs.db"), "x");
            File.WriteAllText(Path.Combine(content, "vssver.scc"), "x");
            ExtraXmlInfo info = new ExtraXmlInfo { Id = "EX01", Dir = "5", Name = "Kitchen", Type = "AB", Ver = "1.2.3", SwName = "Tool", SwVer = "2.0" };

            // The arguments are the source folder, the output folder, a work folder, the password
            // and the package details. The file name is Type followed by Ver without its dots, so
            // "AB" and "1.2.3" give AB123.xtz.
            string xtz = ExtraFileManager.BuildExtraFile(content, root, Path.Combine(root, "work"), "extra-pwd", info);
            Assert.Equal(Path.Combine(root, "AB123.xtz"), xtz);
            // The package is read back by unpacking it into tmp with the same password. Ver comes
            // back split into Ver_V, Ver_R and Ver_B, and DimSum is the value the package records.
            ExtraXmlInfo read = ExtraFileManager.GetExtraXmlInfo(Path.Combine(root, "tmp"), "extra-pwd", xtz);
            Assert.Equal(new[] { "EX01", "5", "Kitchen", "AB", "4246", "1", "2", "3", "Tool", "2.0" },
                new[] { read.Id, read.Dir, read.Name, read.Type, read.DimSum, read.Ver_V, read.Ver_R, read.Ver_B, read.SwName, read.SwVer });
        }

        [Fact]
        public void AFolderZippedWithAPasswordUnzipsWithItOnly()
        {
            string root = TempFolder("zip");
            File.WriteAllText(Path.Combine(root, "content", "conf", "db.xml"), "<db/>");
            File.WriteAllText(Path.Combine(root, "content", "readme.txt"), "db");
            string zip = Path.Combine(root, "content.zip");

            BTUtil.Zip(zip, "right-pwd", Path.Combine(root, "content"), "*.*");
            // A wrong password is reported as incorrect, and UnzipAll with it throws BTException.
            Assert.True(BTUtil.IsZipPwdCorrect(zip, "right-pwd"));
            Assert.False(BTUtil.IsZipPwdCorrect(zip, "wrong-pwd"));
            Assert.Throws<BTException>(() => BTUtil.UnzipAll(zip, "wrong-pwd", Path.Combine(root, "wrong")));

            BTUtil.UnzipAll(zip, "right-pwd", Path.Combine(root, "out"));
            // Paths inside the archive are relative to the zipped folder, so conf/db.xml lands
            // under out/conf.
            Assert.Equal("<db/>", File.ReadAllText(Path.Combine(root, "out", "conf", "db.xml")));

            // one named file alone
            BTUtil.Unzip(zip, "right-pwd", Path.Combine(root, "one"), "db.xml", false);
            // The named file lands directly in "one", not under conf, and no other file comes out.
            Assert.Equal(new[] { "db.xml" }, Directory.GetFiles(Path.Combine(root, "one")).Select(Path.GetFileName));
        }

        [Fact]
        public void IconsAndValuesComeBackFromTheUtilities()
        {
            // an icon kept for its caller is released and loaded anew
            string root = TempFolder("icons");
            string ico = Path.Combine(root, "app.ico");
            using (FileStream file = File.Create(ico))
                SystemIcons.Application.Save(file);
            Icon icon = BTUtil.SafeLoadIcon("test", ico);
            BTUtil.SafeDisposeImage("test", ico);
            Assert.NotSame(icon, BTUtil.SafeLoadIcon("test", ico));
            BTUtil.SafeDisposeImages("test");

            // An exact match returns itself. A single-value range returns that value even for 3,
            // which lies below it.
            Assert.Equal(10, BTUtil.FindInRange(new[] { 0, 10, 20 }, 10));
            Assert.Equal(7, BTUtil.FindInRange(new[] { 7 }, 3));
            // At vrb precision only three parts are compared, so the fourth part, 4, is ignored.
            Assert.Equal(BTUtil.CheckResult.eq, BTUtil.CompareVersions("1.2.3.4", "1.2.3", BTUtil.PrecisionRequired.vrb));
        }

        [Fact]
        public void NodeStatusReportsErrorsAndWarningsPerItem()
        {
            // Item 1 gets an internal and a dependent error, and item 2 gets two dependent
            // warnings.
            NodeStatus sources = new NodeStatus("sources");
            sources.AddErrorInternal("1", "No name.");
            sources.AddErrorDependent("1", "Name used twice.");
            sources.AddWarningDependent("2", "Feeds no zone.");
            sources.AddWarningDependent("2", "Feeds no zone yet.");
            NodeStatus zones = new NodeStatus("zones");
            zones.AddInfo("1", "Radio.");
            NodeListStatus project = new NodeListStatus();
            project.AddNodeStatus(sources);
            project.AddNodeStatus(zones);

            string msg;
            Assert.True(sources.ItemHasError(1, out msg));
            // ItemHasError reports the internal error first added, not the later dependent one.
            Assert.Equal("No name.", msg);
            Assert.True(sources.ItemHasWarning(2, out msg));
            // A second warning on the same item replaces the first: the later message is returned
            // and the item counts once, giving W=1.
            Assert.Equal("Feeds no zone yet.", msg);
            Assert.False(sources.ItemHasError(2, out msg));
            Assert.Equal("sources:E=2,W=1,I=0", sources.ToString());
            Assert.True(project.HasErrors());
            Assert.Equal(new[] { sources }, project.GetNodesWithWarnings());

            // Only dependent entries are cleared, so the internal error stays. The zones node
            // holds only info, so no warnings remain in the project.
            sources.ResetDependent();
            Assert.Equal("sources:E=1,W=0,I=0", sources.ToString());
            Assert.False(project.HasWarnings());
        }

        [Fact]
        public void ErrorMessagesComeFromTheTextsOrTheInternalErrorText()
        {
            // The texts come from the English satellite assembly, under the base name "strings".
            ResourceManager rm = new ResXResourceManager("strings", Assembly.Load("TiLocalDisplay.resources.en"));
            string internalError = "Internal error.\n\nDescription:\n";

            Assert.Equal("The firmware file is missing from the service pack.",
                ErrorManager.GetErrorMessage(new BTException(4001), rm, typeof(TiLocalErrorCodes)));
            // a code with no text: its name
            Assert.Equal(internalError + "calravia.common.utils.ErrorCodes.fileNotFound",
                ErrorManager.GetErrorMessage(new BTException(10007), rm, typeof(ErrorCodes)));
            // When the exception carries its own code type and none is passed in, the text lists
            // the module, the number and the code name.
            Assert.StartsWith(internalError + "Module: TiLocalDisplay\nError number: 4001\nError code: MissingServicePackFile\n",
                ErrorManager.GetErrorMessage(new BTException(4001, typeof(TiLocalErrorCodes)), rm, null));
            // An exception that is not a BTException goes into the internal error text under its
            // message.
            Assert.StartsWith(internalError + "Message:\nPort closed\n",
                ErrorManager.GetErrorMessage(new InvalidOperationException("Port closed"), rm, typeof(TiLocalErrorCodes)));
        }
    }
}
