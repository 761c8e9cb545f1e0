/*
 * Collects a header line in a StringBuilder and writes it to a file with Save, replacing any
 * existing content. Dispose drops the buffer, so AddHeaders and Save only work before disposal.
 */
using ArtikelEtikett.Models;
using System;
using System.Linq;
using System.Text;
using System.IO;

namespace ArtikelEtikett.Controllers
{
    public class OrderSerializer : IDisposable
    {
        #region Member
        private StringBuilder sb;
        #endregion

        #region Method
        #region public
        public OrderSerializer()
        {
            sb = new StringBuilder();
        }

        public void AddHeaders()
        {
            sb.Append("OrderNumbers");
            // The separator comes from the global settings and sits between the header word and
            // the order list that is appended later.
            sb.Append(Globals.Instance.Settings.FileSeparator);
        }

        public void Dispose()
        {
            sb = null;
        }

        internal void Save(string path)
        {
            File.WriteAllText(path, sb.ToString());
        }
        #endregion
        #endregion
    }
}
