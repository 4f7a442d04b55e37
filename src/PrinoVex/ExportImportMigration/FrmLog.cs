using System;
using System.IO;
using System.Windows.Forms;
using log4net;
using log4net.Appender;

namespace PrinoVex.ExportImportMigration
{
    /// <summary>
    /// Shows the log file that log4net writes.
    /// </summary>
    public partial class FrmLog : Form
    {
        public static ILog m_objLogFile = LogManager.GetLogger("FrmLog class");

        public FrmLog()
        {
            InitializeComponent();
        }

        private void FrmLog_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = Ui.AlertContext.AlertCaption + " - Log";
                foreach (IAppender objAppender in LogManager.GetRepository().GetAppenders())
                {
                    FileAppender objFileAppender = objAppender as FileAppender;
                    if (objFileAppender != null && File.Exists(objFileAppender.File))
                    {
                        // The appender keeps the file open, so it is read with shared access.
                        using (StreamReader reader = new StreamReader(new FileStream(objFileAppender.File, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                        {
                            txtLog.Text = reader.ReadToEnd();
                        }
                        txtLog.SelectionStart = txtLog.Text.Length;
                        txtLog.ScrollToCaret();
                        return;
                    }
                }
                txtLog.Text = "No log file has been written yet.";
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("FrmLog class FrmLog_Load() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }
    }
}
