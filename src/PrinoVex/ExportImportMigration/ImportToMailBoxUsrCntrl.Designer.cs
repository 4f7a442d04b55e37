using System.Drawing;
using System.Windows.Forms;

namespace PrinoVex.ExportImportMigration
{
    partial class ImportToMailBoxUsrCntrl
    {
        private Label lblTitle;
        private Label lblPstFolder;
        private TextBox txtPstFolder;
        private Button btnBrowse;
        private Button btnSearch;
        private CheckedListBox lstPstFiles;
        private Label lblServer;
        private TextBox txtServer;
        private Label lblUser;
        private TextBox txtUser;
        private Label lblPassword;
        private TextBox txtPassword;
        private Label lblDomain;
        private TextBox txtDomain;
        private Label lblOuPath;
        private TextBox txtOuPath;
        private Label lblMailStore;
        private TextBox txtMailStore;
        private Button btnImport;
        private FolderBrowserDialog folderBrowserDialog1;

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lblPstFolder = new Label();
            this.txtPstFolder = new TextBox();
            this.btnBrowse = new Button();
            this.btnSearch = new Button();
            this.lstPstFiles = new CheckedListBox();
            this.lblServer = new Label();
            this.txtServer = new TextBox();
            this.lblUser = new Label();
            this.txtUser = new TextBox();
            this.lblPassword = new Label();
            this.txtPassword = new TextBox();
            this.lblDomain = new Label();
            this.txtDomain = new TextBox();
            this.lblOuPath = new Label();
            this.txtOuPath = new TextBox();
            this.lblMailStore = new Label();
            this.txtMailStore = new TextBox();
            this.btnImport = new Button();
            this.folderBrowserDialog1 = new FolderBrowserDialog();
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("Microsoft Sans Serif", 11F, FontStyle.Bold);
            this.lblTitle.Location = new Point(20, 15);
            this.lblTitle.Text = "Import PST files into Exchange mailboxes";
            this.lblPstFolder.AutoSize = true;
            this.lblPstFolder.Location = new Point(20, 53);
            this.lblPstFolder.Text = "PST folder :";
            this.txtPstFolder.Location = new Point(150, 50);
            this.txtPstFolder.Name = "txtPstFolder";
            this.txtPstFolder.Size = new Size(300, 20);
            this.txtPstFolder.TextChanged += new System.EventHandler(this.txtPstFolder_TextChanged);
            this.btnBrowse.Location = new Point(460, 48);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            this.btnSearch.Location = new Point(540, 48);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Text = "Search...";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            this.lstPstFiles.CheckOnClick = true;
            this.lstPstFiles.Location = new Point(150, 80);
            this.lstPstFiles.Name = "lstPstFiles";
            this.lstPstFiles.Size = new Size(465, 100);
            this.lblServer.AutoSize = true;
            this.lblServer.Location = new Point(20, 198);
            this.lblServer.Text = "Exchange server :";
            this.txtServer.Location = new Point(150, 195);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new Size(300, 20);
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new Point(20, 228);
            this.lblUser.Text = "Administrator (DN) :";
            this.txtUser.Location = new Point(150, 225);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new Size(465, 20);
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new Point(20, 258);
            this.lblPassword.Text = "Password :";
            this.txtPassword.Location = new Point(150, 255);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(300, 20);
            this.lblDomain.AutoSize = true;
            this.lblDomain.Location = new Point(20, 288);
            this.lblDomain.Text = "Domain :";
            this.txtDomain.Location = new Point(150, 285);
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.Size = new Size(300, 20);
            this.lblOuPath.AutoSize = true;
            this.lblOuPath.Location = new Point(20, 318);
            this.lblOuPath.Text = "Users' OU path :";
            this.txtOuPath.Location = new Point(150, 315);
            this.txtOuPath.Name = "txtOuPath";
            this.txtOuPath.Size = new Size(300, 20);
            this.lblMailStore.AutoSize = true;
            this.lblMailStore.Location = new Point(20, 348);
            this.lblMailStore.Text = "Mail store :";
            this.txtMailStore.Location = new Point(150, 345);
            this.txtMailStore.Name = "txtMailStore";
            this.txtMailStore.Size = new Size(300, 20);
            this.btnImport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnImport.Location = new Point(540, 380);
            this.btnImport.Name = "btnImport";
            this.btnImport.Text = "Import";
            this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
            // Sized before the anchored button is added, so Mono keeps its distance to the corner.
            this.Name = "ImportToMailBoxUsrCntrl";
            this.Size = new Size(640, 415);
            this.Controls.AddRange(new Control[] { this.lblTitle, this.lblPstFolder, this.txtPstFolder, this.btnBrowse, this.btnSearch,
                this.lstPstFiles, this.lblServer, this.txtServer, this.lblUser, this.txtUser, this.lblPassword, this.txtPassword,
                this.lblDomain, this.txtDomain, this.lblOuPath, this.txtOuPath, this.lblMailStore, this.txtMailStore, this.btnImport });
        }
    }
}
