// Stand-in for Jet's OLE DB provider (System.Data.OleDb), which does not exist on these machines.
// It hands the data layer's Jet SQL to SQLite through Microsoft.Data.Sqlite: Budget.mdb is a
// SQLite file made from DaldaNix.Budget.Data/Budget.sql. Only the members the data layer calls.
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;
        private HashSet<string> _dateColumns;

        /// <summary>
        /// Only "Data Source" is used, relative to the working directory; SQLite has no provider
        /// or password. The file must exist, as with Jet. Each open is a new SQLite connection, so
        /// @@Identity is 0 on it until it inserts a row.
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            var keys = new DbConnectionStringBuilder { ConnectionString = connectionString };
            Sqlite = new SqliteConnection(new SqliteConnectionStringBuilder
            {
                DataSource = (string)keys["Data Source"],
                Mode = SqliteOpenMode.ReadWrite,
                Pooling = false
            }.ToString());
        }

        public ConnectionState State
        {
            get { return Sqlite.State; }
        }

        public void Open()
        {
            Sqlite.Open();
        }

        /// <summary>
        /// Whether the schema declares the column as Date/Time. The schema is read the first time
        /// a statement on this connection needs it, not on every open.
        /// </summary>
        internal bool IsDateColumn(string name)
        {
            if (_dateColumns == null)
            {
                _dateColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                using (var command = Sqlite.CreateCommand())
                {
                    command.CommandText = "SELECT p.name FROM sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table' AND p.type = 'DATETIME';";
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            _dateColumns.Add(reader.GetString(0));
                        }
                    }
                }
            }
            return _dateColumns.Contains(name);
        }

        public void Close()
        {
            Sqlite.Close();
        }

        public void Dispose()
        {
            Sqlite.Dispose();
        }

        public OleDbCommand CreateCommand()
        {
            return new OleDbCommand(this);
        }
    }

    public class OleDbParameter
    {
        public OleDbParameter(string name, object value)
        {
            Value = value;
        }

        public object Value { get; set; }
    }

    /// <summary>
    /// Jet binds parameters by position, so their names are not used.
    /// </summary>
    public class OleDbParameterCollection : List<OleDbParameter>
    {
    }

    public class OleDbCommand
    {
        private static readonly Regex Token = new Regex(@"'(?:[^']|'')*'|#[^#']*#|\[[^\]]*\]|@@\w+|\w+|[?=(),]");
        private static readonly Regex Top = new Regex(@"^\s*SELECT\s+TOP\s+(\d+)\s+(.*?);?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        internal OleDbCommand(OleDbConnection connection)
        {
            Connection = connection;
            Parameters = new OleDbParameterCollection();
        }

        public string CommandText { get; set; }
        public int CommandTimeout { get; set; }
        public OleDbConnection Connection { get; private set; }
        public OleDbParameterCollection Parameters { get; private set; }

        public int ExecuteNonQuery()
        {
            using (var command = ToSqlite())
            {
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar()
        {
            using (var command = ToSqlite())
            using (var reader = command.ExecuteReader())
            {
                return reader.Read() ? JetValue(reader, 0) : null;
            }
        }

        internal SqliteCommand ToSqlite()
        {
            var command = Connection.Sqlite.CreateCommand();
            command.CommandText = Translate(CommandText, Connection.IsDateColumn);
            for (int i = 0; i < Parameters.Count; i++)
            {
                var value = Parameters[i].Value;
                command.Parameters.AddWithValue("@p" + i, value is DateTime ? Sortable((DateTime)value) : value ?? DBNull.Value);
            }
            return command;
        }

        /// <summary>
        /// Rewrites Jet SQL for SQLite: TOP n, #date# literals, [Table.Column] names, positional ?
        /// parameters and @@Identity. A quoted string compared with or written to a Date/Time
        /// column is turned into a date, as Jet does, and every date is kept in one sortable form.
        /// </summary>
        internal static string Translate(string sql, Func<string, bool> isDateColumn)
        {
            var top = Top.Match(sql);
            if (top.Success)
            {
                sql = string.Format("SELECT {0} LIMIT {1};", top.Groups[2].Value, top.Groups[1].Value);
            }
            int parameter = 0, depth = 0, position = 0;
            bool values = false;
            string last = null, beforeLast = null;
            var insertColumns = new List<string>();
            return Token.Replace(sql, match =>
            {
                string token = match.Value, name = token.Trim('[', ']'), result = token;
                if (token == "(") depth++;
                else if (token == ")") depth--;
                else if (token == "," && values && depth == 1) position++;
                else if (token == "?") result = "@p" + parameter++;
                else if (token.StartsWith("@@")) result = "last_insert_rowid()";
                else if (token.StartsWith("#")) result = Quoted(token.Trim('#'), CultureInfo.InvariantCulture);
                else if (token.StartsWith("[") && name.Contains(".")) result = name;
                else if (token.StartsWith("'"))
                {
                    string column = values ? (depth == 1 && position < insertColumns.Count ? insertColumns[position] : null) : (last == "=" ? beforeLast : null);
                    if (column != null && isDateColumn(column))
                    {
                        result = Quoted(token.Substring(1, token.Length - 2), CultureInfo.CurrentCulture);
                    }
                }
                else if (token.Equals("VALUES", StringComparison.OrdinalIgnoreCase)) values = true;
                if (depth == 1 && !values && (char.IsLetter(token[0]) || token[0] == '['))
                {
                    insertColumns.Add(name);
                }
                beforeLast = last;
                last = name;
                return result;
            });
        }

        private static string Quoted(string text, IFormatProvider culture)
        {
            DateTime date;
            return "'" + (DateTime.TryParse(text, culture, DateTimeStyles.None, out date) ? Sortable(date) : text) + "'";
        }

        private static string Sortable(DateTime date)
        {
            return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Types a value as Jet gives it: Yes/No as Boolean, Date/Time as DateTime, money (REAL,
        /// also a SUM of it) as Decimal, whole numbers as Int32, text as String.
        /// </summary>
        internal static object JetValue(SqliteDataReader reader, int i)
        {
            if (reader.IsDBNull(i)) return DBNull.Value;
            switch (reader.GetDataTypeName(i).ToUpperInvariant())
            {
                case "BIT": return reader.GetBoolean(i);
                case "DATETIME": return DateTime.Parse(reader.GetString(i), CultureInfo.InvariantCulture);
                case "REAL": return reader.GetDecimal(i);
                case "INTEGER": return reader.GetInt32(i);
                default: return reader.GetString(i);
            }
        }
    }

    public class OleDbDataAdapter
    {
        private readonly OleDbCommand _command;

        public OleDbDataAdapter(OleDbCommand command)
        {
            _command = command;
        }

        public int Fill(DataSet dataSet)
        {
            var rows = new List<object[]>();
            string[] names;
            using (var command = _command.ToSqlite())
            using (var reader = command.ExecuteReader())
            {
                names = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToArray();
                while (reader.Read())
                {
                    rows.Add(Enumerable.Range(0, names.Length).Select(i => OleDbCommand.JetValue(reader, i)).ToArray());
                }
            }
            var table = dataSet.Tables.Add();
            for (int i = 0; i < names.Length; i++)
            {
                // A column takes the type its values have, as Jet's would; one with none is Object.
                var types = rows.Select(row => row[i]).Where(value => value != DBNull.Value).Select(value => value.GetType()).Distinct().ToList();
                table.Columns.Add(names[i], types.Count == 1 ? types[0] : typeof(object));
            }
            foreach (var row in rows)
            {
                table.Rows.Add(row);
            }
            return rows.Count;
        }
    }
}
