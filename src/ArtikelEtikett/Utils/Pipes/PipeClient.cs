/*
 * Sends the current process's command-line arguments, one per line, to the instance listening on
 * PipeServer.PipeName, and throws if that fails so the caller can start a new instance.
 */
using ArtikelEtikett.Controllers;
using System;
using System.IO;
using System.IO.Pipes;

namespace ArtikelEtikett.Utils.Pipes
{
    public class PipeClient
    {
        public static void SendCommand()
        {
            try
            {
                // Öppna en klient-pipe
                using (NamedPipeClientStream pipeclientstream = new NamedPipeClientStream(PipeServer.PipeName))
                {
                    // Anslut med timeout 1 sekund
                    pipeclientstream.Connect(1000);
                    StreamWriter sw = new StreamWriter(pipeclientstream) { AutoFlush = true };

                    foreach (string item in Environment.GetCommandLineArgs())
                    {
                        // The list begins with the program's own path, so at least one line is
                        // always sent, and each line gets an added trailing space.
                        sw.WriteLine(item + " ");
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
    }
}
