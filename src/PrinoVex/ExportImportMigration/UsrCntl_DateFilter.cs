/*
 * Collects the export options for the chosen mailboxes and starts the export. Export checks the
 * destination, opens a StatusReport, builds one PstExporter per mailbox from the current check
 * boxes and date pickers, then disables this control and passes everything to a background thread.
 * That thread runs MainForm's export view and, once it returns, enables this control again through
 * Invoke. Previous puts the export view back into MainForm's content panel.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using log4net;
using MailboxExport;

namespace PrinoVex.ExportImportMigration
{
    /// <summary>
    /// The export options step: destination folder, date filter, item types, deleted items and
    /// delete after export. Export writes one PST per mailbox on a thread of its own and shows the
    /// progress in a StatusReport.
    /// </summary>
    public partial class UsrCntl_DateFilter : UserControl
    {
        public static ILog m_objLogFile = LogManager.GetLogger("UsrCntl_DateFilter class");
        /// <summary>The text form of a date that PstExporter's ReceivedTime restriction compares.</summary>
        const string DateFormat = "MM/dd/yyyy HH:mm:ss";
        /// <summary>
        /// Mailbox names for the export; btnExport_Click copies them with ToArray(typeof(string)),
        /// so every element must be a string or that cast throws and the catch logs it.
        /// </summary>
        ArrayList m_arrMailboxes;
        /// <summary>
        /// Supplies contentPanel and m_ExprttopstUC, used for going back a step and for running the
        /// export itself.
        /// </summary>
        MainForm m_objMainForm;
        bool m_bIsDemoVersion;
        string m_strServer;

        /// <summary>
        /// Only stores its arguments; nothing is read from them until a button is clicked.
        /// </summary>
        public UsrCntl_DateFilter(ArrayList p_arrMailboxes, MainForm p_objMainForm, bool p_bIsDemoVersion, string p_strServer)
        {
            InitializeComponent();
            m_arrMailboxes = p_arrMailboxes;
            m_objMainForm = p_objMainForm;
            m_bIsDemoVersion = p_bIsDemoVersion;
            m_strServer = p_strServer;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                // Only OK changes the text box; a cancelled dialog leaves any typed path as it
                // was.
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                    txtDestination.Text = folderBrowserDialog1.SelectedPath;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("UsrCntl_DateFilter class btnBrowse_Click() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        private void chkDateFilter_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Both pickers follow the check box together, so a date can only be edited while
                // the filter is on.
                dtpFrom.Enabled = dtpTo.Enabled = chkDateFilter.Checked;
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("UsrCntl_DateFilter class chkDateFilter_CheckedChanged() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            try
            {
                // Clearing first leaves the previous step as the panel's only control, docked to
                // fill it.
                m_objMainForm.contentPanel.Controls.Clear();
                m_objMainForm.m_ExprttopstUC.Dock = DockStyle.Fill;
                m_objMainForm.contentPanel.Controls.Add(m_objMainForm.m_ExprttopstUC);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("UsrCntl_DateFilter class btnPrevious_Click() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                // Trimmed, so a path of only spaces counts as empty and stops the export here.
                string strDestination = txtDestination.Text.Trim();
                if (strDestination == "")
                {
                    MessageBox.Show("Please select the destination folder.", Ui.AlertContext.AlertCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                StatusReport objStatusReport = new StatusReport();
                objStatusReport.Show();

                // The exporters take their options here, on the UI thread; the thread only runs them.
                string[] arrMailboxes = (string[])m_arrMailboxes.ToArray(typeof(string));
                // One exporter for each mailbox, index for index with arrMailboxes, each carrying
                // the same options.
                PstExporter[] arrExporters = new PstExporter[arrMailboxes.Length];
                for (int i = 0; i < arrMailboxes.Length; i++)
                    arrExporters[i] = createExporter(objStatusReport);
                bool bDeletedItems = chkDeletedItems.Checked;
                // Disabled so the options and the Export button cannot be used while the thread
                // runs; exportMailboxes enables it again.
                this.Enabled = false;

                Thread objThread = new Thread(delegate() { exportMailboxes(objStatusReport, arrMailboxes, arrExporters, strDestination, bDeletedItems); });
                // A background thread does not keep the process alive if the application is closed
                // mid-export.
                objThread.IsBackground = true;
                objThread.Start();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("UsrCntl_DateFilter class btnExport_Click() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }

        private PstExporter createExporter(StatusReport p_objStatusReport)
        {
            PstExporter objExporter = new PstExporter(p_objStatusReport);
            objExporter.ExportContacts = chkContacts.Checked;
            objExporter.ExportCalendar = chkCalendar.Checked;
            objExporter.ExportJournal = chkJournal.Checked;
            objExporter.ExportTasks = chkTasks.Checked;
            objExporter.ExportNotes = chkNotes.Checked;
            objExporter.DeleteAfterExport = chkDeleteAfterExport.Checked;
            // With the filter off, no date properties are set on the exporter.
            if (chkDateFilter.Checked)
            {
                // From the start of the first day to the last second of the last day.
                objExporter.FilterByDate = true;
                objExporter.UseSearchFolder = true;
                // The invariant culture keeps the '/' and ':' separators of DateFormat whatever
                // the user's regional settings are. A From day becomes that day at 00:00:00, and a
                // To day D becomes D plus one day minus one second, so D 23:59:59, which includes
                // the whole of the last day.
                objExporter.StartDate = dtpFrom.Value.Date.ToString(DateFormat, CultureInfo.InvariantCulture);
                objExporter.EndDate = dtpTo.Value.Date.AddDays(1).AddSeconds(-1).ToString(DateFormat, CultureInfo.InvariantCulture);
            }
            return objExporter;
        }

        /// <summary>
        /// The export thread: the export view runs the export and its status window, then this
        /// step is enabled again.
        /// </summary>
        private void exportMailboxes(StatusReport p_objStatusReport, string[] arrMailboxes, PstExporter[] arrExporters, string strDestination, bool bDeletedItems)
        {
            try
            {
                // Runs on the worker thread, so the UI stays responsive while the export view
                // works through the mailboxes.
                m_objMainForm.m_ExprttopstUC.exportMailboxes(p_objStatusReport, arrMailboxes, arrExporters, strDestination, m_strServer, bDeletedItems);
                // A control may only be changed on the thread that created it, so the re-enable is
                // marshalled back with Invoke.
                this.Invoke(new MethodInvoker(delegate() { this.Enabled = true; }));
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("UsrCntl_DateFilter class exportMailboxes() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }
    }
}
