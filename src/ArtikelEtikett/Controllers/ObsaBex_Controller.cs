/*
 * Turns orders and article records read through the Adk Order and Article objects into rows for
 * label printing, replacing each structure or package article with one row per shoe size it
 * contains. GetArticlesFromStructureArticle parses a structure article's extended name and number
 * into candidate size article numbers and per-size label counts. The order path and the DataTable
 * path both call it, divide the structure's quantity by the summed counts and multiply back per
 * size. Each candidate is resolved by looking up the zero-padded number first and the unpadded one
 * second, and unresolved sizes are logged and skipped. The methods that open Order or Article
 * objects log exceptions and return what they built, except GetDataRows_FromStructure, which lets
 * them propagate.
 */
using ArtikelEtikett.Models.ObsaBex_Models;
using BELNOLIO.Adk.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace ArtikelEtikett.Controllers
{
    /// <summary>
    /// Holds only static members and no state, so its methods can be called in any order.
    /// </summary>
    public class ObsaBex_Controller
    {
        /// <summary>
        /// Builds one entry per whole size step between the first and last size in name_x. name_x
        /// must contain a comma and the trimmed artnrStructure must have at least three characters,
        /// or Substring or the index into structure throws. For example, artnrStructure "ABC123"
        /// with name_x "ELVIS SYSTEM D33072-2,39-44=333" gives the base "ABC" and sizes 39 through
        /// 44: six entries, from "ABC039"/"ABC39" to "ABC044"/"ABC44".
        /// </summary>
        public static List<ObsaBex_ArticlesFromStructureModel> GetArticlesFromStructureArticle(string name_x, string artnrStructure)
        {
            var returnList = new List<ObsaBex_ArticlesFromStructureModel>();

            //Ta bort sista 3 tecknen från artikelnumret
            var artnr = artnrStructure.Trim().Substring(0, artnrStructure.Trim().Length - 3);

            //Dela upp artikelresan i "Master" del och skostorlek del [0] = Master, [1] skostorlek Ex "ELVIS SYSTEM D33072-2,39-44=333"
            string[] structure = name_x.Split(',');
            
            //Ex. [0] = "ELVIS SYSTEM D33072-2"; [1] = "39-44=333"
            //Ta skornas storlek för strukuren [1] före '=' -> delat på strecket
            var storlekar = structure[1].Split('=')[0].Split('-').ToList();

            //Sista delen av strukturen ALTID SKOSTORLEK! -> ex. [0] = "39" [1] = "44"
            //Ta bort specialtecken ifall det förekommer för struktur där sista sifferna innehåller decimal -> ex.
            // 5¿ = 5,5
            var storleksStartNummer = storlekar[0].Replace("ï", ",5").Replace("¿", ",5").Replace("½", ",5");
            // Only the first and last dash-separated values are used, so any middle values are
            // ignored. The ",5" replacement reads as a half only under a culture with a comma
            // decimal separator, because double.TryParse uses the current culture.
            var storleksSlutNummer = storlekar[storlekar.Count - 1].Replace("ï", ",5").Replace("¿", ",5").Replace("½", ",5");

            // If either size fails to parse, the loop never runs and the method returns an empty
            // list.
            double ssn = 0;
            double slsn = 0;

            var artikelStruktur = new ObsaBex_ArticlesFromStructureModel();

            //Ta artikelnumret -> Skostorleken
            if (double.TryParse(storleksStartNummer, out ssn) && double.TryParse(storleksSlutNummer, out slsn))
            {
                //Som antal för storlekar i strukturen
                for (double i = ssn; i <= slsn; i++)
                {
                    // The loop steps by whole units from the start size. With start 5,5 and end 8,
                    // the sizes are 5,5, 6,5 and 7,5, so the end is included only when it lies a
                    // whole number of steps away. i.ToString() also uses the current culture, so a
                    // half size puts its decimal separator into the article number.
                    var sb = new StringBuilder();
                    sb.Append(artnr);
                    sb.Append("0");
                    sb.Append(i.ToString());

                    artikelStruktur = new ObsaBex_ArticlesFromStructureModel();
                    //[0] artikelnumret med nolla
                    artikelStruktur.ShoeNr = i;
                    artikelStruktur.ArticleNr[0] = sb.ToString();

                    //[1] artikelnumret utan nolla
                    sb = new StringBuilder();
                    sb.Append(artnr);
                    sb.Append(i.ToString());

                    artikelStruktur.ArticleNr[1] = sb.ToString();
                    // Every entry keeps the full, untrimmed structure number it was derived from.
                    artikelStruktur.ArticleNrStructure = artnrStructure;
                    returnList.Add(artikelStruktur);
                }
            }

            //Kolla hur många etiketter ska skrivas ut per variant
            if (returnList.Any())
            {
                //Ta vänster del av [1] före '='
                var storlekVariationer = structure[1].Split('=').FirstOrDefault();
                // Each single digit character of the text before '=' becomes one count. Dashes and
                // other characters are skipped, and a multi-digit number is split into separate
                // digits.
                var storlekVariationerLista = new List<int>();

                int n = 0;
                foreach (var z in storlekVariationer)
                {
                    if (int.TryParse(z.ToString(), out n))
                    {
                        storlekVariationerLista.Add(n);
                    }
                }

                // Counts are assigned by position only when there is exactly one per size.
                // Otherwise no entry's LabelsToPrint is set here, and each keeps whatever value
                // the model gives it.
                if (storlekVariationerLista.Count == returnList.Count)
                {
                    for (int i = 0; i < returnList.Count; i++)
                    {
                        returnList[i].LabelsToPrint = storlekVariationerLista[i];
                    }
                }

            }
            return returnList;
        }

        /// <summary>
        /// Loads an order's rows and returns them ready for printing, with each structure row
        /// replaced by its size rows. A missing order throws inside the try, is logged and yields
        /// an empty list. A cancelled order yields null instead, so callers must handle both.
        /// </summary>
        internal static List<OrderRowsModel> GetOrderRowsToPrintByOrderNr(string ordernr)
        {
            var returnList = new List<OrderRowsModel>();
            var orderList = new List<OrderRowsModel>();
            try
            {
                using (var iOrder = new Order())
                {
                    if (!iOrder.AdkNavFind(ordernr, true, true))
                    {
                        throw new Exception("Hittade inte order med nr:" + ordernr);
                    }

                    if (iOrder.Document_cancelled)
                    {
                        LogController.Instance.ItemError($"Order {ordernr} är makulerad");
                        return null;
                    }
                    // The rows must be loaded before iOrder.rows is read below.
                    iOrder.LoadRows();

                    {
                        // An error while copying rows is logged, and the rows copied so far still
                        // go on to the article lookup.
                        try
                        {
                            if (iOrder.rows != null && iOrder.rows.Length > 0)
                            {
                                foreach (var orderRow in iOrder.rows)
                                {
                                    var newOrderRowModel = new OrderRowsModel();
                                    newOrderRowModel.OrderNr = ordernr;
                                    newOrderRowModel.Customer_Number = iOrder.Customer_number;
                                    newOrderRowModel.ArtNr = orderRow.Article_number;
                                    newOrderRowModel.ArticleName = orderRow.Text;
                                    newOrderRowModel.Barcode = orderRow.Bar_code;
                                    newOrderRowModel.QuantityOrdered = orderRow.QuantityOrdered;
                                    newOrderRowModel.QuantityDelivered = orderRow.QuantityDelivered;
                                    orderList.Add(newOrderRowModel);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            LogController.Instance.ItemError(ex.Message, ex);
                        }
                    }
                }

                // One Article object is reused for every lookup. A row whose article is not found
                // keeps ArticleName_X and IsStructure as the model initialises them.
                using (var iArticle = new Article())
                {
                    foreach (var or in orderList)
                    {
                        if (iArticle.AdkNavFind(or.ArtNr))
                        {//Uppdatera Article namn
                            or.ArticleName_X = iArticle.Name_x;
                            or.IsStructure = GetInfoIfStructure(iArticle.Sort_order);
                        }
                    }
                }

                // The result keeps the order row sequence, with each structure's size rows
                // inserted where the structure row stood. An exception here returns the rows added
                // so far.
                foreach (var orderRow in orderList)
                {
                    if (orderRow.IsStructure)
                    {
                        returnList.AddRange(GetOrderRowsForStructureArticle(orderRow));
                    }
                    else
                    {
                        returnList.Add(orderRow);
                    }
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(ex.Message, ex);
            }
            return returnList;
        }

        /// <summary>
        /// Any exception is logged, and the result can then be empty or partial.
        /// </summary>
        private static IEnumerable<OrderRowsModel> GetOrderRowsForStructureArticle(OrderRowsModel orderRowStructure)
        {
            // The new rows carry only ArtNr, ArticleName, Barcode and NumLabels. The order number,
            // customer and quantities of the structure row are not copied to them.
            var returnList = new List<OrderRowsModel>();
            try
            {
                //Hämta alla ingående artiklar i strukturen
                var articleInStructList = GetArticlesFromStructureArticle(orderRowStructure.ArticleName_X, orderRowStructure.ArtNr);

                //Dela upp antal levererande / strukturen för att ta ut antal varje struktur
                var labelSum = articleInStructList.Sum(x => x.LabelsToPrint);
                var antalPerStruktur = labelSum == 0 ? 0 : Convert.ToInt32(orderRowStructure.QuantityDelivered / labelSum);

                // The number of whole structures is the delivered quantity divided by the sum of
                // per-size counts. Delivering 36 with counts 3,3,3,3,3,3 (sum 18) gives 2, so each
                // size gets 3 × 2 = 6 labels. Convert.ToInt32 rounds a fractional result to the
                // nearest integer, with ties going to the even value. A sum of zero gives 0.
                foreach (var artInStruct in articleInStructList)
                {
                    var newOrderRowModel = new OrderRowsModel();
                    // A new Article is created for each size, and the continue inside the using
                    // still disposes it before the next size.
                    using (var a = new Article())
                    {
                        if (a.AdkNavFind(artInStruct.ArticleNr[0]))
                        {
                            newOrderRowModel.ArtNr = a.ArticleNumber;
                        }
                        else if (a.AdkNavFind(artInStruct.ArticleNr[1]))
                        {
                            newOrderRowModel.ArtNr = a.ArticleNumber;
                        }
                        else
                        {
                            // The log names only the unpadded candidate, although both forms were
                            // tried.
                            LogController.Instance.ItemError($"Ingen artikelnummer {artInStruct.ArticleNr[1]}");
                            continue;
                        }
                        newOrderRowModel.ArticleName = a.ArticleName;
                        newOrderRowModel.Barcode = a.Bar_code;
                        newOrderRowModel.NumLabels = (artInStruct.LabelsToPrint * antalPerStruktur);
                    }
                    returnList.Add(newOrderRowModel);
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(ex.Message, ex);
            }
            return returnList;
        }

        /// <summary>
        /// Matches the lowercased sort order text against exactly two words. Null or empty text
        /// counts as not a structure, and surrounding spaces make the match fail.
        /// </summary>
        public static bool GetInfoIfStructure(string sort_begrepp)
        {
            if (string.IsNullOrEmpty(sort_begrepp))
            {
                return false;
            }
            if (sort_begrepp.ToLower().Equals("struktur") || sort_begrepp.ToLower().Equals("paket"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads the article with Get rather than AdkNavFind. When it is not found or reading
        /// fails, the error is logged and an ArticleModel with default fields is returned rather
        /// than null.
        /// </summary>
        internal static ArticleModel GetArticleVisma(string artnr)
        {
            var articleReturn = new ArticleModel();
            try
            {
                using (var iArticle = new Article())
                {
                    if (!iArticle.Get(artnr))
                    {
                        throw new Exception("Failed to locate: " + artnr);
                    }

                    articleReturn.Number = iArticle.Number;
                    articleReturn.Name = iArticle.Name;
                    articleReturn.Active = iArticle.Active;
                    articleReturn.ArticleName = iArticle.ArticleName;
                    articleReturn.ArticleNumber = iArticle.ArticleNumber;
                    articleReturn.Bar_code = iArticle.Bar_code;
                    articleReturn.Bar_code_type = iArticle.Bar_code_type;
                    articleReturn.Disposable_in_stock = iArticle.Disposable_in_stock;
                    articleReturn.Export_code = iArticle.Export_code;
                    articleReturn.Group = iArticle.Group;
                    articleReturn.Inactive = iArticle.Inactive;
                    articleReturn.Land_of_origin = iArticle.Land_of_origin;
                    articleReturn.Land_of_origin_code = iArticle.Land_of_origin_code;
                    articleReturn.Name_x = iArticle.Name_x;
                    articleReturn.Parcel = iArticle.Parcel;
                    articleReturn.Place_in_stock = iArticle.Place_in_stock;
                    articleReturn.Price = iArticle.Price;
                    articleReturn.Price_list = iArticle.Price_list;
                    articleReturn.Remark1 = iArticle.Remark1;
                    articleReturn.Remark2 = iArticle.Remark2;
                    articleReturn.Short_name = iArticle.Short_name;
                    articleReturn.Sort_Order = iArticle.Sort_order;
                    articleReturn.Stock_value = iArticle.Stock_value;
                    articleReturn.Stock_value_inactive = iArticle.Stock_value_inactive;
                    articleReturn.Supplier_number = iArticle.Supplier_number;
                    articleReturn.Type = iArticle.Type;
                    articleReturn.Type_of_article = iArticle.Type_of_article;
                    articleReturn.Unit_code = iArticle.Unit_code;
                    articleReturn.Volume = iArticle.Volume;
                    articleReturn.Webshop = iArticle.Webshop;
                    articleReturn.Weight = iArticle.Weight;
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(ex.Message, ex);
            }
            return articleReturn;
        }

        /// <summary>
        /// Returns the stored article numbers of the entries that resolve, in input order.
        /// Unresolved entries are logged and left out, so the result can be shorter than the input
        /// and then no longer lines up with it by index. An exception ends the loop and returns
        /// what was found so far.
        /// </summary>
        internal static List<string> GetCorrectArticleNumberFrom_ObsaBexArticleList(List<ObsaBex_ArticlesFromStructureModel> articleInStructList)
        {
            var artnrReturnList = new List<string>();
            try
            {
                foreach (var artInStruct in articleInStructList)
                {
                    using (var a = new Article())
                    {
                        if (a.AdkNavFind(artInStruct.ArticleNr[0]))
                        {
                            artnrReturnList.Add(a.ArticleNumber);
                        }
                        else if (a.AdkNavFind(artInStruct.ArticleNr[1]))
                        {
                            artnrReturnList.Add(a.ArticleNumber);
                        }
                        else
                        {
                            LogController.Instance.ItemError($"Ingen artikelnummer {artInStruct.ArticleNr[1]}");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.ItemError(ex.Message, ex);
            }
            return artnrReturnList;
        }

        /// <summary>
        /// Expands one DataTable row for a structure article into one row per resolved size. Each
        /// row copies every column of the source row, with the article number, text, barcode and
        /// both quantity columns replaced. There is no try block, so conversion and lookup errors
        /// reach the caller. datatable must contain every column of the source row's table, or the
        /// assignment by column name throws.
        /// </summary>
        internal static List<DataRow> GetDataRows_FromStructure(DataTable datatable, DataRow row, ArticleModel article)
        {
            // Clone copies only the schema. The returned rows are created by this local table but
            // never added to it, so they stay detached.
            var dataTableReturn = datatable.Clone();
            var listRowReturn = new List<DataRow>();
            Convert.ToInt64(row["ANTAL1"]);
            // ANTAL2 is the quantity split across the sizes. For ANTAL2 24 and counts summing to
            // 12, each structure gets 2, so a size with count 2 gets 4 in both ANTAL1 and ANTAL2.
            double strukturAntal = Convert.ToInt64(row["ANTAL2"]);

            //Hämta alla ingående artiklar i strukturen
            var articleInStructList = GetArticlesFromStructureArticle(article.Name_x, article.ArticleNumber);

            //Dela upp antal levererande / strukturen för att ta ut antal varje struktur
            var labelSum = articleInStructList.Sum(x => x.LabelsToPrint);
            var antalPerStruktur = labelSum == 0 ? 0 : Convert.ToInt32(strukturAntal / labelSum);

            var listOfDictionaries = new List<Dictionary<string, object>>();

            foreach (var artInStruct in articleInStructList)
            {
                // The dictionary is filled from the source row's own table columns, so each size
                // starts as a full copy of the structure row.
                var dict = row.Table.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => row[c]);
                
                using (var a = new Article())
                {
                    if (a.AdkNavFind(artInStruct.ArticleNr[0]))
                    {
                        dict["ARTNR"] = a.ArticleNumber;
                    }
                    else if (a.AdkNavFind(artInStruct.ArticleNr[1]))
                    {
                        dict["ARTNR"] = a.ArticleNumber;
                    }
                    else
                    {
                        LogController.Instance.ItemError($"Ingen artikelnummer {artInStruct.ArticleNr[1]}");
                        continue;
                    }

                    dict["TXT"] = a.ArticleName;
                    dict["STRECKKOD"] = a.Bar_code;
                    dict["ANTAL1"] = (artInStruct.LabelsToPrint * antalPerStruktur);
                    dict["ANTAL2"] = (artInStruct.LabelsToPrint * antalPerStruktur);
                }
                listOfDictionaries.Add(dict);
            }

            foreach (var rowValues in listOfDictionaries)
            {
                // NewRow gives a row with the cloned schema, which is then filled value by value
                // from the dictionary.
                var rowNew = dataTableReturn.NewRow();

                foreach (var item in rowValues)
                {
                    {
                        rowNew[item.Key] = item.Value;
                    }
                }

                listRowReturn.Add(rowNew);
            }


            return listRowReturn;
        }
    }
}
