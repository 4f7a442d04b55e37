namespace PrinoVex.UIFramework
{
    partial class WelCome
    {
        private System.Windows.Forms.Label lblWelcome;
        private System.Windows.Forms.LinkLabel lnkImport;
        private System.Windows.Forms.LinkLabel lnkHelp;

        private void InitializeComponent()
        {
            this.lblWelcome = new System.Windows.Forms.Label();
            this.lnkImport = new System.Windows.Forms.LinkLabel();
            this.lnkHelp = new System.Windows.Forms.LinkLabel();
            this.lblWelcome.AutoSize = true;
            this.lblWelcome.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblWelcome.Location = new System.Drawing.Point(24, 24);
            this.lblWelcome.Text = "Welcome to " + Ui.AlertContext.AlertCaption;
            this.lnkImport.AutoSize = true;
            this.lnkImport.Location = new System.Drawing.Point(28, 72);
            this.lnkImport.Name = "lnkImport";
            this.lnkImport.Text = "Import PST files into mailboxes";
            this.lnkImport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkImport_LinkClicked);
            this.lnkHelp.AutoSize = true;
            this.lnkHelp.Location = new System.Drawing.Point(28, 100);
            this.lnkHelp.Name = "lnkHelp";
            this.lnkHelp.Text = "Help manual";
            this.lnkHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkHelp_LinkClicked);
            this.Controls.Add(this.lblWelcome);
            this.Controls.Add(this.lnkImport);
            this.Controls.Add(this.lnkHelp);
            this.Name = "WelCome";
            this.Size = new System.Drawing.Size(600, 400);
        }
    }
}
