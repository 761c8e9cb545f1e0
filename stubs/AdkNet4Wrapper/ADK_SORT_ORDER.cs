// Stand-in for Visma Administration's ADK (AdkNet4Wrapper.dll): the sort orders (indexes) of the company
// database that BELNOLIO.Adk uses. Only the values the program names are here; 9 is the order head index
// that OrderController casts from an int.
namespace AdkNet4Wrapper.Api
{
    public enum ADK_SORT_ORDER
    {
        ADK_ARD_ID = 0,
        ADKSORT_ARTIKEL = 1,
        ADKSORT_ARTIKEL_ALT5 = 2,
        ADKSORT_ARTSTR = 3,
        ADKSORT_ORHUVVIS = 4,
        ADKSORT_PRISLISTA = 5,
        ADKSORT_PRISLISTRAD_ARTIKEL = 6,
        ADKSORT_PRISLISTRAD_GRUND = 7,
        ADKSORT_KOLLIHUVUD_ORDER = 8,
        ADKSORT_ORDERNR = 9
    }
}
