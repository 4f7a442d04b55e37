/*
 * Exercises the PST search window: the machine tree read from the domain, the input checks behind
 * the search button, a real search of a temp folder on this machine, cancel and restart, the
 * notifier that passes results on, and the step that groups ticked files by host. Search results
 * reach the grid while messages are pumped. Tests therefore either pump with PumpUntil until
 * countLabel becomes visible, which marks a finished search, or let a DialogDriver tick inside the
 * modal loop of ShowDialog. Each grid row shows host, file name, folder and a size in KB.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using log4net.Appender;
using PrinoVex;
using PrinoVex.ExportImportMigration;
using Xunit;

namespace ExchangeImport.Tests
{
    /// <summary>Search for PST files: PrinoVex_Search, SearchUsrCntrl, SearchManager, SearchUNCcntrl.</summary>
    public class SearchTests
    {
        /// <summary>
        /// Upper-cased to match the host text shown in the tree and the grid for this machine.
        /// </summary>
        static readonly string Me = Environment.MachineName.ToUpper();

        static PrinoVex_Search Open()
        {
            PrinoVex_Search frm = new PrinoVex_Search();
            frm.Show();
            Application.DoEvents();
            return frm;
        }

        static void Tick(SearchUsrCntrl c, string host)
        {
            // Single throws if the host is missing from the domain node or appears there twice.
            c.trvSearch.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == host).Checked = true;
        }

        static void Click(object target, string handler)
        {
            TestSupport.Call(target, handler, null, EventArgs.Empty);
        }

        static string[] Rows(SearchUsrCntrl c)
        {
            // Each row becomes host|file|folder|size, skipping cell 0, the tick box; sorting makes
            // the comparison independent of the order results arrive in.
            return c.dgvFiles.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Skip(1).Select(x => x.Value))).OrderBy(s => s).ToArray();
        }

        static string Pst(string dir, string name, int size)
        {
            Directory.CreateDirectory(dir);
            // A zero-filled file of exactly size bytes, so the reported size depends only on size.
            File.WriteAllBytes(Path.Combine(dir, name), new byte[size]);
            return Path.Combine(dir, name);
        }

        [Fact]
        public void SearchListsThisMachinesPstFilesOnceAndFinishHandsThemBack()
        {
            string dir = TestSupport.NewFolder();
            // c.pst sits in a subfolder to prove the search recurses, and note.txt must not be
            // listed.
            string[] files = { Pst(dir, "a.pst", 3000), Pst(dir, "b.pst", 100), Pst(Path.Combine(dir, "sub"), "c.pst", 5000) };
            File.WriteAllText(Path.Combine(dir, "note.txt"), "not a pst");
            PrinoVex_Search frm = new PrinoVex_Search();
            SearchUsrCntrl c = frm.m_objSearchCntrl;
            string[] rows = null;
            string count = null;
            // step counts timer ticks of about 100 ms while ShowDialog runs. Tick 0 sets up the
            // search and returns false so the form is offered again. Later ticks wait for
            // countLabel; after about 300 ticks without it, the form is closed so the OK assertion
            // fails instead of hanging.
            int step = 0;
            using (new DialogDriver(f =>
            {
                if (f != frm) return false;
                if (step++ == 0)
                {
                    Tick(c, Me);
                    c.txtPath.Text = dir;
                    DialogDriver.Press(c, "Search");
                    return false;
                }
                if (!c.countLabel.Visible && step < 300) return false;
                if (!c.countLabel.Visible) { frm.Close(); return true; }
                rows = Rows(c);
                count = c.countLabel.Text;
                // Each row is made current and its cell-click handler is run for column 1, so that
                // all three files are chosen before Next, as the later getFiles check confirms.
                for (int i = 0; i < c.dgvFiles.Rows.Count; i++)
                {
                    c.dgvFiles.CurrentCell = c.dgvFiles.Rows[i].Cells[1];
                    TestSupport.Call(c, "dgvFiles_CellClick", c.dgvFiles, new DataGridViewCellEventArgs(1, i));
                }
                DialogDriver.Press(c, "Next >");
                // Pressing Finish ends ShowDialog with OK, and returning true marks the form as
                // handled.
                return DialogDriver.Press(frm, "Finish");
            }))
                Assert.Equal(DialogResult.OK, frm.ShowDialog());

            // Files directly in the searched folder show the folder with a trailing separator, and
            // files in subfolders show the plain path; sizes of 3000, 100 and 5000 bytes appear as
            // 2, 1 and 4 KB.
            string root = dir + Path.DirectorySeparatorChar;
            Assert.Equal(new[] { Me + "|a.pst|" + root + "|2 KB", Me + "|b.pst|" + root + "|1 KB", Me + "|c.pst|" + Path.Combine(dir, "sub") + "|4 KB" }, rows);
            Assert.Equal("PST Count : 3", count);
            // getFiles hands back the full paths of the chosen files, sorted here for comparison.
            Assert.Equal(files, frm.m_objSearchCntrl.getFiles().Cast<string>().OrderBy(s => s));
            frm.Dispose();
        }

        [Fact]
        public void TreeListsTheDomainsComputers()
        {
            using (PrinoVex_Search frm = Open())
            {
                // The tree has a single root, the domain, with its computers as children.
                TreeNode domain = frm.m_objSearchCntrl.trvSearch.Nodes.Cast<TreeNode>().Single();
                Assert.Equal("CORP.EXAMPLE.COM", domain.Text);
                string[] hosts = domain.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
                foreach (string host in new[] { Me, "EXCH01", "WS01" }) Assert.Contains(host, hosts);
                // Ticking the domain puts every host into listSearchMachine in tree order.
                domain.Checked = true;
                ArrayList chosen = TestSupport.Field<ArrayList>(frm.m_objSearchCntrl, "listSearchMachine");
                Assert.Equal(hosts, chosen.Cast<string>());

                // Unticking one host unticks the domain and leaves the other hosts chosen.
                domain.Nodes.Cast<TreeNode>().Single(n => n.Text == "WS01").Checked = false;
                Assert.False(domain.Checked);
                Assert.Equal(hosts.Where(h => h != "WS01"), chosen.Cast<string>());
                Assert.Equal(hosts.Length - 1, domain.Nodes.Cast<TreeNode>().Count(n => n.Checked));
            }
        }

        [Fact]
        public void NotifierPassesOverQueuedNamesAndHandsOnResults()
        {
            // Shared static state is prepared before the call: the cancel event is reset and
            // RunState.IsEnabled is cleared. The finally block restores IsEnabled and sets
            // dataAvailable so that nothing waiting on that event is left blocked for later tests.
            SearchManager.searchCancelEvt.Reset();
            Globals.RunState.IsEnabled = false;
            var notifier = new SearchNotification.SearchNotifier();
            var found = new System.Collections.Concurrent.ConcurrentQueue<string>();
            notifier.ResultFound += (store, fileName, size, folder) => found.Enqueue(store + "|" + fileName + "|" + size + "|" + folder);
            try
            {
                // A list of store names is queued first, and the file result sent afterwards must
                // still reach ResultFound, formatted store|file|size|folder with 3000 bytes shown
                // as 2 KB.
                notifier.StorePstList(new ArrayList { "Mailbox - alice" });
                SearchResultGroup group = new SearchResultGroup { StoreName = Me };
                group.Items.Add(new SearchFileEntry("a.pst", "/data", 3000));
                notifier.AddSearchResult(ref group);
                // The result arrives asynchronously, so messages are pumped for up to 10 seconds.
                Assert.True(TestSupport.PumpUntil(() => found.Count > 0, 10));
                Assert.Equal(new[] { Me + "|a.pst|2 KB|/data" }, found);
            }
            finally
            {
                Globals.RunState.IsEnabled = true;
                SearchNotification.SearchNotifier.dataAvailable.Set();
            }
        }

        [Fact]
        public void SearchAsksForMachineCredentialsAndPath()
        {
            using (PrinoVex_Search frm = Open())
            using (DialogDriver driver = DialogDriver.Answer("OK"))
            {
                SearchUsrCntrl c = frm.m_objSearchCntrl;
                // Each press with one input still missing yields exactly one message, in order.
                // The messages are: no machine, then no path for this machine, then no username
                // and no password for the remote host, then the drive-form hint twice (for an
                // empty path and for /data). Next with nothing selected asks for a file, and since
                // no search ever starts, countLabel stays hidden.
                Action search = () => Click(c, "btnSearch_Click");
                search();
                Tick(c, Me);
                search();
                Tick(c, "WS01");
                search();
                c.txtUN.Text = "administrator";
                search();
                c.txtpass.Text = TestSupport.AdminPassword;
                search();
                c.txtPath.Text = "/data";
                search();
                Click(c, "btnNext_Click");
                string drive = "Please provide the local path (For example c:).";
                Assert.Equal(new[] { "Please select a machine.", "Please provide the local path.", "Please provide the username.",
                    "Please provide the password.", drive, drive, "Please select a file." }, driver.Messages);
                Assert.False(c.countLabel.Visible);
            }
        }

        [Fact]
        public void RemoteMachineIsSkippedWhenImpersonationFails()
        {
            using (PrinoVex_Search frm = Open())
            {
                AppLogging.AppLogger.ConfigureLogging();
                string log = log4net.LogManager.GetRepository().GetAppenders().OfType<FileAppender>().First().File;
                // The log's current length is recorded so that only lines written by this search
                // are read back.
                long written = new FileInfo(log).Length;
                SearchUsrCntrl c = frm.m_objSearchCntrl;
                Tick(c, "WS01");
                c.txtUN.Text = "administrator";
                c.txtpass.Text = TestSupport.AdminPassword;
                // A drive path passes the input checks; the search of the remote host then fails
                // at impersonation, is skipped, and finishes with zero files.
                c.txtPath.Text = "c:";
                Click(c, "btnSearch_Click");
                Assert.True(TestSupport.PumpUntil(() => c.countLabel.Visible));
                Assert.Equal("PST Count : 0", c.countLabel.Text);
                // FileShare.ReadWrite lets the file be opened while the log appender still holds
                // it open for writing.
                using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    reader.BaseStream.Seek(written, SeekOrigin.Begin);
                    Assert.Contains("SearchManager -> Search WS01() : advapi32", reader.ReadToEnd());
                }
            }
        }

        [Fact]
        public void CancelEndsTheSearchAtOnceAndANewSearchFindsEverything()
        {
            string dir = TestSupport.NewFolder();
            // Sixty folders of one PST each keep the search busy long enough to cancel it.
            for (int i = 0; i < 60; i++) Pst(Path.Combine(dir, "d" + i), "x.pst", 10);
            using (PrinoVex_Search frm = Open())
            {
                SearchUsrCntrl c = frm.m_objSearchCntrl;
                Tick(c, Me);
                c.txtPath.Text = dir;
                Click(c, "btnSearch_Click");
                // Cancel right after starting must show countLabel at once and leave
                // searchCancelEvt set; WaitOne(0) tests the event without blocking.
                Click(c, "btnCancel_Click");
                Assert.True(c.countLabel.Visible);
                Assert.True(SearchManager.searchCancelEvt.WaitOne(0));
                // Pumps for a full second with a condition that never holds, so any late results
                // would land; none may reach the grid.
                TestSupport.PumpUntil(() => false, 1);
                Assert.Equal(0, c.dgvFiles.Rows.Count);

                Click(c, "btnSearch_Click");
                // A new search after the cancel must find all 60 files.
                Assert.True(TestSupport.PumpUntil(() => c.countLabel.Visible));
                Assert.Equal("PST Count : 60", c.countLabel.Text);
            }
        }

        [Fact]
        public void NextGroupsTickedFilesByHostAndRemoveEditsTheList()
        {
            using (PrinoVex_Search frm = Open())
            {
                SearchUsrCntrl c = frm.m_objSearchCntrl;
                // The cancel event is shared and static and can be left set by the cancel test, so
                // it is reset before rows are added.
                SearchManager.searchCancelEvt.Reset();
                string remote = "\\\\WS01\\c$\\pst";
                // Four rows are sent, the last identical to the third; the grid keeps three, so
                // duplicate rows are merged.
                foreach (string[] r in new[] { new[] { Me, "a.pst", "/data/" }, new[] { "WS01", "b.pst", remote }, new[] { Me, "c.pst", "/data/sub" }, new[] { Me, "c.pst", "/data/sub" } })
                    TestSupport.Call(c, "invokeUpdateGridView", r[0], r[1], "1 KB", r[2]);
                Assert.Equal(3, c.dgvFiles.Rows.Count);
                c.dgvFiles.Rows[0].Cells[0].Value = true;
                c.dgvFiles.Rows[1].Cells[0].Value = true;
                Click(c, "btnNext_Click");

                SearchUNCcntrl unc = frm.MainPanelSrch.Controls.OfType<SearchUNCcntrl>().Single();
                ListView list = TestSupport.Field<ListView>(unc, "lvFiles");
                // The UNC view lists host and full path: the local folder and file name joined as
                // given, and the remote folder joined with a backslash. Ordering by a false-first
                // key puts the local row first.
                Assert.Equal(new[] { Me + "|/data/a.pst", "WS01|" + remote + "\\b.pst" },
                    list.Items.Cast<ListViewItem>().Select(i => i.Text + "|" + i.SubItems[1].Text).OrderBy(s => s != Me + "|/data/a.pst"));
                // Both controls hand back the same list object, so removing an entry in the UNC
                // view also changes what the search control returns.
                Assert.Same(unc.getFiles(), c.getFiles());
                list.Items.Cast<ListViewItem>().Single(i => i.Text == "WS01").Selected = true;
                Click(unc, "btnRemove_Click");
                Assert.Equal(new[] { "/data/a.pst" }, c.getFiles().Cast<string>());
                Assert.Single(list.Items);
            }
        }
    }
}
