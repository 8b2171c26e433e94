namespace Bravevia.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Bravevia.Properties;
    using Xunit;

    /// <summary>
    /// The main window started on the Personal database with a key in the KeyDrive folder.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        private readonly DataAccess dataAccess;
        private readonly MainForm form;
        private readonly TreeView tree;

        public MainFormTests()
        {
            Database database = new Database();
            string keyDrive = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(keyDrive);
            System.IO.File.WriteAllLines(Path.Combine(keyDrive, "Bravevia.key"),
                new[] { "Main", "Tester", Convert.ToBase64String(Database.Key), Convert.ToBase64String(Database.Vector) });
            Settings.Default["KeyDrive"] = keyDrive;
            Settings.Default["Personal"] = database.ConnectionString;
            dataAccess = new DataAccess(Database.Key, Database.Vector, database.ConnectionString);
            form = new MainForm(string.Empty);
            form.Show();
            tree = Database.Field<TreeView>(form, "folderTree");
        }

        public void Dispose()
        {
            form.Dispose();
        }

        private string[] Listed()
        {
            return Database.Field<DataGridView>(form, "recordList").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[3].Value).ToArray();
        }

        private void ShowFolder(TreeNode node)
        {
            tree.SelectedNode = node;
            form.GetType().GetField("folderId", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, (Guid)node.Tag);
            form.RefreshRecordList();
        }

        [Fact]
        public void ADeletedFolderStaysOutOfTheRebuiltTree()
        {
            Assert.Equal("BraveVia", tree.TopNode.Text);
            Database.Call(form, "AddFolder", "Keep", Guid.Empty);
            Database.Call(form, "AddFolder", "Drop", Guid.Empty);
            Database.Call(form, "LoadFolders");
            ShowFolder(tree.TopNode.Nodes.Cast<TreeNode>().Single(n => n.Text == "Drop"));

            Database.Call(form, "DeleteFolder", new object(), EventArgs.Empty);
            Database.Call(form, "LoadFolders");
            Assert.Equal(new[] { "Keep" }, tree.TopNode.Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void CopyCutPasteAndDeleteGiveTheListsTheyShould()
        {
            Database.Call(form, "AddFolder", "Target", Guid.Empty);
            Database.Call(form, "LoadFolders");
            TreeNode target = tree.TopNode.Nodes.Cast<TreeNode>().Single(n => n.Text == "Target");
            foreach (string title in new[] { "one", "two" })
            {
                dataAccess.InsertUserData(Guid.NewGuid(), "t", Guid.Empty, title, "me", DateTime.Now, "me", DateTime.Now, 0, "Main", "T", "");
            }
            dataAccess.InsertUserData(Guid.NewGuid(), "t", Guid.Empty, "other key", "me", DateTime.Now, "me", DateTime.Now, 0, "Other", "T", "");
            ShowFolder(tree.TopNode);
            Assert.Equal(new[] { "one", "two" }, Listed());

            DataGridView list = Database.Field<DataGridView>(form, "recordList");
            list.Rows[0].Selected = true;
            Database.Call(form, "CopyClick", new object(), EventArgs.Empty);
            ShowFolder(target);
            Database.Call(form, "PasteClick", new object(), EventArgs.Empty);
            Assert.Equal(new[] { "one" }, Listed());

            ShowFolder(tree.TopNode);
            list.ClearSelection();
            list.Rows[1].Selected = true;
            Database.Call(form, "CutClick", new object(), EventArgs.Empty);
            ShowFolder(target);
            Database.Call(form, "PasteClick", new object(), EventArgs.Empty);
            Assert.Equal(new[] { "two", "one" }, Listed());
            ShowFolder(tree.TopNode);
            Assert.Equal(new[] { "one" }, Listed());

            list.Rows[0].Selected = true;
            Database.Call(form, "DeleteUserData", new object(), EventArgs.Empty);
            Assert.Empty(Listed());
        }

        [Fact]
        public void FindOpensTheRecordWithThatSequenceNumber()
        {
            Guid id = Guid.NewGuid();
            dataAccess.InsertUserData(id, Converters.SerializeObject(new System.Collections.Specialized.NameValueCollection { { "Found", "" } }),
                Guid.Empty, "found", "me", DateTime.Now, "me", DateTime.Now, 0, "Main", "Found", "");
            int sequence = ((UserDataSet.UserDataRow)dataAccess.GetUserData(id).Rows[0]).Sequence;
            Database.Field<ToolStripTextBox>(form, "FindTextBox").Text = sequence.ToString("0000");
            Database.Call(form, "FindRecord", new object(), EventArgs.Empty);
            KryptoformEditor editor = Application.OpenForms.OfType<KryptoformEditor>().Single(f => f.Text == "Found");
            Assert.Equal("found", Database.Field<TextBox>(editor, "titleTextBox").Text);
            editor.Close();
        }
    }
}
