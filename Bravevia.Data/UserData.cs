/*
 * Static wrappers that read and write user data rows through the typed UserDataTableAdapter. There
 * are three reads (by folder, by sequence number and by dataId) plus an insert and an update that
 * carry all twelve fields. Every method creates a SqlConnection from the caller's string, assigns
 * it to a new adapter, makes one adapter call, then disposes the adapter and the connection in
 * nested finally blocks. The two filtered reads both take keyCode and archive alongside their main
 * key, and the adapter expects archive before keyCode.
 */
using System;

using System.Data;
using System.Data.SqlClient;
 
namespace Bravevia
{
    public static class UserData
    {

        #region GetData();

        /// <summary>
        /// GetData
        /// </summary>
        public static DataTable GetData(string connectionString
            , System.Guid folderId
            , string keyCode
            , int archive
            )
        {
            // The connection is created before the try, so the outer finally can dispose it even
            // if building the adapter throws.
            SqlConnection con = new SqlConnection(connectionString);
            try
            {
                DataSetTableAdapters.UserDataTableAdapter ad = new DataSetTableAdapters.UserDataTableAdapter();
                try
                {
                    ad.Connection = con;
                    // The adapter takes archive before keyCode, the reverse of this method's
                    // parameters. Because archive is an int and keyCode a string, a swap here
                    // would not compile, but the order must still follow the adapter.
                    return ad.GetData(folderId
                        , archive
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

        #region GetDataBySequence();

        /// <summary>
        /// GetDataBySequence
        /// </summary>
        public static DataTable GetDataBySequence(string connectionString
            , int sequence
            , string keyCode
            , int archive
            )
        {
            SqlConnection con = new SqlConnection(connectionString);
            try
            {
                DataSetTableAdapters.UserDataTableAdapter ad = new DataSetTableAdapters.UserDataTableAdapter();
                try
                {
                    ad.Connection = con;
                    // This uses the same reordering as GetData: sequence, then archive, then
                    // keyCode. The table is fully filled before the finally blocks run, so callers
                    // get rows that no longer need the connection.
                    return ad.GetDataBySequence(sequence
                        , archive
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

        #region GetDataBy();

        /// <summary>
        /// GetDataBy
        /// </summary>
        public static DataTable GetDataBy(string connectionString
            , System.Guid dataId
            )
        {
            SqlConnection con = new SqlConnection(connectionString);
            try
            {
                DataSetTableAdapters.UserDataTableAdapter ad = new DataSetTableAdapters.UserDataTableAdapter();
                try
                {
                    ad.Connection = con;
                    // The public method GetDataBy wraps the adapter's GetDataById, which takes
                    // only dataId and applies no keyCode or archive filter.
                    return ad.GetDataById(dataId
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

        #region Insert();

        /// <summary>
        /// Insert
        /// </summary>
        public static void Insert(string connectionString
            , System.Guid dataId
            , string template
            , System.Guid folderId
            , string title
            , string author
            , System.DateTime createdDate
            , string modifiedBy
            , System.DateTime modifiedDate
            , int archive
            , string keyCode
            , string templateName
            , string status
            )
        {
            SqlConnection con = new SqlConnection(connectionString);
            try
            {
                DataSetTableAdapters.UserDataTableAdapter ad = new DataSetTableAdapters.UserDataTableAdapter();
                try
                {
                    ad.Connection = con;
                    // The arguments follow this method's own parameter order one for one.
                    // createdDate and modifiedDate are both DateTime and most of the rest are
                    // strings, so a transposed pair would compile and pass values into the wrong
                    // adapter parameters.
                    ad.Insert(dataId
                        , template
                        , folderId
                        , title
                        , author
                        , createdDate
                        , modifiedBy
                        , modifiedDate
                        , archive
                        , keyCode
                        , templateName
                        , status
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
            , System.Guid dataId
            , string template
            , System.Guid folderId
            , string title
            , string author
            , System.DateTime createdDate
            , string modifiedBy
            , System.DateTime modifiedDate
            , int archive
            , string keyCode
            , string templateName
            , string status
            )
        {
            SqlConnection con = new SqlConnection(connectionString);
            try
            {
                DataSetTableAdapters.UserDataTableAdapter ad = new DataSetTableAdapters.UserDataTableAdapter();
                try
                {
                    ad.Connection = con;
                    // dataId moves from first place to just after keyCode and before templateName,
                    // while every other argument keeps its relative order. With Guids, strings and
                    // two DateTimes side by side, a misplaced argument would still compile, so
                    // match the adapter's Update signature exactly.
                    ad.Update(template
                        , folderId
                        , title
                        , author
                        , createdDate
                        , modifiedBy
                        , modifiedDate
                        , archive
                        , keyCode
                        , dataId
                        , templateName
                        , status
                        );
                }
                finally
                {
                    if (ad != null) ad.Dispose();
                }

            }
            finally
            {
                // The connection is disposed last, after the adapter, whether the update succeeded
                // or threw.
                if (con != null) con.Dispose();
            }

        }

        #endregion


    }
}
