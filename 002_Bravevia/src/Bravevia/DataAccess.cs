namespace Bravevia
{
    using System;
    using System.Data;

    /// <summary>
    /// Reads and writes the Bravevia database. Titles, content and attachment data are encrypted
    /// with the USB key's key and vector before they are written and decrypted when read, so the
    /// forms see plain text and the database holds none of it in plain.
    /// </summary>
    public class DataAccess
    {
        private readonly byte[] key;
        private readonly byte[] vector;
        private readonly string connectionString;

        public DataAccess(byte[] key, byte[] vector, string connectionString)
        {
            this.key = key;
            this.vector = vector;
            this.connectionString = connectionString;
        }

        private static T Typed<T>(DataTable table) where T : DataTable, new()
        {
            T typed = new T();
            typed.Merge(table);
            return typed;
        }

        private UserDataSet.UserDataDataTable Decrypted(DataTable table)
        {
            UserDataSet.UserDataDataTable records = Typed<UserDataSet.UserDataDataTable>(table);
            foreach (UserDataSet.UserDataRow row in records.Rows)
            {
                row.Title = AesDataSecurity.Decrypt(key, vector, row.Title);
            }
            records.AcceptChanges();
            return records;
        }

        #region Records

        public DataTable GetUserData(Guid dataId)
        {
            return Decrypted(UserData.GetDataBy(connectionString, dataId));
        }

        public UserDataSet.UserDataDataTable GetUserData(Guid folderId, string keyCode, int archive)
        {
            return Decrypted(UserData.GetData(connectionString, folderId, keyCode, archive));
        }

        public UserDataSet.UserDataDataTable GetDataBySequence(int sequence, string keyCode, int archive)
        {
            return Decrypted(UserData.GetDataBySequence(connectionString, sequence, keyCode, archive));
        }

        public void InsertUserData(Guid dataId, string template, Guid folderId, string title, string author, DateTime createdDate,
            string modifiedBy, DateTime modifiedDate, int archive, string keyCode, string templateName, string status)
        {
            UserData.Insert(connectionString, dataId, template, folderId, AesDataSecurity.Encrypt(key, vector, title), author,
                createdDate, modifiedBy, modifiedDate, archive, keyCode, templateName, status);
        }

        public void UpdateUserData(Guid dataId, string template, Guid folderId, string title, string author, DateTime createdDate,
            string modifiedBy, DateTime modifiedDate, int archive, string keyCode, string templateName, string status)
        {
            UserData.Update(connectionString, dataId, template, folderId, AesDataSecurity.Encrypt(key, vector, title), author,
                createdDate, modifiedBy, modifiedDate, archive, keyCode, templateName, status);
        }

        /// <summary>
        /// Every list reads archive 0, so a record is deleted by setting its Archive to 1.
        /// </summary>
        public void DeleteUserData(Guid dataId)
        {
            Store(dataId, dataId, null, 1);
        }

        /// <summary>
        /// A new record in folderId with the same title, template, status, content and attachments.
        /// </summary>
        public void CopyRecord(Guid dataId, Guid folderId)
        {
            Guid copyId = Guid.NewGuid();
            Store(dataId, copyId, folderId, 0);
            foreach (DataRow content in Content.GetData(connectionString, dataId).Rows)
            {
                Content.Insert(connectionString, copyId, (string)content["ContentData"]);
            }
            foreach (DataRow file in File.GetData(connectionString, dataId).Rows)
            {
                File.Insert(connectionString, Guid.NewGuid(), copyId, (string)file["FileName"], (string)file["FileData"]);
            }
        }

        public void MoveRecord(Guid dataId, Guid folderId)
        {
            Store(dataId, dataId, folderId, 0);
        }

        /// <summary>
        /// Writes the stored record under targetId (an update when it is the same id, else an
        /// insert), in folderId when given, with the given archive value; the title stays encrypted.
        /// </summary>
        private void Store(Guid dataId, Guid targetId, Guid? folderId, int archive)
        {
            foreach (UserDataSet.UserDataRow r in Typed<UserDataSet.UserDataDataTable>(UserData.GetDataBy(connectionString, dataId)).Rows)
            {
                if (targetId == dataId)
                {
                    UserData.Update(connectionString, dataId, r.Template, folderId ?? r.FolderId, r.Title, r.Author, r.CreatedDate,
                        r.ModifiedBy, r.ModifiedDate, archive, r.KeyCode, r.TemplateName, r.Status);
                }
                else
                {
                    UserData.Insert(connectionString, targetId, r.Template, folderId ?? r.FolderId, r.Title, r.Author, r.CreatedDate,
                        r.ModifiedBy, r.ModifiedDate, archive, r.KeyCode, r.TemplateName, r.Status);
                }
            }
        }

        #endregion

        #region Content

        public UserDataSet.ContentDataTable GetContent(Guid dataId)
        {
            UserDataSet.ContentDataTable contents = Typed<UserDataSet.ContentDataTable>(Content.GetData(connectionString, dataId));
            foreach (UserDataSet.ContentRow row in contents.Rows)
            {
                row.ContentData = AesDataSecurity.Decrypt(key, vector, row.ContentData);
            }
            contents.AcceptChanges();
            return contents;
        }

        public void InsertContent(Guid dataId, string text)
        {
            Content.Insert(connectionString, dataId, AesDataSecurity.Encrypt(key, vector, text));
        }

        public void UpdateContent(Guid dataId, string text)
        {
            Content.Update(connectionString, dataId, AesDataSecurity.Encrypt(key, vector, text));
        }

        #endregion

        #region Files

        /// <summary>
        /// The attachments of a record, FileData being the Base64 of the plain bytes.
        /// </summary>
        public UserDataSet.FileDataTable GetFiles(Guid dataId)
        {
            UserDataSet.FileDataTable files = Typed<UserDataSet.FileDataTable>(File.GetData(connectionString, dataId));
            foreach (UserDataSet.FileRow row in files.Rows)
            {
                row.FileData = AesDataSecurity.Decrypt(key, vector, row.FileData);
            }
            files.AcceptChanges();
            return files;
        }

        /// <summary>
        /// Stores the Base64 of the bytes encrypted; Base64 holds no padding characters, so
        /// decrypting gives the bytes back exactly.
        /// </summary>
        public void InsertFile(Guid dataId, string fileName, byte[] data)
        {
            File.Insert(connectionString, Guid.NewGuid(), dataId, fileName, AesDataSecurity.Encrypt(key, vector, Convert.ToBase64String(data)));
        }

        public void DeleteFile(Guid fileId)
        {
            File.Delete(connectionString, fileId);
        }

        #endregion

        #region Folders and templates

        public UserDataSet.FolderDataTable GetFolders(Guid workspaceId, string keyCode)
        {
            return Typed<UserDataSet.FolderDataTable>(Folder.GetData(connectionString, workspaceId, keyCode));
        }

        public void InsertFolder(Guid folderId, Guid parentId, string name, Guid workspaceId, string keyCode)
        {
            Folder.Insert(connectionString, folderId, workspaceId, name, parentId, keyCode);
        }

        public void FolderUpdate(Guid folderId, Guid parentId, Guid workspaceId, string name, string keyCode)
        {
            Folder.Update(connectionString, workspaceId, name, parentId, folderId, keyCode);
        }

        public void DeleteFolder(Guid folderId)
        {
            Folder.Delete(connectionString, folderId);
        }

        public UserDataSet.TemplateDataTable GetTemplates()
        {
            return Typed<UserDataSet.TemplateDataTable>(Template.Get(connectionString));
        }

        public void InsertTemplate(Guid id, string name, string definition)
        {
            Template.Insert(connectionString, id, name, definition);
        }

        public void UpdateTemplate(Guid id, string name, string definition)
        {
            Template.Update(connectionString, id, name, definition);
        }

        public void DeleteTemplate(Guid id, string name)
        {
            Template.Delete(connectionString, id, name);
        }

        #endregion
    }
}
