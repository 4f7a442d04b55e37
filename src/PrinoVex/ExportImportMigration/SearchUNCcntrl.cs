using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using AppLogging;

namespace PrinoVex.ExportImportMigration
{
    /// <summary>
    /// The files ticked in the search, by machine, with the paths the import opens: this machine's
    /// as they are, another machine's through its administrative share (\\HOST\c$\...).
    /// </summary>
    public partial class SearchUNCcntrl : UserControl
    {
        /// <summary>
        /// Shares made for the import; administrative shares need none, so it stays empty.
        /// </summary>
        public Hashtable m_hstblSharedel = new Hashtable();
        private ArrayList m_arrFiles = new ArrayList();
        private PrinoVex_Search m_objSearchForm;

        public SearchUNCcntrl(PrinoVex_Search form, string user, string domain, string localPath, string password)
        {
            InitializeComponent();
            m_objSearchForm = form;
        }

        /// <summary>
        /// Lists the files of <paramref name="files"/> (host name to ArrayList of FileEntry).
        /// </summary>
        public void ListFiles(ref Hashtable files)
        {
            try
            {
                ArrayList hosts = new ArrayList(files.Keys);
                hosts.Sort();
                foreach (string host in hosts)
                    foreach (FileEntry entry in (ArrayList)files[host])
                    {
                        string dir = entry.FilePath;
                        // the search reports another machine's folders through its share already
                        string path = dir.TrimEnd('\\', '/') + (dir.Contains("/") ? "/" : "\\") + entry.FileName;
                        m_arrFiles.Add(path);
                        lvFiles.Items.Add(new ListViewItem(new string[] { host, path, entry.FileSize })).Tag = path;
                    }
            }
            catch (Exception ex)
            {
                AppLogger.LogException("SearchUNCcntrl", "ListFiles", ex);
            }
        }

        /// <summary>
        /// The paths still listed; the same list that Remove edits.
        /// </summary>
        public ArrayList getFiles()
        {
            return m_arrFiles;
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            try
            {
                foreach (ListViewItem item in new ArrayList(lvFiles.SelectedItems))
                {
                    m_arrFiles.Remove(item.Tag);
                    lvFiles.Items.Remove(item);
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogException("SearchUNCcntrl", "btnRemove_Click", ex);
            }
        }

        private void btnFinish_Click(object sender, EventArgs e)
        {
            try
            {
                m_objSearchForm.DialogResult = DialogResult.OK;
                m_objSearchForm.Close();
            }
            catch (Exception ex)
            {
                AppLogger.LogException("SearchUNCcntrl", "btnFinish_Click", ex);
            }
        }
    }
}
