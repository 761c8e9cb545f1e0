/*
 * Reads article records through an AdkHelper on the ADK article table and turns them into flat
 * key/value Dicts, one per article, for label output. MakeOpen must run first, because it creates
 * the helper and the dt table that every other method reads. The Search methods fill searchTable
 * with matching article rows. GetObject loads one article into dt and, when includePrices is set,
 * pulls its prices through PriceListController. The GetFlat methods then walk searchTable or dt
 * and build Dicts, with article columns under an Article_ prefix and price and structure keys
 * added by other flatteners. The helper's sort order is shared state: it stays as the last method
 * left it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using BELNOLIO.Adk;
using ArtikelEtikett.Models;
using ArtikelEtikett.DataTypes;
using AdkNet4Wrapper.Api;

namespace ArtikelEtikett.Controllers
{
    class ArticleController : ArtikelEtikett.Interfaces.IAdkDataSetHelper
    {
        /// <summary>
        /// When true, GetObject also loads prices and GetFlatObjectsFromDataTable adds price keys;
        /// the other flatteners add price keys whether or not it is set.
        /// </summary>
        private bool includePrices = false;
        private static log4net.ILog logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Null until MakeOpen. Each find or next call moves this helper's single current record,
        /// and the following AsString and LoadRowToTable calls read from that record.
        /// </summary>
        private AdkHelper artikel = null;
        /// <summary>
        /// Holds the article rows loaded by GetObject. Its column list is also the one every
        /// flattener iterates, and GetArticleFromCache searches it.
        /// </summary>
        private DataTable dt = null;
        private static ArticleController instance = null;

        /// <summary>
        /// Gets or sets whether the XML should include prices
        /// </summary>
        public bool IncludePrices
        {
            get { return includePrices; }
            set { this.includePrices = value; }
        }

        /// <summary>
        /// The instance is created on first access, but it has no open helper until MakeOpen is
        /// called.
        /// </summary>
        public static ArticleController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ArticleController();
                }

                return instance;
            }
        }

        /// <summary>
        /// Disposes the helper only if MakeOpen has run; the field keeps its reference afterwards.
        /// </summary>
        public void Close()
        {
            if (artikel != null)
            {
                this.artikel.Dispose();
            }
        }

        /// <summary>
        /// Holds the result of the last search. Each search method replaces it with a new table
        /// from the helper before filling it.
        /// </summary>
        private DataTable searchTable = null;

        /// <summary>
        /// Gets or set the search result
        /// </summary>
        public DataTable SearchTable
        {
            get { return searchTable; }
            set { searchTable = value; }
        }

        /// <summary>
        /// Uses whatever sort order is currently set on the helper. GetObject sets the article
        /// order, while SearchAdmin_Grouped_Articles sets the ALT5 order and leaves it in place.
        /// </summary>
        public void SearchAdmin(string artnr)
        {
            try
            {
                searchTable = artikel.AsDataTable(false);

                // With no match, searchTable keeps the new table assigned above, with no rows
                // loaded by this call.
                if (!this.artikel.AdkNavFind(artnr, false, true))
                {
                    return;
                }

                // The scan reads at most 30 records past the found one, whether or not they match.
                // For example, with artnr "AB", the found row is loaded plus any of the next 30
                // records whose column 0 starts with "AB", so 31 rows at most.
                int MAX = 30;
                int iteration = 0;

                artikel.LoadRowToTable(this.searchTable);

                while (this.artikel.AdkNavNext(true))
                {
                    iteration++;

                    // Only the record's column 0 is upper-cased before the prefix test.
                    if (this.artikel.AsString(0).ToUpper().StartsWith(artnr))
                    {
                        artikel.LoadRowToTable(this.searchTable);
                    }

                    if (iteration >= MAX)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged, then rethrown unchanged, so callers still see it.
                logger.Error("Failed to searchAdmin", ex);
                throw;
            }
        }

        /// <summary>
        /// Runs the same limited scan as SearchAdmin for each article in turn. searchTable is reset
        /// once before the loop, so results accumulate across the whole list.
        /// </summary>
        public void SearchAdminForArticles(List<string> articles)
        {
            searchTable = artikel.AsDataTable(false);
            foreach (var item in articles)
            {
                // The first article with no match ends the whole call; rows already loaded for
                // earlier articles stay in searchTable.
                if (!this.artikel.AdkNavFind(item, false, true))
                {
                    return;
                }

                int MAX = 30;
                int iteration = 0;

                artikel.LoadRowToTable(this.searchTable);

                while (this.artikel.AdkNavNext(true))
                {
                    iteration++;

                    if (this.artikel.AsString(0).ToUpper().StartsWith(item))
                    {
                        artikel.LoadRowToTable(this.searchTable);
                    }

                    if (iteration >= MAX)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same scan as SearchAdminForArticles, except that an article with no match is logged and
        /// skipped, so later articles in the list are still searched.
        /// </summary>
        public void SearchAdminForArticles_From_To(List<string> articles)
        {
            searchTable = artikel.AsDataTable(false);
            foreach (var item in articles)
            {
                if (!this.artikel.AdkNavFind(item, false, true))
                {
                    logger.Info("Artikel " + item + " finns inte i Visma Administration");
                }
                else
                {
                    int MAX = 30;
                    int iteration = 0;

                    artikel.LoadRowToTable(this.searchTable);

                    while (this.artikel.AdkNavNext(true))
                    {
                        iteration++;

                        if (this.artikel.AsString(0).ToUpper().StartsWith(item))
                        {
                            artikel.LoadRowToTable(this.searchTable);
                        }

                        if (iteration >= MAX)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches the helper to the ALT5 sort order and leaves it set. Later SearchAdmin calls
        /// run under that order until GetObject restores the article order.
        /// </summary>
        public void SearchAdmin_Grouped_Articles(string grname)
        {
            try
            {
                artikel.AdkSortOrder = ADK_SORT_ORDER.ADKSORT_ARTIKEL_ALT5;

                searchTable = artikel.AsDataTable(false);

                if (!this.artikel.AdkNavFind(grname, true, true))
                {
                    return;
                }

                // Unlike the article searches, this scan has no record limit. It reads until
                // AdkNavNext reports no further record and keeps each record whose column 4 starts
                // with grname.
                artikel.LoadRowToTable(this.searchTable);

                while (this.artikel.AdkNavNext(true))
                {
                    if (this.artikel.AsString(4).ToUpper().StartsWith(grname))
                    {
                        artikel.LoadRowToTable(this.searchTable);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error("Failed to searchAdmin", ex);
                throw;
            }
        }

        /// <summary>
        /// Get data relating to the article from Visma
        /// </summary>
        public void GetObject(string articlenr)
        {
            try
            {
                // Set here because a search method may have left a different order on the shared
                // helper.
                artikel.AdkSortOrder = ADK_SORT_ORDER.ADKSORT_ARTIKEL;

                // A miss throws; the catch below logs the exception and rethrows it to the caller.
                if (!artikel.AdkNavFind(articlenr, true, true))
                {
                    throw new Exception(string.Format("Ingen träff för artikel [{0:s}]", articlenr));
                }

                // The row goes into dt, not searchTable, and dt is where GetArticleFromCache later
                // looks.
                this.artikel.LoadRowToTable(this.dt);

                if (includePrices)
                {
                    LoadPricesFor(articlenr);
                }
            }
            catch (Exception ex)
            {
                logger.Error("Failed to GetObject", ex);
                throw;
            }
        }

        /// <summary>
        /// For each price list marked Exported in the settings, this loads the list, then the
        /// article's price, then its staffling through PriceListController, in that order. A
        /// failure on one list is logged as a debug event, and the next list is tried.
        /// </summary>
        public void LoadPricesFor(string articlenr)
        {
            List<PriceListItemModel> prices = new List<PriceListItemModel>();

            foreach (var item in Globals.Instance.Settings.ExportedPriceLists)
            {
                if (item.Exported)
                {
                    try
                    {
                        PriceListController.Instance.GetPriceList(item.Code);
                        PriceListController.Instance.GetPriceFromPriceListFor(articlenr, item.Code);
                        PriceListController.Instance.GetStafflingFor(articlenr, item.Code);
                    }
                    catch (Exception ex)
                    {
                        LogController.Instance.AddEventDebug("LoadPricesFor", ex.Message);
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Must be called before any search or lookup. It creates the article helper with the
        /// article sort order and takes dt from it.
        /// </summary>
        public void MakeOpen()
        {
            this.artikel = new AdkHelper(AdkTables.ADKTAB_ARTIKEL);

            artikel.AdkSortOrder = ADK_SORT_ORDER.ADKSORT_ARTIKEL;
            dt = this.artikel.AsDataTable(false);
        }

        /// <summary>
        /// Builds one Dict per searchTable row whose PrintLabel column equals 'True'. searchTable
        /// must therefore carry PrintLabel, NumLabels and Extrainformation columns beside the
        /// article columns.
        /// </summary>
        public List<Dict> GetFlatObjectsFromSearchTable()
        {
            try
            {
                List<Dict> flatobject = new List<Dict>();
                DataRow[] rows = this.searchTable.Select("PrintLabel='True'");

                if (rows.Length > 0)
                {
                    foreach (var row in rows)
                    {
                        // Loads the article named in the row's column 0 into dt, plus its prices
                        // when includePrices is set. A missing article throws and aborts the whole
                        // list.
                        this.GetObject((string)row[0]);

                        Dict article = new Dict();

                        // Column names come from dt, but values come from the search row, so every
                        // dt column must also exist in searchTable.
                        foreach (DataColumn item in this.dt.Columns)
                        {
                            article.Add("Article_" + item.ColumnName, row[item.ColumnName].ToString());
                        }

                        PriceListController.Instance.FlattenArticle((string)row["Artnr"], ref article);

                        article.Add("NumLabels", row["NumLabels"].ToString());
                        article.Add("Extrainformation", row["Extrainformation"].ToString());

                        flatobject.Add(article);
                    }
                }

                return flatobject;
            }
            catch (Exception ex)
            {
                logger.Error("Failed to GetFlatObjectsFromSearchTable", ex);
                throw;
            }
        }

        /// <summary>
        /// Flattens every row in dt. Price keys are added only when includePrices is set; the five
        /// Article_Paket_ keys from the structure table are always added.
        /// </summary>
        public List<Dict> GetFlatObjectsFromDataTable()
        {
            try
            {
                List<Dict> flatobject = new List<Dict>();

                //filter rows 
                DataRow[] rows = this.dt.Select();

                if (rows.Length > 0)
                {
                    foreach (var row in rows)
                    {
                        Dict article = new Dict();

                        foreach (DataColumn item in this.dt.Columns)
                        {
                            article.Add("Article_" + item.ColumnName, row[item.ColumnName].ToString());
                        }

                        if (includePrices)
                        {
                            PriceListController.Instance.FlattenArticle((string)row["Artnr"], ref article);
                        }

                        ArticleController.Instance.FlattenArticleStructureRows((string)row["Artnr"], ref article);

                        flatobject.Add(article);
                    }
                }

                return flatobject;
            }
            catch (Exception ex)
            {
                LogController.log.Debug("GetFlatObjectsFromDataTable", ex);
                throw ex;
            }
        }

        /// <summary>
        /// Collects the component article numbers from column 2 of structure rows whose column 0
        /// equals artnr, ignoring case. Exactly five keys are always written; missing ones are empty,
        /// and components after the fifth are dropped. With three components, Paket_0 to Paket_2
        /// are filled and Paket_3 and Paket_4 are "".
        /// </summary>
        private void FlattenArticleStructureRows(string artnr, ref Dict flatobject)
        {
            List<string> arts = new List<string>();

            // The structure table gets its own helper, which is opened and disposed within this
            // call.
            using (AdkHelper adk = new AdkHelper(AdkTables.ADKTAB_ARTSTR))
            {
                adk.AdkSortOrder = ADK_SORT_ORDER.ADKSORT_ARTSTR;

                if (adk.AdkNavFind(artnr, true, true))
                {
                    bool keepgoing = true;

                    while (keepgoing)
                    {
                        // The find positions on the first row for artnr, and the rows for artnr follow in
                        // sort order. The first row for a different article ends the list.
                        if (adk.AsString(0).ToUpper() != artnr.ToUpper())
                        {
                            break;
                        }

                        arts.Add(adk.AsString(2));
                        keepgoing = adk.AdkNavNext(true);
                    }

                    for (int i = 0; i < 5; i++)
                    {
                        if (arts.Count > 0 && arts.Count > i)
                        {
                            flatobject.Add("Article_Paket_" + i.ToString(), arts[i]);
                        }
                        else
                        {
                            flatobject.Add("Article_Paket_" + i.ToString(), string.Empty);
                        }

                    }
                }
                else
                {
                    for (int i = 0; i < 5; i++)
                    {
                        flatobject.Add("Article_Paket_" + i.ToString(), string.Empty);
                    }
                }

            }
        }

        /// <summary>
        /// Quotes are doubled for the DataTable expression, so O'B becomes 'O''B'. Returns the
        /// first dt row with that Artnr, or null when dt holds none.
        /// </summary>
        public DataRow GetArticleFromCache(string artnr)
        {
            DataRow[] rows = dt.Select(string.Format("Artnr = '{0:s}'", artnr.Replace("'", "''")));

            if (rows.Length == 0)
            {
                return null;
            }

            return rows[0];
        }

        /// <summary>
        /// Takes the first dt row for articlenr, with null treated as empty. It adds NumLabels
        /// under its bare name and every other column with the Article_ prefix, then appends the
        /// article's price keys. Nothing is added when no row matches.
        /// </summary>
        public void GetFlatObject(string articlenr, ref Dict flatobject)
        {
            DataRow[] rows = this.dt.Select("artnr='" + (articlenr ?? string.Empty).Replace("'", "''") + "'");

            if (rows.Length > 0)
            {
                //merge two data structures.
                DataRow row = rows[0];

                foreach (DataColumn item in this.dt.Columns)
                {
                    if (item.ColumnName == "NumLabels")
                    {
                        flatobject.Add(item.ColumnName, row[item.ColumnName].ToString());
                    }
                    else
                    {
                        flatobject.Add("Article_" + item.ColumnName, row[item.ColumnName].ToString());
                    }
                }

                PriceListController.Instance.FlattenArticle(articlenr, ref flatobject);
            }
        }

        /// <summary>
        /// Get all objects matching the current search result as a flat model
        /// </summary>
        /// <returns>List of objects as a Dict</returns>
        public List<Dict> GetFlatObjects(string articlenr)
        {
            List<Dict> flatobject = new List<Dict>();

            //filter rows 
            DataRow[] rows = this.SearchTable.Select();

            if (rows.Length == 0)
            {
                return flatobject;
            }

            foreach (DataRow row in rows)
            {
                Dict article = new Dict();

                //merge two data structures.
                foreach (DataColumn item in this.dt.Columns)
                {
                    if (item.ColumnName == "NumLabels")
                    {
                        article.Add(item.ColumnName, row[item.ColumnName].ToString());
                    }
                    else
                    {
                        article.Add("Article_" + item.ColumnName, row[item.ColumnName].ToString());
                    }
                }

                flatobject.Add(article);

                PriceListController.Instance.FlattenArticle((string)row["Artnr"], ref article);
            }

            return flatobject;
        }

        /// <summary>
        /// Selects every searchTable row whose artnr equals articlenr, with null counted as empty,
        /// and flattens each row the way GetFlatObjects does. No match gives an empty list.
        /// </summary>
        public List<Dict> GetFlatFirst(string articlenr)
        {
            List<Dict> flatobject = new List<Dict>();

            //filter rows 
            DataRow[] rows = searchTable.Select("artnr='" + (articlenr ?? string.Empty).Replace("'", "''") + "'");

            if (rows.Length == 0)
            {
                return flatobject;
            }

            foreach (DataRow row in rows)
            {
                Dict article = new Dict();

                //merge two data structures.
                foreach (DataColumn item in this.dt.Columns)
                {
                    if (item.ColumnName == "NumLabels")
                    {
                        article.Add(item.ColumnName, row[item.ColumnName].ToString());
                    }
                    else
                    {
                        article.Add("Article_" + item.ColumnName, row[item.ColumnName].ToString());
                    }
                }

                flatobject.Add(article);

                PriceListController.Instance.FlattenArticle(articlenr, ref article);
            }

            return flatobject;
        }

        /// <summary>
        /// Flattens the searchTable rows for each listed article, following the list order.
        /// </summary>
        public List<Dict> GetFlatFromList(List<string> articles)
        {
            List<Dict> flatobject = new List<Dict>();
            foreach (var item in articles)
            {

                //filter rows 
                DataRow[] rows = searchTable.Select("artnr='" + (item ?? string.Empty).Replace("'", "''") + "'");

                // An article with no row ends the call and returns what earlier articles produced;
                // later articles are not looked at.
                if (rows.Length == 0)
                {
                    return flatobject;
                }

                foreach (DataRow row in rows)
                {
                    Dict article = new Dict();

                    //merge two data structures.
                    foreach (DataColumn column in this.dt.Columns)
                    {
                        if (column.ColumnName == "NumLabels")
                        {
                            article.Add(column.ColumnName, row[column.ColumnName].ToString());
                        }
                        else
                        {
                            article.Add("Article_" + column.ColumnName, row[column.ColumnName].ToString());
                        }
                    }

                    flatobject.Add(article);

                    PriceListController.Instance.FlattenArticle(item, ref article);
                }
            }
            return flatobject;
        }

        /// <summary>
        /// Same as GetFlatObjectsFromSearchTable, except that the article is loaded by the row's
        /// column 1 and no Extrainformation key is added.
        /// </summary>
        internal List<Dict> GetFlatObjectsFromSearchTable1()
        {
            try
            {
                List<Dict> flatobject = new List<Dict>();
                DataRow[] rows = this.searchTable.Select("PrintLabel='True'");

                if (rows.Length > 0)
                {
                    foreach (var row in rows)
                    {
                        this.GetObject((string)row[1]);

                        Dict article = new Dict();

                        foreach (DataColumn item in this.dt.Columns)
                        {
                            article.Add("Article_" + item.ColumnName, row[item.ColumnName].ToString());
                        }

                        PriceListController.Instance.FlattenArticle((string)row["Artnr"], ref article);

                        article.Add("NumLabels", row["NumLabels"].ToString());

                        flatobject.Add(article);
                    }
                }

                return flatobject;
            }
            catch (Exception ex)
            {
                logger.Error("Failed to GetFlatObjectsFromSearchTable", ex);
                throw;
            }
        }
    }
}
