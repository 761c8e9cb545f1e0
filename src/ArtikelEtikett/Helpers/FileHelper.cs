using System.Drawing.Printing;
using System.IO;

namespace ArtikelEtikett.Helpers
{
    public static class FileHelper
    {
        /// <summary>
        /// The printer named on the first line of UserPrinter.txt in the user's local app data
        /// folder; without that file (or with an empty line) the system's default printer.
        /// </summary>
        public static string GetDefaultPrinterFromUserFile()
        {
            string filename = Globals.Instance.GetLocalAppDataDir() + Defs.SelectedPrinter;
            if (File.Exists(filename))
            {
                string[] lines = File.ReadAllLines(filename);
                if (lines.Length > 0 && lines[0].Trim() != string.Empty)
                {
                    return lines[0].Trim();
                }
            }

            return new PrinterSettings().PrinterName;
        }
    }
}
