/*
 * Downloads a remote-support client executable from a fixed web address into a folder and starts
 * it. LaunchRemoteAssistanceApp downloads into the user's temp folder through Download and then
 * runs the saved file. Both methods log failures through LogController and rethrow, so callers
 * must handle the exceptions.
 */
using ArtikelEtikett.Controllers;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
namespace BELNOLIO.Helpers
{
    public class RemoteAssistanceHelper
    {
        public const string RACLIENTURL = @"https://www.vendor.example/files/TeamViewerQS_sv.exe";

        public static string Download(string workDir)
        {
            try
            {
                string file = workDir;
                // The name comes from the last segment of the URL, so each download overwrites the
                // same file in the folder.
                string filename = Path.GetFileName(RACLIENTURL);
                file = Path.Combine(file, filename);

                using (var client = new WebClient())
                {
                    client.DownloadFile(new Uri(RACLIENTURL), file);
                }

                return file;
            }
            catch (Exception x)
            {
                string msg = string.Format("TeamViewerController.Download(): {0}", x.Message);
                LogController.Instance.ItemError(msg);
                // Callers receive a plain Exception whose message carries the method prefix and
                // the original message text.
                throw new Exception(msg);
            }
        }

        public static void LaunchRemoteAssistanceApp()
        {
            try
            {
                var file = Download(Path.GetTempPath());
                // Disposing the Process only releases this handle; the launched program keeps
                // running.
                using (Process p = new Process())
                {
                    p.StartInfo = new ProcessStartInfo(file);
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;

                    p.Start();
                    LogController.Instance.ItemDebug("Executed TeamViewer Client");
                }
            }
            catch (Exception x)
            {
                 LogController.Instance.ItemError(string.Format("LaunchRemoteAssistanceApp(): {0}", x.Message));
                throw;
            }
        }
    }
}
