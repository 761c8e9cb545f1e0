/*
 * Holds shared error message text, here for an export with no query.
 */
namespace ArtikelEtikett
{
    public class Errors
    {
        public static readonly string SQLExportNoQueryDefined = "Ingen fråga är definierad ";
    }
}
