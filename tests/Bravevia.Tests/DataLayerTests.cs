/*
 * Exercises the static wrappers Content, File, Folder, Template and UserData against the fixture's
 * database. Each wrapper takes the connection string as its first argument and no key. The strings
 * written are compared directly with the typed UserDataSet rows read back. Every test makes its
 * own GUIDs, and the listing tests filter on their own workspace, folder or key code, so rows from
 * other tests in the shared database do not match.
 */
namespace Bravevia.Tests
{
    using System;
    using System.Data;
    using System.Linq;
    using Xunit;

    /// <summary>
    /// The 001 wrappers through the typed adapters against the SQL Server stand-in.
    /// </summary>
    public class DataLayerTests : IClassFixture<Database>
    {
        /// <summary>
        /// Connection string of the class fixture's database.
        /// </summary>
        private readonly string cs;

        public DataLayerTests(Database database)
        {
            cs = database.ConnectionString;
        }

        [Fact]
        public void ContentIsStoredUpdatedAndRead()
        {
            Guid id = Guid.NewGuid();
            Content.Insert(cs, id, "first");
            // Update replaces the content stored under the same id; the read below expects the
            // newer text in the first row.
            Content.Update(cs, id, "second");
            DataTable table = Content.GetData(cs, id);
            Assert.Equal("second", ((UserDataSet.ContentRow)table.Rows[0]).ContentData);
        }

        [Fact]
        public void FilesAreStoredUpdatedListedAndDeleted()
        {
            Guid dataId = Guid.NewGuid(), a = Guid.NewGuid(), b = Guid.NewGuid();
            // Insert takes the file id, then the owning record id, name and data.
            File.Insert(cs, a, dataId, "a.txt", "AAAA");
            File.Insert(cs, b, dataId, "b.txt", "BBBB");
            // Update is keyed on the file id and may change both name and data. Delete by file id
            // removes only "a".
            File.Update(cs, b, dataId, "c.txt", "CCCC");
            File.Delete(cs, a);
            // Single fails if the delete left "a" behind or the update added a row instead of
            // replacing one.
            UserDataSet.FileRow row = (UserDataSet.FileRow)File.GetData(cs, dataId).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { b, dataId, "c.txt", "CCCC" }, new object[] { row.FileId, row.DataId, row.FileName, row.FileData });
        }

        [Fact]
        public void FoldersAreListedByWorkspaceAndKeyCode()
        {
            Guid workspace = Guid.NewGuid(), mine = Guid.NewGuid(), other = Guid.NewGuid(), parent = Guid.NewGuid();
            // The two folders share a workspace and differ only in key code, so GetData must
            // filter on both.
            Folder.Insert(cs, mine, workspace, "Mine", Guid.Empty, "K1");
            Folder.Insert(cs, other, workspace, "Other", Guid.Empty, "K2");
            // Update takes its arguments in a different order from Insert: workspace, name,
            // parent, then folder id and key code, as the assertion below confirms.
            Folder.Update(cs, workspace, "Renamed", parent, mine, "K1");
            UserDataSet.FolderRow row = (UserDataSet.FolderRow)Folder.GetData(cs, workspace, "K1").Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { mine, "Renamed", parent }, new object[] { row.FolderId, row.FolderName, row.ParentId });
            Folder.Delete(cs, mine);
            Assert.Equal(0, Folder.GetData(cs, workspace, "K1").Rows.Count);
            // The delete removed only the "K1" folder.
            Assert.Equal(1, Folder.GetData(cs, workspace, "K2").Rows.Count);
        }

        [Fact]
        public void TemplatesKeyOnIdAndName()
        {
            Guid id = Guid.NewGuid();
            Template.Insert(cs, id, "Letter", "v1");
            Template.Update(cs, id, "Letter", "v2");
            // A delete with the right id but a different name leaves the template in place, so
            // deletes match on both id and name.
            Template.Delete(cs, id, "Another name");
            // Get returns every template in the database, so the row is picked out by its Guid id.
            DataRow row = Template.Get(cs).Rows.Cast<DataRow>().Single(r => (Guid)r["Id"] == id);
            Assert.Equal("v2", ((UserDataSet.TemplateRow)row).Definition);
            Template.Delete(cs, id, "Letter");
            Assert.DoesNotContain(Template.Get(cs).Rows.Cast<UserDataSet.TemplateRow>(), r => r.Id == id);
        }

        private void Insert(Guid id, Guid folderId, string title, int archive, string keyCode)
        {
            // The template, author, editor, dates, name and status are fixed; the tests vary only
            // id, folder, title, archive flag and key code.
            UserData.Insert(cs, id, "template", folderId, title, "author", DateTime.Today, "editor", DateTime.Today, archive, keyCode, "Name", "Open");
        }

        [Fact]
        public void RecordsAreListedByFolderKeyAndArchiveInSequenceOrder()
        {
            Guid folder = Guid.NewGuid(), first = Guid.NewGuid(), second = Guid.NewGuid();
            Insert(first, folder, "first", 0, "K");
            Insert(second, folder, "second", 0, "K");
            // Three decoys follow, each differing from the wanted rows in exactly one filter:
            // archive flag, key code or folder.
            Insert(Guid.NewGuid(), folder, "archived", 1, "K");
            Insert(Guid.NewGuid(), folder, "other key", 0, "Other");
            Insert(Guid.NewGuid(), Guid.NewGuid(), "other folder", 0, "K");
            // Update rewrites every column by id. The timestamp carries hours, minutes and seconds
            // to check that the modified date keeps its time part.
            UserData.Update(cs, first, "template", folder, "first, edited", "author", DateTime.Today, "editor",
                new DateTime(2020, 5, 6, 7, 8, 9), 0, "K", "Name", "Closed");

            UserDataSet.UserDataRow[] rows = UserData.GetData(cs, folder, "K", 0).Rows.Cast<UserDataSet.UserDataRow>().ToArray();
            // Only the two matching rows come back, in sequence order; editing "first" did not
            // move it behind "second".
            Assert.Equal(new[] { "first, edited", "second" }, rows.Select(r => r.Title));
            // "first" and "second" were inserted back to back, so their sequence numbers are
            // consecutive.
            Assert.Equal(rows[0].Sequence + 1, rows[1].Sequence);
            Assert.Equal("Closed", rows[0].Status);
            Assert.Equal(new DateTime(2020, 5, 6, 7, 8, 9), rows[0].ModifiedDate);

            UserDataSet.UserDataRow found = (UserDataSet.UserDataRow)UserData.GetDataBySequence(cs, rows[1].Sequence, "K", 0).Rows[0];
            Assert.Equal(second, found.DataId);
            // GetDataBySequence also filters on key code and archive flag, so the same number
            // under "Other" or archive 1 finds nothing.
            Assert.Equal(0, UserData.GetDataBySequence(cs, rows[1].Sequence, "Other", 0).Rows.Count);
            Assert.Equal(0, UserData.GetDataBySequence(cs, rows[1].Sequence, "K", 1).Rows.Count);
            // GetDataBy looks a record up by its DataId alone.
            Assert.Equal("second", ((UserDataSet.UserDataRow)UserData.GetDataBy(cs, second).Rows[0]).Title);
        }
    }
}
