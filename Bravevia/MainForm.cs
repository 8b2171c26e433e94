/*
 * Shows a folder tree and, beside it, the records stored in the selected folder. Every read and
 * write goes through a DataAccess object built from the key, vector and connection string. On load
 * the form restores its saved window placement and reads a USB key through ReadKey. Only if that
 * sets braveviaEnabled does it build DataAccess, fill the tree and record grid, and load the
 * templates. The folderId field carries the selected folder between handlers: selecting and
 * renaming set it, and adding, protecting, pasting, deleting and refreshing act on it. On closing,
 * window placement is saved and the working folder's files are deleted.
 */
namespace Bravevia {
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    /// <summary>
    /// Main window with the folder tree on the left and the records of the selected folder on the
    /// right. Nothing reaches the store until a USB key has been read and braveviaEnabled is set.
    /// </summary>
    public class MainForm : Form {

        #region Class data

        /// <summary>
        /// Gate checked by most handlers; it stays false when no key is read or the key does not
        /// enable the store, so those handlers return at once.
        /// </summary>
        private bool                              braveviaEnabled = false; // Set to true if a valid USB key is read
        /// <summary>
        /// Filled by ReadKey.Read through ref parameters, together with key, and handed to
        /// DataAccess, NewRecord, KryptoformEditor and TemplateForm.
        /// </summary>
        private byte[]                            vector            = null;  // Encryption/decryption vector from USB key
        private byte[]                            key               = null;  // Encryption/decryption key from USB key
        /// <summary>
        /// Passed to every folder and record query and insert, so folders and records are read and
        /// written per key name.
        /// </summary>
        private string                            keyName           = string.Empty;
        /// <summary>
        /// Recorded as creator and modifier of protected files; falls back to the Windows user name
        /// when the key supplies none.
        /// </summary>
        private string                            userName          = string.Empty;
        /// <summary>
        /// Set once in the constructor: either a service address ending in /Bravevia.asmx or the
        /// Personal setting.
        /// </summary>
        private readonly string                   connectionString;           // Database connection string
        /// <summary>
        /// Local cache of folder, template and user data tables; LoadFolders and LoadTemplates
        /// clear their table before merging, so rows gone from the store drop out.
        /// </summary>
        private readonly UserDataSet              userDataSet      = new UserDataSet();
        /// <summary>
        /// Null until BraveviaLoad runs with braveviaEnabled set; handlers check that flag before
        /// using it.
        /// </summary>
        private DataAccess                        dataAccess;                 // Procedures to read and write the Bravevia database
        /// <summary>
        /// Working folder under the user's Documents; created on load and emptied of its top-level
        /// files on closing.
        /// </summary>
        private static readonly string            braveviaFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\My BraveVia Documents";
        /// <summary>
        /// Id of the folder whose records are listed; Guid.Empty stands for the root node, which
        /// has no database row.
        /// </summary>
        private Guid                              folderId         = Guid.Empty;
        /// <summary>
        /// Bound to RefreshRecordList in the constructor and given to child windows so they can
        /// reload this grid after saving.
        /// </summary>
        private RefreshRecordList                 refreshRecordList;

        #endregion

        #region Constructors

        /// <summary>
        /// An empty address selects the Personal setting; otherwise /Bravevia.asmx is appended to
        /// the address to form the service endpoint.
        /// </summary>
        public MainForm(string address) {
            InitializeComponent();
            Text = Application.ProductName;
            refreshRecordList = new RefreshRecordList(RefreshRecordList);
            if (address.Length != 0) {
                connectionString = address + "/Bravevia.asmx";
            } else {
                connectionString = Properties.Settings.Default.Personal;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Load the tree of folders and the list of files
        /// </summary>
        private void BraveviaLoad(object sender, EventArgs e) {
            // Saved bounds are applied only for a normal window; a saved maximized or minimized
            // state is restored alone, with the designer size underneath.
            if (Properties.Settings.Default.MainFormWindowState == FormWindowState.Normal) {
                StartPosition = Properties.Settings.Default.MainFormStartPosition;
                Location      = Properties.Settings.Default.MainFormLocation;
                ClientSize    = Properties.Settings.Default.MainFormClientSize;
            } else {
                WindowState   = Properties.Settings.Default.MainFormWindowState;
            }
            // LoadKey fills key, vector, keyName, userName and braveviaEnabled through ref
            // parameters, so DataAccess can only be built after it. It returns false only when the
            // user cancels, which ends the application.
            if (LoadKey()) {
                if (userName.Length == 0) {
                    userName = Environment.UserName;
                }
                // A key may be read without enabling Bravevia; the form then stays open with an
                // empty tree, and every handler that checks braveviaEnabled does nothing.
                if (braveviaEnabled) {
                    CreateBraveviasFolder();
                    dataAccess = new DataAccess(key, vector, connectionString);

                    // Merges the root-level user data for this key into the cache before the tree
                    // is built.
                    userDataSet.Merge(dataAccess.GetUserData(Guid.Empty, keyName, 0));
                    LoadFolders();

                    // Selecting in code raises AfterSelect with TreeViewAction.Unknown, which the
                    // tree handler ignores, so the root's records are loaded explicitly two lines
                    // below.
                    folderTree.SelectedNode = folderTree.TopNode;
                    folderTree.Select();
                    LoadUserData(keyName, new Guid(folderTree.TopNode.Tag.ToString()));

                    LoadTemplates();
                }
            } else {
                Application.Exit();
            }
        } // BraveviaLoad()

        /// <summary>
        /// Load the folders from the database
        /// </summary>
        private void LoadFolders() {
            folderTree.Nodes.Clear();
            // The table is emptied first, so a folder deleted from the database leaves the tree.
            userDataSet.Folder.Clear();
            userDataSet.Merge(dataAccess.GetFolders(Guid.Empty, keyName));
            // The root node is added by hand with Tag Guid.Empty, matching the parentId of
            // top-level folders, so the recursive overload finds them.
            folderTree.Nodes.Add("BraveVia");
            folderTree.TopNode.Tag = Guid.Empty;
            LoadFolders(Guid.Empty, folderTree.TopNode);
        }

        /// <summary>
        /// Recursively load the folders
        /// </summary>
        /// <param name="parentId">Parent folder ID</param>
        /// <param name="parentNode">Parent node</param>
        private void LoadFolders(Guid parentId, TreeNode parentNode) {
            // Folders are matched on their parentId column; the first pass selects those whose
            // parent is the empty Guid. Each match is added under parentNode and then searched for
            // its own children, depth first, so parent links must form a tree for the recursion to
            // end.
            string crit = "parentId = '" + parentId + "'";
            foreach (DataRow rec in userDataSet.Folder.Select(crit)) {
                UserDataSet.FolderRow folderRow = (UserDataSet.FolderRow)rec;
                TreeNode folderNode = parentNode.Nodes.Add(folderRow.FolderName);
                folderNode.Tag      = folderRow.FolderId;
                LoadFolders(folderRow.FolderId, folderNode);
            }
        }

        /// <summary>
        /// Create a new folder in the database and add it to the tree
        /// </summary>
        private void AddFolderClick(object sender, EventArgs e) {
            if (!braveviaEnabled) return;
            if (folderTree.SelectedNode == null) return;
            string folderName = GetFolderName(folderTree.SelectedNode);
            // The new name is unique among the selected node's children. The parent id comes from
            // folderId, which selection and rename keep equal to a node's Tag.
            Guid newId        = AddFolder(folderName, folderId);

            // The node is added locally with the new id instead of reloading the whole tree.
            TreeNode folderNode = folderTree.SelectedNode.Nodes.Add(folderName);
            folderNode.Tag      = newId;
        } // AddFolderClick()

        /// <summary>
        /// Create a folder in the database
        /// </summary>
        /// <param name="folderName">Folder name</param>
        /// <param name="parentFolderId">Parent Folder ID</param>
        /// <returns>Folder ID</returns>
        private Guid AddFolder(string folderName, Guid parentFolderId) {
            // The id is generated here rather than by the store, so the caller knows it without
            // reading it back.
            Guid folderId = Guid.NewGuid();
            dataAccess.InsertFolder(folderId, parentFolderId, folderName, Guid.Empty, keyName);
            return folderId;
        }

        /// <summary>
        /// Get the name of the folder to add if the name is not a duplicate
        /// </summary>
        /// <param name="parentNode">Node to add the folder to</param>
        /// <returns>Folder name</returns>
        private static string GetFolderName(TreeNode parentNode) {
            // Scans siblings named like New Folder (n) and returns the number after the largest;
            // suffixes that are not a short integer are ignored. Example: siblings New Folder (1)
            // and New Folder (3) give New Folder (4); no such siblings give New Folder (1).
            int maxFolderCounter = 0;
            foreach (TreeNode node in parentNode.Nodes) {
                if (node.Text.StartsWith("New Folder (", StringComparison.Ordinal) && node.Text.EndsWith(")", StringComparison.Ordinal)) { 
                    // Drops the 12-character prefix and the closing bracket: New Folder (12) has
                    // length 15, so Substring(12, 2) yields 12.
                    string suffix = node.Text.Substring(12, node.Text.Length - 13);
                    short folderCounter;
                    if (short.TryParse(suffix, NumberStyles.Integer, CultureInfo.CurrentCulture, out folderCounter) && folderCounter > maxFolderCounter) {
                        maxFolderCounter = folderCounter;
                    }
                }
            }
            int newFolderCounter = ++maxFolderCounter;
            return "New Folder (" + newFolderCounter.ToString(CultureInfo.CurrentCulture) + ")";
        } // GetFolderName()

        /// <summary>
        /// Create a new user data record
        /// </summary>
        private void NewRecordClick(object sender, EventArgs e) {
            if (!braveviaEnabled) return;
            // The record window is modeless; it gets the current folder, the cached templates and
            // the refresh delegate so it can update this grid itself.
            NewRecord newRecord = new NewRecord(keyName, vector, key, connectionString, userName, folderId, userDataSet.Template, refreshRecordList);
            newRecord.Show();
        }

        /// <summary>
        /// Load the user data records for this folder from the database and display the records
        /// </summary>
        private void LoadUserData(object sender, FormClosingEventArgs e) {
            // Reloads the current folder's records; the signature matches FormClosingEventHandler
            // so it can be attached to another form's closing event.
            LoadUserData(keyName, folderId);
        }

        /// <summary>
        /// Ask the operating system to exit the application
        /// </summary>
        private void ApplicationExitClick(object sender, EventArgs e) {
            // Application.Exit raises FormClosing on this form, so MainFormClosing still saves
            // settings and clears the working folder.
            Application.Exit();
        }

        /// <summary>
        /// Show the selected records
        /// </summary>
        private void OpenClick(object sender, EventArgs e) {
            if (!braveviaEnabled) return;
            // Each row's Tag holds the record's DataId, set in LoadUserData; every selected row
            // opens in its own editor window.
            foreach (DataGridViewRow row in recordList.SelectedRows) {
                Guid id = new Guid(row.Tag.ToString());
                OpenRecord(id);
            }
        } // OpenClick()

        /// <summary>
        /// Open record for editing
        /// </summary>
        /// <param name="id">User data ID</param>
        private void OpenRecord(Guid id) {
            // The editor is modeless and reloads this grid through refreshRecordList.
            KryptoformEditor kryptoForm = new KryptoformEditor(id, keyName, vector, key, connectionString, string.Empty, userName, folderId, refreshRecordList);
            kryptoForm.Show();
        }

        /// <summary>
        /// Delete the selected records from the database
        /// </summary>
        private void DeleteUserData(object sender, EventArgs e) {
            if (!braveviaEnabled) return;
            // Selected records are deleted one by one in the store, and the grid is rebuilt only
            // after all of them, so the selection is not disturbed mid-loop.
            foreach (DataGridViewRow row in recordList.SelectedRows) {
                Guid id = new Guid(row.Tag.ToString());
                dataAccess.DeleteUserData(id);
            }
            LoadUserData(keyName, folderId);
        } // DeleteUserData()

        /// <summary>
        /// Load the key at the user's request
        /// </summary>
        private void LoadKeyClick(object sender, EventArgs e) {
            // The result is ignored, so Cancel here leaves the form open with whatever the ref
            // fields already held.
            LoadKey();
        }

        /// <summary>
        /// Call ReadKey and retry if the key is not found
        /// </summary>
        private bool LoadKey() {
            // ReadKey.Read fills the five fields by ref; the loop repeats until it returns true or
            // the user picks Cancel, which returns false.
            while (!ReadKey.Read(ref key, ref vector, ref keyName, ref userName, ref braveviaEnabled)) {
                if (MessageBox.Show("Cannot find Bravevia Security USB key."
                 + "  Please attach Bravevia Security USB key to your PC and click Retry.",
                    "Reading Bravevia Security Key", MessageBoxButtons.RetryCancel, MessageBoxIcon.Warning,
                MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly)
                == DialogResult.Cancel) {
                    return false;
                }
            }
            return true;
        } // LoadKey()

        /// <summary>
        /// Load the templates
        /// </summary>
        private void LoadTemplates() {
            // Cleared first so templates removed in the template editor do not linger in the
            // cache.
            userDataSet.Template.Clear();
            userDataSet.Merge(dataAccess.GetTemplates());
        }
        #endregion

        #region Methods

        /// <summary>
        /// Load relevant records from the database
        /// </summary>
        private void LoadUserData(string keyCode, Guid folderId) {
            // Rebuilds the grid from the store on each call. Columns are the sequence padded to
            // four digits (7 shows as 0007), author, short modified date and title; the row Tag
            // keeps DataId for open, copy, cut and delete.
            recordList.Rows.Clear();
            foreach (UserDataSet.UserDataRow rec in dataAccess.GetUserData(folderId, keyCode, 0).Rows) {
                string[] row = {
                                   rec.Sequence.ToString("0000", CultureInfo.CurrentCulture), // Seq
                                   rec.Author, // Author
                                   rec.ModifiedDate.ToShortDateString(), // Date
                                   rec.Title // Title
                               };
                int index = recordList.Rows.Add(row);
                recordList.Rows[index].Tag = rec.DataId;
            }

            // The item count shown is the number of rows just added.
            itemCountStatusLabel.Text = recordList.Rows.Count.ToString(CultureInfo.CurrentCulture);
        } // LoadUserData()

        /// <summary>
        /// Create the designated folder for encrypted files
        /// </summary>
        private void CreateBraveviasFolder() {
            if (!braveviaEnabled) return;
            DirectoryInfo directoryInfo = new DirectoryInfo(braveviaFolder);
            // Created only when absent; an existing folder and its files are left as they are.
            if (!directoryInfo.Exists) {
                directoryInfo.Create();
            }
        } // CreateBraveviasFolder()

        /// <summary>
        /// Save any changes to the changed items
        /// </summary>
        private void RenameFolder(object sender, NodeLabelEditEventArgs e) {
            // Runs after a label edit. The root is never renamed, a cancelled edit is skipped, and
            // e.Label is null when the text was left unchanged.
            if (!braveviaEnabled) return;
            if (e.Node == folderTree.TopNode) return;
            if (e.CancelEdit) return;
            if (e.Label == null) return;

            // A label equal to any child of the same parent, the edited node included, cancels the
            // edit and the tree keeps the old text.
            if (IsDuplicate(e.Label, e.Node)) {
                e.CancelEdit = true;
                return;
            }

            string folderName = e.Label;
            // The renamed folder becomes the current folder, and its parent's Tag supplies the
            // parent id sent with the update.
            folderId = new Guid(e.Node.Tag.ToString());
            Guid parentFolderId = new Guid(e.Node.Parent.Tag.ToString());

            dataAccess.FolderUpdate(folderId, parentFolderId, Guid.Empty, folderName, keyName);

            // Show user that something is happening
            Cursor = Cursors.WaitCursor;
            folderTree.SelectedNode.EndEdit(true);
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Compares exact, case-sensitive text against every child of the node's parent.
        /// </summary>
        private static bool IsDuplicate(string label, TreeNode currentNode) {
            TreeNode parentNode = currentNode.Parent;
            foreach (TreeNode node in parentNode.Nodes) {
                if (node.Text == label) return true;
            }
            return false;
        }

        /// <summary>
        /// Invoke rename
        /// </summary>
        private void RenameNodeClick(object sender, EventArgs e) {
            if (!braveviaEnabled) return;
            // Editing starts only for a selected non-root node; the outcome is handled by
            // RenameFolder.
            if (folderTree.SelectedNode == null) return;
            if (folderTree.SelectedNode == folderTree.TopNode) return;
            folderTree.SelectedNode.BeginEdit();
        }

        /// <summary>
        /// Load user data from the database and display on the data view
        /// </summary>
        private void LoadUserData(object sender, TreeViewEventArgs e) {
            if (!braveviaEnabled) return;
            // Skips selections made in code; clicks and keyboard moves update folderId and reload
            // the grid.
            if (e.Action == TreeViewAction.Unknown) return;
            folderId = new Guid(folderTree.SelectedNode.Tag.ToString());
            LoadUserData(keyName, folderId);
        }

        /// <summary>
        /// Open files for protecting
        /// </summary>
        private void NewFile(object sender, EventArgs e) {
            if (!braveviaEnabled) return;

            Cursor = Cursors.WaitCursor;
            // Several files may be picked; each is protected into the current folder, and the grid
            // is reloaded once after all of them.
            using (OpenFileDialog openFileDialog = new OpenFileDialog { Multiselect = true }) {
                openFileDialog.Title = "Select files to protect using Bravevia";

                if (openFileDialog.ShowDialog() != DialogResult.Cancel) {
                    foreach (string fileName in openFileDialog.FileNames) {
                        ProtectFile(fileName, folderId);
                    }
                    LoadUserData(keyName, folderId);
                }
            }
            // Clears the file name that ProtectFile shows while it works.
            dbNameStatusLabel.Text = string.Empty;
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Protect the selected file and insert it into the database
        /// </summary>
        /// <param name="fileName">Name of the file to protect</param>
        /// <returns>FileInfo of the file protected</returns>
        private FileInfo ProtectFile(string fileName, Guid parentDirectoryId) {
            FileInfo f = new FileInfo(fileName);

            // Each protected file gets the same serialized three-entry layout naming a blank
            // record with a content box and an attachment.
            NameValueCollection namedDictionary = new NameValueCollection { { "Blank Record", string.Empty }, { "Content", "Fill Box" }, { "Attachment", "Attachment" } };
            string drawing = Converters.SerializeObject(namedDictionary);

            // Files over 10,000,000 bytes are refused with a warning and null is returned; a file
            // of exactly that size is accepted.
            if (f.Length > 10000000) {
                MessageBox.Show(
                    fileName + " exceeds the 10M file size limit and will not be protected.",
                    "Protect File", MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                return null;
            }
            byte[] buffer = Converters.ReadFile(fileName);
            Guid id = Guid.NewGuid();

            // Shows the current file name and lets the window repaint before the store calls.
            dbNameStatusLabel.Text = f.Name;
            Application.DoEvents();

            // Creates the record in the target folder, with the user as creator and modifier at
            // the current time, then adds empty content and the file bytes under the same id.
            dataAccess.InsertUserData(
                id,
                drawing,
                parentDirectoryId,
                f.Name,
                userName,
                DateTime.Now,
                userName,
                DateTime.Now,
                0,
                keyName,
                "Blank Record",
                string.Empty);
            dataAccess.InsertContent(id, string.Empty);
            dataAccess.InsertFile(id, f.Name, buffer);

            return f;
        }

        /// <summary>
        /// Save the size and location of the window to the registry.  Clear the working directory.
        /// </summary>
        private void MainFormClosing(object sender, FormClosingEventArgs e) {
            // Full bounds are saved only for a normal window; otherwise only the state is saved,
            // so the last normal bounds stay in the settings.
            if (WindowState == FormWindowState.Normal) {
                Properties.Settings.Default.MainFormClientSize    = ClientSize;
                Properties.Settings.Default.MainFormLocation      = Location;
                Properties.Settings.Default.MainFormStartPosition = StartPosition;
                Properties.Settings.Default.MainFormWindowState   = WindowState;
            } else {
                Properties.Settings.Default.MainFormWindowState   = WindowState;
            }
            Properties.Settings.Default.Save();

            // Deletes only the files directly in the working folder; subfolders and their contents
            // are left.
            DirectoryInfo directoryInfo = new DirectoryInfo(braveviaFolder);
            if (directoryInfo.Exists) {
                FileInfo[] files = directoryInfo.GetFiles();
                foreach (FileInfo f in files) {
                    f.Delete();
                }
            }
        } // MainFormClosing()

        /// <summary>
        /// Copy all the selected items to the clipboard
        /// </summary>
        private void CopyClick(object sender, System.EventArgs e) {
            if (!braveviaEnabled) return;
            Cursor = Cursors.WaitCursor;
            // Record ids are put on the clipboard as strings under the custom format "Bravevia";
            // with no rows selected the clipboard is left as it was.
            StringCollection sc = new StringCollection();
            foreach (DataGridViewRow row in recordList.SelectedRows) {
                sc.Add(row.Tag.ToString());
            }
            if (sc.Count != 0) {
                // SetData replaces the clipboard contents, so a copy drops any earlier cut list.
                Clipboard.SetData("Bravevia", sc);
            }
            Cursor = Cursors.Default;
        } // CopyClick()

        /// <summary>
        /// Cut all the selected items to the clipboard
        /// </summary>
        private void CutClick(object sender, System.EventArgs e) {
            if (!braveviaEnabled) return;
            Cursor = Cursors.WaitCursor;
            StringCollection sc = new StringCollection();
            foreach (DataGridViewRow row in recordList.SelectedRows) {
                sc.Add(row.Tag.ToString());
            }
            if (sc.Count != 0) {
                // Nothing moves yet; the records move to whichever folder is current when Paste is
                // used.
                Clipboard.SetData("Bravevia-Cut", sc);
            }
            Cursor = Cursors.Default;
        } // CutClick()

        /// <summary>
        /// Paste all the relevant items from the clipboard
        /// </summary>
        private void PasteClick(object sender, System.EventArgs e) {
            if (!braveviaEnabled) return;
            Cursor = Cursors.WaitCursor;

            // Copied ids are duplicated into the current folder and cut ids are moved there. The
            // clipboard is not cleared, so pasting again repeats the copy or move.
            if (Clipboard.ContainsData("Bravevia")) {
                StringCollection sc = Clipboard.GetData("Bravevia") as StringCollection;
                if (sc != null) {
                    foreach (string s in sc) {
                        dataAccess.CopyRecord(new Guid(s), folderId);
                    }
                }
            }

            if (Clipboard.ContainsData("Bravevia-Cut")) {
                StringCollection sc = Clipboard.GetData("Bravevia-Cut") as StringCollection;
                if (sc != null) {
                    foreach (string s in sc) {
                        dataAccess.MoveRecord(new Guid(s), folderId);
                    }
                }
            }

            LoadUserData(keyName, folderId);
            Cursor = Cursors.Default;
        } // PasteClick()

        /// <summary>
        /// Select all records in the record list
        /// </summary>
        private void SelectAllClick(object sender, EventArgs e) {
            // Marks each grid row selected; no stored data is touched.
            foreach (DataGridViewRow row in recordList.Rows) {
                row.Selected = true;
            }
        }

        /// <summary>
        /// About...
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e) {
            using (AboutBox1 aboutBox = new AboutBox1()) {
                aboutBox.ShowDialog();
            }
        }

        /// <summary>
        /// Import a folder with all its files into the current folder
        /// </summary>
        private void ProtectFolder(object sender, EventArgs e) {
            if (!braveviaEnabled) return;
            // The chosen directory is imported under the current folder, then the whole tree is
            // rebuilt from the store, even when the dialog was cancelled.
            using (FolderBrowserDialog fbd = new FolderBrowserDialog { Description = "Select folder to import into Bravevia." }) {
                if (fbd.ShowDialog() == DialogResult.OK) {
                    Import(fbd.SelectedPath, folderId);
                }
            }
            LoadFolders();
        }

        /// <summary>
        /// Recursively import a directory
        /// </summary>
        /// <param name="path">The path of the directory to import</param>
        /// <param name="parentFolderId">The parent folder ID</param>
        private void Import(string path, Guid parentFolderId) {
            // Adds a folder named after the directory under parentFolderId, protects its files,
            // then recurses into subdirectories with the new id as parent, so the store mirrors
            // the directory tree. Files over the size limit are skipped with a warning by
            // ProtectFile.
            DirectoryInfo directoryInfo = new DirectoryInfo(path);
            string folderName           = directoryInfo.Name;
            Guid folderId               = AddFolder(folderName, parentFolderId);
            foreach (FileInfo fi in directoryInfo.GetFiles()) {
                ProtectFile(fi.FullName, folderId);
            }
            foreach (DirectoryInfo di in directoryInfo.GetDirectories()) {
                Import(di.FullName, folderId);
            }
            dbNameStatusLabel.Text = string.Empty;
        } // Import()

        /// <summary>
        /// Delete an empty folder
        /// </summary>
        private void DeleteFolder(object sender, EventArgs e) {
            // Has to be an empty folder
            if (folderTree.SelectedNode == null) return;
            // The root has no database row and stays in the tree.
            if (folderTree.SelectedNode == folderTree.TopNode) return;
            // Only a leaf folder whose record list is empty is deleted; the list shows the records
            // of folderId, the selected folder.
            if (folderTree.SelectedNode.Nodes.Count != 0) return;
            if (recordList.Rows.Count != 0) return;
            // The store row is removed first, then the tree node.
            dataAccess.DeleteFolder(folderId);
            folderTree.SelectedNode.Remove();
        }

        private void FindRecord(object sender, EventArgs e) {
            if (!braveviaEnabled) return;
            if (FindTextBox.Text.Length == 0) return;
            // Only whole numbers are searched, as record sequence numbers, and each matching
            // record opens in its own editor. The box is cleared in every case, including text
            // that is not a number.
            if (IsNumeric(FindTextBox.Text)) {
                int searchNumber = Convert.ToInt32(FindTextBox.Text, CultureInfo.CurrentCulture);
                foreach (UserDataSet.UserDataRow rec in dataAccess.GetDataBySequence(searchNumber, keyName, 0).Rows) {
                    OpenRecord(rec.DataId);
                }
            }
            FindTextBox.Text = string.Empty;
        } // FindRecord()

        /// <summary>
        /// True when Convert.ToInt32 accepts the text; format and overflow errors give false. For
        /// example, 12 gives true, while 1x and 99999999999 give false.
        /// </summary>
        private static bool IsNumeric(string numberString) {
            try {
                Convert.ToInt32(numberString, CultureInfo.CurrentCulture);
                return true;
            } catch (FormatException) {
                return false;
            } catch (OverflowException) {
                return false;
            }
        } // IsNumeric()

        private void contentMenueItem_Click(object sender, EventArgs e) {
            // Opens the help file beside the executable at its table of contents.
            helpProvider1.SetHelpNavigator(this, HelpNavigator.TableOfContents);
            Help.ShowHelp(this, Application.StartupPath + "\\" + helpProvider1.HelpNamespace);
        }

        private void ClickRefresh(object sender, EventArgs e) {
            // Reloads the current folder's records from the store on demand.
            if (!braveviaEnabled) return;
            LoadUserData(keyName, folderId);
        }

        private void templateEditorToolStripMenuItem_Click(object sender, EventArgs e) {
            // The editor is modal; templates are reloaded into the cache after it closes, but only
            // when the store is in use.
            using (TemplateForm form = new TemplateForm(key, vector, connectionString)) {
                form.ShowDialog();
            }
            if (braveviaEnabled) LoadTemplates();
        }

        /// <summary>
        /// Target of the refreshRecordList delegate; reloads the current folder's records with the
        /// current key name.
        /// </summary>
        public void RefreshRecordList() {
            LoadUserData(keyName, folderId);
        }
        #endregion

        #region Dispose

        private IContainer components;
        /// <summary>
        /// Disposes the components container, which owns the context menus and the image list, then
        /// the base form.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the menus, toolbars, folder tree and record grid and wires their events, e.g.
        /// folderTree.AfterSelect to the TreeViewEventArgs overload of LoadUserData, AfterLabelEdit
        /// to RenameFolder, and Load and FormClosing to BraveviaLoad and MainFormClosing.
        /// </summary>
        private void InitializeComponent() {
            components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            menuStrip1 = new MenuStrip();
            fileToolStripMenuItem = new ToolStripMenuItem();
            NewRecordMenu = new ToolStripMenuItem();
            NewFileMenu = new ToolStripMenuItem();
            ImportFolderMenu = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            OpenMenu = new ToolStripMenuItem();
            toolStripSeparator4 = new ToolStripSeparator();
            exitToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem6 = new ToolStripMenuItem();
            toolStripMenuItem11 = new ToolStripMenuItem();
            toolStripMenuItem12 = new ToolStripMenuItem();
            toolStripMenuItem13 = new ToolStripMenuItem();
            toolStripSeparator11 = new ToolStripSeparator();
            deleteToolStripMenuItem1 = new ToolStripMenuItem();
            toolsToolStripMenuItem = new ToolStripMenuItem();
            templateEditorToolStripMenuItem = new ToolStripMenuItem();
            helpToolStripMenuItem = new ToolStripMenuItem();
            contentMenueItem = new ToolStripMenuItem();
            aboutToolStripMenuItem = new ToolStripMenuItem();
            toolStrip1 = new ToolStrip();
            toolStripButton7 = new ToolStripButton();
            NewRecordToolOption = new ToolStripButton();
            toolStripSeparator2 = new ToolStripSeparator();
            NewFileToolOption = new ToolStripButton();
            ProtectFolderToolOption = new ToolStripButton();
            toolStripSeparator12 = new ToolStripSeparator();
            toolStripButton3 = new ToolStripButton();
            toolStripButton4 = new ToolStripButton();
            toolStripButton8 = new ToolStripButton();
            toolStripLabel1 = new ToolStripLabel();
            statusStrip1 = new StatusStrip();
            toolStripStatusLabel4 = new ToolStripStatusLabel();
            itemCountStatusLabel = new ToolStripStatusLabel();
            dbNameStatusLabel = new ToolStripStatusLabel();
            splitContainer1 = new SplitContainer();
            folderTree = new TreeView();
            folderMenu = new ContextMenuStrip(components);
            folderAddFolder = new ToolStripMenuItem();
            folderRename = new ToolStripMenuItem();
            toolStripSeparator6 = new ToolStripSeparator();
            importToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator7 = new ToolStripSeparator();
            deleteToolStripMenuItem2 = new ToolStripMenuItem();
            imageList1 = new ImageList(components);
            toolStrip2 = new ToolStrip();
            toolStripLabel3 = new ToolStripLabel();
            recordList = new DataGridView();
            IdColumn = new DataGridViewTextBoxColumn();
            AuthorColumn = new DataGridViewTextBoxColumn();
            DateColumn = new DataGridViewTextBoxColumn();
            TitleColumn = new DataGridViewTextBoxColumn();
            fileMenu = new ContextMenuStrip(components);
            fileNewRecord = new ToolStripMenuItem();
            fileNewFile = new ToolStripMenuItem();
            fileProtectFolder = new ToolStripMenuItem();
            toolStripSeparator5 = new ToolStripSeparator();
            fileOpenRecord = new ToolStripMenuItem();
            toolStripSeparator8 = new ToolStripSeparator();
            copyToolStripMenuItem = new ToolStripMenuItem();
            cutToolStripMenuItem = new ToolStripMenuItem();
            pasteToolStripMenuItem = new ToolStripMenuItem();
            deleteToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator9 = new ToolStripSeparator();
            selectAll = new ToolStripMenuItem();
            toolStrip3 = new ToolStrip();
            toolStripLabel4 = new ToolStripLabel();
            RefreshButton = new ToolStripButton();
            FindButton = new ToolStripButton();
            FindTextBox = new ToolStripTextBox();
            helpProvider1 = new HelpProvider();
            fileSystemWatcher1 = new FileSystemWatcher();
            menuStrip1.SuspendLayout();
            toolStrip1.SuspendLayout();
            statusStrip1.SuspendLayout();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            folderMenu.SuspendLayout();
            toolStrip2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(recordList)).BeginInit();
            fileMenu.SuspendLayout();
            toolStrip3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(fileSystemWatcher1)).BeginInit();
            SuspendLayout();
            // 
            // menuStrip1
            // 
            menuStrip1.Items.AddRange(new ToolStripItem[] { fileToolStripMenuItem, toolStripMenuItem6, toolsToolStripMenuItem, helpToolStripMenuItem });
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new Size(1055, 24);
            menuStrip1.TabIndex = 0;
            menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { NewRecordMenu, NewFileMenu, ImportFolderMenu, toolStripSeparator1, OpenMenu, toolStripSeparator4, exitToolStripMenuItem });
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            fileToolStripMenuItem.Text = "File";
            // 
            // NewRecordMenu
            // 
            NewRecordMenu.Image = Properties.Resources.NewDocumentHS;
            NewRecordMenu.Name = "NewRecordMenu";
            NewRecordMenu.Size = new Size(153, 22);
            NewRecordMenu.Text = "New Record";
            NewRecordMenu.Click += NewRecordClick;
            // 
            // NewFileMenu
            // 
            NewFileMenu.Image = Properties.Resources.ProtectSubdocumentHS;
            NewFileMenu.Name = "NewFileMenu";
            NewFileMenu.Size = new Size(153, 22);
            NewFileMenu.Text = "Protect File";
            NewFileMenu.Click += NewFile;
            // 
            // ImportFolderMenu
            // 
            ImportFolderMenu.Image = Properties.Resources.openfolderHS;
            ImportFolderMenu.Name = "ImportFolderMenu";
            ImportFolderMenu.Size = new Size(153, 22);
            ImportFolderMenu.Text = "Protect Folder";
            ImportFolderMenu.Click += ProtectFolder;
            // 
            // toolStripSeparator1
            // 
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(150, 6);
            // 
            // OpenMenu
            // 
            OpenMenu.Image = Properties.Resources.OpenSelectedItemHS;
            OpenMenu.Name = "OpenMenu";
            OpenMenu.Size = new Size(153, 22);
            OpenMenu.Text = "Open Record";
            OpenMenu.Click += OpenClick;
            // 
            // toolStripSeparator4
            // 
            toolStripSeparator4.Name = "toolStripSeparator4";
            toolStripSeparator4.Size = new Size(150, 6);
            // 
            // exitToolStripMenuItem
            // 
            exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            exitToolStripMenuItem.Size = new Size(153, 22);
            exitToolStripMenuItem.Text = "Exit";
            exitToolStripMenuItem.Click += ApplicationExitClick;
            // 
            // toolStripMenuItem6
            // 
            toolStripMenuItem6.DropDownItems.AddRange(new ToolStripItem[] { toolStripMenuItem11, toolStripMenuItem12, toolStripMenuItem13, toolStripSeparator11, deleteToolStripMenuItem1 });
            toolStripMenuItem6.Name = "toolStripMenuItem6";
            toolStripMenuItem6.Size = new System.Drawing.Size(37, 20);
            toolStripMenuItem6.Text = "Edit";
            // 
            // toolStripMenuItem11
            // 
            toolStripMenuItem11.Image = Properties.Resources.CopyHS;
            toolStripMenuItem11.Name = "toolStripMenuItem11";
            toolStripMenuItem11.ShortcutKeys = Keys.Control | Keys.C;
            toolStripMenuItem11.Size = new Size(150, 22);
            toolStripMenuItem11.Text = "Copy";
            toolStripMenuItem11.Click += CopyClick;
            // 
            // toolStripMenuItem12
            // 
            toolStripMenuItem12.Image = Properties.Resources.CutHS;
            toolStripMenuItem12.Name = "toolStripMenuItem12";
            toolStripMenuItem12.ShortcutKeys = Keys.Control | Keys.X;
            toolStripMenuItem12.Size = new Size(150, 22);
            toolStripMenuItem12.Text = "Cut";
            toolStripMenuItem12.Click += CutClick;
            // 
            // toolStripMenuItem13
            // 
            toolStripMenuItem13.Image = Properties.Resources.PasteHS;
            toolStripMenuItem13.Name = "toolStripMenuItem13";
            toolStripMenuItem13.ShortcutKeys = Keys.Control | Keys.V;
            toolStripMenuItem13.Size = new Size(150, 22);
            toolStripMenuItem13.Text = "Paste";
            toolStripMenuItem13.Click += PasteClick;
            // 
            // toolStripSeparator11
            // 
            toolStripSeparator11.Name = "toolStripSeparator11";
            toolStripSeparator11.Size = new Size(147, 6);
            // 
            // deleteToolStripMenuItem1
            // 
            deleteToolStripMenuItem1.Image = Properties.Resources.DeleteHS;
            deleteToolStripMenuItem1.Name = "deleteToolStripMenuItem1";
            deleteToolStripMenuItem1.ShortcutKeys = Keys.Delete;
            deleteToolStripMenuItem1.Size = new Size(150, 22);
            deleteToolStripMenuItem1.Text = "Delete";
            deleteToolStripMenuItem1.Click += DeleteUserData;
            // 
            // toolsToolStripMenuItem
            // 
            toolsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { templateEditorToolStripMenuItem });
            toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            toolsToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            toolsToolStripMenuItem.Text = "Tools";
            // 
            // templateEditorToolStripMenuItem
            // 
            templateEditorToolStripMenuItem.Name = "templateEditorToolStripMenuItem";
            templateEditorToolStripMenuItem.Size = new Size(160, 22);
            templateEditorToolStripMenuItem.Text = "Template Editor";
            templateEditorToolStripMenuItem.Click += templateEditorToolStripMenuItem_Click;
            // 
            // helpToolStripMenuItem
            // 
            helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { contentMenueItem, aboutToolStripMenuItem });
            helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            helpToolStripMenuItem.Text = "Help";
            // 
            // contentMenueItem
            // 
            contentMenueItem.Image = Properties.Resources.Help;
            contentMenueItem.Name = "contentMenueItem";
            contentMenueItem.Size = new Size(129, 22);
            contentMenueItem.Text = "Contents";
            contentMenueItem.Click += contentMenueItem_Click;
            // 
            // aboutToolStripMenuItem
            // 
            aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            aboutToolStripMenuItem.Size = new Size(129, 22);
            aboutToolStripMenuItem.Text = "About";
            aboutToolStripMenuItem.Click += aboutToolStripMenuItem_Click;
            // 
            // toolStrip1
            // 
            toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip1.Items.AddRange(new ToolStripItem[] { toolStripButton7, NewRecordToolOption, toolStripSeparator2, NewFileToolOption, ProtectFolderToolOption, toolStripSeparator12, toolStripButton3, toolStripButton4, toolStripButton8, toolStripLabel1 });
            toolStrip1.Location = new Point(0, 24);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new Size(1055, 25);
            toolStrip1.TabIndex = 1;
            toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton7
            // 
            toolStripButton7.Image = Properties.Resources.OpenSelectedItemHS;
            toolStripButton7.ImageTransparentColor = Color.Magenta;
            toolStripButton7.Name = "toolStripButton7";
            toolStripButton7.Size = new Size(90, 22);
            toolStripButton7.Text = "Open Record";
            toolStripButton7.Click += OpenClick;
            // 
            // NewRecordToolOption
            // 
            NewRecordToolOption.Image = Properties.Resources.NewDocumentHS;
            NewRecordToolOption.ImageTransparentColor = Color.Magenta;
            NewRecordToolOption.Name = "NewRecordToolOption";
            NewRecordToolOption.Size = new Size(85, 22);
            NewRecordToolOption.Text = "New Record";
            NewRecordToolOption.Click += NewRecordClick;
            // 
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(6, 25);
            // 
            // NewFileToolOption
            // 
            NewFileToolOption.Image = Properties.Resources.ProtectSubdocumentHS;
            NewFileToolOption.ImageTransparentColor = Color.Magenta;
            NewFileToolOption.Name = "NewFileToolOption";
            NewFileToolOption.Size = new Size(81, 22);
            NewFileToolOption.Text = "Protect File";
            NewFileToolOption.Click += NewFile;
            // 
            // ProtectFolderToolOption
            // 
            ProtectFolderToolOption.Image = Properties.Resources.openfolderHS;
            ProtectFolderToolOption.ImageTransparentColor = Color.Magenta;
            ProtectFolderToolOption.Name = "ProtectFolderToolOption";
            ProtectFolderToolOption.Size = new Size(95, 22);
            ProtectFolderToolOption.Text = "Protect Folder";
            ProtectFolderToolOption.Click += ProtectFolder;
            // 
            // toolStripSeparator12
            // 
            toolStripSeparator12.Name = "toolStripSeparator12";
            toolStripSeparator12.Size = new Size(6, 25);
            // 
            // toolStripButton3
            // 
            toolStripButton3.Image = Properties.Resources.CopyHS;
            toolStripButton3.ImageTransparentColor = Color.Magenta;
            toolStripButton3.Name = "toolStripButton3";
            toolStripButton3.Size = new Size(52, 22);
            toolStripButton3.Text = "Copy";
            toolStripButton3.Click += CopyClick;
            // 
            // toolStripButton4
            // 
            toolStripButton4.Image = Properties.Resources.CutHS;
            toolStripButton4.ImageTransparentColor = Color.Magenta;
            toolStripButton4.Name = "toolStripButton4";
            toolStripButton4.Size = new Size(44, 22);
            toolStripButton4.Text = "Cut";
            toolStripButton4.Click += CutClick;
            // 
            // toolStripButton8
            // 
            toolStripButton8.Image = Properties.Resources.PasteHS;
            toolStripButton8.ImageTransparentColor = Color.Magenta;
            toolStripButton8.Name = "toolStripButton8";
            toolStripButton8.Size = new Size(54, 22);
            toolStripButton8.Text = "Paste";
            toolStripButton8.Click += PasteClick;
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.Name = "toolStripLabel1";
            toolStripLabel1.Size = new Size(0, 22);
            // 
            // statusStrip1
            // 
            statusStrip1.Items.AddRange(new ToolStripItem[] { toolStripStatusLabel4, itemCountStatusLabel, dbNameStatusLabel });
            statusStrip1.Location = new Point(0, 566);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.RenderMode = ToolStripRenderMode.ManagerRenderMode;
            statusStrip1.Size = new Size(1055, 22);
            statusStrip1.TabIndex = 2;
            statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel4
            // 
            toolStripStatusLabel4.Name = "toolStripStatusLabel4";
            toolStripStatusLabel4.Size = new Size(65, 17);
            toolStripStatusLabel4.Text = "Item Count:";
            // 
            // itemCountStatusLabel
            // 
            itemCountStatusLabel.BorderSides = ToolStripStatusLabelBorderSides.Right;
            itemCountStatusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            itemCountStatusLabel.ImageScaling = ToolStripItemImageScaling.None;
            itemCountStatusLabel.Name = "itemCountStatusLabel";
            itemCountStatusLabel.Padding = new Padding(10, 0, 0, 0);
            itemCountStatusLabel.Size = new Size(27, 17);
            itemCountStatusLabel.Text = "0";
            itemCountStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // dbNameStatusLabel
            // 
            dbNameStatusLabel.Name = "dbNameStatusLabel";
            dbNameStatusLabel.Size = new Size(0, 17);
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = DockStyle.Fill;
            splitContainer1.FixedPanel = FixedPanel.Panel1;
            splitContainer1.Location = new Point(0, 49);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(folderTree);
            splitContainer1.Panel1.Controls.Add(toolStrip2);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(recordList);
            splitContainer1.Panel2.Controls.Add(toolStrip3);
            splitContainer1.Size = new Size(1055, 517);
            splitContainer1.SplitterDistance = 238;
            splitContainer1.TabIndex = 3;
            // 
            // folderTree
            // 
            folderTree.ContextMenuStrip = folderMenu;
            folderTree.Dock = DockStyle.Fill;
            folderTree.FullRowSelect = true;
            folderTree.HideSelection = false;
            folderTree.ImageIndex = 0;
            folderTree.ImageList = imageList1;
            folderTree.LabelEdit = true;
            folderTree.Location = new Point(0, 25);
            folderTree.Name = "folderTree";
            folderTree.SelectedImageIndex = 1;
            folderTree.Size = new Size(238, 492);
            folderTree.TabIndex = 0;
            folderTree.AfterLabelEdit += RenameFolder;
            folderTree.AfterSelect += LoadUserData;
            // 
            // folderMenu
            // 
            folderMenu.Items.AddRange(new ToolStripItem[] { folderAddFolder, folderRename, toolStripSeparator6, importToolStripMenuItem, toolStripSeparator7, deleteToolStripMenuItem2 });
            folderMenu.Name = "contextMenuStrip1";
            folderMenu.RenderMode = ToolStripRenderMode.System;
            folderMenu.Size = new Size(154, 104);
            // 
            // folderAddFolder
            // 
            folderAddFolder.Image = Properties.Resources.NewFolderHS;
            folderAddFolder.Name = "folderAddFolder";
            folderAddFolder.Size = new Size(153, 22);
            folderAddFolder.Text = "New Folder";
            folderAddFolder.Click += AddFolderClick;
            // 
            // folderRename
            // 
            folderRename.Name = "folderRename";
            folderRename.Size = new Size(153, 22);
            folderRename.Text = "Rename";
            folderRename.Click += RenameNodeClick;
            // 
            // toolStripSeparator6
            // 
            toolStripSeparator6.Name = "toolStripSeparator6";
            toolStripSeparator6.Size = new Size(150, 6);
            // 
            // importToolStripMenuItem
            // 
            importToolStripMenuItem.Name = "importToolStripMenuItem";
            importToolStripMenuItem.Size = new Size(153, 22);
            importToolStripMenuItem.Text = "Protect Folder";
            importToolStripMenuItem.Click += ProtectFolder;
            // 
            // toolStripSeparator7
            // 
            toolStripSeparator7.Name = "toolStripSeparator7";
            toolStripSeparator7.Size = new Size(150, 6);
            // 
            // deleteToolStripMenuItem2
            // 
            deleteToolStripMenuItem2.Image = Properties.Resources.DeleteHS;
            deleteToolStripMenuItem2.Name = "deleteToolStripMenuItem2";
            deleteToolStripMenuItem2.Size = new Size(153, 22);
            deleteToolStripMenuItem2.Text = "Delete";
            deleteToolStripMenuItem2.Click += DeleteFolder;
            // 
            // imageList1
            // 
            imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            imageList1.TransparentColor = Color.Transparent;
            imageList1.Images.SetKeyName(0, "Folder_Closed.png");
            imageList1.Images.SetKeyName(1, "Folder_Open.png");
            // 
            // toolStrip2
            // 
            toolStrip2.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip2.Items.AddRange(new ToolStripItem[] { toolStripLabel3 });
            toolStrip2.Location = new Point(0, 0);
            toolStrip2.Name = "toolStrip2";
            toolStrip2.Size = new Size(238, 25);
            toolStrip2.TabIndex = 2;
            toolStrip2.Text = "toolStrip2";
            // 
            // toolStripLabel3
            // 
            toolStripLabel3.Name = "toolStripLabel3";
            toolStripLabel3.Size = new Size(42, 22);
            toolStripLabel3.Text = "Folders";
            // 
            // recordList
            // 
            recordList.AllowUserToAddRows = false;
            recordList.AllowUserToDeleteRows = false;
            recordList.BackgroundColor = SystemColors.Window;
            recordList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            recordList.Columns.AddRange(new DataGridViewColumn[] { IdColumn, AuthorColumn, DateColumn, TitleColumn });
            recordList.ContextMenuStrip = fileMenu;
            recordList.Dock = DockStyle.Fill;
            recordList.EditMode = DataGridViewEditMode.EditProgrammatically;
            recordList.Location = new Point(0, 25);
            recordList.Name = "recordList";
            recordList.ReadOnly = true;
            recordList.RowHeadersVisible = false;
            recordList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            recordList.Size = new Size(813, 492);
            recordList.TabIndex = 3;
            recordList.DoubleClick += OpenClick;
            // 
            // IdColumn
            // 
            IdColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            IdColumn.HeaderText = "Id";
            IdColumn.Name = "IdColumn";
            IdColumn.ReadOnly = true;
            IdColumn.Width = 41;
            // 
            // AuthorColumn
            // 
            AuthorColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            AuthorColumn.HeaderText = "Author";
            AuthorColumn.Name = "AuthorColumn";
            AuthorColumn.ReadOnly = true;
            AuthorColumn.Width = 63;
            // 
            // DateColumn
            // 
            DateColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            DateColumn.HeaderText = "Date";
            DateColumn.Name = "DateColumn";
            DateColumn.ReadOnly = true;
            DateColumn.Width = 55;
            // 
            // TitleColumn
            // 
            TitleColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            TitleColumn.HeaderText = "Title";
            TitleColumn.Name = "TitleColumn";
            TitleColumn.ReadOnly = true;
            // 
            // fileMenu
            // 
            fileMenu.Items.AddRange(new ToolStripItem[] { fileNewRecord, fileNewFile, fileProtectFolder, toolStripSeparator5, fileOpenRecord, toolStripSeparator8, copyToolStripMenuItem, cutToolStripMenuItem, pasteToolStripMenuItem, deleteToolStripMenuItem, toolStripSeparator9, selectAll });
            fileMenu.Name = "contextMenuStrip2";
            fileMenu.RenderMode = ToolStripRenderMode.System;
            fileMenu.Size = new Size(154, 220);
            // 
            // fileNewRecord
            // 
            fileNewRecord.Image = Properties.Resources.NewDocumentHS;
            fileNewRecord.Name = "fileNewRecord";
            fileNewRecord.Size = new Size(153, 22);
            fileNewRecord.Text = "New Record";
            fileNewRecord.Click += NewRecordClick;
            // 
            // fileNewFile
            // 
            fileNewFile.Image = Properties.Resources.ProtectSubdocumentHS;
            fileNewFile.Name = "fileNewFile";
            fileNewFile.Size = new Size(153, 22);
            fileNewFile.Text = "Protect File";
            fileNewFile.Click += NewFile;
            // 
            // fileProtectFolder
            // 
            fileProtectFolder.Image = Properties.Resources.openfolderHS;
            fileProtectFolder.Name = "fileProtectFolder";
            fileProtectFolder.Size = new Size(153, 22);
            fileProtectFolder.Text = "Protect Folder";
            fileProtectFolder.Click += ProtectFolder;
            // 
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new Size(150, 6);
            // 
            // fileOpenRecord
            // 
            fileOpenRecord.Image = Properties.Resources.OpenSelectedItemHS;
            fileOpenRecord.Name = "fileOpenRecord";
            fileOpenRecord.Size = new Size(153, 22);
            fileOpenRecord.Text = "Open Record";
            fileOpenRecord.Click += OpenClick;
            // 
            // toolStripSeparator8
            // 
            toolStripSeparator8.Name = "toolStripSeparator8";
            toolStripSeparator8.Size = new Size(150, 6);
            // 
            // copyToolStripMenuItem
            // 
            copyToolStripMenuItem.Image = Properties.Resources.CopyHS;
            copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            copyToolStripMenuItem.Size = new Size(153, 22);
            copyToolStripMenuItem.Text = "Copy Record";
            copyToolStripMenuItem.Click += CopyClick;
            // 
            // cutToolStripMenuItem
            // 
            cutToolStripMenuItem.Image = Properties.Resources.CutHS;
            cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            cutToolStripMenuItem.Size = new Size(153, 22);
            cutToolStripMenuItem.Text = "Cut Record";
            cutToolStripMenuItem.Click += CutClick;
            // 
            // pasteToolStripMenuItem
            // 
            pasteToolStripMenuItem.Image = Properties.Resources.PasteHS;
            pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            pasteToolStripMenuItem.Size = new Size(153, 22);
            pasteToolStripMenuItem.Text = "Paste Record";
            pasteToolStripMenuItem.Click += PasteClick;
            // 
            // deleteToolStripMenuItem
            // 
            deleteToolStripMenuItem.Image = Properties.Resources.DeleteHS;
            deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            deleteToolStripMenuItem.Size = new Size(153, 22);
            deleteToolStripMenuItem.Text = "Delete Record";
            deleteToolStripMenuItem.Click += DeleteUserData;
            // 
            // toolStripSeparator9
            // 
            toolStripSeparator9.Name = "toolStripSeparator9";
            toolStripSeparator9.Size = new Size(150, 6);
            // 
            // selectAll
            // 
            selectAll.Name = "selectAll";
            selectAll.Size = new Size(153, 22);
            selectAll.Text = "Select All";
            selectAll.Click += SelectAllClick;
            // 
            // toolStrip3
            // 
            toolStrip3.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip3.Items.AddRange(new ToolStripItem[] { toolStripLabel4, RefreshButton, FindButton, FindTextBox });
            toolStrip3.Location = new Point(0, 0);
            toolStrip3.Name = "toolStrip3";
            toolStrip3.Size = new Size(813, 25);
            toolStrip3.TabIndex = 2;
            toolStrip3.Text = "toolStrip3";
            // 
            // toolStripLabel4
            // 
            toolStripLabel4.Name = "toolStripLabel4";
            toolStripLabel4.Size = new Size(60, 22);
            toolStripLabel4.Text = "Record List";
            // 
            // RefreshButton
            // 
            RefreshButton.Alignment = ToolStripItemAlignment.Right;
            RefreshButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            RefreshButton.Image = Properties.Resources.RefreshDocViewHS;
            RefreshButton.ImageTransparentColor = Color.Magenta;
            RefreshButton.Name = "RefreshButton";
            RefreshButton.Size = new Size(23, 22);
            RefreshButton.Text = "Refresh record list";
            RefreshButton.Click += ClickRefresh;
            // 
            // FindButton
            // 
            FindButton.Alignment = ToolStripItemAlignment.Right;
            FindButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            FindButton.Image = Properties.Resources.FindHS;
            FindButton.ImageTransparentColor = Color.Magenta;
            FindButton.Name = "FindButton";
            FindButton.Size = new Size(23, 22);
            FindButton.Text = "Find record";
            FindButton.Click += FindRecord;
            // 
            // FindTextBox
            // 
            FindTextBox.Alignment = ToolStripItemAlignment.Right;
            FindTextBox.TextBox.MinimumSize = new Size(100, 0); // Mono sizes the hosted box to its text
            FindTextBox.Name = "FindTextBox";
            FindTextBox.Size = new Size(100, 25);
            FindTextBox.ToolTipText = "Find record Id";
            // 
            // helpProvider1
            // 
            helpProvider1.HelpNamespace = "User_Guide.chm";
            // 
            // fileSystemWatcher1
            // 
            fileSystemWatcher1.EnableRaisingEvents = true;
            fileSystemWatcher1.SynchronizingObject = this;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1055, 588);
            Controls.Add(splitContainer1);
            Controls.Add(statusStrip1);
            Controls.Add(toolStrip1);
            Controls.Add(menuStrip1);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MainMenuStrip = menuStrip1;
            Name = "MainForm";
            Text = "Bravevia";
            Load += BraveviaLoad;
            FormClosing += MainFormClosing;
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            statusStrip1.ResumeLayout(false);
            statusStrip1.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel1.PerformLayout();
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            splitContainer1.ResumeLayout(false);
            folderMenu.ResumeLayout(false);
            toolStrip2.ResumeLayout(false);
            toolStrip2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(recordList)).EndInit();
            fileMenu.ResumeLayout(false);
            toolStrip3.ResumeLayout(false);
            toolStrip3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(fileSystemWatcher1)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Windows Form Designer generated variables

        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem NewRecordMenu;
        private ToolStripMenuItem NewFileMenu;
        private ToolStripMenuItem ImportFolderMenu;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem OpenMenu;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem6;
        /// <summary>
        /// Edit menu items 11 to 13 are Copy, Cut and Paste, bound to Ctrl+C, Ctrl+X and Ctrl+V.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem11;
        private ToolStripMenuItem toolStripMenuItem12;
        private ToolStripMenuItem toolStripMenuItem13;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem deleteToolStripMenuItem1;
        private ToolStripMenuItem toolsToolStripMenuItem;
        private ToolStripMenuItem templateEditorToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem contentMenueItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton7;
        private ToolStripButton NewRecordToolOption;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton NewFileToolOption;
        private ToolStripButton ProtectFolderToolOption;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripButton toolStripButton3;
        private ToolStripButton toolStripButton4;
        private ToolStripButton toolStripButton8;
        private ToolStripLabel toolStripLabel1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel4;
        private ToolStripStatusLabel itemCountStatusLabel;
        /// <summary>
        /// Shows the name of the file being protected; cleared when protecting ends.
        /// </summary>
        private ToolStripStatusLabel dbNameStatusLabel;
        private SplitContainer splitContainer1;
        /// <summary>
        /// Each node's Tag holds a folder Guid, with Guid.Empty on the root.
        /// </summary>
        private TreeView folderTree;
        private ContextMenuStrip folderMenu;
        private ToolStripMenuItem folderAddFolder;
        private ToolStripMenuItem folderRename;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem importToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem deleteToolStripMenuItem2;
        private ImageList imageList1;
        private ToolStrip toolStrip2;
        private ToolStripLabel toolStripLabel3;
        /// <summary>
        /// Read-only, full-row grid; each row's Tag holds a record DataId.
        /// </summary>
        private DataGridView recordList;
        private DataGridViewTextBoxColumn IdColumn;
        private DataGridViewTextBoxColumn AuthorColumn;
        private DataGridViewTextBoxColumn DateColumn;
        private DataGridViewTextBoxColumn TitleColumn;
        private ContextMenuStrip fileMenu;
        private ToolStripMenuItem fileNewRecord;
        private ToolStripMenuItem fileNewFile;
        private ToolStripMenuItem fileProtectFolder;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem fileOpenRecord;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem cutToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem selectAll;
        private ToolStrip toolStrip3;
        private ToolStripLabel toolStripLabel4;
        private ToolStripButton RefreshButton;
        private ToolStripButton FindButton;
        /// <summary>
        /// Its text is read and then cleared by FindRecord.
        /// </summary>
        private ToolStripTextBox FindTextBox;
        private HelpProvider helpProvider1;
        private FileSystemWatcher fileSystemWatcher1;
        #endregion
    }
}
