/*
 * Holds process-wide state for the label program: a lazily created singleton that owns the
 * settings, a lazily created licence object, and one static company-database connection. Load
 * reads the settings XML from the common application data folder. If that read fails, it falls
 * back to a new settings object. It then adds a default order template when none exist and
 * refreshes the default printer. Save writes the same file back. CheckAndConnectAdk reads
 * credentials through Instance.Settings, so Load must run before it; until then Settings is null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using log4net;
using ArtikelEtikett.Helpers;
using BELNOLIO.License;
using BELNOLIO.Adk;

namespace ArtikelEtikett {
	internal class Globals {

		public enum DefaultLabelFiles
		{
			Articles = 0,
			Order,
			SSCC
		}

		/// <summary>
		/// Created on first access to Instance and kept for the rest of the process.
		/// </summary>
		private static Globals instance = null;

		private static ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		private static BELNOLIOLicence lizard = null;
		/// <summary>
		/// Stays null until Load runs. The Settings property returns it unchanged.
		/// </summary>
		private ArtikelEtikett.DataTypes.ArtikelEtikettSettings settings = null;

		private static AdkUtils adkdatabase = null;

		public static Globals Instance
		{
			get {
				if (instance == null) {
					instance = new Globals();
				}

				return instance;
			}
		}


		public string GetCommonDataFile(string filename)
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\DraraLix\ArtikelEtikett\" + filename;
		}

        /// <summary>
        /// Uses the default folder only when the DataPath setting is empty. Unlike
        /// GetCommonDataFile, this result has no trailing backslash, and GetCommonDataFile always
        /// uses the default folder and ignores DataPath.
        /// </summary>
        public string GetCommonDataDir()
        {
            if(Properties.Settings.Default.DataPath == string.Empty)
            {
				return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\DraraLix\ArtikelEtikett";
			}
            else
            {
				return Properties.Settings.Default.DataPath;
			}
        }

        public string GetLocalAppDataDir()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\DraraLix\ArtikelEtikett\";
        }

        private static string GetLabelFolder()
        {
			return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\DraraLix\ArtikelEtikett\Etiketter";
		}

		private static string GetLicenceFolder()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\DraraLix\ArtikelEtikett";
		}

		public static BELNOLIOLicence Lizard
		{
			get {
				// Built once from license.xml in the licence folder. The app name, users and
				// version fields are set only on this first creation.
				if (lizard == null) {
					lizard = new BELNOLIOLicence(Path.Combine(GetLicenceFolder(), "license.xml"));
					lizard.App.appname = "ArtikelEtikett";
					lizard.App.users = "1";
					lizard.App.version = "1.0";
				}

				return lizard;
			}
		}

		public string GetSSCCIDSqliteFile()
		{
			return GetCommonDataFile("ArtikelEtikett.db");
		}

		public string GetOrderInfoOnRowsFile()
		{
			return GetCommonDataFile("OrderInfoOnRows.txt");
		}

        public string GetSaddleArticleGroupsFileName()
        {
			return GetCommonDataFile("SaddleArticleGroups.txt");
		}

		/// <summary>
		/// For Order this yields the label folder, a backslash, then Defs.OrderLabelFilename. An
		/// integer cast to this enum outside 0 to 2 reaches the default branch and throws.
		/// </summary>
		public static string GetDefaultLabelFile(DefaultLabelFiles label)
		{
			string filename = string.Empty;

			switch (label) {
				case DefaultLabelFiles.Articles:
					filename = GetLabelFolder() + @"\" + Defs.ArticlesLabelFilename;
					break;
				case DefaultLabelFiles.Order:
					filename = GetLabelFolder() + @"\" + Defs.OrderLabelFilename;
					break;
				case DefaultLabelFiles.SSCC:
					filename = GetLabelFolder() + @"\" + Defs.SSCCLabelFilename;
					break;
				default:
					throw new Exception("Ogiltigt filnamn");
			}

			return filename;
		}

		public void Save()
		{
			string filename = GetCommonDataFile(ArtikelEtikett.Defs.SettingsFilename);
			string dirpath = Path.GetDirectoryName(filename);

            // A failed directory creation is ignored, so serialization is still attempted and will
            // surface its own error.
            if (!Directory.Exists(dirpath)) {
				// on first install no need to crash app
				try {
					Directory.CreateDirectory(dirpath);
				} catch { }
			}
			// The file always holds a list, and Load reads only its first element.
			DataTypes.ArtikelEtikettSettings.SerializeToXML(new List<DataTypes.ArtikelEtikettSettings> { Settings }, filename);
		}

		public void Load()
		{
			string filename = GetCommonDataFile(Defs.SettingsFilename);
			// Cleared first so that a failed read yields fresh defaults rather than the previously
			// loaded settings. An empty list makes the index on the next lines throw, which is
			// logged and handled the same way.
			settings = null;
			try {
				List<DataTypes.ArtikelEtikettSettings> settingslist = DataTypes.ArtikelEtikettSettings.DeserializeFromXML(filename);
				settings = settingslist[0];
			} catch (Exception ex) {
				Controllers.LogController.Instance.AddEvent("Inläsningsfel: " + ex.Message);
			}

			// first time using the program?
			if (settings == null) {
				settings = new DataTypes.ArtikelEtikettSettings();
			}

			// first time using sscc ?
			if (settings.OrderTemplates.Count == 0 && settings.OrderTemplates.Count == 0) {
				Models.OrderTemplateModel defaultModel = Models.OrderTemplateModel.CreateDefaultModel();
				settings.OrderTemplates.Add(defaultModel);
			}

			//Check for default printer
			settings.DefaultPrinter = FileHelper.GetDefaultPrinterFromUserFile();
		}

		public DataTypes.ArtikelEtikettSettings Settings
		{
			get { return settings; }
		}

		public static AdkUtils AdkDataBase { get => adkdatabase; set => adkdatabase = value; }

		/// <summary>
		/// The package head index: the heads of an order, searched by the order number (field 11).
		/// </summary>
		public static readonly AdkNet4Wrapper.Api.ADK_SORT_ORDER KollihuvudIndexSpec = AdkNet4Wrapper.Api.ADK_SORT_ORDER.ADKSORT_KOLLIHUVUD_ORDER;

		/// <summary>
		/// function for reinitiate adk connection
		/// </summary>
		public static void CheckAndConnectAdk(string companypath)
		{
			try {
				// An existing connection is reused as is. Only a null connection triggers the path
				// checks and a new connect.
				if (AdkDataBase == null) {
					string commonsDir = AdkUtils.GetCommonFiles();

					if (!Directory.Exists(companypath)) throw new Exception(string.Format("Sökvägen till företaget saknas: {0}", companypath));
					if (!Directory.Exists(commonsDir)) throw new Exception(string.Format("Sökvägen till gemensamma filer saknas: {0}", commonsDir));

					AdkDataBase = new AdkUtils();
					// Throws inside the try if Load has not run, because Settings is still null at
					// that point.
					AdkDataBase.ConnectAdk(commonsDir, companypath, Instance.Settings.CompanyUsername, Instance.Settings.CompanyPassword);			
				}
			} catch (Exception ex) {
				// Resetting to null means the next call tries a full reconnect rather than reusing
				// a half-opened connection, which is released first.
				AdkDataBase?.Dispose();
				AdkDataBase = null;
				throw ex;
			}
		}

		public static void CloseVismaConnection()
		{
			try {
				// Does nothing when no connection exists, so repeated calls are harmless, and the
				// field is cleared for the next CheckAndConnectAdk.
				if (AdkDataBase != null) {
					AdkDataBase.Dispose();
					AdkDataBase = null;
				}
			} catch (Exception ex) {
				logger.Error("Failed to close Visma connection", ex);
			}
		}
	}

	/// <summary>
	/// The explicit numbers keep each member's value fixed even if members are reordered.
	/// </summary>
	public enum WareCodeType
	{
		Article = 0,
		BlockAndArticle = 1,
		BlockAndBlock = 2,
        SSCC = 3, 
        BlockAndArticleNonVisma = 4
    }
}
