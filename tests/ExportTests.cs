using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrinoVex.ExportImportMigration;
using Redemption;
using Xunit;

namespace ExchangeImport.Tests
{
    /// <summary>Export of mailboxes to PST files: log-on, mailbox tree and counts, options, PstExporter.</summary>
    public class ExportTests
    {
        /// <summary>Runs Export of the options step for alice and waits for the status window's OK.</summary>
        static StatusReport Export(string destination, Action<UsrCntl_DateFilter> options = null)
        {
            var step = new UsrCntl_DateFilter(new ArrayList { "alice" }, null, true, TestSupport.Server);
            step.txtDestination.Text = destination;
            if (options != null) options(step);
            TestSupport.Call(step, "btnExport_Click", null, EventArgs.Empty);
            StatusReport report = TestSupport.Field<StatusReport>(step, "m_objStatusReport");
            Assert.True(TestSupport.PumpUntil(() => report.btnOk.Enabled, 60));
            return report;
        }

        static RDOFolder OpenPst(string file)
        {
            var session = new RDOSession();
            session.Logon(null, null, null, null, null, null);
            return session.Stores.AddPSTStore(file, 2, Path.GetFileNameWithoutExtension(file)).IPMRootFolder;
        }

        static RDOStore OpenMailbox(RDOSession session)
        {
            session.LogonExchangeMailbox("alice", TestSupport.Server);
            return session.Stores[1];
        }

        static RDOFolder Child(RDOFolder folder, params string[] names)
        {
            foreach (string name in names) folder = folder.Folders.First(f => f.Name == name);
            return folder;
        }

        /// <summary>"path|type|subjects" of every folder below root, sorted; only mail folders when mailOnly.</summary>
        static string[] Describe(RDOFolder root, bool mailOnly = false, string path = "")
        {
            return root.Folders.SelectMany(f => Describe(f, mailOnly, path + "/" + f.Name)
                .Concat(mailOnly && f.DefaultItemType != 0 ? new string[0]
                    : new[] { path + "/" + f.Name + "|" + f.DefaultItemType + "|" + string.Join(",", f.Items.Select(i => i.Subject).OrderBy(s => s)) }))
                .OrderBy(s => s).ToArray();
        }

        static string[] Row(DataGridViewRow row)
        {
            return row.Cells.Cast<DataGridViewCell>().Select(c => c.Value.ToString()).ToArray();
        }

        [Fact]
        public void ExportWritesMailboxToPstAndNumbersASecondFile()
        {
            TestSupport.FreshExchange();
            string destination = TestSupport.NewFolder();
            StatusReport report = Export(destination);

            Assert.Equal("Completed Successfully.", report.toolStripStatusLabel1.Text);
            Assert.Equal(0, report.grdvwCurrent.Rows.Count);
            Assert.Equal(new[] { "alice", "6", "1", "1", "1", "1", "1" }, Row(report.grdvwComplete.Rows[0]));
            string[] mailbox = Describe(OpenMailbox(new RDOSession()).IPMRootFolder);
            Assert.Equal(9, mailbox.Length);
            Assert.Equal(mailbox, Describe(OpenPst(Path.Combine(destination, "alice.pst"))));

            Export(destination);
            Assert.Equal(mailbox, Describe(OpenPst(Path.Combine(destination, "alice(1).pst"))));
        }

        [Fact]
        public void DateFilterKeepsOnlyMailReceivedBetweenTheDays()
        {
            TestSupport.FreshExchange();
            string destination = TestSupport.NewFolder();
            StatusReport report = Export(destination, step =>
            {
                step.chkDateFilter.Checked = true;
                step.dtpFrom.Value = new DateTime(2025, 2, 11, 15, 0, 0);
                step.dtpTo.Value = new DateTime(2025, 4, 1, 8, 0, 0);
            });

            Assert.Equal("2", Row(report.grdvwComplete.Rows[0])[1]);
            RDOFolder pst = OpenPst(Path.Combine(destination, "alice.pst"));
            Assert.Equal(new[] { "/Inbox/Projects|0|Project status report", "/Sent Items|0|Re: Quarterly figures" },
                Describe(pst, true).Where(s => !s.EndsWith("|")).ToArray());
            Assert.Equal("Carol Jones", Child(pst, "Contacts").Items[1].Subject);
        }

        [Fact]
        public void DeletedItemsGoToDumpsterAndDeleteAfterExportEmptiesSource()
        {
            TestSupport.FreshExchange();
            string destination = TestSupport.NewFolder();
            string[] mailBefore = Describe(OpenMailbox(new RDOSession()).IPMRootFolder, true);
            Export(destination, step => { step.chkDeletedItems.Checked = true; step.chkDeleteAfterExport.Checked = true; });

            RDOFolder pst = OpenPst(Path.Combine(destination, "alice.pst"));
            Assert.Equal("Old newsletter", Child(pst, "Dumpster", "Inbox").Items.Cast<RDOMail>().Single().Subject);
            Assert.Equal(mailBefore, Describe(pst, true).Where(s => !s.StartsWith("/Dumpster")).ToArray());
            RDOStore source = OpenMailbox(new RDOSession());
            Assert.All(Describe(source.IPMRootFolder, true), s => Assert.EndsWith("|", s));
            Assert.Equal(0, Child(source.IPMRootFolder, "Inbox").DeletedItems.Count);
        }

        [Fact]
        public void LogOnListsMailUsersAndRefusesAWrongPassword()
        {
            TestSupport.FreshExchange();
            var session = new RDOSession();
            RDOMail note = OpenMailbox(session).GetDefaultFolder(rdoDefaultFolders.olFolderNotes).Items.Add();
            note.Subject = "Second note";
            note.Save();
            session.Logoff();

            var host = new Form();
            var view = new ExportToPstUsrCntrl(null, false) { Dock = DockStyle.Fill };
            host.Controls.Add(view);
            host.Show();
            TestSupport.Field<TextBox>(view, "txtServerName").Text = TestSupport.Server;
            TreeView tree = TestSupport.Field<TreeView>(view, "treeView1");
            Func<string, DialogDriver> logOn = password => new DialogDriver(f =>
            {
                var dialog = f as LogonForm;
                if (dialog == null) return DialogDriver.IsMessageBox(f) && DialogDriver.Press(f, "OK");
                dialog.txtUserName.Text = TestSupport.AdminDn;
                dialog.txtPassword.Text = password;
                dialog.txtDomainName.Text = TestSupport.Domain;
                dialog.btnOk.PerformClick();
                return true;
            });
            try
            {
                using (DialogDriver driver = logOn("wrong"))
                {
                    TestSupport.Call(view, "btnLogOn_Click", null, EventArgs.Empty);
                    Assert.Equal(new[] { "Unable to connect, please provide appropriate credentials." }, driver.Messages);
                }
                Assert.Empty(tree.Nodes[0].Nodes);

                using (logOn(TestSupport.AdminPassword))
                    TestSupport.Call(view, "btnLogOn_Click", null, EventArgs.Empty);
                Assert.Equal("CORP.EXAMPLE.COM", tree.Nodes[0].Text);
                Assert.Equal(new[] { "alice", "bob" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(s => s).ToArray());

                tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "alice");
                Func<string, string> label = name => TestSupport.Field<Label>(view, name).Text;
                Assert.Equal(new[] { "alice", "9", "6", "1", "1", "1", "2" },
                    new[] { "labRunningFrom", "labFolders", "labEmail", "labContact", "labCalendar", "labJournal", "labNotes" }.Select(label).ToArray());
                Assert.True(TestSupport.Field<Label>(view, "label22").Visible);
            }
            finally
            {
                host.Dispose();
            }
        }
    }
}
