// Stand-in for Visma Administration's ADK (AdkNet4Wrapper.dll): opening and closing a company. A company
// is a folder holding one file per table (see AdkTable).
using System;
using System.IO;

namespace AdkNet4Wrapper.Api
{
    public static class AdkCompany
    {
        /// <summary>
        /// The open company's folder, null when no company is open.
        /// </summary>
        public static string CompanyPath { get; private set; }

        /// <summary>
        /// Visma's common files (Gemensamma filer): here the folder AdkNet4Wrapper.dll lies in.
        /// </summary>
        public static string CommonFiles
        {
            get { return Path.GetDirectoryName(typeof(AdkCompany).Assembly.Location); }
        }

        public static void Open(string companyPath)
        {
            if (!Directory.Exists(companyPath))
            {
                throw new Exception(string.Format("Företaget kunde inte öppnas: {0}", companyPath));
            }

            CompanyPath = companyPath;
        }

        public static void Close()
        {
            CompanyPath = null;
        }
    }
}
