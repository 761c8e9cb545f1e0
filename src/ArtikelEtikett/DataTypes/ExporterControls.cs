/*
 * Selects which exporter control to use, either none or the SQL exporter.
 */
namespace ArtikelEtikett.DataTypes
{
    public enum ExporterControls
    {
        None,
        SqlExporter,
    }
}
