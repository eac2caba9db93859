// STAND-IN: a small replacement for the SQL Server Compact data provider (System.Data.SqlServerCe),
// which is Windows-only native code. Only the members that this project's code calls are here, and
// the real work is handed to SQLite through Mono.Data.Sqlite: the .sdf file named by "Data Source"
// is a SQLite file. The connection string's Password is accepted and NOT enforced.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	#region SqlCeConnection
	/// <summary>
	/// Connexion à un fichier .sdf (fichier SQLite). Le fichier doit exister.
	/// </summary>
	public sealed class SqlCeConnection : DbConnection
	{
		private string _connectionString;
		private string _dataSource;
		internal SqliteConnection Inner;

		public SqlCeConnection() { }

		public SqlCeConnection(string connectionString)
		{
			ConnectionString = connectionString;
		}

		public override string ConnectionString
		{
			get { return _connectionString; }
			set
			{
				_connectionString = value;
				DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = value };
				object dataSource;
				_dataSource = builder.TryGetValue("Data Source", out dataSource) ? (string)dataSource : null;
				// The password ("Password" or "Pwd") is accepted and not enforced.
				DbConnectionStringBuilder sqlite = new DbConnectionStringBuilder();
				sqlite["Data Source"] = _dataSource;
				// FailIfMissing turns a missing file into an error on Open. An existing empty
				// file, such as the one File.Create leaves, opens as an empty SQLite database. SQL
				// Server Compact accepts only a database file made by its own engine.
				sqlite["FailIfMissing"] = "True";
				sqlite["Default Timeout"] = "30";
				Inner = new SqliteConnection(sqlite.ConnectionString);
			}
		}

		public override string Database { get { return _dataSource; } }
		public override string DataSource { get { return _dataSource; } }
		/// <summary>
		/// This is a fixed string. SQL Server Compact reports the full build number of the engine
		/// that opened the file.
		/// </summary>
		public override string ServerVersion { get { return "4.0"; } }
		public override ConnectionState State { get { return Inner.State; } }
		public override void Open() { Inner.Open(); }
		public override void Close() { Inner.Close(); }
		public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }

		protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
		{
			return new SqlCeTransaction(this, Inner.BeginTransaction());
		}

		protected override DbCommand CreateDbCommand()
		{
			return new SqlCeCommand(null, this);
		}

		/// <summary>
		/// "Columns" only, restrictions {catalog, schema, table}: one row a column of the table, in
		/// column order.
		/// </summary>
		public override DataTable GetSchema(string collectionName, string[] restrictionValues)
		{
			if (!string.Equals(collectionName, "Columns", StringComparison.OrdinalIgnoreCase))
				throw new NotSupportedException(collectionName);
			DataTable schema = new DataTable("Columns");
			schema.Columns.Add("TABLE_NAME", typeof(string));
			schema.Columns.Add("COLUMN_NAME", typeof(string));
			schema.Columns.Add("ORDINAL_POSITION", typeof(int));
			schema.Columns.Add("DATA_TYPE", typeof(string));
			string table = restrictionValues != null && restrictionValues.Length > 2 ? restrictionValues[2] : null;
			using (SqliteCommand cmd = new SqliteCommand("select name, cid, type from pragma_table_info(@table) order by cid", Inner))
			{
				cmd.Parameters.Add(new SqliteParameter("@table", table));
				using (IDataReader dr = cmd.ExecuteReader())
					while (dr.Read())
						schema.Rows.Add(table, dr.GetString(0), Convert.ToInt32(dr.GetValue(1)) + 1, dr.GetString(2));
			}
			return schema;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && Inner != null)
				Inner.Dispose();
			base.Dispose(disposing);
		}
	}
	#endregion

	#region SqlCeTransaction
	public sealed class SqlCeTransaction : DbTransaction
	{
		private readonly SqlCeConnection _connection;
		internal readonly SqliteTransaction Inner;

		internal SqlCeTransaction(SqlCeConnection connection, SqliteTransaction inner)
		{
			_connection = connection;
			Inner = inner;
		}

		protected override DbConnection DbConnection { get { return _connection; } }
		public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
		public override void Commit() { Inner.Commit(); }
		public override void Rollback() { Inner.Rollback(); }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Inner.Dispose();
			base.Dispose(disposing);
		}
	}
	#endregion

	#region SqlCeParameter
	public sealed class SqlCeParameter : DbParameter
	{
		private DbType? _dbType;

		public SqlCeParameter() { }

		public SqlCeParameter(string parameterName, object value)
		{
			ParameterName = parameterName;
			Value = value;
		}

		/// <summary>
		/// Left unset, the type follows the value, as SQLite binds it.
		/// </summary>
		public override DbType DbType
		{
			// When no type has been set, this reads as Object here. The SQL Server Compact
			// parameter reports a type inferred from Value instead.
			get { return _dbType ?? DbType.Object; }
			set { _dbType = value; }
		}

		internal bool HasDbType { get { return _dbType.HasValue; } }
		public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
		public override bool IsNullable { get; set; }
		public override string ParameterName { get; set; }
		public override int Size { get; set; }
		public override string SourceColumn { get; set; }
		public override bool SourceColumnNullMapping { get; set; }
		public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
		public override object Value { get; set; }
		public override void ResetDbType() { _dbType = null; }
	}
	#endregion

	#region SqlCeParameterCollection
	public sealed class SqlCeParameterCollection : DbParameterCollection
	{
		private readonly List<SqlCeParameter> _items = new List<SqlCeParameter>();

		/// <summary>
		/// Ajoute un paramètre nommé avec sa valeur et le retourne.
		/// </summary>
		public SqlCeParameter Add(string parameterName, object value)
		{
			SqlCeParameter parameter = new SqlCeParameter(parameterName, value);
			_items.Add(parameter);
			return parameter;
		}

		public new SqlCeParameter this[string parameterName]
		{
			get { return _items[IndexOf(parameterName)]; }
		}

		internal IEnumerable<SqlCeParameter> Items { get { return _items; } }
		public override int Count { get { return _items.Count; } }
		public override object SyncRoot { get { return ((ICollection)_items).SyncRoot; } }
		public override int Add(object value) { _items.Add((SqlCeParameter)value); return _items.Count - 1; }
		public override void AddRange(Array values) { foreach (object value in values) Add(value); }
		public override void Clear() { _items.Clear(); }
		public override bool Contains(object value) { return _items.Contains(value as SqlCeParameter); }
		public override bool Contains(string value) { return IndexOf(value) >= 0; }
		public override void CopyTo(Array array, int index) { ((ICollection)_items).CopyTo(array, index); }
		public override IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
		public override int IndexOf(object value) { return _items.IndexOf(value as SqlCeParameter); }

		public override int IndexOf(string parameterName)
		{
			string name = parameterName.TrimStart('@');
			return _items.FindIndex(p => string.Equals(p.ParameterName.TrimStart('@'), name, StringComparison.OrdinalIgnoreCase));
		}

		public override void Insert(int index, object value) { _items.Insert(index, (SqlCeParameter)value); }
		public override void Remove(object value) { _items.Remove((SqlCeParameter)value); }
		public override void RemoveAt(int index) { _items.RemoveAt(index); }
		public override void RemoveAt(string parameterName) { _items.RemoveAt(IndexOf(parameterName)); }
		protected override DbParameter GetParameter(int index) { return _items[index]; }
		protected override DbParameter GetParameter(string parameterName) { return this[parameterName]; }
		protected override void SetParameter(int index, DbParameter value) { _items[index] = (SqlCeParameter)value; }
		protected override void SetParameter(string parameterName, DbParameter value) { _items[IndexOf(parameterName)] = (SqlCeParameter)value; }
	}
	#endregion

	#region SqlCeCommand
	/// <summary>
	/// Commande SQL exécutée par SQLite. "delete [T]" sans FROM est accepté comme par SQL Server
	/// Compact.
	/// </summary>
	public sealed class SqlCeCommand : DbCommand
	{
		private static readonly Regex _deleteSansFrom = new Regex(@"^\s*delete\s+(?!from\b)", RegexOptions.IgnoreCase);
		private readonly SqlCeParameterCollection _parameters = new SqlCeParameterCollection();
		private SqlCeConnection _connection;
		private SqlCeTransaction _transaction;

		public SqlCeCommand() { }

		public SqlCeCommand(string commandText, SqlCeConnection connection)
		{
			CommandText = commandText;
			_connection = connection;
		}

		public override string CommandText { get; set; }
		public override int CommandTimeout { get; set; } = 30;
		public override CommandType CommandType { get; set; } = CommandType.Text;
		public override bool DesignTimeVisible { get; set; }
		public override UpdateRowSource UpdatedRowSource { get; set; }
		public new SqlCeParameterCollection Parameters { get { return _parameters; } }
		protected override DbParameterCollection DbParameterCollection { get { return _parameters; } }
		protected override DbConnection DbConnection { get { return _connection; } set { _connection = (SqlCeConnection)value; } }
		protected override DbTransaction DbTransaction { get { return _transaction; } set { _transaction = (SqlCeTransaction)value; } }
		public override void Cancel() { }
		/// <summary>
		/// This does nothing here, and each execution builds a new SQLite command. SQL Server
		/// Compact prepares the command on the data source.
		/// </summary>
		public override void Prepare() { }
		protected override DbParameter CreateDbParameter() { return new SqlCeParameter(); }

		/// <summary>
		/// Builds the SQLite command: same text (a FROM is added to a bare delete), same
		/// parameters with their values and, when set, their types.
		/// </summary>
		private SqliteCommand _sqlite()
		{
			SqliteCommand cmd = new SqliteCommand(_deleteSansFrom.Replace(CommandText, "delete from "), _connection.Inner);
			if (_transaction != null)
				cmd.Transaction = _transaction.Inner;
			foreach (SqlCeParameter parameter in _parameters.Items)
			{
				SqliteParameter p = new SqliteParameter("@" + parameter.ParameterName.TrimStart('@'), parameter.Value ?? DBNull.Value);
				if (parameter.HasDbType)
					p.DbType = parameter.DbType;
				cmd.Parameters.Add(p);
			}
			return cmd;
		}

		public override int ExecuteNonQuery()
		{
			using (SqliteCommand cmd = _sqlite())
				return cmd.ExecuteNonQuery();
		}

		public override object ExecuteScalar()
		{
			using (DbDataReader dr = ExecuteDbDataReader(CommandBehavior.Default))
				return dr.Read() ? dr.GetValue(0) : null;
		}

		protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
		{
			SqliteCommand cmd = _sqlite();
			return new SqlCeDataReader(cmd, cmd.ExecuteReader(behavior));
		}
	}
	#endregion

	#region SqlCeDataReader
	/// <summary>
	/// Lecteur sur le résultat SQLite. Les valeurs ont le type .NET du type déclaré de la colonne, et
	/// un decimal(p,s) a l'échelle s, comme SQL Server Compact les rend.
	/// </summary>
	public sealed class SqlCeDataReader : DbDataReader
	{
		private static readonly Regex _echelle = new Regex(@"^\s*(decimal|numeric)\s*\(\s*\d+\s*,\s*(\d+)\s*\)", RegexOptions.IgnoreCase);
		private readonly SqliteCommand _command;
		private readonly SqliteDataReader _inner;

		internal SqlCeDataReader(SqliteCommand command, SqliteDataReader inner)
		{
			_command = command;
			_inner = inner;
		}

		public override object GetValue(int ordinal)
		{
			object value = _inner.GetValue(ordinal);
			if (value is decimal)
			{
				Match match = _echelle.Match(_inner.GetDataTypeName(ordinal) ?? "");
				if (match.Success)
					return decimal.Parse(((decimal)value).ToString("F" + match.Groups[2].Value, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
			}
			return value;
		}

		public override int GetValues(object[] values)
		{
			int count = Math.Min(values.Length, FieldCount);
			for (int i = 0; i < count; i++)
				values[i] = GetValue(i);
			return count;
		}

		public override object this[int ordinal] { get { return GetValue(ordinal); } }
		public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }
		public override decimal GetDecimal(int ordinal) { return (decimal)GetValue(ordinal); }
		public override int Depth { get { return _inner.Depth; } }
		public override int FieldCount { get { return _inner.FieldCount; } }
		public override bool HasRows { get { return _inner.HasRows; } }
		public override bool IsClosed { get { return _inner.IsClosed; } }
		public override int RecordsAffected { get { return _inner.RecordsAffected; } }
		public override bool GetBoolean(int ordinal) { return _inner.GetBoolean(ordinal); }
		public override byte GetByte(int ordinal) { return _inner.GetByte(ordinal); }
		public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return _inner.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override char GetChar(int ordinal) { return _inner.GetChar(ordinal); }
		public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return _inner.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
		public override string GetDataTypeName(int ordinal) { return _inner.GetDataTypeName(ordinal); }
		public override DateTime GetDateTime(int ordinal) { return _inner.GetDateTime(ordinal); }
		public override double GetDouble(int ordinal) { return _inner.GetDouble(ordinal); }
		public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
		public override Type GetFieldType(int ordinal) { return _inner.GetFieldType(ordinal); }
		public override float GetFloat(int ordinal) { return _inner.GetFloat(ordinal); }
		public override Guid GetGuid(int ordinal) { return _inner.GetGuid(ordinal); }
		public override short GetInt16(int ordinal) { return _inner.GetInt16(ordinal); }
		public override int GetInt32(int ordinal) { return _inner.GetInt32(ordinal); }
		public override long GetInt64(int ordinal) { return _inner.GetInt64(ordinal); }
		public override string GetName(int ordinal) { return _inner.GetName(ordinal); }
		public override int GetOrdinal(string name) { return _inner.GetOrdinal(name); }
		public override DataTable GetSchemaTable() { return _inner.GetSchemaTable(); }
		public override string GetString(int ordinal) { return _inner.GetString(ordinal); }
		public override bool IsDBNull(int ordinal) { return _inner.IsDBNull(ordinal); }
		public override bool NextResult() { return _inner.NextResult(); }
		public override bool Read() { return _inner.Read(); }
		public override void Close() { _inner.Close(); _command.Dispose(); }

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Close();
			base.Dispose(disposing);
		}
	}
	#endregion

	#region SqlCeDataAdapter / SqlCeCommandBuilder
	/// <summary>
	/// Only RowUpdating is raised here. The SQL Server Compact adapter also raises RowUpdated and
	/// has its own typed command properties.
	/// </summary>
	public sealed class SqlCeDataAdapter : DbDataAdapter
	{
		public event EventHandler<RowUpdatingEventArgs> RowUpdating;

		protected override void OnRowUpdating(RowUpdatingEventArgs value)
		{
			RowUpdating?.Invoke(this, value);
		}
	}

	/// <summary>
	/// Génère les commandes insert, update et delete de l'adaptateur à partir de sa requête select.
	/// </summary>
	public sealed class SqlCeCommandBuilder : DbCommandBuilder
	{
		public SqlCeCommandBuilder(SqlCeDataAdapter adapter)
		{
			QuotePrefix = "[";
			QuoteSuffix = "]";
			DataAdapter = adapter;
		}

		/// <summary>
		/// Nothing is set here, so generated parameters carry no column type and SQLite binds each
		/// by the type of its value. The SQL Server Compact builder takes the column's provider
		/// type from the schema row.
		/// </summary>
		protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) { }
		protected override string GetParameterName(int parameterOrdinal) { return "@p" + parameterOrdinal; }
		protected override string GetParameterName(string parameterName) { return "@" + parameterName; }
		protected override string GetParameterPlaceholder(int parameterOrdinal) { return "@p" + parameterOrdinal; }

		protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
		{
			// Called with the old adapter (still DataAdapter) to let it go, then with the new one.
			if (adapter == DataAdapter)
				((SqlCeDataAdapter)adapter).RowUpdating -= _rowUpdating;
			else
				((SqlCeDataAdapter)adapter).RowUpdating += _rowUpdating;
		}

		private void _rowUpdating(object sender, RowUpdatingEventArgs e)
		{
			RowUpdatingHandler(e);
		}
	}
	#endregion
}
