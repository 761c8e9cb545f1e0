// Stands in for the warehouse system's SQL Server that LagersystemController (GetManualDeliveryIn, GetInkFs)
// reads through System.Data.SqlClient, with the connection of SqlSettings.CreateConnection() (SQL Server login,
// Data Source 127.0.0.1,<port>). No SQL Server can be had, so this small server on 127.0.0.1 speaks just
// enough TDS 7.4 for what Mono's SqlClient sends, and hands each statement to a SQLite file:
//
//   PRELOGIN     answered with VERSION and ENCRYPTION = ENCRYPT_NOT_SUP, so no TLS happens
//   LOGIN7       any login is taken; LOGINACK with the ENVCHANGEs for database, collation and packet size
//   RPC          sp_executesql (what a SqlCommand with parameters sends): the statement, the parameter
//                declaration, then the @parameters, which become SQLite parameters of the same names
//   SQL_BATCH    the statement text as it is
//
// What SQLite computes comes back as one result set: integer columns as int (INTN 4), real as float
// (FLTN 8), text as nvarchar(max), NULL as null; the type of a column is taken from its first non-null
// value. An error comes back as a TDS ERROR with SQLite's message, so the client throws a SqlException.
//
// Usage: mono LagerSystemSql.exe <port> <SQLite file>     (the file e.g. from sqlite3 x.db < LagerSystem.sql)
// One thread per connection; runs until killed.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace LagerSystemSql
{
    public class LagerSystemServer
    {
        // The packet size told to the client; the answers are cut into packets of this size.
        private const int PacketSize = 4096;

        // SQL_Latin1_General_CP1_CI_AS
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly TcpListener listener;
        private readonly string sqliteFile;

        public LagerSystemServer(int port, string sqliteFile)
        {
            this.listener = new TcpListener(IPAddress.Loopback, port);
            this.sqliteFile = Path.GetFullPath(sqliteFile);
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
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    byte type;
                    byte[] message;
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        switch (type)
                        {
                            case 0x12:
                                Send(stream, PreLoginResponse());
                                break;
                            case 0x10:
                                Send(stream, LoginResponse(message));
                                break;
                            case 0x03:
                                Send(stream, Rpc(message));
                                break;
                            case 0x01:
                                Send(stream, Batch(message));
                                break;
                            default:
                                Console.WriteLine("Packet type 0x{0:X2} not handled, closing", type);
                                return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Error: {0}", ex.Message);
                }
            }
        }

        /// <summary>
        /// One message: the data of its packets up to the one with the EOM bit (status 0x01); the other
        /// status bits (e.g. RESETCONNECTION) need nothing here. Null when the client has closed.
        /// </summary>
        private static byte[] ReadMessage(Stream stream, out byte type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFully(stream, header))
                    return null;
                type = header[0];
                byte[] data = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(stream, data))
                    return null;
                message.Write(data, 0, data.Length);
                if ((header[1] & 0x01) != 0)
                    return message.ToArray();
            }
        }

        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                    return false;
                read += n;
            }
            return true;
        }

        /// <summary>
        /// Sends a response (packet type 0x04) in packets of at most PacketSize bytes, the last one with EOM.
        /// </summary>
        private static void Send(Stream stream, byte[] response)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int length = Math.Min(PacketSize - 8, response.Length - offset);
                bool last = offset + length == response.Length;
                byte[] packet = new byte[8 + length];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)(packet.Length >> 8);
                packet[3] = (byte)packet.Length;
                packet[6] = packetId++;
                Array.Copy(response, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            }
            while (offset < response.Length);
        }

        /// <summary>
        /// PRELOGIN answer: VERSION 11.0.0.0 and ENCRYPTION = ENCRYPT_NOT_SUP (offsets and lengths big-endian).
        /// </summary>
        private static byte[] PreLoginResponse()
        {
            return new byte[]
            {
                0x00, 0x00, 0x0B, 0x00, 0x06, // VERSION at 11, 6 bytes
                0x01, 0x00, 0x11, 0x00, 0x01, // ENCRYPTION at 17, 1 byte
                0xFF,
                0x0B, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x02
            };
        }

        /// <summary>
        /// LOGIN7 answer: the database asked for (or master), the collation, the packet size, LOGINACK, DONE.
        /// </summary>
        private static byte[] LoginResponse(byte[] login)
        {
            int databaseOffset = BitConverter.ToUInt16(login, 68);
            int databaseLength = BitConverter.ToUInt16(login, 70);
            string database = databaseLength > 0 ? Encoding.Unicode.GetString(login, databaseOffset, databaseLength * 2) : "master";

            MemoryStream response = new MemoryStream();
            BinaryWriter w = new BinaryWriter(response);
            WriteEnvChange(w, 1, BVarChar(database), BVarChar("master"));
            byte[] collation = new byte[6];
            collation[0] = 5;
            Collation.CopyTo(collation, 1);
            WriteEnvChange(w, 7, collation, new byte[] { 0 });
            string packetSize = PacketSize.ToString(CultureInfo.InvariantCulture);
            WriteEnvChange(w, 4, BVarChar(packetSize), BVarChar(packetSize));

            byte[] progName = BVarChar("Microsoft SQL Server");
            w.Write((byte)0xAD); // LOGINACK
            w.Write((ushort)(1 + 4 + progName.Length + 4));
            w.Write((byte)1); // SQL_TSQL
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 }); // TDS 7.4
            w.Write(progName);
            w.Write(new byte[] { 11, 0, 0, 0 });

            WriteDone(w, 0xFD, 0x0000, 0, 0);
            return response.ToArray();
        }

        private static void WriteEnvChange(BinaryWriter w, byte type, byte[] newValue, byte[] oldValue)
        {
            w.Write((byte)0xE3);
            w.Write((ushort)(1 + newValue.Length + oldValue.Length));
            w.Write(type);
            w.Write(newValue);
            w.Write(oldValue);
        }

        private static byte[] BVarChar(string s)
        {
            byte[] chars = Encoding.Unicode.GetBytes(s);
            byte[] result = new byte[1 + chars.Length];
            result[0] = (byte)s.Length;
            chars.CopyTo(result, 1);
            return result;
        }

        /// <summary>
        /// DONE (0xFD), DONEPROC (0xFE) or DONEINPROC (0xFF).
        /// </summary>
        private static void WriteDone(BinaryWriter w, byte token, ushort status, ushort command, long rowCount)
        {
            w.Write(token);
            w.Write(status);
            w.Write(command);
            w.Write(rowCount);
        }

        /// <summary>
        /// SQL_BATCH: ALL_HEADERS, then the statement text.
        /// </summary>
        private byte[] Batch(byte[] message)
        {
            int headersLength = BitConverter.ToInt32(message, 0);
            string sql = Encoding.Unicode.GetString(message, headersLength, message.Length - headersLength);
            return Execute(sql, new Dictionary<string, object>(), false);
        }

        /// <summary>
        /// RPC: ALL_HEADERS, then sp_executesql (ProcIDSwitch 0xFFFF, proc id 10) with the statement, the
        /// parameter declaration and the @parameters.
        /// </summary>
        private byte[] Rpc(byte[] message)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            string sql;
            try
            {
                BinaryReader r = new BinaryReader(new MemoryStream(message));
                r.ReadBytes(r.ReadInt32() - 4); // ALL_HEADERS
                ushort nameLength = r.ReadUInt16();
                bool executeSql = nameLength == 0xFFFF ? r.ReadUInt16() == 10 : Encoding.Unicode.GetString(r.ReadBytes(nameLength * 2)) == "sp_executesql";
                if (!executeSql)
                    throw new NotSupportedException("Only sp_executesql is handled here");
                r.ReadUInt16(); // option flags

                List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
                while (r.BaseStream.Position < r.BaseStream.Length)
                {
                    string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
                    r.ReadByte(); // status flags
                    values.Add(new KeyValuePair<string, object>(name, ReadValue(r)));
                }
                sql = (string)values[0].Value;
                for (int i = 2; i < values.Count; i++)
                    parameters[values[i].Key] = values[i].Value;
            }
            catch (Exception ex)
            {
                return Error(ex.Message, true);
            }
            return Execute(sql, parameters, true);
        }

        /// <summary>
        /// A parameter's TYPE_INFO and value: nvarchar, the type SqlClient gives the statement, the declaration
        /// and a string parameter.
        /// </summary>
        private static object ReadValue(BinaryReader r)
        {
            byte type = r.ReadByte();
            if (type != 0xE7)
                throw new NotSupportedException(string.Format("Parameter type 0x{0:X2} is not handled here", type));
            r.ReadUInt16(); // max length
            r.ReadBytes(5); // collation
            ushort length = r.ReadUInt16();
            return length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
        }

        /// <summary>
        /// Runs the statement in SQLite and returns its result set as TDS tokens, or an ERROR.
        /// </summary>
        private byte[] Execute(string sql, Dictionary<string, object> parameters, bool rpc)
        {
            Console.WriteLine(sql);
            List<string> names = new List<string>();
            List<TypeAffinity> types = new List<TypeAffinity>();
            List<object[]> rows = new List<object[]>();
            try
            {
                using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + sqliteFile))
                {
                    connection.Open();
                    using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                    {
                        foreach (KeyValuePair<string, object> parameter in parameters)
                            command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                names.Add(reader.GetName(i));
                                types.Add(TypeAffinity.Null);
                            }
                            while (reader.Read())
                            {
                                object[] row = new object[reader.FieldCount];
                                for (int i = 0; i < row.Length; i++)
                                {
                                    if (reader.IsDBNull(i))
                                        continue;
                                    row[i] = reader.GetValue(i);
                                    if (types[i] == TypeAffinity.Null)
                                        types[i] = reader.GetFieldAffinity(i);
                                }
                                rows.Add(row);
                            }
                        }
                    }
                }

                MemoryStream response = new MemoryStream();
                BinaryWriter w = new BinaryWriter(response);
                if (names.Count > 0)
                {
                    WriteColumns(w, names, types);
                    foreach (object[] row in rows)
                        WriteRow(w, types, row);
                }
                if (rpc)
                {
                    WriteDone(w, 0xFF, 0x0011, 0xC1, rows.Count); // DONEINPROC: MORE, COUNT; SELECT
                    w.Write((byte)0x79); // RETURNSTATUS
                    w.Write(0);
                    WriteDone(w, 0xFE, 0x0000, 0xE0, 0); // DONEPROC; EXECUTE
                }
                else
                {
                    WriteDone(w, 0xFD, 0x0010, 0xC1, rows.Count); // DONE: COUNT; SELECT
                }
                return response.ToArray();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error: {0}", ex.Message);
                return Error(ex.Message, rpc);
            }
        }

        /// <summary>
        /// COLMETADATA: int (INTN 4), float (FLTN 8) or nvarchar(max), all nullable.
        /// </summary>
        private static void WriteColumns(BinaryWriter w, List<string> names, List<TypeAffinity> types)
        {
            w.Write((byte)0x81);
            w.Write((ushort)names.Count);
            for (int i = 0; i < names.Count; i++)
            {
                w.Write(0); // user type
                w.Write((ushort)0x0001); // nullable
                if (types[i] == TypeAffinity.Int64)
                {
                    w.Write((byte)0x26);
                    w.Write((byte)4);
                }
                else if (types[i] == TypeAffinity.Double)
                {
                    w.Write((byte)0x6D);
                    w.Write((byte)8);
                }
                else
                {
                    w.Write((byte)0xE7);
                    w.Write((ushort)0xFFFF);
                    w.Write(Collation);
                }
                w.Write(BVarChar(names[i]));
            }
        }

        /// <summary>
        /// ROW: each value in its column's type; a value of another type is converted.
        /// </summary>
        private static void WriteRow(BinaryWriter w, List<TypeAffinity> types, object[] row)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < row.Length; i++)
            {
                if (types[i] == TypeAffinity.Int64)
                {
                    if (row[i] == null)
                    {
                        w.Write((byte)0);
                    }
                    else
                    {
                        w.Write((byte)4);
                        w.Write(Convert.ToInt32(row[i], CultureInfo.InvariantCulture));
                    }
                }
                else if (types[i] == TypeAffinity.Double)
                {
                    if (row[i] == null)
                    {
                        w.Write((byte)0);
                    }
                    else
                    {
                        w.Write((byte)8);
                        w.Write(Convert.ToDouble(row[i], CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    if (row[i] == null)
                    {
                        w.Write(ulong.MaxValue); // PLP null
                    }
                    else
                    {
                        // PLP: total length, one chunk, terminator
                        byte[] chars = Encoding.Unicode.GetBytes(Convert.ToString(row[i], CultureInfo.InvariantCulture));
                        w.Write((ulong)chars.Length);
                        if (chars.Length > 0)
                        {
                            w.Write(chars.Length);
                            w.Write(chars);
                        }
                        w.Write(0);
                    }
                }
            }
        }

        /// <summary>
        /// ERROR (class 16) with the message, then DONE or DONEPROC with the error bit.
        /// </summary>
        private static byte[] Error(string message, bool rpc)
        {
            byte[] text = Encoding.Unicode.GetBytes(message);
            byte[] server = BVarChar("LagerSystemSql");
            MemoryStream response = new MemoryStream();
            BinaryWriter w = new BinaryWriter(response);
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + server.Length + 1 + 4));
            w.Write(50000); // number
            w.Write((byte)1); // state
            w.Write((byte)16); // class
            w.Write((ushort)message.Length);
            w.Write(text);
            w.Write(server);
            w.Write((byte)0); // procedure name
            w.Write(1); // line number
            WriteDone(w, (byte)(rpc ? 0xFE : 0xFD), 0x0002, 0, 0);
            return response.ToArray();
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Usage: mono LagerSystemSql.exe <port> <SQLite file>");
                return 1;
            }
            LagerSystemServer server = new LagerSystemServer(int.Parse(args[0]), args[1]);
            server.Start();
            Console.WriteLine("LagerSystemSql on 127.0.0.1,{0} (SQLite: {1})", server.Port, Path.GetFullPath(args[1]));
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
