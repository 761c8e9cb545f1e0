/*
 * Runs each print job end to end through FormStorage.AppForm on a copy of SampleCompany and reads
 * the outcome back from the print log. The constructor copies the company, creates empty default
 * label templates only where none exist, points AppForm at the copy and at a fixed printer, and
 * subscribes a message list to the log; Dispose undoes each of these. Printed and Records cut one
 * job's entry out of the log and split it into fields. The warehouse tests start a separate SQL
 * server process for each test and stop it in finally, and the last tests cover command line
 * parsing and the named pipe that queues command lines for MainForm.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ArtikelEtikett.Controllers;
using ArtikelEtikett.Dialogs;
using ArtikelEtikett.Helpers;
using ArtikelEtikett.Stubs;
using ArtikelEtikett.Utils.Pipes;
using BELNOLIO.Adk;
using WeifenLuo.WinFormsUI.Docking;
using Xunit;

namespace ArtikelEtikett.Tests
{
    /// <summary>
    /// The print jobs as MainForm runs them: through FormStorage.AppForm with the command line's company and
    /// printer, on a copy of the sample company, checked in the BarTender stand-in's print log.
    /// </summary>
    [Collection("Global")]
    public class FormApplicationTests : IDisposable
    {
        /// <summary>
        /// The log is shared with other test classes and only ever appended to here, so tests
        /// compare what a job adds, never the whole file.
        /// </summary>
        private static readonly string PrintLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BarTenderPrint.log");
        private readonly string company = Path.Combine(Path.GetTempPath(), "FormApplicationTests_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Only templates this class created are deleted in Dispose, so templates that were already
        /// there are left alone.
        /// </summary>
        private readonly List<string> createdtemplates = new List<string>();
        /// <summary>
        /// Receives both ordinary messages and item errors, so one Contains check covers either
        /// kind of log output.
        /// </summary>
        private readonly List<string> messages = new List<string>();

        public FormApplicationTests()
        {
            Directory.CreateDirectory(company);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleCompany")))
            {
                File.Copy(file, Path.Combine(company, Path.GetFileName(file)));
            }
            // Every value of DefaultLabelFiles gets a template file, so no print job fails only
            // because its template is absent.
            foreach (Globals.DefaultLabelFiles label in Enum.GetValues(typeof(Globals.DefaultLabelFiles)))
            {
                string template = Globals.GetDefaultLabelFile(label);
                // An existing template is never overwritten; an empty file is enough for the print
                // path to go ahead.
                if (!File.Exists(template))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(template));
                    File.WriteAllText(template, string.Empty);
                    createdtemplates.Add(template);
                }
            }

            Globals.Instance.Load();
            // These two settings take the place of the command line's company and printer for
            // every job in the class.
            FormStorage.AppForm.CompanyPath = company;
            FormStorage.AppForm.PrinterName = "Lagerskrivare";
            // Passing messages.Add as a method group makes a new delegate each time, but delegates
            // with the same target and method are equal, so the removals in Dispose find these
            // handlers.
            LogController.Instance.OnNewMessage += messages.Add;
            LogController.Instance.OnItemError += messages.Add;
        }

        public void Dispose()
        {
            LogController.Instance.OnNewMessage -= messages.Add;
            LogController.Instance.OnItemError -= messages.Add;
            FormStorage.AppForm.CompanyPath = string.Empty;
            FormStorage.AppForm.PrinterName = string.Empty;
            // Closes the connection that the print jobs opened, before the company folder it
            // points at is deleted.
            Globals.CloseVismaConnection();
            createdtemplates.ForEach(File.Delete);
            Directory.Delete(company, true);
        }

        private static string PrintLogText()
        {
            // A missing log counts as empty, so the length arithmetic in Printed also works on the
            // first job of a run.
            return File.Exists(PrintLog) ? File.ReadAllText(PrintLog) : string.Empty;
        }

        /// <summary>
        /// What one print job adds to the print log.
        /// </summary>
        private static string Printed(Func<bool> print)
        {
            // The job must report success; its entry is then everything past the old length, e.g.
            // a 120-character log that grows to 300 yields the last 180 characters.
            string before = PrintLogText();
            Assert.True(print());
            return PrintLogText().Substring(before.Length);
        }

        [Fact]
        public void PrintOrderLabel_TwoOrders_PrintsTheirRowsWithArticles_OnTheGivenPrinter()
        {
            // Both orders go into one job, so the log shows a single entry counting all six
            // records.
            string printed = Printed(() => FormStorage.AppForm.PrintOrderLabel(new List<string> { "1001", "1002" }));

            Assert.Contains("OrderEtikett.btw | Printer: Lagerskrivare | Records: 6", printed);
            // The trailing space stops this from matching a longer order number; in the log a
            // value is followed by " | " or by the end of the line.
            Assert.Contains("Order_DOKNR=1001 ", printed);
            Assert.Contains("Order_DOKNR=1002 ", printed);
            Assert.Contains("OrderRow_ARTNR=STOL-20 ", printed);
            Assert.Contains("Article_BENAEMN2=Klädd sits", printed);
        }

        [Fact]
        public void PrintOrderLabel_ExportedPriceLists_GiveNameBasePriceAndBreaks_PerArticle()
        {
            // Field names are built from CustomName when it is set and from Code otherwise, hence
            // Prisrad_Kund_PRIS next to Prisrad_ATERF_PRIS.
            Globals.Instance.Settings.ExportedPriceLists = new List<Models.ExportedPriceListModel>
            {
                new Models.ExportedPriceListModel { Code = "KUND", CustomName = "Kund", Exported = true },
                new Models.ExportedPriceListModel { Code = "ATERF", Exported = true }
            };

            List<Dictionary<string, string>> records = Records(Printed(() => FormStorage.AppForm.PrintOrderLabel(new List<string> { "1001" })));

            Dictionary<string, string> bord = records.Single(r => r["OrderRow_ARTNR"] == "BORD-100");
            // The NAMN field carries the list's own name from the company data, not the CustomName
            // used in the field keys.
            Assert.Equal("Kundpris", bord["Prislista_Kund_NAMN"]);
            Assert.Equal("4995", bord["Prisrad_Kund_PRIS"]);
            Assert.Equal("5", bord["Staffling_1_Kund_Antal"]);
            Assert.Equal("4695", bord["Staffling_1_Kund_Pris"]);
            Assert.Equal("4495", bord["Staffling_2_Kund_Pris"]);
            // A price break slot with no break behind it is still present in the record, with an
            // empty value.
            Assert.Equal(string.Empty, bord["Staffling_3_Kund_Pris"]);
            // A list without a custom name goes by its code.
            Assert.Equal("3750", bord["Prisrad_ATERF_PRIS"]);
            Assert.Equal(string.Empty, bord["Staffling_1_ATERF_Pris"]);
            // ATERF has no row for BEN-10: its price fields stay empty, the other list's are there.
            Dictionary<string, string> ben = records.Single(r => r["OrderRow_ARTNR"] == "BEN-10");
            Assert.Equal(string.Empty, ben["Prisrad_ATERF_PRIS"]);
            Assert.Equal("395", ben["Prisrad_Kund_PRIS"]);
        }

        /// <summary>
        /// The records of a print log entry, field by field.
        /// </summary>
        private static List<Dictionary<string, string>> Records(string printed)
        {
            // Keeps only the "Record " lines, takes the text after the first ": ", drops a
            // trailing \r, splits it on " | ", and splits each pair at the first '=' only; e.g.
            // "Record 1: ArtNr=100 | Benamning=Skruv" becomes ArtNr to 100 and Benamning to Skruv.
            // ToDictionary throws if a record repeats a key.
            return printed.Split('\n').Where(line => line.StartsWith("Record "))
                .Select(line => line.Substring(line.IndexOf(": ") + 2).TrimEnd('\r').Split(new[] { " | " }, StringSplitOptions.None)
                    .Select(pair => pair.Split(new[] { '=' }, 2)).ToDictionary(pair => pair[0], pair => pair[1]))
                .ToList();
        }

        [Fact]
        public void PrintOrderLabel_OrderNotThere_LogsAndPrintsNothing()
        {
            string before = PrintLogText();

            // An order number the company lacks makes the job return false instead of printing an
            // empty label.
            Assert.False(FormStorage.AppForm.PrintOrderLabel(new List<string> { "9999" }));

            Assert.Contains("Fel Ingen träff för order", messages);
            Assert.Equal(before, PrintLogText());
        }

        [Fact]
        public void PrintDispatchNote_PrintsEachRow_WithItsArticle()
        {
            // A row whose article the company does not have.
            File.AppendAllText(Path.Combine(company, "Foljesedelrad.tsv"), "2001\t4\tA\tSAKNAS-1\tOkänd artikel\t1\tst\n");

            // The row appended to Foljesedelrad.tsv above uses the file's tab-separated layout for
            // dispatch note 2001, and refers to an article the company does not have.
            List<Dictionary<string, string>> records = Records(Printed(() => FormStorage.AppForm.PrintDispatchNote("2001")));

            // Records follow the row order, and a row without an article number still gets its own
            // record.
            Assert.Equal(new[] { "STOL-20", string.Empty, "BORD-100", "SAKNAS-1" }, records.Select(r => r["FSRow_ARTNR"]));
            // Header fields such as the order number are repeated on every row's record.
            Assert.All(records, r => Assert.Equal("1002", r["FS_ORDERNR"]));
            Assert.Equal("7350053000018", records[2]["Article_STRECKKOD"]);
            Assert.Equal("Ek, oljad", records[2]["Article_BENAEMN2"]);
            // An unknown article leaves the article fields empty, while the row's own text still
            // comes through.
            Assert.Equal(string.Empty, records[3]["Article_BENAEMN"]);
            Assert.Equal("Okänd artikel", records[3]["FSRow_TXT"]);
        }

        [Fact]
        public void PrintSCCLabel_NeedsTheNumberSeries_ThenGivesPackagesSSCCs()
        {
            Globals.Instance.Settings.GS1CompanyPrefix = "7350053";
            string db = Globals.Instance.GetSSCCIDSqliteFile();
            string backup = db + ".testbackup";
            bool existed = File.Exists(db);
            // The file is moved out of the way rather than copied, because Sql must create the
            // series database from nothing.
            if (existed) File.Move(db, backup);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(db));
                // The script leaves the series table without rows, which is what triggers the
                // first refusal below.
                Sql(db, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SSCCID.sql")));

                string before = PrintLogText();
                Assert.False(FormStorage.AppForm.PrintSCCLabel("1001"));
                Assert.Contains("Fel Ingen data är definerad för löpnrserie", messages);
                Assert.Equal(before, PrintLogText());

                // A series with LastID 0 and the range 1 to 999 makes 1 the next number.
                Sql(db, "INSERT INTO SSCCID (LastID, IDStart, IDStop) VALUES (0, 1, 999);");
                // A number that the series cannot save is not handed out: the error is logged, no package gets it.
                Sql(db, "CREATE TRIGGER readonly BEFORE UPDATE ON SSCCID BEGIN SELECT RAISE(ABORT, 'attempt to write a readonly database'); END;");
                string packages = File.ReadAllText(Path.Combine(company, "Kollihuvud.tsv"));
                Assert.False(FormStorage.AppForm.PrintSCCLabel("1001"));
                Assert.Contains("Fel Löpnumret kunde inte sparas", messages);
                // The package file is unchanged, so a failed save leaves no package with a number.
                Assert.Equal(packages, File.ReadAllText(Path.Combine(company, "Kollihuvud.tsv")));
                Sql(db, "DROP TRIGGER readonly;");

                string printed = Printed(() => FormStorage.AppForm.PrintSCCLabel("1001"));

                Assert.Contains("SSCC.btw | Printer: Lagerskrivare | Records: 4", printed);
                // The package gets number 1: the failed attempt left LastID at 0, so that number
                // was not used up.
                Assert.Contains("KolliHuvud_SSCC=" + new Models.SSCCModel(7350053, 1).GetWithoutAIWithControl(), printed);
                Dictionary<string, string> bord = Records(printed).Single(r => r["KolliRader_ARTNR"] == "BORD-100");
                Assert.Equal("7350053000018", bord["Article_STRECKKOD"]);
            }
            finally
            {
                // Pooled SQLite connections keep the file open; clearing them lets it be deleted
                // and the backup moved back.
                SQLiteConnection.ClearAllPools();
                File.Delete(db);
                if (existed) File.Move(backup, db);
            }
        }

        private static void Sql(string db, string sql)
        {
            // Each call opens a new connection and runs the whole text as one command, so a
            // multi-statement script works; opening creates the database file if it is not there.
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + db))
            {
                connection.Open();
                SQLiteCommand command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Starts the warehouse system's SQL Server stand-in (stubs/LagerSystemSql) as a process on a free loopback
        /// port, on a database made from its sample script, and points the settings at it.
        /// </summary>
        private Process StartLagerSystem()
        {
            // The database sits in the company copy, so Dispose deletes it with the folder.
            string db = Path.Combine(company, "LagerSystem.db");
            Sql(db, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LagerSystem.sql")));
            // The first argument is 0 and the second the quoted database path; the process is
            // expected to report the port it listens on.
            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LagerSystemSql.exe"),
                string.Format("0 \"{0}\"", db));
            // Redirecting standard output needs UseShellExecute off.
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            Process server = Process.Start(psi);
            string port = Regex.Match(server.StandardOutput.ReadLine(), @"127\.0\.0\.1,(\d+)").Groups[1].Value;
            Globals.Instance.Settings.LagerSystemConnection = new SqlSettings
            {
                Server = "127.0.0.1," + port,
                Database = "LagerSystem",
                AuthMode = IntegrationSqlAuthModes.SqlServer,
                Username = "lager"
            };
            return server;
        }

        private static void Stop(Process server)
        {
            // Kill is called only on a running process, then WaitForExit makes sure it has ended
            // before it is disposed.
            if (!server.HasExited)
                server.Kill();
            server.WaitForExit();
            server.Dispose();
            // Clearing the pools keeps later tests from reusing connections to the server that has
            // just been stopped.
            SqlConnection.ClearAllPools();
        }

        [Fact]
        public void PrintLagerSystemManualDeliveryIn_OneLabelPerArticle_WithItsPrices_NoRowsLogged()
        {
            Globals.Instance.Settings.ExportedPriceLists = new List<Models.ExportedPriceListModel>
            {
                new Models.ExportedPriceListModel { Code = "KUND", CustomName = "Kund", Exported = true }
            };
            Process server = StartLagerSystem();
            try
            {
                // Delivery 501 gives one record per article, in the order asserted below, with the
                // exported list's prices and breaks filled in.
                List<Dictionary<string, string>> records = Records(Printed(() => FormStorage.AppForm.PrintLagerSystemManualDeliveryIn("501")));

                Assert.Equal(new[] { "BORD-100", "STOL-20", "BEN-10" }, records.Select(r => r["Article_ARTNR"]));
                Assert.Equal("7350053000049", records[1]["Article_STRECKKOD"]);
                Assert.Equal("4995", records[0]["Prisrad_Kund_PRIS"]);
                Assert.Equal("5", records[0]["Staffling_1_Kund_Antal"]);

                // An unknown delivery number returns false and logs the number it searched for.
                Assert.False(FormStorage.AppForm.PrintLagerSystemManualDeliveryIn("999"));
                Assert.Contains("PrintLagerSystemManualDeliveryIn(): Ingen träff för inleverans 999", messages);
            }
            finally
            {
                Stop(server);
            }
        }

        [Fact]
        public void PrintLagerSystemInkFs_AntalCopiesOfEachRow_NoRowsAndNoServerLogged()
        {
            Process server = StartLagerSystem();
            try
            {
                // Note 601 gives STOL-20 twice and LAMPA-1 once, per its rows' quantities; LAMPA-1
                // comes with an empty text.
                List<Dictionary<string, string>> records = Records(Printed(() => FormStorage.AppForm.PrintLagerSystemInkFs("601")));

                Assert.Equal(new[] { "STOL-20", "STOL-20", "LAMPA-1" }, records.Select(r => r["InkFs_artnr"]));
                Assert.Equal("Stol ek", records[0]["InkFs_TXT"]);
                Assert.Equal(string.Empty, records[2]["InkFs_TXT"]);

                Assert.False(FormStorage.AppForm.PrintLagerSystemInkFs("999"));
                Assert.Contains("PrintLagerSystemInkFs(): Ingen träff för följesedel 999", messages);
            }
            finally
            {
                Stop(server);
            }

            // With the server gone the connection error is logged, and the program goes on.
            messages.Clear();
            // The list was cleared, so the check below sees only what this call logged.
            Assert.False(FormStorage.AppForm.PrintLagerSystemInkFs("601"));
            Assert.Contains(messages, m => m.StartsWith("PrintLagerSystemInkFs(): "));
        }

        [Fact]
        public void Registration_IsRefused_AndThePrintGroupsStayHidden()
        {
            // WinForms reports a control as visible only while its parents are shown, so AppForm
            // is shown inside a visible host for the Visible checks below to mean anything.
            Form host = new Form();
            DockPanel panel = new DockPanel { Dock = DockStyle.Fill, Theme = new PlainDockTheme() };
            host.Controls.Add(panel);
            host.Show();
            FormStorage.AppForm.Show(panel);
            try
            {
                // The name of the message label is looked up inside the dialog; its text must
                // contain "nekade" once registration is refused.
                using (FormRegisterSoftware form = new FormRegisterSoftware { Lizzie = Globals.Lizard })
                {
                    form.RegisterSoftware();
                    Assert.Contains("nekade", form.Controls.Find("labelMessage", true).Single().Text);
                }
                // After the refusal every GroupBox on AppForm is hidden and its one Label is
                // shown.
                FormStorage.AppForm.ToggleGroupVisibility();

                Assert.All(FormStorage.AppForm.Controls.OfType<GroupBox>(), group => Assert.False(group.Visible));
                Assert.True(FormStorage.AppForm.Controls.OfType<Label>().Single().Visible);
            }
            finally
            {
                host.Hide();
            }
        }

        [Fact]
        public void CommandLine_Rules()
        {
            // "Mitt" and "Företag" end up in VismaPath joined by a space, so a value may run over
            // several arguments until the next switch.
            ApplicationCommandLines cmd = ApplicationCommandLines.Parse(new[] { "ArtikelEtikett.exe", "/doctype", "SSCC", "/id", "1001",
                "/printer", "Zebra GK420", "/vismapath", "Mitt", "Företag", "/shutdown" });
            Assert.Equal(ApplicationCommandLines.DocumentType.SSCC, cmd.Document);
            Assert.Equal("1001", cmd.DocumentNumber);
            Assert.Equal("Zebra GK420", cmd.PrinterName);
            Assert.Equal("Mitt Företag", cmd.VismaPath);
            Assert.True(cmd.Shutdown);

            // Without a known /doctype the register decides: 16 is the delivery note register.
            cmd = ApplicationCommandLines.Parse(new[] { "ArtikelEtikett.exe", "/doctype", "faktura", "/register", "16", "/?" });
            Assert.Equal(ApplicationCommandLines.DocumentType.DeliveryNote, cmd.Document);
            Assert.True(cmd.Help);

            // A lone program path, as a later start without arguments sends it over the pipe.
            cmd = ApplicationCommandLines.Parse(new[] { "ArtikelEtikett.exe" });
            // The program path alone yields Unknown, so a start without arguments asks for no
            // print.
            Assert.Equal(ApplicationCommandLines.DocumentType.Unknown, cmd.Document);
        }

        [Fact]
        public void Pipe_HandsOverCommandLines_AndOutlivesStartsWithoutArguments()
        {
            // A unique pipe name keeps any other running instance from taking the test's
            // connections.
            PipeServer.PipeName = "ArtikelEtikettTest_" + Guid.NewGuid().ToString("N");
            PipeServer.StartNewPipes = true;
            PipeServer.StartPipe();
            // The queue starts empty, so after send i it must hold exactly i + 1 entries.
            ApplicationCommandLines.CommandQueue.Clear();
            try
            {
                // Each start is handed over whole before the next one comes: four without arguments, then two
                // command lines that wait in the queue together.
                for (int i = 0; i < 6; i++)
                {
                    // Even the starts without arguments add an entry to the queue; the lowercase
                    // "order" below still gives DocumentType.Order.
                    if (i < 4) Send("ArtikelEtikett.exe");
                    else if (i == 4) Send("ArtikelEtikett.exe", "/doctype", "order", "/id", "1001");
                    else Send("ArtikelEtikett.exe", "/register", "3", "/id", "1002");

                    // Waits up to 50 times 100 ms, 5 seconds, for this send to reach the queue.
                    for (int wait = 0; wait < 50 && ApplicationCommandLines.CommandQueue.Count <= i; wait++)
                    {
                        Thread.Sleep(100);
                    }
                    Assert.Equal(i + 1, ApplicationCommandLines.CommandQueue.Count);
                    // Under Mono a start that connects before the server has let go of the previous one is
                    // dropped with it; give the server time to listen again.
                    Thread.Sleep(200);
                }
                // Register 3 without /doctype gives Order here, as the assertion shows.
                ApplicationCommandLines last = ApplicationCommandLines.CommandQueue.Last();
                Assert.Equal(ApplicationCommandLines.DocumentType.Order, last.Document);
                Assert.Equal("1002", last.DocumentNumber);

                // MainForm runs the queue as a new command line starts it, one command line a tick, to the end.
                Globals.Instance.Settings.CompanyPath = company;
                // The company is set in Settings here, because MainForm runs the queued command
                // lines itself.
                string before = PrintLogText();
                using (MainForm main = new MainForm())
                {
                    // The queue is worked off on the form's message loop, so DoEvents pumps it for
                    // up to 150 times 100 ms, 15 seconds, until the queue is empty.
                    main.Updatecount();
                    for (int wait = 0; wait < 150 && ApplicationCommandLines.CommandQueue.Count > 0; wait++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(100);
                    }
                }
                // Both queued order command lines have printed in the time allowed.
                string printed = PrintLogText().Substring(before.Length);
                Assert.Contains("Order_DOKNR=1001 ", printed);
                Assert.Contains("Order_DOKNR=1002 ", printed);
            }
            finally
            {
                // Stopping the pipe and clearing the queue leaves no pending command lines for
                // later tests.
                PipeServer.KillPipeThread();
                ApplicationCommandLines.CommandQueue.Clear();
            }
        }

        private static void Send(params string[] args)
        {
            // Connect gives up after 5 seconds if no server is listening on the pipe.
            using (NamedPipeClientStream client = new NamedPipeClientStream(PipeServer.PipeName))
            {
                client.Connect(5000);
                // AutoFlush sends each argument as soon as it is written, one line each with a
                // trailing space; disposing the client at the end of the using closes its end of
                // the pipe.
                StreamWriter writer = new StreamWriter(client) { AutoFlush = true };
                foreach (string arg in args)
                {
                    writer.WriteLine(arg + " ");
                }
            }
        }
    }
}
