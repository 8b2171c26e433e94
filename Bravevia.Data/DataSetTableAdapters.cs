using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;

namespace Bravevia.DataSetTableAdapters
{
    /// <summary>
    /// Shared part of the table adapters: a new, unopened connection that callers may replace or
    /// give a connection string, and the commands run on it with every value as a parameter.
    /// </summary>
    public abstract class TableAdapterBase : Component
    {
        private SqlConnection connection = new SqlConnection();

        public SqlConnection Connection
        {
            get { return connection; }
            set { connection = value; }
        }

        protected SqlCommand Command(string sql, params object[] namesAndValues)
        {
            SqlCommand command = new SqlCommand(sql, connection);
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                command.Parameters.AddWithValue((string)namesAndValues[i], namesAndValues[i + 1] ?? DBNull.Value);
            }
            return command;
        }

        protected T Fill<T>(T table, string sql, params object[] namesAndValues) where T : DataTable
        {
            using (SqlCommand command = Command(sql, namesAndValues))
            using (SqlDataAdapter adapter = new SqlDataAdapter(command))
            {
                adapter.Fill(table);
            }
            return table;
        }

        protected int Execute(string sql, params object[] namesAndValues)
        {
            using (SqlCommand command = Command(sql, namesAndValues))
            {
                bool close = connection.State == ConnectionState.Closed;
                if (close) connection.Open();
                try
                {
                    return command.ExecuteNonQuery();
                }
                finally
                {
                    if (close) connection.Close();
                }
            }
        }
    }

    public class ContentTableAdapter : TableAdapterBase
    {
        public UserDataSet.ContentDataTable GetData(Guid dataId)
        {
            return Fill(new UserDataSet.ContentDataTable(),
                "SELECT DataId, ContentData FROM [Content] WHERE DataId = @DataId", "@DataId", dataId);
        }

        public int Insert(Guid dataId, string data)
        {
            return Execute("INSERT INTO [Content] (DataId, ContentData) VALUES (@DataId, @ContentData)",
                "@DataId", dataId, "@ContentData", data);
        }

        public int Update(string data, Guid dataId)
        {
            return Execute("UPDATE [Content] SET ContentData = @ContentData WHERE DataId = @DataId",
                "@ContentData", data, "@DataId", dataId);
        }
    }

    public class FileTableAdapter : TableAdapterBase
    {
        public UserDataSet.FileDataTable GetData(Guid dataId)
        {
            return Fill(new UserDataSet.FileDataTable(),
                "SELECT FileId, DataId, FileName, FileData FROM [File] WHERE DataId = @DataId ORDER BY FileName",
                "@DataId", dataId);
        }

        public int Insert(Guid fileId, Guid dataId, string fileName, string data)
        {
            return Execute("INSERT INTO [File] (FileId, DataId, FileName, FileData) VALUES (@FileId, @DataId, @FileName, @FileData)",
                "@FileId", fileId, "@DataId", dataId, "@FileName", fileName, "@FileData", data);
        }

        public int Update(Guid dataId, string fileName, string data, Guid fileId)
        {
            return Execute("UPDATE [File] SET DataId = @DataId, FileName = @FileName, FileData = @FileData WHERE FileId = @FileId",
                "@DataId", dataId, "@FileName", fileName, "@FileData", data, "@FileId", fileId);
        }

        public int Delete(Guid fileId)
        {
            return Execute("DELETE FROM [File] WHERE FileId = @FileId", "@FileId", fileId);
        }
    }

    public class FolderTableAdapter : TableAdapterBase
    {
        public UserDataSet.FolderDataTable GetData(Guid workspaceId, string keyCode)
        {
            return Fill(new UserDataSet.FolderDataTable(),
                "SELECT FolderId, WorkspaceId, FolderName, ParentId, KeyCode FROM [Folder]"
                + " WHERE WorkspaceId = @WorkspaceId AND KeyCode = @KeyCode ORDER BY FolderName",
                "@WorkspaceId", workspaceId, "@KeyCode", keyCode);
        }

        public int Insert(Guid pathId, Guid workspaceId, string folder, Guid parentId, string keyCode)
        {
            return Execute("INSERT INTO [Folder] (FolderId, WorkspaceId, FolderName, ParentId, KeyCode)"
                + " VALUES (@FolderId, @WorkspaceId, @FolderName, @ParentId, @KeyCode)",
                "@FolderId", pathId, "@WorkspaceId", workspaceId, "@FolderName", folder, "@ParentId", parentId, "@KeyCode", keyCode);
        }

        public int Update(Guid workspaceId, string folder, Guid parentId, string keyCode, Guid folderId)
        {
            return Execute("UPDATE [Folder] SET WorkspaceId = @WorkspaceId, FolderName = @FolderName, ParentId = @ParentId,"
                + " KeyCode = @KeyCode WHERE FolderId = @FolderId",
                "@WorkspaceId", workspaceId, "@FolderName", folder, "@ParentId", parentId, "@KeyCode", keyCode, "@FolderId", folderId);
        }

        public int Delete(Guid folderId)
        {
            return Execute("DELETE FROM [Folder] WHERE FolderId = @FolderId", "@FolderId", folderId);
        }
    }

    public class TemplateTableAdapter : TableAdapterBase
    {
        public UserDataSet.TemplateDataTable GetData()
        {
            return Fill(new UserDataSet.TemplateDataTable(), "SELECT Id, Name, Definition FROM [Template] ORDER BY Name");
        }

        public int Insert(Guid id, string name, string definition)
        {
            return Execute("INSERT INTO [Template] (Id, Name, Definition) VALUES (@Id, @Name, @Definition)",
                "@Id", id, "@Name", name, "@Definition", definition);
        }

        public int Update(string name, string definition, Guid originalId, string originalName)
        {
            return Execute("UPDATE [Template] SET Name = @Name, Definition = @Definition WHERE Id = @Original_Id AND Name = @Original_Name",
                "@Name", name, "@Definition", definition, "@Original_Id", originalId, "@Original_Name", originalName);
        }

        public int Delete(Guid originalId, string originalName)
        {
            return Execute("DELETE FROM [Template] WHERE Id = @Original_Id AND Name = @Original_Name",
                "@Original_Id", originalId, "@Original_Name", originalName);
        }
    }

    public class UserDataTableAdapter : TableAdapterBase
    {
        private const string Select = "SELECT DataId, Template, FolderId, Title, Author, CreatedDate, ModifiedBy, ModifiedDate,"
            + " Archive, KeyCode, TemplateName, Status, Sequence FROM [UserData]";

        public UserDataSet.UserDataDataTable GetData(Guid folderId, int archive, string keyCode)
        {
            return Fill(new UserDataSet.UserDataDataTable(),
                Select + " WHERE FolderId = @FolderId AND Archive = @Archive AND KeyCode = @KeyCode ORDER BY Sequence",
                "@FolderId", folderId, "@Archive", archive, "@KeyCode", keyCode);
        }

        public UserDataSet.UserDataDataTable GetDataBySequence(int sequence, int archive, string keyCode)
        {
            return Fill(new UserDataSet.UserDataDataTable(),
                Select + " WHERE Sequence = @Sequence AND Archive = @Archive AND KeyCode = @KeyCode",
                "@Sequence", sequence, "@Archive", archive, "@KeyCode", keyCode);
        }

        public UserDataSet.UserDataDataTable GetDataById(Guid dataId)
        {
            return Fill(new UserDataSet.UserDataDataTable(), Select + " WHERE DataId = @DataId", "@DataId", dataId);
        }

        public int Insert(Guid dataId, string template, Guid folderId, string title, string author, DateTime createdDate,
            string modifiedBy, DateTime modifiedDate, int archive, string keyCode, string templateName, string status)
        {
            // The sequence number is one above the highest in the table.
            return Execute("INSERT INTO [UserData] (DataId, Template, FolderId, Title, Author, CreatedDate, ModifiedBy,"
                + " ModifiedDate, Archive, KeyCode, TemplateName, Status, Sequence) VALUES (@DataId, @Template, @FolderId,"
                + " @Title, @Author, @CreatedDate, @ModifiedBy, @ModifiedDate, @Archive, @KeyCode, @TemplateName, @Status,"
                + " (SELECT COALESCE(MAX(Sequence), 0) + 1 FROM [UserData]))",
                "@DataId", dataId, "@Template", template, "@FolderId", folderId, "@Title", title, "@Author", author,
                "@CreatedDate", createdDate, "@ModifiedBy", modifiedBy, "@ModifiedDate", modifiedDate, "@Archive", archive,
                "@KeyCode", keyCode, "@TemplateName", templateName, "@Status", status);
        }

        public int Update(string template, Guid folderId, string title, string author, DateTime createdDate, string modifiedBy,
            DateTime modifiedDate, int archive, string keyCode, Guid originalDataId, string templateName, string status)
        {
            return Execute("UPDATE [UserData] SET Template = @Template, FolderId = @FolderId, Title = @Title, Author = @Author,"
                + " CreatedDate = @CreatedDate, ModifiedBy = @ModifiedBy, ModifiedDate = @ModifiedDate, Archive = @Archive,"
                + " KeyCode = @KeyCode, TemplateName = @TemplateName, Status = @Status WHERE DataId = @Original_DataId",
                "@Template", template, "@FolderId", folderId, "@Title", title, "@Author", author, "@CreatedDate", createdDate,
                "@ModifiedBy", modifiedBy, "@ModifiedDate", modifiedDate, "@Archive", archive, "@KeyCode", keyCode,
                "@Original_DataId", originalDataId, "@TemplateName", templateName, "@Status", status);
        }
    }
}
