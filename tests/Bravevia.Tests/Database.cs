namespace Bravevia.Tests
{
    using System;
    using System.IO;
    using System.Reflection;
    using Bravevia.Stubs.SqlServer;
    using Mono.Data.Sqlite;

    /// <summary>
    /// A fresh database behind the SQL Server stand-in, one per test class, and a key for it.
    /// </summary>
    public class Database
    {
        public static readonly byte[] Key = new byte[32];
        public static readonly byte[] Vector = new byte[16];

        static Database()
        {
            new Random(7).NextBytes(Key);
            new Random(8).NextBytes(Vector);
        }

        public Database()
        {
            File = Path.Combine(Path.GetTempPath(), "bravevia-test-" + Guid.NewGuid().ToString("N") + ".db");
            TdsServer server = new TdsServer(0, File, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Bravevia.sql"));
            server.Start();
            ConnectionString = "Data Source=127.0.0.1," + server.Port + ";Initial Catalog=Bravevia;User ID=sa;Password=x";
        }

        public string ConnectionString { get; private set; }

        public string File { get; private set; }

        /// <summary>
        /// A folder standing for the USB key drive, with a key of this name for the test key.
        /// </summary>
        public static string KeyDrive(string keyName)
        {
            string keyDrive = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(keyDrive);
            System.IO.File.WriteAllLines(Path.Combine(keyDrive, "Bravevia.key"),
                new[] { keyName, "Tester", Convert.ToBase64String(Key), Convert.ToBase64String(Vector) });
            return keyDrive;
        }

        /// <summary>
        /// A value as the database file holds it, read past the stand-in.
        /// </summary>
        public string Raw(string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + File))
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                connection.Open();
                return Convert.ToString(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// Calls a private method or reads a private field of the program's forms.
        /// </summary>
        public static object Call(object target, string method, params object[] args)
        {
            Type[] types = Array.ConvertAll(args, a => a.GetType());
            MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, types, null);
            return info.Invoke(target, args);
        }

        public static T Field<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }
    }
}
