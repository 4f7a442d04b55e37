/*
 * Provides the wizard step that lists the mail-enabled users of a domain as checkable mailboxes
 * and passes the checked ones to the date-filter step. A log-on first asks for credentials through
 * LogonForm, then tests them with an LDAP search against the typed server; only if that succeeds
 * are the direct children of one container enumerated into the tree under a root node named after
 * the domain. Checking nodes keeps m_arrUserMailbox in step with the tree, and selecting a mailbox
 * opens it through Redemption and fills count labels by walking its folders. The server, user and
 * domain of the last listing are kept in a three-line text file beside the executable, which is
 * read back while typing to offer a suggestion and pre-fill the log-on dialog. exportMailboxes
 * runs the per-mailbox exporters and reports to a status window through Invoke and the delegates
 * at the end.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.DirectoryServices;
using System.Collections;
using log4net;
using log4net.Config;
using System.Threading;
using Redemption;

namespace PrinoVex.ExportImportMigration
{
    public partial class ExportToPstUsrCntrl : UserControl
    {
        #region ************ATTRIBUTES*************

        /// <summary>
        /// Host form whose contentPanel this step is swapped in and out of; Cancel closes it.
        /// </summary>
        MainForm m_objMainForm;
        StatusReport m_objStatusReport;
        /// <summary>
        /// In demo mode the root node cannot stay checked and only one mailbox may be in
        /// m_arrUserMailbox at a time.
        /// </summary>
        bool m_bIsDemoVersion;
        /// <summary>
        /// Set just before the child-uncheck path unchecks the root node, so the AfterCheck event
        /// raised by that change is swallowed instead of unchecking every other child.
        /// </summary>
        private bool treeView1_AfterCheck_flag;
        ArrayList m_arrNetworkServer;
        /// <summary>
        /// Nickname texts of the currently checked mailbox nodes; the Contains checks in
        /// treeView1_AfterCheck keep each name at most once, and btn_Next_Click hands this list to
        /// the date-filter step.
        /// </summary>
        ArrayList m_arrUserMailbox;
        /// <summary>
        /// Directory that createPst combines with the PST file name.
        /// </summary>
        String m_strServer;
        String m_strDomainName;

        /// <summary>
        /// Top node of the tree, labelled with the upper-cased domain; the handlers recognise it
        /// only by comparing text with treeView1.Nodes[0].
        /// </summary>
        TreeNode m_objRootNode;

        /// <summary>
        /// Credentials returned by LogonForm and reused for every DirectoryEntry bind in this
        /// control.
        /// </summary>
        string m_strUserName;
        string m_strPwd;
        string m_strUserFolder;

        /// <summary>
        /// Server text taken from the box at log-on; it is the LDAP host for the credential test,
        /// the value saved to the file, the fallback Exchange server in readMailbox and the server
        /// given to the date-filter step.
        /// </summary>
        string m_strDSServer;
        /// <summary>
        /// Comma-joined DC components from createDCString, for example "DC=corp,DC=example,DC=com".
        /// </summary>
        string m_strLDAPPath;
        /// <summary>
        /// Domain with its last label removed by createDCString, for example "corp.example".
        /// </summary>
        string m_strUME;

        int g_LastTextLen;
        string strlastServerName;

        /// <summary>
        /// Running counts for the mailbox selected in the tree; reset in treeView1_AfterSelect and
        /// raised by iterateMailboxFolders as it walks the folders.
        /// </summary>
        int TotalFolders;
        int TotalEmails;
        int TotalContacts;
        int TotalCalendars;
        int TotalTasks;
        int TotalNotes;
        int TotalJournals;

        /// <summary>
        /// Session opened per selected mailbox in readMailbox, separate from the log-on session
        /// that createPst uses to add a PST store.
        /// </summary>
        RDOSession m_objSessionNew;
        RDOSession m_objSession;
        RDOPstStore m_objPstStore;

        public static ILog m_objLogFile = LogManager.GetLogger("ExportToPstUsrCntrl class");

        /// <summary>
        /// Remembered log-on read from the file by txtServerName_KeyUp and consulted by
        /// btnLogOn_Click; objSerialization holds the values SerializationExport writes.
        /// </summary>
        SerializationImport savedLogon;
        SerializationImport objSerialization;
        /// <summary>
        /// Resolved against Application.StartupPath; the file holds server, user name and domain,
        /// one per line, in that order.
        /// </summary>
        string Filename = "PrinoVexerializationExport.txt";

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Button btnLogOn;
        private TextBox txtServerName;
        private Label lblServerName;
        private TableLayoutPanel tableLayoutPanel1;
        private TreeView treeView1;
        private TableLayoutPanel tableLayoutPanel2;
        private Panel panel2;
        private LinkLabel linkLabel1;
        private FolderBrowserDialog folderBrowserDialog1;
        private ImageList imageList1;
        private Panel panel3;
        private Label label22;
        private Label label5;
        private Label label1;
        private Label label4;
        private Label label7;
        private Label label3;
        private Label label6;
        private Label labJournal;
        private Label labTask;
        private Label labCalendar;
        private Label labContact;
        private Label labEmail;
        private Label labFolders;
        private Label labRunningFrom;
        private Label label8;
        private Label labNotes;
        private Button btnCancel;
        private Button btn_Previous;
        public Button btn_Next;

        #endregion

        #region ConstructorAndDestructor
        public ExportToPstUsrCntrl(MainForm p_objMainForm, bool p_bIsDemoVersion)
        {
            InitializeComponent();
            // Created here so AfterCheck and Next can use the list before any log-on has run.
            m_arrUserMailbox = new ArrayList();

            m_objMainForm = p_objMainForm;
            m_bIsDemoVersion = p_bIsDemoVersion;            

            // Get log file path
            XmlConfigurator.Configure();
            m_objLogFile.Debug("--------------------------- ExportToPstUsrCntrl Class -----------------------------");

            Application.DoEvents();
        }        

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region ***********EVENTS************

        /// <summary>
        /// Puts the caret in the server box when the step is first shown.
        /// </summary>
        private void ExportToPstUsrCntrl_Load(object sender, EventArgs e)
        {
            try
            {
                txtServerName.Focus();
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class ExportToPstUsrCntrl_Load() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }
        #endregion

        #region *******methods********
        /// <summary>
        /// Runs the log-on: checks the server box, shows LogonForm, keeps its credentials, builds
        /// the DC path, resets the list and tree, opens a new Redemption session, adds the root
        /// node and starts the directory queries that fill it. Only an empty box is rejected; text
        /// of spaces passes on to the LDAP bind.
        /// </summary>
        private void btnLogOn_Click(object sender, EventArgs e)
        {
            try
            {
                if (txtServerName.Text == "")
                {
                    MessageBox.Show("Please enter the server name !!", Ui.AlertContext.AlertCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                Application.DoEvents();
                LogonForm frm;

                string serverName = txtServerName.Text;
                string fullFilename = Application.StartupPath + "\\" + Filename;

                Application.DoEvents();

                // Three cases lead to a dialog: remembered server matches, remembered server
                // differs or was never read, or no file exists; only the first pre-fills user and
                // domain.
                if (File.Exists(fullFilename))
                {
                    // savedLogon is filled only by txtServerName_KeyUp. The saved user and domain
                    // pre-fill the dialog only when a key has been released in the box and the
                    // typed server equals the remembered one exactly.
                    if ((savedLogon != null) && (serverName == savedLogon.StrSrzServerName))
                    {
                        frm = new LogonForm(savedLogon.StrSrzUserName, savedLogon.StrSrzDomainName);
                        frm.ShowDialog();
                    }
                    else
                    {
                        frm = new LogonForm();
                        frm.ShowDialog();
                    }
                }
                else
                {
                    frm = new LogonForm();
                    frm.ShowDialog();
                }

                Application.DoEvents();

                // Log-on cancelled, returning..                
                if ((frm.m_strExchangeUserName == null) || (frm.m_strExchangePwd == null))
                {
                    return;
                }

                // Getting username and password from the user.
                m_strUserName = frm.m_strExchangeUserName;

                m_strPwd = frm.m_strExchangePwd;

                m_strDomainName = frm.m_strFullDomainName;
                m_strUserFolder = frm.m_strUserFolderName;
                // A bare "Users" is turned into an RDN so it can be placed in front of the DC
                // components in serverQuery. Any other folder value must already be written
                // as RDN text.
                if (m_strUserFolder == "Users")
                    m_strUserFolder = "CN=Users";

                // For "corp.example.com" this gives m_strLDAPPath "DC=corp,DC=example,DC=com" and
                // m_strUME "corp.example".
                createDCString(m_strDomainName, out m_strLDAPPath, out m_strUME);
                Application.DoEvents();

                // Clearing both here keeps checks and nodes from an earlier log-on from mixing
                // with the new domain's mailboxes.
                m_arrUserMailbox.Clear();
                treeView1.Nodes.Clear();

                m_objLogFile.Error("rdosession started");
                // The session of an earlier log-on in this step is closed before it is replaced.
                if (m_objSession != null)
                    m_objSession.Logoff();
                m_objSession = new RDOSessionClass();

                m_objLogFile.Error("rdosession started stmt 1 completed");

                m_objSession.Logon(null, null, null, null, null, null);

                m_objLogFile.Error("rdosession started stmt 2 completed");

                // Taken after the dialog closes, so the stored server is whatever the box holds at
                // this point.
                m_strDSServer = txtServerName.Text;

                Application.DoEvents();

                // A mailbox whose nickname equals this upper-cased text would be handled as the
                // root by the check and select handlers.
                m_objRootNode = new TreeNode(m_strDomainName.ToUpper());

                m_objRootNode.SelectedImageIndex = 0;
                m_objRootNode.ImageIndex = 0;
                treeView1.Nodes.Add(m_objRootNode);
                Application.DoEvents();

                // The tree receives its children only if this credential test succeeds and
                // serverQuery runs.
                executeOnDomainQuery();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class btnLogOn_Click() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);

            }
        }

        private void executeOnDomainQuery()
        {
            int iFailed = 0;
            try
            {
                using (DirectoryEntry objDirEntry = new DirectoryEntry("LDAP://" + m_strDSServer, m_strUserName, m_strPwd, AuthenticationTypes.Secure))
                using (DirectorySearcher objDirSearch = new DirectorySearcher(objDirEntry))
                {
                    Application.DoEvents();

                    //Accounts and Mailbox-enabled mail-users
                    objDirSearch.Filter = "(&(objectClass=user)(objectcategory=person))";

                    // FindAll forces the bind and the query, so a bad server or password throws
                    // here; the result set is only disposed.
                    SearchResultCollection objSearchResults = objDirSearch.FindAll();
                    objSearchResults.Dispose();
                }
            }
            catch (Exception ex)
            {
                iFailed = 1;
                m_objLogFile.Error("ExportToPstUsrCntrl class executeOnDomainQuery() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
                MessageBox.Show("Unable to connect, please provide appropriate credentials.", Ui.AlertContext.AlertCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (iFailed == 0)
            {
                serverQuery();
            }

        }

        private void serverQuery()
        {
            try
            {
                DirectoryEntry objDirEntry = new DirectoryEntry("LDAP://" + m_strDomainName + "/" + m_strUserFolder + "," + m_strLDAPPath, m_strUserName, m_strPwd);

                m_objLogFile.Debug(" ------- Get the User List Entry from the domain  ------");
                m_objLogFile.Debug(" strDomainName : " + m_strDomainName);

                foreach (DirectoryEntry child in objDirEntry.Children)
                {
                    try
                    {
                        Application.DoEvents();
                        // A child with mail but no mailnickname throws on ToString; the inner
                        // catch logs it and the loop moves on to the next child.
                        if (child.Properties["mail"].Value != null)
                        {
                            Application.DoEvents();
                            TreeNode node = new TreeNode(child.Properties["mailnickname"].Value.ToString());
                            node.SelectedImageIndex = 1;
                            node.ImageIndex = 1;
                            m_objRootNode.Nodes.Add(node);
                            // Expanding after each add shows the list growing while DoEvents lets
                            // the form repaint.
                            m_objRootNode.ExpandAll();
                            Application.DoEvents();
                        }
                      
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            m_objLogFile.Error("User Name::" + child.Name);
                        }
                        catch
                        {
                            m_objLogFile.Error("Accessing User Name::");
                        }
                        m_objLogFile.Error("ExportToPstUsrCntrl class serverQuery() (Inner): " + ex.Message);
                        m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
                    }
                }

                //serialize the class variables at completion
                SerializationExport();

            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class serverQuery() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);


                // These checks match the exact English message text. Any other failure, or a
                // localized message, is shown as it is.
                if (ex.Message.Contains("An invalid dn syntax has been specified."))
                {
                    MessageBox.Show("Invalid folder path.", Ui.AlertContext.AlertCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                else if (ex.Message.Contains("The server is not operational."))
                {
                    MessageBox.Show("The server is not operational.", Ui.AlertContext.AlertCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                else if (ex.Message.Contains("Logon failure: unknown user name or bad password."))
                {
                    MessageBox.Show(ex.Message, Ui.AlertContext.AlertCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                else
                {
                    MessageBox.Show(ex.Message, Ui.AlertContext.AlertCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }

        }

        /// <summary>
        /// Overwrites the file (append is false) with server, user name and domain on three lines,
        /// the same order txtServerName_KeyUp reads them back. The lock only orders writers inside
        /// this process; any failure is logged and the listing is kept.
        /// </summary>
        private void SerializationExport()
        {
            try
            {
                Application.DoEvents();
                objSerialization = new SerializationImport();
                objSerialization.StrSrzServerName = m_strDSServer;
                objSerialization.StrSrzUserName = m_strUserName;
                objSerialization.StrSrzDomainName = m_strDomainName;

                string fullFilename = Application.StartupPath + "\\" + Filename;

                lock (this)
                {
                    using (StreamWriter writer = new StreamWriter(fullFilename, false))
                    {
                        writer.WriteLine(objSerialization.StrSrzServerName);
                        writer.WriteLine(objSerialization.StrSrzUserName);
                        writer.WriteLine(objSerialization.StrSrzDomainName);
                    }
                }
                Application.DoEvents();

                m_objLogFile.Error("filepath:" + fullFilename);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class serialize() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Lists mailboxes from the whole directory reachable at the typed server instead of one
        /// container: searches for person users with secure binding and adds a node for each result
        /// that has a mail value. Unlike serverQuery, one failing entry ends the whole listing and
        /// shows a retry message.
        /// </summary>
        private void viewComputerAndUsers()
        {
            try
            {
                Application.DoEvents();

                DirectoryEntry objDirEntry = new DirectoryEntry("LDAP://" + m_strDSServer, m_strUserName, m_strPwd, AuthenticationTypes.Secure);
                DirectorySearcher objDirSearch = new DirectorySearcher(objDirEntry);
                //Accounts and Mailbox-enabled mail-users
                objDirSearch.Filter = "(&(objectClass=user)(objectcategory=person))";
                SearchResultCollection objSearchResults = objDirSearch.FindAll();
                Application.DoEvents();

                foreach (SearchResult objs in objSearchResults)
                {
                    DirectoryEntry child = objs.GetDirectoryEntry();
                    if (child.Properties["mail"].Value != null)
                    {
                        Application.DoEvents();
                        TreeNode node = new TreeNode(child.Properties["mailnickname"].Value.ToString());
                        node.SelectedImageIndex = 1;
                        node.ImageIndex = 1;
                        m_objRootNode.Nodes.Add(node);
                        m_objRootNode.ExpandAll();
                        Application.DoEvents();
                    }                    
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class executeOnServerQuery() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);

                MessageBox.Show("Unable to connect, Please try again.", Ui.AlertContext.AlertCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Turns a dotted domain into DC components and a shortened name. For "corp.example.com",
        /// Split gives corp, example, com; the loop builds "DC=corp,DC=example,DC=com," and TrimEnd
        /// drops the last comma. A null domain throws at Split, is logged, and both outputs stay
        /// null.
        /// </summary>
        private void createDCString(string strDCString, out string p_strDCString, out string p_strUME)
        {
            p_strDCString = null;
            p_strUME = null;
            StringBuilder sbDCString = new StringBuilder();
            try
            {
                Application.DoEvents();

                string[] strArray = strDCString.Split('.');

                // Replace removes every occurrence of "." plus the last label, so "a.com.b.com"
                // becomes "a.b"; a single label such as "local" has no dot and comes back
                // unchanged.
                p_strUME = strDCString.Replace("." + strArray[strArray.Length - 1], "");


                foreach (string cn in strArray)
                {
                    sbDCString.Append("DC=" + cn + ",");
                }

                p_strDCString = sbDCString.ToString();
                Application.DoEvents();

                // Only trailing commas are trimmed; the commas between components stay.
                p_strDCString = p_strDCString.TrimEnd(',');
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class createDCString() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
                m_objLogFile.Debug("p_strDCString : " + p_strDCString);
            }
        }

        /// <summary>
        /// Fills m_arrNetworkServer with the domain names found under the typed server.
        /// </summary>
        private void initializeVariable()
        {
            try
            {
                Application.DoEvents();
                m_arrNetworkServer = GetDomainList(m_strDSServer);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class accessActiveDir() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        private ArrayList GetDomainList(string strDomainName)
        {
            ArrayList servers = new ArrayList();
            try
            {
                Application.DoEvents();

                DirectoryEntry Entry = new DirectoryEntry("LDAP://" + strDomainName, m_strUserName, m_strPwd);
                DirectorySearcher Searcher = new DirectorySearcher(Entry)
                {
                    Filter = "objectCategory=Domain"
                };
                SearchResultCollection result = Searcher.FindAll();

                foreach (SearchResult results in result)
                {
                    ResultPropertyCollection rpc = results.Properties;
                    foreach (object domainName in rpc["name"])
                    {
                        Application.DoEvents();
                        servers.Add(domainName.ToString());
                    }
                }
                m_objLogFile.Debug(" ------- Get the domainname ------");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to connect, Please try again.", Ui.AlertContext.AlertCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                m_objLogFile.Error("ExportToPstUsrCntrl class GetDomainList() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
            return servers;
        }

        /// <summary>
        /// Pumps messages while polling ThreadPool.GetAvailableThreads and returns only when the
        /// available worker-thread count equals exactly 4; any other count keeps the loop spinning.
        /// </summary>
        public void checkThreadPool()
        {
            try
            {
                int currentValue;
                int MaxValue;
                int completionPorts;
                ThreadPool.GetAvailableThreads(out MaxValue, out completionPorts);
                while (true)
                {
                    ThreadPool.GetAvailableThreads(out currentValue, out completionPorts);
                    Application.DoEvents();
                    if (currentValue == 4)
                        break;
                    if (MaxValue > currentValue)
                        MaxValue = currentValue;
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class checkThreadPool() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Adds a PST store named strPST, at m_strServer combined with strPST plus ".pst", to the
        /// log-on session, then deletes each folder directly under its IPM root. It needs
        /// m_objSession from btnLogOn_Click; without it the call throws and is only logged.
        /// </summary>
        private void createPst(string strPST)
        {
            try
            {
                m_objPstStore = m_objSession.Stores.AddPSTStore(Path.Combine(m_strServer, strPST + ".pst"), 1, strPST);

                Application.DoEvents();
                foreach (RDOFolder folder in m_objPstStore.IPMRootFolder.Folders)
                {
                    folder.Delete();
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class createPst() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Keeps m_arrUserMailbox equal to the checked mailbox nodes. Checking the root checks and
        /// adds every child, unchecking it clears them, and unchecking one child under a checked
        /// root unchecks the root alone. Each Checked assignment below raises this handler again,
        /// nested, for the node it changes.
        /// </summary>
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (m_bIsDemoVersion)
                {
                    // In demo mode a checked root is reverted at once; the nested event for the
                    // unchecked root also lands here and returns.
                    if (e.Node.Text == treeView1.Nodes[0].Text)
                    {
                        if (e.Node.Checked)
                            e.Node.Checked = false;
                        return;
                    }
                    Application.DoEvents();
                    // With one mailbox already listed, a second check is reverted; the nested
                    // unchecked event then removes that node's text, which is not in the list.
                    if ((m_arrUserMailbox.Count > 0) && e.Node.Checked)
                    {
                        MessageBox.Show("Demo version allows only 1 mailbox to select.", Ui.AlertContext.AlertCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        e.Node.Checked = false;
                        return;
                    }
                }

                // Consumes the root uncheck made by the child path below, so the remaining
                // children keep their checks and stay in the list.
                if (treeView1_AfterCheck_flag == true)
                {
                    treeView1_AfterCheck_flag = false;
                    return;
                }

                if (e.Node.Text == treeView1.Nodes[0].Text)
                {
                    if (e.Node.Checked)
                    {

                        // Each child's nested event adds it too; the Contains test here stops a
                        // second copy.
                        foreach (TreeNode tn in treeView1.Nodes[0].Nodes)
                        {
                            tn.Checked = true;
                            if (!m_arrUserMailbox.Contains(tn.Text))
                                m_arrUserMailbox.Add(tn.Text);
                        }
                    }
                    else if (!e.Node.Checked)
                    {
                        foreach (TreeNode tn in treeView1.Nodes[0].Nodes)
                        {
                            tn.Checked = false;
                            m_arrUserMailbox.Remove(tn.Text);
                        }
                    }
                    return;
                }
                else if (e.Node.Checked)
                {
                    if (!m_arrUserMailbox.Contains(e.Node.Text))
                        m_arrUserMailbox.Add(e.Node.Text);
                }
                else if (!e.Node.Checked)
                {
                    // Unchecking a single child is the only change that moves the root; checking
                    // all children back does not re-check it.
                    if (e.Node.Parent.Checked)
                    {
                        treeView1_AfterCheck_flag = true;
                        e.Node.Parent.Checked = false;

                    }
                    m_arrUserMailbox.Remove(e.Node.Text);
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class tvwExchDomain_AfterCheck() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Ignores the root, then shows the count captions, names the mailbox, zeroes the totals
        /// and reads the mailbox on the UI thread, with DoEvents keeping the form responsive during
        /// the walk.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node.Text == treeView1.Nodes[0].Text)
                {
                    return;
                }

                setVisibleTrue();
                string strMbox = e.Node.Text;
                labRunningFrom.Text = strMbox;

                TotalFolders = 0;
                TotalEmails = 0;
                TotalContacts = 0;
                TotalCalendars = 0;
                TotalTasks = 0;
                TotalNotes = 0;
                TotalJournals = 0;

                readMailbox(strMbox);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class tvwExchDomain_AfterSelect() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Opens the named mailbox in a fresh session, using Ui.AlertContext.ExchangeServerName
        /// when it is set and the typed server otherwise, and counts the folders of each store
        /// whose name does not contain "Public Folders". The name test is case-sensitive.
        /// </summary>
        private void readMailbox(string mailbox)
        {
            try
            {
                // A session left open by an earlier failed read is closed before it is replaced.
                if (m_objSessionNew != null && m_objSessionNew.LoggedOn)
                {
                    m_objSessionNew.Logoff();
                }
                m_objSessionNew = new RDOSessionClass();

                if (Ui.AlertContext.ExchangeServerName != "" && Ui.AlertContext.ExchangeServerName != null)
                {
                    m_objSessionNew.LogonExchangeMailbox(mailbox, Ui.AlertContext.ExchangeServerName);
                }
                else
                {
                    m_objSessionNew.LogonExchangeMailbox(mailbox, m_strDSServer);
                }
                Application.DoEvents();
                foreach (RDOStore mdb in m_objSessionNew.Stores)
                {

                    Application.DoEvents();

                    if (!mdb.Name.Contains("Public Folders"))  //skipping the Public Folders
                    {
                        RDOStore store = mdb;
                        // Counting starts below the IPM root, so the root folder itself adds
                        // nothing to the totals.
                        iterateMailboxFolders(store.IPMRootFolder);
                    }
                }

                // Logoff runs here only on success. After an exception the session is left open
                // until the next selection closes it.
                m_objSessionNew.Logoff();
                m_objSessionNew = null;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class readMailbox() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Depth-first walk of the folders below the given one. Each subfolder adds one to
        /// TotalFolders and, by its default item type, its item count to one of six totals; folders
        /// of other types count only as folders. For an Inbox of 10 mails with one subfolder of 3,
        /// TotalFolders rises by 2 and TotalEmails by 13.
        /// </summary>
        private void iterateMailboxFolders(RDOFolder folder)
        {
            try
            {
                foreach (RDOFolder subfolder in folder.Folders)
                {
                    Application.DoEvents();

                    TotalFolders++;
                    labFolders.Text = TotalFolders.ToString();

                    if (subfolder.DefaultItemType == rdoItemType.olMailItem)
                    {
                        TotalEmails += subfolder.Items.Count;
                        labEmail.Text = TotalEmails.ToString();
                        Application.DoEvents();
                    }
                    else if (subfolder.DefaultItemType == rdoItemType.olAppointmentItem)
                    {
                        TotalCalendars += subfolder.Items.Count;
                        labCalendar.Text = TotalCalendars.ToString();
                        Application.DoEvents();
                    }
                    else if (subfolder.DefaultItemType == rdoItemType.olContactItem)
                    {
                        TotalContacts += subfolder.Items.Count;
                        labContact.Text = TotalContacts.ToString();
                        Application.DoEvents();
                    }
                    else if (subfolder.DefaultItemType == rdoItemType.olJournalItem)
                    {
                        TotalJournals += subfolder.Items.Count;
                        labJournal.Text = TotalJournals.ToString();
                        Application.DoEvents();
                    }
                    else if (subfolder.DefaultItemType == rdoItemType.olNoteItem)
                    {
                        TotalNotes += subfolder.Items.Count;
                        labNotes.Text = TotalNotes.ToString();
                        Application.DoEvents();
                    }
                    else if (subfolder.DefaultItemType == rdoItemType.olTaskItem)
                    {
                        TotalTasks += subfolder.Items.Count;
                        labTask.Text = TotalTasks.ToString();
                        Application.DoEvents();
                    }

                    Application.DoEvents();

                    // Recursion happens only for folders that have children; an exception inside a
                    // nested call ends that level's loop, and the caller goes on with its next
                    // folder.
                    if (subfolder.Folders.Count > 0)
                    {
                        iterateMailboxFolders(subfolder);
                    }

                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class iterateMailboxFolders() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }      

        /// <summary>
        /// Adds the mailbox's row to the current grid: its name followed by six pending images, one
        /// per status column. It touches the status window's grid, so exportMailboxes calls it
        /// through Invoke.
        /// </summary>
        private void addInitialRow(string strMailbox)
        {
            try
            {
                DataGridViewRowCollection dgRows = m_objStatusReport.grdvwCurrent.Rows;
                dgRows.Add(strMailbox, PrinoVex.ImportMigration.Properties.Resources.PendingBitmap(), PrinoVex.ImportMigration.Properties.Resources.PendingBitmap(), PrinoVex.ImportMigration.Properties.Resources.PendingBitmap(), PrinoVex.ImportMigration.Properties.Resources.PendingBitmap(), PrinoVex.ImportMigration.Properties.Resources.PendingBitmap(), PrinoVex.ImportMigration.Properties.Resources.PendingBitmap());
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class addInitialRow() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Re-enables this control once the export run has finished.
        /// </summary>
        private void enableParentForm()
        {
            try
            {
                this.Enabled = true;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class enableParentForm() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Enables the status window's OK button and sets its status text; called last but one in
        /// exportMailboxes.
        /// </summary>
        private void enableStatusOkBtn()
        {
            try
            {
                m_objStatusReport.btnOk.Enabled = true;
                m_objStatusReport.toolStripStatusLabel1.Text = "Completed Successfully.";
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class enableStatusOkBtn() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns how many rows remain in the current grid, or 0 if the grid cannot be read.
        /// </summary>
        private int checkDataGridStatus()
        {
            int iRowCount = 0;
            try
            {
                iRowCount = m_objStatusReport.grdvwCurrent.Rows.Count;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class checkDataGridStatus() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
            return iRowCount;
        }        

        /// <summary>
        /// Moves every row left in the current grid to the completed grid with "Error" in all six
        /// status columns, then empties the current grid. A row whose first cell is null throws,
        /// and the clear is then skipped.
        /// </summary>
        private void addErrorRowsToFinalGridView()
        {
            try
            {
                foreach (DataGridViewRow row in m_objStatusReport.grdvwCurrent.Rows)
                {
                    DataGridViewRowCollection dgRows = m_objStatusReport.grdvwComplete.Rows;
                    dgRows.Add(row.Cells[0].Value.ToString(), "Error", "Error", "Error", "Error", "Error", "Error");
                }
                m_objStatusReport.grdvwCurrent.Rows.Clear();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class addErrorRowsToFinalGridView() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }        

        /// <summary>
        /// Runs on the export thread with the status window that the exporters report to. Each
        /// mailbox's row is added before its PstExporter writes the PST; the status members run on
        /// the window's thread through their delegates.
        /// </summary>
        internal void exportMailboxes(StatusReport p_objStatusReport, string[] p_arrMailboxes, MailboxExport.PstExporter[] p_arrExporters, string p_strDestination, string p_strServer, bool p_bDeletedItems)
        {
            try
            {
                m_objStatusReport = p_objStatusReport;
                // Mailboxes and exporters are parallel arrays: exporter i handles mailbox i, so
                // p_arrExporters must have at least as many entries as p_arrMailboxes.
                for (int i = 0; i < p_arrMailboxes.Length; i++)
                {
                    m_objStatusReport.Invoke(new AddInitialRowDelegate(addInitialRow), p_arrMailboxes[i]);
                    // Each call returns before the next mailbox's pending row is added, so rows
                    // appear in array order.
                    p_arrExporters[i].ConvertMailboxToPst(p_arrMailboxes[i], p_strDestination, p_strServer, p_bDeletedItems);
                }

                // A row still in the current grid belongs to a mailbox whose export failed.
                if ((int)m_objStatusReport.Invoke(new CheckDataGridStatus(checkDataGridStatus)) > 0)
                {
                    m_objStatusReport.Invoke(new AddPendingRowsToFinalReport(addErrorRowsToFinalGridView));
                }
                // If anything above throws, the catch only logs, so these two final steps do not
                // run.
                m_objStatusReport.Invoke(new EnableOkBtn(enableStatusOkBtn));
                m_objStatusReport.Invoke(new EnableForm(enableParentForm));
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class exportMailboxes() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows the captions of the count labels; nothing shown here hides them again.
        /// </summary>
        private void setVisibleTrue()
        {
            label6.Visible = true;
            label22.Visible = true;
            label7.Visible = true;
            label3.Visible = true;
            label5.Visible = true;
            label1.Visible = true;
            label4.Visible = true;
            label8.Visible = true;

        }          

        /// <summary>
        /// Closing the host form ends the whole wizard, not just this step.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            m_objMainForm.Close();
        }

        /// <summary>
        /// Requires at least one checked mailbox, then replaces this step with the date-filter
        /// step. When m_flagDateFilter is 0 a new control is built from the current list, server
        /// and demo flag; otherwise the control already held by the main form is shown again.
        /// </summary>
        public void btn_Next_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_arrUserMailbox.Count == 0)
                {
                    MessageBox.Show("Please select the mailboxes to proceed further.", Ui.AlertContext.AlertCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                m_objMainForm.contentPanel.Controls.Clear();
                //New User Control for Date Filter Options
                if (m_objMainForm.m_flagDateFilter == 0)
                {
                    m_objMainForm.m_DatefilterUC = new UsrCntl_DateFilter(m_arrUserMailbox, m_objMainForm, m_bIsDemoVersion, m_strDSServer);
                    m_objMainForm.m_DatefilterUC.Dock = DockStyle.Fill;
                    m_objMainForm.contentPanel.Controls.Add(m_objMainForm.m_DatefilterUC);
                    Application.DoEvents();
                }
                else //Already intitalised
                {
                    // The existing control keeps the list, server and demo flag it was built with.
                    m_objMainForm.m_DatefilterUC.Dock = DockStyle.Fill;
                    m_objMainForm.contentPanel.Controls.Add(m_objMainForm.m_DatefilterUC);
                    m_objMainForm.m_flagDateFilter = 1;
                }

            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class btn_Next_Click() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }

        }

        /// <summary>
        /// Clears the panel and builds a new migration-options step; nothing from this step is
        /// passed back.
        /// </summary>
        private void btn_Previous_Click(object sender, EventArgs e)
        {
            try
            {
                Application.DoEvents();
                m_objMainForm.contentPanel.Controls.Clear();
                //Create New User Control for Migration Options
                MigrationOptionUsrControl objmigrationOptionUsrControl = new MigrationOptionUsrControl(m_objMainForm, m_bIsDemoVersion);
                objmigrationOptionUsrControl.Dock = DockStyle.Fill;
                m_objMainForm.contentPanel.Controls.Add(objmigrationOptionUsrControl);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class btn_Previous_Click() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Enter with text in the box runs the same log-on as the button; Enter on an empty box
        /// does nothing.
        /// </summary>
        private void txtServerName_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    Application.DoEvents();

                    if (txtServerName.Text != string.Empty)
                    {
                        btnLogOn_Click(sender, e);
                    }
                    else
                    {
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("ExportToPstUsrCntrl class txtServerName_KeyDown() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        /// <summary>
        /// On every key release, re-reads the remembered log-on from the file into savedLogon,
        /// whatever has been typed. When the typed text equals the remembered server exactly, that
        /// name becomes the box's only autocomplete suggestion.
        /// </summary>
        private void txtServerName_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                Application.DoEvents();
                if (txtServerName.Text == null)
                    return;

                string filePath = Application.StartupPath + "\\" + Filename;

                if (File.Exists(filePath))
                {
                    m_objLogFile.Error("file exists:" + filePath);

                    txtServerName.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    txtServerName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                    AutoCompleteStringCollection srcSrv = new AutoCompleteStringCollection();

                    savedLogon = new SerializationImport();
                    // ReadLine returns null past the end of the file, so a file shorter than three
                    // lines leaves the missing fields null.
                    using (StreamReader reader = new StreamReader(filePath))
                    {
                        savedLogon.StrSrzServerName = reader.ReadLine();
                        savedLogon.StrSrzUserName = reader.ReadLine();
                        savedLogon.StrSrzDomainName = reader.ReadLine();
                    }

                    if (txtServerName.Text == savedLogon.StrSrzServerName)
                    {
                        strlastServerName = savedLogon.StrSrzServerName;
                        Application.DoEvents();
                        // A new collection is built each time, so the suggestion list holds only
                        // this one server name.
                        srcSrv.Add(strlastServerName);
                        txtServerName.AutoCompleteCustomSource = srcSrv;
                        g_LastTextLen = 1;
                    }
                }
                else
                {
                    Application.DoEvents();
                    m_objLogFile.Error("filedoesnot exists");
                }
            }
            catch (Exception ex)
            {
                if (ex.Message == "Attempting to deserialize an empty stream.")
                {
                    Application.DoEvents();
                    return;
                }
                m_objLogFile.Error("ExportToPstUsrCntrl class txtServerName_KeyUp() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }

        }




        #endregion

        /// <summary>
        /// Signatures for the Control.Invoke calls in exportMailboxes, which run the matching
        /// status methods on the status window's thread.
        /// </summary>
        public delegate void AddInitialRowDelegate(string mailbox);
        public delegate void EnableForm();
        public delegate void EnableOkBtn();
        /// <summary>
        /// Invoke returns object, so exportMailboxes casts this delegate's result back to int.
        /// </summary>
        public delegate int CheckDataGridStatus();
        public delegate void AddPendingRowsToFinalReport();
    }
}
