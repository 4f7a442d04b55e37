/*
 * Checks the main window by opening a real MainForm and invoking its private click handlers
 * through TestSupport.Call: the title and menus in demo mode, view switching, exit confirmation,
 * activation and the log viewer. Open shows the form and pumps messages once so that load-time
 * work has run before any assertion. Every test ends in a finally block with Shut, which sets
 * m_flg_Close to 1 before disposing the form. Dialogs that a handler raises are answered by a
 * DialogDriver created before that call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AppLogging;
using PrinoVex.ExportImportMigration;
using PrinoVex.UIFramework;
using Xunit;

namespace ExchangeImport.Tests
{
    public class MainWindowTests
    {
        static MainForm Open()
        {
            MainForm form = new MainForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        static void Shut(MainForm form)
        {
            // Called from finally in each test, so the form is disposed even when an assertion
            // fails.
            form.m_flg_Close = 1;
            form.Dispose();
        }

        [Fact]
        public void StartsAsDemoWithMigrationOptions()
        {
            MainForm form = Open();
            try
            {
                // The title is the alert caption, a space, the version and " - Demo Version".
                Assert.Equal(Ui.AlertContext.AlertCaption + " " + Ui.AlertContext.AppVersion + " - Demo Version", form.Text);
                Assert.True(form.productActivateToolStripMenuItem.Enabled);
                // At start-up the content panel holds exactly one control, the migration option
                // view.
                Assert.IsType<MigrationOptionUsrControl>(form.contentPanel.Controls.Cast<Control>().Single());
                Assert.False(form.mailboxButton.Enabled);
            }
            finally { Shut(form); }
        }

        [Fact]
        public void ExitAsksAndYesClosesOnlyThisWindow()
        {
            MainForm form = Open();
            // Another program of the same name, as a second instance is.
            string other = Path.Combine(TestSupport.NewFolder(), typeof(MainForm).Assembly.GetName().Name);
            // The copy is started with 60 as its argument so it is still running when Exit is
            // pressed; WaitForExit(500) returning false then shows that Exit did not end it.
            Process.Start("cp", "/bin/sleep " + other).WaitForExit();
            Process instance = Process.Start(other, "60");
            try
            {
                // No must leave the form shown and undisposed; the menu item and the button are
                // both tried as exit paths.
                using (DialogDriver driver = DialogDriver.Answer("No"))
                {
                    TestSupport.Call(form, "exitMenuItem_Click", null, EventArgs.Empty);
                    Assert.Contains("Are you sure", driver.Messages.Single());
                }
                Assert.True(form.Visible);
                Assert.False(form.IsDisposed);

                using (DialogDriver driver = DialogDriver.Answer("Yes"))
                    TestSupport.Call(form, "exitButton_Click", null, EventArgs.Empty);
                Assert.False(form.Visible);
                Assert.False(instance.WaitForExit(500));
            }
            finally
            {
                // The helper process is killed here if it is still alive, so it never outlives the
                // test.
                if (!instance.HasExited) instance.Kill();
                Shut(form);
            }
        }

        [Fact]
        public void SupportWithoutTheBrowserKeepsTheWindow()
        {
            MainForm form = Open();
            try
            {
                // The tests' PATH has no IExplore.exe.
                TestSupport.Call(form, "supportButton_Click", null, EventArgs.Empty);
                // When the browser cannot be launched, the handler must not close or hide the
                // form.
                Assert.True(form.Visible);
            }
            finally { Shut(form); }
        }

        [Theory]
        [InlineData("ABCDE-12345-FGHIJ", "The product key was refused.")]
        [InlineData("", "Please enter the product key.")]
        public void ActivationIsRefusedAndTheDemoStays(string key, string message)
        {
            MainForm form = Open();
            try
            {
                // Answers both the activation dialog and the message box after it: a message box
                // gets OK, and any other new form with a text box gets the key typed and Activate
                // pressed. A form without a text box returns false and is offered again on the
                // next tick.
                Func<Form, bool> answer = f =>
                {
                    if (DialogDriver.IsMessageBox(f)) return DialogDriver.Press(f, "OK");
                    TextBox box = DialogDriver.All(f).OfType<TextBox>().FirstOrDefault();
                    if (box == null) return false;
                    box.Text = key;
                    return DialogDriver.Press(f, "Activate");
                };
                using (DialogDriver driver = new DialogDriver(answer))
                {
                    TestSupport.Call(form, "productActivateToolStripMenuItem_Click", null, EventArgs.Empty);
                    // Exactly one message box must appear, and it must start with the expected
                    // text.
                    Assert.StartsWith(message, driver.Messages.Single());
                }
            }
            finally { Shut(form); }
        }

        [Fact]
        public void ViewLogShowsWhatWasLogged()
        {
            // A unique line is logged before the form opens, so the log view must contain at least
            // that line.
            AppLogger.ConfigureLogging();
            string line = "view log test " + Guid.NewGuid();
            AppLogger.LogInformation(line);
            MainForm form = Open();
            try
            {
                string shown = null;
                using (new DialogDriver(f =>
                {
                    // Only the log form is handled: its text is read and the form is closed from
                    // the timer tick so the menu handler's call can return.
                    FrmLog log = f as FrmLog;
                    if (log == null) return false;
                    shown = log.txtLog.Text;
                    log.Close();
                    return true;
                }))
                {
                    TestSupport.Call(form, "viewLogToolStripMenuItem_Click", null, EventArgs.Empty);
                }
                Assert.Contains(line, shown);
            }
            finally { Shut(form); }
        }

        [Fact]
        public void ImportAndWelcomeSwitchTheViewAndEachOther()
        {
            MainForm form = Open();
            try
            {
                TestSupport.Call(form, "ShowWelcomeView_Click", null, EventArgs.Empty);
                // With the welcome view shown, the welcome button is enabled and the mailbox
                // button is disabled; the import view reverses both.
                WelCome welcome = Assert.IsType<WelCome>(form.contentPanel.Controls.Cast<Control>().Single());
                Assert.False(form.mailboxButton.Enabled);
                Assert.True(form.welcomeButton.Enabled);

                // The welcome page's Import link reaches the main form through its event.
                TestSupport.Call(welcome, "lnkImport_LinkClicked", null, null);
                ImportToMailBoxUsrCntrl import = Assert.IsType<ImportToMailBoxUsrCntrl>(form.contentPanel.Controls.Cast<Control>().Single());
                Assert.True(form.mailboxButton.Enabled);
                Assert.False(form.welcomeButton.Enabled);

                TestSupport.Call(form, "ShowImportView_Click", null, EventArgs.Empty);
                // Pressing the import button again builds a new import view instead of keeping the
                // one already shown.
                Assert.NotSame(import, Assert.IsType<ImportToMailBoxUsrCntrl>(form.contentPanel.Controls.Cast<Control>().Single()));
            }
            finally { Shut(form); }
        }

        [Fact]
        public void MigrationOptionsKeepOneExportView()
        {
            MainForm form = Open();
            try
            {
                // Controls[0] is the option view placed at start-up.
                MigrationOptionUsrControl options = (MigrationOptionUsrControl)form.contentPanel.Controls[0];
                TestSupport.Call(options, "btnNext_Click", null, EventArgs.Empty);
                ExportToPstUsrCntrl export = Assert.IsType<ExportToPstUsrCntrl>(form.contentPanel.Controls.Cast<Control>().Single());
                // The export view is held in m_ExprttopstUC, and Next from a second option view
                // shows that same instance again instead of a new one.
                Assert.Same(form.m_ExprttopstUC, export);

                TestSupport.Call(new MigrationOptionUsrControl(form, true), "btnNext_Click", null, EventArgs.Empty);
                Assert.Same(export, form.contentPanel.Controls[0]);

                MigrationOptionUsrControl importChoice = new MigrationOptionUsrControl(form, true);
                // Choosing the import radio button makes Next show the import view instead.
                importChoice.rdbImport.Checked = true;
                TestSupport.Call(importChoice, "btnNext_Click", null, EventArgs.Empty);
                Assert.IsType<ImportToMailBoxUsrCntrl>(form.contentPanel.Controls.Cast<Control>().Single());
            }
            finally { Shut(form); }
        }
    }
}
