/*
 * Stands between the forms and the store, which is the web service when the connection string is a
 * web address and the database otherwise, chosen once in the constructor. The columns encrypted on
 * write and decrypted on read are Title, ContentData and FileData, and reads come back as typed
 * UserDataSet tables; folder and template data pass through as given. Every store access goes
 * through the private methods in the last region, each of which calls the service client when one
 * exists and otherwise the static class for that table with the connection string. Copy, move and
 * delete rewrite stored rows as read, without decrypting them.
 */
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
        /// <summary>
        /// The key and vector used for reading must be the pair the data was written with for
        /// decryption to give the plain text back.
        /// </summary>
        private readonly byte[] key;
        private readonly byte[] vector;
        private readonly string connectionString;
        private readonly BraveviaServiceClient service;

        public DataAccess(byte[] key, byte[] vector, string connectionString)
        {
            this.key = key;
            this.vector = vector;
            this.connectionString = connectionString;
            // A web address selects the Bravevia web service; anything else is a database.
            if (connectionString.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || connectionString.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                // The whole address becomes the service Url; connectionString is kept as well, but
                // only the database branch of the store calls passes it on.
                service = new BraveviaServiceClient { Url = connectionString };
            }
        }

        private static T Typed<T>(DataTable table) where T : DataTable, new()
        {
            T typed = new T();
            // new T() gives an empty table with the typed schema, and Merge copies the rows in by
            // column name, so typed row properties such as r.Title work on them.
            typed.Merge(table);
            return typed;
        }

        /// <summary>
        /// The table as its typed table, with the given column decrypted.
        /// </summary>
        private T Decrypted<T>(DataTable table, string column) where T : DataTable, new()
        {
            T typed = Typed<T>(table);
            foreach (DataRow row in typed.Rows)
            {
                // Replaces each encrypted value in place; every row is expected to hold a string
                // in this column, since the cast needs one.
                row[column] = AesDataSecurity.Decrypt(key, vector, (string)row[column]);
            }
            // The replacements leave the rows Modified; accepting them makes the plain values the
            // rows' originals, so the table shows no pending edits.
            typed.AcceptChanges();
            return typed;
        }

        #region Records

        public DataTable GetUserData(Guid dataId)
        {
            // Title is the one decrypted column; this overload hands back the typed table as a
            // plain DataTable.
            return Decrypted<UserDataSet.UserDataDataTable>(UserDataGetDataBy(dataId), "Title");
        }

        public UserDataSet.UserDataDataTable GetUserData(Guid folderId, string keyCode, int archive)
        {
            return Decrypted<UserDataSet.UserDataDataTable>(UserDataGetData(folderId, keyCode, archive), "Title");
        }

        public UserDataSet.UserDataDataTable GetDataBySequence(int sequence, string keyCode, int archive)
        {
            return Decrypted<UserDataSet.UserDataDataTable>(UserDataGetDataBySequence(sequence, keyCode, archive), "Title");
        }

        public void InsertUserData(Guid dataId, string template, Guid folderId, string title, string author, DateTime createdDate,
            string modifiedBy, DateTime modifiedDate, int archive, string keyCode, string templateName, string status)
        {
            // Only the title is encrypted; the other fields, keyCode and status included, are
            // stored as given.
            UserDataInsert(dataId, template, folderId, AesDataSecurity.Encrypt(key, vector, title), author,
                createdDate, modifiedBy, modifiedDate, archive, keyCode, templateName, status);
        }

        public void UpdateUserData(Guid dataId, string template, Guid folderId, string title, string author, DateTime createdDate,
            string modifiedBy, DateTime modifiedDate, int archive, string keyCode, string templateName, string status)
        {
            UserDataUpdate(dataId, template, folderId, AesDataSecurity.Encrypt(key, vector, title), author,
                createdDate, modifiedBy, modifiedDate, archive, keyCode, templateName, status);
        }

        /// <summary>
        /// Every list reads archive 0, so a record is deleted by setting its Archive to 1.
        /// </summary>
        public void DeleteUserData(Guid dataId)
        {
            // The same id as source and target with no folder makes Store update the record in
            // place, keeping its folder and setting Archive to 1.
            Store(dataId, dataId, null, 1);
        }

        /// <summary>
        /// A new record in folderId with the same title, template, status, content and attachments.
        /// </summary>
        public void CopyRecord(Guid dataId, Guid folderId)
        {
            // The fresh id sends Store down its insert branch with Archive 0; the content and
            // attachments are then added under that id.
            Guid copyId = Guid.NewGuid();
            Store(dataId, copyId, folderId, 0);
            foreach (DataRow content in ContentGetData(dataId).Rows)
            {
                // ContentData is copied as stored, still encrypted with the same key and vector,
                // so no decrypt and re-encrypt step is needed.
                ContentInsert(copyId, (string)content["ContentData"]);
            }
            foreach (DataRow file in FileGetData(dataId).Rows)
            {
                // Each copied attachment gets its own new file id and keeps its name and encrypted
                // data.
                FileInsert(Guid.NewGuid(), copyId, (string)file["FileName"], (string)file["FileData"]);
            }
        }

        public void MoveRecord(Guid dataId, Guid folderId)
        {
            // The record is updated in place with Archive 0, so a record whose Archive was 1 is
            // listed again in its new folder.
            Store(dataId, dataId, folderId, 0);
        }

        /// <summary>
        /// Writes the stored record under targetId (an update when it is the same id, else an
        /// insert), in folderId when given, with the given archive value; the title stays encrypted.
        /// </summary>
        private void Store(Guid dataId, Guid targetId, Guid? folderId, int archive)
        {
            // When no row has dataId nothing is written; every row returned is written once.
            foreach (UserDataSet.UserDataRow r in Typed<UserDataSet.UserDataDataTable>(UserDataGetDataBy(dataId)).Rows)
            {
                // DeleteUserData and MoveRecord pass the id twice and reach the update branch;
                // CopyRecord passes a new id and reaches the insert branch.
                if (targetId == dataId)
                {
                    // folderId ?? r.FolderId keeps the stored folder when no folder is given.
                    UserDataUpdate(dataId, r.Template, folderId ?? r.FolderId, r.Title, r.Author, r.CreatedDate,
                        r.ModifiedBy, r.ModifiedDate, archive, r.KeyCode, r.TemplateName, r.Status);
                }
                else
                {
                    UserDataInsert(targetId, r.Template, folderId ?? r.FolderId, r.Title, r.Author, r.CreatedDate,
                        r.ModifiedBy, r.ModifiedDate, archive, r.KeyCode, r.TemplateName, r.Status);
                }
            }
        }

        #endregion

        #region Content

        public UserDataSet.ContentDataTable GetContent(Guid dataId)
        {
            // ContentData holds the text that InsertContent or UpdateContent encrypted.
            return Decrypted<UserDataSet.ContentDataTable>(ContentGetData(dataId), "ContentData");
        }

        public void InsertContent(Guid dataId, string text)
        {
            ContentInsert(dataId, AesDataSecurity.Encrypt(key, vector, text));
        }

        public void UpdateContent(Guid dataId, string text)
        {
            ContentUpdate(dataId, AesDataSecurity.Encrypt(key, vector, text));
        }

        #endregion

        #region Files

        /// <summary>
        /// The attachments of a record, FileData being the Base64 of the plain bytes.
        /// </summary>
        public UserDataSet.FileDataTable GetFiles(Guid dataId)
        {
            // Convert.FromBase64String on the decrypted FileData gives back the bytes InsertFile
            // was given.
            return Decrypted<UserDataSet.FileDataTable>(FileGetData(dataId), "FileData");
        }

        /// <summary>
        /// Stores the Base64 of the bytes encrypted; Base64 holds no padding characters, so
        /// decrypting gives the bytes back exactly.
        /// </summary>
        public void InsertFile(Guid dataId, string fileName, byte[] data)
        {
            // The bytes become Base64 text first because Encrypt is called with a string; every
            // call makes a new file id, so inserting the same file twice stores two attachments.
            FileInsert(Guid.NewGuid(), dataId, fileName, AesDataSecurity.Encrypt(key, vector, Convert.ToBase64String(data)));
        }

        public void DeleteFile(Guid fileId)
        {
            FileDelete(fileId);
        }

        #endregion

        #region Folders and templates

        public UserDataSet.FolderDataTable GetFolders(Guid workspaceId, string keyCode)
        {
            // Folder rows are typed but not decrypted; folder names are stored as given.
            return Typed<UserDataSet.FolderDataTable>(FolderGetData(workspaceId, keyCode));
        }

        public void InsertFolder(Guid folderId, Guid parentId, string name, Guid workspaceId, string keyCode)
        {
            // The arguments are reordered for FolderInsert, where the new folder's id is the first
            // parameter, pathId.
            FolderInsert(folderId, workspaceId, name, parentId, keyCode);
        }

        public void FolderUpdate(Guid folderId, Guid parentId, Guid workspaceId, string name, string keyCode)
        {
            // This public method and the private store call share a name; the reordered arguments
            // (workspace, name, parent, folder, key code) have the types that select the private
            // overload, not this one.
            FolderUpdate(workspaceId, name, parentId, folderId, keyCode);
        }

        public void DeleteFolder(Guid folderId)
        {
            FolderDelete(folderId);
        }

        public UserDataSet.TemplateDataTable GetTemplates()
        {
            // Templates are neither encrypted nor decrypted.
            return Typed<UserDataSet.TemplateDataTable>(TemplateGet());
        }

        public void InsertTemplate(Guid id, string name, string definition)
        {
            TemplateInsert(id, name, definition);
        }

        public void UpdateTemplate(Guid id, string name, string definition)
        {
            TemplateUpdate(id, name, definition);
        }

        public void DeleteTemplate(Guid id, string name)
        {
            TemplateDelete(id, name);
        }

        #endregion
        #region Store calls: the web service when there is one, else the database

        private DataTable UserDataGetData(Guid folderId, string keyCode, int archive)
        {
            // Every store call below follows this pattern: the service when the constructor made
            // one, else the static class for that table, given the connection string.
            return service != null ? service.UserDataGetData(folderId, keyCode, archive) : UserData.GetData(connectionString, folderId, keyCode, archive);
        }

        private DataTable UserDataGetDataBySequence(int sequence, string keyCode, int archive)
        {
            return service != null ? service.UserDataGetDataBySequence(sequence, keyCode, archive) : UserData.GetDataBySequence(connectionString, sequence, keyCode, archive);
        }

        private DataTable UserDataGetDataBy(Guid dataId)
        {
            return service != null ? service.UserDataGetDataBy(dataId) : UserData.GetDataBy(connectionString, dataId);
        }

        private void UserDataInsert(Guid dataId, string template, Guid folderId, string title, string author, DateTime createdDate,
            string modifiedBy, DateTime modifiedDate, int archive, string keyCode, string templateName, string status)
        {
            if (service != null) service.UserDataInsert(dataId, template, folderId, title, author, createdDate, modifiedBy, modifiedDate, archive, keyCode, templateName, status);
            else UserData.Insert(connectionString, dataId, template, folderId, title, author, createdDate, modifiedBy, modifiedDate, archive, keyCode, templateName, status);
        }

        private void UserDataUpdate(Guid dataId, string template, Guid folderId, string title, string author, DateTime createdDate,
            string modifiedBy, DateTime modifiedDate, int archive, string keyCode, string templateName, string status)
        {
            if (service != null) service.UserDataUpdate(dataId, template, folderId, title, author, createdDate, modifiedBy, modifiedDate, archive, keyCode, templateName, status);
            else UserData.Update(connectionString, dataId, template, folderId, title, author, createdDate, modifiedBy, modifiedDate, archive, keyCode, templateName, status);
        }

        private DataTable ContentGetData(Guid dataId)
        {
            return service != null ? service.ContentGetData(dataId) : Content.GetData(connectionString, dataId);
        }

        private void ContentInsert(Guid dataId, string data)
        {
            if (service != null) service.ContentInsert(dataId, data);
            else Content.Insert(connectionString, dataId, data);
        }

        private void ContentUpdate(Guid dataId, string data)
        {
            if (service != null) service.ContentUpdate(dataId, data);
            else Content.Update(connectionString, dataId, data);
        }

        private DataTable FileGetData(Guid dataId)
        {
            return service != null ? service.FileGetData(dataId) : File.GetData(connectionString, dataId);
        }

        private void FileInsert(Guid fileId, Guid dataId, string fileName, string data)
        {
            if (service != null) service.FileInsert(fileId, dataId, fileName, data);
            else File.Insert(connectionString, fileId, dataId, fileName, data);
        }

        private void FileDelete(Guid fileId)
        {
            if (service != null) service.FileDelete(fileId);
            else File.Delete(connectionString, fileId);
        }

        private DataTable FolderGetData(Guid workspaceId, string keyCode)
        {
            return service != null ? service.FolderGetData(workspaceId, keyCode) : Folder.GetData(connectionString, workspaceId, keyCode);
        }

        private void FolderInsert(Guid pathId, Guid workspaceId, string folder, Guid parentId, string keyCode)
        {
            if (service != null) service.FolderInsert(pathId, workspaceId, folder, parentId, keyCode);
            else Folder.Insert(connectionString, pathId, workspaceId, folder, parentId, keyCode);
        }

        private void FolderUpdate(Guid workspaceId, string folder, Guid parentId, Guid folderId, string keyCode)
        {
            if (service != null) service.FolderUpdate(workspaceId, folder, parentId, folderId, keyCode);
            else Folder.Update(connectionString, workspaceId, folder, parentId, folderId, keyCode);
        }

        private void FolderDelete(Guid folderId)
        {
            if (service != null) service.FolderDelete(folderId);
            else Folder.Delete(connectionString, folderId);
        }

        private DataTable TemplateGet()
        {
            return service != null ? service.TemplateGet() : Template.Get(connectionString);
        }

        private void TemplateInsert(Guid id, string name, string definition)
        {
            if (service != null) service.TemplateInsert(id, name, definition);
            else Template.Insert(connectionString, id, name, definition);
        }

        private void TemplateUpdate(Guid id, string name, string definition)
        {
            if (service != null) service.TemplateUpdate(id, name, definition);
            else Template.Update(connectionString, id, name, definition);
        }

        private void TemplateDelete(Guid id, string name)
        {
            if (service != null) service.TemplateDelete(id, name);
            else Template.Delete(connectionString, id, name);
        }

        #endregion
    }
}
