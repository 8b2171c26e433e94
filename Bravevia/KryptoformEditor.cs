/*
 * Windows Forms editor for one stored record. It builds its input fields from a serialized
 * template, loads an existing record's title, content and attached files through a DataAccess
 * object, and writes the title and content back on save. The constructor fixes whether the record
 * is new and builds the DataAccess from the given key, vector and connection string. The Load
 * handler restores window placement and renders the fields; for an existing record it first
 * replaces the template with the stored one. Attachments are written to the store as soon as they
 * are added or deleted, while title and content are written only by SaveClick, which then calls
 * the refresh callback and closes the form.
 */
namespace Bravevia
{
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    using BraveviaControls;
    using Bravevia.Properties;


    public class KryptoformEditor : Form 
    {
        /// <summary>
        /// Attachments opened from the form are written into this folder, under the user's Personal
        /// folder, before they are launched.
        /// </summary>
        private static readonly string BraveViaFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\My BraveVia Documents";
        /// <summary>
        /// Set only in the constructor. It picks insert or update in SaveClick and whether the Load
        /// handler reads stored data.
        /// </summary>
        private readonly bool newRecord = true;
        /// <summary>
        /// Keys the user data, content and file rows in the store. For a new record it is generated
        /// up front, so files attached before the first save are stored under this id.
        /// </summary>
        private readonly Guid dataId;
        private readonly string connectionString;
        private readonly DataAccess dataAccess;
        /// <summary>
        /// Starts as the constructor argument. For an existing record, GetData replaces it with the
        /// stored template, and SaveClick writes back whichever value it holds.
        /// </summary>
        private string template;
        private readonly string userName;
        private readonly Guid folderId;
        /// <summary>
        /// Local cache of the rows read for this record. OpenFile looks up file bytes in its File
        /// table, which GetFiles fills.
        /// </summary>
        private readonly UserDataSet userDataSet = new UserDataSet();
        private readonly string keyName;
        /// <summary>
        /// SaveClick invokes this directly after writing, so it must not be null when the user
        /// saves.
        /// </summary>
        private RefreshRecordList refreshRecordList;
        /// <summary>
        /// Taken from the first key of the deserialized template and shown as the window caption.
        /// </summary>
        private string templateName;
        private string status = string.Empty;

        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStrip toolStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripButton toolStripButton1;
        private ToolStripSeparator toolStripSeparator1;
        private Label label1;
        private TextBox titleTextBox;
        private StatusStrip statusStrip1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton3;
        private ToolStripStatusLabel Sequence;
        private ToolStripStatusLabel Author;
        private ToolStripStatusLabel CreatedDate;
        private ToolStripMenuItem HelpMenu;
        private ToolStripMenuItem Content;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private HelpProvider helpProvider1;
        private BraveviaInput contentTextBox;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButton5;
        private ToolStripButton toolStripButton4;


        /// <summary>
        /// This constructor is used to create a new record or edit an existing record
        /// </summary>
        /// <param name="id">The Guid to associate with the template. If the record is new the Guid will be Guid.Empty</param>
        ///<param name="keyName">The name of the key used to encrypt the template</param>
        /// <param name="vector">The vector used to encrypt the template</param>
        /// <param name="key">The key used to encrypt the template</param>
        /// <param name="connectionString">The connectionString used by the DataAccess object</param>
        ///<param name="template">The template to use as the parent form</param>
        ///<param name="userName">The name of the user to associate with the new record</param>
        ///<param name="folderId">The Guid of the folder to associate with the new record</param>
        ///<param name="refreshRecordList">A callback delegate to call after the record has been saved</param>
        public KryptoformEditor(Guid id, string keyName, byte[] vector, byte[] key, string connectionString, string template, string userName, Guid folderId, RefreshRecordList refreshRecordList)
        {
            // Runs first so that the controls exist before any later step touches them.
            InitializeComponent();
            this.refreshRecordList = refreshRecordList;
            
            // An empty id means a new record. A new Guid is made so the record can be stored under
            // it on the first save.
            if (id == Guid.Empty)
            {
                this.dataId = Guid.NewGuid();
                this.newRecord = true;
            }
            else
            {
                this.dataId = id;
                this.newRecord = false;
            }
            
            this.connectionString = connectionString;
            // Every read and write in this form goes through this one DataAccess instance.
            this.dataAccess = new DataAccess(key, vector, connectionString);
            this.template = template;
            this.userName = userName;
            this.folderId = folderId;
            this.keyName = keyName;
        }


        /// <summary>
        /// Exposes the connection string passed to the constructor. This form only passes it on to
        /// DataAccess.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return this.connectionString; 
            }
        }


        /// <summary>
        /// The form load event handler
        /// </summary>
        private void UserRecord_Load(object sender, EventArgs e)
        {
            // The stored bounds are applied only for a Normal state. Any other state, such as
            // Maximized, is applied as is and the stored bounds are skipped.
            switch (Settings.Default.EditorFormWindowState)
            {
                case FormWindowState.Normal:
                    StartPosition = Settings.Default.EditorFormStartPosition;
                    Location = Settings.Default.EditorFormLocation;
                    ClientSize = Settings.Default.EditorFormClientSize;
                    break;
                default:
                    this.WindowState = Settings.Default.EditorFormWindowState;
                    break;
            }

            // Order matters. GetData must run before RenderScreen because it replaces the
            // template. GetContent and GetFiles run after rendering so that the fields, including
            // any attachment field, already exist. A new record has no stored content or files to
            // load.
            if (!newRecord)
            {
                this.template = GetData();
                RenderScreen(this.template);
                GetContent();
                GetFiles();
            }
            else
            {
                RenderScreen(this.template);
            }
        }


        /// <summary>
        /// Render the parent form from the template
        /// </summary>
        /// <param name="template">Serialized template</param>
        private void RenderScreen(string template)
        {
            // Panels is set back to 1 before the template's fields are added.
            contentTextBox.Panels = 1;
            // The first entry's key is the template name. The template must yield at least one
            // entry, or GetKey(0) throws.
            NameValueCollection packet = Converters.DeserializeObject(template);
            this.templateName = packet.GetKey(0);
            Text = this.templateName;

            // Starts at 1 because entry 0 holds the name. Each later key becomes a field label,
            // and its value has the form "Type" or "Type:argument".
            for (int i = 1; i < packet.Count; i++)
            {
                string key = packet.GetKey(i);
                // Split breaks the value at every colon, so only the text between the first and
                // second colon reaches the List and Workflow calls. For example,
                // "Workflow:abc:def" passes "abc".
                string[] value = packet.Get(i).Split(':');

                // A List or Workflow value with no colon has no value[1], so indexing it throws.
                switch(value[0])
                {    
                    case "Fill Box":
                        contentTextBox.AddFillBoxControl(key);
                        break;
                    
                    case "Box":
                        contentTextBox.AddBoxControl(key);
                        break;
                    
                    case "Comment":
                        contentTextBox.AddCommentControl(key);
                        break;
                    
                    case "Line":
                        contentTextBox.AddLineControl(key);
                        break;

                    case "Attachment":
                        contentTextBox.AddAttachmentControl(key);
                        break;
                                    
                    case "Number":
                        contentTextBox.AddNumberControl(key);
                        break;

                    case "List":
                        contentTextBox.AddListControl(key, value[1]);
                        break;

                    case "Workflow":
                        contentTextBox.AddWorkflowControl(key, value[1]);
                        break;

                    case "Date":
                        contentTextBox.AddDateControl(key);
                        break;

                    // Unknown types add no field. The loop just moves to the next entry.
                    default:
                        continue;                        
                }                               
            }
        }


        /// <summary>
        ///  Retrieve the parent form data
        /// </summary>
        private string GetData()
        {
            string template = string.Empty;

            if (this.userDataSet != null)
            {
                // Merges this record's rows into the cache. FindByDataId then needs a row for
                // dataId, because the Title read that follows would throw on a null row.
                this.userDataSet.UserData.Merge(this.dataAccess.GetUserData(this.dataId));
                UserDataSet.UserDataRow userDataRow = this.userDataSet.UserData.FindByDataId(this.dataId);
                titleTextBox.Text = userDataRow.Title;
                template = userDataRow.Template;
                Author.Text = userDataRow.Author;
                // The sequence is padded to four digits, so 7 shows as "0007". Values with more
                // digits, such as 12345, show in full.
                Sequence.Text = userDataRow.Sequence.ToString("0000", CultureInfo.CurrentCulture);

                if (CreatedDate != null)
                {
                    CreatedDate.Text = userDataRow.CreatedDate.ToString();
                }
            }

            return template;
        }


        /// <summary>
        /// Retrieve the content data
        /// </summary>
        private void GetContent()
        {
            this.userDataSet.Content.Merge(this.dataAccess.GetContent(this.dataId));

            // Each row overwrites the content text, so the last row read is the one shown, trimmed
            // of leading and trailing white space.
            foreach (UserDataSet.ContentRow contentRow in this.userDataSet.Content.Rows)
            {
                contentTextBox.Text = contentRow.ContentData.Trim(); 
            }
        }


        /// <summary>
        /// Handle the form close menu/toolbar button click
        /// </summary>
        private void CloseClick(object sender, EventArgs e)
        {
            Close();
        }


        /// <summary>
        /// Handle the form save menu/toolbar button click
        /// </summary>
        private void SaveClick(object sender, EventArgs e)
        {
            // The status is read from the input control at save time and stored with the record.
            this.status = contentTextBox.Status;

            // Insert and update take the same arguments. The user name and DateTime.Now are each
            // passed twice, and 0 is passed in the same position in both calls.
            if (this.newRecord)
            {
                this.dataAccess.InsertUserData(
                    this.dataId,
                    this.template,
                    this.folderId,
                    titleTextBox.Text,
                    this.userName,
                    DateTime.Now,
                    this.userName,
                    DateTime.Now,
                    0,
                    this.keyName,
                    this.templateName,
                    this.status);

                // The content row is written after the user data row, under the same dataId.
                this.dataAccess.InsertContent(this.dataId, contentTextBox.Text);
            }
            else
            {
                this.dataAccess.UpdateUserData(
                    this.dataId,
                    this.template,
                    this.folderId,
                    titleTextBox.Text,
                    this.userName,
                    DateTime.Now,
                    this.userName,
                    DateTime.Now,
                    0,
                    this.keyName,
                    this.templateName,
                    this.status);

                this.dataAccess.UpdateContent(this.dataId, contentTextBox.Text);
            }

            // Runs only after both writes return. Close then raises FormClosing, which saves the
            // window settings.
            this.refreshRecordList();
            Close();
        }


        /// <summary>
        /// Raises the Event when the user selects the Add File button.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e"></param>
        private void AttachFileClick(object sender, EventArgs e)
        {
            using (OpenFileDialog fileDialog = new OpenFileDialog())
            {
                fileDialog.Title = "Select files to protect with BraveVia.";     

                // Any result other than Cancel goes on. Only one file name is read, and only its
                // name, not its folder, is stored with the bytes.
                if (fileDialog.ShowDialog() != DialogResult.Cancel)
                {
                    string filePath = fileDialog.FileName;
                    byte[] fileBytes = Converters.ReadFile(filePath);
                    FileInfo fileInfo = new FileInfo(filePath);

                    // The file is stored at once, apart from SaveClick, and the list is rebuilt
                    // from the store so the new entry appears.
                    this.dataAccess.InsertFile(this.dataId, fileInfo.Name, fileBytes);
                    this.GetFiles();
                }
            }
        }


        /// <summary>
        /// Retrieves the files associated with this docuement.
        /// </summary>
        private void GetFiles()
        {
            // Existing entries and rows are cleared first because GetFiles is called again after
            // each insert and delete, and would otherwise list files twice or list deleted ones.
            contentTextBox.RemoveAttachments("Attachment");
            this.userDataSet.File.Clear();
            this.userDataSet.File.Merge(this.dataAccess.GetFiles(this.dataId));

            // These cached rows are what OpenFile searches by FileId, so a file is only openable
            // after GetFiles has loaded it.
            foreach (UserDataSet.FileRow fileRow in this.userDataSet.File.Rows)
            {
                contentTextBox.AddAttachment("Attachment", fileRow.FileName, fileRow.FileId);
            }
        }


        /// <summary>
        /// Raises the Event when the user selects the Remove File button.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e"></param>
        private void RemoveFile(object sender, EventArgs e)
        {
            {
                foreach (ListViewItem item in contentTextBox.SelectedAttachments("Attachment"))
                {                  
                    // Each list item's Tag carries the file id. It is parsed back into a Guid to
                    // delete that one stored file.
                    Guid fileId = new Guid(item.Tag.ToString());
                    this.dataAccess.DeleteFile(fileId);            
                }
                // The list is rebuilt from the store, so the remaining files stay listed.
                this.GetFiles();
            }
        }

        
        /// <summary>
        /// Writes the whole array by passing its full length as the count.
        /// </summary>
        private static void WriteFile(string filePath, Byte[] fileData)
        {
            Converters.WriteBinaryFile(filePath, fileData, fileData.Length);
        }


        /// <summary>
        /// Raises the Event when the user selects the Open File button.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e"></param>
        private void OpenFile(object sender, EventArgs e)
        {
            // Each selected item is handled in turn, so selecting two files writes and launches
            // both.
            foreach (ListViewItem item in contentTextBox.SelectedAttachments("Attachment"))
            {
                Guid fileId = new Guid(item.Tag.ToString());

                UserDataSet.FileRow fileRow = this.userDataSet.File.FindByFileId(fileId);

                if (fileRow != null)
                {
                    // FileData is held as Base64 text and decoded to bytes before it is written to
                    // disk. Items whose id is not in the cache are skipped.
                    byte[] fileData = Convert.FromBase64String(fileRow.FileData);
                    WriteFile(BraveViaFolder + "\\" + fileRow.FileName, fileData);
                    OpenFile(BraveViaFolder + "\\" + fileRow.FileName);
                }
            }
        }


        /// <summary>
        /// Opens a file with the associated program or allows the user to select an assoicated program.
        /// </summary>
        /// <param name="path"></param>
        private static void OpenFile(string path)
        {
            try
            {                
                // With a document path, the shell opens the file with the program linked to its
                // extension.
                Process.Start(path);
            }
            catch (Win32Exception)
            {
                // On a Win32Exception, the shell's Open With dialog is shown instead, so the user
                // can pick a program.
                Process.Start("rundll32.exe", "shell32.dll,OpenAs_RunDLL " + path);
            }
            catch (InvalidOperationException ioe)
            {
                // The message text includes the exception message and shows on the default
                // desktop.
                MessageBox.Show(
                    "Failed to open the selected file." + Environment.NewLine + ioe.Message,
                    "Open Attachment",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.DefaultDesktopOnly);
            }     
        }


        /// <summary>
        /// Saves the size and location or state of the window so that
        /// the next time the form opens it will look the same.
        /// </summary>
        private void UserRecord_Closing(object sender, FormClosingEventArgs e)
        {
            // Bounds and start position are stored only in the Normal state. Otherwise only the
            // state is stored, and the last stored normal bounds stay in the settings.
            switch (this.WindowState)
            {
                case FormWindowState.Normal:
                    Settings.Default.EditorFormClientSize = ClientSize;
                    Settings.Default.EditorFormLocation = Location;
                    Settings.Default.EditorFormStartPosition = StartPosition;
                    Settings.Default.EditorFormWindowState = this.WindowState;
                    break;
                default:
                    Settings.Default.EditorFormWindowState = this.WindowState;
                    break;
            }

            // Writes the changed settings so the next editor window can read them in its Load
            // handler.
            Settings.Default.Save();
        }


        /// <summary>
        /// Raises the user's help object to display the help page linked from 
        /// this message.
        /// </summary>
        private void Content_Click(object sender, EventArgs e)
        {
            // Opens the help file named by HelpNamespace from the application's startup folder at
            // its table of contents.
            this.helpProvider1.SetHelpNavigator(this, HelpNavigator.TableOfContents);
            Help.ShowHelp(this, Application.StartupPath + "\\" + this.helpProvider1.HelpNamespace);
        }


        /// <summary>
        /// Shows the KryptooFile3 AboutBox
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (AboutBox1 aboutBox = new AboutBox1())
            {
                aboutBox.ShowDialog();
            }
        }


        /// <summary>
        /// Releases the components container when disposing, then lets the base Form clean up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds the menus, toolbar, title box, status labels and input control. Both Save entries
        /// call SaveClick, Add File, Open File and Delete File call their handlers, and Load and
        /// FormClosing are wired to the settings handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(KryptoformEditor));
            this.menuStrip1 = new MenuStrip();
            this.fileToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.closeToolStripMenuItem = new ToolStripMenuItem();
            this.HelpMenu = new ToolStripMenuItem();
            this.Content = new ToolStripMenuItem();
            this.aboutToolStripMenuItem = new ToolStripMenuItem();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButton2 = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripButton3 = new ToolStripButton();
            this.toolStripButton5 = new ToolStripButton();
            this.toolStripButton4 = new ToolStripButton();
            this.label1 = new Label();
            this.titleTextBox = new TextBox();
            this.statusStrip1 = new StatusStrip();
            this.Sequence = new ToolStripStatusLabel();
            this.Author = new ToolStripStatusLabel();
            this.CreatedDate = new ToolStripStatusLabel();
            this.toolStripButton1 = new ToolStripButton();
            this.helpProvider1 = new HelpProvider();
            this.contentTextBox = new BraveviaInput();
            this.menuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();

            // menuStrip1
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.fileToolStripMenuItem, this.HelpMenu });
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(841, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";

            // fileToolStripMenuItem
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { this.toolStripMenuItem1, this.toolStripSeparator1, this.closeToolStripMenuItem });
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";

            // toolStripMenuItem1
            this.toolStripMenuItem1.Image = Resources.saveHS;
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(159, 22);
            this.toolStripMenuItem1.Text = "Save and Close";
            this.toolStripMenuItem1.Click += new EventHandler(this.SaveClick);

            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(156, 6);

            // closeToolStripMenuItem
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new Size(159, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new EventHandler(this.CloseClick);

            // HelpMenu
            this.HelpMenu.DropDownItems.AddRange(new ToolStripItem[] { this.Content, this.aboutToolStripMenuItem });
            this.HelpMenu.Name = "HelpMenu";
            this.HelpMenu.Size = new Size(40, 20);
            this.HelpMenu.Text = "Help";

            // Content
            this.Content.Image = Resources.Help;
            this.Content.Name = "Content";
            this.Content.Size = new Size(129, 22);
            this.Content.Text = "Contents";
            this.Content.Click += new EventHandler(this.Content_Click);

            // aboutToolStripMenuItem
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new Size(129, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new EventHandler(this.aboutToolStripMenuItem_Click);

            // toolStrip1
            this.toolStrip1.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.toolStripButton2, this.toolStripSeparator2, this.toolStripButton3, this.toolStripButton5, this.toolStripButton4 });
            this.toolStrip1.Location = new Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new Size(841, 25);
            this.toolStrip1.TabIndex = 1;

            // toolStripButton2
            this.toolStripButton2.Image = Resources.saveHS;
            this.toolStripButton2.ImageTransparentColor = Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new Size(51, 22);
            this.toolStripButton2.Text = "Save";
            this.toolStripButton2.ToolTipText = "Save and Close";
            this.toolStripButton2.Click += new EventHandler(this.SaveClick);

            // toolStripSeparator2
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);

            // toolStripButton3
            this.toolStripButton3.Image = Resources.AttachmentHS;
            this.toolStripButton3.ImageTransparentColor = Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new Size(65, 22);
            this.toolStripButton3.Text = "Add File";
            this.toolStripButton3.Click += new EventHandler(this.AttachFileClick);

            // toolStripButton5
            this.toolStripButton5.Image = Resources.OpenSelectedItemHS;
            this.toolStripButton5.ImageTransparentColor = Color.Magenta;
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new Size(72, 22);
            this.toolStripButton5.Text = "Open File";
            this.toolStripButton5.Click += new EventHandler(this.OpenFile);

            // toolStripButton4
            this.toolStripButton4.Image = Resources.DeleteHS;
            this.toolStripButton4.ImageTransparentColor = Color.Magenta;
            this.toolStripButton4.Name = "toolStripButton4";
            this.toolStripButton4.Size = new Size(77, 22);
            this.toolStripButton4.Text = "Delete File";
            this.toolStripButton4.Click += new EventHandler(this.RemoveFile);

            // label1
            this.label1.AutoSize = true;
            this.label1.Location = new Point(21, 64);
            this.label1.Name = "label1";
            this.label1.Size = new Size(27, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Title";

            // titleTextBox
            this.titleTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.titleTextBox.Location = new Point(21, 80);
            this.titleTextBox.MaxLength = 500;
            this.titleTextBox.Name = "titleTextBox";
            this.titleTextBox.Size = new Size(799, 20);
            this.titleTextBox.TabIndex = 3;

            // statusStrip1
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.Sequence, this.Author, this.CreatedDate });
            this.statusStrip1.Location = new Point(0, 529);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RenderMode = ToolStripRenderMode.ManagerRenderMode;
            this.statusStrip1.Size = new Size(841, 22);
            this.statusStrip1.TabIndex = 6;
            this.statusStrip1.Text = "statusStrip1";

            // Sequence
            this.Sequence.Name = "Sequence";
            this.Sequence.Size = new Size(54, 17);
            this.Sequence.Text = "Sequence";

            // Author
            this.Author.Name = "Author";
            this.Author.Size = new Size(40, 17);
            this.Author.Text = "Author";

            // CreatedDate
            this.CreatedDate.Name = "CreatedDate";
            this.CreatedDate.Size = new Size(72, 17);
            this.CreatedDate.Text = "Created Date";

            // toolStripButton1
            this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.ImageTransparentColor = Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new Size(23, 22);
            this.toolStripButton1.Text = "toolStripButton1";

            // helpProvider1
            this.helpProvider1.HelpNamespace = "User_Guide.chm";

            // contentTextBox
            this.contentTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.contentTextBox.Location = new Point(16, 118);
            this.contentTextBox.Margin = new Padding(0);
            this.contentTextBox.Name = "contentTextBox";
            this.contentTextBox.Panels = 1;
            this.contentTextBox.Size = new Size(813, 395);
            this.contentTextBox.TabIndex = 7;

            // KryptoformEditor
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(841, 551);
            this.Controls.Add(this.contentTextBox);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.titleTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "KryptoformEditor";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Bravevia Editor";
            this.Load += new EventHandler(this.UserRecord_Load);
            this.FormClosing += new FormClosingEventHandler(this.UserRecord_Closing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
