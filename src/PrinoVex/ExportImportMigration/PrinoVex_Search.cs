using System;
using System.Windows.Forms;
using AppLogging;

namespace PrinoVex.ExportImportMigration
{
    /// <summary>
    /// Hosts the search for PST files (SearchUsrCntrl, then SearchUNCcntrl); closed with OK by
    /// Finish, after which the caller takes the files from m_objSearchCntrl.getFiles().
    /// </summary>
    public partial class PrinoVex_Search : Form
    {
        public SearchUsrCntrl m_objSearchCntrl;

        public PrinoVex_Search()
        {
            InitializeComponent();
            try
            {
                m_objSearchCntrl = new SearchUsrCntrl(this);
                m_objSearchCntrl.Dock = DockStyle.Fill;
                MainPanelSrch.Controls.Add(m_objSearchCntrl);
            }
            catch (Exception ex)
            {
                AppLogger.LogException("PrinoVex_Search", "PrinoVex_Search", ex);
            }
        }
    }
}
