/*
 * Carries progress data for file downloads: every local target path, the file being fetched, and
 * the bytes read so far, plus a readable size text. The downloader reuses one instance for all
 * files and changes it between events, so a handler must copy any value it wants to keep.
 */
namespace BELNOLIO.WebUpdating
{
    using System;

    /// <summary>
    /// Argumentklass för information om framskridandet när uppdateraren hämtar information från webbservern.
    /// </summary>
    public class DownloadProgressInfoArgs : EventArgs
    {
        /// <summary>
        /// Antalet filer som hämtas totalt
        /// </summary>
        public int FileCount { get; set; }

        /// <summary>
        /// Namnen på de totala filer som finns
        /// </summary>
        public string[] Files { get; set; }

        /// <summary>
        /// Filnamnet på filen som hämtas nu
        /// </summary>
        public String CurrentFile { get; set; }

        /// <summary>
        /// Antalet bytes som laddats hittills
        /// </summary>
        public long BytesDownloaded { get; set; }

        /// <summary>
        /// Ett mer läsvänligt värde för BytesDownloaded
        /// </summary>
        public string NiceBytesDownloaded
        {
            get
            {
                // Each unit step divides by 1024, but the unit changes at 1000. For example, 5,120
                // bytes gives "5.00 kB", and 1,024,000 bytes is exactly 1000 kB, which fails the
                // test and shows as "0.98 MB". GB is the largest unit, and the decimal separator
                // follows the current culture.
                double byteinkb = Convert.ToDouble(BytesDownloaded) / 1024;
                if (byteinkb < 1000)
                {
                    return String.Format("{0:F2} kB", byteinkb);
                }
                else
                {
                    double byteinmb = byteinkb / 1024;

                    if (byteinmb < 1000)
                    {
                        return String.Format("{0:F2} MB", byteinmb);
                    }
                    else
                    {
                        double byteingb = byteinmb / 1024;

                        return String.Format("{0:F2} GB", byteingb);
                    }
                }
            }
        }
    }
}
