/*
 * Tests settings persistence through the Globals singleton, and also checks SSCC check digits, ISO
 * week numbers and the parsing of order-head text rows. The settings tests run inside
 * WithoutSettingsFile. It backs up the real settings file in the common data folder, deletes it,
 * runs the test, then restores the backup and reloads Globals. That way later tests see the
 * original settings again, whether the test passed or threw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ArtikelEtikett.Controllers;
using ArtikelEtikett.Helpers;
using ArtikelEtikett.Models;
using Xunit;

namespace ArtikelEtikett.Tests
{
    [Collection("Global")]
    public class SettingsTests
    {
        // Runs the test with the data folder's settings file moved aside, and puts it back afterwards.
        private static void WithoutSettingsFile(Action<string> test)
        {
            string file = Globals.Instance.GetCommonDataFile(Defs.SettingsFilename);
            string backup = file + ".testbackup";
            bool existed = File.Exists(file);
            // Overwriting lets a backup left by an aborted run be replaced instead of stopping the
            // copy.
            if (existed) File.Copy(file, backup, true);
            try
            {
                File.Delete(file);
                test(file);
            }
            finally
            {
                File.Delete(file);
                // The file was deleted just before, so Move does not meet an existing target,
                // which it would refuse.
                if (existed) File.Move(backup, file);
                // Reloading makes Globals.Instance.Settings match the restored file rather than
                // the test's edits.
                Globals.Instance.Load();
            }
        }

        [Fact]
        public void SaveAndLoad_KeepsSettings_LoadDiscardsUnsavedChanges()
        {
            WithoutSettingsFile(file =>
            {
                Globals.Instance.Load();
                Globals.Instance.Settings.GS1CompanyPrefix = "7350053";
                Globals.Instance.Settings.CompanyPassword = "hemligt";
                // This relies on Load with no settings file giving at least one order template;
                // the Single check below expects exactly one after the round trip.
                Globals.Instance.Settings.OrderTemplates[0].Filter.Add(new FilterItem { Artnr = "A100" });
                Globals.Instance.Save();

                Assert.True(File.Exists(file));
                // The password must not be in the saved file as plain text, yet Load returns it
                // below, so Save stores it in another form.
                Assert.DoesNotContain("hemligt", File.ReadAllText(file));

                // What the dialog's Avbryt does: unsaved edits are dropped by reloading the file.
                Globals.Instance.Settings.GS1CompanyPrefix = "999";
                Globals.Instance.Load();

                Assert.Equal("7350053", Globals.Instance.Settings.GS1CompanyPrefix);
                Assert.Equal("hemligt", Globals.Instance.Settings.CompanyPassword);
                Assert.Single(Globals.Instance.Settings.OrderTemplates);
                Assert.Equal("A100", Globals.Instance.Settings.OrderTemplates[0].Filter[0].Artnr);
            });
        }

        [Fact]
        public void Load_UnreadableFile_LogsAndStartsWithDefaults()
        {
            WithoutSettingsFile(file =>
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                // Text that is not XML makes Load fail. The test expects a message starting with
                // "Inläsningsfel" and default settings afterwards.
                File.WriteAllText(file, "inte xml");
                var messages = new List<string>();
                LogController.OnNewMessageHandler handler = m => messages.Add(m);
                LogController.Instance.OnNewMessage += handler;
                try
                {
                    Globals.Instance.Load();
                }
                finally
                {
                    // Detaching in finally keeps the handler, and its local list, from staying on
                    // the singleton after the test.
                    LogController.Instance.OnNewMessage -= handler;
                }

                Assert.Contains(messages, m => m.StartsWith("Inläsningsfel"));
                Assert.Equal(";", Globals.Instance.Settings.FileSeparator);
                Assert.Single(Globals.Instance.Settings.OrderTemplates);
            });
        }

        [Fact]
        public void SSCC_HasGS1CheckDigitAnd18Digits()
        {
            // The GS1 General Specifications' SSCC example (376104250021234569) with extension digit 0.
            Assert.Equal("076104250021234568", new SSCCModel(7610425, 2123456).GetWithoutAIWithControl());
            // Prefix 7350053 and serial 1 are padded to 07350053000000001. Odd positions sum to 9
            // and are weighted ×3, giving 27, and even positions sum to 15, for a total of 42. The
            // check digit is 10 − 2 = 8.
            Assert.Equal("073500530000000018", new SSCCModel(7350053, 1).GetWithoutAIWithControl());
        }

        [Theory]
        [InlineData("2020-12-31", 53)]
        [InlineData("2021-01-03", 53)]
        [InlineData("2024-12-30", 1)]
        public void IsoWeek_NearNewYear(string date, int week)
        {
            // ISO weeks start on Monday, and week 1 holds the year's first Thursday. Thursday
            // 2020-12-31 is in week 53, and so is Sunday 2021-01-03, which belongs to 2020's week.
            // Monday 2024-12-30 is already week 1 of 2025.
            Assert.Equal(week, WeekHelper.GetIso8601WeekOfYear(DateTime.Parse(date)));
        }

        [Fact]
        public void OrderInfoOnRows_TextRowsFillColumns()
        {
            string path = Path.Combine(Path.GetTempPath(), "SettingsTests_OrderInfoOnRows.txt");
            // Each line is key;label, and the blank line is skipped, which is why two items are
            // expected.
            File.WriteAllLines(path, new[] { "leveransvecka;Lev.vecka:", "", "kundref;Er ref:" });
            try
            {
                OrderHeadInfoTextRowItem[] items = OrderHeadInfoTextRowItem.Load(path);

                Assert.Equal(2, items.Length);
                Assert.Equal("info_leveransvecka", items[0].GetColumnName());
                // Label matching ignores case; the value is the text after the label, trimmed of
                // surrounding spaces.
                Assert.True(items[0].Matches("LEV.VECKA: 12"));
                Assert.Equal("12", items[0].GetValue("LEV.VECKA: 12"));
                Assert.False(items[1].Matches("Lev.vecka: 12"));
                Assert.Equal("Anna Berg", items[1].GetValue("  Er ref: Anna Berg "));
            }
            finally
            {
                File.Delete(path);
            }

            // A missing file gives an empty array rather than an exception.
            Assert.Empty(OrderHeadInfoTextRowItem.Load(path));
        }
    }
}
