using System.Drawing;
using System.Windows.Forms;

namespace PrinoVex.ExportImportMigration
{
    partial class UsrCntl_DateFilter
    {
        private Label lblDestination;
        public TextBox txtDestination;
        public Button btnBrowse;
        private FolderBrowserDialog folderBrowserDialog1;
        public CheckBox chkDateFilter;
        private Label lblFrom;
        public DateTimePicker dtpFrom;
        private Label lblTo;
        public DateTimePicker dtpTo;
        private GroupBox grpItems;
        public CheckBox chkContacts;
        public CheckBox chkCalendar;
        public CheckBox chkJournal;
        public CheckBox chkTasks;
        public CheckBox chkNotes;
        public CheckBox chkDeletedItems;
        public CheckBox chkDeleteAfterExport;
        public Button btnPrevious;
        public Button btnExport;

        private void InitializeComponent()
        {
            this.Size = new Size(850, 480);
            this.lblDestination = new Label();
            this.txtDestination = new TextBox();
            this.btnBrowse = new Button();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.lblFrom = new Label();
            this.dtpFrom = new DateTimePicker();
            this.lblTo = new Label();
            this.dtpTo = new DateTimePicker();
            this.grpItems = new GroupBox();
            this.btnPrevious = new Button();
            this.btnExport = new Button();
            // destination folder
            this.lblDestination.AutoSize = true;
            this.lblDestination.Location = new Point(20, 24);
            this.lblDestination.Text = "Destination folder :";
            this.txtDestination.Location = new Point(150, 20);
            this.txtDestination.Name = "txtDestination";
            this.txtDestination.Size = new Size(360, 20);
            this.btnBrowse.Location = new Point(520, 18);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // date filter
            this.chkDateFilter = newCheckBox("chkDateFilter", "Export only the mail received between", 20, 62, false);
            this.chkDateFilter.CheckedChanged += new System.EventHandler(this.chkDateFilter_CheckedChanged);
            this.lblFrom.AutoSize = true;
            this.lblFrom.Location = new Point(40, 96);
            this.lblFrom.Text = "From :";
            this.dtpFrom.Enabled = false;
            this.dtpFrom.Format = DateTimePickerFormat.Short;
            this.dtpFrom.Location = new Point(90, 92);
            this.dtpFrom.Name = "dtpFrom";
            this.dtpFrom.Size = new Size(120, 20);
            this.lblTo.AutoSize = true;
            this.lblTo.Location = new Point(230, 96);
            this.lblTo.Text = "To :";
            this.dtpTo.Enabled = false;
            this.dtpTo.Format = DateTimePickerFormat.Short;
            this.dtpTo.Location = new Point(270, 92);
            this.dtpTo.Name = "dtpTo";
            this.dtpTo.Size = new Size(120, 20);
            // item types
            this.grpItems.Location = new Point(20, 130);
            this.grpItems.Size = new Size(580, 60);
            this.grpItems.Text = "Item types to export besides mail";
            this.grpItems.Controls.AddRange(new Control[] {
                this.chkContacts = newCheckBox("chkContacts", "Contacts", 15, 25, true),
                this.chkCalendar = newCheckBox("chkCalendar", "Calendar", 125, 25, true),
                this.chkJournal = newCheckBox("chkJournal", "Journal", 235, 25, true),
                this.chkTasks = newCheckBox("chkTasks", "Tasks", 345, 25, true),
                this.chkNotes = newCheckBox("chkNotes", "Notes", 455, 25, true) });
            this.chkDeletedItems = newCheckBox("chkDeletedItems", "Export the deleted items (into a Dumpster folder)", 20, 204, false);
            this.chkDeleteAfterExport = newCheckBox("chkDeleteAfterExport", "Delete the items from the mailbox after export", 20, 232, false);
            // wizard buttons
            this.btnPrevious.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnPrevious.Location = new Point(640, 440);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new Size(90, 26);
            this.btnPrevious.Text = "< Previous";
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            this.btnExport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnExport.Location = new Point(740, 440);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new Size(90, 26);
            this.btnExport.Text = "Export";
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            this.Controls.AddRange(new Control[] { this.lblDestination, this.txtDestination, this.btnBrowse, this.chkDateFilter, this.lblFrom, this.dtpFrom,
                this.lblTo, this.dtpTo, this.grpItems, this.chkDeletedItems, this.chkDeleteAfterExport, this.btnPrevious, this.btnExport });
            this.Name = "UsrCntl_DateFilter";
        }

        private static CheckBox newCheckBox(string strName, string strText, int x, int y, bool bChecked)
        {
            CheckBox chk = new CheckBox();
            chk.AutoSize = true;
            chk.Checked = bChecked;
            chk.Location = new Point(x, y);
            chk.Name = strName;
            chk.Text = strText;
            return chk;
        }
    }
}
