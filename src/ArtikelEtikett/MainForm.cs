/*
 * Hosts the application and log panes in a docking panel and turns command-line requests into
 * print jobs. On load it reads the start arguments, loads the global settings, subscribes to
 * license validation and to new-command events, and queues the process's own arguments. A
 * one-second timer then takes one entry per tick from ApplicationCommandLines.CommandQueue and
 * sends it, by document type, to FormStorage.AppForm. The running and shutdownonemptyqueue fields
 * stop ticks from overlapping and decide whether the app exits once the queue is empty. A tray
 * icon leads the user from check, to download, to install for updates, and each step enables the
 * next menu item and balloon handler.
 */
using ArtikelEtikett.Controllers;
using ArtikelEtikett.Dialogs;
using ArtikelEtikett.Helpers;
using BELNOLIO.Helpers;
using BELNOLIO.License;
using BELNOLIO.WebUpdating;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace ArtikelEtikett
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Passed to NotifyIcon.ShowBalloonTip, whose argument is in milliseconds; recent Windows
        /// versions ignore it and use the system notification timing.
        /// </summary>
        private const int BALLOON_TIP_TIMEOUT = 30;  // Timeout period for the balloon tip
        /// <summary>
        /// Static flag set by the /nogui argument or by a queued command's DisableGui;
        /// MainForm_Load always resets it to false first.
        /// </summary>
        public static bool NOGUI = false;

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Attached to Globals.Lizard.OnValidLicense, so a successful validation re-runs
        /// ToggleGroupVisibility on the application form.
        /// </summary>
        private void OnRegistrationOK(object sender, EventArgs e)
        {
            FormStorage.AppForm.ToggleGroupVisibility();
        }

        private void OnNewCommand()
        {
            // Invoke runs Updatecount on the UI thread and waits for it, so the timer is only
            // touched there; Invoke throws if the window handle does not exist yet.
            this.Invoke(new MethodInvoker(Updatecount));
        }

        public void Updatecount()
        {
            // While a tick is processing, nothing is done here, because that tick re-enables the
            // timer itself when entries remain; otherwise the next tick, about a second later,
            // picks up the new command.
            if (running.Equals(false))
            {
                LogController.Instance.AddEventDebug("Queue size", 
                    ApplicationCommandLines.CommandQueue.Count.ToString());
                this.timer1.Enabled = true;
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // The tray icon reuses the form's icon, which InitializeComponent loaded from
            // resources.
            TrayIcon.Icon = Icon;

            NOGUI = false;
            List<string> param = new List<string>();
            // Element 0 is the executable path; IndexOf matches exactly and is case-sensitive, so
            // "/NOGUI" is not recognised here.
            param.AddRange(Environment.GetCommandLineArgs());

            if (param.IndexOf("/nogui") != -1)
            {
                this.WindowState = FormWindowState.Minimized;
                NOGUI = true;
            }

            SetVersion();
            // Registered before Globals.Instance.Load and before the forms are created, so
            // assembly lookups that fail from here on go through DllResolver's handler.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(DllResolver.AdkNet4WrapperResolveEventHandler);

            // Settings must be loaded before the forms are shown and before LastWebUpdateCheck is
            // read below.
            Globals.Instance.Load();

            Globals.Lizard.OnValidLicense += new BELNOLIOLicence.OnSuccessFulValidation(OnRegistrationOK);



            // Do not use checkbox code, hidden properties does not work
            this.SuspendLayout();
            ShowLogForm();
            ShowApplicationForm();
            this.ResumeLayout();


            // The handler is attached before the process's own arguments are queued; whether or
            // not the event fires for them, the timer enabled at the end of Load picks them up.
            ApplicationCommandLines.onNewCommand += new ApplicationCommandLines.OnNewCommand(OnNewCommand);
            EnqueueStartParameters();
            this.TrayIcon.Text = "ArtikelEtikett";
            // The icon stays hidden until CheckForUpdateclicked finds an update and makes it
            // visible.
            this.TrayIcon.Visible = false;
            this.TrayMenuCheckForUpdateItem.Click += new EventHandler(this.CheckForUpdateclicked);
            this.TrayMenuDownloadItem.Click += new EventHandler(this.AppUpdateBalloonClicked);
            this.TrayMenuInstallUpdateItem.Click += new EventHandler(this.InstallUpdateBalloonclicked);
            this.TrayMenuCloseAppItem.Click += new EventHandler(this.CloseAppClicked);


            // Only checking is available at first; download and install are enabled one after the
            // other as each earlier step succeeds.
            this.TrayMenuCheckForUpdateItem.Enabled = true;
            this.TrayMenuDownloadItem.Enabled = false;
            this.TrayMenuInstallUpdateItem.Enabled = false;

            UpdateController.Instance.OnDownloadProgress += new EventHandler<DownloadProgressInfoArgs>(
                (s, ei) => {
                    // The text is cut to 63 characters because NotifyIcon.Text rejects longer
                    // strings on .NET Framework.
                    this.TrayIcon.Text = StringTruncateHelper.Truncate(string.Format("Hämtar uppdatering {0} ({1})",
                        ei.CurrentFile, ei.NiceBytesDownloaded), 63);
                    // DoEvents lets the window repaint during the download, but it also lets other
                    // queued messages, timer ticks included, run in the middle of it.
                    System.Windows.Forms.Application.DoEvents();
                }
            );

            // Set before any update search so the controller has its data folder.
            UpdateController.Instance.AppDataFolder = ArtikelEtikett.Globals.Instance.GetCommonDataDir();

            try
            {
                // With today the 10th, the threshold is the 7th at midnight: a last check on the
                // 6th at 15:00 triggers a new one, while one on the 7th at 09:00 does not.
                if (Globals.Instance.Settings.LastWebUpdateCheck <
                    DateTime.Today.AddDays(-3))
                {
                    CheckForUpdateclicked(this, new EventArgs());
                }
            }
            catch { }

            // Starts queue processing; the first tick comes about one second after load.
            timer1.Enabled = true;
        }

        private void SetVersion()
        {
            Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            StringBuilder sb = new StringBuilder();
            sb.Append("Version: ");
            sb.Append(version.Major);
            sb.Append(".");
            sb.Append(version.Minor);
            sb.Append(".");
            sb.Append(version.Build);
            sb.Append(".");
            sb.Append(version.Revision);

            Text = "ArtikelEtikett - " + sb.ToString();

        }

        private static void EnqueueStartParameters()
        {
            try
            {
                string[] args = System.Environment.GetCommandLineArgs();

                // More than one element means at least one real argument after the executable
                // path; the whole array, path included, goes to Parse.
                if (args.Length > 1)
                {
                    ApplicationCommandLines.Add(ApplicationCommandLines.Parse(args));
                }
            }
            catch (Exception ext)
            {
                // A parse failure is only logged, and nothing is queued for it.
                LogController.Instance.AddEvent("Failed:  " + ext.Message);
            }
        }

        private void menuStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            
        }

        private void settingsToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            try
            {
                // The connection is closed before the dialog opens, whichever way the dialog ends.
                Globals.CloseVismaConnection();

                using (Form frm = new FormSettings())
                {
                    // On OK the settings are saved; on any other result Load re-reads the stored
                    // settings, dropping in-memory changes the dialog made.
                    if (DialogResult.OK == frm.ShowDialog())
                    {
                        Globals.Instance.Save();
                    }
                    else
                    {
                        Globals.Instance.Load();
                    }
                }

                // Visibility is refreshed after both outcomes, since reloading or saving can
                // change which groups should show.
                if (FormStorage.AppForm != null)
                    FormStorage.AppForm.ToggleGroupVisibility();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void avslutaToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // DialogResult matters only to callers that showed the form modally; Close ends it
            // either way and runs the MainForm_FormClosed cleanup.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void displayLogWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowLogForm();
        }

        private void ShowApplicationForm()
        {
            FormApplication form = FormStorage.AppForm;
            // Suspend/Resume does not work as we want, the HiddenPanes are too visible, ie. width 2px
            this.dockPanel.SuspendLayout(true);
            // Showing the shared FormStorage instance into dockPanel docks it as a pane of the
            // main window.
            form.Show(this.dockPanel);
            this.dockPanel.ResumeLayout(true, true);
        }

        private void ShowLogForm()
        {
            FormLogMessages form = FormStorage.LogForm;
            // Suspend/Resume does not work as we want, the HiddenPanes are too visible, ie. width 2px
            this.dockPanel.SuspendLayout(true);
            form.Show(this.dockPanel);
            this.dockPanel.ResumeLayout(true, true);
        }

        private void omToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            using (Form frm = new AboutBox1())
            {
                frm.ShowDialog();
            }
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // This return leaves the whole handler, so none of the three cleanups run when
                // InvokeRequired is true.
                if (this.InvokeRequired == true)
                    return;

                // Each cleanup has its own try block, so a failure in one does not stop the ones
                // after it.
                Globals.CloseVismaConnection();
            }
            catch
            { }

            try
            {
                FormStorage.DisposeForms();
            }
            catch
            { }

            try
            {
                ArtikelEtikett.Utils.Pipes.PipeServer.KillPipeThread();
            }
            catch (Exception)
            { }
        }

        private void registreraProgramvaraToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            using (FormRegisterSoftware form = new FormRegisterSoftware())
            {
                // The dialog gets the shared license object, whose OnValidLicense event drives
                // OnRegistrationOK.
                form.Lizzie = Globals.Lizard;
                form.ShowDialog();
            }
        }

        /// <summary>
        /// Windows Forms timer ticks run on the UI thread, so a tick can only re-enter through
        /// message pumping such as DoEvents or a modal dialog; this flag turns such re-entry away.
        /// </summary>
        bool running = false;
        /// <summary>
        /// Set by Help or Shutdown commands; once true, the app exits when the queue becomes empty.
        /// </summary>
        bool shutdownonemptyqueue = false;

        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (running.Equals(true))
                    return;

                running = true;
                try
                {
                    // The timer is off while a command is handled and is re-enabled only if
                    // entries remain or after an exception.
                    timer1.Enabled = false;

                    // With an empty queue the timer stays off until Updatecount enables it again.
                    if (ApplicationCommandLines.CommandQueue.Count == 0)
                    {
                        if (shutdownonemptyqueue)
                        {
                            Close();
                            Application.Exit();
                        }
                        return;
                    }

                    // Only use first entry for now
                    {
                        // Only one command is handled per tick, so three queued commands are
                        // printed about a second apart.
                        ApplicationCommandLines param = ApplicationCommandLines.CommandQueue.Dequeue();

                        // Help shows a modal dialog and then marks the app for shutdown, so a
                        // start with only the help switch exits after the dialog closes.
                        if (param.Help)
                        {
                            ShowHelpCommandParams();
                            this.shutdownonemptyqueue = true;
                        }
                        if (param.Shutdown)
                        {
                            this.shutdownonemptyqueue = true;
                        }

                        if (param.DisableGui)
                        {
                            NOGUI = true;
                        }

                        // An empty path falls back to CompanyPath from the saved settings.
                        if (param.VismaPath == string.Empty)
                        {
                            param.VismaPath = Globals.Instance.Settings.CompanyPath;
                        }
                        FormStorage.AppForm.CompanyPath = param.VismaPath;
                        // The printer name is passed on unchanged, even when empty.
                        FormStorage.AppForm.PrinterName = param.PrinterName;

                        // Article throws, so it is logged by the outer catch; document types
                        // without a case print nothing.
                        switch (param.Document)
                        {
                            case ApplicationCommandLines.DocumentType.Article:
                                throw new NotImplementedException("Artiklar är inte implementerad än");
                            case ApplicationCommandLines.DocumentType.DeliveryNote:
                                FormStorage.AppForm.PrintDispatchNote(param.DocumentNumber);
                                break;
                            case ApplicationCommandLines.DocumentType.Order:
                                FormStorage.AppForm.PrintOrderLabel(new List<string>() { param.DocumentNumber });
                                break;
                            case ApplicationCommandLines.DocumentType.SSCC:
                                FormStorage.AppForm.PrintSCCLabel(param.DocumentNumber);
                                break;
                            case ApplicationCommandLines.DocumentType.LagerSystemManualDeliveryIn:
                                FormStorage.AppForm.PrintLagerSystemManualDeliveryIn(param.DocumentNumber);
                                break;
                            case ApplicationCommandLines.DocumentType.LagerSystemInkFs:
                                FormStorage.AppForm.PrintLagerSystemInkFs(param.DocumentNumber);
                                break;
                        }
                    }

                    if (ApplicationCommandLines.CommandQueue.Count == 0)
                    {
                        if (shutdownonemptyqueue)
                        {
                            // The one-second pause blocks the UI thread before the window closes
                            // and the application exits.
                            Thread.Sleep(1000);
                            Close();
                            Application.Exit();
                        }
                        return;
                    }
                    // More entries remain, so the next tick handles the next one.
                    timer1.Enabled = true;
                }
                finally
                {
                    // Runs on every path, returns and exceptions included, so a failure never
                    // leaves the guard set.
                    running = false;
                }
            }
            catch (Exception ext)
            {
                LogController.Instance.AddEvent("Failed:  " + ext.Message);
                // Re-enabling keeps the queue moving; if a Shutdown command then throws on
                // Article, the next tick finds the queue empty and exits.
                timer1.Enabled = true;
            }
        }

        private static void ShowHelpCommandParams()
        {
            using (HelpCommandLines frm = new HelpCommandLines())
            {
                frm.ShowDialog();
            }
        }

        private void estToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Turning the timer off and on restarts its countdown, so the next tick comes a full
            // second later.
            this.timer1.Enabled = false;
            this.timer1.Interval = 1000;
            this.timer1.Enabled = true;
            Application.DoEvents();
        }

        private void AppParamsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowHelpCommandParams();
        }

        private void sparaFilerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ((ToolStripMenuItem)sender).Checked = !((ToolStripMenuItem)sender).Checked;

            // Stores the new checked state in the application settings object.
            ArtikelEtikett.Properties.Settings.Default.SaveDataSource = ((ToolStripMenuItem)sender).Checked;
        }

        private void CheckForUpdateclicked(object sender, System.EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // The search runs synchronously on the UI thread under a wait cursor.
                bool valid = UpdateController.Instance.SearchForUpdate(Defs.AppID, System.Reflection.Assembly.GetExecutingAssembly().Location);

                // The time is saved whether or not an update was found, so the automatic check
                // waits another three days; if the search throws, this is skipped and the error is
                // shown.
                ArtikelEtikett.Globals.Instance.Settings.LastWebUpdateCheck = DateTime.Now;
                ArtikelEtikett.Globals.Instance.Save();

                if (valid)
                {
                    this.TrayIcon.Text = StringTruncateHelper.Truncate(string.Format("{0} - Uppdatering finns tillgänglig", "ArtikelEtikett"),
                        63);
                    this.TrayMenuDownloadItem.Enabled = true;

                    this.TrayIcon.BalloonTipTitle = "Uppdatering tillgänglig";
                    this.TrayIcon.BalloonTipText = "Det finns en ny version, " +
                                             UpdateController.Instance.FoundVersion +
                                             ", tillgänglig." +
                                             "\n\nKlicka här för att hämta den.";
                    this.TrayIcon.BalloonTipIcon = ToolTipIcon.Info;

                    this.TrayIcon.Visible = true;
                    // Removing before adding keeps repeated checks from stacking handlers;
                    // removing a delegate that is not attached does nothing.
                    this.TrayIcon.BalloonTipClicked -= new EventHandler(AppUpdateBalloonClicked);
                    this.TrayIcon.BalloonTipClicked += new EventHandler(AppUpdateBalloonClicked);
                    this.TrayIcon.ShowBalloonTip(BALLOON_TIP_TIMEOUT);
                }
            }
            catch (Exception ext)
            {
                MessageBox.Show(ext.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        private void AppUpdateBalloonClicked(object sender, EventArgs e)
        {
            try
            {
                // The handler detaches itself so a later balloon click does not download again,
                // then attaches the install handler for the next balloon.
                this.TrayIcon.BalloonTipClicked -= new EventHandler(AppUpdateBalloonClicked);

                // Get path for downloads
                string path = UpdateController.Instance.GetWorkFolder(Defs.AppID, true);
                // Download the update
                UpdateController.Instance.FetchUpdate(Defs.AppID, path);

                this.TrayIcon.Text = StringTruncateHelper.Truncate(string.Format("{0} - Uppdatering hämtad och kan installeras", "ArtikelEtikett"),
                    63);
                this.TrayIcon.Visible = true;

                this.TrayIcon.BalloonTipTitle = "Uppdatering nedladdad";
                this.TrayIcon.BalloonTipText = "Uppdateringen har hämtats och kan nu installeras." +
                                                "\n\nKlicka här för att installera uppdateringen.";
                this.TrayIcon.BalloonTipIcon = ToolTipIcon.Info;
                this.TrayIcon.BalloonTipClicked += new EventHandler(InstallUpdateBalloonclicked);
                this.TrayIcon.ShowBalloonTip(BALLOON_TIP_TIMEOUT);

                // Installing becomes available from the tray menu only after a download has
                // completed.
                this.TrayMenuInstallUpdateItem.Enabled = true;

            }
            catch (Exception ext)
            {
                LogController.Instance.ItemError(string.Format("AppUpdateBalloonClicked(): {0}", ext.Message));

                MessageBox.Show(ext.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void InstallUpdateBalloonclicked(object sender, EventArgs e)
        {
            try
            {
                // Detached first, so a second balloon click cannot start the installer again.
                this.TrayIcon.BalloonTipClicked -= new EventHandler(InstallUpdateBalloonclicked);

                // start the first downloaded file
                if (UpdateController.Instance.FoundFiles.Length == 0)
                {
                    MessageBox.Show("Det finns inga nedladdade filer så du måste hämta dem först.", "Varning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // Disposing the Process object releases only the handle; the started installer
                // keeps running after the main window is closed.
                using (Process myProcess = new Process())
                {
                    string filename = UpdateController.Instance.FoundFiles[0];

                    myProcess.StartInfo = new ProcessStartInfo(filename);
                    myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    myProcess.Start();
                }

                this.Close();
            }
            catch (Exception ext)
            {
                LogController.Instance.ItemError(string.Format("InstallUpdateBalloonclicked(): {0}", ext.Message), ext);

                MessageBox.Show(ext.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Downloads the same way as AppUpdateBalloonClicked, but without changing the tray text,
        /// balloon or menu items.
        /// </summary>
        private void DownloadUpdateClick(object sender, EventArgs e)
        {
            try
            {
                // Get path for downloads
                string path = UpdateController.Instance.GetWorkFolder(Defs.AppID, true);
                // Download the update
                UpdateController.Instance.FetchUpdate(Defs.AppID, path);

            }
            catch (Exception ext)
            {
                MessageBox.Show(ext.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Starts the first found file like InstallUpdateBalloonclicked, logging the error without
        /// a method prefix.
        /// </summary>
        private void UpdateNowButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (UpdateController.Instance.FoundFiles.Length == 0)
                {
                    MessageBox.Show("Det finns inga nedladdade filer så du måste hämta dem först.", "Varning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                using (Process myProcess = new Process())
                {
                    string filename = UpdateController.Instance.FoundFiles[0];

                    myProcess.StartInfo = new ProcessStartInfo(filename);
                    myProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                    myProcess.Start();
                }

                this.Close();
            }
            catch (Exception ext)
            {
                LogController.Instance.ItemError(ext.Message);

                MessageBox.Show(ext.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void CloseAppClicked(object sender, EventArgs e)
        {
            // Same steps as the Avsluta menu item, reached from the tray menu.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void getRemoteAssistanceMenuItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor shows while the remote assistance app is launched and is reset
                // even if launching throws.
                Cursor.Current = Cursors.WaitCursor;

                RemoteAssistanceHelper.LaunchRemoteAssistanceApp();
            }
            catch (Exception ext)
            {
                MessageBox.Show(ext.Message, "Fel", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
    }
}
