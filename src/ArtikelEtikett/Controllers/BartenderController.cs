using Seagull.BarTender.Print;
using Seagull.BarTender.Print.Database;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ArtikelEtikett.Controllers
{
    /// <summary>
    /// Skriver ut etikettposter genom BarTender: posterna skrivs till en textfil som etikettmallens
    /// textdatabas pekas om till.
    /// </summary>
    public class BartenderController
    {
        /// <summary>
        /// Label data file in Globals.GetLocalAppDataDir(); overwritten by every print.
        /// </summary>
        public static readonly string DataFileName = "EtikettData.txt";

        private static BartenderController instance = null;

        public static BartenderController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new BartenderController();
                }

                return instance;
            }
        }

        public string GetDataFile()
        {
            return Globals.Instance.GetLocalAppDataDir() + DataFileName;
        }

        /// <summary>
        /// Writes the records to the data file, prints them with the label template on printername
        /// (Settings.DefaultPrinter when empty) and removes the data file unless
        /// Properties.Settings.Default.SaveDataSource is on. Errors are logged, never thrown;
        /// returns true when BarTender printed.
        /// </summary>
        public bool Print(string labelfile, List<Dict> records, string printername)
        {
            if (records == null || records.Count == 0)
            {
                LogController.Instance.AddEvent("Inga poster att skriva ut", LogController.EventCode.Bartender);
                return false;
            }

            bool printed = false;
            string datafile = GetDataFile();
            try
            {
                WriteDataFile(datafile, records);

                string printer = string.IsNullOrEmpty(printername) ? Globals.Instance.Settings.DefaultPrinter : printername;
                LogController.Instance.AddEvent(string.Format("Skriver ut {0} etikett(er) med {1}", records.Count, labelfile), LogController.EventCode.Bartender);

                using (Engine engine = new Engine())
                {
                    engine.Start();
                    // Throws when the template cannot be opened; the catch below logs it.
                    LabelFormatDocument format = engine.Documents.Open(labelfile);
                    try
                    {
                        // The template's text database keeps its own settings; only the file, its
                        // separator and the header line are set here.
                        TextFile textdb = (TextFile)format.DatabaseConnections[0];
                        textdb.FileName = datafile;
                        textdb.FieldDelimiter = Globals.Instance.Settings.FileSeparator;
                        textdb.UseFieldNamesFromFirstRecord = true;
                        format.DatabaseConnections.SetDatabaseConnection(textdb);
                        // The fields are read from the data file, not from the order the template was made with.
                        format.PrintSetup.ReloadTextDatabaseFields = true;

                        // Without a printer the template's own printer is used.
                        if (!string.IsNullOrEmpty(printer))
                            format.PrintSetup.PrinterName = printer;

                        Result result = format.Print();
                        printed = result == Result.Success;
                        if (printed)
                            LogController.Instance.AddEvent(string.Format("Utskrift skickad till {0}", printer), LogController.EventCode.Bartender);
                        else
                            LogController.Instance.ItemError(string.Format("BarTender kunde inte skriva ut {0}: {1}", labelfile, result));
                    }
                    finally
                    {
                        format.Close(SaveOptions.DoNotSaveChanges);
                    }
                    engine.Stop();
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(string.Format("Ett fel uppstod vid etikettutskrift: {0}", ex.Message), ex);
            }
            finally
            {
                // Redigera > Spara datakällor keeps the data file for checking the template.
                if (!Properties.Settings.Default.SaveDataSource)
                {
                    try
                    {
                        if (File.Exists(datafile))
                            File.Delete(datafile);
                    }
                    catch { LogController.Instance.AddEvent("Kunde inte ta bort filen: " + datafile); }
                }
            }

            return printed;
        }

        /// <summary>
        /// First line the field names (every key in the order first met), then one line per record,
        /// values joined by Settings.FileSeparator; a missing or null value is an empty field.
        /// </summary>
        private static void WriteDataFile(string filename, List<Dict> records)
        {
            string separator = Globals.Instance.Settings.FileSeparator;
            List<string> keys = records.SelectMany(r => r.Keys).Distinct().ToList();

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Join(separator, keys));
            foreach (Dict record in records)
            {
                List<string> values = new List<string>();
                foreach (string key in keys)
                {
                    object value;
                    values.Add(record.TryGetValue(key, out value) && value != null ? value.ToString() : "");
                }
                sb.AppendLine(string.Join(separator, values));
            }

            Directory.CreateDirectory(Globals.Instance.GetLocalAppDataDir());
            File.WriteAllText(filename, sb.ToString());
        }
    }
}
