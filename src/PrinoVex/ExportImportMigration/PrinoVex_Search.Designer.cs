using System.Windows.Forms;

namespace PrinoVex.ExportImportMigration
{
    partial class PrinoVex_Search
    {
        public Panel MainPanelSrch;

        private void InitializeComponent()
        {
            this.MainPanelSrch = new Panel();
            this.MainPanelSrch.Dock = DockStyle.Fill;
            this.MainPanelSrch.Name = "MainPanelSrch";
            this.ClientSize = new System.Drawing.Size(780, 500);
            this.Controls.Add(this.MainPanelSrch);
            this.Name = "PrinoVex_Search";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = Ui.AlertContext.AlertCaption + " - Search PST files";
        }
    }
}
