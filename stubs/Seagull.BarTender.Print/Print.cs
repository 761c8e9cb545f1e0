// Stand-in for BarTender's .NET SDK (Seagull.BarTender.Print) and the printer behind it. BarTender
// cannot run here, so this offers only the members ArtikelEtikett's BartenderController calls, under
// the SDK's own names. Opening a template that does not exist throws as BarTender does; printing
// appends what the printer would get (template, printer, each record of the text database) to
// BarTenderPrint.log beside the program.
using System;
using System.IO;
using System.Text;
using Seagull.BarTender.Print.Database;

namespace Seagull.BarTender.Print
{
    public enum SaveOptions
    {
        DoNotSaveChanges
    }

    public enum Result
    {
        Success,
        Failure
    }

    public class PrintEngineException : Exception
    {
        public PrintEngineException(string message) : base(message)
        {
        }
    }

    public class Engine : IDisposable
    {
        private readonly Documents documents = new Documents();

        public Documents Documents
        {
            get { return documents; }
        }

        public void Start()
        {
        }

        public void Stop()
        {
        }

        public void Dispose()
        {
        }
    }

    public class Documents
    {
        public LabelFormatDocument Open(string fileName)
        {
            if (!File.Exists(fileName))
                throw new PrintEngineException(string.Format("The format '{0}' could not be opened: the file does not exist.", fileName));

            return new LabelFormatDocument(fileName);
        }
    }

    public class PrintSetup
    {
        public string PrinterName { get; set; }

        public bool ReloadTextDatabaseFields { get; set; }
    }

    public class LabelFormatDocument
    {
        private readonly string fileName;
        private readonly PrintSetup printSetup = new PrintSetup();
        // A template here always has one text database, as the program's templates do.
        private readonly DatabaseConnections databaseConnections = new DatabaseConnections(new TextFile("Textfil"));

        internal LabelFormatDocument(string fileName)
        {
            this.fileName = fileName;
        }

        public PrintSetup PrintSetup
        {
            get { return printSetup; }
        }

        public DatabaseConnections DatabaseConnections
        {
            get { return databaseConnections; }
        }

        /// <summary>
        /// Appends one entry to the print log: a head line with template, printer and record count,
        /// then a line per record of the text database ("Record n: field=value | field=value").
        /// </summary>
        public Result Print()
        {
            TextFile textFile = (TextFile)databaseConnections[0];
            if (!File.Exists(textFile.FileName))
                return Result.Failure;

            string[] lines = File.ReadAllLines(textFile.FileName);
            string[] separator = new string[] { textFile.FieldDelimiter };
            string[] fields = null;
            int first = 0;
            if (textFile.UseFieldNamesFromFirstRecord && lines.Length > 0)
            {
                fields = lines[0].Split(separator, StringSplitOptions.None);
                first = 1;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("=== {0:yyyy-MM-dd HH:mm:ss} | Template: {1} | Printer: {2} | Records: {3}",
                DateTime.Now, fileName, printSetup.PrinterName, lines.Length - first));
            for (int i = first; i < lines.Length; i++)
            {
                string[] values = lines[i].Split(separator, StringSplitOptions.None);
                string[] pairs = new string[values.Length];
                for (int j = 0; j < values.Length; j++)
                {
                    string name = fields != null && j < fields.Length ? fields[j] : "Field" + (j + 1);
                    pairs[j] = name + "=" + values[j];
                }
                sb.AppendLine(string.Format("Record {0}: {1}", i - first + 1, string.Join(" | ", pairs)));
            }

            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BarTenderPrint.log"), sb.ToString());
            return Result.Success;
        }

        public void Close(SaveOptions saveOptions)
        {
        }
    }
}
