/*
 * Drives KryptoformEditor through its private handlers and fields by reflection, then checks what
 * DataAccess reads back from the fixture's database. A template is a serialized
 * NameValueCollection: its first key becomes the record's template name and window title, and the
 * later entries map field names to field types. The editor builds controls named after those
 * fields inside its contentTextBox. Opening with Guid.Empty and a template starts a new record;
 * opening with a stored id and an empty template rebuilds the fields from the stored record.
 */
namespace Bravevia.Tests
{
    using System;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows.Forms;
    using BraveviaControls;
    using Xunit;

    /// <summary>
    /// The record editor and its field area, as New Record and Open Record start them.
    /// </summary>
    public class EditorTests : IClassFixture<Database>
    {
        private readonly string cs;
        private readonly DataAccess dataAccess;

        public EditorTests(Database database)
        {
            cs = database.ConnectionString;
            dataAccess = new DataAccess(Database.Key, Database.Vector, cs);
        }

        private KryptoformEditor Open(Guid id, string template, Guid folderId, RefreshRecordList refresh)
        {
            // The editor takes the vector before the key, the reverse of the DataAccess
            // constructor.
            KryptoformEditor editor = new KryptoformEditor(id, "K", Database.Vector, Database.Key, cs, template, "me", folderId, refresh);
            editor.Show();
            return editor;
        }

        private static Control FieldOf(KryptoformEditor editor, string name)
        {
            // Find searches nested controls; Single fails if a field is missing or built twice.
            return Database.Field<BraveviaInput>(editor, "contentTextBox").Controls.Find(name, true).Single();
        }

        [Fact]
        public void ANewRecordOfEveryFieldTypeSavesAndReopensAsItWas()
        {
            string template = Converters.SerializeObject(new NameValueCollection
            {
                { "Task", "" }, { "Notes", "Fill Box" }, { "Summary", "Box" }, { "Hint", "Comment" }, { "Subject", "Line" },
                { "Attachment", "Attachment" }, { "Amount", "Number" }, { "Colour", "List:Red,Green" },
                { "Stage", "Workflow:Draft,Done" }, { "Due", "Date" }
            });
            Guid folder = Guid.NewGuid();
            bool refreshed = false;
            // The refresh callback only sets a flag, which must be true once the record is saved.
            KryptoformEditor editor = Open(Guid.Empty, template, folder, () => refreshed = true);
            Database.Field<TextBox>(editor, "titleTextBox").Text = "Tâche one";
            FieldOf(editor, "Notes").Text = "notes\r\nmore";
            FieldOf(editor, "Summary").Text = "summary";
            FieldOf(editor, "Subject").Text = "subject";
            FieldOf(editor, "Amount").Text = "12";
            ((ComboBox)FieldOf(editor, "Colour")).SelectedItem = "Green";
            ((ComboBox)FieldOf(editor, "Stage")).SelectedItem = "Done";
            ((DateTimePicker)FieldOf(editor, "Due")).Value = new DateTime(2024, 2, 3);
            // SaveClick is the editor's event handler; the sender and arguments are placeholders.
            Database.Call(editor, "SaveClick", new object(), EventArgs.Empty);

            Assert.True(refreshed);
            UserDataSet.UserDataRow row = dataAccess.GetUserData(folder, "K", 0).Single();
            // TemplateName comes from the template's first key, and Status from the item chosen in
            // the Workflow field.
            Assert.Equal(new object[] { "Tâche one", "Task", "Done" }, new object[] { row.Title, row.TemplateName, row.Status });

            // Reopening by the stored id with an empty template makes the editor rebuild every
            // field from the database.
            KryptoformEditor reopened = Open(row.DataId, string.Empty, folder, () => { });
            Assert.Equal("Task", reopened.Text);
            Assert.Equal("Tâche one", Database.Field<TextBox>(reopened, "titleTextBox").Text);
            // The combo boxes report their selected item as Text, and the CRLF line break in the
            // fill box must survive the round trip.
            Assert.Equal(
                new[] { "notes\r\nmore", "summary", "subject", "12", "Green", "Done" },
                new[] { "Notes", "Summary", "Subject", "Amount", "Colour", "Stage" }.Select(n => FieldOf(reopened, n).Text));
            // Only the date part is compared.
            Assert.Equal(new DateTime(2024, 2, 3), ((DateTimePicker)FieldOf(reopened, "Due")).Value.Date);
            // A Comment field shows its own name on a label instead of a stored value.
            Assert.Equal("Hint", ((Label)FieldOf(reopened, "Hint")).Text);
            reopened.Close();
        }

        [Fact]
        public void DeletingOneAttachmentKeepsTheOthersListed()
        {
            string template = Converters.SerializeObject(new NameValueCollection { { "Blank Record", "" }, { "Content", "Fill Box" }, { "Files", "Attachment" } });
            Guid id = Guid.NewGuid();
            // The record is stored with the template text and template name "Blank Record", and
            // three files are attached below.
            dataAccess.InsertUserData(id, template, Guid.Empty, "files", "me", DateTime.Now, "me", DateTime.Now, 0, "K", "Blank Record", "");
            foreach (string name in new[] { "a.txt", "b.txt", "c.txt" })
            {
                dataAccess.InsertFile(id, name, new byte[] { 1 });
            }
            KryptoformEditor editor = Open(id, string.Empty, Guid.Empty, () => { });
            BraveviaAttachment attachment = (BraveviaAttachment)FieldOf(editor, "Files");
            // RemoveFile acts on the selected list item, so only "b.txt" is selected.
            attachment.Items.Cast<ListViewItem>().Single(i => i.Text == "b.txt").Selected = true;

            Database.Call(editor, "RemoveFile", new object(), EventArgs.Empty);
            Assert.Equal(new[] { "a.txt", "c.txt" }, attachment.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
            // GetFiles reloads the list from the database, showing that the delete was stored and
            // not only taken off the screen.
            Database.Call(editor, "GetFiles");
            Assert.Equal(new[] { "a.txt", "c.txt" }, attachment.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
            // Assigning Text to itself runs the control's setter again; the list must still hold
            // only the two remaining files.
            attachment.Text = attachment.Text;
            Assert.Equal(new[] { "a.txt", "c.txt" }, attachment.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
            editor.Close();
        }
    }
}
