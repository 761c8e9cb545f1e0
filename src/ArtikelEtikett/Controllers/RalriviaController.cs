/*
 * Holds two static entry points that work through ADK record classes. PrintOrderOrderPallet
 * connects to the company, gathers pallet data for an order-number range, writes it to a result
 * file and prints that file. The file is deleted afterwards unless SaveDataSource is set.
 * DispatchNoteRalrivia turns delivery-note numbers into FSRowData label rows in fixed passes: it
 * reads the delivery-note rows, adds article data, maps booked rows to an order number through
 * links read over ODBC, and then copies order and customer fields. Each pass depends on fields set
 * by the pass before it, so the passes must stay in this order. FSRowData is the row type and can
 * be cloned or have its address data cleared.
 */
using ArtikelEtikett.Models;
using ArtikelEtikett.Properties;
using BELNOLIO;
using BELNOLIO.Adk.Models;
using WeifenLuo.WinFormsUI.Docking;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ArtikelEtikett.Controllers
{
    public class RalriviaController
    {
        /// <summary>
        /// Never throws to its caller: every error ends up as a LogController event, and the wait
        /// cursor is always turned off.
        /// </summary>
        public static void PrintOrderOrderPallet(OrderPalletInputModel job)
        {
            try
            {
                // Turned back off in the outer finally, so early returns and errors cannot leave
                // it on.
                Application.UseWaitCursor = true;

                LogController.Instance.AddEvent("Ansluter till Visma Administration", LogController.EventCode.Visma);
                // The connection must exist before any controller or record below is used.
                Globals.CheckAndConnectAdk(Globals.Instance.Settings.CompanyPath);

                try
                {
                    // Paired with the Close calls in the inner finally.
                    OrderController.Instance.MakeOpen();

                    LogController.Instance.AddEvent("Sammanställer utskriftsinformation", LogController.EventCode.Bartender);

                    OrderPalletController palletCtrl = new OrderPalletController();
                    // Pallet data for orders from OrderNoStart to OrderNoEnd, as given in the job.
                    var data = palletCtrl.GetPalletOrders(job.OrderNoStart, job.OrderNoEnd);

                    bool saveDataSource = Properties.Settings.Default.SaveDataSource;
                    // An empty path returns at once; both finally blocks still run, so the
                    // controllers are closed and the cursor is reset.
                    job.ResultFileOrder = OrderPalletController.GetOrderFile(saveDataSource);
                    if (string.IsNullOrEmpty(job.ResultFileOrder))
                        return;

                    // Serialize runs before Print and receives the same job, which now carries
                    // ResultFileOrder.
                    palletCtrl.Serialize(job, data);

                    try
                    {
                        palletCtrl.Print(job);
                    }
                    catch (Exception ex)
                    {
                        // Only the message is kept, with a label-print prefix; the outer catch
                        // logs it. Because this throws, the cleanup below is skipped and the file
                        // stays on disk.
                        throw new Exception(string.Format("Ett fel uppstod vid etikettutskrift: {0:s}", ex.Message));
                    }

                    // attempt cleanup
                    if (!saveDataSource)
                    {
                        // A failed delete is only logged and does not count as a job error.
                        try
                        {
                            if (System.IO.File.Exists(job.ResultFileOrder))
                                System.IO.File.Delete(job.ResultFileOrder);
                        }
                        catch { LogController.Instance.AddEvent("Failed to remove file:  " + job.ResultFileOrder); }
                    }
                }
                finally
                {
                    // Closes the order, price-list and article controllers whether the job
                    // finished, returned early or threw.
                    OrderController.Instance.Close();
                    PriceListController.Instance.Close();
                    ArticleController.Instance.Close();

                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                // Logs only the message text, so the stack trace is not kept.
                LogController.Instance.AddEvent(ex.Message);
            }
            finally
            {
                Application.UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Returns one FSRowData per qualifying delivery-note row, in input order and row order;
        /// numbers that match no delivery note add nothing.
        /// </summary>
        internal static IEnumerable<FSRowData> DispatchNoteRalrivia(double[] fsnrs)
        {
            // Maps each dok1 value to all of its dok2 links. Only the first link in a group is
            // used later.
            Dictionary<double, IGrouping<double, BELNOLIO.OdbcController.BookConnection>> dbConnSaddleOrderConversions;
            using (var ctrl = new BELNOLIO.OdbcController())
            {
                ctrl.Connect(Globals.Instance.Settings.CompanyPath);
                // Read in full, and the ODBC connection closed, before the ADK work starts. For
                // example, rows (10, 500) and (10, 501) become key 10 with a group of two, and
                // only 500 is used later.
                dbConnSaddleOrderConversions = ctrl.GetBookingConnections(" select dok1, dok2 from koppldok where type='A' ")
                                .GroupBy(g => g.Item1)
                                .ToDictionary(w => w.Key);
            }

            var returnValue = new List<FSRowData>();

            Cursor.Current = Cursors.WaitCursor;

            LogController.Instance.AddEvent("Ansluter till Visma Administration", LogController.EventCode.Visma);
            Globals.CheckAndConnectAdk(Globals.Instance.Settings.CompanyPath);

            foreach (var fsnr in fsnrs)
            {

                // The string form of the number becomes FSNR on every row of this delivery note.
                var fsNo = fsnr.ToString();

                using (var delNote = new DeliveryNote())
                {
                    if (!delNote.AdkNavFind(fsnr.ToString(), true, true))
                    {
                        LogController.Instance.ItemError(string.Format("Ingen följesdel kunde hittas {0}", fsNo));
                        // A missing delivery note is skipped; the others are still gathered.
                        continue;
                    }

                    delNote.LoadRows();

                    for (int i = 0; i < delNote.rows.Count(); i++)
                    {
                        var row = delNote.rows[i];
                        // Only rows with an empty Type_of_row and a non-blank article number
                        // become label rows.
                        if (string.IsNullOrEmpty(row.Type_of_row) && !string.IsNullOrWhiteSpace(row.Article_number))
                        {
                            var newRow = new FSRowData()
                            {
                                FSNR = fsNo,
                                FSRowNr = row.Rownumber,
                                Article_number = row.Article_number,
                                Quantity1 = row.Quantity1,
                                Quantity2 = row.Quantity2,
                                Quantity3 = row.Quantity3,
                                Bar_code = row.Bar_code,
                                Supplier_article_number = row.Supplier_article_number
                            };

                            // Rows without this link keep BookingNo 0, which leaves them out of
                            // the booking pass below.
                            if (row.Connection_document != 0 && row.Connection_type == "B")
                            {
                                newRow.BookingNo = row.Connection_document;
                                newRow.BookingRowNo = row.Connection_docrow;
                            }

                            returnValue.Add(newRow);
                        }
                    }
                }
            }

            // fixa artikeldata
            var articleGrps = returnValue
                            .Where(s => !string.IsNullOrWhiteSpace(s.Article_number))
                            .GroupBy(w => w.Article_number)
                            .ToDictionary(q => q.Key);
            // One article lookup per distinct article number. For example, three rows of X100
            // trigger one lookup and share one FSItemArticleData instance.
            if (articleGrps != null && articleGrps.Count() > 0)
            {
                using (var articleRd = new Article())
                {
                    foreach (var key in articleGrps.Keys)
                    {
                        if (articleRd.AdkNavFind(key, true, true))
                        {
                            var articleData = new FSItemArticleData()
                            {
                                Name = articleRd.Name,
                                Group = articleRd.Group,
                                Name2 = articleRd.Name_x,
                                Shortname = articleRd.Short_name,
                                StockPlace = articleRd.Place_in_stock,
                                Unit = articleRd.Unit_code,
                                Barcode = articleRd.Bar_code
                            };
                            // Rows of an article that is not found keep the delivery note's
                            // barcode and have no ArticleData.
                            foreach (var row in articleGrps[key])
                            {
                                row.ArticleData = articleData;

                                row.ArticleName1 = articleData.Name;
                                row.ArticleName2 = articleData.Name2;
                                row.ShortName = articleData.Shortname;
                                row.StockPlace = articleData.StockPlace;
                                row.ArticleUnit = articleData.Unit;
                                // The delivery note's barcode is replaced by the article's
                                // barcode.
                                row.Bar_code = articleData.Barcode;
                            }
                        }
                    }
                }
            }

            // One booking read per distinct BookingNo; rows with BookingNo 0 are excluded.
            foreach (var bookingGrp in returnValue.Where(bnr => bnr.BookingNo != 0)
                    .GroupBy(w => w.BookingNo)
                    .ToList()
                )
            {
                using (var booking = new Booking())
                {
                    // If the booking is not found, its rows keep no OrderNo and are skipped by the
                    // order pass.
                    if (!booking.AdkNavFind(bookingGrp.First().BookingNo.ToString(), true, true))
                        continue;

                    booking.LoadRows();
                    foreach (var item in bookingGrp)
                    {
                        // The lookup key is the booking's Document_number; a booking with no link
                        // leaves its rows without an OrderNo.
                        if (dbConnSaddleOrderConversions.ContainsKey(booking.Document_number))
                        {
                            var bookConn = dbConnSaddleOrderConversions[booking.Document_number].FirstOrDefault();
                            // OrderNo is set only if the row's BookingRowNo matches a row of the
                            // loaded booking; the value comes from the first link's dok2.
                            for (int i = 0; i < booking.rows.Count(); i++)
                            {
                                if (booking.rows[i].Rownumber == item.BookingRowNo)
                                {
                                    item.OrderNo = bookConn.Item2.ToString();
                                    item.OrderRowNo = -1;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            // Only rows that gained an order number take part, one order read per distinct number.
            foreach (var orderGrp in returnValue.Where(w => !string.IsNullOrWhiteSpace(w.OrderNo) && w.OrderNo != "0")
                    .GroupBy(q => q.OrderNo)
                    .ToList()
                )
            {
                using (var orderRd = new Order())
                {
                    if (!orderRd.AdkNavFind(orderGrp.First().OrderNo, true, true))
                        continue;

                    // Rows of a cancelled order get OrderNo "0" and no other order fields.
                    if (orderRd.Document_cancelled)
                    {
                        LogController.Instance.ItemError(string.Format("Order {0} är makulerad", orderGrp.First().OrderNo));
                        orderGrp.ToList().ForEach(w => w.OrderNo = "0");
                        continue;
                    }

                    using (var customer = new Customer())
                    {
                        // If the customer is not found, the rows keep no order or address fields.
                        if (customer.AdkNavFind(orderRd.Customer_number, true, true))
                        {
                            foreach (var row in orderGrp)
                            {
                                row.Customer_name = orderRd.Customer_name;
                                row.Customer_Number = orderRd.Customer_number;
                                row.Mailing_address1 = orderRd.Mailing_address1;
                                row.Mailing_address2 = orderRd.Mailing_address2;
                                row.Zipcode = orderRd.Zipcode;
                                row.City = orderRd.City;
                                row.Country = orderRd.Country;
                                row.Code_of_country = orderRd.Code_of_country;
                                row.Eanloc = orderRd.Eanloc;

                                // Mobile is the only field taken from the customer record; the
                                // rest come from the order.
                                row.Mobile = customer.Mobile_phone;

                                row.Delivery_name = orderRd.Delivery_name;
                                row.Delivery_mailing_address1 = orderRd.Delivery_mailing_address1;
                                row.Delivery_mailing_address2 = orderRd.Delivery_mailing_address2;
                                row.Delivery_zipcode = orderRd.Delivery_zipcode;
                                row.Delivery_city = orderRd.Delivery_city;

                                row.Delivery_code_of_country = orderRd.Delivery_code_of_country;
                                row.Delivery_country = orderRd.Delivery_country;
                                row.Delivery_eanloc = orderRd.Delivery_eanloc;

                                row.OrderDate = orderRd.OrderDate;
                                row.DeliveryDate = orderRd.DeliveryDate;
                                row.Customer_order_number = orderRd.Customer_order_number;

                                row.Customer_reference_name = orderRd.Customer_reference_name;
                                row.Our_reference_name = orderRd.Our_reference_name;
                                row.Electronic_reference = orderRd.Electronic_reference;

                                // Loaded anew for each row in the group before the rows are
                                // scanned.
                                orderRd.LoadRows();
                                try
                                {
                                    if (orderRd.rows != null && orderRd.rows.Length > 0)
                                    {
                                        for (int i = 0; i < orderRd.rows.Count(); i++)
                                        {
                                            // The first order row with the same article number
                                            // wins. For example, order rows X100 with quantity 5
                                            // and X100 with quantity 3 give OrderedQty 5. If
                                            // nothing matches, OrderedQty and OrderRowText keep
                                            // their defaults.
                                            if (orderRd.rows[i].Article_number == row.Article_number)
                                            {
                                                row.OrderedQty = orderRd.rows[i].Quantity1;
                                                row.OrderRowText = orderRd.rows[i].Text;
                                                break;
                                            }
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                    }
                }
            }

            // Rows keep delivery-note order and row order through all the passes.
            return returnValue;
        }

        /// <summary>
        /// One label row per delivery-note row, with fields filled step by step by
        /// DispatchNoteRalrivia.
        /// </summary>
        public class FSRowData
        {
            public string FSNR { get; set; }
            public double FSRowNr { get; set; }
            /// <summary>
            /// Empty until the booking pass sets it; "0" marks rows whose order was cancelled.
            /// </summary>
            public string OrderNo { get; set; }
            public bool IsConnected { get; set; }
            /// <summary>
            /// 0 means the row has no booking link.
            /// </summary>
            public double BookingNo { get; set; }
            public double BookingRowNo { get; set; }
            /// <summary>
            /// Set to -1 when the booking pass gives the row an order number.
            /// </summary>
            public double OrderRowNo { get; set; }
            public string Customer_name { get; set; }
            public string Customer_Number { get; set; }
            public string Mailing_address1 { get; set; }
            public string Mailing_address2 { get; set; }
            public string Zipcode { get; set; }
            public string City { get; set; }
            public string Country { get; set; }
            public string Code_of_country { get; set; }
            public string Eanloc { get; set; }
            public string Delivery_name { get; set; }
            public string Delivery_mailing_address1 { get; set; }
            public string Delivery_mailing_address2 { get; set; }
            public string Delivery_zipcode { get; set; }
            public string Delivery_city { get; set; }
            public string Delivery_code_of_country { get; set; }
            public string Delivery_country { get; set; }
            public string Delivery_eanloc { get; set; }
            public DateTime OrderDate { get; set; }
            public DateTime DeliveryDate { get; set; }
            public string Customer_order_number { get; set; }
            public string Customer_reference_name { get; set; }
            public string Our_reference_name { get; set; }
            public string Electronic_reference { get; set; }
            public string Article_number { get; set; }
            public double Quantity1 { get; set; }
            public double Quantity2 { get; set; }
            public double Quantity3 { get; set; }
            public string Bar_code { get; set; }
            public string Supplier_article_number { get; set; }
            /// <summary>
            /// The same instance is shared by every row of one article number.
            /// </summary>
            internal FSItemArticleData ArticleData { get; set; }
            /// <summary>
            /// IsSaddle and IsConnected are not set by DispatchNoteRalrivia but are copied by
            /// Clone.
            /// </summary>
            public bool IsSaddle { get; set; }
            public double OrderedQty { get; set; }
            public string OrderRowText { get; set; }
            /// <summary>
            /// LabelCount, QtyOnLabel and Instruction are never set in DispatchNoteRalrivia and are
            /// not copied by Clone.
            /// </summary>
            public int LabelCount { get; set; }
            public double? QtyOnLabel { get; set; }
            public string Mobile { get; set; }
            public string ArticleName1 { get; set; }
            /// <summary>
            /// A field-by-field copy: ArticleData is shared as a reference, so both rows point to
            /// the same article data.
            /// </summary>
            internal FSRowData Clone()
            {
                var currentRow = this;
                return new FSRowData()
                {
                    Article_number = currentRow.Article_number,
                    ArticleData = currentRow.ArticleData,
                    Bar_code = currentRow.Bar_code,
                    BookingNo = currentRow.BookingNo,
                    BookingRowNo = currentRow.BookingRowNo,
                    City = currentRow.City,
                    Code_of_country = currentRow.Code_of_country,
                    Country = currentRow.Country,
                    Customer_name = currentRow.Customer_name,
                    Customer_Number = currentRow.Customer_Number,
                    Customer_order_number = currentRow.Customer_order_number,
                    Customer_reference_name = currentRow.Customer_reference_name,
                    Delivery_city = currentRow.Delivery_city,
                    Delivery_code_of_country = currentRow.Delivery_code_of_country,
                    Delivery_country = currentRow.Delivery_country,
                    Delivery_eanloc = currentRow.Delivery_eanloc,
                    Delivery_mailing_address1 = currentRow.Delivery_mailing_address1,
                    Delivery_mailing_address2 = currentRow.Delivery_mailing_address2,
                    Delivery_name = currentRow.Delivery_name,
                    Delivery_zipcode = currentRow.Delivery_zipcode,
                    DeliveryDate = currentRow.DeliveryDate,
                    Eanloc = currentRow.Eanloc,
                    Electronic_reference = currentRow.Electronic_reference,
                    FSNR = currentRow.FSNR,
                    FSRowNr = currentRow.FSRowNr,
                    IsConnected = currentRow.IsConnected,
                    IsSaddle = currentRow.IsSaddle,
                    Mailing_address1 = currentRow.Mailing_address1,
                    Mailing_address2 = currentRow.Mailing_address2,
                    OrderDate = currentRow.OrderDate,
                    OrderNo = currentRow.OrderNo,
                    OrderRowNo = currentRow.OrderRowNo,
                    OrderRowText = currentRow.OrderRowText,
                    OrderedQty = currentRow.OrderedQty,
                    Our_reference_name = currentRow.Our_reference_name,
                    Quantity1 = currentRow.Quantity1,
                    Quantity2 = currentRow.Quantity2,
                    Quantity3 = currentRow.Quantity3,
                    Supplier_article_number = currentRow.Supplier_article_number,
                    Zipcode = currentRow.Zipcode,
                    Mobile = currentRow.Mobile,
                    ArticleName1 = currentRow.ArticleName1,
                    ArticleName2 = currentRow.ArticleName2,
                    ShortName = currentRow.ShortName,
                    StockPlace = currentRow.StockPlace,
                    ArticleUnit = currentRow.ArticleUnit,
                    PrintThisLabel = currentRow.PrintThisLabel
                };
            }

            /// <summary>
            /// Resets the customer, order, address and date fields. Article, quantity, booking and
            /// delivery-note fields, Customer_Number's neighbour Mobile, and OrderedQty are kept.
            /// OrderNo becomes empty, not "0", and the dates become DateTime.MinValue.
            /// </summary>
            internal void ClearAddressInfo()
            {
                City = string.Empty;
                Code_of_country = string.Empty;
                Country = string.Empty;
                Customer_name = string.Empty;
                Customer_Number = string.Empty;
                Customer_order_number = string.Empty;
                Customer_reference_name = string.Empty;
                Delivery_city = string.Empty;
                Delivery_code_of_country = string.Empty;
                Delivery_country = string.Empty;
                Delivery_eanloc = string.Empty;
                Delivery_mailing_address1 = string.Empty;
                Delivery_mailing_address2 = string.Empty;
                Delivery_name = string.Empty;
                Delivery_zipcode = string.Empty;
                DeliveryDate = DateTime.MinValue;
                Eanloc = string.Empty;
                Electronic_reference = string.Empty;
                Mailing_address1 = string.Empty;
                Mailing_address2 = string.Empty;
                OrderDate = DateTime.MinValue;
                OrderNo = string.Empty;
                OrderRowNo = 0;
                Our_reference_name = string.Empty;
                Zipcode = string.Empty;
            }

            public string ArticleName2 { get; set; }
            public string ShortName { get; set; }
            public string StockPlace { get; set; }
            public string ArticleUnit { get; set; }
            public string Instruction { get; set; }
            /// <summary>
            /// Copied by Clone but never set by DispatchNoteRalrivia.
            /// </summary>
            public bool PrintThisLabel { get; set; }
        }
    }
}
