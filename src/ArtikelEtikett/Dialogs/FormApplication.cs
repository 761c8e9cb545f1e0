/*
 * A docked document window with one group of input and button per label kind; each public Print
 * method returns true only when the print succeeded. Every print goes through Run, which starts
 * the log, runs the job, logs any exception and returns false, then closes the given controllers
 * and ends the log. Most jobs follow one order: connect the company, open the article and
 * price-list controllers, load the document into its controller, flatten it into records, merge
 * article fields in, and send the records to the label printer controller. CompanyPath and
 * PrinterName are state shared across calls and must be set before a Print method runs. The
 * buttons reset both to empty first, and connectedcompany remembers the last connection between
 * calls.
 */
using ArtikelEtikett.Controllers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace ArtikelEtikett.Dialogs
{
    /// <summary>
    /// Programfönstret: en grupp för varje utskrift, samma metoder som kommandoraden anropar.
    /// </summary>
    public partial class FormApplication : DockContent
    {
        /// <summary>
        /// The company path last passed to CheckAndConnectAdk. It starts empty, so a first print
        /// with a non-empty path closes the current connection before connecting.
        /// </summary>
        private string connectedcompany = string.Empty;

        public FormApplication()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Företaget (/vismapath) som utskriften ansluter till; tomt betyder inställningarnas företag.
        /// </summary>
        public string CompanyPath { get; set; } = string.Empty;

        /// <summary>
        /// Skrivaren (/printer); tomt betyder inställningarnas skrivare.
        /// </summary>
        public string PrinterName { get; set; } = string.Empty;

        /// <summary>
        /// The print groups are shown only when Globals.Lizard.IsValid is true; otherwise only the
        /// not-registered label shows. The method is public, so it can be rerun when that state
        /// changes.
        /// </summary>
        public void ToggleGroupVisibility()
        {
            bool valid = Globals.Lizard.IsValid;

            foreach (GroupBox group in new GroupBox[] { orderGroupBox, dispatchNoteGroupBox, ssccGroupBox, manualDeliveryInGroupBox, inkFsGroupBox })
            {
                group.Visible = valid;
            }
            notRegisteredLabel.Visible = !valid;
        }

        public bool PrintOrderLabel(List<string> docNos)
        {
            return Run("PrintOrderLabel", () =>
            {
                ConnectCompany();
                OpenArticles();
                OrderController.Instance.MakeOpen();

                // A single number uses GetObject and GetFlatObjects. With several numbers, each
                // one is loaded with GetObjectForMultipleOrderRows and all are flattened together.
                // For example, "1001, 1002" gives two numbers and takes the multi-order path.
                if (docNos.Count == 1)
                {
                    OrderController.Instance.GetObject(docNos[0]);
                }
                else
                {
                    foreach (string docNo in docNos)
                    {
                        OrderController.Instance.GetObjectForMultipleOrderRows(docNo);
                    }
                }

                OrderController.Instance.CreateWorkDataSet();
                // Only the first template is applied. An empty OrderTemplates list throws here and
                // ends up as a logged failure.
                OrderController.Instance.ApplyTemplate(Globals.Instance.Settings.OrderTemplates[0]);

                List<Dict> records = docNos.Count == 1
                    ? OrderController.Instance.GetFlatObjects(docNos[0], string.Empty)
                    : OrderController.Instance.GetFlatObjectsMultipleOrders(docNos, string.Empty);

                // Order records name their article number under OrderRow_ARTNR. The dispatch-note
                // and SSCC prints use FSRow_ARTNR and KolliRader_ARTNR for the same merge.
                MergeArticles(records, "OrderRow_ARTNR");
                return Print(Globals.DefaultLabelFiles.Order, records);
            }, OrderController.Instance, PriceListController.Instance, ArticleController.Instance);
        }

        public bool PrintDispatchNote(string docNo)
        {
            return Run("PrintDispatchNote", () =>
            {
                ConnectCompany();
                OpenArticles();
                FoljesedelController.Instance.MakeOpen();
                FoljesedelController.Instance.GetObject(docNo);
                FoljesedelController.Instance.CreateWorkDataSet();

                List<Dict> records = FoljesedelController.Instance.GetFlatObjects(docNo, string.Empty);
                MergeArticles(records, "FSRow_ARTNR");
                return Print(Globals.DefaultLabelFiles.Articles, records);
            }, FoljesedelController.Instance, PriceListController.Instance, ArticleController.Instance);
        }

        public bool PrintSCCLabel(string docNo)
        {
            return Run("PrintSCCLabel", () =>
            {
                ConnectCompany();
                OpenArticles();
                SSCCController.Instance.MakeOpen();
                SSCCController.Instance.GetObject(docNo);
                SSCCController.Instance.CreateWorkDataSet();

                List<Dict> records = SSCCController.Instance.GetFlatObjects(docNo, string.Empty);
                MergeArticles(records, "KolliRader_ARTNR");
                return Print(Globals.DefaultLabelFiles.SSCC, records);
            }, SSCCController.Instance, PriceListController.Instance, ArticleController.Instance);
        }

        /// <summary>
        /// The delivery is looked up before any company connection is made, so an unknown number
        /// fails early. Run logs the thrown message and returns false.
        /// </summary>
        public bool PrintLagerSystemManualDeliveryIn(string docNo)
        {
            return Run("PrintLagerSystemManualDeliveryIn", () =>
            {
                if (!LagersystemManualDeliveryInController.Instance.GetData(docNo))
                {
                    throw new Exception(string.Format("Ingen träff för inleverans {0}", docNo));
                }

                ConnectCompany();
                OpenArticles();

                List<string> articles = LagersystemManualDeliveryInController.Instance.GetDistinctArticles().ToList();
                ArticleController.Instance.SearchAdminForArticles_From_To(articles);
                // Unlike GetObject, the search loads no prices: load them for the articles here.
                articles.ForEach(ArticleController.Instance.LoadPricesFor);

                // These records come straight from the article controller, so MergeArticles is not
                // applied.
                return Print(Globals.DefaultLabelFiles.Articles, ArticleController.Instance.GetFlatFromList(articles));
            }, PriceListController.Instance, ArticleController.Instance);
        }

        /// <summary>
        /// Uses no company connection and no article controllers. Its data comes only from
        /// LagerSystemFSController, so Run is given nothing to close.
        /// </summary>
        public bool PrintLagerSystemInkFs(string docNo)
        {
            return Run("PrintLagerSystemInkFs", () =>
            {
                if (!LagerSystemFSController.Instance.GetData(docNo))
                {
                    throw new Exception(string.Format("Ingen träff för följesedel {0}", docNo));
                }

                return Print(Globals.DefaultLabelFiles.Articles, LagerSystemFSController.Instance.GetFlatObjectsFromDataTable());
            });
        }

        /// <summary>
        /// Öppnar artiklar och prislistor. Artiklar som hämtas får sina priser ur de exporterade prislistorna.
        /// </summary>
        private static void OpenArticles()
        {
            // After this, articles loaded by later calls carry prices from the exported price
            // lists.
            ArticleController.Instance.MakeOpen();
            PriceListController.Instance.MakeOpen();
            ArticleController.Instance.IncludePrices = true;
        }

        /// <summary>
        /// Lägger till artikelns fält (ur artikelcachen) i varje post; postens egna fält vinner.
        /// </summary>
        private static void MergeArticles(List<Dict> records, string artnrKey)
        {
            // For each record, the article is looked up by the number stored under artnrKey. Only
            // fields the record lacks are added. Example: a record with {OrderRow_ARTNR, X} and an
            // article with {X, Y} gains only Y, and its own X is kept.
            foreach (Dict record in records)
            {
                Dict article = new Dict();
                ArticleController.Instance.GetFlatObject(record[artnrKey].ToString(), ref article);
                // Adding to record while iterating is fine, because the loop enumerates article,
                // not record.
                foreach (KeyValuePair<string, object> field in article.Where(f => !record.ContainsKey(f.Key)))
                {
                    record.Add(field.Key, field.Value);
                }
            }
        }

        /// <summary>
        /// Kör en utskrift: fel loggas, och kontrollerna stängs efteråt.
        /// </summary>
        private static bool Run(string method, Func<bool> print, params Interfaces.IAdkDataSetHelper[] controllers)
        {
            // StartLog always runs first and EndLog runs in finally, so every started log is
            // ended, even on failure.
            LogController.Instance.StartLog();
            try
            {
                return print();
            }
            catch (Exception ex)
            {
                // The message is prefixed with the method name, for example "PrintSCCLabel():
                // <message>", and the job counts as failed.
                LogController.Instance.ItemError(string.Format("{0}(): {1}", method, ex.Message), ex);
                return false;
            }
            finally
            {
                foreach (Interfaces.IAdkDataSetHelper controller in controllers)
                {
                    // Each Close has its own try block, so one failing controller neither skips
                    // the later ones nor prevents EndLog. Close errors go only to the debug log
                    // and never change the return value.
                    try
                    {
                        controller.Close();
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.AddEventDebug("Close", ex.Message);
                    }
                }
                LogController.Instance.EndLog();
            }
        }

        /// <summary>
        /// Byter anslutning när utskriften gäller ett annat företag än det som är anslutet.
        /// </summary>
        private void ConnectCompany()
        {
            // An empty CompanyPath falls back to the settings' company. For example, "" with a
            // settings path of C:\F1 connects to C:\F1.
            string companypath = CompanyPath == string.Empty ? Globals.Instance.Settings.CompanyPath : CompanyPath;

            // CheckAndConnectAdk runs on every print; only a change of company closes the current
            // connection first.
            if (companypath != connectedcompany)
            {
                Globals.CloseVismaConnection();
            }
            Globals.CheckAndConnectAdk(companypath);
            connectedcompany = companypath;
        }

        private bool Print(Globals.DefaultLabelFiles label, List<Dict> records)
        {
            // PrinterName is passed on as it stands, including when empty.
            return BartenderController.Instance.Print(Globals.GetDefaultLabelFile(label), records, PrinterName);
        }

        private static List<string> GetNumbers(TextBox textbox)
        {
            // Splits on commas and spaces and drops empty parts. For example, "1001, 1002" gives
            // ["1001", "1002"], and blank text gives an empty list. Tabs and line breaks are not
            // separators.
            return textbox.Text.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// Utskrift från fönstret använder inställningarnas företag och skrivare.
        /// </summary>
        private void UseSettings()
        {
            // Clears any company or printer left over from an earlier call made from outside the
            // window.
            CompanyPath = string.Empty;
            PrinterName = string.Empty;
        }

        private void printOrderButton_Click(object sender, EventArgs e)
        {
            UseSettings();
            PrintOrderLabel(GetNumbers(orderNumbersTextBox));
        }

        private void printDispatchNoteButton_Click(object sender, EventArgs e)
        {
            UseSettings();
            // Single-number boxes are only trimmed, not split, so the whole text is treated as one
            // number.
            PrintDispatchNote(dispatchNoteTextBox.Text.Trim());
        }

        private void printSsccButton_Click(object sender, EventArgs e)
        {
            UseSettings();
            PrintSCCLabel(ssccTextBox.Text.Trim());
        }

        private void printManualDeliveryInButton_Click(object sender, EventArgs e)
        {
            UseSettings();
            PrintLagerSystemManualDeliveryIn(manualDeliveryInTextBox.Text.Trim());
        }

        private void printInkFsButton_Click(object sender, EventArgs e)
        {
            UseSettings();
            PrintLagerSystemInkFs(inkFsTextBox.Text.Trim());
        }

        /// <summary>
        /// Visibility is set on load, so an unregistered program never shows the print buttons.
        /// </summary>
        private void FormApplication_Load(object sender, EventArgs e)
        {
            ToggleGroupVisibility();
        }
    }
}
