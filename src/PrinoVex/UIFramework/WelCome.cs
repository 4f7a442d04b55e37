/*
 * Relays clicks on the page's two link labels to its ImportLinkClicked and HelpLinkClicked events,
 * passing the link's text in a LinkEventArgs with the control as sender.
 */
using System;
using System.Windows.Forms;

namespace PrinoVex.UIFramework
{
    /// <summary>
    /// The welcome page: an Import link and a Help link, each handed on as an event.
    /// </summary>
    public partial class WelCome : UserControl
    {
        public event EventHandler<LinkEventArgs> ImportLinkClicked;
        public event EventHandler<LinkEventArgs> HelpLinkClicked;

        public WelCome()
        {
            InitializeComponent();
        }

        private void lnkImport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Nothing is raised when no handler is attached, and an exception thrown by a
                // handler is logged under the control and handler names instead of reaching the
                // link label.
                if (ImportLinkClicked != null)
                    ImportLinkClicked(this, new LinkEventArgs(lnkImport.Text));
            }
            catch (Exception ex)
            {
                AppLogging.AppLogger.LogException("WelCome", "lnkImport_LinkClicked", ex);
            }
        }

        private void lnkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (HelpLinkClicked != null)
                    HelpLinkClicked(this, new LinkEventArgs(lnkHelp.Text));
            }
            catch (Exception ex)
            {
                AppLogging.AppLogger.LogException("WelCome", "lnkHelp_LinkClicked", ex);
            }
        }
    }
}
