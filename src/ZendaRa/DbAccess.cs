using Mono.Data.Sqlite;

namespace ZendaRa
{
    /// <summary>
    /// The game's SQLite database. Values go in as parameters; a condition string is appended as
    /// the caller gives it.
    /// </summary>
    public class DbAccess
    {
        private readonly SqliteConnection connection;

        public DbAccess(string connectionString)
        {
            connection = new SqliteConnection(connectionString);
            connection.Open();
        }

        private SqliteCommand CreateCommand(string sql, object[] values)
        {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; values != null && i < values.Length; i++)
            {
                command.Parameters.Add(new SqliteParameter("@p" + i, values[i]));
            }
            return command;
        }

        /// <summary>
        /// "column=@pN" for each column, N its index, naming the value parameter that goes with it.
        /// </summary>
        private static string[] ColumnTests(string[] columns)
        {
            string[] tests = new string[columns.Length];
            for (int i = 0; i < columns.Length; i++)
            {
                tests[i] = columns[i] + "=@p" + i;
            }
            return tests;
        }

        /// <summary>
        /// Runs SQL without values, such as the schema.
        /// </summary>
        public void ExecuteNonQuery(string sql)
        {
            using (SqliteCommand command = CreateCommand(sql, null))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// "SELECT * FROM " + table + condition, so the condition brings its own WHERE.
        /// </summary>
        public SqliteDataReader ReadFullTable(string tableName, string condition)
        {
            return CreateCommand("SELECT * FROM " + tableName + condition, null).ExecuteReader();
        }

        /// <summary>
        /// Sets the columns on the rows that the condition (" id=0") picks; returns how many changed.
        /// </summary>
        public int UpdateInto(string tableName, string[] columns, int[] values, string condition)
        {
            object[] boxed = new object[values.Length];
            values.CopyTo(boxed, 0);
            return Update(tableName, columns, boxed, condition);
        }

        public int UpdateInto(string tableName, string[] columns, string[] values, string condition)
        {
            return Update(tableName, columns, values, condition);
        }

        private int Update(string tableName, string[] columns, object[] values, string condition)
        {
            string sql = "UPDATE " + tableName + " SET " + string.Join(",", ColumnTests(columns)) + " WHERE" + condition;
            using (SqliteCommand command = CreateCommand(sql, values))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Inserts one row; the caller disposes the reader.
        /// </summary>
        public SqliteDataReader InsertIntoSpecific(string tableName, string[] columns, string[] values)
        {
            string[] names = new string[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                names[i] = "@p" + i;
            }
            string sql = "INSERT INTO " + tableName + " (" + string.Join(",", columns) + ") VALUES (" + string.Join(",", names) + ")";
            return CreateCommand(sql, values).ExecuteReader();
        }

        /// <summary>
        /// Deletes the rows whose columns equal the values.
        /// </summary>
        public int Delete(string tableName, string[] columns, string[] values)
        {
            using (SqliteCommand command = CreateCommand("DELETE FROM " + tableName + " WHERE " + string.Join(" AND ", ColumnTests(columns)), values))
            {
                return command.ExecuteNonQuery();
            }
        }

        public void DeleteContents(string tableName)
        {
            ExecuteNonQuery("DELETE FROM " + tableName);
        }

        /// <summary>
        /// The row id that the last insert on this connection got.
        /// </summary>
        public string GetLastInsertRowId()
        {
            using (SqliteCommand command = CreateCommand("SELECT last_insert_rowid()", null))
            {
                return command.ExecuteScalar() + string.Empty;
            }
        }
    }
}
