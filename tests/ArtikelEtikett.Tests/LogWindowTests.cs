/*
 * Checks that the log window shows what LogController reports. The form is created on the test
 * thread, and then a plain event, an item error, a file error, a log start and progress events are
 * raised. One more event is raised from a pool thread, and the message loop is pumped so that its
 * queued update arrives. Only then are the list box lines and the progress bar read.
 */
using ArtikelEtikett.Controllers;
using ArtikelEtikett.Dialogs;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace ArtikelEtikett.Tests
{
    /// <summary>
    /// xUnit never runs tests of one collection in parallel, which keeps this test apart from
    /// others that use the shared LogController instance.
    /// </summary>
    [Collection("Global")]
    public class LogWindowTests
    {
        [Fact]
        public void LogWindowShowsLogControllerEvents()
        {
            using (FormLogMessages form = new FormLogMessages())
            {
                // The handle belongs to this thread, so events raised here are shown at once.
                var handle = form.Handle;

                LogController.Instance.AddEvent("Skriver order 1001");
                LogController.Instance.ItemError("Order 1002 finns inte");
                LogController.Instance.FileError("Order.btw saknas");
                LogController.Instance.StartLog();
                LogController.Instance.ProgressEventBegin(4);
                LogController.Instance.ProgressEventStep(3);

                // An event from another thread is queued to the window's thread.
                Task.Run(() => LogController.Instance.AddEvent("Från annan tråd")).Wait();
                // Wait only ensures the event was raised; pumping messages here runs the queued
                // update before the list is read.
                Application.DoEvents();

                // Lines are matched with EndsWith because the form writes text before each
                // message, as the two spaces before "Start" show.
                string[] lines = form.listBoxMessages.Items.Cast<string>().ToArray();
                Assert.Contains(lines, l => l.EndsWith("Skriver order 1001"));
                Assert.Contains(lines, l => l.EndsWith("Fel: Order 1002 finns inte"));
                Assert.Contains(lines, l => l.EndsWith("Filfel: Order.btw saknas"));
                Assert.Contains(lines, l => l.EndsWith("  Start"));
                Assert.Contains(lines, l => l.EndsWith("Från annan tråd"));
                Assert.Equal(4, form.toolStripProgressBar.Maximum);
                Assert.Equal(3, form.toolStripProgressBar.Value);
            }
        }
    }
}
