// Stand-in for the DAO database engine (outside code): the engine objects behind the interfaces.
// A database file is read through mdbtools when it is first opened and held, while it is open, in
// a working store (Store, over libsqlite3) that runs the queries and takes the changes: edits,
// action queries, data-definition statements, relations and properties. When the last user closes
// a changed file, JetWriter writes it back as a Jet 4 file.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace DAO
{
	/// <summary>
	/// One database file as the engine holds it while it is open in this process: its tables in the
	/// working store, their schema, its relations and its properties.
	/// </summary>
	internal sealed class EngineFile
	{
		private static readonly Dictionary<string, EngineFile> open = new Dictionary<string, EngineFile>(StringComparer.OrdinalIgnoreCase);

		public readonly string File;
		public readonly Store Store = new Store();
		public readonly Dictionary<string, TableSchema> Schema = new Dictionary<string, TableSchema>(StringComparer.OrdinalIgnoreCase);
		public readonly List<TableSchema> Tables = new List<TableSchema>();
		public List<RelationSchema> Relations = new List<RelationSchema>();
		public List<PropertySchema> Properties = new List<PropertySchema>();
		public readonly Dictionary<string, string> Queries = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public bool Changed;
		private int users;

		private EngineFile(string file)
		{
			File = file;
		}

		public static EngineFile Use(string file, bool create)
		{
			EngineFile engineFile;
			if (!open.TryGetValue(file, out engineFile))
			{
				engineFile = new EngineFile(file);
				try
				{
					if (create)
						engineFile.Changed = true;
					else
						engineFile.Load();
				}
				catch
				{
					engineFile.Store.Dispose();
					throw;
				}
				open[file] = engineFile;
			}
			engineFile.users++;
			return engineFile;
		}

		public void Release()
		{
			if (--users > 0) return;
			open.Remove(File);
			try
			{
				// Changes reach the database file only here, once the last user in the process
				// releases it. DAO instead writes each saved change into the file as it is made,
				// so another process reading the file in between sees none of this process's
				// edits.
				if (Changed) JetWriter.Write(this);
			}
			finally
			{
				Store.Dispose();
			}
		}

		private void Load()
		{
			Dictionary<string, TableSchema> schema = MdbTools.Schema(File, Relations);
			MdbTools.MarkCounters(File, schema);
			Store.Execute("BEGIN");
			foreach (string name in MdbTools.TableNames(File))
			{
				TableSchema table;
				if (!schema.TryGetValue(name, out table)) continue;
				AddTable(table);
				DataTable rows = MdbTools.ReadTable(File, table);
				foreach (DataRow row in rows.Rows)
					Insert(table, row.ItemArray);
			}
			Store.Execute("COMMIT");
			Properties = MdbTools.DatabaseProperties(File);
			foreach (string name in MdbTools.QueryNames(File))
				Queries[name] = MdbTools.Run("mdb-queries", null, File, name).Trim();
		}

		/// <summary>
		/// The one column of a table without fields in the working store, which has no such tables;
		/// it goes when the first field comes.
		/// </summary>
		public const string NoField = "__nofield";

		public void AddTable(TableSchema table)
		{
			StringBuilder sql = new StringBuilder("CREATE TABLE [" + table.Name + "] (");
			if (table.Columns.Count == 0) sql.Append('[').Append(NoField).Append(']');
			for (int i = 0; i < table.Columns.Count; i++)
				sql.Append(i == 0 ? "" : ", ").Append(Types.Declaration(table.Columns[i]));
			Store.Execute(sql.Append(")").ToString());
			Schema[table.Name] = table;
			Tables.Add(table);
			foreach (ColumnSchema column in table.Columns)
				if (column.Counter) AddCounter(table, column);
		}

		/// <summary>
		/// An auto-numbered column takes the next number when a row comes without one.
		/// </summary>
		public void AddCounter(TableSchema table, ColumnSchema column)
		{
			// The trigger numbers a row from the highest value the column holds, so deleting the
			// row with the highest number lets that number be given out again. Jet's incrementing
			// AutoNumber does not reuse it this way.
			Store.Execute(string.Format("CREATE TRIGGER [{0}_{1}_counter] AFTER INSERT ON [{0}] WHEN NEW.[{1}] IS NULL BEGIN " +
				"UPDATE [{0}] SET [{1}] = (SELECT IFNULL(MAX([{1}]), 0) + 1 FROM [{0}]) WHERE rowid = NEW.rowid; END", table.Name, column.Name));
		}

		/// <summary>
		/// The number that an auto-numbered column gives the next row.
		/// </summary>
		public int NextCounter(TableSchema table, string column)
		{
			// MAX plus one repeats the trigger's rule, so the number shown after AddNew matches
			// what the trigger would give. After the top row is deleted it is the same number
			// again, unlike Jet's AutoNumber.
			object highest = Store.Query("SELECT MAX([" + column + "]) FROM [" + table.Name + "]", null).Rows[0][0];
			return (highest is DBNull ? 0 : Convert.ToInt32(highest)) + 1;
		}

		public void Insert(TableSchema table, object[] values)
		{
			StringBuilder names = new StringBuilder(), marks = new StringBuilder();
			object[] args = new object[table.Columns.Count];
			for (int i = 0; i < table.Columns.Count; i++)
			{
				names.Append(i == 0 ? "[" : ", [").Append(table.Columns[i].Name).Append(']');
				marks.Append(i == 0 ? "?" : ", ?");
				args[i] = Types.ToStore(i < values.Length ? values[i] : null, table.Columns[i].Type);
			}
			Store.Execute("INSERT INTO [" + table.Name + "] (" + names + ") VALUES (" + marks + ")", args);
		}

		public TableSchema Table(string name)
		{
			TableSchema table;
			if (!Schema.TryGetValue(name.Trim().Trim('[', ']', '`'), out table))
				throw Jet.Error(3078, "The Microsoft Jet database engine cannot find the input table or query '" + name + "'.");
			return table;
		}

		public void DropTable(TableSchema table)
		{
			Store.Execute("DROP TABLE [" + table.Name + "]");
			Schema.Remove(table.Name);
			Tables.Remove(table);
			Relations.RemoveAll(r => string.Equals(r.Table, table.Name, StringComparison.OrdinalIgnoreCase) || string.Equals(r.ForeignTable, table.Name, StringComparison.OrdinalIgnoreCase));
		}
	}

	internal sealed class EngineDatabase
	{
		public readonly string File;
		public readonly bool ReadOnly;
		private EngineFile engineFile;
		private bool closed;

		public EngineDatabase(string file, bool readOnly)
		{
			if (!System.IO.File.Exists(file))
				throw Jet.Error(3024, "Could not find file '" + file + "'.");
			File = Path.GetFullPath(file);
			ReadOnly = readOnly;
			try
			{
				MdbTools.Run("mdb-ver", null, File);
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				throw Jet.Error(3343, "Unrecognized database format '" + file + "'.");
			}
		}

		/// <summary>
		/// A new, empty database; the file is written at once.
		/// </summary>
		public static void Create(string file)
		{
			if (System.IO.File.Exists(file))
				throw Jet.Error(3204, "Database already exists.");
			EngineFile.Use(Path.GetFullPath(file), true).Release();
		}

		public EngineFile Content
		{
			get
			{
				if (closed) throw Jet.Error(3420, "Object invalid or no longer set.");
				if (engineFile == null) engineFile = EngineFile.Use(File, false);
				return engineFile;
			}
		}

		public bool IsOpen { get { return engineFile != null; } }

		public void Close()
		{
			if (engineFile != null) engineFile.Release();
			engineFile = null;
			closed = true;
		}

		/// <summary>
		/// Marks the file changed; a database opened read-only refuses changes.
		/// </summary>
		public EngineFile Change()
		{
			if (ReadOnly) throw Jet.ReadOnly();
			Content.Changed = true;
			return Content;
		}

		public Dictionary<string, TableSchema> Schema { get { return Content.Schema; } }
		public List<RelationSchema> Relations { get { return Content.Relations; } }
		public List<PropertySchema> Properties { get { return Content.Properties; } }
		public List<TableSchema> Tables { get { return Content.Tables; } }
		public TableSchema Table(string name) { return Content.Table(name); }

		public EngineRecordset Open(string source)
		{
			if (Regex.IsMatch(source, @"^\s*(SELECT|PARAMETERS|TRANSFORM)\b", RegexOptions.IgnoreCase))
			{
				string sql = JetSql.ToStore(source);
				Match single = Regex.Match(sql, @"^\s*SELECT\s+(?!DISTINCT\b)(.+?)\s+FROM\s+\[?([\w]+)\]?(\s+(WHERE|ORDER)\b.*)?\s*;?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
				TableSchema table = null;
				if (single.Success && !Regex.IsMatch(sql, @"\b(JOIN|GROUP\s+BY|UNION|COUNT|MAX|MIN|SUM)\b", RegexOptions.IgnoreCase))
					Schema.TryGetValue(single.Groups[2].Value, out table);
				List<long> rowIds = new List<long>();
				if (table != null)
					sql = Regex.Replace(sql, @"^\s*SELECT\s+", "SELECT [" + table.Name + "].rowid AS __rowid, ", RegexOptions.IgnoreCase);
				DataTable data = Content.Store.Query(sql, rowIds);
				data.TableName = table != null ? table.Name : "Query";
				return new EngineRecordset(this, data, table, rowIds);
			}
			TableSchema t = Table(source);
			List<long> ids = new List<long>();
			StringBuilder columns = new StringBuilder("SELECT rowid AS __rowid");
			foreach (ColumnSchema column in t.Columns) columns.Append(", [").Append(column.Name).Append(']');
			DataTable rows = Content.Store.Query(columns + " FROM [" + t.Name + "] ORDER BY rowid", ids);
			// the columns take the table's own types, whatever the store holds
			rows = Retype(rows, t);
			rows.TableName = t.Name;
			return new EngineRecordset(this, rows, t, ids);
		}

		private static DataTable Retype(DataTable rows, TableSchema table)
		{
			DataTable typed = new DataTable(table.Name) { Locale = CultureInfo.InvariantCulture };
			foreach (ColumnSchema column in table.Columns)
				typed.Columns.Add(column.Name, MdbTools.ClrType(column.Type)).ExtendedProperties["DaoType"] = column;
			foreach (DataRow row in rows.Rows)
			{
				object[] values = new object[table.Columns.Count];
				for (int i = 0; i < values.Length; i++) values[i] = Types.ToClr(row[i], table.Columns[i].Type);
				typed.Rows.Add(values);
			}
			typed.AcceptChanges();
			return typed;
		}

		/// <summary>
		/// An action query or a data-definition statement.
		/// </summary>
		public void Execute(string sql)
		{
			EngineFile file = Change();
			if (!JetDdl.Execute(file, sql))
				foreach (string statement in JetSql.Statements(JetSql.ToStore(sql)))
					file.Store.Execute(statement);
		}

		/// <summary>
		/// The SQL of a query stored in the database.
		/// </summary>
		public string StoredQuery(string name)
		{
			string sql;
			if (!Content.Queries.TryGetValue(name, out sql) || sql.Length == 0) throw Jet.ItemNotFound();
			return sql;
		}
	}

	internal sealed class EngineRecordset
	{
		public readonly EngineDatabase Database;
		public readonly DataTable Data;
		public readonly TableSchema Table;
		public readonly List<long> RowIds;
		public int Position;
		public bool NoMatch;
		public string Index;
		// the record being added or edited (AddNew, Edit), until Update or CancelUpdate
		public object[] Buffer;
		public bool Adding;

		public EngineRecordset(EngineDatabase database, DataTable data, TableSchema table, List<long> rowIds)
		{
			Database = database;
			Data = data;
			Table = table;
			RowIds = rowIds;
		}

		public bool Updatable { get { return Table != null && !Database.ReadOnly; } }
		public bool EOF { get { return Position >= Data.Rows.Count; } }
		public bool BOF { get { return Position < 0 || Data.Rows.Count == 0; } }

		public DataRow Current
		{
			get
			{
				if (Position < 0 || Position >= Data.Rows.Count)
					throw Jet.Error(3021, "No current record.");
				return Data.Rows[Position];
			}
		}

		public void Move(int rows)
		{
			if ((rows > 0 && EOF) || (rows < 0 && BOF))
				throw Jet.Error(3021, "No current record.");
			Position = Math.Max(-1, Math.Min(Data.Rows.Count, Position + rows));
		}

		public int Column(string name)
		{
			int ordinal = Data.Columns.IndexOf(name);
			if (ordinal < 0) throw Jet.ItemNotFound();
			return ordinal;
		}

		private TableSchema Writable()
		{
			if (!Updatable) throw Jet.Error(3027, "Cannot update. Database or object is read-only.");
			Database.Change();
			return Table;
		}

		/// <summary>
		/// A new record: the columns' default values, and the next number in an auto-numbered one,
		/// which can be read before the record is saved.
		/// </summary>
		public void AddNew()
		{
			TableSchema table = Writable();
			Buffer = new object[Data.Columns.Count];
			for (int i = 0; i < Buffer.Length; i++)
			{
				ColumnSchema column = TableColumn(i);
				// A Yes/No field is No unless set, as the store declares it.
				Buffer[i] = column != null && column.Default != null ? Types.ToClr(column.Default, column.Type)
					: column != null && column.Type == 1 ? false : DBNull.Value;
				if (column != null && column.Counter)
					Buffer[i] = Database.Content.NextCounter(table, column.Name);
			}
			Adding = true;
		}

		public void Edit()
		{
			Writable();
			Buffer = Current.ItemArray;
			Adding = false;
		}

		private ColumnSchema TableColumn(int ordinal)
		{
			string name = Data.Columns[ordinal].ColumnName;
			return Table.Columns.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
		}

		public void SetValue(int ordinal, object value)
		{
			if (Buffer == null) throw Jet.Error(3020, "Update or CancelUpdate without AddNew or Edit.");
			ColumnSchema column = TableColumn(ordinal);
			Buffer[ordinal] = column == null ? value ?? DBNull.Value : Types.ToClr(value is Enum ? Convert.ToInt64(value) : value, column.Type);
		}

		public object Value(int ordinal)
		{
			return Buffer != null ? Buffer[ordinal] : Current[ordinal];
		}

		/// <summary>
		/// Saves the record being added or edited. An added record goes at the end of the rows; the
		/// current record stays the one it was.
		/// </summary>
		public void Update()
		{
			if (Buffer == null) throw Jet.Error(3020, "Update or CancelUpdate without AddNew or Edit.");
			TableSchema table = Writable();
			EngineFile file = Database.Content;
			StringBuilder sql = new StringBuilder();
			List<object> args = new List<object>();
			for (int i = 0; i < Buffer.Length; i++)
			{
				ColumnSchema column = TableColumn(i);
				if (column == null) continue;
				if (Adding) sql.Append(sql.Length == 0 ? "[" : ", [").Append(column.Name).Append(']');
				else sql.Append(sql.Length == 0 ? "[" : ", [").Append(column.Name).Append("] = ?");
				args.Add(Types.ToStore(Buffer[i], column.Type));
			}
			if (Adding)
			{
				string marks = string.Join(", ", args.ConvertAll(a => "?").ToArray());
				file.Store.Execute("INSERT INTO [" + table.Name + "] (" + sql + ") VALUES (" + marks + ")", args.ToArray());
				RowIds.Add(file.Store.LastRowId);
				Data.Rows.Add(Buffer);
			}
			else
			{
				args.Add(RowIds[Position]);
				file.Store.Execute("UPDATE [" + table.Name + "] SET " + sql + " WHERE rowid = ?", args.ToArray());
				Current.ItemArray = Buffer;
			}
			Data.AcceptChanges();
			Buffer = null;
		}

		public void CancelUpdate()
		{
			Buffer = null;
		}

		public void Delete()
		{
			TableSchema table = Writable();
			DataRow row = Current;
			Database.Content.Store.Execute("DELETE FROM [" + table.Name + "] WHERE rowid = ?", RowIds[Position]);
			// Position steps back one row below, so the row before the deleted one becomes current
			// and its values can be read at once. DAO keeps the deleted record current until a
			// move, and raises an error on reading its fields.
			RowIds.RemoveAt(Position);
			Data.Rows.Remove(row);
			Data.AcceptChanges();
			// the next MoveNext goes to the record after the deleted one
			Position--;
		}

		/// <summary>
		/// Seek on the current index: the first row, in index order, whose key compares to the given
		/// keys as asked ("=", "&gt;=", "&gt;", "&lt;=", "&lt;").
		/// </summary>
		public void Seek(string comparison, object[] keys)
		{
			if (Table == null || string.IsNullOrEmpty(Index))
				throw Jet.Error(3019, "Operation invalid without a current index.");
			IndexSchema index = Table.Indexes.Find(i => string.Equals(i.Name, Index, StringComparison.OrdinalIgnoreCase));
			if (index == null)
				throw Jet.Error(3015, "'" + Index + "' isn't an index in this table.");
			List<DataRow> rows = new List<DataRow>();
			foreach (DataRow row in Data.Rows) rows.Add(row);
			rows.Sort((a, b) => Compare(a, b, index));
			bool backwards = comparison.StartsWith("<");
			if (backwards) rows.Reverse();
			NoMatch = true;
			foreach (DataRow row in rows)
			{
				int c = CompareKeys(row, index, keys);
				if ((comparison == "=" && c == 0) || (comparison == ">=" && c >= 0) || (comparison == ">" && c > 0)
					|| (comparison == "<=" && c <= 0) || (comparison == "<" && c < 0))
				{
					Position = Data.Rows.IndexOf(row);
					NoMatch = false;
					return;
				}
			}
		}

		private int Compare(DataRow a, DataRow b, IndexSchema index)
		{
			object[] keys = new object[index.Fields.Count];
			for (int i = 0; i < keys.Length; i++) keys[i] = b[index.Fields[i]];
			return CompareKeys(a, index, keys);
		}

		private static int CompareKeys(DataRow row, IndexSchema index, object[] keys)
		{
			for (int i = 0; i < keys.Length && i < index.Fields.Count; i++)
			{
				object value = row[index.Fields[i]];
				if (value is DBNull || keys[i] == null || keys[i] is DBNull)
				{
					int n = (value is DBNull ? 0 : 1) - (keys[i] == null || keys[i] is DBNull ? 0 : 1);
					if (n != 0) return n;
					continue;
				}
				object key = keys[i] is Enum ? Convert.ToInt32(keys[i]) : keys[i];
				int c = value is string
					? string.Compare((string)value, Convert.ToString(key, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase)
					: Comparer<object>.Default.Compare(value, Convert.ChangeType(key, value.GetType(), CultureInfo.InvariantCulture));
				if (c != 0) return c;
			}
			return 0;
		}

		/// <summary>
		/// FindFirst, FindNext, FindPrevious and FindLast: the criteria are evaluated as a DataTable
		/// filter; the current record stays where it is when nothing matches.
		/// </summary>
		public void Find(string criteria, int start, int step)
		{
			// The criteria are run through DataTable.Select with every # turned into a quote, so
			// only what DataColumn expression syntax accepts will match. DAO evaluates Find
			// criteria as Jet SQL expressions, with # around date literals.
			HashSet<DataRow> matches = new HashSet<DataRow>(Data.Select(criteria.Replace("#", "'")));
			NoMatch = true;
			for (int i = start; i >= 0 && i < Data.Rows.Count; i += step)
			{
				if (matches.Contains(Data.Rows[i]))
				{
					Position = i;
					NoMatch = false;
					return;
				}
			}
		}
	}

	internal sealed class EngineField
	{
		public readonly EngineRecordset Recordset;
		public readonly int Ordinal;
		public readonly string Name, ForeignName;
		public readonly short Type;
		public readonly int Size;
		public readonly bool Counter;
		public readonly object Default;

		public EngineField(EngineRecordset recordset, int ordinal)
		{
			Recordset = recordset;
			Ordinal = ordinal;
			DataColumn column = recordset.Data.Columns[ordinal];
			ColumnSchema schema = (ColumnSchema)column.ExtendedProperties["DaoType"];
			Name = column.ColumnName;
			Type = schema.Type;
			Size = schema.Size;
			Counter = schema.Counter;
			Default = schema.Default;
		}

		public EngineField(ColumnSchema column)
		{
			Name = column.Name;
			Type = column.Type;
			Size = column.Size;
			Counter = column.Counter;
			Default = column.Default;
		}

		public EngineField(string name, string foreignName)
		{
			Name = name;
			ForeignName = foreignName;
		}

		public object Value
		{
			get
			{
				if (Recordset == null) throw Jet.Error(3219, "Invalid operation.");
				return Recordset.Value(Ordinal);
			}
		}

		public void SetValue(object value)
		{
			if (Recordset == null) throw Jet.Error(3219, "Invalid operation.");
			Recordset.SetValue(Ordinal, value);
		}
	}

	internal sealed class EngineQueryDef
	{
		public readonly EngineDatabase Database;
		public string Name, Sql;
		public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		public EngineQueryDef(EngineDatabase database, string name, string sql)
		{
			Database = database;
			Name = name;
			Sql = sql;
		}

		private static string Bare(string name)
		{
			return name.Trim().TrimStart('[').TrimEnd(']');
		}

		public void SetParameter(string name, object value)
		{
			if (Sql.IndexOf(Bare(name), StringComparison.OrdinalIgnoreCase) < 0)
				throw Jet.ItemNotFound();
			Parameters[Bare(name)] = value;
		}

		/// <summary>
		/// The SQL with the PARAMETERS clause taken off and each parameter replaced by its value as
		/// a literal; a declared parameter without a value is an error, as in the engine.
		/// </summary>
		public string BoundSql()
		{
			string sql = Sql;
			Match declared = Regex.Match(sql, @"^\s*PARAMETERS\s+([^;]*);", RegexOptions.IgnoreCase);
			if (declared.Success)
			{
				sql = sql.Substring(declared.Length);
				int missing = 0;
				foreach (Match p in Regex.Matches(declared.Groups[1].Value, @"(\[[^\]]+\]|[^\s,]+)\s+\w+"))
					if (!Parameters.ContainsKey(Bare(p.Groups[1].Value))) missing++;
				if (missing > 0) throw Jet.Error(3061, "Too few parameters. Expected " + missing + ".");
			}
			foreach (KeyValuePair<string, object> p in Parameters)
			{
				string literal = Literal(p.Value);
				sql = Regex.Replace(sql, @"\[" + Regex.Escape(p.Key) + @"\]", _ => literal, RegexOptions.IgnoreCase);
				sql = Regex.Replace(sql, @"(?<![\w@\[])" + Regex.Escape(p.Key) + @"(?![\w\]])", _ => literal, RegexOptions.IgnoreCase);
			}
			return sql;
		}

		private static string Literal(object value)
		{
			if (value == null || value is DBNull) return "NULL";
			if (value is bool) return (bool)value ? "1" : "0";
			if (value is Enum) return Convert.ToInt64(value).ToString(CultureInfo.InvariantCulture);
			if (value is string) return "'" + value.ToString().Replace("'", "''") + "'";
			if (value is Guid) return "'" + ((Guid)value).ToString("B") + "'";
			if (value is DateTime) return ((DateTime)value).ToOADate().ToString("R", CultureInfo.InvariantCulture);
			if (value is byte[]) return "X'" + BitConverter.ToString((byte[])value).Replace("-", "") + "'";
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
