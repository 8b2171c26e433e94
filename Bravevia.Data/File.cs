/*
 * Static wrappers that insert, update, delete and read file rows through the typed
 * FileTableAdapter. Each call builds a fresh adapter for the caller's connection string, so no
 * adapter or connection outlives one method and nothing is shared between calls. Insert, Update
 * and Delete set the string on the adapter's own connection inside a using block. GetData instead
 * builds a separate SqlConnection, hands it to the adapter and disposes both in nested finally
 * blocks.
 */
using System;
using System.Data;
using System.Data.SqlClient;
 
namespace Bravevia
{
    public static class File
    {

        #region Insert();

        /// <summary>
        /// Insert
        /// </summary>
        public static void Insert(string connectionString
            , System.Guid fileId
            , System.Guid dataId
            , string fileName
            , string data
            )
        {
            using (DataSetTableAdapters.FileTableAdapter ad = new DataSetTableAdapters.FileTableAdapter())
            {
                // The connection string has to be set before the adapter call, because the command
                // runs on this connection of the adapter's.
                ad.Connection.ConnectionString = connectionString;
                ad.Insert(fileId
                    , dataId
                    , fileName
                    , data
                    );
            }
        }

        #endregion

        #region Update();

        /// <summary>
        /// Update
        /// </summary>
        public static void Update(string connectionString
            , System.Guid fileId
            , System.Guid dataId
            , string fileName
            , string data
            )
        {
            using (DataSetTableAdapters.FileTableAdapter ad = new DataSetTableAdapters.FileTableAdapter())
            {
                ad.Connection.ConnectionString = connectionString;
                // The argument order differs from this method's parameters, since fileId moves to
                // the end. Both ids are Guids and fileName and data are both strings, so a swapped
                // pair would still compile; keep this order in step with the adapter's Update
                // signature.
                ad.Update(dataId
                    , fileName
                    , data
                    , fileId
                    );
            }
        }

        #endregion

        #region Delete();

        /// <summary>
        /// Delete
        /// </summary>
        public static void Delete(string connectionString
            , System.Guid fileId
            )
        {
            using (DataSetTableAdapters.FileTableAdapter ad = new DataSetTableAdapters.FileTableAdapter())
            {
                ad.Connection.ConnectionString = connectionString;
                ad.Delete(fileId);
            }
        }

        #endregion

        #region GetData();

        /// <summary>
        /// GetData
        /// </summary>
        public static DataTable GetData(string connectionString
            , System.Guid dataId
            )
        {
            SqlConnection con = new SqlConnection(connectionString);
            try
            {
                DataSetTableAdapters.FileTableAdapter ad = new DataSetTableAdapters.FileTableAdapter();
                try
                {
                    ad.Connection = con;
                    // The DataTable is filled before both finally blocks dispose the adapter and
                    // the connection. It stays usable afterwards, because a DataTable keeps its
                    // rows without a live connection.
                    return ad.GetData(dataId);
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
