/*
 * Drives TemplateForm and NewRecord by setting their private controls through Database.Field and
 * firing their click handlers through Database.Call, as a user's clicks would. The first test
 * saves a template in the editor, checks the stored definition, checks that New Record offers it,
 * and then deletes it. The second test stores templates directly and checks that choosing one in
 * New Record opens a KryptoformEditor built from that template's fields. xUnit builds a new
 * instance for each test, so each test gets its own Database.
 */
namespace Bravevia.Tests
{
    using System;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows.Forms;
    using Xunit;

    /// <summary>
    /// The Template Editor's definitions, as New Record offers them and the editor reads them.
    /// </summary>
    public class TemplateTests
    {
        private readonly DataAccess dataAccess;
        private readonly Database database;

        public TemplateTests()
        {
            database = new Database();
            dataAccess = new DataAccess(Database.Key, Database.Vector, database.ConnectionString);
        }

        /// <summary>
        /// Fills in the editor's name, type and items inputs, then runs AddFieldClick as if the Add
        /// button were pressed.
        /// </summary>
        private static void AddField(TemplateForm form, string name, string type, string items)
        {
            Database.Field<TextBox>(form, "fieldName").Text = name;
            Database.Field<ComboBox>(form, "fieldType").SelectedItem = type;
            Database.Field<TextBox>(form, "fieldItems").Text = items;
            Database.Call(form, "AddFieldClick", new object(), EventArgs.Empty);
        }

        [Fact]
        public void ATemplateMadeInTheEditorIsOfferedUntilDeleted()
        {
            TemplateForm form = new TemplateForm(Database.Key, Database.Vector, database.ConnectionString);
            Database.Field<TextBox>(form, "nameBox").Text = "Invoice";
            // A Line field stores just its type, so "ignored" is dropped. A Workflow field stores
            // "Workflow:" followed by its items. The second "Customer" is not added, so the first
            // definition of a name is kept.
            AddField(form, "Customer", "Line", "ignored");
            AddField(form, "Stage", "Workflow", "Open,Paid");
            AddField(form, "Customer", "Box", "");
            Database.Call(form, "SaveClick", new object(), EventArgs.Empty);

            UserDataSet.TemplateRow row = dataAccess.GetTemplates().Single();
            NameValueCollection definition = Converters.DeserializeObject(row.Definition);
            // The template's own name comes first, with an empty value, followed by the fields in
            // the order they were added.
            Assert.Equal(new[] { "Invoice", "Customer", "Stage" }, definition.AllKeys);
            Assert.Equal(new[] { "", "Line", "Workflow:Open,Paid" }, definition.AllKeys.Select(k => definition[k]));

            // New Record is given the stored template rows and lists them by name.
            NewRecord newRecord = new NewRecord("K", Database.Vector, Database.Key, database.ConnectionString, "me", Guid.Empty, dataAccess.GetTemplates(), () => { });
            Assert.Equal(new[] { "Invoice" }, Database.Field<ListBox>(newRecord, "templateList").Items.Cast<object>().Select(i => i.ToString()));

            // The selected entry in the editor's list decides which template DeleteClick removes.
            Database.Field<ListBox>(form, "templateList").SelectedIndex = 0;
            Database.Call(form, "DeleteClick", new object(), EventArgs.Empty);
            Assert.Empty(dataAccess.GetTemplates());
        }

        [Fact]
        public void NewRecordOpensAnEditorDrawnFromTheChosenTemplate()
        {
            // The first entry is the template's name with an empty value, which is the same shape
            // the editor saves.
            dataAccess.InsertTemplate(Guid.NewGuid(), "Letter", Converters.SerializeObject(new NameValueCollection { { "Letter", "" }, { "Recipient", "Line" } }));
            dataAccess.InsertTemplate(Guid.NewGuid(), "Receipt", Converters.SerializeObject(new NameValueCollection { { "Receipt", "" }, { "Amount", "Number" } }));
            NewRecord newRecord = new NewRecord("K", Database.Vector, Database.Key, database.ConnectionString, "me", Guid.Empty, dataAccess.GetTemplates(), () => { });
            newRecord.Show();
            ListBox list = Database.Field<ListBox>(newRecord, "templateList");
            // The template is found by name, so the test does not depend on the list's order.
            list.SelectedIndex = list.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf("Receipt");
            Database.Call(newRecord, "OkClick", new object(), EventArgs.Empty);

            // The opened editor is found among the open forms by a title equal to the template
            // name.
            KryptoformEditor editor = Application.OpenForms.OfType<KryptoformEditor>().Single(f => f.Text == "Receipt");
            // Find searches nested controls as well, and exactly one control named after the
            // template's field is expected.
            Assert.Single(editor.Controls.Find("Amount", true));
            // Closing the editor keeps it out of Application.OpenForms for later lookups.
            editor.Close();
        }
    }
}
