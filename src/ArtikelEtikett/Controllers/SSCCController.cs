/*
 * Collects the kollihuvud header records linked to one order and their child rows into in-memory
 * tables, gives each header an SSCC when it has none or one of the wrong length, and turns the
 * result into one Dict per child row for label printing. The expected call order is MakeOpen,
 * GetObject, CreateWorkDataSet, then CreateHeader or GetFlatObjects, and finally Close. New SSCC
 * serials come from SSCCHelper, opened on the file from GetSSCCIDSqliteFile, inside one
 * transaction per header. GetObject also loads every referenced article into ArticleController's
 * cache.
 */
using ArtikelEtikett.Controllers;
using ArtikelEtikett.DataTypes;
using ArtikelEtikett.Helpers;
using ArtikelEtikett.Interfaces;
using ArtikelEtikett.Models;
using BELNOLIO.Adk;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;

namespace ArtikelEtikett.Controllers
{
    public class SSCCController : IAdkDataSetHelper
    {
        private static SSCCController instance;
        /// <summary>
        /// Cursor over header records; kept open from MakeOpen to Close because GetObject navigates
        /// and updates records through it.
        /// </summary>
        private AdkHelper kollihuvudhelper;
        /// <summary>
        /// Only used in MakeOpen to build the row table, then disposed and set to null.
        /// </summary>
        private AdkHelper kolliradhelper;
        private DataTable kollihuvudtable;
        /// <summary>
        /// Child rows of every header GetObject loads, plus the ParentKey and orderheadrowkey
        /// columns MakeOpen adds.
        /// </summary>
        private DataTable kollirader;
        /// <summary>
        /// Set by CreateWorkDataSet to the same table object as kollirader.
        /// </summary>
        private DataTable workdata;
        private SSCCHelper helper;


        public SSCCController()
        {
            helper = new SSCCHelper();
        }

        public DataTable WorkDataSet => workdata;

        public static SSCCController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SSCCController();
                }

                return instance;
            }
        }

        public void MakeOpen()
        {
            try
            {
                kollihuvudhelper = new AdkHelper(AdkTables.ATABLE_KOLLIHUVUD);
                kollihuvudhelper.AdkSortOrder = Globals.KollihuvudIndexSpec;
                // GetObject adds each matched header to this table through LoadRowToTable.
                kollihuvudtable = kollihuvudhelper.AsDataTable();

                kolliradhelper = new AdkHelper(AdkTables.ATABLE_KOLLIRAD);
                kolliradhelper.AdkSortOrder = Globals.KollihuvudIndexSpec;
                // The helper is disposed right after building this table; child rows are later
                // loaded through kollihuvudhelper.LoadChildRowsToTable.
                kollirader = kolliradhelper.AsDataTable(true);
                kolliradhelper.Dispose();
                kolliradhelper = null;
                // Key columns filled in GetObject; they start as DBNull, which is how GetObject
                // tells rows it has not keyed yet.
                kollirader.Columns.Add(new DataColumn("ParentKey"));
                kollirader.Columns.Add(new DataColumn("orderheadrowkey"));
            }
            catch (Exception e)
            {
                // Only the message is kept, prefixed with the method name; the original exception
                // is not attached.
                throw new Exception("SSCCController.MakeOpen:" + e.Message);
            }
        }


        public void Close()
        {
            Dispose();
        }


        private void Dispose()
        {
            // The null checks let Close run more than once, or before MakeOpen; kolliradhelper is
            // already null after MakeOpen.
            if (kollihuvudhelper != null)
            {
                kollihuvudhelper.Dispose();
                kollihuvudhelper = null;
            }

            if (kolliradhelper != null)
            {
                kolliradhelper.Dispose();
                kolliradhelper = null;
            }
        }


        public void GetObject(string ordernr)
        {
            LogController.Instance.AddEvent($"Söker efter order/kolli {ordernr:s}");
            try
            {
                bool isfound = true;
                int indexid = 1;
                // long.Parse throws on a prefix that is not a number; the outer catch logs that
                // and nothing is loaded.
                long companyPrefix = long.Parse(Globals.Instance.Settings.GS1CompanyPrefix);
                // Serial 1 serves only to learn the length of a string from
                // GetWithoutAIWithControl.
                SSCCModel sSCCModel = new SSCCModel(companyPrefix, 1);
                string withoutAIWithControl = sSCCModel.GetWithoutAIWithControl();
                // When ReplaceSSCCIfIncorrectLength is set and that length is 18, a stored SSCC of
                // 17 characters is replaced; when it is off, the length is 0 and only empty SSCCs
                // are replaced.
                int correctSSCC_length = Globals.Instance.Settings.ReplaceSSCCIfIncorrectLength ? withoutAIWithControl.Length : 0; //Beskärning av SSCC
                               
                {
                    try
                    {
                        // The id store is opened on each call and closed in the finally below,
                        // also when an error occurs.
                        helper.Path = Globals.Instance.GetSSCCIDSqliteFile();
                        helper.Open();

                        // indexid stays 1; it is the DOKTYP value written to the header cursor
                        // before the search on ordernr.
                        kollihuvudhelper.SetAsString((int)COLLINR_KH_COLUMNS.DOKTYP, indexid.ToString());
                        isfound = kollihuvudhelper.AdkNavFind(ordernr);
                        // Walks consecutive records while KOPPL_DOK equals ordernr. The first
                        // record that differs ends the loop through the break below.
                        while (isfound)
                        {
                            if (ordernr.Equals(kollihuvudhelper.AsString((int)COLLINR_KH_COLUMNS.KOPPL_DOK)) && isfound)
                            {
                                string myssccid = kollihuvudhelper.AsString((int)COLLINR_KH_COLUMNS.SSCC);
                                if (string.IsNullOrEmpty(myssccid) || (correctSSCC_length > 0 && myssccid.Length != correctSSCC_length))
                                {
                                    LogController.Instance.AddEvent($"Skriver kolli identiteter.");
                                    try
                                    {
                                        // Taking the next serial, writing it to the header and
                                        // committing happen in one transaction; any failure rolls
                                        // back the helper transaction and rethrows with the
                                        // message only, which the catch below logs and rethrows.
                                        helper.StartTransaction();
                                        long nextssccid = helper.GetNextSSCCId();
                                        SSCCModel sscc = new SSCCModel(companyPrefix, nextssccid);
                                        string ssccid = sscc.GetWithoutAIWithControl();
                                        kollihuvudhelper.SetAsString((int)COLLINR_KH_COLUMNS.SSCC, ssccid);
                                        kollihuvudhelper.UpdateRecord();
                                        helper.CommitTransaction();
                                    }
                                    catch (Exception ex)
                                    {
                                        helper.RollBack();
                                        throw new Exception(ex.Message);
                                    }
                                }
                                // LoadRowToTable returns the header row just added, which supplies
                                // KOPPL_DOK for the keys below.
                                var headrow = kollihuvudhelper.LoadRowToTable(kollihuvudtable);
                                kollihuvudhelper.LoadChildRowsToTable(kollirader, kollihuvudhelper);

                                // Visits all rows in kollirader, but only rows still DBNull in
                                // orderheadrowkey get keys, so rows keyed for an earlier header
                                // keep theirs. Example: KOPPL_DOK "1234" and RADNR "2" give
                                // ParentKey "1234" and orderheadrowkey "1234:2".
                                foreach (DataRow row in kollirader.Rows)
                                {
                                    string koppldok = Convert.ToString(headrow[Enum.GetName(typeof(COLLINR_KH_COLUMNS), COLLINR_KH_COLUMNS.KOPPL_DOK)]);
                                    string radnr = Convert.ToString(row[Enum.GetName(typeof(KOLLIRAD_COLUMNS), KOLLIRAD_COLUMNS.RADNR)]);
                                    if (row["orderheadrowkey"] == DBNull.Value)
                                    {
                                        row["parentkey"] = koppldok ?? "";
                                        row["orderheadrowkey"] = $"{koppldok}:{radnr}";
                                    }
                                }

                                // Moves to the next header; the check above then decides whether
                                // it still belongs to ordernr.
                                isfound = kollihuvudhelper.AdkNavNext(true);
                                continue;
                            }

                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        LogController.log.Debug($"Misslyckades att skriva kolli nr: ", ex);
                        throw ex;
                    }
                    finally { helper.Close(); }
                }
                // Errors above reach the outer catch, so an empty header table here means no
                // match.
                if (kollihuvudtable.Rows.Count == 0)
                {
                    throw new Exception("Ingen träff för rader");
                }

                // Rows whose Artnr is null do not satisfy this comparison and are skipped, as are
                // empty ones.
                DataRow[] filtered = kollirader.Select("Artnr <> ''");
                if (filtered != null)
                {
                    foreach (DataRow row in filtered)
                    {
                        string artnr = (string)row["Artnr"];
                        // Articles already in the cache are not fetched again.
                        if (ArticleController.Instance.GetArticleFromCache(artnr) == null)
                        {
                            ArticleController.Instance.GetObject(artnr);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // All errors, including no match, end here: they are logged and not rethrown, so
                // callers learn of a failure only through the log and the tables' contents.
                LogController.Instance.AddEvent($"Fel {ex.Message:s}");
            }
        }


        public void CreateWorkDataSet()
        {
            // Shares the table reference, so later changes to kollirader are visible through
            // workdata and WorkDataSet.
            workdata = kollirader;
        }


        /// <summary>
        /// Requires CreateWorkDataSet to have run, since workdata is read here. Every value is left
        /// empty, under the names GetFlatObjects gives.
        /// </summary>
        public void CreateHeader(ref Dict header)
        {
            foreach (DataColumn column in kollihuvudtable.Columns)
            {
                header.Add("KolliHuvud_" + column.ColumnName, string.Empty);
            }

            foreach (DataColumn column in workdata.Columns)
            {
                bool bare = column.ColumnName == "NumLabels" || column.ColumnName == "LabelIofN" || column.ColumnName == "SerializedLabels";
                header.Add((bare ? string.Empty : "KolliRader_") + column.ColumnName, string.Empty);
            }
        }


        public List<Dict> GetFlatObjects(string ordernr, string filter)
        {
            List<Dict> list = new List<Dict>();
            DataRow[] headrows = null;
            try
            {
                // An empty filter selects every header in the table regardless of ordernr;
                // otherwise both kollinr = ordernr and the filter, written in DataTable expression
                // syntax, must hold.
                if (filter == string.Empty)
                {
                    headrows = kollihuvudtable.Select();
                }
                else
                {
                    string expression = string.Format("kollinr='{0:s}' and {1:s}", ordernr, filter);
                    headrows = kollihuvudtable.Select(expression);
                }
            }
            catch (Exception ex)
            {
                // Errors in the expression, such as an unknown column name, are rewrapped with the
                // message only.
                throw new Exception("Failed to apply filter: " + ex.Message);
            }

            if (headrows.Length != 0)
            {
                for (int i = 0; i < headrows.Length; i++)
                {
                    DataRow headrow = headrows[i];
                    // Child rows belong to a header when their ChildKey equals its KOLLINR; a
                    // header without child rows yields no Dict.
                    DataRow[] rows = workdata.Select(string.Format("ChildKey='{0:s}'", headrow["KOLLINR"]));
                    if (rows.Length != 0)
                    {
                        foreach (DataRow row in rows)
                        {
                            // One Dict per child row, repeating all header values: a header with
                            // three rows gives three Dicts with the same KolliHuvud_ entries.
                            // DBNull values become empty strings through ToString.
                            Dict dict = new Dict();
                            foreach (DataColumn column in kollihuvudtable.Columns)
                            {
                                dict.Add("KolliHuvud_" + column.ColumnName, headrow[column.ColumnName].ToString());
                            }

                            foreach (DataColumn column in workdata.Columns)
                            {
                                // The three label counter columns keep their bare names and every
                                // other row column gets the KolliRader_ prefix, matching
                                // CreateHeader.
                                if (column.ColumnName == "NumLabels")
                                {
                                    dict.Add(column.ColumnName, row[column.ColumnName].ToString());
                                }
                                else if (column.ColumnName == "LabelIofN")
                                {
                                    dict.Add(column.ColumnName, row[column.ColumnName].ToString());
                                }
                                else if (column.ColumnName == "SerializedLabels")
                                {
                                    dict.Add(column.ColumnName, row[column.ColumnName].ToString());
                                }
                                else
                                {
                                    dict.Add("KolliRader_" + column.ColumnName, row[column.ColumnName].ToString());
                                }
                            }

                            list.Add(dict);
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Reads the SSCC of the header whose KOLLINR equals kollinr. It throws when no header matches.
        /// </summary>
        internal string GETSSCCFor(int kollinr)
        {
            // The SSCC is read by the ordinal position of COLLINR_KH_COLUMNS.SSCC, so the table's
            // column order must match that enum; when several headers match, the first is used.
            return (string)kollihuvudtable.Select($"KOLLINR = '{kollinr}'")[0][(int)COLLINR_KH_COLUMNS.SSCC];
        }
    }
}
