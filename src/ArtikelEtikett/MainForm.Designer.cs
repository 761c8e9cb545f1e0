namespace ArtikelEtikett
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.arkivToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.avslutaToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.displayLogWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alternatiToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sparaFilerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fåFjärrhjälpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.startväxlarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.letaEfterUppdateringarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.registreraProgramvaraToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.omToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.dockPanel = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.TrayIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.TrayIconMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.TrayMenuCheckForUpdateItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TrayMenuDownloadItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TrayMenuInstallUpdateItem = new System.Windows.Forms.ToolStripMenuItem();
            this.TrayMenuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.TrayMenuCloseAppItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip1.SuspendLayout();
            this.TrayIconMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.arkivToolStripMenuItem1,
            this.windowToolStripMenuItem,
            this.alternatiToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(684, 24);
            this.menuStrip1.TabIndex = 4;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuStrip1_ItemClicked);
            // 
            // arkivToolStripMenuItem1
            // 
            this.arkivToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.settingsToolStripMenuItem1,
            this.toolStripMenuItem3,
            this.avslutaToolStripMenuItem1});
            this.arkivToolStripMenuItem1.Name = "arkivToolStripMenuItem1";
            this.arkivToolStripMenuItem1.Size = new System.Drawing.Size(46, 20);
            this.arkivToolStripMenuItem1.Text = "&Arkiv";
            // 
            // settingsToolStripMenuItem1
            // 
            this.settingsToolStripMenuItem1.Name = "settingsToolStripMenuItem1";
            this.settingsToolStripMenuItem1.Size = new System.Drawing.Size(139, 22);
            this.settingsToolStripMenuItem1.Text = "&Inställningar";
            this.settingsToolStripMenuItem1.Click += new System.EventHandler(this.settingsToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(136, 6);
            // 
            // avslutaToolStripMenuItem1
            // 
            this.avslutaToolStripMenuItem1.Name = "avslutaToolStripMenuItem1";
            this.avslutaToolStripMenuItem1.Size = new System.Drawing.Size(139, 22);
            this.avslutaToolStripMenuItem1.Text = "&Avsluta";
            this.avslutaToolStripMenuItem1.Click += new System.EventHandler(this.avslutaToolStripMenuItem1_Click);
            // 
            // windowToolStripMenuItem
            // 
            this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.displayLogWindowToolStripMenuItem});
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            this.windowToolStripMenuItem.Size = new System.Drawing.Size(58, 20);
            this.windowToolStripMenuItem.Text = "Fönster";
            // 
            // displayLogWindowToolStripMenuItem
            // 
            this.displayLogWindowToolStripMenuItem.Name = "displayLogWindowToolStripMenuItem";
            this.displayLogWindowToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.displayLogWindowToolStripMenuItem.Text = "Loggfönster";
            this.displayLogWindowToolStripMenuItem.Click += new System.EventHandler(this.displayLogWindowToolStripMenuItem_Click);
            // 
            // alternatiToolStripMenuItem
            // 
            this.alternatiToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sparaFilerToolStripMenuItem});
            this.alternatiToolStripMenuItem.Name = "alternatiToolStripMenuItem";
            this.alternatiToolStripMenuItem.Size = new System.Drawing.Size(65, 20);
            this.alternatiToolStripMenuItem.Text = "Redigera";
            // 
            // sparaFilerToolStripMenuItem
            // 
            this.sparaFilerToolStripMenuItem.Name = "sparaFilerToolStripMenuItem";
            this.sparaFilerToolStripMenuItem.Size = new System.Drawing.Size(158, 22);
            this.sparaFilerToolStripMenuItem.Text = "Spara datakällor";
            this.sparaFilerToolStripMenuItem.Click += new System.EventHandler(this.sparaFilerToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fåFjärrhjälpToolStripMenuItem,
            this.toolStripMenuItem2,
            this.startväxlarToolStripMenuItem,
            this.letaEfterUppdateringarToolStripMenuItem,
            this.toolStripMenuItem1,
            this.registreraProgramvaraToolStripMenuItem1,
            this.toolStripMenuItem4,
            this.omToolStripMenuItem1});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(47, 20);
            this.helpToolStripMenuItem.Text = "Hj&älp";
            // 
            // fåFjärrhjälpToolStripMenuItem
            // 
            this.fåFjärrhjälpToolStripMenuItem.Name = "fåFjärrhjälpToolStripMenuItem";
            this.fåFjärrhjälpToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.fåFjärrhjälpToolStripMenuItem.Text = "Få fjärrhjälp";
            this.fåFjärrhjälpToolStripMenuItem.Click += new System.EventHandler(this.getRemoteAssistanceMenuItemToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(198, 6);
            // 
            // startväxlarToolStripMenuItem
            // 
            this.startväxlarToolStripMenuItem.Name = "startväxlarToolStripMenuItem";
            this.startväxlarToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.startväxlarToolStripMenuItem.Text = "Startväxlar";
            this.startväxlarToolStripMenuItem.Click += new System.EventHandler(this.AppParamsToolStripMenuItem_Click);
            // 
            // letaEfterUppdateringarToolStripMenuItem
            // 
            this.letaEfterUppdateringarToolStripMenuItem.Name = "letaEfterUppdateringarToolStripMenuItem";
            this.letaEfterUppdateringarToolStripMenuItem.Size = new System.Drawing.Size(201, 22);
            this.letaEfterUppdateringarToolStripMenuItem.Text = "Leta efter uppdateringar";
            this.letaEfterUppdateringarToolStripMenuItem.Click += new System.EventHandler(this.CheckForUpdateclicked);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(198, 6);
            // 
            // registreraProgramvaraToolStripMenuItem1
            // 
            this.registreraProgramvaraToolStripMenuItem1.Name = "registreraProgramvaraToolStripMenuItem1";
            this.registreraProgramvaraToolStripMenuItem1.Size = new System.Drawing.Size(201, 22);
            this.registreraProgramvaraToolStripMenuItem1.Text = "&Registrera programvara";
            this.registreraProgramvaraToolStripMenuItem1.Click += new System.EventHandler(this.registreraProgramvaraToolStripMenuItem1_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(198, 6);
            // 
            // omToolStripMenuItem1
            // 
            this.omToolStripMenuItem1.Name = "omToolStripMenuItem1";
            this.omToolStripMenuItem1.Size = new System.Drawing.Size(201, 22);
            this.omToolStripMenuItem1.Text = "&Om";
            this.omToolStripMenuItem1.Click += new System.EventHandler(this.omToolStripMenuItem1_Click);
            // 
            // dockPanel
            // 
            this.dockPanel.AllowEndUserNestedDocking = false;
            this.dockPanel.BackColor = System.Drawing.SystemColors.Control;
            this.dockPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dockPanel.DockBackColor = System.Drawing.SystemColors.AppWorkspace;
            this.dockPanel.DockBottomPortion = 150D;
            this.dockPanel.DockLeftPortion = 200D;
            this.dockPanel.DockRightPortion = 200D;
            this.dockPanel.DockTopPortion = 150D;
            this.dockPanel.DocumentStyle = WeifenLuo.WinFormsUI.Docking.DocumentStyle.DockingMdi;
            this.dockPanel.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((byte)(0)));
            this.dockPanel.Location = new System.Drawing.Point(0, 24);
            this.dockPanel.Name = "dockPanel";
            this.dockPanel.Size = new System.Drawing.Size(684, 709);
            this.dockPanel.TabIndex = 47;
            this.dockPanel.Theme = new ArtikelEtikett.Stubs.PlainDockTheme();
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // TrayIcon
            // 
            this.TrayIcon.ContextMenuStrip = this.TrayIconMenuStrip;
            this.TrayIcon.Text = "TrayIcon";
            this.TrayIcon.Visible = true;
            // 
            // TrayIconMenuStrip
            // 
            this.TrayIconMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TrayMenuCheckForUpdateItem,
            this.TrayMenuDownloadItem,
            this.TrayMenuInstallUpdateItem,
            this.TrayMenuSeparator1,
            this.TrayMenuCloseAppItem});
            this.TrayIconMenuStrip.Name = "TrayIconMenuStrip";
            this.TrayIconMenuStrip.Size = new System.Drawing.Size(192, 98);
            // 
            // TrayMenuCheckForUpdateItem
            // 
            this.TrayMenuCheckForUpdateItem.Name = "TrayMenuCheckForUpdateItem";
            this.TrayMenuCheckForUpdateItem.Size = new System.Drawing.Size(191, 22);
            this.TrayMenuCheckForUpdateItem.Text = "&Leta efter uppdatering";
            // 
            // TrayMenuDownloadItem
            // 
            this.TrayMenuDownloadItem.Name = "TrayMenuDownloadItem";
            this.TrayMenuDownloadItem.Size = new System.Drawing.Size(191, 22);
            this.TrayMenuDownloadItem.Text = "&Hämta uppdatering";
            // 
            // TrayMenuInstallUpdateItem
            // 
            this.TrayMenuInstallUpdateItem.Name = "TrayMenuInstallUpdateItem";
            this.TrayMenuInstallUpdateItem.Size = new System.Drawing.Size(191, 22);
            this.TrayMenuInstallUpdateItem.Text = "&Installera uppdatering";
            // 
            // TrayMenuSeparator1
            // 
            this.TrayMenuSeparator1.Name = "TrayMenuSeparator1";
            this.TrayMenuSeparator1.Size = new System.Drawing.Size(188, 6);
            // 
            // TrayMenuCloseAppItem
            // 
            this.TrayMenuCloseAppItem.Name = "TrayMenuCloseAppItem";
            this.TrayMenuCloseAppItem.Size = new System.Drawing.Size(191, 22);
            this.TrayMenuCloseAppItem.Text = "&Avsluta";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(684, 733);
            this.Controls.Add(this.dockPanel);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ArtikelEtikett";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.TrayIconMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem arkivToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem avslutaToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem windowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem displayLogWindowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem omToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem registreraProgramvaraToolStripMenuItem1;
        private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripMenuItem alternatiToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sparaFilerToolStripMenuItem;


        private System.Windows.Forms.ToolStripMenuItem letaEfterUppdateringarToolStripMenuItem;

        private System.Windows.Forms.NotifyIcon TrayIcon;
        private System.Windows.Forms.ContextMenuStrip TrayIconMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem TrayMenuCheckForUpdateItem;
        private System.Windows.Forms.ToolStripMenuItem TrayMenuDownloadItem;
        private System.Windows.Forms.ToolStripMenuItem TrayMenuInstallUpdateItem;
        private System.Windows.Forms.ToolStripSeparator TrayMenuSeparator1;
        private System.Windows.Forms.ToolStripMenuItem TrayMenuCloseAppItem;
        private System.Windows.Forms.ToolStripMenuItem fåFjärrhjälpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem startväxlarToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
    }
}
