using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ArtikelEtikett.Controllers;
using ArtikelEtikett.Dialogs;
using ArtikelEtikett.Helpers;
using ArtikelEtikett.Stubs;
using ArtikelEtikett.Utils.Pipes;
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
        private static readonly string PrintLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BarTenderPrint.log");
        private readonly string company = Path.Combine(Path.GetTempPath(), "FormApplicationTests_" + Guid.NewGuid().ToString("N"));
        private readonly List<string> createdtemplates = new List<string>();
        private readonly List<string> messages = new List<string>();

        public FormApplicationTests()
        {
            Directory.CreateDirectory(company);
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleCompany")))
            {
                File.Copy(file, Path.Combine(company, Path.GetFileName(file)));
            }
            foreach (Globals.DefaultLabelFiles label in Enum.GetValues(typeof(Globals.DefaultLabelFiles)))
            {
                string template = Globals.GetDefaultLabelFile(label);
                if (!File.Exists(template))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(template));
                    File.WriteAllText(template, string.Empty);
                    createdtemplates.Add(template);
                }
            }

            Globals.Instance.Load();
            FormStorage.AppForm.CompanyPath = company;
            FormStorage.AppForm.PrinterName = "Lagerskrivare";
            LogController.Instance.OnNewMessage += messages.Add;
            LogController.Instance.OnItemError += messages.Add;
        }

        public void Dispose()
        {
            LogController.Instance.OnNewMessage -= messages.Add;
            LogController.Instance.OnItemError -= messages.Add;
            FormStorage.AppForm.CompanyPath = string.Empty;
            FormStorage.AppForm.PrinterName = string.Empty;
            Globals.CloseVismaConnection();
            createdtemplates.ForEach(File.Delete);
            Directory.Delete(company, true);
        }

        private static string PrintLogText()
        {
            return File.Exists(PrintLog) ? File.ReadAllText(PrintLog) : string.Empty;
        }

        /// <summary>
        /// What one print job adds to the print log.
        /// </summary>
        private static string Printed(Func<bool> print)
        {
            string before = PrintLogText();
            Assert.True(print());
            return PrintLogText().Substring(before.Length);
        }

        [Fact]
        public void PrintOrderLabel_TwoOrders_PrintsTheirRowsWithArticles_OnTheGivenPrinter()
        {
            string printed = Printed(() => FormStorage.AppForm.PrintOrderLabel(new List<string> { "1001", "1002" }));

            Assert.Contains("OrderEtikett.btw | Printer: Lagerskrivare | Records: 6", printed);
            Assert.Contains("Order_DOKNR=1001 ", printed);
            Assert.Contains("Order_DOKNR=1002 ", printed);
            Assert.Contains("OrderRow_ARTNR=STOL-20 ", printed);
            Assert.Contains("Article_BENAEMN2=Klädd sits", printed);
        }

        [Fact]
        public void PrintOrderLabel_OrderNotThere_LogsAndPrintsNothing()
        {
            string before = PrintLogText();

            Assert.False(FormStorage.AppForm.PrintOrderLabel(new List<string> { "9999" }));

            Assert.Contains("Fel Ingen träff för order", messages);
            Assert.Equal(before, PrintLogText());
        }

        [Fact]
        public void PrintDispatchNote_PrintsEachRow()
        {
            string printed = Printed(() => FormStorage.AppForm.PrintDispatchNote("2001"));

            Assert.Contains("ArtikelEtikett.btw | Printer: Lagerskrivare | Records: 3", printed);
            Assert.Contains("FS_ORDERNR=1002 ", printed);
            Assert.Contains("FSRow_ARTNR=STOL-20 ", printed);
        }

        [Fact]
        public void PrintSCCLabel_NeedsTheNumberSeries_ThenGivesPackagesSSCCs()
        {
            Globals.Instance.Settings.GS1CompanyPrefix = "7350053";
            string db = Globals.Instance.GetSSCCIDSqliteFile();
            string backup = db + ".testbackup";
            bool existed = File.Exists(db);
            if (existed) File.Move(db, backup);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(db));
                Sql(db, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SSCCID.sql")));

                string before = PrintLogText();
                Assert.False(FormStorage.AppForm.PrintSCCLabel("1001"));
                Assert.Contains("Fel Ingen träff för rader", messages);
                Assert.Equal(before, PrintLogText());

                Sql(db, "INSERT INTO SSCCID (LastID, IDStart, IDStop) VALUES (0, 1, 999);");
                string printed = Printed(() => FormStorage.AppForm.PrintSCCLabel("1001"));

                Assert.Contains("SSCC.btw | Printer: Lagerskrivare | Records: 4", printed);
                Assert.Contains("KolliHuvud_SSCC=" + new Models.SSCCModel(7350053, 1).GetWithoutAIWithControl(), printed);
            }
            finally
            {
                SQLiteConnection.ClearAllPools();
                File.Delete(db);
                if (existed) File.Move(backup, db);
            }
        }

        private static void Sql(string db, string sql)
        {
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + db))
            {
                connection.Open();
                SQLiteCommand command = connection.CreateCommand();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void Registration_IsRefused_AndThePrintGroupsStayHidden()
        {
            Form host = new Form();
            DockPanel panel = new DockPanel { Dock = DockStyle.Fill, Theme = new PlainDockTheme() };
            host.Controls.Add(panel);
            host.Show();
            FormStorage.AppForm.Show(panel);
            try
            {
                using (FormRegisterSoftware form = new FormRegisterSoftware { Lizzie = Globals.Lizard })
                {
                    form.RegisterSoftware();
                    Assert.Contains("nekade", form.Controls.Find("labelMessage", true).Single().Text);
                }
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
            Assert.Equal(ApplicationCommandLines.DocumentType.Unknown, cmd.Document);
        }

        [Fact]
        public void Pipe_HandsOverCommandLines_AndOutlivesStartsWithoutArguments()
        {
            PipeServer.PipeName = "ArtikelEtikettTest_" + Guid.NewGuid().ToString("N");
            PipeServer.StartNewPipes = true;
            PipeServer.StartPipe();
            ApplicationCommandLines.CommandQueue.Clear();
            try
            {
                // Each start is handed over whole before the next one comes.
                for (int i = 0; i < 5; i++)
                {
                    if (i < 4) Send("ArtikelEtikett.exe");
                    else Send("ArtikelEtikett.exe", "/doctype", "order", "/id", "1002");

                    for (int wait = 0; wait < 50 && ApplicationCommandLines.CommandQueue.Count <= i; wait++)
                    {
                        Thread.Sleep(100);
                    }
                    Assert.Equal(i + 1, ApplicationCommandLines.CommandQueue.Count);
                }
                ApplicationCommandLines last = ApplicationCommandLines.CommandQueue.Last();
                Assert.Equal(ApplicationCommandLines.DocumentType.Order, last.Document);
                Assert.Equal("1002", last.DocumentNumber);
            }
            finally
            {
                PipeServer.KillPipeThread();
                ApplicationCommandLines.CommandQueue.Clear();
            }
        }

        private static void Send(params string[] args)
        {
            using (NamedPipeClientStream client = new NamedPipeClientStream(PipeServer.PipeName))
            {
                client.Connect(5000);
                StreamWriter writer = new StreamWriter(client) { AutoFlush = true };
                foreach (string arg in args)
                {
                    writer.WriteLine(arg + " ");
                }
            }
        }
    }
}
