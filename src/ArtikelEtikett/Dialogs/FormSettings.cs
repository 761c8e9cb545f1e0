using System.Windows.Forms;

namespace ArtikelEtikett.Dialogs
{
    /// <summary>
    /// Arkiv > Inställningar: edits Globals.Instance.Settings in place. MainForm saves them on OK
    /// and reloads them from the file on Avbryt.
    /// </summary>
    public partial class FormSettings : Form
    {
        public FormSettings()
        {
            InitializeComponent();

            propertyGridSettings.SelectedObject = Globals.Instance.Settings;
        }
    }
}
