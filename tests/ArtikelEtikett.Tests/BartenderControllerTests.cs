/*
 * Tests BartenderController.Print against the print log in the program folder. A template that
 * exists gives a data file, with the first record's keys as header and one separator-joined line
 * per record, plus one log line per record. A missing template gives an error through
 * LogController and no log entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ArtikelEtikett;
using ArtikelEtikett.Controllers;
using Xunit;

namespace ArtikelEtikett.Tests
{
    [Collection("Global")]
    public class BartenderControllerTests
    {
        /// <summary>
        /// The log is appended to across tests, so it is only ever compared before and after a job.
        /// </summary>
        private static readonly string PrintLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BarTenderPrint.log");

        /// <summary>
        /// The null name in the second record is written as an empty field, leaving "200" followed
        /// by the separator alone.
        /// </summary>
        private static List<Dict> Records()
        {
            return new List<Dict>
            {
                new Dict { { "ArtNr", "100" }, { "Benamning", "Skruv" } },
                new Dict { { "ArtNr", "200" }, { "Benamning", null } },
            };
        }

        [Fact]
        public void Print_WritesDataFile_KeepsItOnlyWithSaveDataSource()
        {
            Globals.Instance.Load();
            string sep = Globals.Instance.Settings.FileSeparator;
            string template = Path.Combine(Path.GetTempPath(), "BartenderControllerTests.btw");
            // An empty file is enough; only whether the template exists changes the outcome here.
            File.WriteAllText(template, "");
            string datafile = BartenderController.Instance.GetDataFile();
            // The saved value is put back in finally, since the setting is shared by all tests.
            bool saved = Properties.Settings.Default.SaveDataSource;
            try
            {
                Properties.Settings.Default.SaveDataSource = true;
                Assert.True(BartenderController.Instance.Print(template, Records(), "Etikettskrivare"));
                Assert.Equal(new[] { "ArtNr" + sep + "Benamning", "100" + sep + "Skruv", "200" + sep }, File.ReadAllLines(datafile));
                string log = File.ReadAllText(PrintLog);
                Assert.Contains("Printer: Etikettskrivare", log);
                Assert.Contains("Record 1: ArtNr=100 | Benamning=Skruv", log);

                Properties.Settings.Default.SaveDataSource = false;
                Assert.True(BartenderController.Instance.Print(template, Records(), "Etikettskrivare"));
                // With SaveDataSource off, the data file is gone after the print.
                Assert.False(File.Exists(datafile));
            }
            finally
            {
                Properties.Settings.Default.SaveDataSource = saved;
                File.Delete(template);
            }
        }

        [Fact]
        public void Print_MissingTemplate_LogsErrorAndPrintsNothing()
        {
            Globals.Instance.Load();
            string before = File.Exists(PrintLog) ? File.ReadAllText(PrintLog) : "";
            var errors = new List<string>();
            // The handler is kept in a variable so that the same delegate can be removed in
            // finally.
            LogController.OnItemErrorHandler handler = msg => errors.Add(msg);
            LogController.Instance.OnItemError += handler;
            try
            {
                string template = Path.Combine(Path.GetTempPath(), "SaknasBartenderControllerTests.btw");
                Assert.False(BartenderController.Instance.Print(template, Records(), "Etikettskrivare"));
            }
            finally
            {
                LogController.Instance.OnItemError -= handler;
            }

            Assert.Contains(errors, e => e.StartsWith("Ett fel uppstod vid etikettutskrift"));
            // An unchanged log shows that nothing was printed.
            Assert.Equal(before, File.Exists(PrintLog) ? File.ReadAllText(PrintLog) : "");
        }
    }
}
