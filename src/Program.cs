using System;
using System.Windows.Forms;
using AppLogging;
using PrinoVex.ExportImportMigration;

namespace PrinoVex.ImportMigration
{
    static class Program
    {
        /// <summary>
        /// Starts the main window; every message box of the program is owned by it.
        /// </summary>
        [STAThread]
        static void Main()
        {
            AppLogger.ConfigureLogging();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            MainForm objMainForm = new MainForm();
            Ui.AlertContext.OwnerForm = objMainForm;
            Application.Run(objMainForm);
        }
    }
}
