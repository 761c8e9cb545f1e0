/*
 * Reads order and package data through the controllers, each test on its own copy of the
 * SampleCompany folder in the temp directory. The constructor copies the files, reloads settings,
 * drops any open connection and connects to the copy before opening ArticleController; Dispose
 * closes the connection before deleting the folder. The order test shows a template filtering rows
 * and carrying excluded ones on the label before them, the SSCC test swaps in its own number
 * series database and restores the shared one afterwards, and the last test checks a failed
 * connect.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using ArtikelEtikett.Controllers;
using ArtikelEtikett.Models;
using Xunit;

namespace ArtikelEtikett.Tests
{
    /// <summary>
    /// The print jobs' reads from Visma (the AdkNet4Wrapper stand-in) on a copy of the sample company,
    /// connected through Globals.CheckAndConnectAdk like the program.
    /// </summary>
    [Collection("Global")]
    public class AdkControllerTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form gives each test instance its own folder, so a run never meets files
        /// left by another.
        /// </summary>
        private readonly string company = Path.Combine(Path.GetTempPath(), "AdkControllerTests_" + Guid.NewGuid().ToString("N"));

        public AdkControllerTests()
        {
            Directory.CreateDirectory(company);
            // Only the files at the top of SampleCompany are copied; subfolders are not.
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleCompany")))
            {
                File.Copy(file, Path.Combine(company, Path.GetFileName(file)));
            }

            Globals.Instance.Load();
            // Closing first means the connect below starts from no connection at all, not from one
            // left by an earlier test.
            Globals.CloseVismaConnection();
            Globals.CheckAndConnectAdk(company);
            ArticleController.Instance.MakeOpen();
        }

        public void Dispose()
        {
            // The connection is closed before the folder it points at is deleted.
            Globals.CloseVismaConnection();
            Directory.Delete(company, true);
        }

        [Fact]
        public void Order_TemplateWithPendingRows_OneRecordPerLabelledArticle()
        {
            OrderController order = OrderController.Instance;
            // The calls go in this order: open, read order 1001, build the work data set, then
            // apply the template and flatten the result.
            order.MakeOpen();
            order.GetObject("1001");
            order.CreateWorkDataSet();
            // SKRUV-5 gets no label of its own but rides along on the row before it; the text row
            // ends that chain, and BEN-10 after STOL-20 gets its own label.
            order.ApplyTemplate(new OrderTemplateModel
            {
                FilterMode = OrderTemplateModel.OrderTemplateFilterMode.Exclusive,
                Filter = { new FilterItem { Artnr = "skruv-5" } },
                IncludesPendingRows = true
            });

            List<Dict> records = order.GetFlatObjects("1001", string.Empty);

            // The filter was given as "skruv-5" yet removes SKRUV-5, so the article match ignores
            // case; every value comes back as a string, counts included.
            Assert.Equal(new object[] { "BORD-100", "STOL-20", "BEN-10" }, records.Select(r => r["OrderRow_ARTNR"]));
            Assert.Equal("SKRUV-5", records[0]["OrderRow_Next1Artnr"]);
            Assert.Equal("2", records[0]["OrderRow_Next1Antal1"]);
            Assert.Equal(string.Empty, records[1]["OrderRow_Next1Artnr"]);
            Assert.Equal("1001", records[0]["OrderRow_ChildKey"]);
            Assert.Equal("1", records[0]["NumLabels"]);
            // Delivery 2025-12-29 is the Monday of week 1.
            Assert.Equal("1", records[0]["Order_info_delivery_week"]);
            // A day of week of "1" for a Monday means the numbering starts at Monday.
            Assert.Equal("1", records[0]["Order_info_delivery_day_of_week"]);
        }

        [Fact]
        public void SSCC_OnlyHeadsWithoutValidCode_GetNewOnes_WrittenBack()
        {
            Globals.Instance.Settings.GS1CompanyPrefix = "7350053";
            Globals.Instance.Settings.ReplaceSSCCIfIncorrectLength = true;
            string db = Globals.Instance.GetSSCCIDSqliteFile();
            string backup = db + ".testbackup";
            bool existed = File.Exists(db);
            if (existed) File.Copy(db, backup, true);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(db));
                // The series is created fresh with LastID 99 and the range 100 to 999999, so the
                // first number handed out is 100 and the next 101, the two that first and second
                // are built from.
                File.Delete(db);
                using (var connection = new SQLiteConnection("Data Source=" + db))
                {
                    connection.Open();
                    var command = connection.CreateCommand();
                    command.CommandText = "CREATE TABLE SSCCID (LastID INTEGER, IDStart INTEGER, IDStop INTEGER); INSERT INTO SSCCID VALUES (99, 100, 999999);";
                    command.ExecuteNonQuery();
                }

                string first = new SSCCModel(7350053, 100).GetWithoutAIWithControl();
                string second = new SSCCModel(7350053, 101).GetWithoutAIWithControl();
                // Package 1 has no SSCC, 2 a valid one, 3 one digit short; each head's rows are one record.
                var expected = new[] { first, first, "073500530000000056", second };

                Assert.Equal(expected, PackageRecords().Select(r => r["KolliHuvud_SSCC"]));
                // Written back to Visma: a second read hands out no new numbers.
                Assert.Equal(expected, PackageRecords().Select(r => r["KolliHuvud_SSCC"]));
                Assert.Contains(first, File.ReadAllText(Path.Combine(company, "Kollihuvud.tsv")));
            }
            finally
            {
                // Pooled SQLite connections keep the file open, so they are cleared before it is
                // deleted; the backup is then moved back and Load undoes the setting changes.
                SQLiteConnection.ClearAllPools();
                File.Delete(db);
                if (existed) File.Move(backup, db);
                Globals.Instance.Load();
            }
        }

        private static List<Dict> PackageRecords()
        {
            SSCCController sscc = SSCCController.Instance;
            sscc.MakeOpen();
            sscc.GetObject("1001");
            sscc.CreateWorkDataSet();
            List<Dict> records = sscc.GetFlatObjects("1001", string.Empty);
            // Closing after each read makes the second call in the SSCC test start from a fresh
            // open.
            sscc.Close();
            return records;
        }

        [Fact]
        public void Connect_CompanyFolderMissing_Fails()
        {
            Globals.CloseVismaConnection();
            string missing = Path.Combine(company, "Saknas");

            // xUnit's Throws wants exactly Exception, not a subclass of it.
            var ex = Assert.Throws<Exception>(() => Globals.CheckAndConnectAdk(missing));

            Assert.Equal("Sökvägen till företaget saknas: " + missing, ex.Message);
            // A failed connect leaves AdkDataBase null.
            Assert.Null(Globals.AdkDataBase);
        }
    }
}
