// Stand-in for BELNOLIO.License: the maker's licence library (BELNOLIOLicence) and the licence
// server it registers against. Neither can be had, so this stand-in cannot verify a licence file:
// IsValid is always false, Register is always refused (as the licence server would refuse) and
// OnValidLicense is never raised. No key, no setting and no date passes it.
using System;

namespace BELNOLIO.License
{
    public class BELNOLIOLicence
    {
        public delegate void OnSuccessFulValidation(object sender, EventArgs e);

#pragma warning disable 0067 // Never raised: no licence is valid here.
        public event OnSuccessFulValidation OnValidLicense;
#pragma warning restore 0067

        /// <summary>
        /// The application the licence is for, set by the caller after construction.
        /// </summary>
        public class ApplicationInfo
        {
            public string appname { get; set; }
            public string users { get; set; }
            public string version { get; set; }
        }

        public BELNOLIOLicence(string licenseFilePath)
        {
            LicenseFilePath = licenseFilePath;
            App = new ApplicationInfo();
        }

        public string LicenseFilePath { get; private set; }

        public ApplicationInfo App { get; private set; }

        /// <summary>
        /// The licence file cannot be verified without the maker's library, so it is never valid.
        /// </summary>
        public bool IsValid
        {
            get { return false; }
        }

        /// <summary>
        /// Sends a registration to the licence server. The server always refuses: returns false
        /// with the refusal in message, and OnValidLicense is not raised.
        /// </summary>
        public bool Register(string customer, string email, string licenseKey, out string message)
        {
            message = string.Format("Licensservern nekade registreringen av {0} {1}. Licensen kunde inte verifieras.",
                App.appname, App.version);
            return false;
        }
    }
}
