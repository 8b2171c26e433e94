using System;
using System.Data;

namespace Bravevia
{
    /// <summary>
    /// Typed DataSet of the Bravevia database: one typed table per database table, each holding
    /// typed rows, so the adapters' tables merge into it and rows cast to their row classes.
    /// </summary>
    public class UserDataSet : DataSet
    {
        public UserDataSet()
        {
            DataSetName = "UserDataSet";
            Tables.Add(new UserDataDataTable());
            Tables.Add(new ContentDataTable());
            Tables.Add(new FileDataTable());
            Tables.Add(new FolderDataTable());
            Tables.Add(new TemplateDataTable());
        }

        public UserDataDataTable UserData { get { return (UserDataDataTable)Tables["UserData"]; } }

        public ContentDataTable Content { get { return (ContentDataTable)Tables["Content"]; } }

        public FileDataTable File { get { return (FileDataTable)Tables["File"]; } }

        public FolderDataTable Folder { get { return (FolderDataTable)Tables["Folder"]; } }

        public TemplateDataTable Template { get { return (TemplateDataTable)Tables["Template"]; } }

        /// <summary>
        /// Base of the typed tables: declares the columns, the key and the row class.
        /// </summary>
        public abstract class TypedTable<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            protected TypedTable(string tableName, string key, params object[] columns)
            {
                TableName = tableName;
                for (int i = 0; i < columns.Length; i += 2)
                {
                    Columns.Add((string)columns[i], (Type)columns[i + 1]);
                }
                PrimaryKey = new DataColumn[] { Columns[key] };
            }

            protected override Type GetRowType()
            {
                return typeof(TRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return (DataRow)Activator.CreateInstance(typeof(TRow), builder);
            }
        }

        public class UserDataDataTable : TypedTable<UserDataRow>
        {
            public UserDataDataTable()
                : base("UserData", "DataId",
                    "DataId", typeof(Guid), "Template", typeof(string), "FolderId", typeof(Guid),
                    "Title", typeof(string), "Author", typeof(string), "CreatedDate", typeof(DateTime),
                    "ModifiedBy", typeof(string), "ModifiedDate", typeof(DateTime), "Archive", typeof(int),
                    "KeyCode", typeof(string), "TemplateName", typeof(string), "Status", typeof(string),
                    "Sequence", typeof(int))
            {
            }

            protected override DataTable CreateInstance()
            {
                return new UserDataDataTable();
            }

            public UserDataRow FindByDataId(Guid dataId)
            {
                return (UserDataRow)Rows.Find(dataId);
            }
        }

        public class UserDataRow : DataRow
        {
            public UserDataRow(DataRowBuilder builder) : base(builder) { }

            public Guid DataId { get { return (Guid)this["DataId"]; } set { this["DataId"] = value; } }
            public string Template { get { return (string)this["Template"]; } set { this["Template"] = value; } }
            public Guid FolderId { get { return (Guid)this["FolderId"]; } set { this["FolderId"] = value; } }
            public string Title { get { return (string)this["Title"]; } set { this["Title"] = value; } }
            public string Author { get { return (string)this["Author"]; } set { this["Author"] = value; } }
            public DateTime CreatedDate { get { return (DateTime)this["CreatedDate"]; } set { this["CreatedDate"] = value; } }
            public string ModifiedBy { get { return (string)this["ModifiedBy"]; } set { this["ModifiedBy"] = value; } }
            public DateTime ModifiedDate { get { return (DateTime)this["ModifiedDate"]; } set { this["ModifiedDate"] = value; } }
            public int Archive { get { return (int)this["Archive"]; } set { this["Archive"] = value; } }
            public string KeyCode { get { return (string)this["KeyCode"]; } set { this["KeyCode"] = value; } }
            public string TemplateName { get { return (string)this["TemplateName"]; } set { this["TemplateName"] = value; } }
            public string Status { get { return (string)this["Status"]; } set { this["Status"] = value; } }
            public int Sequence { get { return (int)this["Sequence"]; } set { this["Sequence"] = value; } }
        }

        public class ContentDataTable : TypedTable<ContentRow>
        {
            public ContentDataTable() : base("Content", "DataId", "DataId", typeof(Guid), "ContentData", typeof(string)) { }

            protected override DataTable CreateInstance()
            {
                return new ContentDataTable();
            }
        }

        public class ContentRow : DataRow
        {
            public ContentRow(DataRowBuilder builder) : base(builder) { }

            public Guid DataId { get { return (Guid)this["DataId"]; } set { this["DataId"] = value; } }
            public string ContentData { get { return (string)this["ContentData"]; } set { this["ContentData"] = value; } }
        }

        public class FileDataTable : TypedTable<FileRow>
        {
            public FileDataTable()
                : base("File", "FileId",
                    "FileId", typeof(Guid), "DataId", typeof(Guid), "FileName", typeof(string), "FileData", typeof(string))
            {
            }

            protected override DataTable CreateInstance()
            {
                return new FileDataTable();
            }

            public FileRow FindByFileId(Guid fileId)
            {
                return (FileRow)Rows.Find(fileId);
            }
        }

        public class FileRow : DataRow
        {
            public FileRow(DataRowBuilder builder) : base(builder) { }

            public Guid FileId { get { return (Guid)this["FileId"]; } set { this["FileId"] = value; } }
            public Guid DataId { get { return (Guid)this["DataId"]; } set { this["DataId"] = value; } }
            public string FileName { get { return (string)this["FileName"]; } set { this["FileName"] = value; } }
            public string FileData { get { return (string)this["FileData"]; } set { this["FileData"] = value; } }
        }

        public class FolderDataTable : TypedTable<FolderRow>
        {
            public FolderDataTable()
                : base("Folder", "FolderId",
                    "FolderId", typeof(Guid), "WorkspaceId", typeof(Guid), "FolderName", typeof(string),
                    "ParentId", typeof(Guid), "KeyCode", typeof(string))
            {
            }

            protected override DataTable CreateInstance()
            {
                return new FolderDataTable();
            }
        }

        public class FolderRow : DataRow
        {
            public FolderRow(DataRowBuilder builder) : base(builder) { }

            public Guid FolderId { get { return (Guid)this["FolderId"]; } set { this["FolderId"] = value; } }
            public Guid WorkspaceId { get { return (Guid)this["WorkspaceId"]; } set { this["WorkspaceId"] = value; } }
            public string FolderName { get { return (string)this["FolderName"]; } set { this["FolderName"] = value; } }
            public Guid ParentId { get { return (Guid)this["ParentId"]; } set { this["ParentId"] = value; } }
            public string KeyCode { get { return (string)this["KeyCode"]; } set { this["KeyCode"] = value; } }
        }

        public class TemplateDataTable : TypedTable<TemplateRow>
        {
            public TemplateDataTable()
                : base("Template", "Id", "Id", typeof(Guid), "Name", typeof(string), "Definition", typeof(string))
            {
            }

            protected override DataTable CreateInstance()
            {
                return new TemplateDataTable();
            }
        }

        public class TemplateRow : DataRow
        {
            public TemplateRow(DataRowBuilder builder) : base(builder) { }

            public Guid Id { get { return (Guid)this["Id"]; } set { this["Id"] = value; } }
            public string Name { get { return (string)this["Name"]; } set { this["Name"] = value; } }
            public string Definition { get { return (string)this["Definition"]; } set { this["Definition"] = value; } }
        }
    }
}
