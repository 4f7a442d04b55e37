/*
 * Builds the main window: shows a splash, then sets demo or full mode from
 * Gadgets.Util.IsFullVersion and passes that flag to each content control it puts in contentPanel.
 * Toolbar buttons and welcome-page links swap contentPanel's child between a new
 * ImportToMailBoxUsrCntrl and the reused welcomeControl, setting mailboxButton and welcomeButton
 * to opposite states. Both exit paths go through Close, so closing asks for confirmation unless
 * m_flg_Close is nonzero. Help, support, about and activation go to Util, the log form or
 * Process.Start.
 */
using System; 
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Resources;
using System.Management;
using PrinoVex.ExportImport.Demo;
using PrinoVex.Gadgets;
using PrinoVex.UIFramework;
using PrinoVex.ExportImport.Demo.Lic;
namespace PrinoVex.ExportImportMigration
{
	/// <summary>
	/// Main window of the application.
	/// </summary>
	public partial class MainForm : Form
	{
		IContainer components = null;
		public System.Windows.Forms.PictureBox picHeader;
		public System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		public System.Windows.Forms.MenuStrip menuStrip1;
		public System.Windows.Forms.ToolStripMenuItem mnuActions;
		private System.Windows.Forms.ToolStripMenuItem helpMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpManualMenuItem;
		public System.Windows.Forms.ToolStripMenuItem viewLogToolStripMenuItem;
		public System.Windows.Forms.ToolStripMenuItem productActivateToolStripMenuItem;
		private System.Windows.Forms.Panel mainPanel;
		private System.Windows.Forms.TableLayoutPanel mainTableLayout;
		private System.Windows.Forms.ToolStrip toolStrip;
		internal System.Windows.Forms.ToolStripButton mailboxButton;
		private System.Windows.Forms.ToolStripSeparator separator1;
		internal System.Windows.Forms.ToolStripButton welcomeButton;
		private System.Windows.Forms.ToolStripSeparator separator2;
		private System.Windows.Forms.ToolStripButton helpButton;
		private System.Windows.Forms.ToolStripSeparator separator3;
		private System.Windows.Forms.ToolStripButton supportButton;
		private System.Windows.Forms.ToolStripSeparator separator4;
		private System.Windows.Forms.ToolStripButton exitButton;
		
		private WelCome welcomeControl;
		internal System.Windows.Forms.Panel contentPanel;
		/// <summary>
		/// Set once in the constructor, then read by the title and passed to every content control
		/// created afterwards.
		/// </summary>
		bool isDemo;
		#region ::Public Members:: 
		public int m_flagDateFilter = 0;
		public int  m_flagExprttoPst = 0;
		public ExportToPstUsrCntrl m_ExprttopstUC;
		public UsrCntl_DateFilter m_DatefilterUC;
		public MigrationOptionUsrControl  m_objMigrationCntrl;
		public int m_flg_Close=0;
		#endregion	
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Runs on the UI thread and blocks the constructor for about two seconds; the splash is
		/// closed before the main window's controls exist.
		/// </summary>
		private void ShowSplash()
		{
			PrinoVexSplash objspl = new PrinoVexSplash();
			objspl.Show();
			objspl.Opacity = 1;
			// Lets the splash paint now, since no messages are pumped while the thread sleeps.
			Application.DoEvents();
			System.Threading.Thread.Sleep(2000);
			objspl.Close();
		}
		///<summary>
		///This method is used to prevent from screen flickering.
		///</summary>
		protected override CreateParams CreateParams {
			get {
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= 0x02000000; // Turn on WS_EX_COMPOSITED
				cp.ExStyle |= 0x00080000; // Turn on WS_EX_LAYERED
				return cp;
			}
		}
		#region ::Constructor::
		public MainForm()
		{
			// Called before InitializeComponent, so the splash appears before any of this form's
			// controls are built.
			ShowSplash();
			InitializeComponent();
			mailboxButton.Enabled = false;
			// If the full version is detected, the activation menu item is disabled. Otherwise it
			// stays available for activation.
			if (Gadgets.Util.IsFullVersion()) {
				isDemo = false;
				productActivateToolStripMenuItem.Enabled = false;
			} else {
				isDemo = true;
				productActivateToolStripMenuItem.Enabled = true;
			}
			// The control gets this form and the mode flag, and it fills contentPanel as the
			// starting view.
			m_objMigrationCntrl = new MigrationOptionUsrControl(this,isDemo);
			m_objMigrationCntrl.Dock = DockStyle.Fill;
			contentPanel.Controls.Add(m_objMigrationCntrl);
		}
		#endregion
		#region ::Private Method::
		void MainForm_Load(object sender, EventArgs e)
		{
			// For caption X and version 2.1, a demo run is titled "X 2.1 - Demo Version".
			if (isDemo) {
				this.Text = Ui.AlertContext.AlertCaption + " " + Ui.AlertContext.AppVersion + " - " + "Demo Version";
			} else {
				this.Text = Ui.AlertContext.AlertCaption + " " + Ui.AlertContext.AppVersion + " - " + "Full Version";
			}
		}
		
		void exitMenuItem_Click(object sender, EventArgs e)
		{
			this.Close();
		}
		
		/// <summary>
		/// m_flg_Close set to anything but 0 skips the confirmation.
		/// </summary>
		void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Clicking No cancels the close and keeps the window open. Any other answer lets the
			// close continue.
			if (m_flg_Close == 0) {
				if (Util.ShowAlert(Ui.AlertContext.OwnerForm, Ui.AlertContext.AlertCaption, "Are you sure, you want to close this application ?", Choice.YESNO, IconType.QUESTION) == DialogResult.No) {
					e.Cancel = true;
					return;
				}
			}
		}
		
		void aboutMenuItem_Click(object sender, EventArgs e)
		{
			
			Util.ShowAboutUs(Ui.AlertContext.AlertCaption, Ui.AlertContext.AppVersion, "http://www.vendor.example");
		}
		
		void productActivateToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The license is checked again at click time, so a copy activated since startup only
			// disables the item and does not start activation again.
			if (Util.IsFullVersion()) {
				productActivateToolStripMenuItem.Enabled = false;
			} else {
				Util.ActivateProduct(Ui.AlertContext.AlertCaption);
			}
		}
		
		void viewLogToolStripMenuItem_Click(object sender, EventArgs e)
		{
			FrmLog formlog = new FrmLog();
			formlog.ShowDialog();
			// A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
			formlog.Dispose();
		}
		
		private void ShowImportView_Click(object sender, EventArgs e)
		{
			mailboxButton.Enabled = true;
			welcomeButton.Enabled = false;
			// Controls.Clear removes the current view without disposing it. Each click builds a
			// new import control, so no state is carried over from an earlier one.
			contentPanel.Controls.Clear();
			ImportToMailBoxUsrCntrl objImportToMailBoxUsrCntrl = new ImportToMailBoxUsrCntrl(this, isDemo);
			objImportToMailBoxUsrCntrl.Dock = DockStyle.Fill;
			contentPanel.Controls.Add(objImportToMailBoxUsrCntrl);
		}
		void ShowWelcomeView_Click(object sender, EventArgs e)
		{
			mailboxButton.Enabled = false;
			welcomeButton.Enabled = true;
			contentPanel.Controls.Clear();
			// The same welcomeControl instance is reattached each time rather than recreated, so
			// it keeps its own state between visits.
			welcomeControl.Dock = DockStyle.Fill;
			contentPanel.Controls.Add(welcomeControl);
		}
		
		/// <summary>
		/// These steps repeat ShowImportView_Click, so a change to either one should be made in
		/// both.
		/// </summary>
		void welcomeControl_ImportLinkClicked(object sender, LinkEventArgs e)
		{
			mailboxButton.Enabled = true;
			welcomeButton.Enabled = false;
			contentPanel.Controls.Clear();
			ImportToMailBoxUsrCntrl objImportToMailBoxUsrCntrl = new ImportToMailBoxUsrCntrl(this, isDemo);
			objImportToMailBoxUsrCntrl.Dock = DockStyle.Fill;
			contentPanel.Controls.Add(objImportToMailBoxUsrCntrl);
		}
		
		void welcomeControl_HelpLinkClicked(object sender, LinkEventArgs e)
		{
			OpenHelpManual();
		}
		
		private void supportButton_Click(object sender, EventArgs e)
		{
			try {
				// A failure to start the browser is logged and nothing is shown to the user.
				Process.Start("IExplore.exe", "http://messenger.example/messenger/support.html");
			} catch (Exception ex) {
				AppLogging.AppLogger.LogException("MainForm", "supportButton_Click", ex);
			}
		}
		
		private void helpButton_Click(object sender, EventArgs e)
		{
			OpenHelpManual();
		}
		
		void exitButton_Click(object sender, EventArgs e)
		{
			Close();
		}
		#endregion
		#region ::Private Functions::
		/// <summary>
		/// Used by the help button, the help menu item and the welcome page's help link. The PDF is
		/// expected in the startup folder, and any failure to open it is silently ignored.
		/// </summary>
		void OpenHelpManual()
		{
			try {
				// The using block disposes only the Process object, not the viewer it started.
				using (Process proc = new Process()) {
					proc.StartInfo.FileName = Application.StartupPath + "\\ExchangeImportHelpManual.pdf";
					proc.Start();
				}
			} catch (Exception) {
			}
		}
		
		void helpManualMenuItem_Click(object sender, EventArgs e)
		{
			OpenHelpManual();
		}
		#endregion
	}
}
