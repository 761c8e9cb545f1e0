/*
 * Loads the rows for one number through LagersystemController.GetInkFs, keeps them in a single
 * shared instance, and turns them into label data. GetData must succeed before the other methods
 * are used, since they read the stored table. GetDistinctArticles lists article numbers from it,
 * and GetFlatObjectsFromDataTable expands each printable row into one flat key-value entry per
 * requested label.
 */
using ArtikelEtikett.DataTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ArtikelEtikett.Controllers
{
    public class LagerSystemFSController
    {
        /// <summary>
        /// Created on first access by Instance and shared by every caller afterwards, so the loaded
        /// table persists between uses.
        /// </summary>
        static LagerSystemFSController instance;
        public static LagerSystemFSController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LagerSystemFSController();
                }
                return instance;
            }
        }
        /// <summary>
        /// Set only by a GetData call that returns rows, and null until then.
        /// </summary>
        DataTable workdata;
        public DataTable WorkData
        {
            get { return workdata; }
        }
        public bool GetData(string fsnr)
        {
            DataTable dt = ArtikelEtikett.Controllers.LagersystemController.GetInkFs(fsnr);
            // An empty result leaves the previously loaded table in place and reports false.
            if (dt.Rows.Count > 0)
            {
                this.workdata = dt;
                return true;

            }
            else
            {
                return false;
            }
        }
        public string[] GetDistinctArticles()
        {
            if (this.workdata == null)
            {
                return null;
            }
            List<string> articles = new List<string>();
            foreach (DataRow row in this.workdata.Rows)
            {
                var article = row["artnr"].ToString();
                // The linear lookup keeps first-seen order without duplicates, so rows with artnr
                // A, B, A yield [A, B].
                if (-1 == articles.IndexOf(article))
                {
                    articles.Add(article);
                }
            }
            return articles.ToArray();
        }

        public List<Dict> GetFlatObjectsFromDataTable()
        {
            List<Dict> ret = new List<Dict>();
            DataRow[] rows = this.workdata.Select();
            if (rows.Length > 0)
            {
                foreach (DataRow r in rows)
                {
                    try
                    {
                        // Rows whose PrintLabel is null, empty text or 0 produce no labels, and
                        // the int cast expects the column to hold an int.
                        if (r["PrintLabel"] == null)
                        {
                            continue;
                        }
                        else if (string.Empty == r["PrintLabel"].ToString())
                        {
                            continue;
                        }
                        else if ((int)r["PrintLabel"] == 0)
                        {
                            continue;
                        }
                        // NumLabels copies of the row are emitted, so NumLabels 3 gives three
                        // identical entries and 0 gives none.
                        for (int i = 0; i < Convert.ToInt32(r["NumLabels"]); i++)
                        {
                            Dict etikett = new Dict();
                            foreach (DataColumn c in this.workdata.Columns)
                            {
                                try
                                {
                                    // Each column becomes a text value under its name prefixed
                                    // with InkFs_.
                                    etikett.Add("InkFs_" + c.ColumnName, r[c.ColumnName].ToString());
                                }
                                catch (Exception ex)
                                {
                                    LogController.log.Debug("conversion error: " + c.ColumnName, ex);
                                    etikett.Add("InkFs_" + c.ColumnName, string.Empty);
                                    throw ex;
                                }
                            }
                            ret.Add(etikett);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logs the first column of the failing row and rethrows, so one bad row
                        // stops the whole conversion.
                        LogController.log.Debug("Misslyckades med articlerow" + r[0].ToString());
                        throw ex;
                    }
                }
            }
            return ret;
        }
    }
}
