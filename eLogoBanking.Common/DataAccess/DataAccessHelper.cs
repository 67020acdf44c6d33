/*
 * Runs parameterised SQL against one SQLite file, opening a new connection for each call and
 * disposing it, along with the command and reader, before returning. Every public method builds
 * its command through CreateCommand from the SQL and an optional parameter object. GetDataTable
 * first buffers all rows as raw values, then creates columns whose types ColumnType picks from
 * those buffered values, and only then adds the rows. No state is kept between calls except the
 * connection string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mono.Data.Sqlite;

namespace eLogoBanking.Common.DataAccess
{
    /// <summary>
    /// Parameterised SQL over one SQLite file. Parameters are given as an anonymous object:
    /// each public property P becomes @P (null becomes DBNull).
    /// </summary>
    public class DataAccessHelper
    {
        private readonly string _connectionString;

        public DataAccessHelper(string databaseFile)
        {
            // The file path is appended as given, and Open builds a fresh connection from this
            // string on every call.
            _connectionString = "Data Source=" + databaseFile;
        }

        public DataTable GetDataTable(string sql, object parameters = null)
        {
            using (var connection = Open())
            using (var command = CreateCommand(connection, sql, parameters))
            using (var reader = command.ExecuteReader())
            {
                // Rows are buffered before any column exists because a column's type can only be
                // chosen once all of its values are known.
                var rows = new List<object[]>();
                while (reader.Read())
                {
                    var values = new object[reader.FieldCount];
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        // NULL cells become DBNull.Value so that ColumnType can skip them and the
                        // DataTable accepts them in a column of any type.
                        values[i] = reader.IsDBNull(i) ? DBNull.Value : reader.GetValue(i);
                    }
                    rows.Add(values);
                }
                var table = new DataTable();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string name = reader.GetName(i);
                    // DataTable refuses repeated column names, so a repeated result name gets
                    // underscores until it is unique: two columns named ID become ID and ID_.
                    while (table.Columns.Contains(name))
                    {
                        name += "_";
                    }
                    table.Columns.Add(name, ColumnType(rows, i));
                }
                foreach (var values in rows)
                {
                    // The object array fills the columns by position, in the order they were added
                    // above.
                    table.Rows.Add(values);
                }
                return table;
            }
        }

        public int ExecuteNonQuery(string sql, object parameters = null)
        {
            using (var connection = Open())
            using (var command = CreateCommand(connection, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>The first column of the first row; null when there is none or it is NULL.</summary>
        public object ExecuteScalar(string sql, object parameters = null)
        {
            using (var connection = Open())
            using (var command = CreateCommand(connection, sql, parameters))
            {
                object value = command.ExecuteScalar();
                // Callers such as VoucherTypeTable only test for null, so a query with no row and
                // a NULL cell reach them the same way.
                return value == DBNull.Value ? null : value;
            }
        }

        private SqliteConnection Open()
        {
            var connection = new SqliteConnection(_connectionString);
            connection.Open();
            return connection;
        }

        private static SqliteCommand CreateCommand(SqliteConnection connection, string sql, object parameters)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            if (parameters != null)
            {
                foreach (var property in parameters.GetType().GetProperties())
                {
                    // Every public property is added, even one the SQL never names. For example,
                    // new { Id = "x" } binds @Id to "x".
                    command.Parameters.AddWithValue("@" + property.Name, property.GetValue(parameters, null) ?? DBNull.Value);
                }
            }
            return command;
        }

        /// <summary>
        /// SQLite types values per row: one type when all values agree, double when they mix
        /// numbers, else object.
        /// </summary>
        private static Type ColumnType(List<object[]> rows, int column)
        {
            // For example, a column holding 1L, 2.5 and NULL yields the types Int64 and Double,
            // both numeric, so it becomes double; 1L together with "a" gives object.
            var types = rows.Select(r => r[column]).Where(v => v != DBNull.Value).Select(v => v.GetType()).Distinct().ToList();
            // A column that has no rows, or only NULLs, gives object.
            if (types.Count == 0)
            {
                return typeof(object);
            }
            if (types.Count == 1)
            {
                return types[0];
            }
            if (types.All(t => t == typeof(long) || t == typeof(int) || t == typeof(double) || t == typeof(decimal)))
            {
                return typeof(double);
            }
            return typeof(object);
        }
    }
}
