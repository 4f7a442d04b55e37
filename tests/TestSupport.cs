/*
 * Shared helpers for the UI tests. DialogDriver answers windows opened during a call from a
 * WinForms timer that keeps ticking inside modal loops. TestSupport supplies fixed connection
 * settings, a temp folder per test, a fresh copy of the sample mailbox data, reflection access to
 * private members, and a message pump with a timeout. The assembly attribute turns off parallel
 * test runs, since Application.OpenForms, the EXCHANGE_ROOT environment variable and static search
 * state are shared across tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ExchangeImport.Tests
{
    /// <summary>
    /// Answers the dialogs that a test's own call opens: a timer ticks inside the modal loop, hands
    /// each new form to the handler, and records the text of every message box.
    /// </summary>
    public sealed class DialogDriver : IDisposable
    {
        /// <summary>
        /// A WinForms timer raises Tick on the UI thread and keeps firing while a modal dialog's
        /// message loop runs, which is how a handler reaches dialogs opened inside the call under
        /// test.
        /// </summary>
        readonly Timer timer = new Timer { Interval = 100 };
        /// <summary>
        /// done holds forms to ignore, both those open at construction and those already handled;
        /// read keeps a message box's text from being recorded twice when the handler returns false
        /// over several ticks.
        /// </summary>
        readonly HashSet<Form> done = new HashSet<Form>();
        readonly HashSet<Form> read = new HashSet<Form>();
        public readonly List<string> Messages = new List<string>();

        public DialogDriver(Func<Form, bool> handle)
        {
            foreach (Form f in Application.OpenForms) done.Add(f);
            timer.Tick += delegate
            {
                // OpenForms is copied with ToList because a handler may close forms, which would
                // change the collection during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Hidden forms are skipped and looked at again on later ticks, once they are
                    // shown.
                    if (done.Contains(f) || !f.Visible) continue;
                    if (IsMessageBox(f) && read.Add(f)) Messages.Add(MessageText(f));
                    // A handler returning false leaves the form to be offered again on the next
                    // tick.
                    if (handle(f)) done.Add(f);
                }
            };
            timer.Start();
        }

        /// <summary>Presses the given button of every message box.</summary>
        public static DialogDriver Answer(string button)
        {
            // Forms other than message boxes are never handled, so they stay open.
            return new DialogDriver(f => IsMessageBox(f) && Press(f, button));
        }

        public static bool IsMessageBox(Form f)
        {
            // Recognised only by the form's type name, not by any base class.
            return f.GetType().Name == "MessageBoxForm";
        }

        public static string MessageText(Form f)
        {
            // Reads the box's private msgbox_text field and falls back to the window title if that
            // field does not exist.
            FieldInfo field = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return field != null ? (string)field.GetValue(f) : f.Text;
        }

        public static bool Press(Control parent, string text)
        {
            // Ampersands are removed so that a mnemonic caption such as "&OK" matches "OK"; the
            // first match in depth-first order wins.
            Button button = All(parent).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == text);
            if (button == null) return false;
            button.PerformClick();
            return true;
        }

        /// <summary>
        /// Pre-order, depth-first: each control comes before its children.
        /// </summary>
        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        public void Dispose()
        {
            // Stopping ends the answering, while Messages stays readable after disposal.
            timer.Stop();
            timer.Dispose();
        }
    }

    public static class TestSupport
    {
        public const string AdminDn = "CN=Administrator,CN=Users,DC=corp,DC=example,DC=com";
        public const string AdminPassword = "Passw0rd!";
        public const string Domain = "corp.example.com";
        public const string Server = "EXCH01";

        public static string RepoRoot
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                return dir;
            }
        }

        /// <summary>A new empty folder for one test.</summary>
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "eitest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Points the Exchange stand-in at a fresh copy of the sample mailboxes and returns the
        /// server's folder.
        /// </summary>
        public static string FreshExchange()
        {
            // Copies only the top-level files of the server's sample folder into a new temp
            // folder, so each test starts from the same mailbox data.
            string root = NewFolder();
            string source = Path.Combine(RepoRoot, "stubs", "exchange", Server);
            string target = Path.Combine(root, Server);
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            // EXCHANGE_ROOT is set for the whole process to the parent folder, while the server
            // folder is returned, which is where tests look for <user>.xml.
            Environment.SetEnvironmentVariable("EXCHANGE_ROOT", root);
            return target;
        }

        public static object Call(object target, string method, params object[] args)
        {
            // Private methods are included; a TargetInvocationException is unwrapped so the test
            // sees the handler's own exception.
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException ex) { throw ex.InnerException; }
        }

        public static T Field<T>(object target, string name)
        {
            // Reads public or private instance fields, so private controls of a form can be
            // reached by name.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>Lets queued UI work and other threads' Invoke calls run, until done or timeout.</summary>
        public static bool PumpUntil(Func<bool> done, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // done is checked before the deadline, so a condition that already holds returns true
            // without pumping; otherwise each round pumps messages and sleeps 20 ms, returning
            // false once the seconds have passed.
            while (!done())
            {
                if (DateTime.Now > end) return false;
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return true;
        }
    }
}
