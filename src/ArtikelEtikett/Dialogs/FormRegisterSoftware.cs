using BELNOLIO.License;
using System;
using System.Windows.Forms;

namespace ArtikelEtikett.Dialogs
{
    /// <summary>
    /// Shows the licence state and sends a registration to the licence server through Lizzie.
    /// A successful registration raises Lizzie.OnValidLicense, which MainForm listens to.
    /// </summary>
    public partial class FormRegisterSoftware : Form
    {
        public BELNOLIOLicence Lizzie { set; get; }

        public FormRegisterSoftware()
        {
            InitializeComponent();
        }

        private void FormRegisterSoftware_Load(object sender, EventArgs e)
        {
            ShowLicenceState();
        }

        private void ShowLicenceState()
        {
            labelStatus.Text = Lizzie.IsValid ? "Registrerad" : "Inte registrerad";
            labelProgram.Text = string.Format("{0} {1}, {2} användare", Lizzie.App.appname, Lizzie.App.version, Lizzie.App.users);
            labelLicenseFile.Text = Lizzie.LicenseFilePath;
        }

        private void buttonRegister_Click(object sender, EventArgs e)
        {
            RegisterSoftware();
        }

        /// <summary>
        /// The server's answer (a refusal or a confirmation) is shown in the dialog.
        /// </summary>
        internal void RegisterSoftware()
        {
            string message;
            bool registered = Lizzie.Register(textBoxCustomer.Text, textBoxEmail.Text, textBoxLicenseKey.Text, out message);

            labelMessage.ForeColor = registered ? System.Drawing.SystemColors.ControlText : System.Drawing.Color.Firebrick;
            labelMessage.Text = message;
            ShowLicenceState();
        }
    }
}
