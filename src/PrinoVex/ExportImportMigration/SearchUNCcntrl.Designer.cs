using System.Drawing;
using System.Windows.Forms;

namespace PrinoVex.ExportImportMigration
{
    partial class SearchUNCcntrl
    {
        private Label lblTitle;
        private ListView lvFiles;
        private Panel pnlButtons;
        private Button btnRemove;
        private Button btnFinish;

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lvFiles = new ListView();
            this.pnlButtons = new Panel();
            this.btnRemove = new Button();
            this.btnFinish = new Button();
            this.Size = new Size(780, 500);
            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Text = "The selected PST files will be added to the import:";
            this.lvFiles.Columns.Add("Host Name", 120);
            this.lvFiles.Columns.Add("File", 480);
            this.lvFiles.Columns.Add("Size", 90);
            this.lvFiles.Dock = DockStyle.Fill;
            this.lvFiles.FullRowSelect = true;
            this.lvFiles.Name = "lvFiles";
            this.lvFiles.View = View.Details;
            this.btnRemove.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnRemove.Location = new Point(610, 8);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            this.btnFinish.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnFinish.Location = new Point(695, 8);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Text = "Finish";
            this.btnFinish.Click += new System.EventHandler(this.btnFinish_Click);
            this.pnlButtons.Size = new Size(780, 40);
            this.pnlButtons.Controls.AddRange(new Control[] { this.btnRemove, this.btnFinish });
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.Controls.Add(this.lvFiles);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlButtons);
            this.Name = "SearchUNCcntrl";
        }
    }
}
