/*
 * Loads one document header and its rows from the ADK tables ADKTAB_ORHUVVIS and ADKTAB_ORRADVIS,
 * then flattens them into one Dict per row. MakeOpen must run first, because it creates both
 * helpers and their tables. GetObject then loads the header and its child rows and makes sure
 * every row's article is in ArticleController's dt. CreateWorkDataSet points workdata at the
 * loaded rows table. After that, GetFlatObjects and CreateHeader build their keys from the header
 * columns and the workdata columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BELNOLIO.Adk;
using ArtikelEtikett.DataTypes;
using ArtikelEtikett.Models;
using AdkNet4Wrapper.Api;

namespace ArtikelEtikett.Controllers
{
    class FoljesedelController : ArtikelEtikett.Interfaces.IAdkDataSetHelper
    {
        public readonly int MaxAppendingRows = 10;

        private static FoljesedelController instance = null;
        /// <summary>
        /// This is the match value for FindArticleInFilter. That method's shape fits
        /// Predicate&lt;FilterItem&gt; and cannot take the article number as an argument, so the
        /// number arrives through this static field and must be set before the predicate runs.
        /// </summary>
        private static string staticArticleNumber = string.Empty;

        private DataTable foljesedeltable;
        private DataTable foljesedelrader;
        /// <summary>
        /// Set by CreateWorkDataSet to the same table object as foljesedelrader. GetFlatObjects and
        /// CreateHeader read it, so CreateWorkDataSet must be called before either of them.
        /// </summary>
        private DataTable workdata;

        private AdkHelper foljesedelhuvud;
        private AdkHelper foljesedelraderhelper;

        public static FoljesedelController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FoljesedelController();
                }

                return instance;
            }
        }

        public DataTable WorkDataSet
        {
            get { return workdata; }
        }

        public void CreateWorkDataSet()
        {
            workdata = foljesedelrader;
        }

        public DataTable OrderRader
        {
            get { return foljesedelrader; }
        }

        /// <summary>
        /// Compares the filter item's Artnr with staticArticleNumber, ignoring case.
        /// </summary>
        private static bool FindArticleInFilter(FilterItem item)
        {
            if (item.Artnr.ToUpper() == staticArticleNumber.ToUpper())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The row helper also gets the header sort order. The row table gets an extra ParentKey
        /// column, which GetOrderRowData selects on.
        /// </summary>
        public void MakeOpen()
        {
            this.foljesedelhuvud = new AdkHelper(AdkTables.ADKTAB_ORHUVVIS);
            this.foljesedelhuvud.AdkSortOrder = ADK_SORT_ORDER.ADKSORT_ORHUVVIS;

            this.foljesedeltable = this.foljesedelhuvud.AsDataTable(false);

            this.foljesedelraderhelper = new AdkHelper(AdkTables.ADKTAB_ORRADVIS);
            this.foljesedelraderhelper.AdkSortOrder = ADK_SORT_ORDER.ADKSORT_ORHUVVIS;
            this.foljesedelrader = this.foljesedelraderhelper.AsDataTable(true);

            this.foljesedelrader.Columns.Add(new DataColumn("ParentKey"));
        }

        public void Close()
        {
            this.foljesedelhuvud.Dispose();
            this.foljesedelraderhelper.Dispose();
        }

        /// <summary>
        /// Only ordernr has its quotes escaped; filter is appended as a raw DataTable expression.
        /// For example, ordernr 12 with filter "Price &gt; 0" gives doknr='12' and Price &gt; 0. A
        /// Select error is rethrown as a plain Exception carrying only its message, and the
        /// incoming rows argument is replaced by the result.
        /// </summary>
        private DataRow[] GetOrderData(string ordernr, string filter, DataRow[] rows)
        {
            try
            {
                string escapedOrdernr = (ordernr ?? string.Empty).Replace("'", "''");

                if (string.IsNullOrEmpty(filter))
                {
                    rows = foljesedeltable.Select("doknr='" + escapedOrdernr + "'");
                }
                else
                {
                    string filterstring = string.Format("doknr='{0:s}' and {1:s}", escapedOrdernr, filter);
                    rows = foljesedeltable.Select(filterstring);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to apply filter: " + ex.Message);
            }

            return rows;
        }

        /// <summary>
        /// Same as GetOrderData, but selects loaded rows by ParentKey instead of doknr.
        /// </summary>
        private DataRow[] GetOrderRowData(string ordernr, string filter, DataRow[] rows)
        {
            try
            {
                string escapedOrdernr = (ordernr ?? string.Empty).Replace("'", "''");

                if (string.IsNullOrEmpty(filter))
                {
                    rows = foljesedelrader.Select("ParentKey='" + escapedOrdernr + "'");
                }
                else
                {
                    string filterstring = string.Format("ParentKey='{0:s}' and {1:s}", escapedOrdernr, filter);
                    rows = foljesedelrader.Select(filterstring);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Failed to apply filter: " + ex.Message);
            }

            return rows;
        }

        /// <summary>
        /// Only the first header row is used, so each Dict pairs that header's FS_ keys with one
        /// workdata row.
        /// </summary>
        public List<Dict> GetFlatObjects(string ordernr, string filter)
        {
            List<Dict> flatobject = new List<Dict>();

            if (this.foljesedeltable.Rows.Count > 0)
            {
                DataRow orderrow = this.foljesedeltable.Rows[0];
                DataRow[] rows = this.workdata.Select();

                if (rows.Length > 0)
                {
                    foreach (DataRow rowitem in rows)
                    {
                        // If workdata has no PrintLabel column, every row is kept. If it has one,
                        // the value must be a bool, and only rows where it is true are kept.
                        if (this.workdata.Columns["PrintLabel"] == null || (bool)rowitem["PrintLabel"] == true)
                        {
                            Dict order = new Dict();

                            foreach (DataColumn item in this.foljesedeltable.Columns)
                            {
                                order.Add("FS_" + item.ColumnName, orderrow[item.ColumnName].ToString());
                            }

                            foreach (DataColumn item in workdata.Columns)
                            {
                                // NumLabels and LabelIofN stay under their bare names, which are
                                // the same names CreateHeader writes.
                                if (item.ColumnName == "NumLabels")
                                {
                                    order.Add(item.ColumnName, rowitem[item.ColumnName].ToString());
                                }
                                else if (item.ColumnName == "LabelIofN")
                                {
                                    order.Add(item.ColumnName, rowitem[item.ColumnName].ToString());
                                }
                                else
                                {
                                    order.Add("FSRow_" + item.ColumnName, rowitem[item.ColumnName].ToString());
                                }
                            }

                            flatobject.Add(order);
                        }
                    }
                }
            }

            return flatobject;
        }

        /// <summary>
        /// Every key gets an empty value, under the names GetFlatObjects gives. workdata must
        /// already be set by CreateWorkDataSet.
        /// </summary>
        public void CreateHeader(ref Dict header)
        {
            foreach (DataColumn item in this.foljesedeltable.Columns)
            {
                header.Add("FS_" + item.ColumnName, string.Empty);
            }

            foreach (DataColumn item in this.workdata.Columns)
            {
                bool bare = item.ColumnName == "NumLabels" || item.ColumnName == "LabelIofN";
                header.Add((bare ? string.Empty : "FSRow_") + item.ColumnName, string.Empty);
            }
        }

        /// <summary>
        /// Loads the document, then makes sure each row with a non-empty Artnr has its article in
        /// ArticleController's dt. An article is fetched only when the cache has no row for it.
        /// </summary>
        public void GetObject(string fsnr)
        {
            LogController.Instance.AddEvent(string.Format("Söker efter order {0:s}", fsnr));

            try
            {
                // Errors are caught below and only logged as an event, so callers get no
                // exception.
                if (!this.foljesedelhuvud.AdkNavFind(fsnr))
                {
                    throw new Exception("Ingen träff för följesedel");
                }

                this.foljesedelhuvud.LoadRowToTable(this.foljesedeltable);
                this.foljesedelhuvud.LoadChildRowsToTable(this.foljesedelrader, this.foljesedelraderhelper);
                DataRow[] rows = this.foljesedelrader.Select("Artnr <> ''");

                if (rows != null)
                {
                    foreach (DataRow item in rows)
                    {
                        string artnr = (string)item["Artnr"];

                        // ArticleController.GetObject throws for an unknown article, which ends
                        // this loop and leaves the remaining rows' articles unfetched.
                        if (ArticleController.Instance.GetArticleFromCache(artnr) == null)
                        {
                            ArticleController.Instance.GetObject(artnr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogController.Instance.AddEvent(string.Format("Fel {0:s}", ex.Message));
            }
        }
    }
}
