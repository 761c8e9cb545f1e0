/*
 * Builds a dialog that, when constructed, fills its text box with the start-switch help text from
 * ApplicationCommandLines.GetHelpText.
 */
using ArtikelEtikett.Helpers;
using System.Windows.Forms;

namespace ArtikelEtikett.Dialogs
{
    /// <summary>
    /// Shows the start switches (/?, Hjälp > Startväxlar).
    /// </summary>
    public partial class HelpCommandLines : Form
    {
        public HelpCommandLines()
        {
            InitializeComponent();

            textBoxHelp.Text = ApplicationCommandLines.GetHelpText();
            // Select(0, 0) puts the caret at the start with no text selected.
            textBoxHelp.Select(0, 0);
        }
    }
}
