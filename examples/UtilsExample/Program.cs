/*
 * All paths hang from one root under the temp folder, which is wiped at the start so that each run
 * begins empty. The extra package and the zip both work from the same content folder, while the
 * validation part touches no files.
 */
using System;
using System.IO;
using System.Linq;
using calravia.common.utils;
using calravia.GaldeTix.validation;

namespace UtilsExample
{
    /// <summary>
    /// Builds an extra package from a small folder and reads its descriptor back, zips the folder
    /// with a password and unzips it, and collects the validation status of two nodes; prints each
    /// result. Its files go under the system's temp folder.
    /// </summary>
    class Program
    {
        static void Main()
        {
            string root = Path.Combine(Path.GetTempPath(), "UtilsExample");
            // Wiping the root first keeps a previous run's files from showing up among the
            // unzipped ones.
            BTUtil.SafeDeleteDirectory(root);
            string content = Path.Combine(root, "content");
            Directory.CreateDirectory(Path.Combine(content, "images"));
            // The two files have known sizes, 100 and 50 bytes, and one sits in a subfolder, so
            // the unzipped listing can be checked against them.
            File.WriteAllText(Path.Combine(content, "readme.txt"), new string('a', 100));
            File.WriteAllText(Path.Combine(content, "images", "logo.txt"), new string('b', 50));

            // Extra package
            ExtraXmlInfo info = new ExtraXmlInfo { Id = "EX01", Dir = "5", Name = "Kitchen pack", Type = "AB", Ver = "1.2.3", SwName = "UtilsExample", SwVer = "1.0" };
            // The returned path is the package that the next line reads back, using a separate tmp
            // folder and the same password.
            string xtz = ExtraFileManager.BuildExtraFile(content, root, Path.Combine(root, "work"), "extra-pwd", info);
            // Ver is given as 1.2.3 and printed as its three parts Ver_V, Ver_R and Ver_B. DimSum
            // is never set on info, so the printed value is whatever the package descriptor holds.
            ExtraXmlInfo read = ExtraFileManager.GetExtraXmlInfo(Path.Combine(root, "tmp"), "extra-pwd", xtz);
            Console.WriteLine("package {0}: id {1}, dir {2}, name {3}, dimsum {4}, version {5}.{6}.{7}, software {8} {9}",
                Path.GetFileName(xtz), read.Id, read.Dir, read.Name, read.DimSum, read.Ver_V, read.Ver_R, read.Ver_B, read.SwName, read.SwVer);

            // Password zip
            string zip = Path.Combine(root, "content.zip");
            BTUtil.Zip(zip, "right-pwd", content, "*.*");
            // The same file is tested twice: with the password it was made with and with a
            // different one.
            Console.WriteLine("password right-pwd correct: {0}", BTUtil.IsZipPwdCorrect(zip, "right-pwd"));
            Console.WriteLine("password wrong-pwd correct: {0}", BTUtil.IsZipPwdCorrect(zip, "wrong-pwd"));
            string unzipped = Path.Combine(root, "unzipped");
            BTUtil.UnzipAll(zip, "right-pwd", unzipped);
            foreach (string file in Directory.GetFiles(unzipped, "*", SearchOption.AllDirectories))
                Console.WriteLine("unzipped {0}: {1} bytes", file.Substring(unzipped.Length + 1), new FileInfo(file).Length);

            // Validation status
            NodeStatus sources = new NodeStatus("sources");
            // Ids go in as strings and are queried below as the ints 1 to 3. Source 1 gets an
            // error, source 2 a dependent warning and source 3 only an info.
            sources.AddErrorInternal("1", "Source 1 has no name.");
            sources.AddWarningDependent("2", "Source 2 feeds no zone.");
            sources.AddInfo("3", "Source 3 is the radio.");
            NodeStatus zones = new NodeStatus("zones");
            zones.AddWarningInternal("1", "Zone 1 has no amplifier.");
            NodeListStatus project = new NodeListStatus();
            project.AddNodeStatus(sources);
            project.AddNodeStatus(zones);
            string msg;
            // msg is reused as the out message of both queries, and a dash prints whenever a query
            // returns false.
            for (int id = 1; id <= 3; id++)
                Console.WriteLine("source {0}: error {1}, warning {2}", id, sources.ItemHasError(id, out msg) ? msg : "-", sources.ItemHasWarning(id, out msg) ? msg : "-");
            Console.WriteLine("{0}; {1}; errors {2}, warnings in {3}", sources, zones, project.HasErrors(),
                string.Join(", ", project.GetNodesWithWarnings().Select(n => n.Key)));
            // Sources is printed again after ResetDependent, so the two prints can be compared.
            sources.ResetDependent();
            Console.WriteLine("after ResetDependent: {0}", sources);
        }
    }
}
