using System.ComponentModel;
using System.Windows.Forms;

namespace PrinoVex.ExportImportMigration
{
    partial class FrmProgress
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components = null;
        public ProgressBar pbStatus;
        public Label lblMailBoxName;
        public Label lblFolderCnt;
        public Label lblValMailbox;
        public Label lblValFolderCnt; 
    }
}
