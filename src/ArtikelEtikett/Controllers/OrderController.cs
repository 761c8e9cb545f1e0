using ArtikelEtikett.DataTypes;
using ArtikelEtikett.Helpers;
using ArtikelEtikett.Interfaces;
using ArtikelEtikett.Models;
using BELNOLIO.Adk;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ArtikelEtikett.Controllers
{
    internal class OrderController: IAdkDataSetHelper
    {
        /// <summary>
        /// This sets both how many Next column groups are created and the upper bound of the loop
        /// in AddPendingRows.
        /// </summary>
        public readonly int MaxAppendingRows = 10;

        // Indicates wether to add columns to the workDataSet for
        // following Articles when articles that should not be turned into
        // a label are encountered.
        private readonly bool stopOnBlankArticle = true;

        private static OrderController instance = null;

        ///<summary>
        ///Singleton
        ///</summary>
        public static OrderController Instance
        {
            get
            {
                // The instance is created on first access; every later access returns the same
                // object and its tables.
                if (instance == null)
                {
                    instance = new OrderController();
                }

                return instance;
            }
        }

        public DataTable WorkDataSet
        {
            get { return workdata; }
            set { workdata = value; }
        }

        /// <summary>
        /// DataTable.Clone copies only the schema, so workdata starts with no rows. This needs
        /// orderrader from MakeOpen, and calling it again discards the previous work table.
        /// </summary>
        public void CreateWorkDataSet()
        {
            // Clone the columns and the data from the "orginal" orderrader-
            // table and turn it into the actual workDataTable
            workdata = orderrader.Clone();

            // Then add the columns belonging to the following rows
            string[] names = { "Next{0:d}Artnr", "Next{0:d}Benaemn", "Next{0:d}Antal1", "Next{0:d}Antal2" };

            // With MaxAppendingRows at 10, this adds Next0Artnr through Next9Antal2: 4 names × 10
            // = 40 columns.
            for (int i = 0; i < MaxAppendingRows; i++)
            {
                foreach (string name in names)
                {
                    DataColumn column = new DataColumn(string.Format(name, i));
                    workdata.Columns.Add(column);
                }

            }
        }

        public DataTable OrderRader
        {
            get
            {
                return orderrader;
            }
        }

        /// <summary>
        /// The ordernr and filter are pasted into a DataTable.Select expression. The filter is a
        /// raw expression joined with "and", and an empty string means no extra condition. The rows
        /// argument is always overwritten.
        /// </summary>
        private DataRow[] GetOrderData(string ordernr, string filter, DataRow[] rows)
        {
            // Get the order head
            try
            {
                if (filter == string.Empty)
                {
                    rows = orderhuvudtable.Select("doknr='" + ordernr + "'");
                }
                else
                {
                    var search_clause = string.Format("doknr='{0:s}' and {1:s}", ordernr, filter);
                    rows = orderhuvudtable.Select(search_clause);
                }

            }
            catch (Exception exp)
            {
                // Only the message of the Select error is passed on.
                throw new Exception("Failed to apply filter: " + exp.Message);
            }

            return rows;
        }

        private DataRow[] GetOrderRowData(string ordernr, string filter, DataRow[] rows)
        {
            // Get the order row
            try
            {
                if (filter == string.Empty)
                {
                    rows = orderrader.Select("ParentKey='" + ordernr + "'");
                }
                else
                {
                    var search_clause = string.Format("ParentKey='{0:s}' and {1:s}", ordernr, filter);
                    rows = orderrader.Select(search_clause);
                }
            }
            catch (Exception exp)
            {
                throw new Exception("Failed to apply filter: " + exp.Message);
            }

            return rows;
        }

        /// <summary>
        /// Returns an empty list when no head matches, otherwise one record built from the first
        /// match, with every key prefixed "Order_".
        /// </summary>
        public List<Dict> GetFlatOrderHead(string ordernr)
        {
            var order_objects = new List<Dict>();
            DataRow[] headrows = null;

            // Get the order head
            try
            {
                headrows = orderhuvudtable.Select("doknr='" + ordernr + "'");
            }
            catch (Exception exp)
            {
                throw new Exception("Failed to apply filter: " + exp.Message);
            }

            // Create an object
            if (headrows.Length > 0)
            {
                // Get the the first and (hopefully) only row
                DataRow headrow = headrows[0];

                // Add the order object to our order object list
                var order_object = new Dict();

                foreach(DataColumn col in orderhuvudtable.Columns)
                {
                    order_object.Add("Order_" + col.ColumnName, headrow[col.ColumnName].ToString());
                }

                order_objects.Add(order_object);
            }

            // Return all the order objects created
            return order_objects;
        }

        /// <summary>
        /// Builds one record per workdata row that is marked for printing. The head filter only
        /// decides whether anything is returned: if the order head does not match, the list is
        /// empty. The rows themselves are not filtered by ordernr.
        /// </summary>
        public List<Dict> GetFlatObjects(string ordernr, string filter)
        {
            var order_objects = new List<Dict>();
            DataRow[] headrows = null;

            // Get the order head
            try
            {
                if (filter == string.Empty)
                {
                    headrows = orderhuvudtable.Select("doknr='" + ordernr + "'");
                }
                else
                {
                    var search_clause = string.Format("doknr='{0:s}' and {1:s}", ordernr, filter);
                    headrows = orderhuvudtable.Select(search_clause);
                }

            }
            catch (Exception exp)
            {
                throw new Exception("Failed to apply filter: " + exp.Message);
            }

            // Create an object
            if (headrows.Length > 0)
            {
                // Get the the first and (hopefully) only row
                DataRow headrow = headrows[0];
                DataRow[] orderrows = workdata.Select();
                if (orderrows.Length > 0)
                {
                    // PrintLabel is optional. When present, every row must hold a bool there,
                    // since the cast below throws on DBNull.
                    bool printlabels_exists = false;
                    for (int i = 0; i < workdata.Columns.Count; i++)
                    {
                        if (workdata.Columns[i].ColumnName == "PrintLabel")
                        {
                            printlabels_exists = true;
                            break;
                        }
                    }

                    foreach (DataRow orderrow in orderrows)
                    {
                        // when program If printlabels colum exists
                        // Only add orderrow if it's marked for printing
                        if (printlabels_exists == false || (bool)orderrow["PrintLabel"] == true)
                        { 
                            // Add the order object to our order object list
                            var order_object = new Dict();

                            foreach (DataColumn col in orderhuvudtable.Columns)
                            {
                                // LOKALANM is always emitted empty, whatever the head holds.
                                if (col.ColumnName == "LOKALANM")
                                {
                                    order_object.Add("Order_" + col.ColumnName, string.Empty);
                                }
                                else
                                {
                                    order_object.Add("Order_" + col.ColumnName, headrow[col.ColumnName].ToString());
                                }
                            }

                            foreach (DataColumn col in workdata.Columns)
                            {
                                // NumLabels, LabelIofN and QtyPerPall keep their bare names. Every
                                // other work column gets the prefix, so Artnr becomes
                                // "OrderRow_Artnr".
                                if (col.ColumnName == "NumLabels")
                                {
                                    order_object.Add(col.ColumnName, orderrow[col.ColumnName].ToString());
                                }
                                else if (col.ColumnName == "LabelIofN")
                                {
                                    order_object.Add(col.ColumnName, orderrow[col.ColumnName].ToString());
                                }
                                else if (col.ColumnName == "QtyPerPall")
                                {
                                    order_object.Add(col.ColumnName, orderrow[col.ColumnName].ToString());
                                }
                                else
                                {
                                    order_object.Add("OrderRow_" + col.ColumnName, orderrow[col.ColumnName].ToString());
                                }
                            }

                            order_objects.Add(order_object);
                        }
                    }
                }
            }

            // Return all the order objects created
            return order_objects;
        }
        /// <summary>
        /// The order numbers are joined unquoted, so ["1001","1002"] gives "doknr IN (1001,1002)".
        /// Each entry must already be a valid literal in a DataTable expression.
        /// </summary>
        public List<Dict> GetFlatObjectsMultipleOrders(List<string> ordernrs, string filter)
        { 
            var order_objects = new List<Dict>();
            DataRow[] headrows = null;

            // Get the order head
            try
            {
                if (filter == string.Empty)
                {
                    var search_clause = "doknr IN (" + string.Join(",", ordernrs) + ")";
                    headrows = orderhuvudtable.Select(search_clause);
                }
                else
                {
                    var search_clause = string.Format("doknr IN ({0:s}) and {1:s}", string.Join(",", ordernrs), filter);
                    headrows = orderhuvudtable.Select(search_clause);
                }


            }
            catch (Exception exp)
            {

                throw new Exception("Failed to apply filter: " + exp.Message);
            }

            // Create an object
            if (headrows.Length > 0)
            {
                DataRow[] orderrows = workdata.Select()
                ;
                if (orderrows.Length > 0)
                {
                    bool printlabels_exists = false;
                    int i;
                    for (i = 0; i < workdata.Columns.Count; i++)
                    {
                        if (workdata.Columns[i].ColumnName == "PrintLabel")
                        {
                            printlabels_exists = true;
                            break;
                        }
                    }

                    foreach (DataRow orderrow in orderrows)
                    {
                        // Find the head row belonging to this order row
                        DataRow headrow = headrows.Where(x => x["DOKNR"].ToString() == orderrow["ChildKey"].ToString()).FirstOrDefault();
                        if(headrow == null)
                        {
                            // fall back to the first head row
                            headrow = headrows[0];
                        }

                        // when program If printlabels colum exists
                        // Only add orderrow if it's marked for printing
                        if (printlabels_exists == false || (bool)orderrow["PrintLabel"] == true)
                        {
                            // Add the order object to our order object list
                            var order_object = new Dict();

                            foreach (DataColumn col in orderhuvudtable.Columns)
                            {
                                if (col.ColumnName == "LOKALANM")
                                {
                                    order_object.Add("Order_" + col.ColumnName, string.Empty);
                                }
                                else
                                {
                                    // Head values are added as they are here, not converted with
                                    // ToString as in GetFlatObjects.
                                    order_object.Add("Order_" + col.ColumnName, headrow[col.ColumnName]);
                                }
                            }

                            foreach (DataColumn col in workdata.Columns)
                            {
                                if (col.ColumnName == "NumLabels")
                                {
                                    order_object.Add(col.ColumnName, orderrow[col.ColumnName].ToString());
                                }
                                else if (col.ColumnName == "LabelIofN")
                                {
                                    order_object.Add(col.ColumnName, orderrow[col.ColumnName].ToString());
                                }
                                else if (col.ColumnName == "QtyPerPall")
                                {
                                    order_object.Add(col.ColumnName, orderrow[col.ColumnName].ToString());
                                }
                                else
                                {
                                    order_object.Add("OrderRow_" + col.ColumnName, orderrow[col.ColumnName].ToString());
                                }
                            }

                            order_objects.Add(order_object);
                        }
                    }
                }
            }

            // Return all the order objects created
            return order_objects;
        }
        /// <summary>
        /// Every head column gets "Order_" and every work column gets "OrderRow_", but for the ones
        /// GetFlatObjects leaves bare, all with empty values. workdata must exist first.
        /// </summary>
        public void CreateHeader(ref Dict header)
        { 
            foreach (DataColumn col in orderhuvudtable.Columns)
            {
                header.Add("Order_" + col.ColumnName, string.Empty);
            }

            foreach (DataColumn col in workdata.Columns)
            {
                bool bare = col.ColumnName == "NumLabels" || col.ColumnName == "LabelIofN" || col.ColumnName == "QtyPerPall";
                header.Add((bare ? string.Empty : "OrderRow_") + col.ColumnName, string.Empty);
            }
        }

        private DataTable orderhuvudtable;
        private DataTable orderrader;
        private DataTable workdata;

        public AdkHelper orderhuvudhelper;
        public AdkHelper orderraderhelper;

        private ArtikelEtikett.Models.OrderHeadInfoTextRowItem[] _order_head_info_text_row_items;

        /// <summary>
        /// This must run before GetObject and before CreateWorkDataSet. The columns added here
        /// exist only once it has run, and work tables cloned later include them. If two info items
        /// return the same column name, Columns.Add throws, and the error is rethrown with this
        /// method's prefix.
        /// </summary>
        public void MakeOpen()
        {
            try
            {
                orderhuvudhelper = new AdkHelper(AdkTables.OrderHuvud);
                // Both helpers use the same sort order value.
                orderhuvudhelper.AdkSortOrder = (AdkNet4Wrapper.Api.ADK_SORT_ORDER)9;
                orderhuvudtable = orderhuvudhelper.AsDataTable(false);

                orderraderhelper = new AdkHelper(AdkTables.OrderRaderCode);
                orderraderhelper.AdkSortOrder = (AdkNet4Wrapper.Api.ADK_SORT_ORDER)9;
                orderrader = orderraderhelper.AsDataTable(true);

                orderrader.Columns.Add(new DataColumn("ParentKey"));
                // add a column for storing the parent doknr and radnr, for the purpose of
                // serving it with a key in a dict
                orderrader.Columns.Add( new DataColumn("headrowkey") );

                // Read all the order info on rows file
                this._order_head_info_text_row_items = ArtikelEtikett.Models.OrderHeadInfoTextRowItem.Load( ArtikelEtikett.Globals.Instance.GetOrderInfoOnRowsFile());

                // add a few columns to the order head table
                foreach (var item in this._order_head_info_text_row_items )
                {
                    this.orderhuvudtable.Columns.Add(new DataColumn(item.GetColumnName()));
                }
                // these ones are just to be on the safe side, because the users will cry and scream but only because 
                // THey don't know that all they need to do is to get these columns too every day
                this.orderhuvudtable.Columns.Add(new DataColumn(Models.OrderHeadInfoTextRowItem.ColNamePrefix + "delivery_week"));
                this.orderhuvudtable.Columns.Add(new DataColumn(Models.OrderHeadInfoTextRowItem.ColNamePrefix + "delivery_day_of_week"));
            }
            catch (Exception exp)
            {
                throw new Exception("OrderController.MakeOpen:: " + exp.Message);
            }
        }

        public void Close()
        {
            if (orderhuvudhelper != null)
            {
                orderhuvudhelper.Dispose();
            }
            if (orderraderhelper != null)
            {
                orderraderhelper.Dispose();
            }
        }

        public void GetObject(string ordernr)
        {
            LogController.Instance.AddEvent(string.Format("Söker efter order {0:s}", ordernr));

            try
            {
                if (orderhuvudhelper.AdkNavFind(ordernr) == false)
                {
                    throw new Exception("Ingen träff för order");
                }

                // Load the order head info into our table
                var header_row = orderhuvudhelper.LoadRowToTable(orderhuvudtable);

                // Add all order rows to the orderrad table 
                orderhuvudhelper.LoadChildRowsToTable(orderrader, orderraderhelper);

                // add the necessary info to ochild rows
                foreach ( DataRow dr in this.orderrader.Rows )
                {
                    // presuming the doknr columns in the header exists
                    string doknr = Convert.ToString(header_row["doknr"]); // just one, doesn't matter if it's reached multiple times
                    string radnr = Convert.ToString(dr["radnr"]); // changes all the time anyway
                    dr["parentkey"] = doknr ?? "";
                    dr["headrowkey"] = doknr + ":" + radnr;
                }

                // Get the articles
                var article_rows = orderrader.Select("Artnr <> ''");

                if (article_rows != null)   // Should never be null, but anyway, checking
                {
                    foreach (var art_row in article_rows)
                    {
                        string artnr = (string)art_row["Artnr"];

                        if (ArticleController.Instance.GetArticleFromCache(artnr) == null)
                        {
                            ArticleController.Instance.GetObject(artnr);
                        }
                    }
                }

                // the order content that we need other places too, even if it's not in the ADK export,
                // it's not exported becayse it takes all the other info as well
                var textrows = orderrader.Select("radtyp= 'T'");
                if( textrows != null )
                {
                    foreach( var text_row in textrows)
                    {
                        string txt = Convert.ToString( text_row["txt"] );
                        if( !string.IsNullOrWhiteSpace( txt ) )
                        { 
                        foreach ( ArtikelEtikett.Models.OrderHeadInfoTextRowItem rowitem  in _order_head_info_text_row_items.Where(w => w.Matches(txt)).ToArray()) 
                        {
                                header_row[rowitem.GetColumnName()] = rowitem.GetValue(txt);
                        }
                     }
                    }
                }

                // ok, this is a really gross hack
                // currently (24-02-2014) the delivery_date and the delivery date that is probably
                // currently inteded with the above stuff should mostly be the same value
                // but this is a gross hack
                DateTime delivery_date = Convert.ToDateTime(header_row["datum2"]);
                // prepare the integer number
                int dow = (int)delivery_date.DayOfWeek;
                // DayOfWeek gives Sunday as 0. It is mapped to 7 so the range is Monday = 1 to
                // Sunday = 7; a Sunday delivery gives "7".
                if (dow == 0) { dow = 7; }
                header_row[Models.OrderHeadInfoTextRowItem.ColNamePrefix + "delivery_week"] = WeekHelper.GetIso8601WeekOfYear(delivery_date).ToString();
                header_row[Models.OrderHeadInfoTextRowItem.ColNamePrefix + "delivery_day_of_week"] = dow.ToString();

            }
            catch (Exception exp)
            {
                // Failures are only logged, never rethrown. The caller cannot tell a missing order
                // from success, and the tables may hold partly loaded data.
                LogController.Instance.AddEvent(string.Format("Fel {0:s}", exp.Message));
            }
        }
        
        /// <summary>
        /// Unlike GetObject, this sets neither ParentKey nor headrowkey, parses no text rows and fills
        /// no delivery columns.
        /// </summary>
        public void GetObjectForMultipleOrderRows(string ordernr)
        {
            LogController.Instance.AddEvent(string.Format("Söker efter order {0:s}", ordernr));

            try
            {
                if (orderhuvudhelper.AdkNavFind(ordernr) == false)
                {
                    throw new Exception("Ingen träff för order");
                }
                // Load the order head into our table
                orderhuvudhelper.LoadRowToTable(orderhuvudtable);

                // Add all order rows to the orderrad table 
                orderhuvudhelper.LoadChildRowsToTable(orderrader, orderraderhelper);

                // Get the articles
                var article_rows = orderrader.Select("Artnr <> ''");

                if (article_rows != null)   // Should never be null, but anyway, checking
                {
                    foreach (var art_row in article_rows)
                    {
                        string artnr = (string)art_row["Artnr"];

                        if (ArticleController.Instance.GetArticleFromCache(artnr) == null)
                        {
                            ArticleController.Instance.GetObject(artnr);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                LogController.Instance.AddEvent(string.Format("Fel {0:s}", exp.Message));
            }
        }

        // Method only created to remold the differenr methods of the two GetObject methods
        // belonging to the OrederController and the WholeOrderController into the same methods belonging to the
        // the interface AdkDataSethelper
        internal void CreateDataSetFirst()
        {
            // Clone the columns and the data from the "orginal" orderrader-
            // table and turn it into the actual workDataTable
            workdata = orderrader.Clone();

            // Then add the columns belonging to the following rows
            string[] names = { "Next{0:d}Artnr", "Next{0:d}Benaemn", "Next{0:d}Antal1", "Next{0:d}Antal2" };

            for (int i = 0; i < MaxAppendingRows; i++)
            {
                foreach (string name in names)
                {
                    DataColumn column = new DataColumn(string.Format(name, i));
                    workdata.Columns.Add(column);
                }

            }

        }

        internal void CreateWorkDataSet1()
        {
            // Clone the columns of the "orginal" orderrader-table
            DataTable table  = orderrader.Clone();
           
            // start creating records
             for (int r = 0; r < orderrader.Rows.Count; r++)
            {
                // create a row
                var row = workdata.NewRow();

                //// Copy values from original record
                row.ItemArray = orderrader.Rows[r].ItemArray;

                workdata.Rows.Add(row);
            }
        }

        /// <summary>
        /// FindArticleInFilter reads its article number from this static field, not from its
        /// argument. It must be set right before every Find call.
        /// </summary>
        private static string staticArticleNumber = string.Empty;

        /// <summary>
        /// Rows are appended to workdata and never cleared here, so calling this twice duplicates
        /// labels. workdata must already exist with the Next columns, from CreateWorkDataSet or
        /// CreateDataSetFirst.
        /// </summary>
        public void ApplyTemplate(OrderTemplateModel template)
        {
            
            DataRow[] rows = orderrader.Select();

            if (rows == null)
                return;

            if (rows.Length == 0)
                return;

            foreach (DataRow row in rows)
            {
                // The artnr might be empty
                if (((string)row["Artnr"]).Trim() == string.Empty)
                {
                    continue;
                }

                // apply the filter, if there are any active filter items
                // and if the filter is turned on
                if (template.Filter != null && template.Filter.Count > 0)
                {
                    staticArticleNumber = (string)row["Artnr"];

                    bool found = template.Filter.Find(FindArticleInFilter) != null;

                    // Inclusive keeps only articles listed in the filter and Exclusive drops them.
                    // Any other mode, or an empty or null filter, keeps every row.
                    switch (template.FilterMode)
                    {
                        case OrderTemplateModel.OrderTemplateFilterMode.Inclusive:
                            if (!found) // Dont want to add the row
                                continue;
                            break;
                        case OrderTemplateModel.OrderTemplateFilterMode.Exclusive:
                            if (found) // Dont want to add the row
                                continue;
                            break;
                        default:
                            break;
                    }

                }

                DataRow newrow = workdata.NewRow();

                // First copy all the "origninal" columns ...
                foreach (DataColumn col in orderrader.Columns)
                {
                    newrow[col.ColumnName] = row[col.ColumnName];
                }

                // .. and add the new one to the result
                workdata.Rows.Add(newrow);

                // Append the currently active number of following rows
                // if there are any following rows active
                if (template.IncludesPendingRows == true)
                {
                    // The index in orderrader.Rows is the table order that AddPendingRows walks
                    // through to find following rows.
                    var index = orderrader.Rows.IndexOf(row);
                    AddPendingRows(template, index, newrow);
                }

            }

        }

        /// <summary>
        /// Looks at the rows directly after position idx in orderrader.Rows. i runs from 1 to
        /// MaxAppendingRows - 1, so at most 9 rows are attached, into Next1..Next9. Next0 is never
        /// written here.
        /// </summary>
        private void AddPendingRows(OrderTemplateModel template, int idx, DataRow newrow)
        {
            // This is called only when IncludesPendingRows is set. template.Filter and
            // template.ExcludedPendingArticles are used without a null check, so both must be
            // non-null then.
            for (int i = 1; i < MaxAppendingRows; i++)
            {
                var pendingrow = idx + i;
                if (orderrader.Rows.Count <= pendingrow)
                {
                    break;
                }

                staticArticleNumber = (string)orderrader.Rows[pendingrow]["Artnr"];

                // Only an exactly empty Artnr ends the chain here; no Trim is applied, unlike
                // ApplyTemplate.
                if (stopOnBlankArticle == true && staticArticleNumber == string.Empty)
                {
                    break;
                }

                bool found = template.Filter.Find(FindArticleInFilter) != null;

                // Seems like pending rows need a little bit special handling

                switch (template.FilterMode)
                {
                    case OrderTemplateModel.OrderTemplateFilterMode.Inclusive:
                        // Inverting here makes the chain run only over rows that ApplyTemplate
                        // itself skips. In Inclusive mode these are articles not in the filter; in
                        // Exclusive mode they are articles in it. The chain stops at the next row
                        // that gets its own label.
                        found = !found;
                        break;
                    case OrderTemplateModel.OrderTemplateFilterMode.Exclusive:
                        break;
                    default:
                        // Any filter mode other than Inclusive or Exclusive ends ApplyTemplate
                        // with this exception, since nothing there catches it.
                        throw new Exception("Not yet implemented");
                }

                // Stop looking for following rows if we have found a row
                // that doesn't match the template 
                if (found == false)
                {
                    // The first row that would be labelled on its own ends the chain, so one label
                    // never carries another label's row.
                    break;
                }

                // apply the "pending-row-exludes-filter"
                // Only thnk about adding the values if they are not in the pending
                // exclude list
                if (template.ExcludedPendingArticles.Find(FindArticleInFilter) == null)
                {
                    // Found, add
                    newrow[string.Format("Next{0:d}Artnr", i)] = (string)orderrader.Rows[pendingrow]["Artnr"];
                    newrow[string.Format("Next{0:d}Benaemn", i)] = (string)orderrader.Rows[pendingrow]["TXT"];

                    // The casts require Antal1 and Antal2 to hold doubles; a DBNull value throws
                    // InvalidCastException.
                    newrow[string.Format("Next{0:d}Antal1", i)] = (double)orderrader.Rows[pendingrow]["Antal1"];
                    newrow[string.Format("Next{0:d}Antal2", i)] = (double)orderrader.Rows[pendingrow]["Antal2"];

                }
            }
        }

        /// <summary>
        /// The match ignores case through ToUpper, so "ab12" equals "AB12". Whitespace is not
        /// trimmed, and an item with a null Artnr throws.
        /// </summary>
        private static bool FindArticleInFilter(FilterItem item)
        {
            if (item.Artnr.ToUpper() == staticArticleNumber.ToUpper())
            {
                return true;
            }

            return false;
        }
    }
}
