// Stand-in for the DAO database engine (outside code): the engine objects behind the interfaces.
// A database is read through mdbtools when it is opened; recordsets hold their rows and move over
// them; every change (edits, action queries, schema changes, new or compacted files) is refused
// with the engine's read-only error, since no served package writes .mdb files.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace DAO
{
	internal sealed class EngineDatabase
	{
		public readonly string File;
		private Dictionary<string, TableSchema> schema;
		private List<RelationSchema> relations;
		private List<PropertySchema> properties;

		public EngineDatabase(string file)
		{
			if (!System.IO.File.Exists(file))
				throw Jet.Error(3024, "Could not find file '" + file + "'.");
			File = Path.GetFullPath(file);
			try
			{
				MdbTools.Run("mdb-ver", null, File);
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				throw Jet.Error(3343, "Unrecognized database format '" + file + "'.");
			}
		}

		public Dictionary<string, TableSchema> Schema
		{
			get
			{
				if (schema == null)
				{
					relations = new List<RelationSchema>();
					schema = MdbTools.Schema(File, relations);
				}
				return schema;
			}
		}

		public List<RelationSchema> Relations
		{
			get { var s = Schema; return relations; }
		}

		public List<PropertySchema> Properties
		{
			get
			{
				if (properties == null)
					properties = MdbTools.DatabaseProperties(File);
				return properties;
			}
		}

		public List<TableSchema> Tables
		{
			get
			{
				List<TableSchema> tables = new List<TableSchema>();
				foreach (string name in MdbTools.TableNames(File))
				{
					TableSchema table;
					if (Schema.TryGetValue(name, out table)) tables.Add(table);
				}
				return tables;
			}
		}

		public TableSchema Table(string name)
		{
			TableSchema table;
			if (!Schema.TryGetValue(name, out table))
				throw Jet.Error(3078, "The Microsoft Jet database engine cannot find the input table or query '" + name + "'.");
			return table;
		}

		public EngineRecordset Open(string source)
		{
			if (Regex.IsMatch(source, @"^\s*(SELECT|PARAMETERS|TRANSFORM)\b", RegexOptions.IgnoreCase))
				return new EngineRecordset(MdbTools.Query(File, source, Schema), null);
			TableSchema table = Table(source);
			return new EngineRecordset(MdbTools.ReadTable(File, table), table);
		}

		/// <summary>
		/// The SQL of a query stored in the database, read by mdb-queries.
		/// </summary>
		public string StoredQuery(string name)
		{
			string sql = MdbTools.Run("mdb-queries", null, File, name).Trim();
			if (sql.Length == 0) throw Jet.ItemNotFound();
			return sql;
		}
	}

	internal sealed class EngineRecordset
	{
		public readonly DataTable Data;
		public readonly TableSchema Table;
		public int Position;
		public bool NoMatch;
		public string Index;

		public EngineRecordset(DataTable data, TableSchema table)
		{
			Data = data;
			Table = table;
		}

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
				int c = Comparer<object>.Default.Compare(value, Convert.ChangeType(key, value.GetType(), CultureInfo.InvariantCulture));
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

		public EngineField(EngineRecordset recordset, int ordinal)
		{
			Recordset = recordset;
			Ordinal = ordinal;
			DataColumn column = recordset.Data.Columns[ordinal];
			ColumnSchema schema = (ColumnSchema)column.ExtendedProperties["DaoType"];
			Name = column.ColumnName;
			Type = schema.Type;
			Size = schema.Size;
		}

		public EngineField(ColumnSchema column)
		{
			Name = column.Name;
			Type = column.Type;
			Size = column.Size;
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
				return Recordset.Current[Ordinal];
			}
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
			if (value is string || value is Guid) return "'" + value.ToString().Replace("'", "''") + "'";
			if (value is DateTime) return "'" + ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
