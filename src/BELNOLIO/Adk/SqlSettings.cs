using BELNOLIO.Utils;
using System.Data.SqlClient;
using System.Xml.Serialization;

namespace BELNOLIO.Adk
{
    /// <summary>
    /// Hur man loggar in mot SQL Server
    /// </summary>
    public enum IntegrationSqlAuthModes
    {
        /// <summary>
        /// Windows-inloggning (integrerad säkerhet)
        /// </summary>
        Windows = 0,
        /// <summary>
        /// SQL Server-användare och lösenord
        /// </summary>
        SqlServer = 1
    }

    /// <summary>
    /// Settings for a connection to a SQL Server database. The password is stored encrypted,
    /// as in CommonBelnolioSettings.
    /// </summary>
    public class SqlSettings
    {
        private string passwordplain = string.Empty;
        private string passwordencrypted = string.Empty;

        public string Server { get; set; } = string.Empty;

        public string Database { get; set; } = string.Empty;

        public IntegrationSqlAuthModes AuthMode { get; set; } = IntegrationSqlAuthModes.Windows;

        public string Username { get; set; } = string.Empty;

        [XmlIgnore]
        public string Password
        {
            get { return passwordplain; }
            set
            {
                passwordplain = value;
                passwordencrypted = string.IsNullOrEmpty(value) ? string.Empty : Encryption.EncryptString(value);
            }
        }

        public string PasswordEncrypted
        {
            get { return passwordencrypted; }
            set
            {
                passwordencrypted = value;
                passwordplain = string.IsNullOrEmpty(value) ? string.Empty : Encryption.DecryptString(value);
            }
        }

        /// <summary>
        /// Creates a connection from these settings. It is not opened here.
        /// </summary>
        public SqlConnection CreateConnection()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = Server;
            builder.InitialCatalog = Database;
            if (AuthMode == IntegrationSqlAuthModes.Windows)
            {
                builder.IntegratedSecurity = true;
            }
            else
            {
                builder.UserID = Username;
                builder.Password = Password;
            }

            return new SqlConnection(builder.ConnectionString);
        }
    }
}
