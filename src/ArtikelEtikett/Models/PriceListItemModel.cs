namespace ArtikelEtikett.Models
{
    /// <summary>
    /// Ett pris i en prislista. ArticleController.LoadPricesFor only creates an empty list of these.
    /// </summary>
    public class PriceListItemModel
    {
    }
}
