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

        private void InitializeComponent()
        {
            this.pbStatus = new ProgressBar();
            this.lblMailBoxName = new Label();
            this.lblFolderCnt = new Label();
            this.lblValMailbox = new Label();
            this.lblValFolderCnt = new Label();
            this.lblMailBoxName.AutoSize = true;
            this.lblMailBoxName.Location = new System.Drawing.Point(20, 20);
            this.lblMailBoxName.Name = "lblMailBoxName";
            this.lblMailBoxName.Text = "Mailbox :";
            this.lblValMailbox.AutoSize = true;
            this.lblValMailbox.Location = new System.Drawing.Point(120, 20);
            this.lblValMailbox.Name = "lblValMailbox";
            this.lblFolderCnt.AutoSize = true;
            this.lblFolderCnt.Location = new System.Drawing.Point(20, 48);
            this.lblFolderCnt.Name = "lblFolderCnt";
            this.lblFolderCnt.Text = "Folders :";
            this.lblValFolderCnt.AutoSize = true;
            this.lblValFolderCnt.Location = new System.Drawing.Point(120, 48);
            this.lblValFolderCnt.Name = "lblValFolderCnt";
            this.pbStatus.Location = new System.Drawing.Point(20, 80);
            this.pbStatus.Name = "pbStatus";
            this.pbStatus.Size = new System.Drawing.Size(380, 23);
            this.ClientSize = new System.Drawing.Size(420, 125);
            this.Controls.Add(this.lblMailBoxName);
            this.Controls.Add(this.lblValMailbox);
            this.Controls.Add(this.lblFolderCnt);
            this.Controls.Add(this.lblValFolderCnt);
            this.Controls.Add(this.pbStatus);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "FrmProgress";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FrmProgress_Load);
        }
    }
}
