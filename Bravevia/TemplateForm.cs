/*
 * Edits template definitions through DataAccess. The constructor lays out the controls and loads
 * the list. Picking a row deserializes its definition into the shared fields collection, and Add
 * Field and Remove Field change only that collection until Save writes the name and fields back as
 * an insert or an update. The templateId field carries the mode between these handlers: Guid.Empty
 * means a new, unsaved template whose name can still be typed. A successful save or delete reloads
 * the list, and the selection that the reload makes decides what the editor shows.
 */
namespace Bravevia
{
    using System;
    using System.Collections.Specialized;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Template editor: creates, edits and deletes the templates records are drawn from. A
    /// definition is the serialized collection whose first key is the template name and whose
    /// other entries are field name and "Type" or "Type:items".
    /// </summary>
    public class TemplateForm : Form
    {
        private static readonly string[] FieldTypes = { "Fill Box", "Box", "Comment", "Line", "Attachment", "Number", "List", "Workflow", "Date" };
        private readonly DataAccess dataAccess;
        private readonly ListBox templateList = new ListBox { Bounds = new Rectangle(12, 32, 200, 330) };
        private readonly TextBox nameBox = new TextBox { Bounds = new Rectangle(230, 32, 380, 20) };
        private readonly ListBox fieldList = new ListBox { Bounds = new Rectangle(230, 76, 380, 200) };
        private readonly TextBox fieldName = new TextBox { Bounds = new Rectangle(230, 300, 120, 20) };
        private readonly ComboBox fieldType = new ComboBox { Bounds = new Rectangle(356, 300, 100, 20), DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox fieldItems = new TextBox { Bounds = new Rectangle(462, 300, 148, 20) };
        /// <summary>
        /// Working copy of the shown template's fields, kept in entry order. ShowFields writes one
        /// fieldList row per entry in that order, so a list index is also an index into this
        /// collection.
        /// </summary>
        private readonly NameValueCollection fields = new NameValueCollection();
        /// <summary>
        /// Guid.Empty means the editor holds a template that is not yet stored; SaveClick inserts
        /// in that case and updates otherwise.
        /// </summary>
        private Guid templateId = Guid.Empty;

        public TemplateForm(byte[] key, byte[] vector, string connectionString)
        {
            dataAccess = new DataAccess(key, vector, connectionString);
            Text = "Template Editor";
            ClientSize = new Size(624, 410);
            StartPosition = FormStartPosition.CenterParent;
            fieldType.Items.AddRange(FieldTypes);
            fieldType.SelectedIndex = 0;
            // The list holds the TemplateRow objects themselves and shows each one's Name
            // property.
            templateList.DisplayMember = "Name";
            templateList.SelectedIndexChanged += TemplateSelected;
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Templates", Location = new Point(12, 12), AutoSize = true },
                new Label { Text = "Name", Location = new Point(230, 12), AutoSize = true },
                new Label { Text = "Fields", Location = new Point(230, 58), AutoSize = true },
                new Label { Text = "Field name, type and, for List and Workflow, items separated by commas", Location = new Point(230, 282), AutoSize = true },
                templateList, nameBox, fieldList, fieldName, fieldType, fieldItems
            });
            AddButton("New", 12, 372, NewClick);
            AddButton("Delete", 93, 372, DeleteClick);
            AddButton("Add Field", 230, 330, AddFieldClick);
            AddButton("Remove Field", 311, 330, RemoveFieldClick);
            AddButton("Save", 454, 372, SaveClick);
            AddButton("Close", 535, 372, delegate { Close(); });
            // Guid.Empty matches no row, so the form opens with nothing selected and a blank new
            // template.
            LoadTemplates(Guid.Empty);
        }

        private void AddButton(string text, int x, int y, EventHandler click)
        {
            Button button = new Button { Text = text, Location = new Point(x, y) };
            button.Click += click;
            Controls.Add(button);
        }

        private void LoadTemplates(Guid selectId)
        {
            templateList.Items.Clear();
            foreach (UserDataSet.TemplateRow row in dataAccess.GetTemplates().Rows)
            {
                int index = templateList.Items.Add(row);
                // Setting SelectedIndex raises SelectedIndexChanged, so TemplateSelected fills the
                // editor for the matching row during the load.
                if (row.Id == selectId) templateList.SelectedIndex = index;
            }
            // With no match, such as after a delete or with no stored templates, the editor is
            // reset to a blank new template.
            if (templateList.SelectedIndex < 0) NewClick(this, EventArgs.Empty);
        }

        private void TemplateSelected(object sender, EventArgs e)
        {
            UserDataSet.TemplateRow row = templateList.SelectedItem as UserDataSet.TemplateRow;
            if (row == null) return;
            templateId = row.Id;
            nameBox.Text = row.Name;
            // A template keeps the name it was created with: the store finds it by id and name.
            nameBox.ReadOnly = true;
            fields.Clear();
            NameValueCollection definition = Converters.DeserializeObject(row.Definition);
            // Starts at 1 because entry 0 is the template name with an empty value, not a field.
            for (int i = 1; i < definition.Count; i++)
            {
                fields.Add(definition.GetKey(i), definition.Get(i));
            }
            ShowFields();
        }

        private void ShowFields()
        {
            fieldList.Items.Clear();
            for (int i = 0; i < fields.Count; i++)
            {
                fieldList.Items.Add(fields.GetKey(i) + " (" + fields.Get(i) + ")");
            }
        }

        private void NewClick(object sender, EventArgs e)
        {
            templateList.ClearSelected();
            templateId = Guid.Empty;
            nameBox.ReadOnly = false;
            nameBox.Text = string.Empty;
            fields.Clear();
            ShowFields();
        }

        private void AddFieldClick(object sender, EventArgs e)
        {
            string name = fieldName.Text.Trim();
            // The default NameValueCollection compares keys without regard to case, so after
            // adding "Price" an attempt to add "price" is ignored, as is an empty name.
            if (name.Length == 0 || fields[name] != null) return;
            string type = (string)fieldType.SelectedItem;
            // Only List and Workflow keep the items box: type List with items "Red,Green" is
            // stored as "List:Red,Green", while type Date is stored as "Date" and any typed items
            // are dropped.
            fields.Add(name, type == "List" || type == "Workflow" ? type + ":" + fieldItems.Text.Trim() : type);
            fieldName.Text = string.Empty;
            fieldItems.Text = string.Empty;
            ShowFields();
        }

        private void RemoveFieldClick(object sender, EventArgs e)
        {
            if (fieldList.SelectedIndex < 0) return;
            // The selected row's index picks the key, which relies on ShowFields having listed the
            // entries in collection order.
            fields.Remove(fields.GetKey(fieldList.SelectedIndex));
            ShowFields();
        }

        private void SaveClick(object sender, EventArgs e)
        {
            string name = nameBox.Text.Trim();
            if (name.Length == 0) return;
            // The name goes in as the first key, which TemplateSelected later skips when it reads
            // the fields back.
            NameValueCollection definition = new NameValueCollection { { name, string.Empty } };
            definition.Add(fields);
            if (templateId == Guid.Empty)
            {
                // The new id is kept, so saving again updates this row instead of inserting a
                // second one.
                templateId = Guid.NewGuid();
                dataAccess.InsertTemplate(templateId, name, Converters.SerializeObject(definition));
            }
            else
            {
                dataAccess.UpdateTemplate(templateId, name, Converters.SerializeObject(definition));
            }
            // Reselecting the saved id runs TemplateSelected, which locks the name box and
            // redisplays the stored fields.
            LoadTemplates(templateId);
        }

        private void DeleteClick(object sender, EventArgs e)
        {
            UserDataSet.TemplateRow row = templateList.SelectedItem as UserDataSet.TemplateRow;
            if (row == null) return;
            dataAccess.DeleteTemplate(row.Id, row.Name);
            LoadTemplates(Guid.Empty);
        }
    }
}
