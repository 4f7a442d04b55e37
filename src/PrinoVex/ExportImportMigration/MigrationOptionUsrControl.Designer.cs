namespace PrinoVex.ExportImportMigration
{
    partial class MigrationOptionUsrControl
    {
        private System.Windows.Forms.Label lblTitle;
        public System.Windows.Forms.RadioButton rdbExport;
        public System.Windows.Forms.RadioButton rdbImport;
        public System.Windows.Forms.Button btnNext;

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.rdbExport = new System.Windows.Forms.RadioButton();
            this.rdbImport = new System.Windows.Forms.RadioButton();
            this.btnNext = new System.Windows.Forms.Button();
            this.Size = new System.Drawing.Size(600, 390);
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(24, 24);
            this.lblTitle.Text = "Select the migration option";
            this.rdbExport.AutoSize = true;
            this.rdbExport.Checked = true;
            this.rdbExport.Location = new System.Drawing.Point(40, 70);
            this.rdbExport.Name = "rdbExport";
            this.rdbExport.Text = "Export Exchange mailboxes to PST files";
            this.rdbImport.AutoSize = true;
            this.rdbImport.Location = new System.Drawing.Point(40, 100);
            this.rdbImport.Name = "rdbImport";
            this.rdbImport.Text = "Import PST files into Exchange mailboxes";
            this.btnNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(500, 350);
            this.btnNext.Name = "btnNext";
            this.btnNext.Text = "Next >";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.rdbExport);
            this.Controls.Add(this.rdbImport);
            this.Controls.Add(this.btnNext);
            this.Name = "MigrationOptionUsrControl";
        }
    }
}
