using System.Drawing;
using System.Windows.Forms;

namespace PrinoVex.ExportImportMigration
{
    partial class StatusReport
    {
        public DataGridView grdvwCurrent;
        public DataGridView grdvwComplete;
        public Button btnOk;
        public StatusStrip statusStrip1;
        public ToolStripStatusLabel toolStripStatusLabel1;
        private Label lblCurrent;
        private Label lblComplete;

        private static readonly string[] s_arrColumns = { "Mails", "Contacts", "Calendar", "Journal", "Tasks", "Notes" };

        private void InitializeComponent()
        {
            this.lblCurrent = new Label();
            this.lblComplete = new Label();
            this.grdvwCurrent = newGrid("grdvwCurrent", 34);
            this.grdvwComplete = newGrid("grdvwComplete", 224);
            this.btnOk = new Button();
            this.statusStrip1 = new StatusStrip();
            this.toolStripStatusLabel1 = new ToolStripStatusLabel();
            // the mailbox, then one column for each item type in PstExporter's order
            foreach (string strColumn in s_arrColumns)
            {
                this.grdvwCurrent.Columns.Add(new DataGridViewImageColumn { Name = "img" + strColumn, HeaderText = strColumn });
                this.grdvwComplete.Columns.Add("col" + strColumn, strColumn);
            }
            this.lblCurrent.AutoSize = true;
            this.lblCurrent.Location = new Point(12, 12);
            this.lblCurrent.Text = "Mailboxes in progress";
            this.lblComplete.AutoSize = true;
            this.lblComplete.Location = new Point(12, 202);
            this.lblComplete.Text = "Completed mailboxes (item counts)";
            this.btnOk.Enabled = false;
            this.btnOk.Location = new Point(607, 392);
            this.btnOk.Name = "btnOk";
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.toolStripStatusLabel1.Text = "Exporting...";
            this.statusStrip1.Items.Add(this.toolStripStatusLabel1);
            this.statusStrip1.Name = "statusStrip1";
            this.ClientSize = new Size(694, 450);
            this.Controls.AddRange(new Control[] { this.lblCurrent, this.grdvwCurrent, this.lblComplete, this.grdvwComplete, this.btnOk, this.statusStrip1 });
            this.Name = "StatusReport";
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>A read-only grid at y whose first column is the mailbox.</summary>
        private static DataGridView newGrid(string strName, int y)
        {
            DataGridView grdvw = new DataGridView();
            grdvw.AllowUserToAddRows = false;
            grdvw.AllowUserToDeleteRows = false;
            grdvw.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grdvw.Location = new Point(12, y);
            grdvw.Name = strName;
            grdvw.ReadOnly = true;
            grdvw.RowHeadersVisible = false;
            grdvw.Size = new Size(670, 160);
            grdvw.Columns.Add("colMailbox", "Mailbox");
            return grdvw;
        }
    }
}
