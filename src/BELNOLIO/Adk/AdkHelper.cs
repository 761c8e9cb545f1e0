using AdkNet4Wrapper.Api;
using System;
using System.Data;
using System.Globalization;

namespace BELNOLIO.Adk
{
    /// <summary>
    /// A cursor on one table of the open company, in one sort order. A navigation call positions the
    /// cursor on a record and copies it into the record buffer that AsString, SetAsString and
    /// UpdateRecord work on.
    /// </summary>
    public class AdkHelper : IDisposable
    {
        private AdkTable table;
        private DataRow[] records = new DataRow[0];
        private int position = -1;
        private object[] record;

        public AdkHelper(AdkTables adktable)
        {
            table = new AdkTable(GetTableName(adktable));
            record = table.Data.NewRow().ItemArray;
        }

        public ADK_SORT_ORDER AdkSortOrder { get; set; }

        /// <summary>
        /// An empty table with the table's fields.
        /// </summary>
        public DataTable AsDataTable()
        {
            return AsDataTable(false);
        }

        /// <summary>
        /// An empty table with the table's fields. With rowtable, also ChildKey (the head a row was loaded
        /// for) and the label columns of a row to print.
        /// </summary>
        public DataTable AsDataTable(bool rowtable)
        {
            DataTable dt = table.Data.Clone();

            if (rowtable)
            {
                dt.Columns.Add(new DataColumn("ChildKey", typeof(string)));
                dt.Columns.Add(new DataColumn("PrintLabel", typeof(bool)) { DefaultValue = true });
                dt.Columns.Add(new DataColumn("NumLabels", typeof(int)) { DefaultValue = 1 });
                dt.Columns.Add(new DataColumn("LabelIofN", typeof(string)) { DefaultValue = string.Empty });
                dt.Columns.Add(new DataColumn("QtyPerPall", typeof(string)) { DefaultValue = string.Empty });
                dt.Columns.Add(new DataColumn("SerializedLabels", typeof(string)) { DefaultValue = string.Empty });
            }

            return dt;
        }

        public bool AdkNavFirst()
        {
            records = table.Sorted(AdkSortOrder);
            return MoveTo(0);
        }

        public bool AdkNavNext(bool forward)
        {
            return MoveTo(forward ? position + 1 : position - 1);
        }

        /// <summary>
        /// The first record whose key equals key, ignoring case.
        /// </summary>
        public bool AdkNavFind(string key)
        {
            return AdkNavFind(key, true, true);
        }

        /// <summary>
        /// With exact, the first record whose key equals key; otherwise the first record whose key is
        /// key or comes after it, where a search on the start of a key begins.
        /// </summary>
        public bool AdkNavFind(string key, bool exact, bool ignoreCase)
        {
            records = table.Sorted(AdkSortOrder);
            string field = table.KeyField(AdkSortOrder);
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

            for (int i = 0; i < records.Length; i++)
            {
                int c = string.Compare(Convert.ToString(records[i][field], CultureInfo.InvariantCulture), key, comparison);
                if (c == 0 || (!exact && c > 0))
                {
                    return MoveTo(i);
                }
            }

            return false;
        }

        public string AsString(int field)
        {
            return Convert.ToString(record[field], CultureInfo.InvariantCulture);
        }

        public string AsString(string field)
        {
            return AsString(table.Data.Columns[field].Ordinal);
        }

        public void SetAsString(int field, string value)
        {
            record[field] = Convert.ChangeType(value, table.Data.Columns[field].DataType, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes the record buffer to the current record and the table.
        /// </summary>
        public void UpdateRecord()
        {
            records[position].ItemArray = record;
            table.Save();
        }

        /// <summary>
        /// Adds the record buffer to dt, a table from AsDataTable, and returns the added row.
        /// </summary>
        public DataRow LoadRowToTable(DataTable dt)
        {
            DataRow row = dt.NewRow();
            foreach (DataColumn column in table.Data.Columns)
            {
                row[column.ColumnName] = record[column.Ordinal];
            }
            dt.Rows.Add(row);
            return row;
        }

        /// <summary>
        /// Adds the rows of the current head to rows, a table from AsDataTable(true), with ChildKey set to
        /// the head's key. As in the ADK the rows are read through the head record, so childhelper (the
        /// caller's cursor on the row table, or the head cursor itself) is not read.
        /// </summary>
        public void LoadChildRowsToTable(DataTable rows, AdkHelper childhelper)
        {
            object key = record[table.Data.Columns[table.LinkField].Ordinal];

            foreach (DataRow child in table.RowsOf(key))
            {
                DataRow row = rows.NewRow();
                foreach (DataColumn column in child.Table.Columns)
                {
                    row[column.ColumnName] = child[column];
                }
                row["ChildKey"] = Convert.ToString(key, CultureInfo.InvariantCulture);
                rows.Rows.Add(row);
            }
        }

        public void Dispose()
        {
            table = null;
            records = null;
        }

        private bool MoveTo(int index)
        {
            if (index < 0 || index >= records.Length)
            {
                return false;
            }

            position = index;
            record = records[index].ItemArray;
            return true;
        }

        private static string GetTableName(AdkTables adktable)
        {
            switch (adktable)
            {
                case AdkTables.adkartikel:
                case AdkTables.ADKTAB_ARTIKEL:
                    return "Artikel";
                case AdkTables.ADKTAB_ARTSTR:
                    return "Artikelstruktur";
                case AdkTables.OrderHuvud:
                    return "Orderhuvud";
                case AdkTables.OrderRaderCode:
                    return "Orderrad";
                case AdkTables.ADKTAB_ORHUVVIS:
                    return "Foljesedelhuvud";
                case AdkTables.ADKTAB_ORRADVIS:
                    return "Foljesedelrad";
                case AdkTables.ATABLE_KOLLIHUVUD:
                    return "Kollihuvud";
                case AdkTables.ATABLE_KOLLIRAD:
                    return "Kollirad";
                case AdkTables.ATABLE_PRICELISTS:
                    return "Prislista";
                case AdkTables.ATABLE_PRICELISTITEMS:
                    return "Prislistrad";
            }

            throw new ArgumentOutOfRangeException(nameof(adktable));
        }
    }
}
