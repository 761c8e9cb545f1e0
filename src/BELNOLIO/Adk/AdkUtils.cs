using AdkNet4Wrapper.Api;

namespace BELNOLIO.Adk
{
    /// <summary>
    /// The connection to a Visma Administration company through the ADK. One company is open at a time;
    /// AdkHelper reads the open one.
    /// </summary>
    public class AdkUtils
    {
        public AdkUtils()
        {
        }

        /// <summary>
        /// The SQL settings are for Visma's SQL database, which the ADK connection does not use.
        /// </summary>
        public AdkUtils(SqlSettings sqlSettings)
        {
        }

        /// <summary>
        /// Visma's common files folder (Gemensamma filer), as the installed ADK gives it.
        /// </summary>
        public static string GetCommonFiles()
        {
            return AdkCompany.CommonFiles;
        }

        /// <summary>
        /// Opens the company. A missing company folder throws.
        /// </summary>
        public void ConnectAdk(string commonFilesDir, string companyPath, string user, string password)
        {
            AdkCompany.Open(companyPath);
        }

        public void DisconnectAdk()
        {
            AdkCompany.Close();
        }

        public void Dispose()
        {
            DisconnectAdk();
        }
    }
}
