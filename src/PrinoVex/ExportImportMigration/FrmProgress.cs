/*
 * Progress dialog with mailbox and folder-count labels and a bar; on load it takes the shared
 * caption and blanks both value labels for callers to fill.
 */
using System;
using System.Windows.Forms;

namespace PrinoVex.ExportImportMigration
{
    public partial class FrmProgress : Form
    {
        public FrmProgress()
        {
            InitializeComponent();
        }

        private void FrmProgress_Load(object sender, EventArgs e)
        {
            this.Text = Ui.AlertContext.AlertCaption;
            this.lblValMailbox.Text = "";
            this.lblValFolderCnt.Text = "";
        }
    }
}
