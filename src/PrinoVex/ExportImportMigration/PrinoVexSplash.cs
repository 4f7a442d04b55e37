using System.Windows.Forms;

namespace PrinoVex.ExportImportMigration
{
    /// <summary>
    /// The splash window shown while the main window is built.
    /// </summary>
    public partial class PrinoVexSplash : Form
    {
        public PrinoVexSplash()
        {
            InitializeComponent();
        }
    }
}
