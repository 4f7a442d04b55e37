/*
 * Drives the mailbox import view end to end. MakePst writes a PST file into a temp folder, and
 * Fill types the connection settings into the view's private text boxes. Import presses the import
 * button while a DialogDriver answers every message box with OK, then returns the texts it saw.
 * MailboxFolder logs on to a mailbox to check what arrived there. The tests expect each PST to
 * land in the mailbox whose name matches the file name, and all but the input-check test first
 * reset the sample mailbox data with FreshExchange.
 */
using System;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PrinoVex.ExportImportMigration;
using Redemption;
using Xunit;

namespace ExchangeImport.Tests
{
    public class ImportTests
    {
        /// <summary>A PST named after the mailbox with a folder "Imported &lt;name&gt;" holding one mail.</summary>
        static void MakePst(string folder, string name)
        {
            RDOSession session = new RDOSession();
            session.Logon(null, null, null, null, null, null);
            // The file is created as <folder>/<name>.pst, and name is also given as the store's
            // display name.
            RDOPstStore pst = session.Stores.AddPSTStore(Path.Combine(folder, name + ".pst"), 1, name);
            RDOMail mail = pst.IPMRootFolder.Folders.Add("Imported " + name, 6).Items.Add(0);
            mail.Subject = "hello " + name;
            mail.Save();
            // Save comes before Remove so the new folder and its mail are written out before the
            // store is taken out of this session.
            pst.Save();
            pst.Remove();
        }

        /// <summary>
        /// values[i] is written into fields[i], so both arrays must keep the same order and length;
        /// returning the view lets a call be nested straight into Import.
        /// </summary>
        static ImportToMailBoxUsrCntrl Fill(ImportToMailBoxUsrCntrl view, string folder, string ou = "OU=Staff")
        {
            string[] values = { folder, TestSupport.Server, TestSupport.AdminDn, TestSupport.AdminPassword, TestSupport.Domain, ou, "Mailbox Database" };
            string[] fields = { "txtPstFolder", "txtServer", "txtUser", "txtPassword", "txtDomain", "txtOuPath", "txtMailStore" };
            for (int i = 0; i < fields.Length; i++) Text(view, fields[i]).Text = values[i];
            return view;
        }

        static TextBox Text(object view, string field) { return TestSupport.Field<TextBox>(view, field); }

        static string[] Import(ImportToMailBoxUsrCntrl view)
        {
            // The driver is created before the click so that its timer can answer the message box
            // the handler shows; disposing it afterwards stops the timer, and Messages then holds
            // each box's text in the order shown.
            using (DialogDriver driver = DialogDriver.Answer("OK"))
            {
                TestSupport.Call(view, "btnImport_Click", null, EventArgs.Empty);
                return driver.Messages.ToArray();
            }
        }

        static RDOFolder MailboxFolder(string mailbox, string name)
        {
            RDOSession session = new RDOSession();
            session.LogonExchangeMailbox(mailbox, TestSupport.Server);
            // Looks for a top-level folder under the root of the logged-on store by exact name and
            // yields null when none matches, which the demo test uses to show that nothing was
            // imported.
            return session.Stores[1].IPMRootFolder.Folders.FirstOrDefault(f => f.Name == name);
        }

        [Fact]
        public void ImportsPstIntoMailboxAndRemembersChoices()
        {
            TestSupport.FreshExchange();
            string folder = TestSupport.NewFolder();
            MakePst(folder, "bob");
            using (MainForm main = new MainForm())
            {
                // The view is taken from the main form's content panel, so the import runs with a
                // real owner instead of null.
                TestSupport.Call(main, "ShowImportView_Click", null, EventArgs.Empty);
                ImportToMailBoxUsrCntrl view = main.contentPanel.Controls.OfType<ImportToMailBoxUsrCntrl>().Single();
                Assert.Equal(new[] { "Import completed successfully." }, Import(Fill(view, folder)));
                Assert.Equal("hello bob", MailboxFolder("bob", "Imported bob").Items[1].Subject);
                Assert.NotNull(MailboxFolder("bob", "Inbox"));

                // A second view built after the import must show the last settings: the server as
                // typed, the password empty, and the one PST in the folder listed again.
                ImportToMailBoxUsrCntrl again = new ImportToMailBoxUsrCntrl(main, false);
                Assert.Equal(new[] { folder, "EXCH01", TestSupport.AdminDn, "", TestSupport.Domain, "OU=Staff", "Mailbox Database" },
                    new[] { "txtPstFolder", "txtServer", "txtUser", "txtPassword", "txtDomain", "txtOuPath", "txtMailStore" }.Select(f => Text(again, f).Text));
                Assert.Single(TestSupport.Field<CheckedListBox>(again, "lstPstFiles").Items);
            }
        }

        [Theory]
        [InlineData("OU=Staff", true)]
        [InlineData("OU=Nowhere", false)]
        public void MissingUserIsCreatedInTheOuAndListed(string ou, bool created)
        {
            string exchange = TestSupport.FreshExchange();
            string folder = TestSupport.NewFolder();
            // Twelve hex characters of a new GUID give an account name that cannot exist yet, so
            // the import has to create it.
            string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
            MakePst(folder, name);
            Import(Fill(new ImportToMailBoxUsrCntrl(null, false), folder, ou));

            // The status form lists the user whether or not creation worked; it is closed so later
            // tests do not find it in OpenForms.
            CreateUserStatusForm status = Application.OpenForms.OfType<CreateUserStatusForm>().Single();
            Assert.Equal(new object[] { name }, status.dgviewCreateUser.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
            status.Close();
            SearchResult user = new DirectorySearcher(new DirectoryEntry("LDAP://" + TestSupport.Domain + "/DC=corp,DC=example,DC=com"), "(sAMAccountName=" + name + ")").FindOne();
            Assert.Equal(created, user != null);
            // For an OU that does not exist, neither the directory account nor the mailbox file
            // <name>.xml in the server folder may appear.
            Assert.Equal(created, File.Exists(Path.Combine(exchange, name + ".xml")));
            if (!created) return;
            DirectoryEntry entry = user.GetDirectoryEntry();
            // Only the distinguished name after the last slash of the LDAP path is compared,
            // ignoring case.
            Assert.Equal("CN=" + name + ",OU=Staff,DC=corp,DC=example,DC=com", entry.Path.Substring(entry.Path.LastIndexOf('/') + 1), true);
            Assert.Equal(name + "@corp.example.com", entry.Properties["mail"].Value);
            Assert.Equal("Mailbox Database", entry.Properties["homeMDB"].Value);
            Assert.Equal("EXCH01", entry.Properties["msExchHomeServerName"].Value);
            Assert.Equal("hello " + name, MailboxFolder(name, "Imported " + name).Items[1].Subject);
        }

        [Theory]
        [InlineData("lstPstFiles", "Please select the PST files to import.")]
        [InlineData("txtServer", "Please enter the Exchange server name.")]
        [InlineData("txtUser", "Please enter the administrator user name.")]
        [InlineData("txtPassword", "Please enter the password.")]
        public void MissingInputIsNamed(string blank, string message)
        {
            string folder = TestSupport.NewFolder();
            MakePst(folder, "bob");
            ImportToMailBoxUsrCntrl view = Fill(new ImportToMailBoxUsrCntrl(null, false), folder);
            // The PST is unticked rather than deleted so the list still has an item; each case
            // blanks one input and expects exactly one message naming it.
            if (blank == "lstPstFiles") TestSupport.Field<CheckedListBox>(view, blank).SetItemChecked(0, false);
            else Text(view, blank).Text = "";
            Assert.Equal(new[] { message }, Import(view));
        }

        [Fact]
        public void DemoImportsOnePstAtATime()
        {
            TestSupport.FreshExchange();
            string folder = TestSupport.NewFolder();
            MakePst(folder, "alice");
            MakePst(folder, "bob");
            // The second constructor argument true builds the view in demo mode.
            ImportToMailBoxUsrCntrl view = Fill(new ImportToMailBoxUsrCntrl(null, true), folder);
            // With two PSTs ticked, the demo refuses and imports neither, as the missing folder
            // shows.
            Assert.Equal(new[] { "Demo version allows only 1 PST file to import at a time." }, Import(view));
            Assert.Null(MailboxFolder("alice", "Imported alice"));
            CheckedListBox list = TestSupport.Field<CheckedListBox>(view, "lstPstFiles");
            // Unticking the other file leaves one PST ticked, which the demo then imports.
            list.SetItemChecked(list.Items.IndexOf(Path.Combine(folder, "bob.pst")), false);
            Assert.Equal(new[] { "Import completed successfully." }, Import(view));
            Assert.NotNull(MailboxFolder("alice", "Imported alice"));
        }
    }
}
