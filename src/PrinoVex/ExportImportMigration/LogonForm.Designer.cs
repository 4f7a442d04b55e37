using System.Drawing;
using System.Windows.Forms;

namespace PrinoVex.ExportImportMigration
{
    partial class LogonForm
    {
        public TextBox txtUserName;
        public TextBox txtPassword;
        public TextBox txtDomainName;
        public TextBox txtUserFolder;
        public Button btnOk;
        public Button btnCancel;

        private void InitializeComponent()
        {
            this.txtUserName = addField("User name :", 0);
            this.txtPassword = addField("Password :", 1);
            this.txtDomainName = addField("Domain (full DNS name) :", 2);
            this.txtUserFolder = addField("Users' folder :", 3);
            this.txtPassword.PasswordChar = '*';
            this.txtUserFolder.Text = "Users";
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.btnOk.Location = new Point(250, 140);
            this.btnOk.Name = "btnOk";
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnCancel.Location = new Point(335, 140);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(430, 180);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogonForm";
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>Adds a caption and its text box on row iRow.</summary>
        private TextBox addField(string strCaption, int iRow)
        {
            Label lblCaption = new Label();
            lblCaption.AutoSize = true;
            lblCaption.Location = new Point(12, 18 + iRow * 28);
            lblCaption.Text = strCaption;
            TextBox txtField = new TextBox();
            txtField.Location = new Point(170, 15 + iRow * 28);
            txtField.Size = new Size(240, 20);
            this.Controls.Add(lblCaption);
            this.Controls.Add(txtField);
            return txtField;
        }
    }
}
