using System;
using System.Collections;
using System.DirectoryServices;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using ImportSettings;
using log4net;
using Redemption;
using Utilities;

namespace PrinoVex.ExportImportMigration
{
    /// <summary>
    /// Imports each chosen PST file into the mailbox named after the file, creating missing mailbox
    /// users under the chosen OU first.
    /// </summary>
    public partial class ImportToMailBoxUsrCntrl : UserControl
    {
        public static ILog m_objLogFile = LogManager.GetLogger("ImportToMailBoxUsrCntrl class");
        MainForm m_objMainForm;
        bool m_bIsDemoVersion;
        string m_strPwd;
        /// <summary>Beside the program: the choices of the last import, binary serialized, no password.</summary>
        string Filename = "PrinoVexerializationImport.dat";

        public ImportToMailBoxUsrCntrl(MainForm p_objMainForm, bool p_bIsDemoVersion)
        {
            InitializeComponent();
            m_objMainForm = p_objMainForm;
            m_bIsDemoVersion = p_bIsDemoVersion;
            loadSettings();
        }

        private void txtPstFolder_TextChanged(object sender, EventArgs e)
        {
            try
            {
                lstPstFiles.BeginUpdate();
                lstPstFiles.Items.Clear();
                if (Directory.Exists(txtPstFolder.Text))
                    foreach (string strFile in Directory.GetFiles(txtPstFolder.Text, "*.pst"))
                        lstPstFiles.Items.Add(strFile, true);
                lstPstFiles.EndUpdate();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ImportToMailBoxUsrCntrl class txtPstFolder_TextChanged() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    txtPstFolder.Text = folderBrowserDialog1.SelectedPath;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ImportToMailBoxUsrCntrl class btnBrowse_Click() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                PrinoVex_Search frm = new PrinoVex_Search();
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    ArrayList files = frm.m_objSearchCntrl.getFiles();
                    foreach (string strFile in files)
                        if (!lstPstFiles.Items.Contains(strFile))
                            lstPstFiles.Items.Add(strFile, true);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ImportToMailBoxUsrCntrl class btnSearch_Click() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            try
            {
                string strMissing = null;
                if (lstPstFiles.CheckedItems.Count == 0)
                    strMissing = "Please select the PST files to import.";
                else if (txtServer.Text.Trim() == "")
                    strMissing = "Please enter the Exchange server name.";
                else if (txtUser.Text.Trim() == "")
                    strMissing = "Please enter the administrator user name.";
                else if (txtPassword.Text == "")
                    strMissing = "Please enter the password.";
                else if (m_bIsDemoVersion && lstPstFiles.CheckedItems.Count > 1)
                    strMissing = "Demo version allows only 1 PST file to import at a time.";
                if (strMissing != null)
                {
                    MessageBox.Show(strMissing, Ui.AlertContext.AlertCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                ImportOptions objOptions = new ImportOptions(txtPstFolder.Text, txtOuPath.Text.Trim(), txtMailStore.Text.Trim(), txtServer.Text.Trim(), txtUser.Text.Trim(), txtDomain.Text.Trim());
                m_strPwd = txtPassword.Text;
                saveSettings(objOptions);
                this.Enabled = false;
                ArrayList arrPst = createMissingUsers(new ArrayList(lstPstFiles.CheckedItems), objOptions);
                if (arrPst != null)
                {
                    int iFailed = importPstFiles(arrPst, objOptions);
                    MessageBox.Show(iFailed == 0 ? "Import completed successfully." : iFailed + " PST file(s) could not be imported, please see the log.", Ui.AlertContext.AlertCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ImportToMailBoxUsrCntrl class btnImport_Click() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
            this.Enabled = true;
        }

        /// <summary>
        /// Looks up the user named after each PST file in the domain and creates the missing ones
        /// under the OU. Returns the PST files whose user exists or was created, or null when the
        /// directory cannot be read with the given credentials.
        /// </summary>
        private ArrayList createMissingUsers(ArrayList arrPst, ImportOptions objOptions)
        {
            ArrayList arrReady = new ArrayList();
            try
            {
                string strDC = "DC=" + objOptions.DomainName.Replace(".", ",DC=");
                ExchangeInfoClass objInfo = new ExchangeInfoClass();
                objInfo.m_strUserName = objOptions.UserName;
                objInfo.m_strPassword = m_strPwd;
                objInfo.m_strServerName = objOptions.ServerName;
                objInfo.m_strDomainName = objOptions.DomainName;
                objInfo.m_strMailStoreName = objOptions.MailStoreName;
                objInfo.m_strHomeMDBPath = objOptions.MailStoreName;
                objInfo.m_strExchHomeServerName = objOptions.ServerName;
                objInfo.m_strUserOUPath = objOptions.UserOuPath + "," + strDC;
                DirectoryEntry objRoot = new DirectoryEntry("LDAP://" + objOptions.DomainName + "/" + strDC, objOptions.UserName, m_strPwd);
                CreateUserStatusForm frmStatus = null;
                foreach (string strPst in arrPst)
                {
                    string strName = mailboxName(strPst);
                    DirectorySearcher objSearch = new DirectorySearcher(objRoot, "(&(objectClass=user)(|(sAMAccountName=" + strName + ")(mailNickname=" + strName + ")))");
                    if (objSearch.FindOne() == null)
                    {
                        if (frmStatus == null)
                        {
                            frmStatus = new CreateUserStatusForm();
                            frmStatus.Show();
                        }
                        bool bCreated = createUser(strName, objInfo);
                        frmStatus.dgviewCreateUser.Rows.Add(strName, bCreated ? PrinoVex.ImportMigration.Properties.Resources.CompleteBitmap() : PrinoVex.ImportMigration.Properties.Resources.DeniedBitmap());
                        Application.DoEvents();
                        if (!bCreated)
                            continue;
                    }
                    arrReady.Add(strPst);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ImportToMailBoxUsrCntrl class createMissingUsers() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
                MessageBox.Show("Unable to connect, please provide appropriate credentials.", Ui.AlertContext.AlertCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return null;
            }
            return arrReady;
        }

        private bool createUser(string strName, ExchangeInfoClass objInfo)
        {
            try
            {
                DirectoryEntry objOu = new DirectoryEntry("LDAP://" + objInfo.m_strDomainName + "/" + objInfo.m_strUserOUPath, objInfo.m_strUserName, objInfo.m_strPassword);
                DirectoryEntry objUser = objOu.Children.Add("CN=" + strName, "user");
                objUser.Properties["objectClass"].Value = "user";
                objUser.Properties["cn"].Value = strName;
                objUser.Properties["sAMAccountName"].Value = strName;
                objUser.Properties["mailNickname"].Value = strName;
                objUser.Properties["mail"].Value = strName + "@" + objInfo.m_strDomainName;
                objUser.Properties["objectCategory"].Value = "person";
                objUser.Properties["homeMDB"].Value = objInfo.m_strHomeMDBPath;
                objUser.Properties["msExchHomeServerName"].Value = objInfo.m_strExchHomeServerName;
                objUser.CommitChanges();
                return true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ImportToMailBoxUsrCntrl class createUser() : " + strName + " : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Copies every top folder of each PST into its mailbox while FrmProgress shows the folders
        /// done. Returns how many PST files failed.
        /// </summary>
        private int importPstFiles(ArrayList arrPst, ImportOptions objOptions)
        {
            int iFailed = 0;
            FrmProgress frmProgress = new FrmProgress();
            frmProgress.Show();
            foreach (string strPst in arrPst)
            {
                try
                {
                    string strName = mailboxName(strPst);
                    RDOSession objSession = new RDOSession();
                    objSession.LogonExchangeMailbox(strName, objOptions.ServerName);
                    // The mailbox is the session's store that is not a public folder store; the PST
                    // store is added after this, so it is not a candidate.
                    RDOFolder objTarget = null;
                    foreach (RDOStore objStore in objSession.Stores)
                        if (!objStore.Name.Contains("Public Folders"))
                            objTarget = objStore.IPMRootFolder;
                    RDOPstStore objPstStore = objSession.Stores.AddPSTStore(strPst, 1, strName);
                    ArrayList arrFolders = new ArrayList();
                    foreach (RDOFolder objFolder in objPstStore.IPMRootFolder.Folders)
                        arrFolders.Add(objFolder);
                    FileListHolder objHolder = new FileListHolder(arrFolders, strName);
                    frmProgress.pbStatus.Value = 0;
                    frmProgress.pbStatus.Maximum = Math.Max(1, arrFolders.Count);
                    showProgress(frmProgress, objHolder);
                    foreach (RDOFolder objFolder in objHolder.Items)
                    {
                        objFolder.CopyTo(objTarget);
                        objHolder.Position++;
                        showProgress(frmProgress, objHolder);
                    }
                    objPstStore.Remove();
                    objSession.Logoff();
                }
                catch (Exception ex)
                {
                    iFailed++;
                    m_objLogFile.Error("ImportToMailBoxUsrCntrl class importPstFiles() : " + strPst + " : " + ex.Message);
                    m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
                }
            }
            frmProgress.Close();
            return iFailed;
        }

        private void showProgress(FrmProgress frmProgress, FileListHolder objHolder)
        {
            frmProgress.lblValMailbox.Text = objHolder.Name;
            frmProgress.lblValFolderCnt.Text = objHolder.Position + " of " + objHolder.Items.Count;
            frmProgress.pbStatus.Value = Math.Min(objHolder.Position, frmProgress.pbStatus.Maximum);
            Application.DoEvents();
        }

        /// <summary>The file name without .pst, for local paths and for \\HOST\share paths alike.</summary>
        private static string mailboxName(string strPst)
        {
            string strName = strPst.Substring(strPst.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            return strName.EndsWith(".pst", StringComparison.OrdinalIgnoreCase) ? strName.Substring(0, strName.Length - 4) : strName;
        }

        private void saveSettings(ImportOptions objOptions)
        {
            try
            {
                SerializationImport objSerialization = new SerializationImport();
                objSerialization.StrSrzSystmMailbxFldrPath = objOptions.MailboxFolderPath;
                objSerialization.StrSrzUserOUPath = objOptions.UserOuPath;
                objSerialization.StrSrzMailStorename = objOptions.MailStoreName;
                objSerialization.StrSrzServerName = objOptions.ServerName;
                objSerialization.StrSrzUserName = objOptions.UserName;
                objSerialization.StrSrzDomainName = objOptions.DomainName;
                using (FileStream stream = new FileStream(Application.StartupPath + "\\" + Filename, FileMode.Create))
                    new BinaryFormatter().Serialize(stream, objSerialization);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ImportToMailBoxUsrCntrl class saveSettings() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        private void loadSettings()
        {
            try
            {
                string fullFilename = Application.StartupPath + "\\" + Filename;
                if (!File.Exists(fullFilename))
                    return;
                SerializationImport objSerialization;
                using (FileStream stream = new FileStream(fullFilename, FileMode.Open))
                    objSerialization = (SerializationImport)new BinaryFormatter().Deserialize(stream);
                txtPstFolder.Text = objSerialization.StrSrzSystmMailbxFldrPath;
                txtOuPath.Text = objSerialization.StrSrzUserOUPath;
                txtMailStore.Text = objSerialization.StrSrzMailStorename;
                txtServer.Text = objSerialization.StrSrzServerName;
                txtUser.Text = objSerialization.StrSrzUserName;
                txtDomain.Text = objSerialization.StrSrzDomainName;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ImportToMailBoxUsrCntrl class loadSettings() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }
    }
}
