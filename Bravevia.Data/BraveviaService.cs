using System;
using System.Configuration;
using System.Data;
using System.Web.Services;

namespace Bravevia
{
    /// <summary>
    /// The Bravevia web service (Bravevia.asmx): the wrappers' calls, one each, run against the
    /// database named by the "Bravevia" connection string of the service's own configuration.
    /// The client encrypts before it calls, so the service sees no title, content or file in plain.
    /// </summary>
    [WebService(Namespace = BraveviaService.Namespace)]
    public class BraveviaService : WebService
    {
        public const string Namespace = "http://bravevia/";

        private static string ConnectionString
        {
            get { return ConfigurationManager.ConnectionStrings["Bravevia"].ConnectionString; }
        }

        [WebMethod]
        public DataTable UserDataGetData(Guid folderId, string keyCode, int archive)
        {
            return UserData.GetData(ConnectionString, folderId, keyCode, archive);
        }

        [WebMethod]
        public DataTable UserDataGetDataBySequence(int sequence, string keyCode, int archive)
        {
            return UserData.GetDataBySequence(ConnectionString, sequence, keyCode, archive);
        }

        [WebMethod]
        public DataTable UserDataGetDataBy(Guid dataId)
        {
            return UserData.GetDataBy(ConnectionString, dataId);
        }

        [WebMethod]
        public void UserDataInsert(Guid dataId, string template, Guid folderId, string title, string author, DateTime createdDate,
            string modifiedBy, DateTime modifiedDate, int archive, string keyCode, string templateName, string status)
        {
            UserData.Insert(ConnectionString, dataId, template, folderId, title, author, createdDate, modifiedBy, modifiedDate,
                archive, keyCode, templateName, status);
        }

        [WebMethod]
        public void UserDataUpdate(Guid dataId, string template, Guid folderId, string title, string author, DateTime createdDate,
            string modifiedBy, DateTime modifiedDate, int archive, string keyCode, string templateName, string status)
        {
            UserData.Update(ConnectionString, dataId, template, folderId, title, author, createdDate, modifiedBy, modifiedDate,
                archive, keyCode, templateName, status);
        }

        [WebMethod]
        public DataTable ContentGetData(Guid dataId)
        {
            return Content.GetData(ConnectionString, dataId);
        }

        [WebMethod]
        public void ContentInsert(Guid dataId, string data)
        {
            Content.Insert(ConnectionString, dataId, data);
        }

        [WebMethod]
        public void ContentUpdate(Guid dataId, string data)
        {
            Content.Update(ConnectionString, dataId, data);
        }

        [WebMethod]
        public DataTable FileGetData(Guid dataId)
        {
            return File.GetData(ConnectionString, dataId);
        }

        [WebMethod]
        public void FileInsert(Guid fileId, Guid dataId, string fileName, string data)
        {
            File.Insert(ConnectionString, fileId, dataId, fileName, data);
        }

        [WebMethod]
        public void FileDelete(Guid fileId)
        {
            File.Delete(ConnectionString, fileId);
        }

        [WebMethod]
        public DataTable FolderGetData(Guid workspaceId, string keyCode)
        {
            return Folder.GetData(ConnectionString, workspaceId, keyCode);
        }

        [WebMethod]
        public void FolderInsert(Guid pathId, Guid workspaceId, string folder, Guid parentId, string keyCode)
        {
            Folder.Insert(ConnectionString, pathId, workspaceId, folder, parentId, keyCode);
        }

        [WebMethod]
        public void FolderUpdate(Guid workspaceId, string folder, Guid parentId, Guid folderId, string keyCode)
        {
            Folder.Update(ConnectionString, workspaceId, folder, parentId, folderId, keyCode);
        }

        [WebMethod]
        public void FolderDelete(Guid folderId)
        {
            Folder.Delete(ConnectionString, folderId);
        }

        [WebMethod]
        public DataTable TemplateGet()
        {
            return Template.Get(ConnectionString);
        }

        [WebMethod]
        public void TemplateInsert(Guid id, string name, string definition)
        {
            Template.Insert(ConnectionString, id, name, definition);
        }

        [WebMethod]
        public void TemplateUpdate(Guid id, string name, string definition)
        {
            Template.Update(ConnectionString, id, name, definition);
        }

        [WebMethod]
        public void TemplateDelete(Guid id, string name)
        {
            Template.Delete(ConnectionString, id, name);
        }
    }
}
