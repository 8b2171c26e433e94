// Starts the SQL Server stand-in: SqlServerStub.exe <port> <database file> [schema .sql]
namespace Bravevia.Stubs.SqlServer
{
    using System;
    using System.IO;
    using System.Threading;

    public static class Program
    {
        public static void Main(string[] args)
        {
            string schema = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Bravevia.sql");
            TdsServer server = new TdsServer(int.Parse(args[0]), args[1], schema);
            server.Start();
            Console.WriteLine("SQL Server stand-in on 127.0.0.1:" + server.Port + ", database " + args[1]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
