/*
 * Calls the operations of a SOAP web service with one public method per operation, each handing
 * its parameters to SoapHttpClientProtocol.Invoke and, for lookups, casting the first returned
 * value to a DataTable. DataAccess creates it with Url set to its connection string when that
 * string is an http or https address, and then sends every store call through it. Calls are
 * synchronous and keep no state beyond the base class's Url and connection settings, so they can
 * be made in any order. A fault on the service side comes back as an exception thrown by Invoke.
 */
namespace Bravevia
{
    using System;
    using System.Data;
    using System.Web.Services;
    using System.Web.Services.Protocols;

    /// <summary>
    /// Client of the Bravevia web service (Bravevia.asmx); Url is DataAccess's connection string.
    /// </summary>
    [WebServiceBinding(Name = "BraveviaServiceSoap", Namespace = Ns)]
    public class BraveviaServiceClient : SoapHttpClientProtocol
    {
        /// <summary>
        /// Each SOAP action below is this namespace followed by the operation name, so changing
        /// BraveviaService.Namespace changes every action here as well.
        /// </summary>
        private const string Ns = BraveviaService.Namespace;

        [SoapDocumentMethod(Ns + "UserDataGetData")]
        public DataTable UserDataGetData(Guid folderId, string keyCode, int archive)
        {
            // Invoke finds this method by the name string and sends the array items as its
            // parameters in order, so the string must equal the method name and the array must
            // follow the parameter list; element 0 of the result is the deserialized return value.
            return (DataTable)Invoke("UserDataGetData", new object[] { folderId, keyCode, archive })[0];
        }

        [SoapDocumentMethod(Ns + "UserDataGetDataBySequence")]
        public DataTable UserDataGetDataBySequence(int sequence, string keyCode, int archive)
        {
            return (DataTable)Invoke("UserDataGetDataBySequence", new object[] { sequence, keyCode, archive })[0];
        }

        [SoapDocumentMethod(Ns + "UserDataGetDataBy")]
        public DataTable UserDataGetDataBy(Guid dataId)
        {
            return (DataTable)Invoke("UserDataGetDataBy", new object[] { dataId })[0];
        }

        [SoapDocumentMethod(Ns + "UserDataInsert")]
        public void UserDataInsert(Guid dataId, string template, Guid folderId, string title, string author, DateTime createdDate,
            string modifiedBy, DateTime modifiedDate, int archive, string keyCode, string templateName, string status)
        {
            // Twelve values in parameter order; the title goes to the service exactly as passed,
            // and DataAccess passes it already encrypted.
            Invoke("UserDataInsert", new object[] { dataId, template, folderId, title, author, createdDate, modifiedBy, modifiedDate, archive, keyCode, templateName, status });
        }

        [SoapDocumentMethod(Ns + "UserDataUpdate")]
        public void UserDataUpdate(Guid dataId, string template, Guid folderId, string title, string author, DateTime createdDate,
            string modifiedBy, DateTime modifiedDate, int archive, string keyCode, string templateName, string status)
        {
            Invoke("UserDataUpdate", new object[] { dataId, template, folderId, title, author, createdDate, modifiedBy, modifiedDate, archive, keyCode, templateName, status });
        }

        [SoapDocumentMethod(Ns + "ContentGetData")]
        public DataTable ContentGetData(Guid dataId)
        {
            return (DataTable)Invoke("ContentGetData", new object[] { dataId })[0];
        }

        [SoapDocumentMethod(Ns + "ContentInsert")]
        public void ContentInsert(Guid dataId, string data)
        {
            // Content text is sent unchanged; DataAccess encrypts it before calling here.
            Invoke("ContentInsert", new object[] { dataId, data });
        }

        [SoapDocumentMethod(Ns + "ContentUpdate")]
        public void ContentUpdate(Guid dataId, string data)
        {
            Invoke("ContentUpdate", new object[] { dataId, data });
        }

        [SoapDocumentMethod(Ns + "FileGetData")]
        public DataTable FileGetData(Guid dataId)
        {
            return (DataTable)Invoke("FileGetData", new object[] { dataId })[0];
        }

        [SoapDocumentMethod(Ns + "FileInsert")]
        public void FileInsert(Guid fileId, Guid dataId, string fileName, string data)
        {
            // The file data travels as a string, which DataAccess passes as encrypted Base64 text.
            Invoke("FileInsert", new object[] { fileId, dataId, fileName, data });
        }

        [SoapDocumentMethod(Ns + "FileDelete")]
        public void FileDelete(Guid fileId)
        {
            Invoke("FileDelete", new object[] { fileId });
        }

        [SoapDocumentMethod(Ns + "FolderGetData")]
        public DataTable FolderGetData(Guid workspaceId, string keyCode)
        {
            return (DataTable)Invoke("FolderGetData", new object[] { workspaceId, keyCode })[0];
        }

        [SoapDocumentMethod(Ns + "FolderInsert")]
        public void FolderInsert(Guid pathId, Guid workspaceId, string folder, Guid parentId, string keyCode)
        {
            // FolderInsert takes the workspace id second while FolderUpdate takes it first;
            // DataAccess's public folder methods reorder their arguments to match each one.
            Invoke("FolderInsert", new object[] { pathId, workspaceId, folder, parentId, keyCode });
        }

        [SoapDocumentMethod(Ns + "FolderUpdate")]
        public void FolderUpdate(Guid workspaceId, string folder, Guid parentId, Guid folderId, string keyCode)
        {
            Invoke("FolderUpdate", new object[] { workspaceId, folder, parentId, folderId, keyCode });
        }

        [SoapDocumentMethod(Ns + "FolderDelete")]
        public void FolderDelete(Guid folderId)
        {
            Invoke("FolderDelete", new object[] { folderId });
        }

        [SoapDocumentMethod(Ns + "TemplateGet")]
        public DataTable TemplateGet()
        {
            // An operation with no parameters still needs an empty argument array.
            return (DataTable)Invoke("TemplateGet", new object[0])[0];
        }

        [SoapDocumentMethod(Ns + "TemplateInsert")]
        public void TemplateInsert(Guid id, string name, string definition)
        {
            Invoke("TemplateInsert", new object[] { id, name, definition });
        }

        [SoapDocumentMethod(Ns + "TemplateUpdate")]
        public void TemplateUpdate(Guid id, string name, string definition)
        {
            Invoke("TemplateUpdate", new object[] { id, name, definition });
        }

        [SoapDocumentMethod(Ns + "TemplateDelete")]
        public void TemplateDelete(Guid id, string name)
        {
            Invoke("TemplateDelete", new object[] { id, name });
        }
    }
}
