using AdkNet4Wrapper.Api;

namespace BELNOLIO.Adk
{
    /// <summary>
    /// Named sort orders of the price list tables.
    /// </summary>
    public static class AdkSortOrder
    {
        public const ADK_SORT_ORDER BY_PRICELIST = ADK_SORT_ORDER.ADKSORT_PRISLISTA;
        public const ADK_SORT_ORDER BY_ARTICLE_PRICELIST = ADK_SORT_ORDER.ADKSORT_PRISLISTRAD_ARTIKEL;
        public const ADK_SORT_ORDER BY_GRUND = ADK_SORT_ORDER.ADKSORT_PRISLISTRAD_GRUND;
    }
}
