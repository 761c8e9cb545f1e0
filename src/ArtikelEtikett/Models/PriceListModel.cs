namespace ArtikelEtikett.Models
{
    /// <summary>
    /// En prislista i Visma (kod och namn)
    /// </summary>
    public class PriceListModel
    {
        public PriceListModel(string code, string title)
        {
            Code = code;
            Title = title;
        }

        public string Code { get; set; }

        public string Title { get; set; }
    }
}
