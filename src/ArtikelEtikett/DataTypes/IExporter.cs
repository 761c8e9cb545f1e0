using System.ComponentModel;

namespace ArtikelEtikett.DataTypes
{
    // describes Exporter controls
    public interface IExporter : IPlugin, INotifyPropertyChanged
    {
        /// <summary>
        /// Test if the exporting will work at this point
        /// </summary>
        /// <returns>true if ok, otherwise an Exception will be thrown</returns>
        bool Test();
    }
}
