/*
 * Reads, adds and changes content rows keyed by a Guid through a content table adapter, with the
 * connection string passed in on each call. Each method makes its own adapter, sets its connection
 * string before making a single call, and disposes it at the end of the using block.
 */
using System;
using System.Data;

namespace Bravevia
{
    public static class Content
    {
        public static DataTable GetData(string connectionString, Guid dataId)
        {
            using (DataSetTableAdapters.ContentTableAdapter ad = new DataSetTableAdapters.ContentTableAdapter())
            {
                ad.Connection.ConnectionString = connectionString;

                return ad.GetData(dataId);
            }
        }

        public static void Insert(string connectionString, Guid dataId, string data)
        {
            using (DataSetTableAdapters.ContentTableAdapter ad = new DataSetTableAdapters.ContentTableAdapter())
            {
                ad.Connection.ConnectionString = connectionString;

                ad.Insert(dataId, data);
            }
        }

        public static void Update(string connectionString, Guid dataId, string data)
        {
            using (DataSetTableAdapters.ContentTableAdapter ad = new DataSetTableAdapters.ContentTableAdapter())
            {
                ad.Connection.ConnectionString = connectionString;

                // Update takes the data before the id, the reverse of the order Insert uses.
                ad.Update(data, dataId);
            }
        }
    }
}
