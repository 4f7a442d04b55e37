namespace PrinoVex.ExportImportMigration
{
    partial class PrinoVexSplash
    {
        private System.Windows.Forms.PictureBox picSplash;

        private void InitializeComponent()
        {
            this.picSplash = new System.Windows.Forms.PictureBox();
            this.picSplash.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picSplash.Image = PrinoVex.ImportMigration.Properties.Resources.SplashExchangeImportBitmap();
            this.picSplash.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ClientSize = new System.Drawing.Size(400, 240);
            this.Controls.Add(this.picSplash);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PrinoVexSplash";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        }
    }
}
