/*
 * Shows the LogController singleton's output in a dockable pane. The constructor subscribes to it,
 * and the Disposed handler undoes every subscription. Message, category, error and file events all
 * end up as timestamped lines in the list through AddLine. Progress events drive the status-strip
 * bar and label. Every handler does its control work through RunOnWindowThread.
 */
using ArtikelEtikett.Controllers;
using System;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace ArtikelEtikett.Dialogs
{
    /// <summary>
    /// The log pane: shows what LogController raises. The events can come from any thread; they
    /// are moved to the window's thread before a control is touched.
    /// </summary>
    public partial class FormLogMessages : DockContent
    {
        private readonly LogController log;

        public FormLogMessages()
        {
            InitializeComponent();

            log = LogController.Instance;
            log.OnNewMessage += AddLine;
            log.OnItemError += OnItemError;
            log.OnFileError += OnFileError;
            log.OnNewFile += OnNewFile;
            log.OnNewCategoryStart += AddLine;
            log.OnNewCategoryStop += AddLine;
            log.OnProgressStatus += OnProgressStatus;
            log.OnProgressEventBegin += OnProgressEventBegin;
            log.OnProgressEventStep += OnProgressEventStep;
            log.OnProgressEventClose += OnProgressEventClose;

            // A disposed window must not stay on the events: its handler would throw and stop the
            // handlers after it.
            this.Disposed += (s, e) =>
            {
                log.OnNewMessage -= AddLine;
                log.OnItemError -= OnItemError;
                log.OnFileError -= OnFileError;
                log.OnNewFile -= OnNewFile;
                log.OnNewCategoryStart -= AddLine;
                log.OnNewCategoryStop -= AddLine;
                log.OnProgressStatus -= OnProgressStatus;
                log.OnProgressEventBegin -= OnProgressEventBegin;
                log.OnProgressEventStep -= OnProgressEventStep;
                log.OnProgressEventClose -= OnProgressEventClose;
            };
        }

        /// <summary>
        /// Off the window thread, BeginInvoke queues the action and returns without waiting, so the
        /// logging thread never blocks on the UI. On the window thread the action runs at once.
        /// </summary>
        private void RunOnWindowThread(MethodInvoker action)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }

        private void AddLine(string text)
        {
            RunOnWindowThread(() =>
            {
                // Uses local time, e.g. "14:03:07  Fil: a.csv". Lines are never removed, so the
                // list keeps growing while the window lives.
                listBoxMessages.Items.Add(DateTime.Now.ToString("HH:mm:ss") + "  " + text);
                // Scrolls the list so the newest line is the one in view.
                listBoxMessages.TopIndex = listBoxMessages.Items.Count - 1;
            });
        }

        private void OnItemError(string error)
        {
            // The prefixed handlers go through AddLine, so they get the same timestamp and thread
            // handling as plain messages.
            AddLine("Fel: " + error);
        }

        private void OnFileError(string error)
        {
            AddLine("Filfel: " + error);
        }

        private void OnNewFile(string filename)
        {
            AddLine("Fil: " + filename);
        }

        private void OnProgressStatus(string name)
        {
            RunOnWindowThread(() => toolStripStatusLabel.Text = name);
        }

        private void OnProgressEventBegin(int count)
        {
            RunOnWindowThread(() =>
            {
                toolStripProgressBar.Maximum = count;
                // A new run starts with an empty bar, whatever the previous run left behind.
                toolStripProgressBar.Value = 0;
            });
        }

        private void OnProgressEventStep(int count)
        {
            // Count is the absolute position, not an increment. It is clamped because a Value
            // above Maximum throws, e.g. with Maximum 10 a step of 12 shows 10.
            RunOnWindowThread(() => toolStripProgressBar.Value = Math.Min(count, toolStripProgressBar.Maximum));
        }

        private void OnProgressEventClose()
        {
            RunOnWindowThread(() =>
            {
                // Maximum is left as it was, since the next Begin sets it again.
                toolStripProgressBar.Value = 0;
                toolStripStatusLabel.Text = string.Empty;
            });
        }
    }
}
