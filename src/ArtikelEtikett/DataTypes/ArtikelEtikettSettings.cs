/*
 * Holds the label program's own settings on top of CommonBelnolioSettings, and saves or loads a
 * whole list of them as one XML document. The Category and Description attributes group and
 * caption each property when a property grid shows them. Browsable and ReadOnly decide what the
 * grid hides or locks. XmlIgnore keeps DefaultPrinter out of the saved file. The save and load
 * methods both use List<ArtikelEtikettSettings>, so a file written by one can be read back by the
 * other.
 */
using ArtikelEtikett.Models;
using BELNOLIO.Adk;
using BELNOLIO.Settings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;

namespace ArtikelEtikett.DataTypes
{
    /// <summary>
    /// Inställningarna för ArtikelEtikett. Företag, sökvägar och lösenord kommer från
    /// CommonBelnolioSettings. Sparas som en XML-lista i ArtikelEtikett.config (Globals.Save/Load).
    /// </summary>
    public class ArtikelEtikettSettings : CommonBelnolioSettings
    {
        /// <summary>
        /// Defaults to a semicolon and is used as the field separator of the label data file.
        /// </summary>
        [Category("Etiketter")]
        [Description("Fältavgränsare i datafilen till BarTender")]
        public string FileSeparator { get; set; } = ";";

        [Category("Etiketter")]
        [Description("Sökväg till BarTenders SDK (Seagull.BarTender.Print.dll)")]
        public string BartenderPath { get; set; } = string.Empty;

        /// <summary>
        /// Set by Globals.Load from UserPrinter.txt (or the system's default printer), so it is
        /// not saved with the settings.
        /// </summary>
        [XmlIgnore]
        [ReadOnly(true)]
        [Category("Etiketter")]
        [Description("Skrivaren från UserPrinter.txt, annars systemets standardskrivare")]
        public string DefaultPrinter { get; set; } = string.Empty;

        /// <summary>
        /// The value is stored exactly as typed.
        /// </summary>
        [Category("SSCC")]
        [Description("GS1 företagsprefix, bara siffror")]
        public string GS1CompanyPrefix { get; set; } = string.Empty;

        [Category("SSCC")]
        [Description("Ge kollit ett nytt SSCC om det sparade har fel längd")]
        public bool ReplaceSSCCIfIncorrectLength { get; set; } = false;

        /// <summary>
        /// FormApplication.PrintOrderLabel always applies OrderTemplates[0], so at least one
        /// template must exist. With an empty list, order printing fails inside Run, which logs the
        /// error and returns false.
        /// </summary>
        [Category("Order")]
        [Description("Ordermallar; den första används vid utskrift")]
        public List<OrderTemplateModel> OrderTemplates { get; set; } = new List<OrderTemplateModel>();

        [Category("Prislistor")]
        [Description("Prislistor som tas med i artikeletiketten")]
        public List<ExportedPriceListModel> ExportedPriceLists { get; set; } = new List<ExportedPriceListModel>();

        /// <summary>
        /// ExpandableObjectConverter lets a property grid show SqlSettings' own properties as
        /// nested rows under this one.
        /// </summary>
        [Category("Lagersystem")]
        [Description("Anslutning till lagersystemets SQL Server-databas")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public SqlSettings LagerSystemConnection { get; set; } = new SqlSettings();

        /// <summary>
        /// It is hidden from the grid but still written to the XML, because it has no XmlIgnore
        /// attribute.
        /// </summary>
        [Browsable(false)]
        public DateTime LastWebUpdateCheck { get; set; } = DateTime.MinValue;

        /// <summary>
        /// The StreamWriter creates the file or overwrites an existing one at path. The using block
        /// closes it even if serialization throws.
        /// </summary>
        public static void SerializeToXML(List<ArtikelEtikettSettings> settings, string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<ArtikelEtikettSettings>));
            using (TextWriter writer = new StreamWriter(path))
            {
                serializer.Serialize(writer, settings);
            }
        }

        /// <summary>
        /// Nothing is caught here: a missing file or XML that does not match the list type throws
        /// to the caller.
        /// </summary>
        public static List<ArtikelEtikettSettings> DeserializeFromXML(string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<ArtikelEtikettSettings>));
            using (TextReader reader = new StreamReader(path))
            {
                return (List<ArtikelEtikettSettings>)serializer.Deserialize(reader);
            }
        }
    }
}
