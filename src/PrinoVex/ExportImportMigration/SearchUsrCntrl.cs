/*
 * A search page that lists domain hosts in a checkable tree, validates credentials and a path,
 * then builds a SearchManager for pst files on the checked hosts. On construction a worker thread
 * fetches the domain name and host names, optionally pinging each, and the tree is built from that
 * result once the thread is joined. Checking hosts fills listSearchMachine. Search-manager events
 * are marshalled onto the UI thread to add deduplicated rows and to restore the buttons when the
 * search ends. Next groups the checked rows by host and swaps this control for a SearchUNCcntrl,
 * keeping its file list and share table for getFiles and ShareDel.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using PrinoVex.Gadgets;
using AppLogging;
using DomainDiscovery;

namespace PrinoVex.ExportImportMigration
{
    public partial class SearchUsrCntrl : UserControl
    {
        public delegate void UpdateDomainInfoInTreeView();
        /// <summary>
        /// Share table taken from the UNC control after Next; it stays null until that control
        /// reports at least one share, and ShareDel returns it.
        /// </summary>
        private Hashtable m_hstblShareDel;
        private SearchUNCcntrl srchUNCContrl;
        /// <summary>
        /// File list returned by the UNC control after Next, exposed through getFiles and emptied
        /// at the start of each new search.
        /// </summary>
        private ArrayList SrchFileAfterDel;
        private PrinoVex_Search objSearchForm;
        // count will increase in case of every file added in search listing (Datagridview)
        private int count = 0;
        private DomainBrowser objDomInfo;
        private TreeNode domainNode;
        /// <summary>
        /// Search inputs captured once Search passes validation and reused by Next to build the UNC
        /// control; domainName comes from the domain lookup at construction.
        /// </summary>
        private string LocalPath, u_name, passwd, domainName;
        /// <summary>
        /// Upper-case host names currently checked in the tree, in the order they were checked; the
        /// check handler refuses duplicates.
        /// </summary>
        private ArrayList listSearchMachine;
        private SearchManager objSearchManager;
        /// <summary>
        /// Keys of the form host\filename for rows toggled on by a cell click, removed again when
        /// the row is toggled off.
        /// </summary>
        private ArrayList arryChkselected;
        /// <summary>
        /// Maps a grid row index to the checkbox value last set by a cell click, so the next click
        /// on that row flips it; cleared with the grid on each search.
        /// </summary>
        private Hashtable chkSelected;
        /// <summary>
        /// Keys are "folder\filename;hostname" for every row added since the last search, so the same file
        /// reported twice by the search appears only once.
        /// </summary>
        private Hashtable rowKeys;

        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private Panel panel2;
        private Button btnCancel;
        private Button btnExit;
        private Button btnNext;
        private Button btnSearch;
        private ImageList imageList1;
        private Label lblfilesearch;
        public TreeView trvSearch;
        public DataGridView dgvFiles;
        public ProgressBar progressBar;
        private GroupBox groupBox1;
        public TextBox txtUN;
        private Label lblUserName;
        public TextBox txtpass;
        private Label lblPassword;
        private GroupBox gpLocal;
        private Label lblPattern;
        public TextBox txtPattern;
        private Label label1;
        public TextBox txtPath;
        private Splitter splitter1;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label2;
        internal Label countLabel;
        private DataGridViewCheckBoxColumn chkSelect;
        private DataGridViewTextBoxColumn colHostName;
        private DataGridViewTextBoxColumn colFileName;
        private DataGridViewTextBoxColumn colFilePath;
        private DataGridViewTextBoxColumn colFileSize;

        /// <summary>
        /// Parameterless construction: the collections are ready, but the domain tree stays empty
        /// and no owning search form is set.
        /// </summary>
        public SearchUsrCntrl()
        {
            InitializeComponent();
            listSearchMachine = new ArrayList();
            arryChkselected = new ArrayList();
            chkSelected = new Hashtable();
            rowKeys = new Hashtable();
        }
        /// <summary>
        /// Builds the domain tree before storing the owning form, so Next and Exit can use
        /// objSearchForm only once construction has finished.
        /// </summary>
        public SearchUsrCntrl(PrinoVex_Search p_objSearchForm)
        {
            InitializeComponent();
            listSearchMachine = new ArrayList();
            arryChkselected = new ArrayList();
            chkSelected = new Hashtable();
            rowKeys = new Hashtable();


            try
            {
                // The worker is joined straight away, so the constructor blocks until every host
                // has been listed and, if enabled, pinged; UpdateInterface relies on
                // domainNode being built by then.
                Thread th = new Thread(new ThreadStart(GetDomainInfo));
                th.Start();
                th.Join();
                // If GetDomainInfo failed before domainNode was set, this adds a null node,
                // and the resulting exception is swallowed, leaving the tree empty.
                UpdateInterface();

            }
            catch (Exception)
            {
            }

            objSearchForm = p_objSearchForm;
        }

        # region update domain and machine info in tree view
        /// <summary>
        /// Adds the root built by GetDomainInfo and turns on checkboxes so hosts can be chosen;
        /// Next stays disabled until a search finishes.
        /// </summary>
        private void UpdateInterface()
        {
            try
            {
                trvSearch.Nodes.Add(domainNode);
                trvSearch.CheckBoxes = true;
                btnNext.Enabled = false;
            }
            catch (Exception)
            {
            }



        }

        /// <summary>
        /// Runs on the worker thread. It fetches the domain name and makes it the upper-cased root,
        /// then adds one child per host name. When pinging is on, only hosts that answer are added.
        /// Any failure is logged, and the tree keeps whatever was built up to that point.
        /// </summary>
        private void GetDomainInfo()
        {
            try
            {
                AppLogger.LogInformation("------------Searching for Computer Domain------------------------");

                ArrayList hostNames;
                objDomInfo = new DomainBrowser();

                domainName = objDomInfo.GetDomainName();

                domainNode = new TreeNode(domainName.ToUpper());

                AppLogger.LogInformation("------------Searching for Machines------------------------");
                hostNames = objDomInfo.GetHostNames();
               
                // Image indexes into imageList1 as used here: 11 for the domain root, 10 for a
                // host that answered a ping, 9 for a host listed without pinging.
                domainNode.SelectedImageIndex = 11;
                domainNode.ImageIndex = 11;

                for (int iLoop= 0 ; iLoop < hostNames.Count;iLoop++)
                {
                    string Hostname = hostNames[iLoop].ToString();

                    // The setting is read for every host and compared case-sensitively, so only
                    // the exact text "true" turns pinging on; otherwise every host is listed
                    // whether reachable or not.
                    if (ConfigurationManager.AppSettings["MachinePing"].ToString() == "true")
                    {
                        // Ping.Send takes this timeout in milliseconds, so a host must answer
                        // within a second to be listed.
                        int timeOut = 1000;
                        PingReply reply = null;
                        String PingStatus = null;
                        // A ping exception is logged and leaves PingStatus null, so that host is
                        // left out of the tree.
                        try
                        {
                            using (Ping pinger = new Ping())
                            {
                                reply = pinger.Send(Hostname, timeOut);
                                PingStatus = reply.Status.ToString();
                            }
                        }
                        catch (Exception EX1)
                        {
                            AppLogger.LogException("SearchNotifier", "AddSearchResult for Ping", EX1);
                        }
                        // Timeouts and every other non-Success status also leave the host out.
                        if (PingStatus == "Success")
                        {
                            TreeNode objtree = new TreeNode(Hostname.ToUpper());

                            objtree.ImageIndex = 10;
                            objtree.SelectedImageIndex = 10;

                            domainNode.Nodes.Add(objtree);

                        }
                    }
                    else
                    {
                        TreeNode objtree = new TreeNode(Hostname.ToUpper());

                        // Unpinged hosts set no SelectedImageIndex, so selecting one shows the
                        // tree's default selected image.
                        objtree.ImageIndex = 9;
                      
                        domainNode.Nodes.Add(objtree);

                    }

                }

                btnCancel.Enabled = false;

                // Expanded here so every host is visible as soon as the root is added to the tree.
                domainNode.ExpandAll();
            }
            catch (Exception ex)
            {
                AppLogger.LogException("SearchUsrCntrl", "GetDomainInfo", ex);
            }
        }
        # endregion

        # region Cancel Ctrl Event
        /// <summary>
        /// This function call when we clcik on cancel button.
        /// it will stop search operation and back to main form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel is enabled only in btnSearch_Click, just before objSearchManager is assigned;
            // disabling it first keeps a second click from cancelling again.
            btnCancel.Enabled = false;
            objSearchManager.CancelSearch(true);

            // signal searching thread to start searching process
            SearchNotification.SearchNotifier.dataAvailable.Set();
        }
        # endregion

        # region Search Ctrl Event
        /// <summary>
        /// Resets the grid and selection state, validates inputs, normalises the path and builds a
        /// SearchManager for pst files on the checked hosts with its three event handlers attached.
        /// A single checked host equal to this machine counts as a local search and needs only a
        /// path. Any other selection needs a user name, a password and a drive-style path.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            try
            {
                // Null until the first Next.
                if (SrchFileAfterDel != null)
                {
                    SrchFileAfterDel.Clear();
                }


                countLabel.Visible = false;
                countLabel.Text = "PST Count : 0";
                btnNext.Enabled = false;
                Globals.RunState.Threading = false;
                Globals.RunState.IsEnabled = false;
                // Lets the hidden count label and disabled Next repaint before the grid is
                // cleared.
                Application.DoEvents();
                if (dgvFiles.Rows.Count != 0)
                {
                    dgvFiles.Rows.Clear();
                }
                // Cleared together with the grid: rowKeys so a re-found file can be listed again,
                // and chkSelected because its keys are row indexes of the old rows.
                rowKeys.Clear();
                chkSelected.Clear();

                AppLogger.LogInformation("------------Searching for files------------------------");


                if (listSearchMachine.Count == 0)
                {
                    Util.ShowAlert(Ui.AlertContext.AlertCaption, "Please select a machine.");
                    return;
                }
                // Both sides are upper-cased, so case differences in the machine name do not
                // matter; tree host names are already upper case.
                if (listSearchMachine.Count == 1 && Environment.MachineName.ToUpper() == listSearchMachine[0].ToString().ToUpper())
                {
                    if (txtPath.Text == string.Empty)
                    {
                        Util.ShowAlert(Ui.AlertContext.AlertCaption, "Please provide the local path.");
                        return;
                    }
                }
                else
                {
                    if (txtUN.Text == string.Empty)
                    {
                        Util.ShowAlert(Ui.AlertContext.AlertCaption, "Please provide the username.");
                        return;
                    }

                    if (txtpass.Text == string.Empty)
                    {
                        Util.ShowAlert(Ui.AlertContext.AlertCaption, "Please provide the password.");
                        return;
                    }
                    if (txtPath.Text == string.Empty)
                    {
                        Util.ShowAlert(Ui.AlertContext.AlertCaption, "Please provide the local path (For example c:).");
                        return;
                    }
                    // Only a colon is checked, so "c:" and "d:\data" pass while "\\server\share"
                    // is refused.
                    if (!txtPath.Text.Contains(":"))
                    {
                        Util.ShowAlert(Ui.AlertContext.AlertCaption, "Please provide the local path (For example c:).");
                        return;
                    }
                }

                btnCancel.Visible = true;
                btnCancel.Enabled = true;

                lblfilesearch.Visible = true;
                progressBar.Visible = true;

                LocalPath = txtPath.Text;
                // All trailing backslashes are trimmed and exactly one is added: "c:" becomes
                // "c:\" and "d:\data\\" becomes "d:\data\".
                LocalPath = LocalPath.TrimEnd('\\') + "\\";

                u_name = txtUN.Text;
                passwd = txtpass.Text;
                string filetype = "pst";

                // Resetting before the new manager exists keeps a cancel from the last search from
                // making invokeUpdateGridView drop this search's rows.
                SearchManager.searchCancelEvt.Reset();

                objSearchManager = new SearchManager(listSearchMachine, LocalPath, u_name, passwd, domainName, filetype);

                // Handlers are attached to each new manager; the manager from an earlier search is
                // simply replaced in the field.
                objSearchManager.evntUpdateFileUI += new SearchManager.UpdateFileUI(m_srchmgr_evntUpdateFileUI);
                objSearchManager.evntUpdateStatus += new SearchManager.UpdateStatus(m_srchmgr_evntUpdateStatus);
                objSearchManager.evntChangeCursor += new SearchManager.ChangeCursor(changeCursor);
            }

            catch (Exception ex)
            {
                AppLogger.LogException("SearchUsrCntrl", "btnSearch_Click", ex);
            }
            // Reached after success or after a logged exception; the validation returns inside the
            // try skip it.
            btnSearch.Enabled = true;
        }

        /// <summary>
        /// Attached to evntChangeCursor but empty; FinishSearch is where the cursor is reset to the
        /// default.
        /// </summary>
        private void changeCursor()
        {

        }

        # endregion
        # region Next Ctrl Event
        /// <summary>
        /// Collects every checked row into fileHash keyed by host name, each value an ArrayList of
        /// FileEntry(path, name, size); rows from HOST1, HOST1 and HOST2 give two keys holding
        /// lists of two and one. With no checked row it alerts and stays. Otherwise it replaces the
        /// search form's panel content with a SearchUNCcntrl built from the search inputs and hands
        /// it the grouped files.
        /// </summary>
        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                Hashtable fileHash = new Hashtable();

                bool slctd = false;

                for (int rwcnt = 0; rwcnt < dgvFiles.Rows.Count; rwcnt++)
                {
                    try
                    {
                        // The checkbox cell holds a bool, which prints as "True"; a row whose cell
                        // value is null throws, and that row alone is logged and skipped.
                        if (dgvFiles.Rows[rwcnt].Cells[0].Value.ToString() == "True")
                        {
                            slctd = true;
                            string hostname = dgvFiles.Rows[rwcnt].Cells[1].Value.ToString();
                            // Cell 2 holds the file name and cell 3 the path, as filled by
                            // invokeUpdateGridView.
                            string fileName = dgvFiles.Rows[rwcnt].Cells[2].Value.ToString();
                            string filePath = dgvFiles.Rows[rwcnt].Cells[3].Value.ToString();
                            string fileSize = dgvFiles.Rows[rwcnt].Cells[4].Value.ToString();

                            FileEntry item = new FileEntry(filePath, fileName, fileSize);
                            ArrayList arrSelected = (ArrayList)fileHash[hostname];
                            if (arrSelected == null)
                            {
                                arrSelected = new ArrayList();
                                fileHash.Add(hostname, arrSelected);
                            }
                            arrSelected.Add(item);
                        }
                    }
                    catch (Exception ex)
                    {
                        AppLogger.LogException("SearchUsrCntrl", "btnNext_Click", ex);
                    }

                }

                if (!slctd)
                {
                    Util.ShowAlert(Ui.AlertContext.AlertCaption, "Please select a file.");
                    return;
                }

                // Uses the inputs saved by the last validated search, not the current textbox
                // contents.
                srchUNCContrl = new SearchUNCcntrl(objSearchForm, u_name, domainName, LocalPath, passwd);
               
                srchUNCContrl.Dock = DockStyle.Fill;
                // Clearing the panel takes this control out of view; the new control fills the
                // panel in its place.
                objSearchForm.MainPanelSrch.Controls.Clear();
                objSearchForm.MainPanelSrch.Controls.Add(srchUNCContrl);
                srchUNCContrl.ListFiles(ref fileHash);

                // Read after ListFiles returns, so it holds the list as that control has it then.
                SrchFileAfterDel = srchUNCContrl.getFiles();
                // The share table is kept only when the UNC control made shares.
                if (srchUNCContrl.m_hstblSharedel.Count != 0)
                {
                    m_hstblShareDel = srchUNCContrl.m_hstblSharedel;
                }

            }
            catch (Exception ex)
            {
                AppLogger.LogException("SearchUsrCntrl", "btnNext_Click", ex);
            }
        }

        # endregion

        # region Exit Ctrl Event
        private void btnExit_Click(object sender, EventArgs e)
        {
            // Closes the owning search form passed to the constructor.
            objSearchForm.Close();
        }
        #endregion

        # region CheckBoxed Event for TreeView

        /// <summary>
        /// The root is recognised by matching its text with the first tree node. Checking the root
        /// checks every host, and each host's own AfterCheck then adds it to listSearchMachine;
        /// unchecking the root unchecks and removes every host. Checking a single host adds its
        /// name once, and unchecking it removes the name and clears the root's check.
        /// </summary>
        private void trvSearch_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (e.Node.Text == trvSearch.Nodes[0].Text)
                {
                    if (e.Node.Checked == true)
                    {
                        foreach (TreeNode subnode in trvSearch.Nodes[0].Nodes)
                        {
                            subnode.Checked = true;
                        }
                    }
                    else if (e.Node.Checked == false)
                    {
                        foreach (TreeNode subnode in trvSearch.Nodes[0].Nodes)
                        {
                            subnode.Checked = false;
                            // Also removed by the child's own handler; ArrayList.Remove of an
                            // absent item does nothing.
                            listSearchMachine.Remove(subnode.Text);
                        }
                    }
                    return;
                }


                if (e.Node.Checked == true)
                {
                    if (!listSearchMachine.Contains(e.Node.Text))
                    {
                        listSearchMachine.Add(e.Node.Text);
                    }
                }
                else if (e.Node.Checked == false)
                {
                    // Unchecking one host also unchecks the root. The handler is detached meanwhile,
                    // so the root's uncheck does not cascade to the other hosts.
                    if (e.Node.Parent.Checked == true)
                    {
                        trvSearch.AfterCheck -= trvSearch_AfterCheck;
                        e.Node.Parent.Checked = false;
                        trvSearch.AfterCheck += trvSearch_AfterCheck;
                    }

                    listSearchMachine.Remove(e.Node.Text);
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogException("SearchUsrCntrl", "trvSearch_AfterCheck", ex);
            }

        }
        # endregion

        #region DataGridView Related Events

        /// <summary>
        /// Flips the row's checkbox on every data-cell click, using chkSelected to remember the
        /// last value: the first click sets true, the second false, the third true again. The
        /// matching host\filename key is added to or removed from arryChkselected each time.
        /// </summary>
        private void dgvFiles_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // A click on a column header (row -1) toggles nothing; any other cell click
                // toggles the checkbox of its row, the current one.
                if (e.RowIndex < 0)
                    return;
                // Uses the current row, which clicking a cell has just made current, rather than
                // e.RowIndex.
                int rowIndex = dgvFiles.CurrentRow.Index;
                this.dgvFiles.Rows[rowIndex].Selected = true;

                if (chkSelected.Contains(rowIndex))
                {
                    Boolean cVal = ((Boolean)chkSelected[rowIndex]);
                    if (cVal == true)
                    {
                        dgvFiles.Rows[rowIndex].Cells[0].Value = false;
                        // Remove followed by Add replaces the stored value; Hashtable.Add would
                        // throw on a key that already exists.
                        chkSelected.Remove(rowIndex);
                        chkSelected.Add(rowIndex, dgvFiles.Rows[rowIndex].Cells[0].Value);

                        // Cell 1 is the host and cell 2 the file name, so the key looks like
                        // HOST1\mail.pst.
                        string fileValue = dgvFiles.Rows[rowIndex].Cells[1].Value.ToString() + "\\" + dgvFiles.Rows[rowIndex].Cells[2].Value.ToString();
                        arryChkselected.Remove(fileValue);


                    }
                    else
                    {
                        dgvFiles.Rows[rowIndex].Cells[0].Value = true;
                        chkSelected.Remove(rowIndex);
                        chkSelected.Add(rowIndex, dgvFiles.Rows[rowIndex].Cells[0].Value);

                        string fileValue = dgvFiles.Rows[rowIndex].Cells[1].Value.ToString() + "\\" + dgvFiles.Rows[rowIndex].Cells[2].Value.ToString();
                        arryChkselected.Add(fileValue);
                    }
                }
                else
                {
                    dgvFiles.Rows[rowIndex].Cells[0].Value = true;
                    chkSelected.Add(rowIndex, dgvFiles.Rows[rowIndex].Cells[0].Value);

                    string fileValue = dgvFiles.Rows[rowIndex].Cells[1].Value.ToString() + "\\" + dgvFiles.Rows[rowIndex].Cells[2].Value.ToString();
                    arryChkselected.Add(fileValue);
                }

            }
            catch (Exception ex)
            {
                AppLogger.LogException("SearchUsrCntrl", "dgvFiles_CellClick", ex);
            }


        }

        #endregion

        # region Search Manager Event Handler

        /// <summary>
        /// Raised on the search manager's thread. Invoke runs invokeUpdateGridView on the UI thread
        /// and waits for it, so rows are added in the order reported.
        /// </summary>
        private void m_srchmgr_evntUpdateFileUI(string HostName, string filename, string filesize, string dir)
        {
            try
            {
                UpdateGridView delegateObj = new UpdateGridView(invokeUpdateGridView);
                this.Invoke(delegateObj, HostName, filename, filesize, dir);
            }
            catch (Exception ex)
            {
                AppLogger.LogException("SearchUsrCntrl", "m_srchmgr_evntUpdateFileUI", ex);
            }
        }

        private void invokeUpdateGridView(string HostName, string filename, string filesize, string filepath)
        {

            // WaitOne(0) tests the event without blocking; once the cancel event is set, later
            // results are ignored.
            if (!SearchManager.searchCancelEvt.WaitOne(0))
            {
                string chkDuplicate = filepath + "\\" + filename + ";" + HostName;
                if (!string.IsNullOrEmpty(chkDuplicate))
                {
                    if (rowKeys.ContainsKey(chkDuplicate) == false)
                    {
                        // Rows.Add returns the new row's index, which is kept in count and used to
                        // fill that row's cells.
                        count = dgvFiles.Rows.Add();
                        dgvFiles.Rows[count].Cells[0].Value = false;
                        dgvFiles.Rows[count].Cells[2].Value = filename;
                        dgvFiles.Rows[count].Cells[3].Value = filepath;
                        dgvFiles.Rows[count].Cells[1].Value = HostName;

                        dgvFiles.Rows[count].Cells[4].Value = filesize;
                        // Shows the total number of rows, so the label follows the grid size
                        // rather than the number just found.
                        countLabel.Text = "PST Count : " + (dgvFiles.Rows.Count).ToString();
                        rowKeys.Add(chkDuplicate, HostName);
                    }
                }
            }
        }
        /// <summary>
        /// Invoke moves the end-of-search UI reset onto the UI thread and waits for it.
        /// </summary>
        private void m_srchmgr_evntUpdateStatus()
        {

            this.Invoke(new UpdateProgressBar(FinishSearch));
        }

        /// <summary>
        /// Returns the control to its idle state: the progress label, bar and Cancel are hidden,
        /// the count is shown, and Next and Exit are enabled with the default cursor.
        /// </summary>
        private void FinishSearch()
        {
            try
            {
                lblfilesearch.Visible = false;
                progressBar.Visible = false;
                this.btnNext.Enabled = true;
                this.btnExit.Enabled = false;
                this.btnCancel.Enabled = false;
                countLabel.Visible = true;
                btnCancel.Visible = false;
                btnCancel.Enabled = false;
                lblfilesearch.Visible = false;
                progressBar.Visible = false;
                btnExit.Visible = true;
                this.btnExit.Enabled = true;
                Globals.RunState.IsEnabled = true;
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Null until a Next whose UNC control reported shares; a later Next with no shares leaves
        /// the earlier table in place.
        /// </summary>
        public Hashtable ShareDel()
        {
            return m_hstblShareDel;
        }

        public delegate void UpdateGridView(string HostName, string filename, string filesize, string filepath);

        public delegate void UpdateProgressBar();

        /// <summary>
        /// Files kept from the last Next, or null before any; a new search empties this list.
        /// </summary>
        internal ArrayList getFiles()
        {
            return SrchFileAfterDel;
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
