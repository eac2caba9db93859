/*
 * Copies every table named by MigrationHelper.ChargeCachePaie from a source database into a
 * destination one, each side being either a SQL Server Compact file or a SQL Server database.
 * Migre and MigreSilencieux both go through _migreTraitement, which builds an instance whose
 * _migreBase checks both stores, picks a copy strategy from the app settings and hands the table
 * list to _migreDonnees. For each table, a _migreTable_ method opens both connections, empties the
 * destination table, copies the rows in groups of 1000 and compares row counts, returning 0 for
 * done, 1 for cancelled or 2 for error, with error text gathered in a shared StringBuilder.
 * Progress and cancellation pass through FmAvancementHelper, which is null in silent mode; there
 * MigrationInfos parses the command line and writes the log files when disposed. _verifieMigration
 * dumps each table on both sides to text files and compares them line by line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security;
using System.Data;
using System.Data.SqlServerCe;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace DSMigrationBase
{
	/// <summary>
	/// Migration
	/// </summary>
	public class Migration
	{
		/// <summary>
		/// Copy strategy for _migreDonnees: Old copies through data adapter updates, DataTable
		/// loads the whole source table and sends parameterised inserts, and Reader streams the
		/// source through a data reader. Reader is the default.
		/// </summary>
		private enum _methodType
		{
			Old,
			DataTable,
			Reader,
		}

		/// <summary>
		/// Supplies the connection settings for both sides. It also receives the messages in silent
		/// mode, through _showOrLog.
		/// </summary>
		private IMigrationInfos _infos;

		private System.Windows.Forms.Form _form;
		/// <summary>
		/// Built by _connecteSource and _connecteDestination, and replaced on each call. Each
		/// per-table method and _writeLigne opens them and closes them again in a finally block, so
		/// they are closed between tables.
		/// </summary>
		private IDbConnection _cnxSource;
		private IDbConnection _cnxDestination;

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="form">Form principal</param>
		/// <param name="infos">Informations pour la migration</param>
		public Migration(System.Windows.Forms.Form form, IMigrationInfos infos)
		{
			_form = form;
			_infos = infos;
		}

		#region connexions
		/// <summary>
		/// MigrationHelper builds the Compact connection string as a SecureString from the file
		/// name and password, and the string is converted back to plain text to construct the
		/// connection.
		/// </summary>
		private static IDbConnection _getSqlCEConnexion(string nomFichier, SecureString motPasse)
		{
			return new System.Data.SqlServerCe.SqlCeConnection(MigrationHelper.GetStringFromSecureString(MigrationHelper.GetSqlCEConnexion(nomFichier, motPasse)));
		}

		/// <summary>
		/// With sspi true, Windows integrated security is used and login and password are ignored.
		/// Otherwise the credentials go through SqlCredential, so the password never appears in the
		/// connection string.
		/// </summary>
		private static IDbConnection _getSqlConnexion(bool sspi, string nomServeur, string nomBase, string login, SecureString motPasse)
		{
			System.Data.SqlClient.SqlConnection cnx;
			if (sspi)
				cnx = new System.Data.SqlClient.SqlConnection(string.Format("server={0};database={1};Integrated Security=SSPI", nomServeur, nomBase));
			else
				cnx = new System.Data.SqlClient.SqlConnection(string.Format("server={0};database={1}", nomServeur, nomBase), new System.Data.SqlClient.SqlCredential(login, motPasse));
			return cnx;
		}

		/// <summary>
		/// Only creates the connection object and does not open it, so this returns true whenever
		/// it does not throw.
		/// </summary>
		private bool _connecteSource()
		{
			if (_infos.SourceSQLCE)
				_cnxSource = _getSqlCEConnexion(_infos.SourceSdf, _infos.SourceMotPasse);
			else
				_cnxSource = _getSqlConnexion(_infos.SourceSSPI, _infos.SourceServeur, _infos.SourceBase, _infos.SourceLogin, _infos.SourceMotPasse);
			return true;
		}

		private bool _connecteDestination()
		{
			if (_infos.DestinationSQLCE)
				_cnxDestination = _getSqlCEConnexion(_infos.DestinationSdf, _infos.DestinationMotPasse);
			else
				_cnxDestination = _getSqlConnexion(_infos.DestinationSSPI, _infos.DestinationServeur, _infos.DestinationBase, _infos.DestinationLogin, _infos.DestinationMotPasse);
			return true;
		}
		#endregion

		/// <summary>
		/// A null helper means silent mode, which always reports "continue". Otherwise
		/// SetAvancement's return value decides: every caller treats false as a cancel and returns
		/// 1.
		/// </summary>
		private bool _setAvancement(FmAvancementHelper bwHelper, string etape, string contenu, int position)
		{
			return (bwHelper == null || bwHelper.SetAvancement(etape, contenu, position));
		}

		#region Méthodes spécifiques
		#region méthodes SqlMéthod_IDataReader

		/// <summary>
		/// Selects only the columns named in columns, which callers take from the destination
		/// schema. The reader's columns therefore match the insert parameters by name, and every
		/// destination column must exist in the source table.
		/// </summary>
		private IDbCommand _getReader(string tableName, bool sqlCE, IDbConnection cnx, string columns)
		{
			IDbCommand cmd = cnx.CreateCommand();
			cmd.CommandText = "select " + columns + " from [" + tableName + "]";
			return cmd;
		}

		/// <summary>
		/// Inserts up to 1000 rows from dr into the destination inside one transaction, starting
		/// from the row that dr is already positioned on. It returns true while rows remain, so the
		/// caller loops on it. It returns false at the end of data, on an insert that did not
		/// affect exactly one row (the uncommitted transaction is then disposed), or on a cancel,
		/// which also sets result to 1.
		/// </summary>
		private bool _insertRows_Reader
		(
			string tableName, 
			IDataReader dr, 
			DataTable schemaDestination,
			bool sqlCE, 
			IDbConnection cnx,
			bool debug,
			int total,
			ref int ligne,
			ref int result,
			FmAvancementHelper bwHelper,
			string etape,
			ref bool existeLignes
		)
		{
			using (IDbTransaction tran = cnx.BeginTransaction())
			{
				int nbInsert = 0;

				// The pre-increment caps the group: nbInsert reaches 1001 on the 1001st test, so
				// at most 1000 rows are inserted per transaction. existeLignes is false from the
				// start for an empty source, so no insert and no division by total take place.
				while (existeLignes && ((++nbInsert) <= 1000))
				{
					using (IDbCommand cmd = _insertCommand(tableName, schemaDestination, sqlCE, cnx, tran))
					{
						// One of these two casts is null, depending on sqlCE, and only the
						// matching branch below uses it.
						SqlCeCommand sqlCECmd = sqlCE ? cmd as SqlCeCommand : null;
						SqlCommand sqlCmd = sqlCE ? null : cmd as SqlCommand;

						for (int i = 0; i < dr.FieldCount; i++)
						{
							string columnName = dr.GetName(i);
							Type columnType = dr.GetFieldType(i);

							// In debug mode, a column type outside this list shows an empty
							// message box and then the copy goes on.
							if (debug && (columnType != typeof(byte[])) && (columnType != typeof(byte)) && (columnType != typeof(Int16)) && (columnType != typeof(Int32)) && (columnType != typeof(Int64)) && (columnType != typeof(decimal)) && (columnType != typeof(DateTime)) && (columnType != typeof(Guid)) && (columnType != typeof(string)))
								MessageBox.Show("");

							if (sqlCE)
							{
								// Add receives the column Type as an object, and the assignment
								// then replaces it with the row value, so the provider infers the
								// parameter type from that value. byte[] and DateTime columns get
								// an explicit DbType.
								sqlCECmd.Parameters.Add(columnName, columnType).Value = dr.GetValue(i);
								if (columnType == typeof(byte[]))
									sqlCECmd.Parameters[columnName].DbType = System.Data.DbType.Binary;
								else if (columnType == typeof(DateTime))
									sqlCECmd.Parameters[columnName].DbType = System.Data.DbType.DateTime;
							}
							else
							{
								sqlCmd.Parameters.Add(columnName, columnType).Value = dr.GetValue(i);
								if (columnType == typeof(byte[]))
									sqlCmd.Parameters[columnName].DbType = System.Data.DbType.Binary;
								else if (columnType == typeof(DateTime))
									sqlCmd.Parameters[columnName].DbType = System.Data.DbType.DateTime;
							}
						}
						int r = cmd.ExecuteNonQuery();
						// Returning here leaves result at 0. The caller therefore goes on to the
						// row count check, which reports the table as short.
						if (r != 1)
							return false;

						ligne++;
						// Progress maps row 1 to 3 and the last row just under 100, so steps 1 and
						// 2 stay free for the earlier stages. With total = 200 and ligne = 101: 3
						// + (100 * 97 / 200) = 3 + 48 = 51, the int division truncating.
						int position = 3 + (ligne - 1) * 97 / total;
						if (!_setAvancement(bwHelper, etape, string.Format("Copie ligne {0}/{1}", ligne, total), position))
						{
							result = 1;
							return false;
						}
					}

					// Advances the shared reader only after the current row has been inserted. On
					// the next call, the row it lands on is the first row of the next group.
					existeLignes = dr.Read();
				}

				tran.Commit();
			}
			// This is still true when the group stopped at 1000 rows with data left, which makes
			// the caller start a new transaction.
			return existeLignes;
		}
		#endregion

		#region méthodes SqlMétod_DataTable
		/// <summary>
		/// Loads the whole table into a new DataSet through an adapter of the matching provider.
		/// The command builder is created only for its effect on the adapter: it attaches to the
		/// adapter so that a later Update can generate insert and delete commands, which
		/// _migreTable_Old relies on.
		/// </summary>
		private void _getDatas(string tableName, bool sqlCE, IDbConnection cnx, out IDbDataAdapter da, out DataSet ds, out DataTable dt)
		{
			if (sqlCE)
			{
				da = new SqlCeDataAdapter();
				da.SelectCommand = new SqlCeCommand("select * from [" + tableName + "]", cnx as SqlCeConnection);
				new SqlCeCommandBuilder(da as SqlCeDataAdapter);
			}
			else
			{
				da = new SqlDataAdapter();
				da.SelectCommand = new SqlCommand("select * from [" + tableName + "]", cnx as SqlConnection);
				new SqlCommandBuilder(da as SqlDataAdapter);
			}

			ds = new DataSet();
			da.Fill(ds);
			dt = ds.Tables[0];
		}

		/// <summary>
		/// Inserts the given source rows in one transaction, with one command per row. The
		/// parameters are named after the destination schema columns and are looked up in the
		/// source row's table, so every destination column must exist there.
		/// </summary>
		private static void _insertRows_DataTable(string tableName, List<DataRow> rows, DataTable schemaDestination, bool sqlCE, IDbConnection cnx, bool debug)
		{
			using (IDbTransaction tran = cnx.BeginTransaction())
			{
				foreach (DataRow row in rows)
				{
					using (IDbCommand cmd = _insertCommand(tableName, schemaDestination, sqlCE, cnx, tran))
					{
						SqlCeCommand sqlCECmd = sqlCE ? cmd as SqlCeCommand : null;
						SqlCommand sqlCmd = sqlCE ? null : cmd as SqlCommand;

						foreach (DataRow rowCol in schemaDestination.Rows)
						{
							string columnName = rowCol["COLUMN_NAME"] as string;
							Type columnType = row.Table.Columns[columnName].DataType;

							if (debug && (columnType != typeof(byte[])) && (columnType != typeof(byte)) && (columnType != typeof(Int16)) && (columnType != typeof(Int32)) && (columnType != typeof(Int64)) && (columnType != typeof(decimal)) && (columnType != typeof(DateTime)) && (columnType != typeof(Guid)) && (columnType != typeof(string)))
								MessageBox.Show("");

							if (sqlCE)
							{
								sqlCECmd.Parameters.Add(columnName, columnType).Value = row[columnName];
								if (columnType == typeof(byte[]))
									sqlCECmd.Parameters[columnName].DbType = System.Data.DbType.Binary;
								else if (columnType == typeof(DateTime))
									sqlCECmd.Parameters[columnName].DbType = System.Data.DbType.DateTime;
							}
							else
							{
								sqlCmd.Parameters.Add(columnName, columnType).Value = row[columnName];
								if (columnType == typeof(byte[]))
									sqlCmd.Parameters[columnName].DbType = System.Data.DbType.Binary;
								else if (columnType == typeof(DateTime))
									sqlCmd.Parameters[columnName].DbType = System.Data.DbType.DateTime;
							}
						}
						// The affected row count is not checked here. A shortfall shows up only in
						// the count comparison made by the caller.
						cmd.ExecuteNonQuery();
					}
				}
				tran.Commit();
			}
		}
		#endregion

		#region méthodes communes
		/// <summary>
		/// Reads the column schema of one table on the given connection, restricted to its database
		/// and table name. Each row's COLUMN_NAME field drives the insert column lists and the
		/// parameters.
		/// </summary>
		private static DataTable _getColumnsSchema(string tableName, bool sqlCE, IDbConnection cnx)
		{
			DataTable schema;
			if (sqlCE)
				schema = (cnx as SqlCeConnection).GetSchema("Columns", new string[] { cnx.Database, null, tableName });
			else
				schema = (cnx as SqlConnection).GetSchema("Columns", new string[] { cnx.Database, null, tableName });
			return schema;
		}

		/// <summary>
		/// Joins the bracketed column names with commas, for example columns Id and Code give
		/// "[Id], [Code]". A schema with no rows returns null.
		/// </summary>
		private static string _getColumnsForInsert(DataTable schemaDestination)
		{
			string fields = null;

			foreach (DataRow row in schemaDestination.Rows)
			{
				if (fields == null)
					fields = string.Format("[{0}]", row["COLUMN_NAME"]);
				else
					fields += string.Format(", [{0}]", row["COLUMN_NAME"]);
			}

			return fields;
		}

		private static string _getValuesForInsert(DataTable schemaDestination)
		{
			string values = null;

			foreach (DataRow row in schemaDestination.Rows)
			{
				if (values == null)
					values = string.Format("@{0}", row["COLUMN_NAME"]);
				else
					values += string.Format(", @{0}", row["COLUMN_NAME"]);
			}
			return values;
		}

		/// <summary>
		/// Builds the insert statement for the table on the provider's own command type and enlists
		/// it in tran. The callers create a new one for each row and fill its parameters
		/// themselves.
		/// </summary>
		private static IDbCommand _insertCommand
		(
			string tableName, 
			DataTable schemaDestination, 
			bool sqlCE, 
			IDbConnection cnx,
			IDbTransaction tran
		)
		{
			IDbCommand cmd = null;
			if (sqlCE)
				cmd = new SqlCeCommand("insert into [" + tableName + "] (" + _getColumnsForInsert(schemaDestination) + ") values (" + _getValuesForInsert(schemaDestination) + ")", cnx as SqlCeConnection);
			else
				cmd = new SqlCommand("insert into [" + tableName + "] (" + _getColumnsForInsert(schemaDestination) + ") values (" + _getValuesForInsert(schemaDestination) + ")", cnx as SqlConnection);
			cmd.Transaction = tran;
			return cmd;
		}

		/// <summary>
		/// The statement has no where clause, so it removes every row of the table.
		/// </summary>
		private static IDbCommand _deleteCommand(string tableName, bool sqlCE, IDbConnection cnx, IDbTransaction tran)
		{
			IDbCommand cmd = null;
			if (sqlCE)
				cmd = new SqlCeCommand("delete [" + tableName + "]", cnx as SqlCeConnection);
			else
				cmd = new SqlCommand("delete [" + tableName + "]", cnx as SqlConnection);
			cmd.Transaction = tran;
			return cmd;
		}

		/// <summary>
		/// Runs in its own committed transaction, so the emptied destination stays empty even if
		/// the copy that follows fails.
		/// </summary>
		private void _deleteRows(string tableName, bool sqlCE, IDbConnection cnx)
		{
			using (IDbTransaction tran = cnx.BeginTransaction())
			{
				using (IDbCommand cmd = _deleteCommand(tableName, sqlCE, cnx, tran))
				{
					cmd.ExecuteNonQuery();
				}
				tran.Commit();
			}
		}

		private int _getCount(string tableName, bool sqlCE, IDbConnection cnx)
		{
			IDbCommand cmd;
			if (sqlCE)
				cmd = new SqlCeCommand("select count(*) from [" + tableName + "]", cnx as SqlCeConnection);
			else
				cmd = new SqlCommand("select count(*) from [" + tableName + "]", cnx as SqlConnection);

			// count(*) always returns one row, so the first Read supplies the value. The final
			// return 0 is reached only if no row comes back. The reader is closed, since SQL Server
			// allows one open reader a connection.
			using (IDataReader dr = cmd.ExecuteReader())
			{
				while (dr.Read())
				{
					return dr.GetInt32(0);
				}
			}

			return 0;
		}
		#endregion

		#region migrations
		/// <summary>
		/// Reader strategy. It empties the destination first, counts the source, then streams the
		/// selected columns into grouped inserts. Progress uses step 1, step 2 and step 1 again
		/// before the copy, whose positions start at 3.
		/// </summary>
		private int _migreTable_Reader(string tableName, int indice, int count, FmAvancementHelper bwHelper, StringBuilder sb, bool debug)
		{
			try
			{
				string etape = string.Format("Migration table {0} / {1}", indice, count);

				_cnxSource.Open();
				_cnxDestination.Open();

				if (!_setAvancement(bwHelper, etape, "", 1))
					return 1;

				if (!_setAvancement(bwHelper, etape, "Suppression destination", 2))
					return 1;
				_deleteRows(tableName, _infos.DestinationSQLCE, _cnxDestination);

				DataTable schemaDestination = _getColumnsSchema(tableName, _infos.DestinationSQLCE, _cnxDestination);

				// The source count is taken before the copy. It is both the total used for
				// progress and the figure that the destination count must match at the end.
				int countTable = _getCount(tableName, _infos.SourceSQLCE, _cnxSource);
				int ligne = 0;
				int result = 0;

				// Effectue la copie
				if (!_setAvancement(bwHelper, etape, "Lecture source", 1))
					return 1;
				using (IDbCommand cmd = _getReader(tableName, _infos.SourceSQLCE, _cnxSource, _getColumnsForInsert(schemaDestination)))
				using (IDataReader dr = cmd.ExecuteReader())
				{
					bool existeLignes = dr.Read();
					while (_insertRows_Reader(tableName, dr, schemaDestination, _infos.DestinationSQLCE, _cnxDestination, debug, countTable, ref ligne, ref result, bwHelper, etape, ref existeLignes)) ;

					// Non-zero only after a cancel, which overrides the count check.
					if (result != 0)
						return 1;

					int countTableNew = _getCount(tableName, _infos.DestinationSQLCE, _cnxDestination);
					// A mismatch, for example 950 rows found against 1000 expected, is written as
					// "950 / 1000" and the table counts as failed.
					if (countTableNew != countTable)
					{
						sb.AppendLine(string.Format("Table {0} : {1} / {2} lignes transférées.", tableName, countTableNew, countTable));
						return 2;
					}
				}

				return 0;
			}
			catch (Exception ex)
			{
				sb.AppendLine(ex.Message);
				return 2;
			}
			finally
			{
				_cnxSource.Close();
				_cnxDestination.Close();
			}
		}


		/// <summary>
		/// DataTable strategy. The whole source table is loaded into memory before the destination
		/// is emptied, then rows are passed to _insertRows_DataTable in lists of 1000.
		/// </summary>
		private int _migreTable_DataTable(string tableName, int indice, int count, FmAvancementHelper bwHelper, StringBuilder sb, bool debug)
		{
			try
			{
				string etape = string.Format("Migration table {0} / {1}", indice, count);

				_cnxSource.Open();
				_cnxDestination.Open();

				if (!_setAvancement(bwHelper, etape, "", 1))
					return 1;
				if (!_setAvancement(bwHelper, etape, "Lecture source", 1))
					return 1;

				IDbDataAdapter dataAdapterSource;
				DataSet dataSetSource;
				DataTable dataTableSource;
				_getDatas(tableName, _infos.SourceSQLCE, _cnxSource, out dataAdapterSource, out dataSetSource, out dataTableSource);

				if (!_setAvancement(bwHelper, etape, "Suppression destination", 2))
					return 1;
				_deleteRows(tableName, _infos.DestinationSQLCE, _cnxDestination);

				DataTable schemaDestination = _getColumnsSchema(tableName, _infos.DestinationSQLCE, _cnxDestination);

				// For an empty table the loop below never runs, so the division by countTable is
				// never reached.
				int countTable = dataTableSource.Rows.Count;
				int ligne = 0;
				int nbInsert = 0;

				// Effectue la copie
				List<DataRow> rows = new List<DataRow>();
				foreach (DataRow rowTableSource in dataTableSource.Rows)
				{
					rows.Add(rowTableSource);
					// When the counter reaches 1000 the full list is sent and the list starts
					// again. With 2500 rows, two lists of 1000 go out here and the last 500 go out
					// after the loop.
					if ((++nbInsert) == 1000)
					{
						_insertRows_DataTable(tableName, rows, schemaDestination, _infos.DestinationSQLCE, _cnxDestination, debug);
						nbInsert = 0;
						rows.Clear();
					}

					ligne++;
					int position = 3 + (ligne - 1) * 97 / countTable;
					// Progress is reported for each row added to the list, before that row is
					// actually inserted.
					if (!_setAvancement(bwHelper, etape, string.Format("Copie ligne {0}/{1}", ligne, countTable), position))
						return 1;
				}

				// Sends the remainder that did not fill a list of 1000. Nothing is sent when the
				// row count is an exact multiple.
				if (nbInsert > 0)
				{
					_insertRows_DataTable(tableName, rows, schemaDestination, _infos.DestinationSQLCE, _cnxDestination, debug);
				}

				int countTableNew = _getCount(tableName, _infos.DestinationSQLCE, _cnxDestination);
				if (countTableNew != countTable)
				{
					sb.AppendLine(string.Format("Table {0} : {1} / {2} lignes transférées.", tableName, countTableNew, countTable));
					return 2;
				}

				dataTableSource = null;
				dataAdapterSource = null;
				dataSetSource = null;
				return 0;
			}
			catch (Exception ex)
			{
				sb.AppendLine(ex.Message);
				return 2;
			}
			finally
			{
				_cnxSource.Close();
				_cnxDestination.Close();
			}
		}


		/// <summary>
		/// Old strategy. Both tables are loaded through adapters, the destination rows are deleted
		/// and the source rows are added to the destination DataTable, and the adapter writes the
		/// changes. No explicit transaction is used.
		/// </summary>
		private int _migreTable_Old(string tableName, int indice, int count, FmAvancementHelper bwHelper, StringBuilder sb)
		{
			try
			{
				string etape = string.Format("Migration table {0} / {1}", indice, count);

				_cnxSource.Open();
				_cnxDestination.Open();

				if (!_setAvancement(bwHelper, etape, "", 1))
					return 1;
				if (!_setAvancement(bwHelper, etape, "Lecture source", 1))
					return 1;

				IDbDataAdapter dataAdapterSource;
				DataSet dataSetSource;
				DataTable dataTableSource;
				_getDatas(tableName, _infos.SourceSQLCE, _cnxSource, out dataAdapterSource, out dataSetSource, out dataTableSource);

				if (!_setAvancement(bwHelper, etape, "Lecture destination", 2))
					return 1;

				IDbDataAdapter dataAdapterDestination;
				DataSet dataSetDestination;
				DataTable dataTableDestination;
				_getDatas(tableName, _infos.DestinationSQLCE, _cnxDestination, out dataAdapterDestination, out dataSetDestination, out dataTableDestination);

				// The deletion progress step 3 is reported only when the destination has rows.
				if (dataTableDestination.Rows.Count > 0)
				{
					if (!_setAvancement(bwHelper, etape, "Suppression destination", 3))
						return 1;

					// Each pass marks the first row deleted and has Update send it. Update accepts
					// the change, which takes the row out of Rows, so the count falls by one each
					// pass and the loop ends.
					while (dataTableDestination.Rows.Count > 0)
					{
						dataTableDestination.Rows[0].Delete();
						dataAdapterDestination.Update(dataSetDestination);

						if (!_setAvancement(bwHelper, etape, "Suppression destination", 3))
							return 1;
					}
				}

				int countTable = dataTableSource.Rows.Count;
				int ligne = 0;
				int nbInsert = 0;

				// Effectue la copie
				foreach (DataRow rowTableSource in dataTableSource.Rows)
				{
					DataRow dataNew = dataTableDestination.NewRow();
					foreach (DataColumn dataColumn in dataTableSource.Columns)
					{
						// Only columns present in both tables are copied. Destination columns
						// missing from the source stay at their new-row defaults.
						if (dataTableDestination.Columns.Contains(dataColumn.ColumnName)) // contrôle DS_Paie6=>7
							dataNew[dataColumn.ColumnName] = rowTableSource[dataColumn.ColumnName];
					}
					dataTableDestination.Rows.Add(dataNew);

					// Every 1000 added rows, Update sends the pending inserts. The Update after
					// the loop sends the rest.
					if ((++nbInsert) == 1000)
					{
						dataAdapterDestination.Update(dataSetDestination);
						nbInsert = 0;
					}

					ligne++;
					int position = 3 + (ligne - 1) * 97 / countTable;
					if (!_setAvancement(bwHelper, etape, string.Format("Copie ligne {0}/{1}", ligne, countTable), position))
						return 1;
				}
				dataAdapterDestination.Update(dataSetDestination);

				int countTableNew = _getCount(tableName, _infos.DestinationSQLCE, _cnxDestination);
				if (countTableNew != countTable)
				{
					sb.AppendLine(string.Format("Table {0} : {1} / {2} lignes transférées.", tableName, countTableNew, countTable));
					return 2;
				}

				return 0;
			}
			catch (Exception ex)
			{
				sb.AppendLine(ex.Message);
				return 2;
			}
			finally
			{
				_cnxSource.Close();
				_cnxDestination.Close();
			}
		}
		#endregion
		#endregion

		#region _migreDonnees
		/// <summary>
		/// Runs the chosen per-table method over the tables in order, with a 1-based index for the
		/// progress label. It stops at the first non-zero code and returns it. With every table at
		/// 0 it may run _verifieMigration and then returns 0.
		/// </summary>
		private int _migreDonnees(FmAvancementHelper bwHelper, StringBuilder sb, bool debug, _methodType method, List<string> tables)
		{
			int indice = 0;

			DateTime dateDebut = System.DateTime.Now;

			foreach (string tableName in tables)
			{
				int result = 0;

				switch (method)
				{
					case _methodType.Old:
						result = _migreTable_Old(tableName, ++indice, tables.Count, bwHelper, sb); break;
					case _methodType.DataTable:
						result = _migreTable_DataTable(tableName, ++indice, tables.Count, bwHelper, sb, debug); break;
					case _methodType.Reader:
					default:
						// Reader is also the fallback for any other value.
						result = _migreTable_Reader(tableName, ++indice, tables.Count, bwHelper, sb, debug); break;
				}

				if (result != 0)
					return result;
			}

			if (debug)
				MessageBox.Show("Tps=" + (System.DateTime.Now-dateDebut).ToString());

			// Verification runs only for the Reader and DataTable strategies, and only when a
			// verif.txt file exists in the application base directory.
			if (method != _methodType.Old)
			{
				if (System.IO.File.Exists(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "verif.txt")))
					_verifieMigration();
			}

			return 0;
		}

		/// <summary>
		/// Writes every row of the table to sw and returns true if at least one row was read. Rows
		/// are ordered by InstanceId, except for tables whose name starts with "Ubi", which keep
		/// server order, so both sides are written in the same row order.
		/// </summary>
		private bool _writeLigne(System.IO.StreamWriter sw, string tableName, bool sqlCE, IDbConnection cnx)
		{
			try
			{
				bool ok = false;
				cnx.Open();

				IDbCommand cmd;

				string orderBy = "";
				if (!tableName.StartsWith("Ubi"))
					orderBy = " order by InstanceId";

				if (sqlCE)
					cmd = new SqlCeCommand("select * from [" + tableName + "]" + orderBy, cnx as SqlCeConnection);
				else
					cmd = new SqlCommand("select * from [" + tableName + "]" + orderBy, cnx as SqlConnection);

				IDataReader dr = cmd.ExecuteReader();

				List<string> colonnes = null;

				while (dr.Read())
				{
					ok = true;
					string ligne = null;
					// The column names are read once and sorted, so both sides write their values
					// in the same column order whatever their physical layout.
					if (colonnes == null)
					{
						colonnes = new List<string>();
						for (int i = 0; i < dr.FieldCount; i++)
							colonnes.Add(dr.GetName(i));
						colonnes.Sort();
					}
					for (int i = 0; i < dr.FieldCount; i++)
					{
						// Values are taken by sorted name, not by position. With columns Nom and
						// Id, a row is written as its Id value then its Nom value, for example
						// "5||abc". A null becomes an empty string.
						object val = dr[colonnes[i]];
						if (val is DBNull)
							val = "";
						if (ligne == null)
							ligne = val.ToString();
						else
							ligne += "||" + val.ToString();
					}

					sw.WriteLine(ligne);
				}

				return ok;
			}
			finally
			{
				cnx.Close();
			}
		}

		/// <summary>
		/// Files go into a Resultats folder under the application base directory, which is created
		/// when needed. The name is "sources_" or "destinations_" followed by the table name and
		/// ".txt", so both sides of a table never clash.
		/// </summary>
		private string _getFileName(string tableName, bool source)
		{
			string directory = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Resultats");
			if (!System.IO.Directory.Exists(directory))
				System.IO.Directory.CreateDirectory(directory);
			return System.IO.Path.Combine(directory, string.Format("{0}_{1}.txt", source ? "sources" : "destinations", tableName));
		}

		/// <summary>
		/// For every table from MigrationHelper.TablesPaie, writes one file per side and compares
		/// them. One message box reports the overall result. It builds new connection objects of
		/// its own, which replace the fields.
		/// </summary>
		private void _verifieMigration()
		{
			bool ok = true;

			if (_connecteSource() && _connecteDestination())
			{
				foreach (string tableName in MigrationHelper.TablesPaie())
				{
					bool srcOk;
					bool destOk;
					bool identiques;

					using (System.IO.StreamWriter swSource = new System.IO.StreamWriter(_getFileName(tableName, true)))
					using (System.IO.StreamWriter swDestination = new System.IO.StreamWriter(_getFileName(tableName, false)))
					{
						// Both dumps are written before either is read back, and the using block
						// flushes both files before the comparison opens them again.
						srcOk = _writeLigne(swSource, tableName, _infos.SourceSQLCE, _cnxSource);
						destOk = _writeLigne(swDestination, tableName, _infos.DestinationSQLCE, _cnxDestination);
						swDestination.Close();
					}

					identiques = true;
					// A table empty on one side only is badly migrated; the other side's file is kept.
					if (srcOk != destOk)
					{
						identiques = false;
						ok = false;
					}
					if (srcOk && destOk)
					{
						using (System.IO.StreamReader srSource = new System.IO.StreamReader(_getFileName(tableName, true)))
						using (System.IO.StreamReader srDestination = new System.IO.StreamReader(_getFileName(tableName, false)))
						{
							string ligneSource = srSource.ReadLine();
							// Comparison goes on until both files end, so a destination with extra
							// rows, or a source line left empty by null values, is compared too.
							while (ligneSource != null || !srDestination.EndOfStream)
							{
								string ligneDestination = srDestination.ReadLine();
								if (ligneSource != ligneDestination)
								{
									// A difference turns identiques false. The files are deleted
									// when it stays true, so they are kept only for tables that
									// differ.
									identiques = false;
									ok = false;
									break;
								}
								ligneSource = srSource.ReadLine();
							}
						}
					}
					// A side with no rows has an empty file, which is deleted too.
					if (!srcOk || identiques)
						System.IO.File.Delete(_getFileName(tableName, true));
					if (!destOk || identiques)
						System.IO.File.Delete(_getFileName(tableName, false));
				}
			}

			if (ok)
				MessageBox.Show("Vérification OK");
			else
				MessageBox.Show("Il existe des erreurs de données mal migrées.");
		}
		#endregion

		#region migreBase/migreTraitement
		/// <summary>
		/// Loads the source store through MigrationHelper.ChargeCachePaie and fails with 2 if that
		/// returns null. It then loads the destination, whose call returns the list of tables to
		/// copy. Progress steps 1 and 2 belong to these two stages.
		/// </summary>
		private int _migreBase(FmAvancementHelper bwHelper, IMigrationInfos infos, StringBuilder sb, bool debug)
		{
			if (_connecteSource() && _connecteDestination())
			{
				string messageErreurs=null;

				if (!_setAvancement(bwHelper, "Vérification structure dossier source", "", 1))
					return 1;
				if (MigrationHelper.ChargeCachePaie(
					false, 
					infos.SourceSQLCE ? MigrationHelper.TypeSGBD_SQLServerCE():MigrationHelper.TypeSGBD_SQLServer2005(), 
					_infos.SourceSdf, 
					_infos.SourceServeur, 
					_infos.SourceBase, 
					_infos.SourceLogin, 
					_infos.SourceMotPasse,
					_infos.SourceSSPI,
					ref messageErreurs) == null)
				{
					// A null result with no message still leaves a line in sb, so the error report
					// is never empty.
					if (string.IsNullOrEmpty(messageErreurs))
						messageErreurs = "Erreur en chargement du dossier source";

					sb.AppendLine(messageErreurs);
					return 2;
				}

				if (!_setAvancement(bwHelper, "Préparation dossier destination", "", 2))
					return 1;

				messageErreurs=null;
				List<string> tables = MigrationHelper.ChargeCachePaie(
					true,
					infos.DestinationSQLCE ? MigrationHelper.TypeSGBD_SQLServerCE() : MigrationHelper.TypeSGBD_SQLServer2005(),
					_infos.DestinationSdf,
					_infos.DestinationServeur,
					_infos.DestinationBase,
					_infos.DestinationLogin,
					_infos.DestinationMotPasse,
					_infos.DestinationSSPI,
					ref messageErreurs);
				if (tables == null)
				{
					sb.AppendLine(messageErreurs);
					return 2;
				}

				// The settings are compared with "TRUE" without regard to case. MethodeTable is
				// tested after MethodeSimple, so when both are true, DataTable wins.
				_methodType method = _methodType.Reader;

				if (System.Configuration.ConfigurationManager.AppSettings["MethodeSimple"] != null)
				{
					if (System.Configuration.ConfigurationManager.AppSettings["MethodeSimple"].ToUpperInvariant() == true.ToString().ToUpperInvariant())
						method = _methodType.Old;
				}

				if (System.Configuration.ConfigurationManager.AppSettings["MethodeTable"] != null)
				{
					if (System.Configuration.ConfigurationManager.AppSettings["MethodeTable"].ToUpperInvariant() == true.ToString().ToUpperInvariant())
						method = _methodType.DataTable;
				}

				return _migreDonnees(bwHelper, sb, debug, method, tables);
			}
			return 2;
		}

		/// <summary>
		/// In silent mode the message is kept in the MigrationInfos, where it makes MigrationOK
		/// false, or it is dropped when infos is null. Otherwise a message box shows it.
		/// </summary>
		private static void _showOrLog(string message, bool silencieux, IMigrationInfos infos)
		{
			if (silencieux)
			{
				if (infos != null)
					(infos as MigrationInfos).AddMessage(message);
			}
			else
				MessageBox.Show(message);
		}

		/// <summary>
		/// Maps the migration result to a message. Success and cancel pass null infos, so in silent
		/// mode they add no message and the migration still counts as OK. Errors pass infos, so the
		/// failure reaches the error log.
		/// </summary>
		private static void _migreTraitement(FmAvancementHelper bwHelper, IMigrationInfos infos, bool debug, bool silencieux)
		{
			try
			{
				StringBuilder sb = new StringBuilder();
				// The form comes from the progress helper, and in silent mode both are null.
				int result = new Migration(bwHelper?.Parent, infos)._migreBase(bwHelper, infos, sb, debug);

				if (result == 0)
					_showOrLog("Traitement terminé", silencieux, null);
				else if (result == 1)
					_showOrLog("Traitement annulé", silencieux, null);
				else if (result == 2)
					_showOrLog("Erreurs :\r\n" + sb.ToString(), silencieux, infos);
			}
			catch (Exception ex)
			{
				_showOrLog("Traitement interrompu :\r\n" + ex.Message, silencieux, infos);
			}
		}
		#endregion

		#region migreXXX
		/// <summary>
		/// Effectue la migration des paies de 2007 vers une base de données compatible DS_Paie
		/// </summary>
		/// <param name="form">Form principal</param>
		/// <param name="infos">Informations pour la migration</param>
		/// <param name="debug">Mode Debug</param>
		public static void Migre(Form form, IMigrationInfos infos, bool debug)
		{
			// The progress helper receives _migreTraitement together with infos and debug, and
			// Execute runs it. The using block disposes the helper afterwards.
			using (FmAvancementHelper bwHelper = new FmAvancementHelper(form, _migreTraitement, infos, debug))
				bwHelper.Execute();
		}

		/// <summary>
		/// Vérifie une migration avec les journaux
		/// </summary>
		/// <param name="form">Form principal</param>
		/// <param name="infos">Informations pour la migration</param>
		public static void VerifieMigration(Form form, IMigrationInfos infos)
		{
			try
			{
				// _verifieMigration shows its own result box, and this one follows it.
				new Migration(null, infos)._verifieMigration();

				MessageBox.Show(form, "Traitement terminé");
			}
			catch (Exception ex)
			{
				MessageBox.Show(form, "Traitement interrompu :\r\n" + ex.Message);
			}
		}

		/// <summary>
		/// Migre en mode silencieux
		/// </summary>
		/// <param name="args"></param>
		public static void MigreSilencieux(string[] args)
		{
			using (MigrationInfos infos = new MigrationInfos(args))
			{
				// contrôle des informations
				if (string.IsNullOrEmpty(infos.SourceSdf))
					infos.AddMessage("Il faut indiquer le dossier à migrer.");
				if (string.IsNullOrEmpty(infos.DestinationServeur))
					infos.AddMessage("Il faut indiquer le serveur SQL de destination.");
				// Login and password are required only when integrated security is off, which
				// MigrationInfos decides from whether either was given.
				if (!infos.DestinationSSPI)
				{
					if (string.IsNullOrEmpty(infos.DestinationLogin))
						infos.AddMessage("Il faut indiquer le login SQL.");
					if ((infos.DestinationMotPasse == null) || (infos.DestinationMotPasse.Length == 0))
						infos.AddMessage("Il faut indiquer le mot de passe SQL.");
				}

				// When the source file is gone but a .sav file of the same name exists, the folder
				// counts as already migrated. Dispose renames the source to .sav after each
				// successful migration.
				if (!System.IO.File.Exists(infos.SourceSdf))
				{
					if (System.IO.File.Exists(System.IO.Path.ChangeExtension(infos.SourceSdf, "sav")))
						infos.SetDejaMigre();
					else
						infos.AddMessage("Impossible de trouver le fichier " + infos.SourceSdf);
				}
				else
				{
					// migration
					if (infos.MigrationOK)
						_migreTraitement(null, infos, false, true);
				}
			}
		}
		#endregion

		#region MigrationInfos
		/// <summary>
		/// Holds the settings of a silent run, parsed from command-line arguments, and collects its
		/// error messages. Disposing it renames the migrated file and writes the logs. The source
		/// side is always a Compact file and the destination always a SQL Server database.
		/// </summary>
		internal class MigrationInfos : IMigrationInfos, IDisposable
		{
			private const string _motCle_Prh = "-prh";
			private const string _motCle_Server = "-server";
			private const string _motCle_User = "-user";
			private const string _motCle_Pass = "-pass";
			private const string _motCle_IdDs = "-idDs";
			private const string _motCle_GlobalLog = "-log";
			private const string _motCle_ErrorLog = "-errorlog";

			/// <summary>
			/// True while no message has been added, whether the message came from the argument
			/// checks or from a failed migration.
			/// </summary>
			public bool MigrationOK 
			{ 
				get
				{
					return (_messages.Count == 0);
				}
			}

			public bool SourceSQLCE 
			{
				get 
				{
					return true;
				}
			}

			public string SourceSdf
			{
				get
				{
					return _dossierSdf;
				}
			}

			public string SourceServeur
			{
				get 
				{
					return null;
				}
			}

			public string SourceBase
			{
				get 
				{
					return null;
				}
			}

			public bool SourceSSPI
			{
				get 
				{
					return false;
				}
			}

			public string SourceLogin
			{
				get
				{
					return null;
				}
			}

			public SecureString SourceMotPasse
			{
				get
				{
					return _sourceMotPasse;
				}
			}


			public bool DestinationSQLCE 
			{ 
				get
				{
					return false;
				}
			}

			public string DestinationSdf 
			{ 
				get
				{
					return null;
				}
			}

			public string DestinationServeur
			{
				get 
				{
					return _serveurSql;
				}
			}

			public string DestinationBase
			{
				get
				{
					return _baseSql;
				}
			}

			public bool DestinationSSPI 
			{ 
				get
				{
					return _sspi;
				}
			}

			public string DestinationLogin
			{
				get
				{
					return _loginSql;
				}
			}

			public SecureString DestinationMotPasse
			{
				get
				{
					return _motPasseSql;
				}
			}

			public void AddMessage(string message)
			{
				_messages.Add(message);
			}

			public void SetDejaMigre()
			{
				_dejaMigre = true;
			}

			/// <summary>
			/// Each keyword can carry its value attached, as "-serverS1", or in the next argument,
			/// as "-server" then "S1". The last keyword seen stays current, so the following
			/// arguments are read as its values. Before any keyword the current key is "", which
			/// matches no case, so those arguments are ignored.
			/// </summary>
			public MigrationInfos(string[] args)
			{
				_debut = DateTime.Now;

				string achercher = "";

				for (int i = 0; i < args.Length; i++)
				{
					if (args[i].StartsWith(_motCle_Prh))
						achercher = _motCle_Prh;
					if (args[i].StartsWith(_motCle_Server))
						achercher = _motCle_Server;
					if (args[i].StartsWith(_motCle_User))
						achercher = _motCle_User;
					if (args[i].StartsWith(_motCle_Pass))
						achercher = _motCle_Pass;
					if (args[i].StartsWith(_motCle_IdDs))
						achercher = _motCle_IdDs;
					if (args[i].StartsWith(_motCle_GlobalLog))
						achercher = _motCle_GlobalLog;
					if (args[i].StartsWith(_motCle_ErrorLog))
						achercher = _motCle_ErrorLog;

					string valeur = null;
					// Example: "-userU1" gives "U1". A bare "-user" gives null, and the next
					// argument "U1" does not start with "-user", so it becomes the value through
					// the else branch.
					if (args[i].StartsWith(achercher) && (args[i] != achercher))
						valeur = args[i].Remove(0, achercher.Length);
					else 
					{
						if (!args[i].StartsWith(achercher))
							valeur = args[i];
					}

					if (!string.IsNullOrEmpty(valeur))
					{
						switch (achercher)
						{
							case _motCle_Prh:
							{
								// A path dir\f.x gives the source file dir\f_DS.sdf and the
								// destination database name f_DS.
								_dossierSdf = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(valeur), System.IO.Path.GetFileNameWithoutExtension(valeur) + "_DS.sdf");
								_baseSql = System.IO.Path.GetFileNameWithoutExtension(valeur) + "_DS";
								break;
							}
							case _motCle_Server:
							{
								_serveurSql = valeur;
								break;
							}
							case _motCle_User:
							{
								_loginSql = valeur;
								break;
							}
							case _motCle_Pass:
							{
								_motPasseSql = MigrationHelper.GetSecureStringFromString(valeur);
								break;
							}
							case _motCle_IdDs:
							{
								// The source password is not taken from the argument itself:
								// MigrationHelper derives it from the -idDs value.
								_sourceMotPasse = MigrationHelper.CalculeDeclarationFromIdDs(MigrationHelper.GetSecureStringFromString(valeur));
								break;
							}
							case _motCle_GlobalLog:
							{
								_globalLog = valeur;
								break;
							}
							case _motCle_ErrorLog:
							{
								_errorLog = valeur;
								break;
							}
						}
					}
				}

				// Log paths are completed only when -prh was given, and both default to the folder
				// of the source file.
				if (!string.IsNullOrEmpty(_dossierSdf))
				{
					if (string.IsNullOrEmpty(_globalLog))
						_globalLog = System.IO.Path.GetDirectoryName(_dossierSdf);

					// A path without an extension is taken as a folder: "logs" becomes
					// "logs\MigrationDS.log", while "run.txt" is kept as it is.
					if (System.IO.Path.GetFileName(_globalLog) == System.IO.Path.GetFileNameWithoutExtension(_globalLog))
						_globalLog = System.IO.Path.Combine(_globalLog, "MigrationDS.log");

					if (string.IsNullOrEmpty(_errorLog))
						_errorLog = System.IO.Path.GetDirectoryName(_dossierSdf);

					// The error log gets the source file's name: dir\f_DS.sdf gives dir\f_DS.log.
					if (System.IO.Path.GetFileName(_errorLog) == System.IO.Path.GetFileNameWithoutExtension(_errorLog))
						_errorLog = System.IO.Path.Combine(_errorLog, System.IO.Path.GetFileNameWithoutExtension(_dossierSdf) + ".log");
				}

				// Integrated security stays on unless a login or a non-empty password was given.
				if (!string.IsNullOrEmpty(_loginSql) || ((_motPasseSql != null) && (_motPasseSql.Length > 0)))
					_sspi = false;
			}

			/// <summary>
			/// The elapsed time is measured from construction. On success the source file is
			/// renamed to .sav, which marks it as migrated for later runs, unless the run already
			/// found it migrated. Either way one line is appended to the global log.
			/// </summary>
			public void Dispose()
			{
				string tps = string.Format("{0}", DateTime.Now - _debut);

				if (MigrationOK)
				{
					if (_dejaMigre)
					{
						using (System.IO.StreamWriter sw = new System.IO.StreamWriter(_globalLog, true))
						{
							sw.WriteLine(string.Format("DEJA MIGRE - Migration du dossier {0}", _dossierSdf));
							sw.Close();
						}
					}
					else
					{
						System.IO.File.Move(_dossierSdf, System.IO.Path.ChangeExtension(_dossierSdf, "sav"));
						using (System.IO.StreamWriter sw = new System.IO.StreamWriter(_globalLog, true))
						{
							sw.WriteLine(string.Format("OK - Migration du dossier {0} - Temps={1}", _dossierSdf, tps));
							sw.Close();
						}
					}
				}
				else
				{
					if (!string.IsNullOrEmpty(_errorLog))
					{
						// The error log is overwritten, not appended, so it holds only the last
						// failed run for this file.
						using (System.IO.StreamWriter sw = new System.IO.StreamWriter(_errorLog))
						{
							sw.WriteLine(string.Format("ERREUR - Migration du dossier {0}", _dossierSdf));
							foreach (string mess in _messages)
								sw.WriteLine(mess);
							sw.WriteLine(string.Format("Temps={0}", tps));
							sw.Close();
						}
					}
					// Without -prh nor -log there is no global log to write to.
					if (!string.IsNullOrEmpty(_globalLog))
					{
						using (System.IO.StreamWriter sw = new System.IO.StreamWriter(_globalLog, true))
						{
							sw.WriteLine(string.Format("ERREUR - Migration du dossier {0} => consultez le fichier {1} - Temps={2}", _dossierSdf, _errorLog, tps));
							sw.Close();
						}
					}
				}
			}

			/// <summary>
			/// Construction time, used for the elapsed time written by Dispose.
			/// </summary>
			private DateTime _debut;

			private string _globalLog;
			private string _errorLog;

			private string _dossierSdf;
			private SecureString _sourceMotPasse;

			private string _serveurSql;
			private string _baseSql;
			private string _loginSql;
			private SecureString _motPasseSql;
			/// <summary>
			/// Defaults to integrated security until the constructor sees a login or a password.
			/// </summary>
			private bool _sspi = true;

			/// <summary>
			/// Set by MigreSilencieux when only the .sav file exists. On success Dispose then logs
			/// the folder as already migrated and renames nothing.
			/// </summary>
			private bool _dejaMigre;
			private List<string> _messages = new List<string>();
		}
		#endregion
	}
}
