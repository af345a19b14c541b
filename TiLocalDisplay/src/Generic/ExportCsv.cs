/*
 * Writes a project's settings to a UTF-16 text file in which every row is two double-quoted fields
 * separated by a semicolon. The first field is a localized label from GenericUtility.RM and the
 * second is a value read through XMLManager. Export opens the writer and picks a row layout from
 * the Functions value. Rows of two empty fields separate the sections. Any failure is logged and
 * rethrown as a BTException carrying a localized message, and the finally block always tries to
 * close the writer.
 */
using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using calravia.common.Exceptions;
using System.Resources;

namespace calravia.TiLocalDisplay.Generic
{
    class ExportCsv
    {
        /// <summary>
        /// Kept in a static field so the finally block can reach it; each call to Export replaces
        /// it with a new writer.
        /// </summary>
        static StreamWriter sw;

        public static void Export(Functions func, string filename)
        {
            try
            {
                string s = "";

                // Passing false overwrites an existing file instead of appending. Encoding.Unicode
                // writes UTF-16 little-endian text with a byte order mark.
                sw = new StreamWriter(filename, false, Encoding.Unicode);

                // A Functions value without a case below writes no rows, and the file is still
                // created.
                switch (func)
                {
                    case Functions.Scenari:
                        // Each row joins two quoted fields with a semicolon; a label L and a value
                        // V give the row "L";"V".
                        s = "\"" + GenericUtility.RM.GetString("modality") + "\";\"" + GenericUtility.RM.GetString("automation") + "\"";
                        sw.WriteLine(s);
                        // Two empty quoted fields make the blank separator row used between
                        // sections.
                        s = "\"\";\"\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("scenariomod") + "\";\"\"";
                        sw.WriteLine(s);

                        // Only indexes 0 and 1 of the returned array are read, so it must hold at
                        // least two entries.
                        string[] parametri = XMLManager.GetScenModule();

                        s = "\"" + GenericUtility.RM.GetString("configuratora") + "\";\"" + parametri[0] + "\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("configuratorpl") + "\";\"" + parametri[1] + "\"";
                        sw.WriteLine(s);

                        s = "\"\";\"\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("scenarioconf") + "\";\"\"";
                        sw.WriteLine(s);

                        // The scenario count is fixed at four, numbered 1 to 4. Every scenario
                        // after the first is preceded by a separator row.
                        for (int i = 1; i <= 4; i++)
                        {
                            if (i != 1)
                            {
                                s = "\"\";\"\"";
                                sw.WriteLine(s);
                            }

                            // Indexes 0, 1 and 2 of each scenario array are written, so each array
                            // needs at least three entries.
                            parametri = XMLManager.GetScenScenario(i);

                            s = "\"" + GenericUtility.RM.GetString("scenario", i) + "\";\"\"";
                            sw.WriteLine(s);
                            s = "\"" + GenericUtility.RM.GetString("numscenario2") + "\";\"" + parametri[0] + "\"";
                            sw.WriteLine(s);
                            s = "\"" + GenericUtility.RM.GetString("scenarioname") + "\";\"" + parametri[1] + "\"";
                            sw.WriteLine(s);
                            s = "\"" + GenericUtility.RM.GetString("linkedicon") + "\";\"" + parametri[2] + "\"";
                            sw.WriteLine(s);
                        }
                        break;

                    // Both module kinds produce the same layout, and each value comes from its own
                    // XMLManager getter.
                    case Functions.TermoregolazioneMODa:
                    case Functions.TermoregolazioneMODb:
                        s = "\"" + GenericUtility.RM.GetString("modality") + "\";\"" + GenericUtility.RM.GetString("thermoregulation") + "\"";
                        sw.WriteLine(s);
                        s = "\"\";\"\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("probe") + "\";\"\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("configuratorza") + "\";\"" + XMLManager.GetTermoA() + "\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("configuratorzb") + "\";\"" + XMLManager.GetTermoPL() + "\"";
                        sw.WriteLine(s);
                        s = "\"\";\"\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("parameters") + "\";\"\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("fancoil") + "\";\"" + XMLManager.GetTermoFancoil() + "\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("ppumpcontrol") + "\";\"" + XMLManager.GetTermoPump() + "\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("configuratormod") + "\";\"" + XMLManager.GetTermoMod() + "\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("configuratorsla") + "\";\"" + XMLManager.GetTermoSla() + "\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("configuratordel") + "\";\"" + XMLManager.GetTermoDel() + "\"";
                        sw.WriteLine(s);
                        break;

                    case Functions.DiffusioneSonora:
                        s = "\"" + GenericUtility.RM.GetString("modality") + "\";\"" + GenericUtility.RM.GetString("audiodiffusion") + "\"";
                        sw.WriteLine(s);
                        s = "\"\";\"\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("amplifieraddress") + "\";\"\"";
                        sw.WriteLine(s);

                        parametri = XMLManager.GetDiffAmplifier();

                        s = "\"" + GenericUtility.RM.GetString("configuratora") + "\";\"" + parametri[0] + "\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("configuratorpf") + "\";\"" + parametri[1] + "\"";
                        sw.WriteLine(s);
                        s = "\"\";\"\"";
                        sw.WriteLine(s);
                        s = "\"" + GenericUtility.RM.GetString("parameters") + "\";\"\"";
                        sw.WriteLine(s);

                        // The source count is read again on every pass of the loop. A count of
                        // zero or less writes no source rows.
                        for (int i = 1; i <= XMLManager.GetDiffSourceNum(); i++)
                        {
                            if (i != 1)
                            {
                                s = "\"\";\"\"";
                                sw.WriteLine(s);
                            }

                            // The default source row is written again inside the loop, once before
                            // each source block.
                            s = "\"" + GenericUtility.RM.GetString("defaultsource") + "\";\"" + XMLManager.GetDefaultSource() + "\"";
                            sw.WriteLine(s);

                            // Index 0 of the source array is not written; only the name at index 1
                            // and the type at index 2 are exported.
                            parametri = XMLManager.GetDiffSource(i);

                            // The localized label holds the index, e.g. "Source 2" for the second source.
                            s = "\"" + GenericUtility.RM.GetString("source", i) + "\";\"\"";
                            sw.WriteLine(s);
                            s = "\"" + GenericUtility.RM.GetString("sourcename") + "\";\"" + parametri[1] + "\"";
                            sw.WriteLine(s);
                            s = "\"" + GenericUtility.RM.GetString("sourcetype") + "\";\"" + parametri[2] + "\"";
                            sw.WriteLine(s);
                        }
                        break;
                }
                // Closed here, so that a failing last write is reported as an export error.
                sw.Close();
            }
            catch (Exception e)
            {
                // The original exception's message goes only to the log; the caller receives a
                // BTException with the localized text and no inner exception.
                calravia.TiLocalDisplay.Managers.LogManager.Log("[ExportCsv][Export] " + e.Message);

                throw new BTException(GenericUtility.RM.GetString("errorprojectexport"));
            }
            finally
            {
                // On the error paths: close is wrapped because sw can still be null or belong to an
                // earlier export if the constructor failed; any error from it is discarded.
                try { sw.Close(); }
                catch (Exception) { }
            }
        }
    }
}
