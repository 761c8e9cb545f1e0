namespace ArtikelEtikett.Models
{
    /// <summary>
    /// En prislista som tas med i artikeletiketten. CustomName blir prislistans namn i
    /// etikettfälten; är det tomt används Code.
    /// </summary>
    public class ExportedPriceListModel
    {
        public string Code { get; set; } = string.Empty;

        public string CustomName { get; set; } = string.Empty;

        public bool Exported { get; set; } = false;
    }
}
