/*
 * Builds, for label printing, one flat record of price data for an article across every price list
 * marked as exported in the settings. MakeOpen must run first: it loads the price list and price
 * list item tables through AdkHelper and then calls CreateWorkDataSet. CreateWorkDataSet derives
 * one prefixed column per source column for each exported list, plus MaxStafflingCount pairs of
 * quantity-break columns. FlattenArticle then empties the single work row, fills it by selecting
 * from the in-memory tables, and copies every column into the caller's Dict. The Get methods
 * navigate ADK records and load matching ones into those same tables, and Close disposes the
 * tables and helpers.
 */
using ArtikelEtikett.Interfaces;
using ArtikelEtikett.Models;
using BELNOLIO.Adk;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ArtikelEtikett.Controllers
{
    internal class PriceListController : IAdkDataSetHelper
    {
        private static PriceListController instance;
        /// <summary>
        /// Has one row once FlattenArticle resets it; its columns are fixed by CreateWorkDataSet
        /// and every one of them is copied out by FlattenArticle.
        /// </summary>
        private DataTable workdata;
        private bool includeStafflingar = false;
        /// <summary>
        /// Sets both how many Staffling column pairs CreateWorkDataSet creates per price list and
        /// how many quantity-break rows FlattenStafflingar and GetStafflingFor handle, so it must
        /// be set before MakeOpen builds the columns.
        /// </summary>
        private int maxStafflingCount = 10;
        /// <summary>
        /// Price list headers, searched by PRISL in FlattenPriceList and extended by GetPriceList.
        /// </summary>
        private DataTable priceliststable;
        private AdkHelper pricelistshelper;
        /// <summary>
        /// Price list items, holding both base rows (GRUND=True) and quantity-break rows
        /// (GRUND=False); GetStafflingFor and GetPriceFromPriceListFor append to it.
        /// </summary>
        private DataTable pricelistitemstable;
        private AdkHelper pricelistitems;
        /// <summary>
        /// Navigates the same item records ordered by BY_GRUND; it is never turned into a table and
        /// only GetStafflingFor walks it.
        /// </summary>
        private AdkHelper pricesstafflad;

        /// <summary>
        /// Exter kolumner med sifferextension
        /// </summary>        
        string[] ExtraColumns = new string[] { "Staffling{0:d}_Antal", "Staffling{0:d}_Pris" };
        /// <summary>
        /// Created on first access and shared afterwards; MakeOpen must still be called before
        /// flattening, since the tables start out null.
        /// </summary>
        public static PriceListController Instance
        {
            get
            {
                if (instance == null) { instance = new PriceListController(); }
                return instance;
            }
        }

        /// <summary>
        /// Skapa en flat struktur, ett record av alla unika fält som behövs.
        /// </summary>
        public void CreateWorkDataSet()
        {
            // A new table each time, so columns from an earlier call are discarded and the current
            // settings decide the layout.
            workdata = new DataTable();

            var pricelists = GetExportedPriceLists();
            // Keys are captions, so column names use the CustomName or code; for example caption
            // "Butik" gives "Prislista_Butik_PRISL" and "Prisrad_Butik_ARTNR".
            foreach(string pricelist in pricelists.Keys)
            {
                // Needs priceliststable from MakeOpen; distinct captions keep the prefixed names
                // unique, since Columns.Add rejects a duplicate name.
                foreach (DataColumn column in priceliststable.Columns)
                {
                    DataColumn col = new DataColumn();
                    col.DataType = column.DataType;
                    col.ColumnName = GetPricelistColumnName(pricelist, column.ColumnName);
                    workdata.Columns.Add(col);
                }

                foreach (DataColumn column in pricelistitemstable.Columns)
                {
                    DataColumn col = new DataColumn();
                    col.DataType = column.DataType;
                    col.ColumnName = GetPriceRowColumnName(pricelist, column.ColumnName);

                    workdata.Columns.Add(col);
                }

                // Numbered from 1 up to and including maxStafflingCount, matching the index
                // FlattenStafflingar produces; with the default 10 this adds 20 double columns per
                // list.
                for (int index = 1; index <= maxStafflingCount; index++)
                {
                    DataColumn col = new DataColumn();
                    col.DataType = typeof(double);
                    col.ColumnName = GetStaffladColumnName(pricelist,$"Antal", index);

                    workdata.Columns.Add(col);

                    col = new DataColumn();
                    col.DataType = typeof(double);
                    col.ColumnName = GetStaffladColumnName(pricelist, $"Pris", index);
                    workdata.Columns.Add(col);
                }
            }

        }

        /// <summary>
        /// Puts the index first: pricelist "Butik", name "Pris" and staffling 3 give
        /// "Staffling_3_Butik_Pris".
        /// </summary>
        private static string GetStaffladColumnName(string pricelist, string name, int staffling)
        {
            return string.Format("Staffling_{2:d}_{0:s}_{1:s}",pricelist, name, staffling);
        }

        private static string GetPriceRowColumnName(string pricelist, string name)
        {
            return string.Format("Prisrad_{0:s}_{1:s}", pricelist, name);
        }

        private static string GetPricelistColumnName(string pricelist, string name)
        {
            return string.Format("Prislista_{0:s}_{1:s}", pricelist, name);
        }

        /// <summary>
        /// Maps caption to price list code for exported entries only; the caption is CustomName
        /// unless it is blank after trimming, in which case it is the code. When two entries end up
        /// with the same caption, the first is kept and later ones are skipped, so each caption
        /// yields one column set.
        /// </summary>
        private static Dictionary<string, string> GetExportedPriceLists()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (ExportedPriceListModel p in Globals.Instance.Settings.ExportedPriceLists)
            { 
                string caption = string.Empty;
                if (p.Exported)
                {
                    if (p.CustomName.Trim() != string.Empty)
                    {
                        caption = p.CustomName;
                    }
                    else
                    {
                        caption = p.Code;
                    }

                    if (!result.ContainsKey(caption))
                    {
                        result.Add(caption, p.Code);
                    }
                }
            }
            return result;
        }

        public bool IncludeStaffling
        {
            get { return includeStafflingar; }
            set { includeStafflingar = value; }
        }

        public int MaxStafflingCount
        {
            get { return maxStafflingCount; }
            set { maxStafflingCount = value; }
        }

        /// <summary>
        /// Platta till underliggande databases strukturerade poster till en enda struktur
        /// som kan tryckas ut med hjälp av ett etikett-mall.
        /// </summary>
        public void FlattenArticle(string articlenr, ref Dict flatobject)
        {
            try
            {
                // Starts from one fresh row whose cells are all DBNull, so values from the
                // previous article never carry over and lists with no match stay empty.
                workdata.Rows.Clear();
                workdata.Rows.Add(workdata.NewRow());

                // The settings are read again here, so the exported lists must be the same as when
                // CreateWorkDataSet built the columns, or the writes refer to column names that do
                // not exist.
                var pricelists = GetExportedPriceLists();
                foreach (string pricelistname in pricelists.Keys)
                {
                    FlattenPriceList(pricelistname, pricelists[pricelistname]);
                    FlattenPriceListRow(pricelistname, pricelists[pricelistname], articlenr);
                    FlattenStafflingar(pricelistname, pricelists[pricelistname], articlenr);
                }

                // Every work column is copied, including empty ones, so the Dict gets the same key
                // set for every article under one column layout.
                foreach (DataColumn dataColumn in workdata.Columns)
                {
                    flatobject.Add(dataColumn.ColumnName, workdata.Rows[0][dataColumn.ColumnName]);
                }
            }
            catch (Exception ex)
            {
                LogController.log.Debug($"FlattenArticle", ex);
                throw ex;
            }
        }

        private void FlattenPriceList(string title, string code)
        {
            // Only the first header with this code is used; a code with no header leaves every
            // Prislista column of that list empty.
            DataRow[] foundRows = priceliststable.Select($"PRISL='{code:s}'");
            if (foundRows.Length != 0)
            {
                DataRow row = foundRows[0];
                foreach (DataColumn column in priceliststable.Columns)
                {
                    string columnName = GetPricelistColumnName(title, column.ColumnName);
                    // Columns whose prefixed name contains MODIFIEDFIELDS are not copied.
                    if (!columnName.Contains("MODIFIEDFIELDS"))
                    {
                        try
                        {
                            // Values are written as text; text that the typed work column cannot
                            // convert throws, which is logged and leaves that cell DBNull while
                            // the remaining columns are still copied.
                            string val = row[column.ColumnName].ToString();
                            workdata.Rows[0][columnName] = val;
                        }
                        catch (Exception ex)
                        {
                            LogController.log.Debug($"", ex);
                        }
                    }
                }
            }
        }

        private void FlattenPriceListRow(string title, string code, string articlenr)
        {
            // Only the base row (GRUND=True) for this list and article is copied; if several
            // match, the first returned by Select wins.
            DataRow[] foundRows = pricelistitemstable.Select($"PRISL='{code:s}' and ARTNR='{articlenr:s}' and GRUND=True");          

            if (foundRows.Length != 0)
            {
                DataRow row = foundRows[0];
                foreach (DataColumn column in pricelistitemstable.Columns)
                {
                    string columnName = GetPriceRowColumnName(title, column.ColumnName);
                    string val = row[column.ColumnName].ToString();
                    try
                    {
                        workdata.Rows[0][columnName] = val;
                    }
                    catch (Exception ex)
                    {
                        LogController.log.Debug($"FlattenPriceListRow", ex);
                    }
                }
            }
        }

        private void FlattenStafflingar(string title, string code, string articlenr)
        {
            // Quantity-break rows are those with GRUND=False, numbered from 1 in the order Select
            // returns them. Only the first MaxStafflingCount rows have columns.
            DataRow[] foundRows = pricelistitemstable.Select($"PRISL='{code:s}' and ARTNR='{articlenr:s}' and GRUND=False");               

            if (foundRows.Length != 0)
            {
                int index = 0;
                // Example: five GRUND=False rows and MaxStafflingCount 3 fill Staffling_1 to
                // Staffling_3 for this list and ignore the other two rows. There is no try here,
                // so a failed write ends FlattenArticle through its catch.
                foreach (DataRow row in foundRows.Take(maxStafflingCount))
                {
                    index++;
                    string columnName = GetStaffladColumnName(title, $"Antal", index);
                    workdata.Rows[0][columnName] = row["ANTAL"];

                    columnName = GetStaffladColumnName(title, $"Pris", index);
                    workdata.Rows[0][columnName] = row["Pris"];
                }
            }
        }

        private void FlattenPriceListItems(string articlenr, ref Dict flatobject, string code, string customname)
        {
        }

        public void MakeOpen()
        {
            // Header table sorted by price list, the order GetPriceList searches.
            pricelistshelper = new AdkHelper(AdkTables.ATABLE_PRICELISTS);
            pricelistshelper.AdkSortOrder = AdkSortOrder.BY_PRICELIST;
            priceliststable = pricelistshelper.AsDataTable();

            pricelistitems = new AdkHelper(AdkTables.ATABLE_PRICELISTITEMS);
            // Item table sorted by article then price list, the order GetPriceFromPriceListFor
            // walks.
            pricelistitems.AdkSortOrder = AdkSortOrder.BY_ARTICLE_PRICELIST;
            pricelistitemstable = pricelistitems.AsDataTable();

            // A second handle on the item records with its own sort order and position, so walking
            // it in GetStafflingFor does not move pricelistitems.
            pricesstafflad = new AdkHelper(AdkTables.ATABLE_PRICELISTITEMS);
            pricesstafflad.AdkSortOrder = AdkSortOrder.BY_GRUND;
            // Must come last, as it reads the columns of both tables loaded above.
            CreateWorkDataSet();
        }

        public void Close()
        {
            priceliststable.Dispose();
            pricelistitems.Dispose();
            pricelistshelper.Dispose();
            pricesstafflad.Dispose();
        }

        /// <summary>
        /// Hämta alla stafflingspriser för artikel för en viss prislista
        /// </summary>
        public void GetStafflingFor(string artnr, string pricelistcode)
        {
            string artnrupper = artnr.ToUpper();
            // Positions on the first record for the article; the loop then walks forward while
            // ARTNR, compared in upper case, still matches.
            bool isfound = pricesstafflad.AdkNavFind(artnr, true, true);
            int indexid = 0;
            while (isfound )
            {
                // indexid counts every record visited, matching or not, so at most
                // maxStafflingCount records of the article are examined; with 10 and an article
                // that has 15 item records across lists, the last 5 are never checked.
                if (indexid >= this.maxStafflingCount)
                {
                    break;
                }
                indexid++;
              
                // PRISL is upper-cased but pricelistcode is compared as given, so a match needs
                // the caller to pass the code in upper case.
                if (pricesstafflad.AsString(Enum.GetName(typeof(PRICELISTITEMS_COLUMNS), PRICELISTITEMS_COLUMNS.PRISL)).ToUpper() == pricelistcode)
                {
                    string row = $"{artnr:s},{pricelistcode:s},{pricesstafflad.AsString(Enum.GetName(typeof(PRICELISTITEMS_COLUMNS), PRICELISTITEMS_COLUMNS.ANTAL))}";
                    LogController.Instance.AddEventDebug("GetStafflingFor", row);
                    // Each matching record is appended to pricelistitemstable, where
                    // FlattenStafflingar later selects the GRUND=False ones.
                    pricesstafflad.LoadRowToTable(pricelistitemstable);
                }

                // Ends the walk at the last record even if the article still matched.
                if (!pricesstafflad.AdkNavNext(true))
                {
                    break;
                }
                isfound = pricesstafflad.AsString(Enum.GetName(typeof(PRICELISTITEMS_COLUMNS), PRICELISTITEMS_COLUMNS.ARTNR)).ToUpper().Equals(artnrupper);
            }
        }

        /// <summary>
        /// Hämta en specifik prislistrad för artikel för en viss prislista
        /// </summary>
        public void GetPriceFromPriceListFor(string artnr, string pricelistcode)
        {
            string artnrupper = artnr.ToUpper();
            bool isfound = pricelistitems.AdkNavFind(artnr, true, true);
            while (isfound)
            {
                // Unlike GetStafflingFor, the walk stops at the first record of this list, so only
                // one row is loaded, and there is no limit on the number of records visited.
                if (pricelistitems.AsString(Enum.GetName(typeof(PRICELISTITEMS_COLUMNS), PRICELISTITEMS_COLUMNS.PRISL)).ToUpper() == pricelistcode)
                {
                    pricelistitems.LoadRowToTable(pricelistitemstable);
                    break;
                }

                if (!pricelistitems.AdkNavNext(true))
                {
                    break;
                }

                isfound = pricelistitems.AsString(Enum.GetName(typeof(PRICELISTITEMS_COLUMNS), PRICELISTITEMS_COLUMNS.ARTNR)).ToUpper().Equals(artnrupper);
            }

        }

        /// <summary>
        /// Hämta en definierad prislista
        /// </summary>
        public void GetPriceList(string pricelistcode)
        {
            // A missing code throws instead of returning, so callers must handle the exception.
            if (!pricelistshelper.AdkNavFind(pricelistcode))
            {
                throw new Exception($"Failed to locate pricelist: {pricelistcode:s} ");
            }

            // Each call appends the current header record; FlattenPriceList uses only the first
            // match per code.
            pricelistshelper.LoadRowToTable(priceliststable);
       }

        /// <summary>
        /// Hämtar tillgängliga prislistor
        /// </summary>
        public List<PriceListModel> GetAvailablePriceLists()
        {
            LogController.Instance.AddEvent($"Hämtar prislistor");
            // Opened here and disposed in finally, independent of MakeOpen, so this works before
            // MakeOpen and after Close.
            AdkHelper adkpricelist = null;
            List<PriceListModel> pricelists = new List<PriceListModel>();
            try
            {
                adkpricelist = new AdkHelper(AdkTables.ATABLE_PRICELISTS);
                adkpricelist.AdkSortOrder = AdkSortOrder.BY_PRICELIST;
                // Walks all records from the first, in price list order.
                bool isfound = adkpricelist.AdkNavFirst();
                while (isfound)
                {
                    string code = string.Empty;
                    string title = string.Empty;
                    code = adkpricelist.AsString(Enum.GetName(typeof(PRICELIST_COLUMNS), PRICELIST_COLUMNS.PRISL));
                    title = adkpricelist.AsString(Enum.GetName(typeof(PRICELIST_COLUMNS), PRICELIST_COLUMNS.NAMN));
                    pricelists.Add(new PriceListModel(code, title));
                    isfound = adkpricelist.AdkNavNext(true);
                }
            }
            catch (Exception ex)
            {
                // An error is only logged; the price lists read before it are still returned,
                // which may be an empty list.
                LogController.Instance.AddEvent($"Fel {ex.Message:s}");
            }
            finally
            {
                adkpricelist?.Dispose();
            }

            return pricelists;
        }
    }
}
