// Stand-in for Microsoft SQL Server, which this machine cannot have: a TDS 7.4 listener on
// 127.0.0.1 that accepts any login and hands every statement, with its parameters, to a SQLite
// database file through Mono.Data.Sqlite. It speaks only what Mono's SqlClient sends for
// Bravevia's calls: prelogin, login, SQL batch, sp_executesql RPC and transaction requests.
namespace Bravevia.Stubs.SqlServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using Mono.Data.Sqlite;

    public class TdsServer
    {
        private const int PacketSize = 4096;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime BaseDate = new DateTime(1900, 1, 1);
        private readonly TcpListener listener;
        private readonly SqliteConnection database;
        /// <summary>
        /// One SQLite connection behind this lock serves every client, so statements from all
        /// sessions run one at a time on shared connection state, where SQL Server gives each
        /// session its own.
        /// </summary>
        private readonly object databaseLock = new object();

        /// <summary>
        /// Opens the database file, creating it from the schema script when it does not exist.
        /// </summary>
        public TdsServer(int port, string databaseFile, string schemaFile)
        {
            bool create = !File.Exists(databaseFile);
            database = new SqliteConnection("Data Source=" + databaseFile);
            database.Open();
            if (create)
            {
                using (SqliteCommand command = new SqliteCommand(File.ReadAllText(schemaFile), database))
                {
                    command.ExecuteNonQuery();
                }
            }
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public void Start()
        {
            listener.Start();
            Thread thread = new Thread(Accept) { IsBackground = true };
            thread.Start();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                Thread thread = new Thread(() => Serve(client)) { IsBackground = true };
                thread.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                try
                {
                    int type;
                    byte[] message;
                    while ((message = ReadMessage(stream, out type)) != null)
                    {
                        byte[] reply = Answer(type, message);
                        if (reply != null)
                        {
                            WriteMessage(stream, 0x04, reply);
                        }
                    }
                }
                catch (IOException)
                {
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e);
                }
            }
        }

        private static byte[] ReadMessage(Stream stream, out int type)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFully(stream, header, 8)) return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                byte[] body = new byte[length - 8];
                if (!ReadFully(stream, body, body.Length)) return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return message.ToArray();
            }
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0) return false;
                read += n;
            }
            return true;
        }

        private static void WriteMessage(Stream stream, int type, byte[] data)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int length = Math.Min(PacketSize - 8, data.Length - offset);
                bool last = offset + length >= data.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = (byte)type;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = packetId++;
                Buffer.BlockCopy(data, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            }
            while (offset < data.Length);
        }

        private byte[] Answer(int type, byte[] message)
        {
            TdsWriter w = new TdsWriter();
            switch (type)
            {
                case 0x12: // PRELOGIN: version, then encryption not supported
                    return new byte[] { 0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF,
                        0x0B, 0x00, 0x0B, 0xB8, 0x00, 0x00, 0x02 };
                case 0x10: // LOGIN7: any login is accepted
                    // Only the collation change goes with the login acknowledgement, where SQL
                    // Server also reports the database, the language and the packet size.
                    w.Byte(0xE3).UShort(8).Byte(7).Byte(5).Bytes(Collation).Byte(0);
                    byte[] name = Encoding.Unicode.GetBytes("Microsoft SQL Server");
                    w.Byte(0xAD).UShort(1 + 4 + 1 + name.Length + 4).Byte(1).Bytes(new byte[] { 0x74, 0, 0, 4 })
                        .Byte(name.Length / 2).Bytes(name).Bytes(new byte[] { 0x0B, 0x00, 0x0B, 0xB8 });
                    w.Done(0, 0, 0);
                    return w.ToArray();
                case 0x01: // SQL batch
                    int skip = BitConverter.ToInt32(message, 0);
                    Execute(w, Encoding.Unicode.GetString(message, skip, message.Length - skip), new List<SqliteParameter>());
                    return w.ToArray();
                case 0x03: // RPC: sp_executesql
                    List<SqliteParameter> parameters;
                    string sql = ReadRpc(message, out parameters);
                    Execute(w, sql, parameters);
                    return w.ToArray();
                default: // transaction manager requests, attention
                    // Transaction requests get a bare DONE and start nothing in SQLite, so
                    // statements commit as they run and a later rollback undoes nothing, unlike
                    // SQL Server.
                    w.Done(type == 0x06 ? 0x20 : 0, 0, 0);
                    return w.ToArray();
            }
        }

        private static string ReadRpc(byte[] message, out List<SqliteParameter> parameters)
        {
            TdsReader r = new TdsReader(message);
            r.Skip(r.Int() - 4);
            if (r.UShort() == 0xFFFF)
            {
                r.UShort(); // procedure id 10, sp_executesql
            }
            else
            {
                // A procedure sent by name is skipped and run as if it were sp_executesql, unlike
                // SQL Server, which would call the procedure it names.
                r.Skip(-2);
                r.Skip(r.UShort() * 2);
            }
            r.UShort(); // option flags
            parameters = new List<SqliteParameter>();
            string sql = null;
            int index = 0;
            while (!r.End)
            {
                string name = Encoding.Unicode.GetString(r.Take(r.Byte() * 2));
                // The status byte, which marks output parameters, is ignored, and no values are
                // returned for such parameters, unlike SQL Server.
                r.Byte(); // status
                // A parameter type that Value does not handle throws here, outside the error reply
                // in Execute, so the connection is closed, where SQL Server would accept the type.
                object value = r.Value();
                if (index == 0)
                {
                    sql = (string)value;
                }
                else if (index > 1)
                {
                    // The parameter declaration string at index 1 is dropped, so values are bound
                    // by name without the SQL Server types that string declares.
                    parameters.Add(new SqliteParameter(name, value));
                }
                index++;
            }
            return sql;
        }

        private void Execute(TdsWriter w, string sql, List<SqliteParameter> parameters)
        {
            // SqlClient's schema prefixes (SET FMTONLY, SET NO_BROWSETABLE) are not SQLite.
            sql = Regex.Replace(sql, @"^\s*(SET\s+\w+\s+\w+\s*;\s*)+", string.Empty, RegexOptions.IgnoreCase);
            lock (databaseLock)
            {
                try
                {
                    using (SqliteCommand command = new SqliteCommand(sql, database))
                    {
                        command.Parameters.AddRange(parameters.ToArray());
                        using (SqliteDataReader reader = command.ExecuteReader())
                        {
                            bool select = false;
                            do
                            {
                                if (reader.FieldCount > 0)
                                {
                                    WriteResult(w, reader);
                                    select = true;
                                }
                            }
                            while (reader.NextResult());
                            // A SELECT reports a count of 0 instead of the number of rows
                            // returned, and one DONE closes every result set of the batch, where
                            // SQL Server reports counts statement by statement.
                            int count = select ? 0 : Math.Max(reader.RecordsAffected, 0);
                            w.Done(0x10, select ? 0xC1 : 0, count);
                        }
                    }
                }
                catch (Exception e)
                {
                    if (!(e is SqliteException || e is FormatException || e is InvalidCastException)) throw;
                    byte[] text = Encoding.Unicode.GetBytes(e.Message);
                    byte[] server = Encoding.Unicode.GetBytes("Bravevia");
                    // Every failure is sent as error number 50000, state 1, severity 16 with the
                    // SQLite or conversion message, instead of the number SQL Server gives that
                    // error.
                    w.Byte(0xAA).UShort(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + 4)
                        .Int(50000).Byte(1).Byte(16).UShort(text.Length / 2).Bytes(text)
                        .Byte(server.Length / 2).Bytes(server).Byte(0).Int(1);
                    w.Done(0x02, 0, 0);
                }
            }
        }

        private static void WriteResult(TdsWriter w, SqliteDataReader reader)
        {
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] values = new object[reader.FieldCount];
                reader.GetValues(values);
                rows.Add(values);
            }
            char[] kinds = new char[reader.FieldCount];
            w.Byte(0x81).UShort(reader.FieldCount);
            for (int i = 0; i < kinds.Length; i++)
            {
                kinds[i] = Kind(reader.GetDataTypeName(i), reader.GetFieldType(i));
                // Every column is declared nullable with user type 0, whatever the SQLite column
                // allows.
                w.Int(0).UShort(1);
                switch (kinds[i])
                {
                    case 'g': w.Byte(0x24).Byte(16); break;
                    case 'i': w.Byte(0x26).Byte(4); break;
                    case 'l': w.Byte(0x26).Byte(8); break;
                    case 'd': w.Byte(0x6F).Byte(8); break;
                    case 'n': w.Byte(0xE7).UShort(8000).Bytes(Collation); break;
                    default: w.Byte(0x63).Int(0x7FFFFFFE).Bytes(Collation).Byte(0); break;
                }
                byte[] name = Encoding.Unicode.GetBytes(reader.GetName(i));
                w.Byte(name.Length / 2).Bytes(name);
            }
            foreach (object[] values in rows)
            {
                w.Byte(0xD1);
                for (int i = 0; i < kinds.Length; i++)
                {
                    WriteValue(w, kinds[i], values[i]);
                }
            }
        }

        /// <summary>
        /// The TDS type of a column, from its declared type, else from the type of its values.
        /// </summary>
        private static char Kind(string declared, Type type)
        {
            declared = (declared ?? string.Empty).ToLowerInvariant();
            if (declared == "uniqueidentifier" || type == typeof(Guid)) return 'g';
            if (declared == "int" || declared == "integer" || type == typeof(int)) return 'i';
            if (declared == "datetime" || type == typeof(DateTime)) return 'd';
            if (declared.StartsWith("nvarchar") || declared.StartsWith("varchar")) return 'n';
            if (declared == "" && type == typeof(long)) return 'l';
            // Any other column, such as a SQLite real, is sent as ntext text, where SQL Server
            // would send the column's own type.
            return 't';
        }

        private static void WriteValue(TdsWriter w, char kind, object value)
        {
            bool isNull = value == null || value is DBNull;
            switch (kind)
            {
                case 'g':
                    if (isNull) w.Byte(0);
                    else w.Byte(16).Bytes(value is Guid ? ((Guid)value).ToByteArray() : value is byte[] ? (byte[])value : new Guid(value.ToString()).ToByteArray());
                    break;
                case 'i':
                    if (isNull) w.Byte(0); else w.Byte(4).Int(Convert.ToInt32(value));
                    break;
                case 'l':
                    if (isNull) w.Byte(0); else w.Byte(8).Bytes(BitConverter.GetBytes(Convert.ToInt64(value)));
                    break;
                case 'd':
                    if (isNull)
                    {
                        w.Byte(0);
                    }
                    else
                    {
                        DateTime date = Convert.ToDateTime(value);
                        w.Byte(8).Int((date.Date - BaseDate).Days).Int((int)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
                    }
                    break;
                case 'n':
                    if (isNull)
                    {
                        w.UShort(0xFFFF);
                    }
                    else
                    {
                        byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value));
                        w.UShort(text.Length).Bytes(text);
                    }
                    break;
                default:
                    if (isNull)
                    {
                        w.Byte(0);
                    }
                    else
                    {
                        byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value));
                        w.Byte(16).Bytes(new byte[24]).Int(text.Length).Bytes(text);
                    }
                    break;
            }
        }

        private class TdsWriter
        {
            private readonly MemoryStream stream = new MemoryStream();

            public TdsWriter Byte(int value)
            {
                stream.WriteByte((byte)value);
                return this;
            }

            public TdsWriter UShort(int value)
            {
                return Byte(value).Byte(value >> 8);
            }

            public TdsWriter Int(int value)
            {
                return UShort(value).UShort(value >> 16);
            }

            public TdsWriter Bytes(byte[] value)
            {
                stream.Write(value, 0, value.Length);
                return this;
            }

            public void Done(int status, int command, long count)
            {
                Byte(0xFD).UShort(status).UShort(command).Bytes(BitConverter.GetBytes(count));
            }

            public byte[] ToArray()
            {
                return stream.ToArray();
            }
        }

        private class TdsReader
        {
            private readonly byte[] data;
            private int position;

            public TdsReader(byte[] data)
            {
                this.data = data;
            }

            public bool End
            {
                get { return position >= data.Length; }
            }

            public void Skip(int count)
            {
                position += count;
            }

            public byte[] Take(int count)
            {
                byte[] result = new byte[count];
                Buffer.BlockCopy(data, position, result, 0, count);
                position += count;
                return result;
            }

            public int Byte()
            {
                return data[position++];
            }

            public int UShort()
            {
                position += 2;
                return BitConverter.ToUInt16(data, position - 2);
            }

            public int Int()
            {
                position += 4;
                return BitConverter.ToInt32(data, position - 4);
            }

            /// <summary>
            /// Reads one parameter's TYPE_INFO and value.
            /// </summary>
            public object Value()
            {
                int type = Byte();
                switch (type)
                {
                    case 0x24: // uniqueidentifier
                        Byte();
                        int guidLength = Byte();
                        return guidLength == 0 ? (object)DBNull.Value : new Guid(Take(16));
                    case 0x26: // int, bigint, smallint, tinyint
                    case 0x68: // bit
                        Byte();
                        byte[] number = Take(Byte());
                        switch (number.Length)
                        {
                            case 0: return DBNull.Value;
                            case 1: return (int)number[0];
                            case 2: return (int)BitConverter.ToInt16(number, 0);
                            case 4: return BitConverter.ToInt32(number, 0);
                            default: return BitConverter.ToInt64(number, 0);
                        }
                    case 0x6F: // datetime
                        Byte();
                        int dateLength = Byte();
                        if (dateLength == 0) return DBNull.Value;
                        if (dateLength == 4) return BaseDate.AddDays(UShort()).AddMinutes(UShort());
                        int days = Int();
                        uint ticks = (uint)Int();
                        return BaseDate.AddDays(days).AddMilliseconds(Math.Round(ticks / 0.3));
                    case 0xE7: // nvarchar
                    case 0xEF: // nchar
                        int maxLength = UShort();
                        Skip(5);
                        if (maxLength == 0xFFFF) return Plp();
                        int length = UShort();
                        return length == 0xFFFF ? (object)DBNull.Value : Encoding.Unicode.GetString(Take(length));
                    case 0x63: // ntext
                        Int();
                        Skip(5);
                        int textLength = Int();
                        return textLength == -1 ? (object)DBNull.Value : Encoding.Unicode.GetString(Take(textLength));
                    default:
                        throw new FormatException("Parameter type 0x" + type.ToString("X2") + " is not supported.");
                }
            }

            private object Plp()
            {
                long total = BitConverter.ToInt64(Take(8), 0);
                if (total == -1) return DBNull.Value;
                MemoryStream text = new MemoryStream();
                int chunk;
                while ((chunk = Int()) != 0)
                {
                    text.Write(Take(chunk), 0, chunk);
                }
                return Encoding.Unicode.GetString(text.ToArray());
            }
        }
    }
}
