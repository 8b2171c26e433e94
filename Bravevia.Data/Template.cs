/*
 * Static wrappers that list, insert, update and delete template rows through the typed
 * TemplateTableAdapter. Each method builds its own adapter inside a using block, points the
 * adapter's own connection at the caller's connection string, and makes a single adapter call.
 * Nothing is shared between calls.
 */
using System;
using System.Data;
 
namespace Bravevia
{
    public static class Template
    {

        #region Get();

        /// <summary>
        /// Get
        /// </summary>
        public static DataTable Get(string connectionString)
        {
            using (DataSetTableAdapters.TemplateTableAdapter ad = new DataSetTableAdapters.TemplateTableAdapter())
            {
                // The connection string must be set before GetData runs; the returned DataTable
                // stays usable after the using block disposes the adapter.
                ad.Connection.ConnectionString = connectionString;
                return ad.GetData();
            }
        }

        #endregion

        #region Insert();

        /// <summary>
        /// Insert
        /// </summary>
        public static void Insert(string connectionString
            , System.Guid id
            , string name
            , string definition
            )
        {
            using (DataSetTableAdapters.TemplateTableAdapter ad = new DataSetTableAdapters.TemplateTableAdapter())
            {
                ad.Connection.ConnectionString = connectionString;
                ad.Insert(id
                    , name
                    , definition
                    );
            }
        }

        #endregion

        #region Update();

        /// <summary>
        /// Update
        /// </summary>
        public static void Update(string connectionString
            , System.Guid id
            , string name
            , string definition
            )
        {
            using (DataSetTableAdapters.TemplateTableAdapter ad = new DataSetTableAdapters.TemplateTableAdapter())
            {
                ad.Connection.ConnectionString = connectionString;
                // name is passed twice, as the first argument and again after id, so both adapter
                // parameters always receive the same string. Keep all four arguments in the
                // adapter's order, because id is the only one whose type differs.
                ad.Update(name
                    , definition
                    , id
                    , name
                    );
            }
        }

        #endregion

        #region Delete();

        /// <summary>
        /// Delete
        /// </summary>
        public static void Delete(string connectionString
            , System.Guid id
            , string name
            )
        {
            using (DataSetTableAdapters.TemplateTableAdapter ad = new DataSetTableAdapters.TemplateTableAdapter())
            {
                ad.Connection.ConnectionString = connectionString;
                // Both id and name are handed to the adapter, so a caller must supply the
                // template's name as well as its id to delete it.
                ad.Delete(id
                    , name
                    );
            }
        }

        #endregion

    }
}
