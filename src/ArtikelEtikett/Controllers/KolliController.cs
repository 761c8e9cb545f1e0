/*
 * Manages the package (kolli) records of an order in the business system and the SSCC codes
 * printed on them. CreateKolliForOrder uses GetKollisForOrder and DeleteKolliForOrder to remove
 * any packages already stored for the order. It then calls CreateSingleKolli once for each kolli
 * entry of each order row. CreateSSCC draws the next serial from a local SQLite counter,
 * ShowGroupedValues merges label entries, and SaveArticlesQtyInfo stores the quantity per package
 * of each article in the shared settings.
 */
using ArtikelEtikett.DataTypes;
using ArtikelEtikett.Extensions;
using ArtikelEtikett.Models;
using BELNOLIO.Adk.Models;
using BELNOLIO.Controllers;
using log4net;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace ArtikelEtikett.Controllers
{
    public class KolliController
    {

        private static log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        #region Public Methods
        /// <summary>
        /// Builds one KolliModel per package record. It starts at the first record that
        /// AdkNavFindKolli finds for the numeric order number and moves on with AdkNavNext until
        /// that returns false. Errors, including a non-numeric orderno, are logged, and whatever
        /// was collected so far is returned, so an empty list can mean either no packages or a
        /// failure.
        /// </summary>
        internal static List<KolliModel> GetKollisForOrder(string orderno)
        {
            List<KolliModel> listOfKolli = new List<KolliModel>();
            try
            {
                using (PackageModel ph = new PackageModel())
                {
                    bool findOrder = ph.AdkNavFindKolli(Convert.ToInt32(orderno), 1);

                    while (findOrder)
                    {
                        long ordNr = ph.Connection_document;
                        long orderNr = int.Parse(orderno);
                        var kolli = new KolliModel()
                        {
                            OrderNr = orderno,
                            KolliId = Convert.ToInt32(ph.Package_number)
                        };
                        listOfKolli.Add(kolli);
                        findOrder = ph.AdkNavNext(true);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
            }
            return listOfKolli;
        }

        /// <summary>
        /// The search is repeated after each Delete instead of moving to the next record, and the
        /// loop ends once no package is found for the order. Errors are logged and rethrown, so
        /// CreateKolliForOrder stops before it creates new packages.
        /// </summary>
        public static void DeleteKolliForOrder(string orderno)
        {
            try
            {
                using (PackageModel myKolliPh = new PackageModel())
                {
                    bool findOrder = myKolliPh.AdkNavFindKolli(Convert.ToInt32(orderno), 1);
                    while (findOrder)
                    {
                        myKolliPh.Delete();
                        findOrder = myKolliPh.AdkNavFindKolli(Convert.ToInt32(orderno), 1);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message, ex);
                throw;
            }
        }


        /// <summary>
        /// Writes one package record for the order holding kolli.NrOfKolli rows, each with the
        /// per-package Quantity, the batch and the given order row number. It throws when the order
        /// cannot be found. Example: NrOfKolli 3 and Quantity 12 give one record with Quantity 3
        /// and three rows of 12 each.
        /// </summary>
        public static void CreateSingleKolli(string orderno, KolliModel kolli, int orderRowNr)
        {
            using (var orderPh = new BELNOLIO.Adk.Models.Order())
            {
                bool exists = orderPh.AdkNavFind(orderno, true, true);
                if (!exists)
                {
                    throw new Exception("Failed to locate order" + orderno);
                }
                orderPh.LoadRows();
                using (var kolliPh = new BELNOLIO.Adk.Models.PackageModel())
                {
                    // The rows are added before LoadRows, and the loop below indexes Rows from 0
                    // to NrOfKolli - 1, so those rows must exist by then.
                    kolliPh.AddRows(kolli.NrOfKolli);
                    kolliPh.LoadRows();
                    kolliPh.Connection_document = Convert.ToInt32(orderno);
                    kolliPh.Ident = kolli.SSCCNr == null ? String.Empty : kolli.SSCCNr;
                    kolliPh.Batch_number = kolli.BatchNr;
                    kolliPh.Quantity = kolli.NrOfKolli;
                    // BestBefore is used only in the form yyyy-MM-dd; any other text leaves
                    // Best_before unset without an error.
                    if (!string.IsNullOrEmpty(kolli.BestBefore))
                    {
                        DateTime date;
                        if (DateTime.TryParseExact(kolli.BestBefore, "yyyy-MM-dd", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal, out date))
                        {
                            kolliPh.Best_before = date;
                        }

                    }

                    // The package type code from the settings is written only when it is set;
                    // otherwise Package_type keeps whatever value the record has.
                    if (!string.IsNullOrEmpty(Globals.Instance.Settings.PackageTypeCode) ||
                        !string.IsNullOrWhiteSpace(Globals.Instance.Settings.PackageTypeCode))
                    {
                        kolliPh.Package_type = Globals.Instance.Settings.PackageTypeCode;
                    }


                    for (int i = 0; i < kolli.NrOfKolli; i++)
                    {
                        kolliPh.Rows[i].Quantity = Convert.ToDouble(kolli.Quantity);
                        kolliPh.Rows[i].Batch_nr = kolli.BatchNr;
                        kolliPh.Rows[i].Order_row_nr = orderRowNr;
                    }
                    kolliPh.AddRecord();
                }
            }
        }

        /// <summary>
        /// Replaces the order's packages: existing ones are deleted first so that a second run does
        /// not add duplicates, then one package record is written per KoliRows entry. On any error
        /// it logs and returns false, and packages written before the error stay in place. Example:
        /// two order rows with 3 and 1 kolli entries make 4 CreateSingleKolli calls, and the log
        /// reports 4.
        /// </summary>
        public static bool CreateKolliForOrder(string orderno, IList<OrderRowsKolliModel> orderRows)
        {
            try
            {
                List<KolliModel> existingKollis = GetKollisForOrder(orderno);
                if (existingKollis != null && existingKollis.Count > 0)
                {
                    LogController.Instance.NewMessage("Ta bort kolli i Visma för orderno:" + orderno);
                    DeleteKolliForOrder(orderno);
                }
                LogController.Instance.NewMessage("Skapar kolli i Visma för orderno:" + orderno);
                foreach (var row in orderRows)
                {
                    foreach (var rowKolli in row.KoliRows)
                    {
                        CreateSingleKolli(orderno, rowKolli, Convert.ToInt32(row.RowNrVisma));
                    }
                }
                LogController.Instance.NewMessage(
                    string.Format("Skapades {0} kolli for orderno {1}", orderRows.Sum(s => s.KoliRows.Count),
                        orderno));
                return true;
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError("Det gick inte att skapa nytt kolli, fel:" + ex.Message);
                logger.Error(ex.Message, ex);
            }
            return false;
        }

        /// <summary>
        /// Merges entries with the same product number, quantity and batch into one: NumLabels is
        /// summed, NrOfKolli counts the merged entries, and the other fields come from the first
        /// entry. Example: three entries with NumLabels 2, 1 and 1 become one entry with NumLabels
        /// 4 and NrOfKolli 3. An empty list is returned as the same instance.
        /// </summary>
        public static List<KolliModel> ShowGroupedValues(List<KolliModel> model)
        {
            if (model.Count > 0)
            {
                return model
                .GroupBy(x => new { x.ProductNr, x.Quantity, x.BatchNr })
                .Select(g => new KolliModel
                {
                    ProductNr = g.Key.ProductNr,
                    BatchNr = g.Key.BatchNr,
                    Quantity = g.Key.Quantity,
                    NumLabels = g.Sum(t => t.NumLabels),
                    ProductName = g.Select(t => t.ProductName).FirstOrDefault(),
                    ProductNrSupplier = g.Select(t => t.ProductNrSupplier).FirstOrDefault(),
                    OrderNr = g.Select(t => t.OrderNr).FirstOrDefault(),
                    Print = true,
                    Barcode = g.Select(t => t.Barcode).FirstOrDefault(),
                    NrOfKolli = g.Count()
                }).ToList();
            }
            return model;
        }

        /// <summary>
        /// Takes the next serial from the SQLite counter and builds the code inside one
        /// transaction. A failure rolls back, so the serial is not consumed. The helper is closed
        /// in both cases.
        /// </summary>
        public static string CreateSSCC()
        {
            string retVal = string.Empty;

            var helper = new ArtikelEtikett.Helpers.SSCCHelper();

            helper.Path = Globals.Instance.GetSSCCIDSqliteFile();
            helper.Open();
            try
            {
                helper.StartTransaction();
                var currentSSCCId = helper.GetNextSSCCId();
                var ssccString = currentSSCCId.ToString();

                // The GS1 company prefix and the SSCC prefix settings are parsed as whole numbers
                // inside the transaction, so a non-numeric setting causes a rollback and uses no
                // serial.
                long gs1companyprefix = Int64.Parse(Globals.Instance.Settings.GS1CompanyPrefix);
                long ssccPrefix = Int64.Parse(Globals.Instance.Settings.SSCCPrefix);
                var sscc = new SSCCModel(gs1companyprefix, currentSSCCId, ssccPrefix);
                ssccString = sscc.ToString();
                helper.CommitTransaction();
                LogController.Instance.AddEvent("Skapar kolli identitet " + ssccString);

                return ssccString;
            }
            catch (Exception ex)
            {
                helper.RollBack();
                throw new Exception(ex.Message);
            }
            finally
            {
                helper.Close();
            }
        }

        /// <summary>
        /// For each row, updates the stored quantity per pallet of its article or appends a new
        /// entry; when several rows share an article, the last one wins. When the settings hold no
        /// ArticleQtyInfo list nothing is recorded, but the settings are still saved.
        /// </summary>
        internal static void SaveArticlesQtyInfo(IList<OrderRowsKolliModel> myitems)
        {
            foreach (OrderRowsKolliModel item in myitems)
            {
                if (Globals.Instance.Settings.ArticleQtyInfo != null)
                {
                    var artQtyinfo = Globals.Instance.Settings.ArticleQtyInfo.FirstOrDefault(x => x.ArticleNr == item.ProductNr);
                    if (artQtyinfo != null)
                    {
                        artQtyinfo.QtyPerPall = item.QuantityPerKolli;
                    }
                    else
                    {
                        Globals.Instance.Settings.ArticleQtyInfo.Add(new ArticleQtyPerPall()
                        {
                            ArticleNr = item.ProductNr,
                            QtyPerPall = item.QuantityPerKolli
                        });
                    }
                }
            }
            Globals.Instance.GetCommonDataFile(Defs.ArticleQtyInfo);
            Globals.Instance.Save();
        }
        #endregion
    }

}
