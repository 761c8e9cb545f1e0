// Stand-in for Visma Administration's ADK (AdkNet4Wrapper.dll): one table of the open company. A table is
// the file <company folder>/<table>.tsv: the first line names the fields with their types
// (ARTNR:string, RADNR:int, ANTAL1:double, GRUND:bool, DATUM2:date), then one tab-separated line a
// record. Empty non-text values are empty (DBNull); dates are yyyy-MM-dd; numbers use a decimal point.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;

namespace AdkNet4Wrapper.Api
{
    public class AdkTable
    {
        private static readonly Dictionary<string, Type> Types = new Dictionary<string, Type>
        {
            { "string", typeof(string) }, { "int", typeof(int) }, { "double", typeof(double) },
            { "bool", typeof(bool) }, { "date", typeof(DateTime) }
        };

        // The key fields of each sort order; records with equal keys keep their order in the file.
        private static readonly Dictionary<ADK_SORT_ORDER, string[]> Indexes = new Dictionary<ADK_SORT_ORDER, string[]>
        {
            { ADK_SORT_ORDER.ADKSORT_ARTIKEL, new[] { "ARTNR" } },
            { ADK_SORT_ORDER.ADKSORT_ARTIKEL_ALT5, new[] { "ARTGRUPP", "ARTNR" } },
            { ADK_SORT_ORDER.ADKSORT_ARTSTR, new[] { "ARTNR", "RADNR" } },
            { ADK_SORT_ORDER.ADKSORT_ORHUVVIS, new[] { "DOKNR" } },
            { ADK_SORT_ORDER.ADKSORT_ORDERNR, new[] { "DOKNR" } },
            { ADK_SORT_ORDER.ADKSORT_PRISLISTA, new[] { "PRISL" } },
            { ADK_SORT_ORDER.ADKSORT_PRISLISTRAD_ARTIKEL, new[] { "ARTNR", "PRISL", "ANTAL" } },
            { ADK_SORT_ORDER.ADKSORT_PRISLISTRAD_GRUND, new[] { "ARTNR", "GRUND", "PRISL", "ANTAL" } },
            { ADK_SORT_ORDER.ADKSORT_KOLLIHUVUD_ORDER, new[] { "KOPPL_DOK", "KOLLINR" } }
        };

        // Head tables: their row table and the field that ties a row to its head.
        private static readonly Dictionary<string, string[]> RowTables = new Dictionary<string, string[]>
        {
            { "Orderhuvud", new[] { "Orderrad", "DOKNR" } },
            { "Foljesedelhuvud", new[] { "Foljesedelrad", "DOKNR" } },
            { "Kollihuvud", new[] { "Kollirad", "KOLLINR" } }
        };

        private readonly string file;

        public DataTable Data { get; }

        /// <summary>
        /// Reads the table from the open company.
        /// </summary>
        public AdkTable(string name)
        {
            if (AdkCompany.CompanyPath == null)
            {
                throw new Exception("Inget företag är öppnat");
            }

            file = Path.Combine(AdkCompany.CompanyPath, name + ".tsv");
            Data = new DataTable(name);

            string[] lines = File.ReadAllLines(file);
            foreach (string field in lines[0].Split('\t'))
            {
                string[] nametype = field.Split(':');
                Data.Columns.Add(nametype[0], Types[nametype[1]]);
            }

            foreach (string line in lines.Skip(1).Where(l => l != string.Empty))
            {
                string[] values = line.Split('\t');
                DataRow row = Data.NewRow();
                for (int i = 0; i < Data.Columns.Count; i++)
                {
                    row[i] = Parse(i < values.Length ? values[i] : string.Empty, Data.Columns[i].DataType);
                }
                Data.Rows.Add(row);
            }
        }

        /// <summary>
        /// The first key field of the sort order, the one a search compares with.
        /// </summary>
        public string KeyField(ADK_SORT_ORDER order)
        {
            return Keys(order)[0];
        }

        /// <summary>
        /// The records in the sort order's key order.
        /// </summary>
        public DataRow[] Sorted(ADK_SORT_ORDER order)
        {
            return Sort(Data.Rows.Cast<DataRow>(), Keys(order));
        }

        /// <summary>
        /// The field of a head record that its rows carry, null for a table without rows.
        /// </summary>
        public string LinkField
        {
            get { return RowTables.ContainsKey(Data.TableName) ? RowTables[Data.TableName][1] : null; }
        }

        /// <summary>
        /// The rows of the head whose LinkField holds key, in row number order.
        /// </summary>
        public DataRow[] RowsOf(object key)
        {
            AdkTable rows = new AdkTable(RowTables[Data.TableName][0]);
            return Sort(rows.Data.Rows.Cast<DataRow>().Where(r => r[LinkField].Equals(key)), new[] { "RADNR" });
        }

        /// <summary>
        /// Writes the table back to its file.
        /// </summary>
        public void Save()
        {
            var lines = new List<string>();
            lines.Add(string.Join("\t", Data.Columns.Cast<DataColumn>().Select(c => c.ColumnName + ":" + Types.First(t => t.Value == c.DataType).Key)));
            foreach (DataRow row in Data.Rows)
            {
                lines.Add(string.Join("\t", row.ItemArray.Select(Format)));
            }
            File.WriteAllLines(file, lines);
        }

        private static string[] Keys(ADK_SORT_ORDER order)
        {
            if (!Indexes.ContainsKey(order))
            {
                throw new Exception(string.Format("Sorteringsordningen {0} finns inte", order));
            }
            return Indexes[order];
        }

        private static DataRow[] Sort(IEnumerable<DataRow> rows, string[] keys)
        {
            IOrderedEnumerable<DataRow> sorted = rows.OrderBy(r => r[keys[0]], FieldComparer.Instance);
            foreach (string key in keys.Skip(1))
            {
                sorted = sorted.ThenBy(r => r[key], FieldComparer.Instance);
            }
            return sorted.ToArray();
        }

        private static object Parse(string value, Type type)
        {
            if (type == typeof(string))
            {
                return value;
            }
            if (value == string.Empty)
            {
                return DBNull.Value;
            }
            if (type == typeof(DateTime))
            {
                return DateTime.ParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static string Format(object value)
        {
            if (value is DateTime)
            {
                return ((DateTime)value).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Text compares without regard to case, other values by their own order.
        /// </summary>
        private class FieldComparer : IComparer<object>
        {
            public static readonly FieldComparer Instance = new FieldComparer();

            public int Compare(object x, object y)
            {
                if (x is string && y is string)
                {
                    return StringComparer.OrdinalIgnoreCase.Compare((string)x, (string)y);
                }
                return Comparer<object>.Default.Compare(x, y);
            }
        }
    }
}
