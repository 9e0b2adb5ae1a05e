/*
 * Runs the library end to end on one connection string: creates the goods table if it is absent,
 * adds a pen row, prints every row and then the row count, and closes.
 */
namespace QuickStart
{
    using System;
    using System.Data;
    using jalreLia;

    public class Program
    {
        public static void Main()
        {
            OleDbAccess db = new OleDbAccess("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=sales.db");
            db.sqlNonQuery("create table if not exists goods (id integer primary key, name text, price integer)");
            // This runs on every start, so each run adds one more pen row to the table.
            db.sqlNonQuery("insert into goods (name, price) values ('pen', 3)");
            foreach (DataRow row in db.sqlDataTable("select id, name, price from goods").Rows)
            {
                Console.WriteLine(row["id"] + " " + row["name"] + " " + row["price"]);
            }
            Console.WriteLine("count: " + db.sqlObject("select count(*) from goods"));
            db.close();
        }
    }
}
