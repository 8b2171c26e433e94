/*
 * Runs the main window end to end. xUnit builds a new instance for each test, so each test gets a
 * new database. Settings.Default's KeyDrive and Personal entries are pointed at a key folder with
 * key name "Main" and at that database before a MainForm is built and shown. Private handlers are
 * called by reflection with placeholder sender and arguments, and results are read from the folder
 * tree, the record grid and DataAccess. The constructor overwrites process-wide settings, so these
 * tests cannot run in parallel.
 */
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
            // The key name "Main" is the key code the form lists records under; the tests insert
            // records with "Main" to make them visible.
            Settings.Default["KeyDrive"] = Database.KeyDrive("Main");
            Settings.Default["Personal"] = database.ConnectionString;
            dataAccess = new DataAccess(Database.Key, Database.Vector, database.ConnectionString);
            // MainForm reads the settings when it is built, so they are set before this line.
            form = new MainForm(string.Empty);
            form.Show();
            tree = Database.Field<TreeView>(form, "folderTree");
        }

        /// <summary>
        /// Dispose runs after each test and closes the form it opened.
        /// </summary>
        public void Dispose()
        {
            form.Dispose();
        }

        private string[] Listed()
        {
            // The fourth grid cell holds each record's title, in display order.
            return Database.Field<DataGridView>(form, "recordList").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[3].Value).ToArray();
        }

        private void ShowFolder(TreeNode node)
        {
            tree.SelectedNode = node;
            // Besides selecting the node, the private folderId is set from the node's Tag, which
            // holds the folder Guid; RefreshRecordList then reloads the grid for that folder.
            form.GetType().GetField("folderId", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, (Guid)node.Tag);
            form.RefreshRecordList();
        }

        [Fact]
        public void ADeletedFolderStaysOutOfTheRebuiltTree()
        {
            // The root node is labelled "BraveVia", and folders whose parent is Guid.Empty appear
            // as its children.
            Assert.Equal("BraveVia", tree.TopNode.Text);
            // AddFolder takes a name and a parent id and stores the folder; LoadFolders rebuilds
            // the tree from the database.
            Database.Call(form, "AddFolder", "Keep", Guid.Empty);
            Database.Call(form, "AddFolder", "Drop", Guid.Empty);
            Database.Call(form, "LoadFolders");
            ShowFolder(tree.TopNode.Nodes.Cast<TreeNode>().Single(n => n.Text == "Drop"));

            // DeleteFolder acts on the selected node; after a rebuild only "Keep" remains.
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
                // Records in folder Guid.Empty are listed under the root node.
                dataAccess.InsertUserData(Guid.NewGuid(), "t", Guid.Empty, title, "me", DateTime.Now, "me", DateTime.Now, 0, "Main", "T", "");
            }
            // Stored under key code "Other", this record must never appear in the grid.
            dataAccess.InsertUserData(Guid.NewGuid(), "t", Guid.Empty, "other key", "me", DateTime.Now, "me", DateTime.Now, 0, "Other", "T", "");
            ShowFolder(tree.TopNode);
            Assert.Equal(new[] { "one", "two" }, Listed());

            DataGridView list = Database.Field<DataGridView>(form, "recordList");
            list.Rows[0].Selected = true;
            // Copy remembers the selected row, and the paste into "Target" creates a copy there.
            Database.Call(form, "CopyClick", new object(), EventArgs.Empty);
            ShowFolder(target);
            Database.Call(form, "PasteClick", new object(), EventArgs.Empty);
            Assert.Equal(new[] { "one" }, Listed());

            ShowFolder(tree.TopNode);
            list.ClearSelection();
            list.Rows[1].Selected = true;
            // Cut then paste moves "two". The moved record keeps its older sequence while the copy
            // of "one" got a new, higher one, so "two" is listed first in the target.
            Database.Call(form, "CutClick", new object(), EventArgs.Empty);
            ShowFolder(target);
            Database.Call(form, "PasteClick", new object(), EventArgs.Empty);
            Assert.Equal(new[] { "two", "one" }, Listed());
            ShowFolder(tree.TopNode);
            // The copy left the original "one" in the root; the cut took "two" away.
            Assert.Equal(new[] { "one" }, Listed());

            list.Rows[0].Selected = true;
            // After ShowFolder the grid was rebuilt, so row 0 is "one", and deleting it leaves the
            // root empty.
            Database.Call(form, "DeleteUserData", new object(), EventArgs.Empty);
            Assert.Empty(Listed());
        }

        [Fact]
        public void FindOpensTheRecordWithThatSequenceNumber()
        {
            Guid id = Guid.NewGuid();
            // The template's only key, "Found", becomes the editor's window title used to find it
            // below.
            dataAccess.InsertUserData(id, Converters.SerializeObject(new System.Collections.Specialized.NameValueCollection { { "Found", "" } }),
                Guid.Empty, "found", "me", DateTime.Now, "me", DateTime.Now, 0, "Main", "Found", "");
            int sequence = ((UserDataSet.UserDataRow)dataAccess.GetUserData(id).Rows[0]).Sequence;
            // The sequence is typed as four zero-padded digits, so 42 becomes "0042".
            Database.Field<ToolStripTextBox>(form, "FindTextBox").Text = sequence.ToString("0000");
            Database.Call(form, "FindRecord", new object(), EventArgs.Empty);
            // FindRecord opens the record in its own editor window, which is located among the
            // application's open forms by its title.
            KryptoformEditor editor = Application.OpenForms.OfType<KryptoformEditor>().Single(f => f.Text == "Found");
            Assert.Equal("found", Database.Field<TextBox>(editor, "titleTextBox").Text);
            editor.Close();
        }

        [Fact]
        public void WithAKeyThatDoesNotEnableBraveviaFindAndRefreshDoNothing()
        {
            string keyDrive = Database.KeyDrive("Main");
            // The key file keeps the key name but replaces the key and vector lines with values
            // that are not the test key.
            System.IO.File.WriteAllLines(Path.Combine(keyDrive, "Bravevia.key"), new[] { "Main", "Tester", "AAAA", "AAAA" });
            Settings.Default["KeyDrive"] = keyDrive;
            using (MainForm disabled = new MainForm(string.Empty))
            {
                disabled.Show();
                Database.Field<ToolStripTextBox>(disabled, "FindTextBox").Text = "1";
                // With such a key, Find and Refresh must complete without error and leave the
                // folder tree empty.
                Database.Call(disabled, "FindRecord", new object(), EventArgs.Empty);
                Database.Call(disabled, "ClickRefresh", new object(), EventArgs.Empty);
                Assert.Empty(Database.Field<TreeView>(disabled, "folderTree").Nodes);
            }
        }

        private TreeNode[] Children(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().ToArray();
        }

        [Fact]
        public void NewFoldersAreNumberedAndRenamedUnlessASiblingHasTheName()
        {
            tree.SelectedNode = tree.TopNode;
            // Each click adds a folder under the selected node, named "New Folder (n)" with n
            // counting up: (1), then (2).
            Database.Call(form, "AddFolderClick", new object(), EventArgs.Empty);
            Database.Call(form, "AddFolderClick", new object(), EventArgs.Empty);
            Assert.Equal(new[] { "New Folder (1)", "New Folder (2)" }, Children(tree.TopNode).Select(n => n.Text));
            // The stored names are sorted because the order GetFolders returns is not relied on.
            Assert.Equal(new[] { "New Folder (1)", "New Folder (2)" }, dataAccess.GetFolders(Guid.Empty, "Main").Select(f => f.FolderName).OrderBy(n => n));

            TreeNode first = Children(tree.TopNode)[0], second = Children(tree.TopNode)[1];
            Rename(first, "Letters");
            Assert.Equal("Letters", dataAccess.GetFolders(Guid.Empty, "Main").Single(f => f.FolderId == (Guid)first.Tag).FolderName);
            // Renaming the second folder to a name its sibling already has is refused: both the
            // tree label and the stored name stay "New Folder (2)".
            Rename(second, "Letters");
            Assert.Equal(new[] { "Letters", "New Folder (2)" }, Children(tree.TopNode).Select(n => n.Text));
            Assert.Equal("New Folder (2)", dataAccess.GetFolders(Guid.Empty, "Main").Single(f => f.FolderId == (Guid)second.Tag).FolderName);
        }

        private void Rename(TreeNode node, string label)
        {
            tree.SelectedNode = node;
            // RenameNodeClick starts label editing on the selected node, and the TreeView hosts a
            // TextBox for it.
            Database.Call(form, "RenameNodeClick", new object(), EventArgs.Empty);
            tree.Controls.OfType<TextBox>().Single().Text = label;
            // EndEdit(false) commits the typed label, where true would cancel it.
            node.EndEdit(false);
        }

        [Fact]
        public void AnOpenedRecordSavesItsNewTitleAndStateAndIsListedSo()
        {
            Guid id = Guid.NewGuid();
            // The Workflow field "Stage" offers Open and Done, and the chosen item becomes the
            // record's status.
            string template = Converters.SerializeObject(new System.Collections.Specialized.NameValueCollection { { "Task", "" }, { "Stage", "Workflow:Open,Done" } });
            dataAccess.InsertUserData(id, template, Guid.Empty, "before", "me", DateTime.Now, "me", DateTime.Now, 0, "Main", "Task", "Open");
            dataAccess.InsertContent(id, "");
            ShowFolder(tree.TopNode);
            Database.Field<DataGridView>(form, "recordList").Rows[0].Selected = true;
            // OpenClick opens the selected grid row in an editor titled with the template name.
            Database.Call(form, "OpenClick", new object(), EventArgs.Empty);

            KryptoformEditor editor = Application.OpenForms.OfType<KryptoformEditor>().Single(f => f.Text == "Task");
            Database.Field<TextBox>(editor, "titleTextBox").Text = "after";
            ((ComboBox)editor.Controls.Find("Stage", true).Single()).SelectedItem = "Done";
            Database.Call(editor, "SaveClick", new object(), EventArgs.Empty);
            // Single with the same id shows that the save updated the record instead of adding
            // another.
            UserDataSet.UserDataRow row = dataAccess.GetUserData(Guid.Empty, "Main", 0).Single();
            Assert.Equal(new object[] { id, "after", "Done" }, new object[] { row.DataId, row.Title, row.Status });
            // The grid shows the new title without another ShowFolder, so saving in the editor
            // refreshed the main list.
            Assert.Equal(new[] { "after" }, Listed());
        }

        [Fact]
        public void AProtectedFileBecomesABlankRecordWithItsExactBytes()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bin");
            // The bytes include zeros and 255 to catch any text conversion or trimming on the way
            // in.
            System.IO.File.WriteAllBytes(path, new byte[] { 7, 0, 255, 0, 0 });
            // ProtectFile takes a path and a folder id and stores the file as a "Blank Record"
            // titled with the file name, with the bytes as its attachment.
            Database.Call(form, "ProtectFile", path, Guid.Empty);
            UserDataSet.UserDataRow row = dataAccess.GetUserData(Guid.Empty, "Main", 0).Single();
            Assert.Equal(new[] { Path.GetFileName(path), "Blank Record" }, new[] { row.Title, row.TemplateName });
            Assert.Equal(new byte[] { 7, 0, 255, 0, 0 }, Convert.FromBase64String(dataAccess.GetFiles(row.DataId).Single().FileData));

            ShowFolder(tree.TopNode);
            Database.Field<DataGridView>(form, "recordList").Rows[0].Selected = true;
            Database.Call(form, "OpenClick", new object(), EventArgs.Empty);
            KryptoformEditor editor = Application.OpenForms.OfType<KryptoformEditor>().Single(f => f.Text == "Blank Record");
            // A Blank Record has a field named "Content" that can be typed into.
            editor.Controls.Find("Content", true).Single().Text = "typed into content";
            Database.Call(editor, "SaveClick", new object(), EventArgs.Empty);
            // Saved content is a serialized NameValueCollection keyed by field name.
            Assert.Equal("typed into content", Converters.DeserializeObject(dataAccess.GetContent(row.DataId).Single().ContentData)["Content"]);
            editor.Close();
        }

        [Fact]
        public void AProtectedFolderBecomesFoldersWithTheirRecords()
        {
            string top = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(top, "inner"));
            System.IO.File.WriteAllText(Path.Combine(top, "a.txt"), "a");
            System.IO.File.WriteAllText(Path.Combine(top, "inner", "b.txt"), "b");
            // Import takes a directory and a parent id, makes a folder for each directory, and
            // files each file as a record in the folder of its directory.
            Database.Call(form, "Import", top, Guid.Empty);
            Database.Call(form, "LoadFolders");

            // Single fails unless exactly one imported folder sits under the root and exactly one
            // under it.
            TreeNode imported = Children(tree.TopNode).Single();
            TreeNode inner = Children(imported).Single();
            Assert.Equal(new[] { Path.GetFileName(top), "inner" }, new[] { imported.Text, inner.Text });
            Assert.Equal("a.txt", dataAccess.GetUserData((Guid)imported.Tag, "Main", 0).Single().Title);
            Assert.Equal("b.txt", dataAccess.GetUserData((Guid)inner.Tag, "Main", 0).Single().Title);
        }

        [Fact]
        public void SelectAllSelectsEveryRowAndRefreshShowsNewRecords()
        {
            foreach (string title in new[] { "one", "two" })
            {
                dataAccess.InsertUserData(Guid.NewGuid(), "t", Guid.Empty, title, "me", DateTime.Now, "me", DateTime.Now, 0, "Main", "T", "");
            }
            ShowFolder(tree.TopNode);
            DataGridView list = Database.Field<DataGridView>(form, "recordList");
            list.ClearSelection();
            Database.Call(form, "SelectAllClick", new object(), EventArgs.Empty);
            Assert.Equal(2, list.SelectedRows.Count);

            dataAccess.InsertUserData(Guid.NewGuid(), "t", Guid.Empty, "three", "me", DateTime.Now, "me", DateTime.Now, 0, "Main", "T", "");
            Database.Call(form, "ClickRefresh", new object(), EventArgs.Empty);
            Assert.Equal(new[] { "one", "two", "three" }, Listed());
        }

        [Fact]
        public void ClosingKeepsThePlacementAndEmptiesTheWorkingFolderOfFiles()
        {
            // This is the user's real working folder, so its files and the placement settings are
            // saved here and restored in the finally block.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "My BraveVia Documents");
            string kept = Path.Combine(folder, "kept-" + Guid.NewGuid().ToString("N"));
            // GetFiles lists only files directly in the folder, so files inside subfolders are
            // neither saved nor restored.
            string[] files = Directory.GetFiles(folder);
            byte[][] saved = files.Select(System.IO.File.ReadAllBytes).ToArray();
            object[] settings = { Settings.Default.MainFormClientSize, Settings.Default.MainFormLocation, Settings.Default.MainFormStartPosition, Settings.Default.MainFormWindowState };
            try
            {
                Directory.CreateDirectory(kept);
                System.IO.File.WriteAllText(Path.Combine(folder, "opened.txt"), "x");
                System.IO.File.WriteAllText(Path.Combine(kept, "inside.txt"), "x");
                form.ClientSize = new System.Drawing.Size(700, 450);
                form.Location = new System.Drawing.Point(30, 40);
                // Closing deletes files directly inside the working folder but leaves subfolders
                // and their files, and stores the window's size and location.
                Database.Call(form, "MainFormClosing", new object(), new FormClosingEventArgs(CloseReason.UserClosing, false));
                Assert.Empty(Directory.GetFiles(folder));
                Assert.True(System.IO.File.Exists(Path.Combine(kept, "inside.txt")));

                // A new MainForm must come back at the size and location stored on close.
                using (MainForm again = new MainForm(string.Empty))
                {
                    again.Show();
                    Assert.Equal(new System.Drawing.Size(700, 450), again.ClientSize);
                    Assert.Equal(new System.Drawing.Point(30, 40), again.Location);
                }
            }
            finally
            {
                // The extra subfolder is removed, the original files are rewritten, and the saved
                // placement is put back and saved.
                Directory.Delete(kept, true);
                for (int i = 0; i < files.Length; i++)
                {
                    System.IO.File.WriteAllBytes(files[i], saved[i]);
                }
                Settings.Default.MainFormClientSize = (System.Drawing.Size)settings[0];
                Settings.Default.MainFormLocation = (System.Drawing.Point)settings[1];
                Settings.Default.MainFormStartPosition = (FormStartPosition)settings[2];
                Settings.Default.MainFormWindowState = (FormWindowState)settings[3];
                Settings.Default.Save();
            }
        }

        [Fact]
        public void AboutShowsTheAssemblyAttributes()
        {
            using (AboutBox1 about = new AboutBox1())
            {
                // The label texts are read in control order and must match the assembly
                // attributes, with "Version " prefixed to the version number.
                Assert.Equal(
                    new[] { "Bravevia", "Version 1.0.0.0", "Copyright © Bravevia", "Bravevia", "Keeps records and files encrypted with the key of a Bravevia Security USB key." },
                    about.Controls.OfType<Label>().Select(l => l.Text));
            }
        }
    }
}
