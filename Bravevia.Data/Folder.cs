/*
 * Static wrappers for inserting, updating, reading and deleting folder rows through the typed
 * FolderTableAdapter. Every method follows one pattern: it creates a SqlConnection from the
 * caller's string, assigns it to a new adapter, makes one adapter call, then disposes the adapter
 * and the connection in nested finally blocks. Because the finally blocks are nested, the
 * connection is disposed even when the adapter call throws. Reads filter on workspaceId and
 * keyCode together, and no state is kept between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
 
namespace Bravevia
{
    public static class Folder
    {

        #region Insert();

        /// <summary>
        /// Insert
        /// </summary>
        public static void Insert(string connectionString
            , System.Guid pathId
            , System.Guid workspaceId
            , string folder
            , System.Guid parentId
            , string keyCode
            )
        {
            // The connection is created before the outer try, so the outer finally disposes it
            // whether the adapter constructor or the insert fails.
            SqlConnection con = new SqlConnection(connectionString);
            try
            {
                DataSetTableAdapters.FolderTableAdapter ad = new DataSetTableAdapters.FolderTableAdapter();
                try
                {
                    // Assigning the connection here makes the adapter's commands run against the
                    // caller's connection string rather than any connection the adapter was built
                    // with.
                    ad.Connection = con;
                    ad.Insert(pathId
                        , workspaceId
                        , folder
                        , parentId
                        , keyCode
                        );
                }
                finally
                {
                    if (ad != null) ad.Dispose();
                }
            }
            finally
            {
                if (con != null) con.Dispose();
            }
        }

        #endregion

        #region Update();

        /// <summary>
        /// Update
        /// </summary>
        public static void Update(string connectionString
            , System.Guid workspaceId
            , string folder
            , System.Guid parentId
            , System.Guid folderId
            , string keyCode
            )
        {
            SqlConnection con = new SqlConnection(connectionString);
            try
            {
                DataSetTableAdapters.FolderTableAdapter ad = new DataSetTableAdapters.FolderTableAdapter();
                try
                {
                    ad.Connection = con;
                    // The adapter takes keyCode before folderId, while this method takes them the
                    // other way round; folderId is the only argument moved. Both are passed by
                    // position, so check the adapter's signature before changing either side.
                    ad.Update(workspaceId
                        , folder
                        , parentId
                        , keyCode
                        , folderId
                        );
                }
                finally
                {
                    if (ad != null) ad.Dispose();
                }
            }
            finally
            {
                if (con != null) con.Dispose();
            }
        }

        #endregion

        #region GetData();

        /// <summary>
        /// GetData
        /// </summary>
        public static DataTable GetData(string connectionString
            , System.Guid workspaceId
            , string keyCode
            )
        {
            SqlConnection con = new SqlConnection(connectionString);
            try
            {
                DataSetTableAdapters.FolderTableAdapter ad = new DataSetTableAdapters.FolderTableAdapter();
                try
                {
                    ad.Connection = con;
                    // Both filters go straight to the adapter. The returned DataTable holds its
                    // rows on its own, so disposing the adapter and connection in the finally
                    // blocks does not empty it.
                    return ad.GetData(workspaceId
                        , keyCode
                        );
                }
                finally
                {
                    if (ad != null) ad.Dispose();
                }
            }
            finally
            {
                if (con != null) con.Dispose();
            }
        }

        #endregion

        #region Delete();

        /// <summary>
        /// Delete
        /// </summary>
        public static void Delete(string connectionString
            , System.Guid folderId
            )
        {
            SqlConnection con = new SqlConnection(connectionString);
            try
            {
                DataSetTableAdapters.FolderTableAdapter ad = new DataSetTableAdapters.FolderTableAdapter();
                try
                {
                    ad.Connection = con;
                    // Only folderId is passed. Nothing here touches child folders or data stored
                    // in the folder, so any such effect comes from the adapter's command or the
                    // database.
                    ad.Delete(folderId);
                }
                finally
                {
                    if (ad != null) ad.Dispose();
                }

            }
            finally
            {
                if (con != null) con.Dispose();
            }
        }

        #endregion

    }
}
