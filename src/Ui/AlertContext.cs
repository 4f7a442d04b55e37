using System.Reflection;
using System.Windows.Forms;

namespace Ui
{
    /// <summary>
    /// Values that every window shares: the owner and caption of message boxes, the version shown
    /// in the title, and an Exchange server that, when set, is used instead of the one typed.
    /// </summary>
    static class AlertContext
    {
        public static Form OwnerForm;
        public static string AlertCaption = "PrinoVex Exchange Import";
        public static string AppVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        public static string ExchangeServerName = "";
    }
}
