/*
 * Produces the text file of sorted pallet order numbers for a job, and supplies that file's path
 * either from a save dialog or as a new temporary file. Serialize writes the header through
 * OrderSerializer, which overwrites the job's result file, then appends the comma-joined order
 * list.
 */
using ArtikelEtikett.Models;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ArtikelEtikett.Controllers
{
    public class OrderPalletController
    {
        #region Method
        #region
        internal static string GetOrderFile(bool savefile)
        {
            // Without a dialog the caller gets a fresh temp file path; Path.GetTempFileName
            // creates that empty file on disk, so it is made only when savefile is false.
            string filename = savefile ? string.Empty : Path.GetTempFileName();
            // With the dialog, an empty string signals that the user cancelled, so callers must
            // check for it before using the path.
            if (savefile)
            {
                using (SaveFileDialog dlg = new SaveFileDialog())
                {
                    dlg.CheckFileExists = false;
                    dlg.Title = "Spara ordermallens exempeldata ...";
                    dlg.FileName = "order.txt";
                    if (DialogResult.OK == dlg.ShowDialog())
                    {
                        filename = dlg.FileName;
                    }
                    else
                    {
                        filename = string.Empty;
                    }
                }
            }

            return filename;
        }

        internal void Serialize(OrderPalletInputModel job, OrderPalletModel[] orderlist)
        {
            // An empty order list returns early, so no result file is created or overwritten.
            if (orderlist.Count() == 0)
            {
                return;
            }

            using (OrderSerializer srl = new OrderSerializer())
            {
                srl.AddHeaders();

                // Orders are sorted by OrderNo before the join; OrderNo values 7 and 3 are written
                // as the text of order 3, a comma, then the text of order 7.
                var idlist = orderlist.OrderBy(x => x.OrderNo).Select(x => x.ToString()).ToArray();
                string item = string.Join(",", idlist);
                
                // Save must come before AppendAllText: it replaces any existing file with the
                // header, and the append then adds the list after the separator.
                srl.Save(job.ResultFileOrder);
                File.AppendAllText(job.ResultFileOrder, item);
            }
        }

        #endregion
        #endregion
    }
}
