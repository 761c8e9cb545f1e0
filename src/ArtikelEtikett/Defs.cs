/*
 * Holds shared constants for the label application: module identifiers and several file names for
 * settings, label templates and quantity info. The values are bare file names, not paths, so
 * callers have to combine them with a folder before use.
 */
namespace ArtikelEtikett
{
    /// <summary>
    /// Because Defs derives from the Resources class, members of that class can also be reached
    /// through Defs alongside these constants.
    /// </summary>
    class Defs : ArtikelEtikett.Properties.Resources
    {
        public const string AppID = "se.belnolio.artikeletikett";

        /// <summary>
        /// Each module identifier's string value differs from its constant name, so stored or
        /// compared data holds the values, such as "Foljesedel", and never the identifiers.
        /// </summary>
        public const string DormeRo_Module = "Kund_DormeRo";
        public const string Order_Module = "Order";
        public const string DeliveryNote_Module = "Foljesedel";
        public const string Article_Module = "Artikel";
        public const string Soltario_Module = "Kund_SyroNo";
        public const string ObteRia_SSCC_Module = "SSCC_Order";
        public const string Order_CreateKolli_Module = "Order_SkapaKolli";
        public const string DeliveryIn_Module = "Manuell_In";

       

        /// <summary>
        /// Filnamnet på inställningarna
        /// </summary>
        public static readonly string SettingsFilename = "ArtikelEtikett.config";

       
        /// <summary>
        /// Unlike the public file names around it, this one is visible only inside the assembly.
        /// </summary>
        internal static readonly string SelectedPrinter = "UserPrinter.txt";

        /// <summary>
        /// Filnamnet på mallen som styr vilken etikett som kommer att skrivas ut
        /// </summary>
        public static readonly string ArticlesLabelFilename = "ArtikelEtikett.btw";
        /// <summary>
        /// Filnamnet på mallen som styr vilken etikett som kommer att skrivas ut
        /// </summary>
        public static readonly string OrderLabelFilename = "OrderEtikett.btw";

        /// <summary>
        /// Filnamnet på mallen som styr vilken etikett som kommer att skrivas ut
        /// </summary>
        public static readonly string SSCCLabelFilename = "SSCC.btw";


        /// <summary>
        /// Anger det filnamn som ska ha informationen om hur många artiklar (som kan fördelas på flera kolli) man ska skriva ut
        /// </summary>
        public static readonly string ArticleQtyInfo = "ArticleQtyInfo.xml";


       
    }


}
