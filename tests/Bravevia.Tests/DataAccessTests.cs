/*
 * Tests DataAccess, which takes the shared test key and vector and the connection string of the
 * database that the class fixture creates once for this class. NewRecord writes a user-data row
 * and its content. The tests read back through DataAccess and, for the at-rest checks, read raw
 * columns with Database.Raw without going through DataAccess. Every test makes new GUIDs for its
 * folders and records, so the tests share one database without matching each other's rows.
 */
namespace Bravevia.Tests
{
    using System;
    using System.Linq;
    using Xunit;

    /// <summary>
    /// DataAccess: encryption at rest, attachments, delete, copy and move.
    /// </summary>
    public class DataAccessTests : IClassFixture<Database>
    {
        private readonly Database database;
        private readonly DataAccess dataAccess;

        public DataAccessTests(Database database)
        {
            this.database = database;
            // The key and vector are the same for every test, so any DataAccess instance built
            // this way reads what another wrote.
            dataAccess = new DataAccess(Database.Key, Database.Vector, database.ConnectionString);
        }

        private Guid NewRecord(Guid folderId, string title)
        {
            Guid id = Guid.NewGuid();
            // Archive 0 and key code "K" are the values Titles filters on, so the record appears
            // in its folder's list.
            dataAccess.InsertUserData(id, "template", folderId, title, "me", DateTime.Now, "me", DateTime.Now, 0, "K", "Blank", "Open");
            dataAccess.InsertContent(id, "secret content " + title);
            return id;
        }

        private string[] Titles(Guid folderId)
        {
            // GetUserData takes a folder, a key code and an archive flag, and returns that
            // folder's rows typed as UserDataRow.
            return dataAccess.GetUserData(folderId, "K", 0).Rows.Cast<UserDataSet.UserDataRow>().Select(r => r.Title).ToArray();
        }

        [Fact]
        public void TitleContentAndFilesAreEncryptedAtRestAndComeBackExactly()
        {
            Guid id = NewRecord(Guid.NewGuid(), "Private title");
            byte[] bytes = Enumerable.Range(0, 37).Select(i => (byte)(i * 7)).Concat(new byte[] { 0, 0 }).ToArray();
            dataAccess.InsertFile(id, "data.bin", bytes);

            // Raw reads the column from the database file without DataAccess decrypting it.
            // Neither the title nor the content text may appear in plain form, and the stored file
            // column may not equal the Base64 of the plain bytes.
            Assert.DoesNotContain("Private", database.Raw("SELECT Title FROM UserData"));
            Assert.DoesNotContain("secret", database.Raw("SELECT ContentData FROM Content"));
            Assert.NotEqual(Convert.ToBase64String(bytes), database.Raw("SELECT FileData FROM [File]"));

            UserDataSet.UserDataRow row = (UserDataSet.UserDataRow)dataAccess.GetUserData(id).Rows[0];
            Assert.Equal("Private title", row.Title);
            Assert.Equal("secret content Private title", dataAccess.GetContent(id).First().ContentData);
            UserDataSet.FileRow file = dataAccess.GetFiles(id).First();
            Assert.Equal("data.bin", file.FileName);
            // FileData comes back as Base64 text of the decrypted bytes. The two trailing zeros
            // check that nothing is trimmed.
            Assert.Equal(bytes, Convert.FromBase64String(file.FileData));
        }

        [Fact]
        public void DeletedRecordsLeaveListsAndFind()
        {
            Guid folder = Guid.NewGuid();
            Guid id = NewRecord(folder, "Gone");
            // InsertUserData takes no sequence number, so it is read back after the insert.
            int sequence = ((UserDataSet.UserDataRow)dataAccess.GetUserData(id).Rows[0]).Sequence;
            dataAccess.DeleteUserData(id);
            Assert.Empty(Titles(folder));
            // After the delete the record is gone both from its folder's list and from lookup by
            // its sequence number.
            Assert.Equal(0, dataAccess.GetDataBySequence(sequence, "K", 0).Rows.Count);
        }

        [Fact]
        public void CopyMakesANewRecordAndMoveKeepsTheSame()
        {
            Guid from = Guid.NewGuid(), to = Guid.NewGuid();
            Guid id = NewRecord(from, "Original");
            dataAccess.InsertFile(id, "a.txt", new byte[] { 1, 2, 3 });
            // CopyRecord gives the copy a new DataId and sequence, carries over title, template,
            // status, content and files, and leaves the original in its folder.
            dataAccess.CopyRecord(id, to);

            // First works here because the new folder holds only the copy.
            UserDataSet.UserDataRow copy = dataAccess.GetUserData(to, "K", 0).First();
            UserDataSet.UserDataRow original = (UserDataSet.UserDataRow)dataAccess.GetUserData(id).Rows[0];
            Assert.NotEqual(id, copy.DataId);
            Assert.NotEqual(original.Sequence, copy.Sequence);
            Assert.Equal(new object[] { "Original", "template", "Open" }, new object[] { copy.Title, copy.Template, copy.Status });
            Assert.Equal("secret content Original", dataAccess.GetContent(copy.DataId).First().ContentData);
            Assert.Equal(new byte[] { 1, 2, 3 }, Convert.FromBase64String(dataAccess.GetFiles(copy.DataId).First().FileData));
            Assert.Equal(new[] { "Original" }, Titles(from));

            // MoveRecord moves the same record. The source empties, the target holds the copy plus
            // the moved original, and the original keeps its sequence.
            dataAccess.MoveRecord(id, to);
            Assert.Empty(Titles(from));
            Assert.Equal(2, Titles(to).Length);
            Assert.Equal(original.Sequence, ((UserDataSet.UserDataRow)dataAccess.GetUserData(id).Rows[0]).Sequence);
        }

        [Fact]
        public void FoldersMapOntoTheFolderTable()
        {
            Guid id = Guid.NewGuid(), parent = Guid.NewGuid();
            // The unique key code "FolderKey" keeps other tests' folders out of the GetFolders
            // results below.
            dataAccess.InsertFolder(id, Guid.Empty, "New Folder (1)", Guid.Empty, "FolderKey");
            // FolderUpdate takes the new parent as its second argument, as the ParentId check
            // below shows.
            dataAccess.FolderUpdate(id, parent, Guid.Empty, "Renamed", "FolderKey");
            UserDataSet.FolderRow row = dataAccess.GetFolders(Guid.Empty, "FolderKey").First();
            Assert.Equal(new object[] { id, parent, "Renamed" }, new object[] { row.FolderId, row.ParentId, row.FolderName });
            dataAccess.DeleteFolder(id);
            Assert.Equal(0, dataAccess.GetFolders(Guid.Empty, "FolderKey").Rows.Count);
        }
    }
}
