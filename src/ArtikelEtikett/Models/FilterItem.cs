namespace ArtikelEtikett.Models
{
    /// <summary>
    /// En artikel i en ordermalls filter
    /// </summary>
    public class FilterItem
    {
        public string Artnr { get; set; } = string.Empty;
    }
}
