/*
 * Shared message boxes and licence handling for the windows. The ShowAlert overloads map Choice
 * and IconType onto MessageBox buttons and icons. ActivateProduct asks for a key in a small modal
 * form built on the fly and keeps it in a static field only if LicenceServer accepts it.
 * IsFullVersion asks the server again about that stored key on each call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AppLogging;
using PrinoVex.ExportImport.Demo.Lic;

namespace PrinoVex.Gadgets
{
    /// <summary>
    /// YESNO gives Yes/No buttons and any other value gives a single OK button.
    /// </summary>
    public enum Choice { OK, YESNO }

    /// <summary>
    /// QUESTION gives the question icon and any other value gives the error icon.
    /// </summary>
    public enum IconType { ERROR, QUESTION }

    /// <summary>
    /// Message boxes, the licence check and process helpers shared by the windows.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// The key entered in this run; the licence server decides whether it is valid.
        /// </summary>
        static string m_strProductKey;

        /// <summary>
        /// Has no owner and always uses the information icon.
        /// </summary>
        public static void ShowAlert(string caption, string text)
        {
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowAlert(IWin32Window owner, string caption, string text, Choice choice, IconType icon)
        {
            MessageBoxButtons buttons = choice == Choice.YESNO ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
            MessageBoxIcon boxIcon = icon == IconType.QUESTION ? MessageBoxIcon.Question : MessageBoxIcon.Error;
            // A null owner gives an unowned box; otherwise the box is modal to owner.
            if (owner == null)
                return MessageBox.Show(text, caption, buttons, boxIcon);
            return MessageBox.Show(owner, text, caption, buttons, boxIcon);
        }

        public static bool IsFullVersion()
        {
            try
            {
                // Until a key has been accepted in this run the field is null and the server is
                // not asked; any exception from the check counts as not full.
                return m_strProductKey != null && LicenceServer.IsKeyValid(m_strProductKey);
            }
            catch (Exception ex)
            {
                AppLogger.LogException("Util", "IsFullVersion", ex);
                return false;
            }
        }

        /// <summary>
        /// Asks for the product key and has the licence server check it.
        /// </summary>
        public static void ActivateProduct(string caption)
        {
            try
            {
                // Null means the dialog was cancelled, which ends the method silently.
                string strKey = AskProductKey(caption);
                if (strKey == null)
                    return;
                if (strKey.Trim() == "")
                {
                    ShowAlert(caption, "Please enter the product key.");
                    return;
                }
                // The key is checked and stored trimmed, so "  ABC " is sent and kept as "ABC".
                if (LicenceServer.IsKeyValid(strKey.Trim()))
                {
                    m_strProductKey = strKey.Trim();
                    ShowAlert(caption, "The product has been activated. Please restart the application.");
                }
                else
                {
                    ShowAlert(caption, "The product key was refused. The application stays in demo mode.");
                }
            }
            catch (Exception ex)
            {
                AppLogger.LogException("Util", "ActivateProduct", ex);
            }
        }

        /// <summary>
        /// Returns the typed key, or null when the dialog is cancelled.
        /// </summary>
        static string AskProductKey(string caption)
        {
            // The using block disposes the form and its controls; txtKey.Text is read before the
            // form is disposed.
            using (Form frmKey = new Form())
            {
                TextBox txtKey = new TextBox() { Name = "txtKey", Location = new Point(12, 32), Width = 300 };
                // A button with a DialogResult closes the modal form and sets that result, so no
                // click handlers are needed.
                Button btnOk = new Button() { Name = "btnOk", Text = "Activate", DialogResult = DialogResult.OK, Location = new Point(156, 64) };
                Button btnCancel = new Button() { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 64) };
                frmKey.Text = caption;
                frmKey.ClientSize = new Size(324, 100);
                frmKey.FormBorderStyle = FormBorderStyle.FixedDialog;
                frmKey.StartPosition = FormStartPosition.CenterScreen;
                frmKey.Controls.AddRange(new Control[] { new Label() { Text = "Product key:", Location = new Point(12, 10), AutoSize = true }, txtKey, btnOk, btnCancel });
                // Enter acts as Activate and Esc as Cancel.
                frmKey.AcceptButton = btnOk;
                frmKey.CancelButton = btnCancel;
                // Closing the window with its close box also returns Cancel, which gives null.
                return frmKey.ShowDialog() == DialogResult.OK ? txtKey.Text : null;
            }
        }

        public static void ShowAboutUs(string caption, string version, string url)
        {
            // Name, version and url appear on three lines of one information box.
            MessageBox.Show(caption + Environment.NewLine + "Version " + version + Environment.NewLine + url, "About " + caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
