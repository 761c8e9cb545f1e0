// Stands in for the maker's update web service (UpdateController.UPDATE_WS_URL) and for the server the
// update files are downloaded from. Neither can be reached, so this small HTTP server on 127.0.0.1 answers
// the SOAP call getVersionInfo(appId) from a data folder and serves the files it lists:
//
//   <data>/<appId>/version.txt   the version offered, e.g. 1.0.1.0 (the same for server and client role)
//   <data>/<appId>/files/*       the update files, listed in name order (the first one is the installer
//                                that "Installera uppdatering" starts), served as
//                                http://127.0.0.1:<port>/<appId>/<file name>
//
// Usage: mono UpdateServer.exe <port> <data folder>
// The program's URL stays as it is: run it with http_proxy=http://127.0.0.1:<port> (Mono's WebRequest
// honours that variable), so its requests come here proxy-style, with the absolute URI in the request line.
// Mono's HttpListener answers such requests for another host only when bound to all addresses, hence the
// plain TcpListener on the loopback address. One request per connection; anything else is refused.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace UpdateServer
{
    public class UpdateService
    {
        private readonly TcpListener listener;
        private readonly string dataFolder;

        public UpdateService(int port, string dataFolder)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
            this.dataFolder = Path.GetFullPath(dataFolder);
        }

        /// <summary>
        /// The port listened on (also when started on port 0).
        /// </summary>
        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    string[] head = ReadHead(stream).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    string[] requestLine = head[0].Split(' ');
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    for (int i = 1; i < head.Length; i++)
                    {
                        int colon = head[i].IndexOf(':');
                        headers[head[i].Substring(0, colon).Trim()] = head[i].Substring(colon + 1).Trim();
                    }
                    Console.WriteLine("{0} {1}", requestLine[0], requestLine[1]);

                    // The target is absolute when the request comes through http_proxy.
                    Uri target = new Uri(new Uri("http://127.0.0.1/"), requestLine[1]);
                    string path = Uri.UnescapeDataString(target.AbsolutePath);

                    if (requestLine[0] == "POST")
                    {
                        string expect;
                        if (headers.TryGetValue("Expect", out expect) && expect.ToLowerInvariant() == "100-continue")
                        {
                            byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                            stream.Write(cont, 0, cont.Length);
                        }
                        byte[] body = new byte[int.Parse(headers["Content-Length"])];
                        int read = 0;
                        while (read < body.Length)
                        {
                            int n = stream.Read(body, read, body.Length - read);
                            if (n == 0)
                                break;
                            read += n;
                        }
                        GetVersionInfo(stream, body);
                    }
                    else if (requestLine[0] == "GET")
                    {
                        SendFile(stream, path);
                    }
                    else
                    {
                        // e.g. CONNECT for an https address: the stand-in has no internet behind it.
                        Respond(stream, "502 Bad Gateway", "text/plain", Encoding.UTF8.GetBytes("No internet here\n"));
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error: {0}", ex.Message);
                }
            }
        }

        private static string ReadHead(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) != -1)
            {
                sb.Append((char)b);
                if (sb.Length >= 4 && sb.ToString(sb.Length - 4, 4) == "\r\n\r\n")
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// The SOAP call getVersionInfo(appId), document/literal as the program's proxy sends it.
        /// </summary>
        private void GetVersionInfo(Stream stream, byte[] body)
        {
            XmlDocument request = new XmlDocument();
            request.LoadXml(Encoding.UTF8.GetString(body));
            XmlNodeList appIds = request.GetElementsByTagName("appId", "*");
            string appId = appIds.Count > 0 ? appIds[0].InnerText : "";
            string appFolder = Path.Combine(dataFolder, appId);

            if (appId == "" || !File.Exists(Path.Combine(appFolder, "version.txt")))
            {
                string fault = "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>"
                    + SecurityElement.Escape("Okänt appId: " + appId) + "</faultstring></soap:Fault>";
                Respond(stream, "500 Internal Server Error", "text/xml; charset=utf-8", Envelope(fault));
                return;
            }

            StringBuilder role = new StringBuilder();
            role.Append("<version>").Append(SecurityElement.Escape(File.ReadAllText(Path.Combine(appFolder, "version.txt")).Trim())).Append("</version>");
            role.Append("<files>");
            string filesFolder = Path.Combine(appFolder, "files");
            if (Directory.Exists(filesFolder))
            {
                string[] files = Directory.GetFiles(filesFolder);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string url = string.Format("http://127.0.0.1:{0}/{1}/{2}", Port,
                        Uri.EscapeDataString(appId), Uri.EscapeDataString(Path.GetFileName(file)));
                    role.Append("<item>").Append(SecurityElement.Escape(url)).Append("</item>");
                }
            }
            role.Append("</files>");

            string response = "<getVersionInfoResponse xmlns=\"urn:SoftUpdateService\"><return>"
                + "<server>" + role + "</server><client>" + role + "</client>"
                + "</return></getVersionInfoResponse>";
            Respond(stream, "200 OK", "text/xml; charset=utf-8", Envelope(response));
        }

        private static byte[] Envelope(string bodyContent)
        {
            return Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                + bodyContent + "</soap:Body></soap:Envelope>");
        }

        /// <summary>
        /// GET /appId/file name: a file of data/appId/files.
        /// </summary>
        private void SendFile(Stream stream, string path)
        {
            string[] parts = path.Trim('/').Split('/');
            string file = parts.Length == 2 ? Path.Combine(dataFolder, parts[0], "files", parts[1]) : null;
            if (file == null || !File.Exists(file))
            {
                Respond(stream, "404 Not Found", "text/plain", Encoding.UTF8.GetBytes("Not found\n"));
                return;
            }
            Respond(stream, "200 OK", "application/octet-stream", File.ReadAllBytes(file));
        }

        private static void Respond(Stream stream, string status, string contentType, byte[] body)
        {
            byte[] head = Encoding.ASCII.GetBytes(string.Format(
                "HTTP/1.1 {0}\r\nContent-Type: {1}\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n",
                status, contentType, body.Length));
            stream.Write(head, 0, head.Length);
            stream.Write(body, 0, body.Length);
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: mono UpdateServer.exe <port> <data folder>");
                return 1;
            }
            UpdateService service = new UpdateService(int.Parse(args[0]), args[1]);
            service.Start();
            Console.WriteLine("UpdateServer on http://127.0.0.1:{0}/ (data: {1})", service.Port, Path.GetFullPath(args[1]));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
