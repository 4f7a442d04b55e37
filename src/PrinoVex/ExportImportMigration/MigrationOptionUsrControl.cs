using System;
using System.Windows.Forms;
using log4net;

namespace PrinoVex.ExportImportMigration
{
    /// <summary>
    /// The first view: export mailboxes to PST files or import PST files into mailboxes.
    /// </summary>
    public partial class MigrationOptionUsrControl : UserControl
    {
        public static ILog m_objLogFile = LogManager.GetLogger("MigrationOptionUsrControl class");
        MainForm m_objMainForm;
        bool m_bIsDemoVersion;

        public MigrationOptionUsrControl(MainForm p_objMainForm, bool p_bIsDemoVersion)
        {
            InitializeComponent();
            m_objMainForm = p_objMainForm;
            m_bIsDemoVersion = p_bIsDemoVersion;
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                Control objView;
                if (rdbExport.Checked)
                {
                    // The export view is made once and kept in the main form, so its log-on and
                    // mailbox tree survive going back and forth.
                    if (m_objMainForm.m_flagExprttoPst == 0)
                    {
                        m_objMainForm.m_ExprttopstUC = new ExportToPstUsrCntrl(m_objMainForm, m_bIsDemoVersion);
                        m_objMainForm.m_flagExprttoPst = 1;
                    }
                    objView = m_objMainForm.m_ExprttopstUC;
                }
                else
                {
                    objView = new ImportToMailBoxUsrCntrl(m_objMainForm, m_bIsDemoVersion);
                }
                m_objMainForm.contentPanel.Controls.Clear();
                objView.Dock = DockStyle.Fill;
                m_objMainForm.contentPanel.Controls.Add(objView);
            }
            catch (Exception ex)
            {
                m_objLogFile.Error("MigrationOptionUsrControl class btnNext_Click() : " + ex.Message);
                m_objLogFile.Error("Stack Strace ::" + ex.StackTrace);
            }
        }
    }
}
