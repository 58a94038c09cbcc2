// Stand-in for System.Data.SqlServerCe (SQL Server Compact, Windows-only): the ADO.NET members that
// IRDatabaseLib.DatabaseIO and the word database call, over SQLite (Mono.Data.Sqlite). A ".sdf" file here
// is an SQLite database. Integer values come back as Int32 where they fit, as SQL CE's int columns do.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    #region Connection
    public class SqlCeConnection : IDisposable
    {
        internal SqliteConnection Inner;

        public SqlCeConnection()
        {
        }

        public SqlCeConnection(string connectionStringArg)
        {
            ConnectionString = connectionStringArg;
        }

        public string ConnectionString { get; set; }

        public string DataSource
        {
            get
            {
                Match m = Regex.Match(ConnectionString ?? "", @"Data Source\s*=\s*(?:""([^""]*)""|'([^']*)'|([^;]*))", RegexOptions.IgnoreCase);
                return m.Success ? (m.Groups[1].Value + m.Groups[2].Value + m.Groups[3].Value).Trim() : "";
            }
        }

        public ConnectionState State
        {
            get { return Inner == null ? ConnectionState.Closed : Inner.State; }
        }

        /// <summary>
        /// Opens the database file; like SQL CE it fails when the file does not exist.
        /// </summary>
        public void Open()
        {
            string path = FindFile(DataSource);
            if (path == null)
                throw new SqlCeException("Het databasebestand kan niet gevonden worden: " + DataSource, new FileNotFoundException(null, DataSource));
            Match timeout = Regex.Match(ConnectionString, @"Default Lock Timeout\s*=\s*""?(\d+)", RegexOptions.IgnoreCase);
            // SQL CE reads Default Lock Timeout in milliseconds, but here it becomes whole seconds
            // for SQLite: 2500 gives 2, 300 gives 1, and a connection string without the key waits
            // 5 seconds.
            int seconds = timeout.Success ? Math.Max(1, int.Parse(timeout.Groups[1].Value) / 1000) : 5;
            try
            {
                Inner = new SqliteConnection("Data Source=" + path + ";Version=3;FailIfMissing=True;Default Timeout=" + seconds);
                Inner.Open();
            }
            catch (SqliteException ex)
            {
                Inner = null;
                throw new SqlCeException(ex.Message, ex);
            }
        }

        public void Close()
        {
            if (Inner != null)
            {
                Inner.Close();
                Inner.Dispose();
                Inner = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Turns a Windows path (backslashes, any letter case) into the existing file on this machine.
        /// </summary>
        internal static string FindFile(string pathArg)
        {
            string path = Path.DirectorySeparatorChar == '/' ? pathArg.Replace('\\', '/') : pathArg;
            if (File.Exists(path) || Path.DirectorySeparatorChar != '/')
                return File.Exists(path) ? Path.GetFullPath(path) : null;
            string found = path.StartsWith("/") ? "/" : Directory.GetCurrentDirectory();
            foreach (string part in path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string next = Path.Combine(found, part);
                if (!File.Exists(next) && !Directory.Exists(next))
                {
                    if (!Directory.Exists(found))
                        return null;
                    next = null;
                    foreach (string entry in Directory.GetFileSystemEntries(found))
                        if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase))
                            next = entry;
                    if (next == null)
                        return null;
                }
                found = next;
            }
            return File.Exists(found) ? found : null;
        }
    }
    #endregion

    #region Command and parameters
    public class SqlCeParameter
    {
        public SqlCeParameter(string nameArg, object valueArg)
        {
            ParameterName = nameArg;
            Value = valueArg;
        }

        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public class SqlCeParameterCollection : Collection<SqlCeParameter>
    {
        public SqlCeParameter AddWithValue(string nameArg, object valueArg)
        {
            SqlCeParameter parameter = new SqlCeParameter(nameArg, valueArg);
            Add(parameter);
            return parameter;
        }
    }

    public class SqlCeCommand : IDisposable
    {
        public SqlCeCommand()
        {
            Parameters = new SqlCeParameterCollection();
        }

        public SqlCeCommand(string commandTextArg) : this()
        {
            CommandText = commandTextArg;
        }

        public SqlCeCommand(string commandTextArg, SqlCeConnection connectionArg) : this(commandTextArg)
        {
            Connection = connectionArg;
        }

        public string CommandText { get; set; }
        public SqlCeConnection Connection { get; set; }
        public SqlCeParameterCollection Parameters { get; private set; }

        public SqlCeDataReader ExecuteReader()
        {
            return Run(command => new SqlCeDataReader(command.ExecuteReader()));
        }

        public int ExecuteNonQuery()
        {
            return Run(command => command.ExecuteNonQuery());
        }

        public object ExecuteScalar()
        {
            return Run(command => SqlCeDataReader.ToCeValue(command.ExecuteScalar()));
        }

        /// <summary>
        /// Unlike SQL CE's command, disposing this one releases nothing; each call through Run
        /// builds its own SqliteCommand, and that command is not disposed either.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Builds the SQLite command with only the parameters its text names (the callers keep extra
        /// ones bound between statements) and turns SQLite errors into SqlCeException.
        /// </summary>
        private T Run<T>(Func<SqliteCommand, T> actionArg)
        {
            if (Connection == null || Connection.Inner == null)
                throw new InvalidOperationException("De databaseverbinding is niet geopend.");
            SqliteCommand command = new SqliteCommand(CommandText, Connection.Inner);
            foreach (SqlCeParameter parameter in Parameters)
            {
                string name = parameter.ParameterName.TrimStart('@', ':', '$');
                if (Regex.IsMatch(CommandText, @"[@:$]" + Regex.Escape(name) + @"\b", RegexOptions.IgnoreCase))
                    command.Parameters.Add(new SqliteParameter("@" + name, parameter.Value ?? DBNull.Value));
            }
            try
            {
                return actionArg(command);
            }
            catch (SqliteException ex)
            {
                throw new SqlCeException(ex.Message, ex);
            }
        }
    }
    #endregion

    #region Reader and adapter
    public class SqlCeDataReader : DbDataReader
    {
        private readonly SqliteDataReader inner;

        internal SqlCeDataReader(SqliteDataReader innerArg)
        {
            inner = innerArg;
        }

        internal static object ToCeValue(object valueArg)
        {
            // Any integer that fits in int comes back as Int32, including values from a bigint
            // column, for which SQL CE returns Int64.
            if (valueArg is long && (long)valueArg >= int.MinValue && (long)valueArg <= int.MaxValue)
                return (int)(long)valueArg;
            return valueArg;
        }

        public override object this[int ordinalArg] { get { return GetValue(ordinalArg); } }
        public override object this[string nameArg] { get { return GetValue(GetOrdinal(nameArg)); } }
        public override int Depth { get { return inner.Depth; } }
        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override bool Read() { return inner.Read(); }
        public override bool NextResult() { return inner.NextResult(); }
        public override void Close() { inner.Close(); }
        public override string GetName(int ordinalArg) { return inner.GetName(ordinalArg); }
        public override string GetDataTypeName(int ordinalArg) { return inner.GetDataTypeName(ordinalArg); }
        public override object GetValue(int ordinalArg) { return ToCeValue(inner.GetValue(ordinalArg)); }
        public override bool IsDBNull(int ordinalArg) { return inner.IsDBNull(ordinalArg); }
        public override bool GetBoolean(int ordinalArg) { return Convert.ToBoolean(GetValue(ordinalArg)); }
        public override byte GetByte(int ordinalArg) { return Convert.ToByte(GetValue(ordinalArg)); }
        public override char GetChar(int ordinalArg) { return Convert.ToChar(GetValue(ordinalArg)); }
        public override short GetInt16(int ordinalArg) { return Convert.ToInt16(GetValue(ordinalArg)); }
        public override int GetInt32(int ordinalArg) { return Convert.ToInt32(GetValue(ordinalArg)); }
        public override long GetInt64(int ordinalArg) { return Convert.ToInt64(GetValue(ordinalArg)); }
        public override float GetFloat(int ordinalArg) { return Convert.ToSingle(GetValue(ordinalArg)); }
        public override double GetDouble(int ordinalArg) { return Convert.ToDouble(GetValue(ordinalArg)); }
        public override decimal GetDecimal(int ordinalArg) { return Convert.ToDecimal(GetValue(ordinalArg)); }
        public override DateTime GetDateTime(int ordinalArg) { return inner.GetDateTime(ordinalArg); }
        public override Guid GetGuid(int ordinalArg) { return inner.GetGuid(ordinalArg); }
        public override string GetString(int ordinalArg) { return Convert.ToString(GetValue(ordinalArg)); }
        public override long GetBytes(int ordinalArg, long offsetArg, byte[] bufferArg, int bufferOffsetArg, int lengthArg) { return inner.GetBytes(ordinalArg, offsetArg, bufferArg, bufferOffsetArg, lengthArg); }
        public override long GetChars(int ordinalArg, long offsetArg, char[] bufferArg, int bufferOffsetArg, int lengthArg) { return inner.GetChars(ordinalArg, offsetArg, bufferArg, bufferOffsetArg, lengthArg); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override DataTable GetSchemaTable() { return inner.GetSchemaTable(); }

        public override Type GetFieldType(int ordinalArg)
        {
            Type type = inner.GetFieldType(ordinalArg);
            // Every SQLite integer column reports Int32 here, even one declared bigint, where SQL
            // CE reports Int64; Fill gives new DataTable columns this type.
            return type == typeof(long) ? typeof(int) : type;
        }

        public override int GetValues(object[] valuesArg)
        {
            int count = Math.Min(valuesArg.Length, FieldCount);
            for (int i = 0; i < count; i++)
                valuesArg[i] = GetValue(i);
            return count;
        }

        /// <summary>
        /// Column names match ignoring case, as in SQL CE; an unknown name throws IndexOutOfRangeException.
        /// </summary>
        public override int GetOrdinal(string nameArg)
        {
            for (int i = 0; i < FieldCount; i++)
                if (string.Equals(GetName(i), nameArg, StringComparison.OrdinalIgnoreCase))
                    return i;
            throw new IndexOutOfRangeException(nameArg);
        }
    }

    public class SqlCeDataAdapter : IDisposable
    {
        public SqlCeDataAdapter(SqlCeCommand selectCommandArg)
        {
            SelectCommand = selectCommandArg;
        }

        public SqlCeCommand SelectCommand { get; set; }

        /// <summary>
        /// Adds the rows of the select command to the table, creating the columns it lacks.
        /// </summary>
        public int Fill(DataTable tableArg)
        {
            int rows = 0;
            using (SqlCeDataReader reader = SelectCommand.ExecuteReader())
            {
                int[] columns = new int[reader.FieldCount];
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    string name = reader.GetName(i);
                    while (tableArg.Columns.Contains(name) && Array.IndexOf(columns, tableArg.Columns.IndexOf(name) + 1) >= 0)
                        name += "1";
                    if (!tableArg.Columns.Contains(name))
                        tableArg.Columns.Add(name, reader.GetFieldType(i));
                    columns[i] = tableArg.Columns.IndexOf(name) + 1;
                }
                tableArg.BeginLoadData();
                while (reader.Read())
                {
                    DataRow row = tableArg.NewRow();
                    for (int i = 0; i < columns.Length; i++)
                        row[columns[i] - 1] = reader.GetValue(i);
                    tableArg.Rows.Add(row);
                    rows++;
                }
                tableArg.EndLoadData();
            }
            return rows;
        }

        public void Dispose()
        {
        }
    }
    #endregion

    public class SqlCeException : DbException
    {
        public SqlCeException(string messageArg, Exception innerArg) : base(messageArg, innerArg)
        {
        }
    }
}
