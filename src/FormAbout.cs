/*
 * Builds an About dialog from its designer controls, then sets its label to the product name and
 * this assembly's version.
 */
using System.Windows.Forms;

namespace WordAddinCfg
{
    public partial class FormAbout : Form
    {
        public FormAbout()
        {
            InitializeComponent();
            // This must come after InitializeComponent, because labelName is null until that call
            // creates it.
            this.labelName.Text = "WordAddinTabs " + typeof(FormAbout).Assembly.GetName().Version;
        }
    }
}
