/*
 * Listens on a named pipe on a background thread for argument lists sent by later launches, and
 * queues each parsed list in Helpers.ApplicationCommandLines. StartPipe starts the thread, which
 * serves one client per pass of a loop controlled by StartNewPipes and stops after repeated
 * consecutive failures. KillPipeThread clears that flag and then connects once itself, so a thread
 * blocked waiting for a client can wake and leave.
 */
using ArtikelEtikett.Controllers;
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace ArtikelEtikett.Utils.Pipes
{
    public class PipeServer
    {
        /// <summary>
        /// Four failed passes in a row bring the counter to 4; the next check finds 4 &gt; 3 and
        /// ends the thread.
        /// </summary>
        private static readonly int maxpipeconnectioncount = 3;
        private static bool startnewpipes = true;
        /// <summary>
        /// Shared between the listening thread and KillPipeThread, which closes it from another
        /// thread.
        /// </summary>
        private static NamedPipeServerStream pipeserverstream = null;
        private static string pipename = "ArtikelEtikett";
        public static Thread serverThread = null;
        private static PipeServer instance;
        public static bool StartNewPipes {
            get { return startnewpipes; }
            set { startnewpipes = value;  }
        }
        public static string PipeName {
            get { return pipename; }
            set { pipename = value;  }
        }

        /// <summary>
        /// Tråden som skapar pipen
        /// </summary>
        public static void ThreadStartServer()
        {
            // Reset as soon as a stream is created, so only failures in consecutive passes add up.
            int pipeconnectioncount = 0;
            try
            {
                // Lyssna efter nya pipe-anslutningar
                while (object.Equals(StartNewPipes, true))
                {
                    if (pipeconnectioncount > maxpipeconnectioncount) { throw new Exception("Too many pipe start errors"); } 
                    try
                    {
                        using (pipeserverstream = new NamedPipeServerStream(PipeServer.pipename))
                        {
                            pipeconnectioncount = 0;
                            StreamReader sr = new StreamReader(pipeserverstream);

                            // Vänta på anslutning
                            pipeserverstream.WaitForConnection();


                            // Ta in data som skickats
                            string temp;
                            // At most 30 lines are kept, and extra lines are read and dropped, so
                            // 35 arguments store the first 30.
                            string[] commandlinestringarray = new string[30];
                            int count = 0;
                            while ((temp = sr.ReadLine()) != null)
                            {
                                if (count < 30)
                                {
                                    commandlinestringarray[count] = temp;
                                    count++;
                                }
                            }

                            // Om mottagen data finns i kommandorads-arrayen
                            if (count > 0)
                            {
                                // Removes the unused null slots, so 3 received lines leave an
                                // array of length 3 before parsing.
                                Array.Resize(ref commandlinestringarray, count);
                                Helpers.ApplicationCommandLines myApplicationCommandLines = Helpers.ApplicationCommandLines.Parse(commandlinestringarray);

                                // Parse can return null, and only non-null results are queued.
                                if (myApplicationCommandLines != null)
                                {
                                    Helpers.ApplicationCommandLines.Add(myApplicationCommandLines);
                                }
                            }
                        }

                        // Errors here are only logged and do not count toward the failure limit.
                        try
                        {
                            // Avsluta pipeanslutningen
                            if (pipeserverstream.IsConnected)
                            {
                                pipeserverstream.Disconnect();
                            }
                        }
                        catch (Exception ex)
                        {
                            LogController.Instance.AddEventDebug("ThreadStartServer2", ex.Message);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Counts toward the limit checked at the top of the loop.
                        pipeconnectioncount++;
                        LogController.Instance.AddEventDebug("ThreadStartServer3", ex.Message);
                        // Vänta 3 sekunder och testa igen
                        Thread.Sleep(3000);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when the limit is exceeded, after which no more clients are accepted.
                LogController.Instance.AddEventDebug("ThreadStartServer4", ex.Message);
            }
        }
        public static void KillPipeThread()
        {
            try
            {
                // Cleared first so the loop does not listen again after the wake-up connection
                // below.
                startnewpipes = false;
                // Avsluta eventuell anslutning osm sitter och hänger i "pipeserverstream.WaitForConnection();"
                using (NamedPipeClientStream pipeclientstream = new NamedPipeClientStream(PipeName))
                {
                    // This empty connection releases WaitForConnection; no lines arrive, so count
                    // stays 0 and nothing is queued.
                    pipeclientstream.Connect(500);
                    pipeclientstream.Close();
                }
                // Kill tråd
                if (!Object.Equals(null, pipeserverstream))
                {
                    pipeserverstream.Close();
                    pipeserverstream.Dispose();
                }
                serverThread.Abort();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Null until StartPipe calls CreatePipe, and the object holds no state of its own.
        /// </summary>
        public static PipeServer Instance
        {
            get { return instance; }
        }
        private static void CreatePipe()
        {
            instance = new PipeServer();
        }

        /// <summary>
        /// The thread reads PipeName and StartNewPipes, so set both first, as Program does.
        /// </summary>
        public static void StartPipe()
        {
            try
            {
                CreatePipe();
                serverThread = new Thread(ThreadStartServer);
                serverThread.Name = "PipeThread";
                serverThread.Start();
            }
            catch (Exception ex)
            {
                LogController.Instance.AddEventDebug("StartPipe", ex.Message);
            }
        }

        public static void StopPipe()
        {
            // Unlike KillPipeThread, this leaves StartNewPipes set and makes no wake-up
            // connection.
            serverThread.Abort();
        }
    }
}
