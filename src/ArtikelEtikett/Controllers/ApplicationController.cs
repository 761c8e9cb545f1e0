/*
 * Builds one OrderKolliModel per order number, holding the order's customer number and one row for
 * each order row whose Structure_order is 0. Each model is then completed in two more lookups: the
 * customer's own article number for each row, and the article's Remark2 as the row's LabelAnm2.
 * These lookups run after the order block, so they see only the rows already added. Orders that
 * are not found are skipped, and cancelled orders are skipped with an item error logged. Failures
 * are written to a log4net logger.
 */
using log4net;
using ArtikelEtikett.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ArtikelEtikett.Controllers
{
    public class ApplicationController
    {
        /// <summary>
        /// One logger, named after the declaring type and shared by every call.
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns the models that were finished before any error; an empty input list gives an
        /// empty result.
        /// </summary>
        public static List<OrderKolliModel> GetOrder(List<string> orders)
        {
            // Filled in input order, one entry per order number that was found and not cancelled.
            var rowsAsProcessed = new List<OrderKolliModel>();
            try
            {
                foreach (var ordr in orders)
                {
                    // A fresh model per order number; it reaches the result only at the end of its
                    // own loop pass.
                    OrderKolliModel modelKolli = new OrderKolliModel();
                    using (var order = new BELNOLIO.Adk.Models.Order())
                    {
                        // An order number with no match is dropped without any log entry.
                        if (!order.AdkNavFind(ordr, true, true))
                            continue;

                        if (order.Document_cancelled)
                        {
                            LogController.Instance.ItemError(string.Format("Order {0} är makulerad", ordr));
                            continue;
                        }

                        modelKolli.OrderNo = ordr;
                        modelKolli.CustomerNr = order.Customer_number;
                        // The rows must be loaded before order.rows is read below.
                        order.LoadRows();
                        // If reading the rows fails, the error is logged but the model still goes
                        // through both lookups and is added, possibly with only part of its rows.
                        try
                        {
                            if (order.rows != null && order.rows.Length > 0)
                            {
                                foreach (var row in order.rows)
                                {
                                    // Rows with a nonzero Structure_order produce no label row.
                                    if (row.Structure_order == 0)
                                    {
                                        // BatchNr is the order's document number, so every row of
                                        // one order carries the same value.
                                        modelKolli.Rows.Add(new OrderRowsKolliModel
                                        {
                                            ProductNr = row.Article_number
                                            ,
                                            ProductName = row.Article_name
                                            ,
                                            Barcode = row.Bar_code
                                            ,
                                            Ordernr = ordr
                                            ,
                                            ProductNrSupplier = row.Supplier_article_number
                                            ,
                                            QuantityOrdered = row.QuantityOrdered
                                            ,
                                            QuantityDelivered = row.QuantityDelivered
                                            ,
                                            RowNrVisma = row.Rownumber
                                            ,
                                            BatchNr = order.Document_number.ToString()
                                        });
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            logger.Error(ex.Message, ex);
                        }
                    }

                    using (var customerArticleRd = new BELNOLIO.Adk.Models.Customer_Article())
                    {
                        // Collected in full before matching, so the reader's cursor can move on
                        // freely.
                        List<CustomersArticle> customerArticles = new List<CustomersArticle>();
                        // Reads customer articles from the first match onward while they belong to
                        // the order's customer.
                        var isOk = customerArticleRd.AdkNavFind(modelKolli.CustomerNr, true, true);
                        // The walk ends at the first record for another customer or when
                        // AdkNavNext returns false.
                        while (isOk && customerArticleRd.CustomerNumber == modelKolli.CustomerNr)
                        {
                            customerArticles.Add(new CustomersArticle
                            {
                                ArticleNr = customerArticleRd.ArticleNumber
                                ,
                                CustomerNr = customerArticleRd.CustomerNumber
                                ,
                                Customers_ArticleNr = customerArticleRd.Customers_ArticleNumber
                            });
                            isOk = customerArticleRd.AdkNavNext(true);
                        }

                        foreach (var item in modelKolli.Rows)
                        {
                            // Takes the first collected entry for the article, or null when there
                            // is none. For example, two entries for article A1 with customer
                            // numbers K1 and K2 give K1.
                            item.ProductNrCustomer = customerArticles.Where(x => x.ArticleNr == item.ProductNr)
                                                                     .Select(x => x.Customers_ArticleNr).FirstOrDefault();
                        }
                    }


                    using (var articleRd = new BELNOLIO.Adk.Models.Article())
                    {
                        foreach (var item in modelKolli.Rows)
                        {
                            // A row whose article is not found keeps its LabelAnm2 unchanged.
                            if (articleRd.AdkNavFind(item.ProductNr))
                            {
                                item.LabelAnm2 = articleRd.Remark2;
                            }
                        }
                    }

                    rowsAsProcessed.Add(modelKolli);
                }
            }
            catch (Exception ex)
            {
                // An error here stops the whole loop: the model in progress and all later order
                // numbers are left out of the result.
                logger.Error(ex.Message, ex);
            }

            return rowsAsProcessed;
        }
    }
}
