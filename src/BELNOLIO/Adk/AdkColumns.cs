namespace BELNOLIO.Adk
{
    /// <summary>
    /// The fields of a package (kolli) head, in field number order: 9 is the SSCC, 11 the order number.
    /// </summary>
    public enum COLLINR_KH_COLUMNS
    {
        DOKTYP,
        KOLLINR,
        KOLLITYP,
        BENAEMN,
        VIKT,
        VOLYM,
        LANGD,
        BREDD,
        HOJD,
        SSCC,
        SKAPAD,
        KOPPL_DOK
    }

    /// <summary>
    /// The fields of a package (kolli) row.
    /// </summary>
    public enum KOLLIRAD_COLUMNS
    {
        KOLLINR,
        RADNR,
        ARTNR,
        BENAEMN,
        ANTAL,
        ENHET
    }

    /// <summary>
    /// The fields of a price list.
    /// </summary>
    public enum PRICELIST_COLUMNS
    {
        PRISL,
        NAMN,
        VALUTA,
        MODIFIEDFIELDS
    }

    /// <summary>
    /// The fields of a price list row: the base price (GRUND) or a quantity break from ANTAL.
    /// </summary>
    public enum PRICELISTITEMS_COLUMNS
    {
        PRISL,
        ARTNR,
        GRUND,
        ANTAL,
        PRIS
    }
}
