namespace Bravevia.Tests
{
    using System;
    using System.IO;
    using Bravevia.Stubs.SqlServer;

    /// <summary>
    /// A fresh database behind the SQL Server stand-in, one per test class.
    /// </summary>
    public class Database
    {
        public Database()
        {
            string file = Path.Combine(Path.GetTempPath(), "bravevia-test-" + Guid.NewGuid().ToString("N") + ".db");
            TdsServer server = new TdsServer(0, file, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Bravevia.sql"));
            server.Start();
            File = file;
            ConnectionString = "Data Source=127.0.0.1," + server.Port + ";Initial Catalog=Bravevia;User ID=sa;Password=x;Pooling=false";
        }

        public string ConnectionString { get; private set; }

        public string File { get; private set; }
    }
}
