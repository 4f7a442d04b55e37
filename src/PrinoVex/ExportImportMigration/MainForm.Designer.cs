namespace PrinoVex.ExportImportMigration
{
	partial class MainForm
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.mnuActions = new System.Windows.Forms.ToolStripMenuItem();
			this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.helpManualMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.viewLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.productActivateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.picHeader = new System.Windows.Forms.PictureBox();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.mailboxButton = new System.Windows.Forms.ToolStripButton();
			this.separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.welcomeButton = new System.Windows.Forms.ToolStripButton();
			this.separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.helpButton = new System.Windows.Forms.ToolStripButton();
			this.separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.supportButton = new System.Windows.Forms.ToolStripButton();
			this.separator4 = new System.Windows.Forms.ToolStripSeparator();
			this.exitButton = new System.Windows.Forms.ToolStripButton();
			this.mainPanel = new System.Windows.Forms.Panel();
			this.mainTableLayout = new System.Windows.Forms.TableLayoutPanel();
			this.contentPanel = new System.Windows.Forms.Panel();
			this.welcomeControl = new PrinoVex.UIFramework.WelCome();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mnuActions, this.helpMenuItem });
			this.menuStrip1.Name = "menuStrip1";
			this.mnuActions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.exitMenuItem });
			this.mnuActions.Text = "&Actions";
			this.exitMenuItem.Image = PrinoVex.ImportMigration.Properties.Resources.MExitBitmap();
			this.exitMenuItem.Text = "E&xit";
			this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
			this.helpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.helpManualMenuItem, this.viewLogToolStripMenuItem, this.productActivateToolStripMenuItem, this.aboutMenuItem });
			this.helpMenuItem.Text = "&Help";
			this.helpManualMenuItem.Image = PrinoVex.ImportMigration.Properties.Resources.MHelpContentBitmap();
			this.helpManualMenuItem.Text = "Help &Manual";
			this.helpManualMenuItem.Click += new System.EventHandler(this.helpManualMenuItem_Click);
			this.viewLogToolStripMenuItem.Image = PrinoVex.ImportMigration.Properties.Resources.MViewReportBitmap();
			this.viewLogToolStripMenuItem.Text = "View &Log";
			this.viewLogToolStripMenuItem.Click += new System.EventHandler(this.viewLogToolStripMenuItem_Click);
			this.productActivateToolStripMenuItem.Image = PrinoVex.ImportMigration.Properties.Resources.AccessBitmap();
			this.productActivateToolStripMenuItem.Text = "Ac&tivate Product";
			this.productActivateToolStripMenuItem.Click += new System.EventHandler(this.productActivateToolStripMenuItem_Click);
			this.aboutMenuItem.Image = PrinoVex.ImportMigration.Properties.Resources.MAboutBitmap();
			this.aboutMenuItem.Text = "&About";
			this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
			// 
			// picHeader
			// 
			this.picHeader.Dock = System.Windows.Forms.DockStyle.Fill;
			this.picHeader.Image = PrinoVex.ImportMigration.Properties.Resources.HeaderExchangeImportBitmap();
			this.picHeader.Name = "picHeader";
			this.picHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// toolStrip
			// 
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.mailboxButton, this.separator1, this.welcomeButton, this.separator2, this.helpButton, this.separator3, this.supportButton, this.separator4, this.exitButton });
			this.toolStrip.Name = "toolStrip";
			this.mailboxButton.Image = PrinoVex.ImportMigration.Properties.Resources.MExportPstBitmap();
			this.mailboxButton.Text = "Import";
			this.mailboxButton.Click += new System.EventHandler(this.ShowImportView_Click);
			this.welcomeButton.Image = PrinoVex.ImportMigration.Properties.Resources.MHomeBitmap();
			this.welcomeButton.Text = "Welcome";
			this.welcomeButton.Click += new System.EventHandler(this.ShowWelcomeView_Click);
			this.helpButton.Image = PrinoVex.ImportMigration.Properties.Resources.MHelpContent1Bitmap();
			this.helpButton.Text = "Help";
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			this.supportButton.Image = PrinoVex.ImportMigration.Properties.Resources.MSuportFOnlineBitmap();
			this.supportButton.Text = "Support";
			this.supportButton.Click += new System.EventHandler(this.supportButton_Click);
			this.exitButton.Image = PrinoVex.ImportMigration.Properties.Resources.MExit1Bitmap();
			this.exitButton.Text = "Exit";
			this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
			// 
			// contentPanel inside mainTableLayout inside mainPanel
			// 
			this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.contentPanel.Name = "contentPanel";
			this.mainTableLayout.ColumnCount = 1;
			this.mainTableLayout.RowCount = 1;
			this.mainTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.mainTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.mainTableLayout.Controls.Add(this.contentPanel, 0, 0);
			this.mainTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainTableLayout.Name = "mainTableLayout";
			this.mainPanel.Controls.Add(this.mainTableLayout);
			this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainPanel.Name = "mainPanel";
			// 
			// welcomeControl
			// 
			this.welcomeControl.Name = "welcomeControl";
			this.welcomeControl.ImportLinkClicked += new System.EventHandler<PrinoVex.UIFramework.LinkEventArgs>(this.welcomeControl_ImportLinkClicked);
			this.welcomeControl.HelpLinkClicked += new System.EventHandler<PrinoVex.UIFramework.LinkEventArgs>(this.welcomeControl_HelpLinkClicked);
			// 
			// tableLayoutPanel1: menu, header, toolbar, content
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.RowCount = 4;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.menuStrip1, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.picHeader, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.toolStrip, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.mainPanel, 0, 3);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// MainForm
			// 
			this.ClientSize = new System.Drawing.Size(900, 640);
			this.Controls.Add(this.tableLayoutPanel1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
		}
	}
}
