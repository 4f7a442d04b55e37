using System;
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
        /// <summary>A main form's export view, reached as a user does: migration options' Next with Export chosen; the server typed.</summary>
        static ExportToPstUsrCntrl ExportView(MainForm form)
        {
            form.Show();
            TestSupport.Call(form.contentPanel.Controls[0], "btnNext_Click", null, EventArgs.Empty);
            TestSupport.Field<TextBox>(form.m_ExprttopstUC, "txtServerName").Text = TestSupport.Server;
            return form.m_ExprttopstUC;
        }

        /// <summary>Log On, answered in LogonForm with the administrator and the password; returns the messages shown.</summary>
        static string[] LogOn(ExportToPstUsrCntrl view, string password)
        {
            // Given a form, the callback fills LogonForm with the administrator, the given
            // password and the domain, then confirms it. Any other form is answered with OK only
            // when it is a message box, and those message texts come back from driver.Messages.
            using (DialogDriver driver = new DialogDriver(f =>
            {
                var dialog = f as LogonForm;
                if (dialog == null) return DialogDriver.IsMessageBox(f) && DialogDriver.Press(f, "OK");
                dialog.txtUserName.Text = TestSupport.AdminDn;
                dialog.txtPassword.Text = password;
                dialog.txtDomainName.Text = TestSupport.Domain;
                dialog.btnOk.PerformClick();
                return true;
            }))
            {
                TestSupport.Call(view, "btnLogOn_Click", null, EventArgs.Empty);
                return driver.Messages.ToArray();
            }
        }

        /// <summary>Logs on, selects and ticks alice and goes Next to the options step.</summary>
        static UsrCntl_DateFilter OptionsStep(MainForm form, ExportToPstUsrCntrl view)
        {
            Assert.Empty(LogOn(view, TestSupport.AdminPassword));
            TreeView tree = TestSupport.Field<TreeView>(view, "treeView1");
            // The first root node is the domain, and its children are the mailboxes; alice is both
            // selected and ticked before Next.
            TreeNode alice = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Text == "alice");
            tree.SelectedNode = alice;
            alice.Checked = true;
            TestSupport.Call(view, "btn_Next_Click", null, EventArgs.Empty);
            return form.m_DatefilterUC;
        }

        /// <summary>The options step's Export; waits for a new status window's OK and the step's return.</summary>
        static StatusReport Export(ExportToPstUsrCntrl view, UsrCntl_DateFilter step, string destination)
        {
            // The report held before the click is kept so that the wait accepts only a new
            // StatusReport, which matters when one view exports twice. The run counts as done once
            // that report's OK button and the step are enabled again, within the limit of 60
            // passed to PumpUntil.
            StatusReport before = TestSupport.Field<StatusReport>(view, "m_objStatusReport"), report = null;
            step.txtDestination.Text = destination;
            TestSupport.Call(step, "btnExport_Click", null, EventArgs.Empty);
            Assert.True(TestSupport.PumpUntil(() => (report = TestSupport.Field<StatusReport>(view, "m_objStatusReport")) != before
                && report.btnOk.Enabled && step.Enabled, 60));
            return report;
        }

        /// <summary>Exports alice from a new main form with the options that the test sets.</summary>
        static StatusReport ExportAlice(string destination, Action<UsrCntl_DateFilter> options)
        {
            using (MainForm form = new MainForm { m_flg_Close = 1 })
            {
                ExportToPstUsrCntrl view = ExportView(form);
                UsrCntl_DateFilter step = OptionsStep(form, view);
                options(step);
                return Export(view, step, destination);
            }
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
            // Each folder gives one line, "path|type|subjects", with its subjects sorted, and its
            // subfolders are visited with the longer path. For example, an Inbox of type 0 holding
            // "Hi", with an empty Projects subfolder, gives "/Inbox|0|Hi" and
            // "/Inbox/Projects|0|". With mailOnly, a folder whose type is not 0 loses only its own
            // line, and an empty folder's line ends in "|", which the tests filter on.
            return root.Folders.SelectMany(f => Describe(f, mailOnly, path + "/" + f.Name)
                .Concat(mailOnly && f.DefaultItemType != 0 ? new string[0]
                    : new[] { path + "/" + f.Name + "|" + f.DefaultItemType + "|" + string.Join(",", f.Items.Select(i => i.Subject).OrderBy(s => s)) }))
                .OrderBy(s => s).ToArray();
        }

        static string[] Row(DataGridViewRow row)
        {
            return row.Cells.Cast<DataGridViewCell>().Select(c => c.Value.ToString()).ToArray();
        }

        static int Recoverable(RDOFolder folder)
        {
            // Adds the soft-deleted items of the folder and of every folder below it, so 0 means
            // the PST holds no recoverable item anywhere.
            return folder.DeletedItems.Count + folder.Folders.Sum(f => Recoverable(f));
        }

        [Fact]
        public void ExportFromTheMainWindowWritesTheMailboxToPstAndNumbersASecondFile()
        {
            TestSupport.FreshExchange();
            var session = new RDOSession();
            RDOMail note = OpenMailbox(session).GetDefaultFolder(rdoDefaultFolders.olFolderNotes).Items.Add();
            note.Subject = "Second note";
            note.Save();
            session.Logoff();
            string destination = TestSupport.NewFolder();

            using (MainForm form = new MainForm { m_flg_Close = 1 })
            {
                ExportToPstUsrCntrl view = ExportView(form);
                TreeView tree = TestSupport.Field<TreeView>(view, "treeView1");
                // A wrong password shows exactly this one message and lists no mailbox under the
                // domain node.
                Assert.Equal(new[] { "Unable to connect, please provide appropriate credentials." }, LogOn(view, "wrong"));
                Assert.Empty(tree.Nodes[0].Nodes);

                UsrCntl_DateFilter step = OptionsStep(form, view);
                Assert.Equal("CORP.EXAMPLE.COM", tree.Nodes[0].Text);
                Assert.Equal(new[] { "alice", "bob" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(s => s).ToArray());
                Func<string, string> label = name => TestSupport.Field<Label>(view, name).Text;
                // The folder count of 9 agrees with the nine lines that Describe gives for the
                // same mailbox further down.
                Assert.Equal(new[] { "alice", "9", "6", "1", "1", "1", "2" },
                    new[] { "labRunningFrom", "labFolders", "labEmail", "labContact", "labCalendar", "labJournal", "labNotes" }.Select(label).ToArray());
                Assert.True(TestSupport.Field<Label>(view, "label22").Visible);
                Assert.Same(step, form.contentPanel.Controls.Cast<Control>().Single());

                StatusReport report = Export(view, step, destination);
                Assert.Equal("Completed Successfully.", report.toolStripStatusLabel1.Text);
                Assert.Equal(0, report.grdvwCurrent.Rows.Count);
                Assert.Equal(new[] { "alice", "6", "1", "1", "1", "1", "2" }, Row(report.grdvwComplete.Rows.Cast<DataGridViewRow>().Single()));
                string[] mailbox = Describe(OpenMailbox(new RDOSession()).IPMRootFolder);
                Assert.Equal(9, mailbox.Length);
                RDOFolder pst = OpenPst(Path.Combine(destination, "alice.pst"));
                // The PST must repeat the mailbox tree exactly, folder types and item subjects
                // included, and it holds no recoverable items because deleted items were not asked
                // for.
                Assert.Equal(mailbox, Describe(pst));
                Assert.Equal(0, Recoverable(pst));

                // A second export to the same folder writes alice(1).pst beside the first file,
                // with the same tree.
                Export(view, step, destination);
                Assert.Equal(mailbox, Describe(OpenPst(Path.Combine(destination, "alice(1).pst"))));
            }
        }

        [Fact]
        public void AMailboxThatCannotBeOpenedEndsAsAnErrorRow()
        {
            TestSupport.FreshExchange();
            string destination = TestSupport.NewFolder();
            StatusReport report = ExportAlice(destination, step => Environment.SetEnvironmentVariable("EXCHANGE_ROOT", TestSupport.NewFolder()));
            Assert.Equal(new[] { "alice", "Error", "Error", "Error", "Error", "Error", "Error" }, Row(report.grdvwComplete.Rows.Cast<DataGridViewRow>().Single()));
            Assert.Equal(0, report.grdvwCurrent.Rows.Count);
            Assert.Equal("Completed Successfully.", report.toolStripStatusLabel1.Text);

            // A PST that cannot be created stops the export before the mailbox is touched.
            TestSupport.FreshExchange();
            string[] before = Describe(OpenMailbox(new RDOSession()).IPMRootFolder);
            report = ExportAlice(Path.Combine(destination, "missing"), step => step.chkDeleteAfterExport.Checked = true);
            Assert.Equal(new[] { "alice", "Error", "Error", "Error", "Error", "Error", "Error" }, Row(report.grdvwComplete.Rows.Cast<DataGridViewRow>().Single()));
            Assert.Equal(before, Describe(OpenMailbox(new RDOSession()).IPMRootFolder));
        }

        [Fact]
        public void DateFilterKeepsOnlyMailReceivedBetweenTheDays()
        {
            TestSupport.FreshExchange();
            string destination = TestSupport.NewFolder();
            StatusReport report = ExportAlice(destination, step =>
            {
                // The range runs from 11 February 2025 15:00 to 1 April 2025 08:00, and only two
                // mail items pass, shown as "2" in the row's second cell.
                step.chkDateFilter.Checked = true;
                step.dtpFrom.Value = new DateTime(2025, 2, 11, 15, 0, 0);
                step.dtpTo.Value = new DateTime(2025, 4, 1, 8, 0, 0);
            });

            Assert.Equal("2", Row(report.grdvwComplete.Rows[0])[1]);
            RDOFolder pst = OpenPst(Path.Combine(destination, "alice.pst"));
            // Empty mail folders are dropped, which leaves the two folders whose mail passed,
            // while the contact in Contacts is still exported despite the filter.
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
            ExportAlice(destination, step => { step.chkDeletedItems.Checked = true; step.chkDeleteAfterExport.Checked = true; });

            RDOFolder pst = OpenPst(Path.Combine(destination, "alice.pst"));
            // Recoverable items land under a Dumpster folder that repeats the source folder names.
            // The Inbox's single one is Old newsletter, and the rest of the PST matches the mail
            // as it was before export.
            Assert.Equal("Old newsletter", Child(pst, "Dumpster", "Inbox").Items.Cast<RDOMail>().Single().Subject);
            Assert.Equal(mailBefore, Describe(pst, true).Where(s => !s.StartsWith("/Dumpster")).ToArray());
            RDOStore source = OpenMailbox(new RDOSession());
            // After delete after export, every mail folder of the source is empty, and the Inbox
            // keeps no recoverable item either.
            Assert.All(Describe(source.IPMRootFolder, true), s => Assert.EndsWith("|", s));
            Assert.Equal(0, Child(source.IPMRootFolder, "Inbox").DeletedItems.Count);
        }

        [Fact]
        public void DeleteAfterExportKeepsItemsThatCouldNotBeWritten()
        {
            TestSupport.FreshExchange();
            var session = new RDOSession();
            RDOFolder inbox = OpenMailbox(session).GetDefaultFolder(rdoDefaultFolders.olFolderInbox);
            foreach (string subject in new[] { "Board posting", "Board draft" })
            {
                RDOMail post = inbox.Items.Add("IPM.Post");
                post.Subject = subject;
                post.ReceivedTime = new DateTime(2025, 3, 1);
                post.Save();
            }
            inbox.Items.Cast<RDOMail>().Single(m => m.Subject == "Board draft").Delete();
            session.Logoff();
            // Such items are written through a temporary file, which a folder of its name blocks.
            string blocker = Path.Combine(Application.StartupPath, "import.msg");
            Directory.CreateDirectory(blocker);
            try
            {
                string destination = TestSupport.NewFolder();
                // The range covers all of 2025, so Board posting qualifies but cannot be written.
                // Afterwards the Inbox holds just Board posting and Welcome to Corp.
                ExportAlice(destination, step =>
                {
                    step.chkDeleteAfterExport.Checked = true;
                    step.chkDateFilter.Checked = true;
                    step.dtpFrom.Value = new DateTime(2025, 1, 1);
                    step.dtpTo.Value = new DateTime(2025, 12, 31);
                });
                inbox = Child(OpenMailbox(new RDOSession()).IPMRootFolder, "Inbox");
                Assert.Equal(new[] { "Board posting", "Welcome to Corp" }, inbox.Items.Cast<RDOMail>().Select(m => m.Subject).OrderBy(s => s));

                // Deleted items are exported this time, and Board draft cannot be written either,
                // so it stays among the Inbox's recoverable items.
                ExportAlice(destination, step => { step.chkDeletedItems.Checked = true; step.chkDeleteAfterExport.Checked = true; });
                inbox = Child(OpenMailbox(new RDOSession()).IPMRootFolder, "Inbox");
                Assert.Equal("Board draft", inbox.DeletedItems.Cast<RDOMail>().Single().Subject);
            }
            finally { Directory.Delete(blocker); }
        }
    }
}
