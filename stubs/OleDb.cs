// 替身：代替只在 Windows 上才有的 OLE DB 提供程序，把 SQL 交给一个 SQLite 文件执行
namespace System.Data.OleDb
{
    using System.Data.Common;
    using Microsoft.Data.Sqlite;

    public class OleDbConnection : SqliteConnection
    {
        /// <summary>
        /// 去掉连接字符串里 SQLite 不认的 Provider，连接 Data Source 指定的文件
        /// </summary>
        /// <param name="connText">OLE DB 连接字符串</param>
        public OleDbConnection(string connText)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connText;
            builder.Remove("Provider");
            this.ConnectionString = builder.ConnectionString;
        }
    }

    public class OleDbCommand : SqliteCommand
    {
        public OleDbCommand() { }

        public OleDbCommand(string sqlText, OleDbConnection conn) : base(sqlText, conn) { }

        public new OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(base.ExecuteReader());
        }
    }

    /// <summary>
    /// This wraps a SqliteDataReader and, unlike the real OleDbDataReader, is not a DbDataReader
    /// and offers only these five public members, with no ordinal indexer and no typed getters.
    /// </summary>
    public class OleDbDataReader
    {
        private SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader) { this.reader = reader; }

        public int FieldCount
        {
            get { return this.reader.FieldCount; }
        }

        public object this[string name]
        {
            get { return this.reader[name]; }
        }

        public bool Read() { return this.reader.Read(); }

        public int GetValues(object[] values) { return this.reader.GetValues(values); }

        public void Close() { this.reader.Close(); }
    }

    public class OleDbDataAdapter : DbDataAdapter
    {
        public event EventHandler<RowUpdatingEventArgs> RowUpdating;

        public OleDbDataAdapter() { }

        public OleDbDataAdapter(string sqlText, OleDbConnection conn)
        {
            this.SelectCommand = new OleDbCommand(sqlText, conn);
        }

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            if (this.RowUpdating != null) this.RowUpdating(this, value);
        }
    }

    public class OleDbCommandBuilder : DbCommandBuilder
    {
        public OleDbCommandBuilder(OleDbDataAdapter adapter) { this.DataAdapter = adapter; }

        /// <summary>
        /// DbCommandBuilder 把 Size 设为 0，而 SQLite 会按 Size 截断文本，所以改回 -1
        /// </summary>
        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
            parameter.Size = -1;
        }

        protected override string GetParameterName(int parameterOrdinal) { return "@p" + parameterOrdinal; }

        protected override string GetParameterName(string parameterName) { return "@" + parameterName; }

        protected override string GetParameterPlaceholder(int parameterOrdinal) { return "@p" + parameterOrdinal; }

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            OleDbDataAdapter oleDbAdapter = (OleDbDataAdapter)adapter;
            if (adapter == this.DataAdapter) oleDbAdapter.RowUpdating -= this.RowUpdatingHandler;
            else oleDbAdapter.RowUpdating += this.RowUpdatingHandler;
        }

        private void RowUpdatingHandler(object sender, RowUpdatingEventArgs e) { this.RowUpdatingHandler(e); }
    }
}
