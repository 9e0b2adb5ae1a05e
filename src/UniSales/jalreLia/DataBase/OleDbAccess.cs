/*
 * Runs SQL text against one OleDb connection held in a field and returns the result as an
 * affected-row count, a filled DataSet, DataView or DataTable, an open reader, a first-row array
 * or a scalar. The connection comes from a connection string (opened at once), from an existing
 * connection (used as given), or, with the parameterless constructor, from a later open(connText)
 * call. Every query method builds its command or adapter on that shared connection, so the
 * command-based ones need it open first. Callers finish with close().
 */
namespace jalreLia
{
    using System.Data;
    using System.Data.OleDb;
    using System.Data.Common;

    public class OleDbAccess
    {
        #region Instance variables
        /// <summary>
        /// Shared by every method; it stays null after the parameterless constructor until
        /// open(connText) is called.
        /// </summary>
        private OleDbConnection dbConn;
        #endregion

        #region Constructors
        /// <summary>
        /// 没有指定数据库连接的数据库连接对象
        /// </summary>
        public OleDbAccess() { }

        /// <summary>
        /// 该构造方法为新建数据库连接对象
        /// </summary>
        /// <param name="connText">连接字符串</param>
        public OleDbAccess(string connText)
        {
            // The connection is opened here, so a bad connection string makes the constructor
            // throw.
            this.dbConn = new OleDbConnection(connText);
            this.dbConn.Open();
        }

        /// <summary>
        /// 该构造方法为根据已经存在的连接构造的对象
        /// 可以实现对对象连接的有效利用
        /// </summary>
        /// <param name="conn">已经存在的连接</param>
        public OleDbAccess(OleDbConnection conn) { this.dbConn = conn; }
        #endregion

        #region Instance methods
        /// <summary>
        /// 该方法为打开数据库连接
        /// </summary>
        /// <param name="connText">连接字符串</param>
        public void open(string connText)
        {
            // Replaces whatever connection was held before with a new, opened one.
            this.dbConn = new OleDbConnection(connText);
            this.dbConn.Open();
        }

        /// <summary>
        /// 该方法为打开已有的数据库连接
        /// </summary>
        public void open()
        {
            // Reopens the held connection; with no connection set it does nothing.
            if (this.dbConn != null) this.dbConn.Open();
        }

        /// <summary>
        /// 执行sqlText并返回影响的行数
        /// </summary>
        /// <param name="sqlText">命令字符串</param>
        public int sqlNonQuery(string sqlText)
        {
            // ExecuteNonQuery returns the affected-row count for data changes.
            OleDbCommand cmd = new OleDbCommand(sqlText, this.dbConn);
            return cmd.ExecuteNonQuery();
        }

        /// <summary>
        /// 执行sqlText并返回DataSet结果集
        /// </summary>
        /// <param name="sqlText">命令字符串</param>
        public DataSet sqlDataSet(string sqlText)
        {
            DataSet ds = new DataSet();
            OleDbDataAdapter adapter = new OleDbDataAdapter(sqlText, this.dbConn);
            adapter.Fill(ds);
            return ds;
        }

        /// <summary>
        /// 执行sqlText并返回DataView结果集
        /// </summary>
        /// <param name="sqlText">命令字符串</param>
        public DataView sqlDataView(string sqlText)
        {
            DataSet ds = new DataSet();
            OleDbDataAdapter adapter = new OleDbDataAdapter(sqlText, this.dbConn);
            adapter.Fill(ds);
            // Only the first result table is exposed, through its default view, which can be
            // sorted or filtered without a new query.
            return ds.Tables[0].DefaultView;
        }

        /// <summary>
        /// 执行sqlText并根据页面大小返回DataView结果集
        /// </summary>
        /// <param name="sqlText">命令字符串</param>
        /// <param name="currentPage">当前页面</param>
        /// <param name="pageSize">页面显示数量</param>
        public DataView sqlDataView(string sqlText, int currentPage, int pageSize)
        {
            DataSet ds = new DataSet();
            OleDbDataAdapter adapter = new OleDbDataAdapter(sqlText, this.dbConn);
            // currentPage counts from zero: with pageSize 10, page 0 takes rows 0–9 and page 2
            // skips 20 rows and takes up to 10. The rows are loaded into a table named by the
            // literal "sqlText".
            adapter.Fill(ds, pageSize * currentPage, pageSize, "sqlText");
            return ds.Tables[0].DefaultView;
        }

        /// <summary>
        /// 执行命令，返回DataReader
        /// </summary>
        /// <param name="sqlText">命令字符串</param>
        public OleDbDataReader sqlDataReader(string sqlText)
        {
            OleDbCommand cmd = new OleDbCommand(sqlText, this.dbConn);
            // The reader keeps the connection busy until the caller closes it.
            return cmd.ExecuteReader();
        }

        /// <summary>
        /// 执行命令，返回DataTable
        /// </summary>
        /// <param name="sqlText">命令字符串</param>
        public DataTable sqlDataTable(string sqlText)
        {
            DataTable dt = new DataTable();

            OleDbDataAdapter adapter = new OleDbDataAdapter(sqlText, this.dbConn);

            adapter.Fill(dt);

            return dt;
        }

        /// <summary>
        /// 根据尽量详细的命令字符串返回一个数据适配器
        /// 可以实现对数据库记录的修改
        /// </summary>
        /// <param name="sqlText">命令字符串</param>
        public OleDbDataAdapter sqlAdapter(string sqlText)
        {
            OleDbDataAdapter adapter = new OleDbDataAdapter();

            //设置数据适配器的各个命令对象
            OleDbCommand cmd = new OleDbCommand();

            cmd.CommandType = CommandType.Text;

            cmd.CommandText = sqlText;

            cmd.Connection = this.dbConn;

            adapter.SelectCommand = cmd;
            // The builder attaches to the adapter and derives insert, update and delete commands
            // from the select text when Update is called. This needs a single-table query that
            // returns key columns.
            OleDbCommandBuilder cmdBuilder = new OleDbCommandBuilder(adapter);

            return adapter;
        }
        /// <summary>
        /// 执行sqlText并返回第一行的对象数组
        /// </summary>
        /// <param name="sqlText">命令字符串</param>
        public object[] sqlObjects(string sqlText)
        {
            object[] objs;
            OleDbCommand cmd = new OleDbCommand(sqlText, this.dbConn);
            OleDbDataReader reader = cmd.ExecuteReader();
            // When the query returns no rows, null is returned rather than an empty array.
            if (reader.Read())
            {
                objs = new object[reader.FieldCount];
                reader.GetValues(objs);
            }
            else
                objs = null;
            // The reader is closed so the shared connection can run the next command.
            reader.Close();
            return objs;
        }

        /// <summary>
        /// 执行sqlText并返回对象
        /// </summary>
        /// <param name="sqlText">命令字符串</param>
        public object sqlObject(string sqlText)
        {
            object temObj;
            OleDbCommand cmd = new OleDbCommand(sqlText, this.dbConn);
            // Yields the first column of the first row, null when there are no rows, and DBNull
            // for a database null.
            temObj = cmd.ExecuteScalar();
            cmd.Dispose();
            return temObj;
        }

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public void close()
        {
            // Close leaves the object reusable: open() can reopen the same connection.
            if (this.dbConn != null) this.dbConn.Close();
        }
        #endregion

    }

}
