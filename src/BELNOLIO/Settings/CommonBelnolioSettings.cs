/*
 * Holds company paths, the company login and the SQL login, and raises PropertyChanged as most of
 * them are set so bound views refresh. Each password is kept twice, as plain text and as an
 * Encryption string, and setting either form updates the other. The plain passwords and the enum
 * mode are XmlIgnore, so XML serialization stores only the encrypted strings and the mode as a
 * nullable int. On load, the setters for those stored forms rebuild the plain values.
 */
using BELNOLIO.Adk;
using BELNOLIO.Utils;
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace BELNOLIO.Settings
{
    /// <summary>
    /// Class for handling company and user-specific Settings
    /// </summary>
    public class CommonBelnolioSettings : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string passwordplain;
        private string passwordencrypted;

        private string sqlpasswordplain;
        private string sqlpasswordencrypted;
        /// <summary>
        /// Nullable so a stored settings file can lack the value; the enum getter maps null to mode
        /// 0.
        /// </summary>
        private int? sqlauthmode;
        private string sqlusername;


        private string companypath = string.Empty;
        private string adkpath = string.Empty;
        private string commonfiles = string.Empty;
        private string programpath = string.Empty;
        private string username = string.Empty;

        public CommonBelnolioSettings()
        {
            companypath = string.Empty;
            adkpath = string.Empty;
            commonfiles = string.Empty;
            programpath = string.Empty;
        }

        /// <summary>
        /// When the field is empty, the first read builds a default under the Program Files folder
        /// and caches it without raising an event. Setting an empty string makes the next read
        /// rebuild that default. A null value is returned as null, because only the empty string
        /// triggers the default.
        /// </summary>
        public string ProgramPath
        {
            get
            {
                if (programpath == string.Empty)
                {
                    programpath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) +
                                  @"\SPCS\SPCS Administration";

                }
                return programpath;
            }
            set
            {
                programpath = value;
                FirePropertyChanged("ProgramPath");
            }
        }
        public string CompanyPath
        {
            get
            {
                return companypath;
            }
            set
            {
                companypath = value;
                FirePropertyChanged("CompanyPath");
            }
        }
        public string AdkPath
        {
            get
            {
                return adkpath;
            }
            set
            {
                adkpath = value;
                FirePropertyChanged("AdkPath");
            }
        }
        public string CommonFiles
        {
            get { return commonfiles; }
            set
            {
                commonfiles = value;
                FirePropertyChanged("CommonFiles");
            }
        }
        public string CompanyUsername
        {
            get { return username; }
            set
            {
                username = value;
                FirePropertyChanged("CompanyUsername");
            }
        }

        [XmlIgnore]
        public string CompanyPassword
        {
            get { return passwordplain; }
            set 
            {
                passwordplain = value;
                // An empty value clears the encrypted form. A null value still reaches
                // EncryptString, where UTF8 GetBytes throws ArgumentNullException.
                if(String.Empty != value)
                {
                    passwordencrypted = Encryption.EncryptString(value);
                }
                else
                {
                    passwordencrypted = String.Empty;
                }
                // Only the plain property's name is raised, even though the encrypted form changed
                // too.
                FirePropertyChanged("CompanyPassword");
            }
        }
        public string CompanyPasswordEncrypted
        {
            get { return passwordencrypted; }
            set 
            { 
                // The plain form is first set to the raw value. If decryption throws on non-Base64
                // or undecryptable text, the plain password keeps the stored text unchanged, and
                // the empty catch hides the error.
                passwordencrypted = value;
                passwordplain = value;
                try
                {
                    // Empty input skips decryption, leaving both forms empty.
                    if (value != string.Empty)
                    {
                        passwordplain = Encryption.DecryptString(value);    
                    }
                }
                catch
                {
                }
                
                // Listeners bound to CompanyPassword are not notified by this setter.
                FirePropertyChanged("CompanyPasswordEncrypted");
            }
        }

        public string CompanySQLUsername
        {
            get { return sqlusername; }
            set
            {
                sqlusername = value;
                FirePropertyChanged("CompanySQLUsername");
            }
        }

        [XmlIgnore]
        public string CompanySQLPassword
        {
            get { return sqlpasswordplain; }
            set
            {
                sqlpasswordplain = value;
                if (String.Empty != value)
                {
                    sqlpasswordencrypted = Encryption.EncryptString(value);
                }
                else
                {
                    sqlpasswordencrypted = String.Empty;
                }                
                FirePropertyChanged("CompanySQLPassword");
            }
        }

        public string CompanySQLPasswordEncrypted
        {
            get { return sqlpasswordencrypted; }
            set
            {
                // Same scheme as CompanyPasswordEncrypted: the raw value stays as the plain SQL
                // password whenever decryption fails.
                sqlpasswordencrypted = value;
                sqlpasswordplain = value;
                try
                {
                    if (value != string.Empty)
                    {
                        sqlpasswordplain = Encryption.DecryptString(value);
                    }
                }
                catch
                {
                }

                FirePropertyChanged("CompanySQLPasswordEncrypted");
            }
        }


        [XmlIgnore]
        public IntegrationSqlAuthModes CompanySQLAuthMode
        {
            // An unset (null) value reads as the enum member with value 0.
            get { return (IntegrationSqlAuthModes)(sqlauthmode ?? 0); }
            set 
            { 
                // Stores the enum's integer value, which is the form XML serialization writes
                // through CompanySQLAuthModeAsInt.
                sqlauthmode = (int) value;
                FirePropertyChanged("CompanySQLAuthMode");
            }
        }

        /// <summary>
        /// Serialized form of the auth mode. Its setter raises no event, so loading settings does
        /// not notify listeners about the mode.
        /// </summary>
        public int? CompanySQLAuthModeAsInt
        {
            get { return sqlauthmode; }
            set
            {
                sqlauthmode = value;
            }
        }

        protected void FirePropertyChanged(string propertyName)
        {
            // The event is raised only when at least one handler is attached.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
