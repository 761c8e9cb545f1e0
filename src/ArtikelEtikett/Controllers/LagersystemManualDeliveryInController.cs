/*
 * Loads the rows for one delivery number through LagersystemController.GetManualDeliveryIn and
 * keeps them in a single shared instance for later lookups. GetDistinctArticles returns null until
 * GetData has returned true, and a GetData call that finds no rows keeps the previously loaded
 * table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ArtikelEtikett.Controllers
{
    public class LagersystemManualDeliveryInController
    {
        static LagersystemManualDeliveryInController instance;
        public static LagersystemManualDeliveryInController Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LagersystemManualDeliveryInController();
                }
                return instance;
            }
        }
        /// <summary>
        /// Stays null until a GetData call returns at least one row.
        /// </summary>
        DataTable workdata;
        public DataTable WorkData
        {
            get { return workdata; }
        }
        public bool GetData(string inlevnr)
        {
            DataTable dt = ArtikelEtikett.Controllers.LagersystemController.GetManualDeliveryIn(inlevnr);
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
                // Keeps the first occurrence of each artnr in row order, so X, Y, X gives [X, Y].
                if (-1 == articles.IndexOf(article))
                {
                    articles.Add(article);
                }
            }
            return articles.ToArray();
        }

    }
}
