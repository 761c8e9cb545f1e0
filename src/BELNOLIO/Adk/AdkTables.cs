namespace BELNOLIO.Adk
{
    /// <summary>
    /// The Visma Administration tables the program reads.
    /// </summary>
    public enum AdkTables
    {
        adkartikel,
        ADKTAB_ARTIKEL,
        ADKTAB_ARTSTR,
        OrderHuvud,
        OrderRaderCode,
        ADKTAB_ORHUVVIS,
        ADKTAB_ORRADVIS,
        ATABLE_KOLLIHUVUD,
        ATABLE_KOLLIRAD,
        ATABLE_PRICELISTS,
        ATABLE_PRICELISTITEMS
    }
}
