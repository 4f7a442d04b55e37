using System;
using System.Windows.Forms;
using log4net;

namespace PrinoVex.ExportImportMigration
{
    /// <summary>
    /// Shows the export of each mailbox: a row in grdvwCurrent while PstExporter works on it, then
    /// its item counts in grdvwComplete. btnOk is enabled once every mailbox is done.
    /// </summary>
    public partial class StatusReport : Form
    {
        public static ILog m_objLogFile = LogManager.GetLogger("StatusReport class");

        public StatusReport()
        {
            InitializeComponent();
            this.Text = Ui.AlertContext.AlertCaption + " - Export Status";
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                this.Close();
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("StatusReport class btnOk_Click() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }
    }
}
