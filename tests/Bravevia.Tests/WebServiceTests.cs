/*
 * Runs DataAccess against a web-service address instead of a connection string. For each test, the
 * constructor builds a temporary site holding Bravevia.asmx, Bravevia.Data.dll under bin, and a
 * web.config aimed at the fixture's database. It then starts AspNetHost.exe under mono on a free
 * loopback port and polls the WSDL until the host answers. Dispose kills that host. The tests
 * check that records, content and files round-trip through the service while the raw columns hold
 * no plain text, and that MainForm opened on the address lists folders and records.
 */
namespace Bravevia.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using System.Windows.Forms;
    using Bravevia.Properties;
    using Xunit;

    /// <summary>
    /// DataAccess with a web address: the same jobs through Bravevia.asmx, served by the ASP.NET
    /// host stand-in on the SQL Server stand-in's database.
    /// </summary>
    public class WebServiceTests : IClassFixture<Database>, IDisposable
    {
        private readonly Database database;
        private readonly Process host;
        private readonly DataAccess dataAccess;
        private readonly string address;

        /// <summary>
        /// As an IClassFixture, one Database is shared by both tests in this class, while a new
        /// host process starts for each test.
        /// </summary>
        public WebServiceTests(Database database)
        {
            this.database = database;
            string here = AppDomain.CurrentDomain.BaseDirectory;
            string site = Path.Combine(Path.GetTempPath(), "bravevia-site-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(site, "bin"));
            System.IO.File.Copy(Path.Combine(here, "Bravevia.asmx"), Path.Combine(site, "Bravevia.asmx"));
            System.IO.File.Copy(Path.Combine(here, "Bravevia.Data.dll"), Path.Combine(site, "bin", "Bravevia.Data.dll"));
            // The default connection string in web.config is replaced with the fixture's, so the
            // service writes to the same database that the tests read back with Raw.
            System.IO.File.WriteAllText(Path.Combine(site, "web.config"), System.IO.File.ReadAllText(Path.Combine(here, "web.config"))
                .Replace("Data Source=localhost;Initial Catalog=Bravevia;User ID=bravevia;Password=bravevia", database.ConnectionString));
            // Binding to port 0 makes the system pick a free port. The listener is then stopped so
            // the host can take that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The host path and the site folder are quoted so that paths with spaces reach mono as
            // single arguments.
            host = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(here, "AspNetHost.exe") + "\" " + port + " \"" + site + "\"") { UseShellExecute = false });
            address = "http://127.0.0.1:" + port;
            string url = address + "/Bravevia.asmx";
            // The WSDL is polled up to 100 times, 200 ms apart, which is about 20 seconds. If the
            // host never answers, the loop ends without an error, and the failure shows up later
            // in the DataAccess calls.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new WebClient().DownloadString(url + "?wsdl");
                    break;
                }
                catch (WebException)
                {
                    Thread.Sleep(200);
                }
            }
            dataAccess = new DataAccess(Database.Key, Database.Vector, url);
        }

        public void Dispose()
        {
            host.Kill();
        }

        [Fact]
        public void RecordsFoldersAndFilesGoThroughTheServiceEncrypted()
        {
            Guid folder = Guid.NewGuid(), other = Guid.NewGuid(), id = Guid.NewGuid();
            dataAccess.InsertFolder(folder, Guid.Empty, "Web folder", Guid.Empty, "W");
            Assert.Equal("Web folder", dataAccess.GetFolders(Guid.Empty, "W").Single().FolderName);

            dataAccess.InsertUserData(id, "t", folder, "Web title", "me", DateTime.Now, "me", DateTime.Now, 0, "W", "T", "Open");
            dataAccess.InsertContent(id, "web content");
            dataAccess.UpdateContent(id, "web content, edited");
            dataAccess.InsertFile(id, "w.bin", new byte[] { 9, 0, 8, 0 });
            // Reading the columns raw shows that neither the title nor the content was stored as
            // plain text, so DataAccess encrypts before sending.
            Assert.DoesNotContain("Web title", database.Raw("SELECT Title FROM UserData"));
            Assert.DoesNotContain("web content", database.Raw("SELECT ContentData FROM Content"));

            UserDataSet.UserDataRow row = dataAccess.GetUserData(folder, "W", 0).Single();
            Assert.Equal("Web title", row.Title);
            // Looking the row up again by the Sequence it was given must lead back to the same
            // DataId.
            Assert.Equal(id, dataAccess.GetDataBySequence(row.Sequence, "W", 0).Single().DataId);
            Assert.Equal("web content, edited", dataAccess.GetContent(id).Single().ContentData);
            // File data comes back as a base64 string and is decoded before being compared with
            // the bytes that were sent.
            Assert.Equal(new byte[] { 9, 0, 8, 0 }, Convert.FromBase64String(dataAccess.GetFiles(id).Single().FileData));

            dataAccess.CopyRecord(id, other);
            dataAccess.MoveRecord(id, other);
            // After the copy and then the move, the destination folder holds two records: the copy
            // and the moved original.
            Assert.Equal(2, dataAccess.GetUserData(other, "W", 0).Rows.Count);
            dataAccess.DeleteUserData(id);
            // Deleting the original by id leaves only the copy, which still carries the same
            // title.
            Assert.Equal("Web title", dataAccess.GetUserData(other, "W", 0).Single().Title);
        }

        [Fact]
        public void TheMainWindowStartedOnTheServiceListsItsFoldersAndRecords()
        {
            dataAccess.InsertFolder(Guid.NewGuid(), Guid.Empty, "Served", Guid.Empty, "Web");
            dataAccess.InsertUserData(Guid.NewGuid(), "t", Guid.Empty, "served record", "me", DateTime.Now, "me", DateTime.Now, 0, "Web", "T", "");
            // KeyDrive, the setting ReadKey.Read looks in, is pointed at the folder from
            // Database.KeyDrive("Web") before the form is built.
            Settings.Default["KeyDrive"] = Database.KeyDrive("Web");
            using (MainForm form = new MainForm(address))
            {
                form.Show();
                // Folders under the root show up as the child nodes of the tree's top node.
                Assert.Equal(new[] { "Served" }, Database.Field<TreeView>(form, "folderTree").TopNode.Nodes.Cast<TreeNode>().Select(n => n.Text));
                // The record was inserted into the root folder (Guid.Empty), so it is the first
                // row shown. Column 3 holds its title.
                Assert.Equal("served record", Database.Field<DataGridView>(form, "recordList").Rows[0].Cells[3].Value);
            }
        }
    }
}
