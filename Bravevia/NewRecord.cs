/*
 * Builds a small window in code that lists template names from the given table, and on OK or a
 * double-click opens a KryptoformEditor with the chosen template's definition, then closes itself.
 * The key name, key, vector, connection string, user name, folder and refresh callback are kept
 * only to be handed on to the editor. Nothing is read from or written to the store by this form
 * itself.
 */
namespace Bravevia
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Lists the templates by name; OK opens a new record drawn from the chosen one.
    /// </summary>
    public class NewRecord : Form
    {
        private readonly string keyName;
        private readonly byte[] vector;
        private readonly byte[] key;
        private readonly string connectionString;
        private readonly string userName;
        private readonly Guid folderId;
        private readonly RefreshRecordList refreshRecordList;
        private readonly ListBox templateList = new ListBox();

        public NewRecord(string keyName, byte[] vector, byte[] key, string connectionString, string userName, Guid folderId,
            UserDataSet.TemplateDataTable templates, RefreshRecordList refreshRecordList)
        {
            this.keyName = keyName;
            this.vector = vector;
            this.key = key;
            this.connectionString = connectionString;
            this.userName = userName;
            this.folderId = folderId;
            this.refreshRecordList = refreshRecordList;

            Text = "New Record";
            ClientSize = new Size(320, 300);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new Label { Text = "Template", Location = new Point(12, 12), AutoSize = true });
            templateList.Bounds = new Rectangle(12, 32, 296, 220);
            // DisplayMember names TemplateItem's Name property, and ToString also returns Name, so
            // each row shows the template name.
            templateList.DisplayMember = "Name";
            foreach (UserDataSet.TemplateRow row in templates.Rows)
            {
                templateList.Items.Add(new TemplateItem(row.Name, row.Definition));
            }
            // Preselecting the first template lets Enter or OK act at once; with no templates
            // nothing is selected and OK does nothing.
            if (templateList.Items.Count != 0) templateList.SelectedIndex = 0;
            // A double-click runs the same handler as the OK button.
            templateList.DoubleClick += OkClick;
            Controls.Add(templateList);

            Button okButton = new Button { Text = "OK", Location = new Point(152, 262) };
            okButton.Click += OkClick;
            Button cancelButton = new Button { Text = "Cancel", Location = new Point(233, 262) };
            cancelButton.Click += delegate { Close(); };
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            // Enter clicks OK and Escape clicks Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        private void OkClick(object sender, EventArgs e)
        {
            TemplateItem item = templateList.SelectedItem as TemplateItem;
            // With no selection the form stays open.
            if (item == null) return;
            // Guid.Empty is the first argument, with the template definition; every other value
            // comes from this form's constructor.
            KryptoformEditor editor = new KryptoformEditor(Guid.Empty, keyName, vector, key, connectionString, item.Definition,
                userName, folderId, refreshRecordList);
            // Show is not modal and the editor is given no owner, so it stays open after this form
            // closes.
            editor.Show();
            Close();
        }

        private class TemplateItem
        {
            public TemplateItem(string name, string definition)
            {
                Name = name;
                Definition = definition;
            }

            public string Name { get; private set; }

            public string Definition { get; private set; }

            public override string ToString()
            {
                return Name;
            }
        }
    }
}
