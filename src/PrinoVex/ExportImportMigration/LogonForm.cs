using System;
using System.Windows.Forms;
using log4net;

namespace PrinoVex.ExportImportMigration
{
    /// <summary>
    /// Asks for the Exchange log-on: user name, password, the domain's full DNS name and the users'
    /// folder. The answers stay null when the dialog is cancelled.
    /// </summary>
    public partial class LogonForm : Form
    {
        public static ILog m_objLogFile = LogManager.GetLogger("LogonForm class");
        public string m_strExchangeUserName;
        public string m_strExchangePwd;
        public string m_strFullDomainName;
        public string m_strUserFolderName;

        public LogonForm()
        {
            InitializeComponent();
            this.Text = Ui.AlertContext.AlertCaption + " - Log On";
        }

        /// <summary>Pre-fills the user name and the domain remembered from the last log-on.</summary>
        public LogonForm(string p_strUserName, string p_strDomainName) : this()
        {
            txtUserName.Text = p_strUserName;
            txtDomainName.Text = p_strDomainName;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                m_strExchangeUserName = txtUserName.Text;
                m_strExchangePwd = txtPassword.Text;
                m_strFullDomainName = txtDomainName.Text;
                m_strUserFolderName = txtUserFolder.Text;
                this.Close();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("LogonForm class btnOk_Click() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("LogonForm class btnCancel_Click() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }
    }
}
