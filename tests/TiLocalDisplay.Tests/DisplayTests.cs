/*
 * Tests the display protocol end to end. Each test that calls Connect links two pseudo-terminals
 * with socat and serves the far one with a DisplayStandIn on its own thread. It then drives the
 * program's wizard through RunWizard, which answers dialogs from a WinForms timer while the action
 * runs. Configuration snapshots a project's settings from XMLManager so a download followed by an
 * upload can be compared, and ServicePack builds the nested zips the firmware update reads.
 * Connect changes the working folder; Dispose restores it and stops the last socat process and
 * serving thread Connect started.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using calravia.common.utils;
using calravia.TiLocalDisplay;
using calravia.TiLocalDisplay.Generic;
using calravia.TiLocalDisplay.Managers;
using calravia.TiLocalDisplay.Protocol;
using Display;
using Xunit;

namespace TiLocalDisplay.Tests
{
    /// <summary>
    /// The protocol wizard against the display stand-in, on the far end of a pseudo-terminal whose
    /// near end is COM3 in the working folder (the tests run with libptyioctl.so preloaded).
    /// </summary>
    public class DisplayTests : IDisposable
    {
        /// <summary>
        /// A fixed folder under the temp path, shared by every test; state.txt in it is overwritten
        /// by each Connect.
        /// </summary>
        readonly string _folder = Path.Combine(Path.GetTempPath(), "TiLocalDisplay.Display");
        /// <summary>
        /// Captured at construction so Dispose can undo the directory change Connect makes.
        /// </summary>
        readonly string _previousFolder = Environment.CurrentDirectory;
        /// <summary>
        /// Set only by Connect; tests that never connect leave these null, which Dispose checks
        /// through _socat.
        /// </summary>
        Process _socat;
        Thread _serving;
        DisplayStandIn _display;

        /// <summary>
        /// The stand-in on COM3, from its defaults and the lines of state.
        /// </summary>
        DisplayStandIn Connect(params string[] state)
        {
            // Making this the working folder is what lets the program's port name COM3 resolve to
            // the link socat creates here.
            Directory.CreateDirectory(_folder);
            Environment.CurrentDirectory = _folder;
            string stateFile = Path.Combine(_folder, "state.txt");
            // With no arguments WriteAllLines leaves an empty file.
            File.WriteAllLines(stateFile, state);
            // socat joins two raw pseudo-terminals without echo and links them as COM3 and display
            // in the folder; its output is redirected so it stays off the test's console.
            _socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=COM3 pty,raw,echo=0,link=display") { WorkingDirectory = _folder, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            for (int i = 0; i < 50 && !File.Exists(Path.Combine(_folder, "display")); i++)
                Thread.Sleep(100);
            _display = new DisplayStandIn(stateFile);
            // Serve gets its own thread so the test thread stays free to run the wizard and its
            // message loop.
            _serving = new Thread(() => _display.Serve(Path.Combine(_folder, "display")));
            _serving.Start();
            return _display;
        }

        public void Dispose()
        {
            // Restored before the null check, so it happens whether or not Connect ran.
            Environment.CurrentDirectory = _previousFolder;
            if (_socat == null)
                return;
            // socat is killed and awaited before the serving thread is joined; the join is bounded
            // to 5 seconds so a thread that does not end cannot hang the run.
            _socat.Kill();
            _socat.WaitForExit();
            _serving.Join(5000);
            // The two links are deleted by name so they do not outlive the test.
            File.Delete(Path.Combine(_folder, "COM3"));
            File.Delete(Path.Combine(_folder, "display"));
        }

        /// <summary>
        /// Runs the action, which opens the wizard, as a user would: Next once the port search has
        /// ended (or Cancel when searchOnly), the job's questions answered with answer, Close once
        /// the job has ended. Returns the ports found, then the lines of the wizard's log.
        /// </summary>
        static List<string> RunWizard(System.Action action, DialogResult answer, bool searchOnly = false)
        {
            // Ports are added first, then log lines; callers compare the whole list when
            // searchOnly, and otherwise only log.Last().
            List<string> lines = new List<string>();
            // Marks the move from the port-search phase to the job phase; it is never reset, so
            // the ports are read once.
            bool started = false;
            // A WinForms timer ticks on the UI thread, so it can touch controls directly and keeps
            // firing while action is running.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // Copied with ToArray because a click can close a form and change OpenForms during
                // the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // A message box is handled before any wizard check and the tick ends there, so
                    // at most one box is answered per tick.
                    if (form.GetType().Name.Contains("MessageBox"))
                    {
                        // Matches a button by its DialogResult or by its text with the & mnemonic
                        // removed against the enum's name, e.g. DialogResult.Yes matches a button
                        // labelled &Yes; a box with no such button is closed instead.
                        Button button = form.Controls.OfType<Button>().FirstOrDefault(b => b.DialogResult == answer || b.Text.Replace("&", "") == answer.ToString());
                        if (button != null) button.PerformClick(); else form.Close();
                        return;
                    }
                    ProtocolOperations wizard = form as ProtocolOperations;
                    if (wizard == null)
                        continue;
                    // Find searches nested controls; indexing [0] throws if a name is missing,
                    // which fails the test.
                    Control ahead = wizard.Controls.Find("uiButtonAhead", true)[0];
                    Control cancel = wizard.Controls.Find("uiButtonCancel", true)[0];
                    // Ahead becoming enabled is taken as the end of the port search, and the port
                    // list is read before any click changes it.
                    if (!started && ahead.Enabled)
                    {
                        Janus.Windows.EditControls.UIComboBox ports = (Janus.Windows.EditControls.UIComboBox)wizard.Controls.Find("uiComboBoxPort", true)[0];
                        foreach (Janus.Windows.EditControls.UIComboBoxItem item in ports.Items)
                            lines.Add(item.Text);
                        started = true;
                        ((Button)(searchOnly ? cancel : ahead)).PerformClick();
                    }
                    else if (started && !ahead.Enabled && wizard.Controls.Find("uiButtonBack", true)[0].Enabled)
                    {
                        // The job counts as ended when Ahead is disabled and Back enabled; log ids
                        // are read from 0 until FindProperty finds no property, so a gap in the
                        // ids would cut the list short.
                        VisualHint.SmartPropertyGrid.PropertyGrid log = (VisualHint.SmartPropertyGrid.PropertyGrid)wizard.Controls.Find("prpProtocolOperations1", true)[0];
                        for (int id = 0; log.FindProperty(id).Property != null; id++)
                            lines.Add(log.FindProperty(id).Property.DisplayName);
                        // The timer stops before Cancel so no later tick touches the closing
                        // wizard.
                        timer.Stop();
                        ((Button)cancel).PerformClick();
                    }
                }
            };
            timer.Start();
            // The ticks do their work while action runs; the timer is stopped after it returns
            // even if the job never ended, and the lines gathered so far are returned.
            action();
            timer.Stop();
            return lines;
        }

        /// <summary>
        /// What the display keeps of a project of the function, as the XML holds it.
        /// </summary>
        static string Configuration(Functions function)
        {
            // Each case joins values with |, so two snapshots compare equal only when every kept
            // value matches in order.
            switch (function)
            {
                case Functions.Scenari:
                    // Module values, then the values of scenarios 1 to 4, flattened in that order.
                    return string.Join("|", XMLManager.GetScenModule().Concat(Enumerable.Range(1, 4).SelectMany(XMLManager.GetScenScenario)));
                case Functions.DiffusioneSonora:
                    // Amplifier values, the source count, the default source, then element 2 of
                    // each source from 1 up to the count; with 2 sources that adds two trailing
                    // items.
                    return string.Join("|", XMLManager.GetDiffAmplifier()) + "|" + XMLManager.GetDiffSourceNum() + "|" + XMLManager.GetDefaultSource() + "|"
                        + string.Join("|", Enumerable.Range(1, XMLManager.GetDiffSourceNum()).Select(i => XMLManager.GetDiffSource(i)[2]));
                default:
                    // Every other function, both thermoregulation ones included, keeps the values
                    // of GetTermoA, GetTermoPL and GetTermoSla.
                    return XMLManager.GetTermoA() + "|" + XMLManager.GetTermoPL() + "|" + XMLManager.GetTermoSla();
            }
        }

        /// <summary>
        /// A service pack as its maker builds it: an outer zip holding an inner zip with Info.txt
        /// and the firmware; a null info leaves Info.txt out.
        /// </summary>
        static string ServicePack(string info)
        {
            // Wiped and recreated so each call starts from an empty folder.
            string dir = Path.Combine(Path.GetTempPath(), "TiLocalDisplay.ServicePack");
            BTUtil.SafeDeleteDirectory(dir);
            Directory.CreateDirectory(dir);
            // This file name is what TheFirmwareIsUpdatedFromAServicePack expects back as
            // Firmware_Filename_BootLoader.
            List<string> files = new List<string> { Path.Combine(dir, "HS4685_fw_010205.hex") };
            File.WriteAllText(files[0], ":0400000001020304F2\n:00000001FF\n");
            if (info != null)
            {
                files.Add(Path.Combine(dir, "Info.txt"));
                File.WriteAllText(files[1], info);
            }
            // The inner zip is protected with ConfPwd and is the only entry of the outer zip,
            // which uses ZipFrwPassword.
            BTUtil.Zip(Path.Combine(dir, "firmware.zip"), ConfiguratorAttributes.ConfPwd, files);
            BTUtil.Zip(Path.Combine(dir, "servicepack.zip"), ConfiguratorAttributes.ZipFrwPassword, new List<string> { Path.Combine(dir, "firmware.zip") });
            return Path.Combine(dir, "servicepack.zip");
        }

        [Fact]
        public void FramesAreReadRowByRowWhateverTheirChecksum()
        {
            // App.Start runs Program.Init once; this test connects no display.
            App.Start();
            // Two rows, a|b and c, are built and parsed back to check that rows and their values
            // keep their order.
            ProtocolParser parser = new ProtocolParser(ProtocolParser.BuildCmd(ProtocolParser.ProtocolFunctions.UPC, new object[][] { new object[] { "a", "b" }, new object[] { "c" } }));
            Assert.True(parser.IsValid(), parser.GetErrorMsg());
            Assert.Equal(new[] { "a|b", "c" }, parser.GetParams().Select(row => string.Join("|", row)));

            // a frame whose checksum has the value of EOT
            byte[] frame = (from i in Enumerable.Range(0x20, 0xE0)
                            from j in new[] { 0x20, 0x40 }
                            select ProtocolParser.BuildCmd(ProtocolParser.ProtocolFunctions.UPC, new object[][] { new object[] { "" + (char)i + (char)j } }))
                           .First(f => f[f.Length - 3] == 0x04);
            // The frame above is the first of 224 × 2 candidates, first character 0x20 to 0xFF and
            // second 0x20 or 0x40, whose third-from-last byte is 0x04 (First throws if none is);
            // parsing it must still succeed.
            parser = new ProtocolParser(frame);
            Assert.True(parser.IsValid(), parser.GetErrorMsg());
        }

        [Fact]
        public void ThePortSearchFindsTheDisplaysPort()
        {
            Connect();
            using (StartMenu start = App.StartMenu())
            {
                // Cancel follows the search, so the list holds only the ports found, and exactly
                // COM3 must be among them.
                Assert.Equal(new[] { "COM3" }, RunWizard(start.UploadProject, DialogResult.No, true));
                // Cancel must have closed the wizard.
                Assert.Null(Application.OpenForms.OfType<ProtocolOperations>().FirstOrDefault());
            }
        }

        [Theory]
        [InlineData(Functions.Scenari)]
        [InlineData(Functions.TermoregolazioneMODb)]
        [InlineData(Functions.DiffusioneSonora)]
        public void ADownloadThenAnUploadGivesBackTheConfiguration(Functions function)
        {
            Connect();
            using (StartMenu start = App.StartMenu())
            {
                // The values below differ from a new project's, so finding them again after the
                // round trip shows they travelled to the display and back.
                Passo2 p2 = Passo2Tests.NewProject(start, function);
                switch (function)
                {
                    case Functions.Scenari:
                        XMLManager.SetScenModuleA(3);
                        XMLManager.SetScenModulePL(7);
                        XMLManager.SetScenScenarioNum(2, 5);
                        XMLManager.SetScenScenarioName(2, "Lights");
                        XMLManager.SetScenScenarioIcon(4, 1);
                        break;
                    case Functions.DiffusioneSonora:
                        XMLManager.SetDiffAmplifierA("A");
                        XMLManager.SetDiffAmplifierPF(5);
                        XMLManager.SetDiffSourceNum(2);
                        XMLManager.SetDiffSourceType(1, 0);
                        XMLManager.SetDiffSourceType(2, 1);
                        XMLManager.SetDefaultSource(2);
                        break;
                    default:
                        XMLManager.SetTermoA("2");
                        XMLManager.SetTermoPL("4");
                        XMLManager.SetTermoSla(1);
                        break;
                }
                // Snapshot taken before the download and compared after the upload.
                string downloaded = Configuration(function);
                Passo3 p3 = Passo3Tests.Next(p2);
                // Questions during the download are answered No, unlike the Yes in
                // TheStyleImagesGoWithTheDownloadWhenAsked.
                List<string> log = RunWizard(() => Passo3Tests.Download(p3), DialogResult.No);
                Assert.Equal(GenericUtility.RM.GetString("dwnCfgOk"), log.Last());
                p3.Close();
                p2.Close();

                // A fresh project of another function (DiffusioneSonora after Scenari, otherwise
                // Scenari) replaces the current one, so the function and values found afterwards
                // can only have come from the upload.
                Passo2Tests.NewProject(start, function == Functions.Scenari ? Functions.DiffusioneSonora : Functions.Scenari).Close();
                // Questions during the upload are answered OK.
                log = RunWizard(start.UploadProject, DialogResult.OK);
                Assert.Equal(GenericUtility.RM.GetString("uplCfgOk"), log.Last());
                Assert.Equal(function, GenericUtility.CurrentProject.Function);
                Assert.Equal(downloaded, Configuration(function));
                // A successful upload leaves a Passo2 open, which is closed here.
                Assert.True(GenericUtility.p2.Visible);
                GenericUtility.p2.Close();
            }
        }

        [Fact]
        public void TheStyleImagesGoWithTheDownloadWhenAsked()
        {
            DisplayStandIn display = Connect();
            // The image file is written where the program looks for the current style's firmware,
            // and deleted at the end.
            string images = ProtocolUtility.GetFirmwareFilenameFromStyle(GenericUtility.Style, AppFolderManager.GetFolder(FolderTypes.PermanentFwFilesFolder));
            // 300 bytes, each (i × 7) mod 256.
            byte[] bytes = Enumerable.Range(0, 300).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(images, bytes);
            using (StartMenu start = App.StartMenu())
            {
                Passo2 p2 = Passo2Tests.NewProject(start, Functions.TermoregolazioneMODa);
                XMLManager.SetTermoA("1");
                XMLManager.SetTermoPL("1");
                Passo3 p3 = Passo3Tests.Next(p2);
                List<string> log = RunWizard(() => Passo3Tests.Download(p3), DialogResult.Yes);
                Assert.Equal(GenericUtility.RM.GetString("dwnCfgOk"), log.Last());
                // Expected are the 300 bytes then 84 zero bytes, 384 in all, a multiple of 128;
                // the 128-byte file of
                // ADisplayWithNoStyleVersionGetsItsStyleImagesAfterTheFirmware comes back with
                // nothing added.
                Assert.Equal(bytes.Concat(new byte[84]), display.Images);
                p3.Close();
                p2.Close();
            }
            File.Delete(images);
        }

        [Fact]
        public void TheFirmwareIsUpdatedFromAServicePack()
        {
            Connect();
            using (StartMenu start = App.StartMenu())
            {
                // FW_VER 010205 in Info.txt is what the next line expects back as 01.02.05.
                List<string> log = RunWizard(() => start.UpdateFirmware(ServicePack("[FW_VER] 010205\r\n[HW_VER] 01\r\n")), DialogResult.OK);
                Assert.Equal("01.02.05", ProtocolUtility.FrwVersionSP);
                Assert.Equal("HS4685_fw_010205.hex", ProtocolUtility.Firmware_Filename_BootLoader);
                Assert.Equal(GenericUtility.RM.GetString("updateFwOk"), log.Last());
            }
        }

        [Fact]
        public void ADisplayWithNoStyleVersionGetsItsStyleImagesAfterTheFirmware()
        {
            DisplayStandIn display = Connect("PR=07|01|100|1|/4|1");
            string images = ProtocolUtility.GetFirmwareFilenameFromStyle(GenericUtility.Style, AppFolderManager.GetFolder(FolderTypes.PermanentFwFilesFolder));
            byte[] bytes = Enumerable.Range(0, 128).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(images, bytes);
            using (StartMenu start = App.StartMenu())
            {
                List<string> log = RunWizard(() => start.UpdateFirmware(ServicePack("[FW_VER] 010205\r\n[HW_VER] 01\r\n")), DialogResult.OK);
                Assert.Equal(GenericUtility.RM.GetString("updateFwOk"), log.Last());
                // The images reach the display during the firmware update alone, with no project
                // download run.
                Assert.Equal(bytes, display.Images);
            }
            File.Delete(images);
        }

        [Theory]
        [InlineData("[FW_VER] 020000\r\n[HW_VER] 01\r\n", "servicePackVerError")]
        [InlineData(null, "missingFrwFile")]
        public void AServicePackThatIsRefusedStopsWithItsMessage(string info, string message)
        {
            // No display is connected here; the refusal comes as a message box answered with OK,
            // and no wizard may be left open after it.
            using (StartMenu start = App.StartMenu())
            {
                Assert.Equal(GenericUtility.RM.GetString(message), App.AnswerMessageBox(() => start.UpdateFirmware(ServicePack(info))));
                Assert.Null(Application.OpenForms.OfType<ProtocolOperations>().FirstOrDefault());
            }
        }

        [Fact]
        public void ADisplayOfAnotherBrandIsRefused()
        {
            // The display is given a state line of its own; the upload must end with the
            // incompatibility message.
            Connect("PR=07|02|100|01|24|1");
            using (StartMenu start = App.StartMenu())
            {
                Passo2Tests.NewProject(start, Functions.Scenari).Close();
                List<string> log = RunWizard(start.UploadProject, DialogResult.OK);
                Assert.Equal(GenericUtility.RM.GetString("PR_connectedDeviceNotCompatible"), log.Last());
                // A refused upload leaves no Passo2 behind.
                Assert.Null(GenericUtility.p2);
            }
        }
    }
}
