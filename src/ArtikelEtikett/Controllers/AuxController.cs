/*
 * Reads records of one configurable ADK table into a DataTable and flattens them into string
 * dictionaries. MakeOpen must run before AddBlankRow, LoadAll or GetFlatObjectsFromDataTable,
 * because it creates the helper and the table they share. LoadAll appends rows in the configured
 * sort order, and Close disposes the helper.
 */
using AdkNet4Wrapper.Api;
using ArtikelEtikett.DataTypes;
using ArtikelEtikett.Interfaces;
using BELNOLIO.Adk;
using System.Collections.Generic;
using System.Data;

namespace ArtikelEtikett.Controllers
{
    class AuxController : IAdkDataSetHelper
    {
        private AdkHelper artikel;
        private DataTable dt;
        private readonly AdkTables adktable = AdkTables.adkartikel;
        private readonly ADK_SORT_ORDER adksortorder = ADK_SORT_ORDER.ADK_ARD_ID;
        /// <summary>
        /// The arguments replace the field defaults; nothing opens until MakeOpen.
        /// </summary>
        public AuxController(AdkTables table, ADK_SORT_ORDER sortorder)
        {
            adksortorder = sortorder;
            adktable = table;
        }

        public void Close()
        {
            artikel.Dispose();
        }

        public void MakeOpen()
        {
            // Each call opens a new helper and a fresh empty table, so rows loaded earlier are
            // dropped. The earlier helper is disposed first.
            artikel?.Dispose();
            artikel = new AdkHelper(adktable) { AdkSortOrder = adksortorder };
            dt = artikel.AsDataTable(false);
        }

        public void AddBlankRow()
        {
            dt.Rows.Add(dt.NewRow());
        }

        public void LoadAll()
        {
            // On an empty table the navigation fails and dt keeps only rows already added.
            if (!artikel.AdkNavFirst())
                return;
            artikel.LoadRowToTable(dt);
            while (artikel.AdkNavNext(true))
            {
                artikel.LoadRowToTable(dt);
            }
        }
        public List<Dict> GetFlatObjectsFromDataTable(string prefix)
        {
            List<Dict> l = new List<Dict>();
            DataRow[] rows = dt.Select();
            if (rows.Length > 0)
            {
                foreach (DataRow row in rows)
                {
                    Dict d = new Dict();
                    foreach (DataColumn column in dt.Columns)
                    {
                        // Keys are prefix plus column name, so prefix "a_" and column "Nr" give
                        // "a_Nr"; DBNull values become empty strings.
                        d.Add(prefix + column.ColumnName, row[column.ColumnName].ToString());
                    }
                    l.Add(d);
                }
            }
            // With no rows the list is empty.
            return l;
        }
    }
}
