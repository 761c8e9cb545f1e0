/*
 * Keeps one running instance per user: it first tries to pass its command-line arguments to a
 * running instance over a named pipe, and only if that fails does it start logging, the pipe
 * server and the main form.
 */
using ArtikelEtikett.Controllers;
using ArtikelEtikett.Utils.Pipes;
using System;
using System.Windows.Forms;

namespace ArtikelEtikett
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            bool createnewform = false;
            // Must be set before SendCommand, which connects to this per-user name.
            PipeServer.PipeName = "ArtikelEtikett_" + SystemInformation.UserName;

            #region Senda kommandon via pipes
            try
            {
                PipeClient.SendCommand();
            }
            catch
            {
                // Any failure, such as no answer within the client's one-second timeout, means no
                // instance is running.
                createnewform = true;
            }
            #endregion

            #region Skapa ny form
            if (createnewform)
            {
                LogController.Init();
                PipeServer.StartNewPipes = true;
                PipeServer.StartPipe();
                createnewform = true;
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new MainForm());
            }
            #endregion
        }
    }
}
