using System.Windows.Forms;

namespace PrinoVex.ExportImportMigration
{
    partial class CreateUserStatusForm
    {
        private void InitializeComponent()
        {
            this.dgviewCreateUser = new DataGridView();
            this.colUserName = new DataGridViewTextBoxColumn();
            this.colStatus = new DataGridViewImageColumn();
            this.statusStrip1 = new StatusStrip();
            this.lblStatus = new ToolStripStatusLabel();
            this.colUserName.HeaderText = "User";
            this.colUserName.Name = "colUserName";
            this.colUserName.Width = 220;
            this.colStatus.HeaderText = "Status";
            this.colStatus.Name = "colStatus";
            this.dgviewCreateUser.AllowUserToAddRows = false;
            this.dgviewCreateUser.Columns.AddRange(new DataGridViewColumn[] { this.colUserName, this.colStatus });
            this.dgviewCreateUser.Dock = DockStyle.Fill;
            this.dgviewCreateUser.Name = "dgviewCreateUser";
            this.dgviewCreateUser.ReadOnly = true;
            this.dgviewCreateUser.RowHeadersVisible = false;
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.lblStatus });
            this.statusStrip1.Name = "statusStrip1";
            this.lblStatus.Name = "lblStatus";
            this.ClientSize = new System.Drawing.Size(360, 240);
            this.Controls.Add(this.dgviewCreateUser);
            this.Controls.Add(this.statusStrip1);
            this.Name = "CreateUserStatusForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.CreateUserStatusForm_Load);
        }
    }
}
