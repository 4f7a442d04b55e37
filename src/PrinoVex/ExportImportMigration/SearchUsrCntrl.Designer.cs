using System.Drawing;
using System.Windows.Forms;
using PrinoVex.ImportMigration.Properties;

namespace PrinoVex.ExportImportMigration
{
    partial class SearchUsrCntrl
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Size = new Size(780, 500);
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.btnCancel = new Button();
            this.btnExit = new Button();
            this.btnNext = new Button();
            this.btnSearch = new Button();
            this.imageList1 = new ImageList(this.components);
            this.lblfilesearch = new Label();
            this.trvSearch = new TreeView();
            this.dgvFiles = new DataGridView();
            this.progressBar = new ProgressBar();
            this.groupBox1 = new GroupBox();
            this.txtUN = new TextBox();
            this.lblUserName = new Label();
            this.txtpass = new TextBox();
            this.lblPassword = new Label();
            this.gpLocal = new GroupBox();
            this.lblPattern = new Label();
            this.txtPattern = new TextBox();
            this.label1 = new Label();
            this.txtPath = new TextBox();
            this.splitter1 = new Splitter();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label2 = new Label();
            this.countLabel = new Label();
            this.chkSelect = new DataGridViewCheckBoxColumn();
            this.colHostName = new DataGridViewTextBoxColumn();
            this.colFileName = new DataGridViewTextBoxColumn();
            this.colFilePath = new DataGridViewTextBoxColumn();
            this.colFileSize = new DataGridViewTextBoxColumn();
            // images: GetDomainInfo uses 9 (host), 10 (host that answered the ping) and 11 (domain)
            this.imageList1.Images.AddRange(new Image[] { Resources.MHomeBitmap(), Resources.MExportPstBitmap(), Resources.MViewReportBitmap(),
                Resources.AccessBitmap(), Resources.DeniedBitmap(), Resources.PendingBitmap(), Resources.ProcessingBitmap(), Resources.CompleteBitmap(),
                Resources.BackBitmap(), Resources.MPreRequisiteBitmap(), Resources.MSuportFOnlineBitmap(), Resources.MHelpContentBitmap() });
            // domain tree
            this.trvSearch.Dock = DockStyle.Left;
            this.trvSearch.ImageList = this.imageList1;
            this.trvSearch.Name = "trvSearch";
            this.trvSearch.Width = 220;
            this.trvSearch.AfterCheck += new TreeViewEventHandler(this.trvSearch_AfterCheck);
            this.splitter1.Dock = DockStyle.Left;
            // credentials and path
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new Point(10, 24);
            this.lblUserName.Text = "User name :";
            this.txtUN.Location = new Point(90, 20);
            this.txtUN.Name = "txtUN";
            this.txtUN.Width = 160;
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new Point(10, 54);
            this.lblPassword.Text = "Password :";
            this.txtpass.Location = new Point(90, 50);
            this.txtpass.Name = "txtpass";
            this.txtpass.PasswordChar = '*';
            this.txtpass.Width = 160;
            this.groupBox1.Controls.AddRange(new Control[] { this.lblUserName, this.txtUN, this.lblPassword, this.txtpass });
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Text = "Credentials for other machines";
            this.lblPattern.AutoSize = true;
            this.lblPattern.Location = new Point(10, 24);
            this.lblPattern.Text = "File type :";
            this.txtPattern.Location = new Point(90, 20);
            this.txtPattern.Name = "txtPattern";
            this.txtPattern.ReadOnly = true;
            this.txtPattern.Text = "*.pst";
            this.txtPattern.Width = 160;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(10, 54);
            this.label1.Text = "Path :";
            this.txtPath.Location = new Point(90, 50);
            this.txtPath.Name = "txtPath";
            this.txtPath.Width = 160;
            this.gpLocal.Controls.AddRange(new Control[] { this.lblPattern, this.txtPattern, this.label1, this.txtPath });
            this.gpLocal.Dock = DockStyle.Fill;
            this.gpLocal.Text = "Search location (for example c:)";
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.gpLocal, 1, 0);
            this.tableLayoutPanel1.Dock = DockStyle.Top;
            this.tableLayoutPanel1.Height = 90;
            this.label2.Dock = DockStyle.Top;
            this.label2.Text = "Files found (click a row to select it) :";
            // results
            this.chkSelect.HeaderText = "";
            this.chkSelect.Name = "chkSelect";
            this.chkSelect.Width = 30;
            this.colHostName.HeaderText = "Host Name";
            this.colHostName.Name = "colHostName";
            this.colFileName.HeaderText = "File Name";
            this.colFileName.Name = "colFileName";
            this.colFilePath.HeaderText = "File Path";
            this.colFilePath.Name = "colFilePath";
            this.colFilePath.Width = 200;
            this.colFileSize.HeaderText = "Size";
            this.colFileSize.Name = "colFileSize";
            this.dgvFiles.AllowUserToAddRows = false;
            this.dgvFiles.AllowUserToDeleteRows = false;
            this.dgvFiles.Columns.AddRange(new DataGridViewColumn[] { this.chkSelect, this.colHostName, this.colFileName, this.colFilePath, this.colFileSize });
            this.dgvFiles.Dock = DockStyle.Fill;
            this.dgvFiles.Name = "dgvFiles";
            this.dgvFiles.ReadOnly = true;
            this.dgvFiles.RowHeadersVisible = false;
            this.dgvFiles.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvFiles.CellClick += new DataGridViewCellEventHandler(this.dgvFiles_CellClick);
            this.panel1.Controls.Add(this.dgvFiles);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = DockStyle.Fill;
            // status and buttons
            this.lblfilesearch.AutoSize = true;
            this.lblfilesearch.Location = new Point(10, 14);
            this.lblfilesearch.Text = "Searching files...";
            this.lblfilesearch.Visible = false;
            this.progressBar.Location = new Point(120, 12);
            this.progressBar.Size = new Size(150, 18);
            this.progressBar.Style = ProgressBarStyle.Marquee;
            this.progressBar.Visible = false;
            this.countLabel.AutoSize = true;
            this.countLabel.Location = new Point(280, 14);
            this.countLabel.Text = "PST Count : 0";
            this.countLabel.Visible = false;
            this.btnSearch.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSearch.Location = new Point(440, 8);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Text = "Search";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.Location = new Point(525, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNext.Location = new Point(610, 8);
            this.btnNext.Name = "btnNext";
            this.btnNext.Text = "Next >";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            this.btnExit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnExit.Location = new Point(695, 8);
            this.btnExit.Name = "btnExit";
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            this.panel2.Size = new Size(780, 40);
            this.panel2.Controls.AddRange(new Control[] { this.lblfilesearch, this.progressBar, this.countLabel, this.btnSearch, this.btnCancel, this.btnNext, this.btnExit });
            this.panel2.Dock = DockStyle.Bottom;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.trvSearch);
            this.Controls.Add(this.panel2);
            this.Name = "SearchUsrCntrl";
        }
    }
}
