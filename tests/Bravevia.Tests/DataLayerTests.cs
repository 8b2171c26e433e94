namespace Bravevia.Tests
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using Xunit;

    public class DataLayerTests : IClassFixture<Database>
    {
        private readonly string cs;

        public DataLayerTests(Database database)
        {
            cs = database.ConnectionString;
        }

        [Fact]
        public void ContentIsStoredUpdatedAndRead()
        {
            Guid id = Guid.NewGuid();
            Content.Insert(cs, id, "first");
            Content.Update(cs, id, "second");
            DataTable table = Content.GetData(cs, id);
            Assert.Equal("second", ((UserDataSet.ContentRow)table.Rows[0]).ContentData);
        }
    }
}
