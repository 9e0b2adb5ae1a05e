/*
 * Checks OleDbAccess against a temporary database file that each test starts afresh. xUnit builds
 * a new instance per test: its constructor creates the goods table with three rows, and Dispose
 * closes the connection and deletes the file. Each test drives one access method and compares its
 * result with values worked out from those seed rows.
 */
namespace jalreLia.Tests
{
    using System;
    using System.Data;
    using System.Data.OleDb;
    using System.IO;
    using Xunit;

    public class OleDbAccessTests : IDisposable
    {
        private string file = Path.GetTempFileName();
        private string connText;
        private OleDbAccess db;

        public OleDbAccessTests()
        {
            this.connText = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + this.file;
            this.db = new OleDbAccess(this.connText);
            this.db.sqlNonQuery("create table goods (id integer primary key, name text, price integer)");
            // The seed rows have ids 1 to 3 and prices 3, 5 and 20, and every count and name the
            // tests expect follows from them.
            this.db.sqlNonQuery("insert into goods values (1, 'pen', 3), (2, 'ink', 5), (3, 'book', 20)");
        }

        public void Dispose()
        {
            this.db.close();
            File.Delete(this.file);
        }

        [Fact]
        public void OpenWithTextAndCloseAgain()
        {
            OleDbAccess other = new OleDbAccess();
            other.open(this.connText);
            Assert.Equal(3L, other.sqlObject("select count(*) from goods"));
            other.close();
            // Once closed, the object is expected to reject further queries with
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => other.sqlObject("select 1"));
        }

        [Fact]
        public void OpenWithoutTextOpensTheGivenConnection()
        {
            // The connection is handed over unopened, so only the parameterless open can make the
            // next query succeed.
            OleDbAccess shared = new OleDbAccess(new OleDbConnection(this.connText));
            shared.open();
            Assert.Equal("pen", shared.sqlObject("select name from goods where id = 1"));
            shared.close();
        }

        [Fact]
        public void NonQueryCountsTouchedRows()
        {
            // Only pen (3) and ink (5) are under 10, so two rows change and book (20) does not.
            Assert.Equal(2, this.db.sqlNonQuery("update goods set price = price + 1 where price < 10"));
        }

        [Fact]
        public void QueriesReturnAllRows()
        {
            string sqlText = "select name from goods order by id";
            Assert.Equal("ink", this.db.sqlDataSet(sqlText).Tables[0].Rows[1]["name"]);
            Assert.Equal(3, this.db.sqlDataTable(sqlText).Rows.Count);
            Assert.Equal("book", this.db.sqlDataView(sqlText)[2]["name"]);
        }

        [Fact]
        public void PagedViewReturnsOnlyThatPage()
        {
            DataView view = this.db.sqlDataView("select name from goods order by id", 1, 2);
            Assert.Single(view);
            Assert.Equal("book", view[0]["name"]);
        }

        [Fact]
        public void ReaderStepsThroughRowsInOrder()
        {
            OleDbDataReader reader = this.db.sqlDataReader("select name from goods order by id");
            string names = "";
            while (reader.Read()) names += reader["name"] + ",";
            reader.Close();
            Assert.Equal("pen,ink,book,", names);
        }

        [Fact]
        public void ObjectsGiveFirstRowOrNull()
        {
            // Prices above 4 match ink and book, and ordered by id the first is (2, ink, 5), with
            // integer columns read back as long.
            Assert.Equal(new object[] { 2L, "ink", 5L }, this.db.sqlObjects("select * from goods where price > 4 order by id"));
            Assert.Null(this.db.sqlObjects("select * from goods where price > 100"));
        }

        [Fact]
        public void ObjectGivesOneValue()
        {
            Assert.Equal(3L, this.db.sqlObject("select count(*) from goods"));
        }

        [Fact]
        public void AdapterWritesChangesBack()
        {
            OleDbDataAdapter adapter = this.db.sqlAdapter("select * from goods");
            DataTable table = new DataTable();
            adapter.Fill(table);
            table.Rows[0]["name"] = "pencil";
            table.Rows[1].Delete();
            table.Rows.Add(4L, "bag", 30L);
            // Renaming pen, deleting ink and adding bag make one update, one delete and one
            // insert, so three rows are written.
            Assert.Equal(3, adapter.Update(table));
            // Ids 1, 3 and 4 remain, and group_concat joins their names with commas.
            Assert.Equal("pencil,book,bag", this.db.sqlObject("select group_concat(name) from (select name from goods order by id)"));
        }
    }
}
