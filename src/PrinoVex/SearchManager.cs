using System;
using System.Collections;
using System.IO;
using System.Threading;
using AppLogging;
using SearchNotification;

namespace PrinoVex
{
    /// <summary>
    /// Searches the chosen machines for files of one type on a thread of its own and hands each
    /// folder's files to a SearchNotifier, whose results are passed on as evntUpdateFileUI.
    /// </summary>
    class SearchManager
    {
        public static ManualResetEvent searchCancelEvt = new ManualResetEvent(false);
        public delegate void UpdateFileUI(string host, string filename, string filesize, string dir);
        public delegate void UpdateStatus();
        public delegate void ChangeCursor();
        public event UpdateFileUI evntUpdateFileUI;
        public event UpdateStatus evntUpdateStatus;
        public event ChangeCursor evntChangeCursor;

        private ArrayList m_machines;
        private string m_localPath, m_user, m_password, m_domain, m_filetype;
        private SearchNotifier m_notifier;
        private object m_lock = new object();
        // results added to the notifier and handed on; the search ends when they match
        private int m_added, m_handed;
        private bool m_walkDone, m_cancelled, m_ended;

        public SearchManager(ArrayList machines, string localPath, string user, string password, string domain, string filetype)
        {
            m_machines = new ArrayList(machines);
            m_localPath = localPath;
            m_user = user;
            m_password = password;
            m_domain = domain;
            m_filetype = filetype;
            m_notifier = new SearchNotifier();
            m_notifier.ResultFound += new SearchNotifier.SearchResultHandler(OnResultFound);
            Thread thrd = new Thread(new ThreadStart(Search));
            thrd.IsBackground = true;
            thrd.Start();
        }

        public void CancelSearch(bool CancelWhileRunning)
        {
            m_cancelled = true;
            searchCancelEvt.Set();
            EndIfDone(true);
        }

        private void Search()
        {
            try
            {
                // The caller subscribes to the events once the constructor has returned.
                for (int i = 0; i < 250 && evntUpdateStatus == null; i++)
                    Thread.Sleep(20);
                foreach (string machine in m_machines)
                {
                    if (m_cancelled)
                        break;
                    try
                    {
                        if (string.Compare(machine, Environment.MachineName, true) == 0)
                            Walk(machine, m_localPath.Replace('\\', Path.DirectorySeparatorChar));
                        else
                            using (new Impersonator(m_user, m_domain, m_password))
                                Walk(machine, "\\\\" + machine + "\\" + m_localPath.Replace(":", "$"));
                    }
                    catch (Exception ex)
                    {
                        AppLogger.LogException("SearchManager", "Search " + machine, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogException("SearchManager", "Search", ex);
            }
            lock (m_lock)
                m_walkDone = true;
            EndIfDone(false);
        }

        private void Walk(string machine, string dir)
        {
            if (m_cancelled)
                return;
            try
            {
                string[] files = Directory.GetFiles(dir, "*." + m_filetype);
                if (files.Length > 0)
                {
                    SearchResultGroup group = new SearchResultGroup();
                    group.StoreName = machine;
                    foreach (string file in files)
                        group.Items.Add(new SearchFileEntry(Path.GetFileName(file), dir, (int)Math.Min(new FileInfo(file).Length, int.MaxValue)));
                    lock (m_lock)
                        m_added += files.Length;
                    m_notifier.AddSearchResult(ref group);
                }
                // links and junctions are left out: they lead back into folders already walked
                foreach (string sub in Directory.GetDirectories(dir))
                    if ((File.GetAttributes(sub) & FileAttributes.ReparsePoint) == 0)
                        Walk(machine, sub);
            }
            catch (Exception ex)
            {
                AppLogger.LogException("SearchManager", "Walk " + dir, ex);
            }
        }

        private void OnResultFound(string storeName, string fileName, string size, string folder)
        {
            try
            {
                if (evntUpdateFileUI != null)
                    evntUpdateFileUI(storeName, fileName, size, folder);
            }
            catch (Exception ex)
            {
                AppLogger.LogException("SearchManager", "OnResultFound", ex);
            }
            lock (m_lock)
                m_handed++;
            EndIfDone(false);
        }

        /// <summary>
        /// Raises evntUpdateStatus once: on cancel, or when the walk is over and every result added
        /// has been handed on.
        /// </summary>
        private void EndIfDone(bool cancelled)
        {
            lock (m_lock)
            {
                if (m_ended || !(cancelled || (m_walkDone && m_handed == m_added)))
                    return;
                m_ended = true;
            }
            // wakes the notifier's thread so that it ends once the search control sets IsEnabled
            SearchNotifier.dataAvailable.Set();
            try
            {
                if (evntUpdateStatus != null)
                    evntUpdateStatus();
            }
            catch (Exception ex)
            {
                // the search window is gone (closed during the search): let the notifier end
                Globals.RunState.IsEnabled = true;
                AppLogger.LogException("SearchManager", "EndIfDone", ex);
            }
        }
    }
}
