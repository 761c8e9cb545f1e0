/*
 * Reads the article rows of one order document from the business database and turns them into
 * label rows. GetOrderRows_Mode1 runs one of two SQL queries, chosen by isDefault, and maps each
 * result row to a DormeRo_OrderRowModel. CreateDormeRoOrderRows_Mode1 or
 * CreateDormeRoOrderRows_Mode2 then walks that list in order and keeps the article rows that are
 * directly followed by a ",MÄRK" marking row, copying the marking text onto them.
 * SetCorrectNrOfCoppies sets each kept row's copy count from the label-count setting.
 */
using ArtikelEtikett.DataTypes;
using ArtikelEtikett.Models;
using BELNOLIO.Adk;
using BELNOLIO.Controllers;
using BELNOLIO.Enums;
using BELNOLIO.Helpers.ODBC;
using BELNOLIO.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Linq;

namespace ArtikelEtikett.Controllers
{
    public class DormeRoController
    {
        #region Public Methods
        /// <summary>
        /// The default query joins each ARTRAD row to its order header in OOF on document number
        /// and type, and leaves cancelled headers (Makul not null and not 0) out in the join
        /// itself. Because the WHERE clause tests OOF.DOKNR and doktyp, rows with no matching
        /// header are not returned. Rows of type 'T' and rows with an empty article number are
        /// filtered out, so text rows never reach the row builders.
        /// </summary>
        private const string query = "SELECT " +
                                            "oof.doknr, " +
                                            "oof.erorder, " +
                                            "oof.kontraktnr," +
                                            "oof.kundnr, " +
                                            "oof.namn, " +
                                            "oof.ort, " +
                                            "artrad.artnr, " +
                                            "artrad.txt," +
                                            "artrad.radnr, " +
                                            "artrad.antal1,  " +
                                            "artrad.doknr, " +
                                            "artrad.radtyp, " +
                                            "artrad.STRECKKOD, " +
                                            "oof.datum2, " +
                                            "oof.koppl_dok2 " +
                                        "FROM " +
                                            "ARTRAD " +
                                        "left join " +
                                            "OOF on(ARTRAD.DOKNR= oof.DOKNR) " +
                                            "and(artrad.typ= oof.doktyp) " +
                                            "and((oof.makul is null)  or oof.Makul = 0 ) " +
                                        "where " +
                                            "doktyp='O' " +
                                        "and " +
                                            " OOF.DOKNR = ? " +
                                        "AND " +
                                            "(artrad.radtyp<>'T') " +
                                        "AND" +
                                            "(artrad.artnr<>'') " +
                                        "ORDER " +
                                            "BY artrad.doknr, artrad.radnr ";

        /// <summary>
        /// Uses the same join and parameter as query, but without the radtyp and artnr filters, so
        /// text rows ('T') and rows with empty article numbers are returned too.
        /// CreateDormeRoOrderRows_Mode2 reads a 'T' row two places after an article as ExtraMark,
        /// which can only happen with this query. Both queries sort by document and row number, and
        /// the row builders rely on that order to find the marking row right after each article.
        /// </summary>
        private const string query1 = "SELECT " +
                                            "oof.doknr, " +
                                            "oof.erorder, " +
                                            "oof.kontraktnr," +
                                            "oof.kundnr, " +
                                            "oof.namn, " +
                                            "oof.ort, " +
                                            "artrad.ARTNR, " +
                                            "artrad.TXT, " +
                                            "artrad.radnr, " +
                                            "artrad.antal1,  " +
                                            "artrad.doknr, " +
                                            "artrad.radtyp, " +
                                            "artrad.STRECKKOD, " +
                                            "oof.datum2, " +
                                            "oof.koppl_dok2 " +
                                        "FROM " +
                                            "ARTRAD " +
                                        "left join " +
                                            "OOF on(ARTRAD.DOKNR= oof.DOKNR) " +
                                            "and(artrad.typ= oof.doktyp) " +
                                            "and((oof.makul is null)  or oof.Makul = 0 ) " +
                                        "where " +
                                            "doktyp='O' " +
                                        "and " +
                                            "OOF.DOKNR = ? " +
                                        "ORDER " +
                                            "BY artrad.doknr, artrad.radnr ";
        /// <summary>
        /// Returns every row of order ordernr as a model in row-number order, or an empty list when
        /// the order has no rows; isDefault true selects query and false selects query1. String
        /// columns are trimmed, and a database null in a string column becomes an empty string, so
        /// ArticleNr is never null when the row builders call ToUpper on it.
        /// </summary>
        public static List<DormeRo_OrderRowModel> GetOrderRows_Mode1(string ordernr, bool isDefault)
        {
            List<DormeRo_OrderRowModel> jwOrderRows = new List<DormeRo_OrderRowModel>();
            try
            {
                List<OleDbParameter> list = new List<OleDbParameter>();
                using (DataTable result = new DataTable())
                {
                    // The default SQL helper is initialised from the company settings on every
                    // call, before GetSQLHelper asks it for a connection.
                    AdkUtils.InitDefaultSQLHelper(Globals.Instance.Settings.CompanyPath, Globals.Instance.Settings.CompanySQLAuthMode, Globals.Instance.Settings.CompanySQLUsername, Globals.Instance.Settings.CompanySQLPassword);
                    using (ODBCHelper helper = AdkUtils.GetSQLHelper(true))
                    {
                        // OLE DB binds "?" placeholders by position, not by name, so this single
                        // parameter fills the one placeholder and its name "search" has no effect
                        // on the query.
                        OleDbParameter par = new OleDbParameter("search", ordernr);
                        List<OleDbParameter> oledbParameters = new List<OleDbParameter>();
                        oledbParameters.Add(par);
                        using (OleDbCommand cmd = new OleDbCommand((isDefault) ? query : query1, helper.Connection))
                        {
                            if (oledbParameters.Count > 0)
                            {
                                cmd.Parameters.AddRange(oledbParameters.ToArray());
                            }
                            using (OleDbDataAdapter adapter = new OleDbDataAdapter(cmd))
                            {
                                result.TableName = "OrdersRows";
                                adapter.Fill(result);
                            }
                        }
                    }
                    #region fill dormeRoOrderRow objects here

                    if (result.Rows.Count == 0)
                    {
                        return jwOrderRows;
                    }
                    for (int i = 0; i < result.Rows.Count; i++)
                    {
                        var row = result.Rows[i];
                        // RowNr goes through Convert.ToInt32 on the trimmed text, so an empty or
                        // non-numeric radnr throws and the whole call fails. A null antal1 becomes
                        // 0, and a null datum2 becomes a null DeliveryDate.
                        DormeRo_OrderRowModel dormeRoOrderRow = new DormeRo_OrderRowModel
                        {
                            OrderNr = row["doknr"].ToString().Trim(),
                            YourOrderNr = row["erorder"].ToString().Trim(),
                            CustomerNr = row["kundnr"].ToString().Trim(),
                            CustomerName = row["namn"].ToString().Trim(),
                            ContractNr = row["kontraktnr"].ToString().Trim(),
                            ArticleNr = row["artnr"].ToString().Trim(),
                            ArticleName = row["txt"].ToString().Trim(),
                            RowNr = Convert.ToInt32(row["radnr"].ToString().Trim()),
                            QuantityDelivered = (row["antal1"] == DBNull.Value) ? 0 : Convert.ToDecimal(row["antal1"]),
                            RowType = row["radtyp"].ToString().Trim(),
                            DeliveryDate = (row["datum2"] != DBNull.Value) ? Convert.ToDateTime(row["datum2"]) : default(DateTime?),
                            City = row["ort"].ToString().Trim(),
                            Barcode = row["STRECKKOD"].ToString().Trim(),
                        };
                        jwOrderRows.Add(dormeRoOrderRow);
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return jwOrderRows;
        }

        /// <summary>
        /// A row is kept when it is not itself a marking row (an article number starting with
        /// ",MÄRK" after ToUpper) and either the next row is a marking row or its ArticleNr is
        /// empty. The marking row's ArticleName becomes Mark. Example: rows A, a ",MÄRK" row with
        /// text "Hall 2", B and C give one label, for A, with Mark "Hall 2". B is dropped because C
        /// is not a marking row, and C is dropped because it is last. Marking rows never become
        /// labels themselves.
        /// </summary>
        internal static List<DormeRo_OrderRowModel> CreateDormeRoOrderRows_Mode1(List<DormeRo_OrderRowModel> orderRows_DormeRo)
        {
            List<DormeRo_OrderRowModel> orderRows = new List<DormeRo_OrderRowModel>();
            for (int i = 0; i < orderRows_DormeRo.Count; i++)
            {
                //om artikel inte börjar med märk
                if (!orderRows_DormeRo[i].ArticleNr.ToUpper().StartsWith(",MÄRK"))
                {
                    //om inte sista raden och nästa rad är inte en markering
                    if (!string.IsNullOrEmpty(orderRows_DormeRo[i].ArticleNr) && i + 1 < orderRows_DormeRo.Count)
                    {
                        // A non-empty article followed by another non-marking row gets no label.
                        if (!orderRows_DormeRo[i + 1].ArticleNr.ToUpper().StartsWith(",MÄRK"))
                        {
                            continue;
                        }
                    }

                    //om sista raden (ingen markering följer)
                    if (!string.IsNullOrEmpty(orderRows_DormeRo[i].ArticleNr) && i + 1 == orderRows_DormeRo.Count && !orderRows_DormeRo[i].ArticleNr.ToUpper().StartsWith(",MÄRK"))
                    {
                        // The last row has no following marking row, so a non-empty article there
                        // is dropped.
                        continue;
                    }

                    DormeRo_OrderRowModel rowModel = new DormeRo_OrderRowModel();
                    rowModel.ArticleName = orderRows_DormeRo[i].ArticleName;
                    rowModel.ArticleNr = orderRows_DormeRo[i].ArticleNr;
                    rowModel.City = orderRows_DormeRo[i].City;
                    rowModel.ConnectedDocument2 = orderRows_DormeRo[i].ConnectedDocument2;
                    rowModel.ContractNr = orderRows_DormeRo[i].ContractNr;
                    rowModel.CustomerName = orderRows_DormeRo[i].CustomerName;
                    rowModel.CustomerNr = orderRows_DormeRo[i].CustomerNr;
                    rowModel.DeliveryDate = orderRows_DormeRo[i].DeliveryDate;
                    rowModel.RowNr = orderRows_DormeRo[i].RowNr;
                    rowModel.RowType = orderRows_DormeRo[i].RowType;
                    rowModel.YourOrderNr = orderRows_DormeRo[i].YourOrderNr;
                    rowModel.QuantityDelivered = orderRows_DormeRo[i].QuantityDelivered;
                    // NrOfCopies starts from the delivered quantity converted with
                    // Convert.ToInt32, which rounds a decimal to the nearest whole number and
                    // sends halves to the even neighbour: 2.5 gives 2 and 3.5 gives 4. The setting
                    // can replace this value with 1 or 0.
                    rowModel.NrOfCopies = SetCorrectNrOfCoppies(Convert.ToInt32(orderRows_DormeRo[i].QuantityDelivered));
                    rowModel.Barcode = orderRows_DormeRo[i].Barcode;
                    rowModel.OrderNr = orderRows_DormeRo[i].OrderNr;
                    // Mode1 always leaves ExtraOrderInfo empty; only Mode2 fills it.
                    rowModel.ExtraOrderInfo = string.Empty;

                    rowModel.PrintLabel = true;
                    try
                    {
                        // An empty-ArticleNr row that was kept without a following marking row
                        // fails this test, so its Mark stays unset.
                        if (i + 1 < orderRows_DormeRo.Count && orderRows_DormeRo[i + 1].ArticleNr.ToUpper().StartsWith(",MÄRK"))
                        {
                            rowModel.Mark = orderRows_DormeRo[i + 1].ArticleName;
                        }
                    }
                    catch
                    {
                    }
                    orderRows.Add(rowModel);
                }
            }
            return orderRows;
        }

        /// <summary>
        /// Selects rows as CreateDormeRoOrderRows_Mode1 does, except that rows with an empty
        /// ArticleNr are also dropped, so every kept row is directly followed by a marking row. The
        /// marking text is split rather than copied whole. A 'T' text row two places after the
        /// article, present only when the rows came from query1, is copied to ExtraMark.
        /// </summary>
        internal static List<DormeRo_OrderRowModel> CreateDormeRoOrderRows_Mode2(List<DormeRo_OrderRowModel> orderRows_DormeRo)
        {
            List<DormeRo_OrderRowModel> orderRows = new List<DormeRo_OrderRowModel>();
            for (int i = 0; i < orderRows_DormeRo.Count; i++)
            {
                //om artikel inte börjar med märk
                if (!orderRows_DormeRo[i].ArticleNr.ToUpper().StartsWith(",MÄRK"))
                {
                    //om inte sista raden och nästa rad är inte en markering                    
                    if (!string.IsNullOrEmpty(orderRows_DormeRo[i].ArticleNr) && i + 1 < orderRows_DormeRo.Count)
                    {
                        if (!orderRows_DormeRo[i + 1].ArticleNr.ToUpper().StartsWith(",MÄRK"))
                        {
                            continue;
                        }
                    }

                    //om sista raden (ingen markering följer)
                    if (!string.IsNullOrEmpty(orderRows_DormeRo[i].ArticleNr) && i + 1 == orderRows_DormeRo.Count && !orderRows_DormeRo[i].ArticleNr.ToUpper().StartsWith(",MÄRK"))
                    {
                        continue;
                    }

                    //om det sträcknr inte tomt vilket betyder att det är med i etikett listan
                    if (string.IsNullOrEmpty(orderRows_DormeRo[i].ArticleNr))
                    {
                        // Without this check an empty article number would pass both tests above
                        // and get a label, as it does in Mode1.
                        continue;
                    }

                    DormeRo_OrderRowModel rowModel = new DormeRo_OrderRowModel();
                    rowModel.ArticleName = orderRows_DormeRo[i].ArticleName;
                    rowModel.ArticleNr = orderRows_DormeRo[i].ArticleNr;
                    rowModel.City = orderRows_DormeRo[i].City;
                    rowModel.ConnectedDocument2 = orderRows_DormeRo[i].ConnectedDocument2;
                    rowModel.ContractNr = orderRows_DormeRo[i].ContractNr;
                    rowModel.CustomerName = orderRows_DormeRo[i].CustomerName;
                    rowModel.CustomerNr = orderRows_DormeRo[i].CustomerNr;
                    rowModel.DeliveryDate = orderRows_DormeRo[i].DeliveryDate;
                    rowModel.RowNr = orderRows_DormeRo[i].RowNr;
                    rowModel.RowType = orderRows_DormeRo[i].RowType;
                    rowModel.YourOrderNr = orderRows_DormeRo[i].YourOrderNr;
                    rowModel.QuantityDelivered = orderRows_DormeRo[i].QuantityDelivered;
                    rowModel.NrOfCopies = SetCorrectNrOfCoppies(Convert.ToInt32(orderRows_DormeRo[i].QuantityDelivered));
                    rowModel.OrderNr = orderRows_DormeRo[i].OrderNr;
                    rowModel.Barcode = orderRows_DormeRo[i].Barcode;
                    rowModel.PrintLabel = true;
                    try
                    {
                        if (i + 1 < orderRows_DormeRo.Count && orderRows_DormeRo[i + 1].ArticleNr.ToUpper().StartsWith(",MÄRK"))
                        {
                            // The marking text is split on single spaces: the first word becomes
                            // Mark and the remaining words, each followed by a space, become
                            // ExtraOrderInfo. Example: "A12 Hylla 3" gives Mark "A12" and
                            // ExtraOrderInfo "Hylla 3 " with a trailing space. Consecutive spaces
                            // produce empty words, so "A12  B" gives ExtraOrderInfo " B ".
                            var marks = orderRows_DormeRo[i + 1].ArticleName.Split(' ');
                            if (marks.Count() > 0)
                            {
                                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                                for (int j = 0; j < marks.Count(); j++)
                                {
                                    if (j == 0)
                                    {
                                        rowModel.Mark = marks[0];
                                    }
                                    else
                                    {
                                        sb.Append(marks[j]);
                                        sb.Append(" ");
                                    }
                                }
                                rowModel.ExtraOrderInfo = sb.ToString();
                            }
                        }
                        // The row two places ahead is the one after the marking row. It is used
                        // only when its RowType is exactly "T", and its ArticleName (the txt
                        // column) becomes ExtraMark.
                        if (i + 2 < orderRows_DormeRo.Count && orderRows_DormeRo[i + 2].RowType == "T")
                        {
                            rowModel.ExtraMark = orderRows_DormeRo[i + 2].ArticleName;
                        }
                    }
                    catch
                    {
                    }
                    orderRows.Add(rowModel);
                }
            }
            return orderRows;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Returns the label copy count for a delivered quantity according to the
        /// DefaultOrderLabelCount setting: Delivered keeps the quantity, AlwaysOne gives 1 and
        /// AlwaysZero gives 0. Any other setting value, or an exception while reading the settings,
        /// leaves the delivered quantity as the result.
        /// </summary>
        private static int SetCorrectNrOfCoppies(int deliveredQty)
        {
            int nrOfCopies = deliveredQty;
            try
            {
                switch (Globals.Instance.Settings.DefaultOrderLabelCount)
                {
                    case ArtikelEtikettSettings.OrderLabelCount.Delivered:
                        nrOfCopies = deliveredQty;
                        break;
                    case ArtikelEtikettSettings.OrderLabelCount.AlwaysOne:
                        nrOfCopies = 1;
                        break;
                    case ArtikelEtikettSettings.OrderLabelCount.AlwaysZero:
                        nrOfCopies = 0;
                        break;
                }
            }
            catch (Exception)
            {
            }

            return nrOfCopies;
        }

        #endregion
    }
}
