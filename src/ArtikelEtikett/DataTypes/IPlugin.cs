using System.ComponentModel;

namespace ArtikelEtikett.DataTypes
{
    // describes Exporter controls
    public interface IPlugin : INotifyPropertyChanged
    {
        /// <summary>
        /// Save Settings to file
        /// </summary>
        /// <param name="filename"></param>
        void SaveSettings(string filename);
        
        /// <summary>
        /// return our user control after settings are loaded in control
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>UserControl</returns>
        object LoadFromFile(string filename);
    }
}
