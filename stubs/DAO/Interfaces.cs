// Stand-in for the DAO, ADOX and ADO interfaces of the database engine (outside code): only the
// members that the interop calls. Each is an unmanaged cell that the interop holds by pointer and
// counts references on; its methods hand on to the engine objects.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

namespace DAO
{
	/// <summary>
	/// Use is counted within this process only; the engine itself also locks a database through a
	/// lock file beside it, so that other processes see it open.
	/// </summary>
	internal static unsafe class Open
	{
		// files open in this process: how many times, and whether one of them holds it exclusively
		internal static readonly Dictionary<string, int[]> Files = new Dictionary<string, int[]>(StringComparer.OrdinalIgnoreCase);
	}

	public unsafe struct _DBEngine
	{
		private ComCell cell;

		public static _DBEngine* CreateInstance()
		{
			return (_DBEngine*)ComObjects.Create(new object());
		}

		public Workspace* CreateWorkspace(string name, string user, string password)
		{
			// The name, user and password are ignored here, whereas DAO logs the user on with them
			// and fails on a wrong password.
			return (Workspace*)ComObjects.Create(new List<EngineDatabase>());
		}

		/// <summary>
		/// A changed file is written when its last user closes it; nothing else is held back.
		/// </summary>
		public void Idle() { }

		/// <summary>
		/// Writes a closed database anew into another file, with no free space left in it.
		/// </summary>
		public void CompactDatabase(string source, string destination)
		{
			if (System.IO.File.Exists(destination))
				throw Jet.Error(3204, "Database already exists.");
			EngineDatabase database = new EngineDatabase(source, true);
			int[] use;
			if (Open.Files.TryGetValue(database.File, out use) && use[0] > 0)
				throw Jet.Error(3356, "You attempted to open a database that is already opened exclusively by another user.");
			try
			{
				JetWriter.Write(database.Content, System.IO.Path.GetFullPath(destination));
			}
			finally
			{
				database.Close();
			}
		}

		/// <summary>
		/// Writes a new, empty database file; the caller opens it to use it.
		/// </summary>
		public Database* CreateDatabase(string name, string locale)
		{
			EngineDatabase.Create(name);
			// Gives null, whereas DAO's CreateDatabase returns the new database already open.
			return null;
		}
	}

	public unsafe struct Workspace
	{
		private ComCell cell;

		/// <summary>
		/// Opens an Access file; another connect string names an installable ISAM, which the engine
		/// lacks. A file held exclusively can't be opened again, nor opened exclusively while open.
		/// </summary>
		public Database* OpenDatabase(string name, bool exclusive, bool readOnly, string connect)
		{
			if (!string.IsNullOrEmpty(connect) && !connect.TrimStart().StartsWith(";"))
				throw Jet.Error(3170, "Could not find installable ISAM.");
			EngineDatabase database = new EngineDatabase(name, readOnly);
			int[] use;
			if (Open.Files.TryGetValue(database.File, out use) && use[0] > 0 && (use[1] == 1 || exclusive))
				throw Jet.Error(3045, "Could not use '" + name + "'; file already in use.");
			Open.Files[database.File] = new[] { (use == null ? 0 : use[0]) + 1, exclusive ? 1 : 0 };
			((List<EngineDatabase>)cell.Target).Add(database);
			return (Database*)ComObjects.Create(database);
		}

		/// <summary>
		/// A transaction spans the workspace's open databases: a savepoint in each working store.
		/// </summary>
		public void BeginTrans() { Each("SAVEPOINT workspace"); }
		public void CommitTrans() { Each("RELEASE workspace"); }
		public void Rollback() { Each("ROLLBACK TO workspace"); Each("RELEASE workspace"); }
		/// <summary>
		/// Does nothing here; DAO's Workspace.Close also closes the databases opened in it.
		/// </summary>
		public void Close() { }

		private void Each(string sql)
		{
			foreach (EngineDatabase database in (List<EngineDatabase>)cell.Target)
				if (database.IsOpen) database.Content.Store.Execute(sql);
		}
	}

	public unsafe struct Database
	{
		private ComCell cell;
		private EngineDatabase Engine { get { return (EngineDatabase)cell.Target; } }

		public void Close()
		{
			int[] use;
			if (Open.Files.TryGetValue(Engine.File, out use) && --use[0] <= 0)
				Open.Files.Remove(Engine.File);
			Engine.Close();
		}

		public string Name { get { return Engine.File; } }

		/// <summary>
		/// The type is ignored, so every recordset opens the same way here, whereas DAO opens a
		/// table, dynaset or snapshot by it.
		/// </summary>
		public Recordset* OpenRecordset(string source, int type)
		{
			return (Recordset*)ComObjects.Create(Engine.Open(source));
		}

		public _QueryDef* CreateQueryDef(string name, string sql)
		{
			if (!string.IsNullOrEmpty(name))
			{
				if (Engine.Content.Queries.ContainsKey(name)) throw Jet.Error(3012, "Object '" + name + "' already exists.");
				Engine.Change().Queries[name] = sql;
			}
			return (_QueryDef*)ComObjects.Create(new EngineQueryDef(Engine, name, sql));
		}

		public _QueryDef* QueryDef(string name)
		{
			return (_QueryDef*)ComObjects.Create(new EngineQueryDef(Engine, name, Engine.StoredQuery(name)));
		}

		/// <summary>
		/// The options are ignored, so dbFailOnError has no effect here; in DAO it rolls back the
		/// statement's changes on an error.
		/// </summary>
		public void Execute(string sql, int options)
		{
			Engine.Execute(sql);
		}

		// changes of the schema
		public void CreateRelation(string name, string table, string foreignTable, int attributes, string field, string foreignField)
		{
			EngineFile file = Engine.Change();
			if (file.Relations.Exists(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase)))
				throw Jet.Error(3012, "Relationship '" + name + "' already exists.");
			RelationSchema relation = new RelationSchema { Name = name, Table = file.Table(table).Name, ForeignTable = file.Table(foreignTable).Name, Attributes = attributes };
			relation.Fields.Add(field);
			relation.ForeignFields.Add(foreignField);
			file.Relations.Add(relation);
		}

		public void DeleteRelation(string name)
		{
			if (Engine.Change().Relations.RemoveAll(r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase)) == 0) throw Jet.ItemNotFound();
		}

		public void DeleteQueryDef(string name)
		{
			if (!Engine.Change().Queries.Remove(name)) throw Jet.ItemNotFound();
		}

		public void RenameTable(string name, string newName)
		{
			EngineFile file = Engine.Change();
			TableSchema table = file.Table(name);
			file.Store.Execute("ALTER TABLE [" + table.Name + "] RENAME TO [" + newName + "]");
			foreach (RelationSchema relation in file.Relations)
			{
				if (string.Equals(relation.Table, table.Name, StringComparison.OrdinalIgnoreCase)) relation.Table = newName;
				if (string.Equals(relation.ForeignTable, table.Name, StringComparison.OrdinalIgnoreCase)) relation.ForeignTable = newName;
			}
			file.Schema.Remove(table.Name);
			table.Name = newName;
			file.Schema[newName] = table;
		}

		public void RenameField(string table, string name, string newName)
		{
			EngineFile file = Engine.Change();
			TableSchema schema = file.Table(table);
			ColumnSchema column = schema.Columns.Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
			if (column == null) throw Jet.ItemNotFound();
			file.Store.Execute("ALTER TABLE [" + schema.Name + "] RENAME COLUMN [" + column.Name + "] TO [" + newName + "]");
			foreach (IndexSchema index in schema.Indexes)
				for (int i = 0; i < index.Fields.Count; i++)
					if (string.Equals(index.Fields[i], column.Name, StringComparison.OrdinalIgnoreCase)) index.Fields[i] = newName;
			column.Name = newName;
		}

		public void SetDefaultValue(string table, string field, object value)
		{
			ColumnSchema column = Engine.Change().Table(table).Columns.Find(c => string.Equals(c.Name, field, StringComparison.OrdinalIgnoreCase));
			if (column == null) throw Jet.ItemNotFound();
			column.Default = value;
		}

		public int TableDefCount { get { return Engine.Tables.Count; } }

		public _TableDef* TableDef(int index)
		{
			return (_TableDef*)ComObjects.Create(Engine.Tables[index]);
		}

		public _TableDef* TableDef(string name)
		{
			return (_TableDef*)ComObjects.Create(Engine.Table(name));
		}

		public int RelationCount { get { return Engine.Relations.Count; } }

		public _Relation* Relation(int index)
		{
			return (_Relation*)ComObjects.Create(Engine.Relations[index]);
		}

		/// <summary>
		/// The database's own properties, as they stand in the file (read through mdbtools).
		/// </summary>
		public int PropertyCount { get { return Engine.Properties.Count; } }

		public Property* Property(string name)
		{
			// Matches the name case-sensitively, whereas DAO finds the members of a collection
			// whatever their case.
			PropertySchema property = Engine.Properties.Find(p => p.Name == name);
			if (property == null) throw Jet.Error(3270, "Property not found.");
			property.Owner = Engine;
			return (Property*)ComObjects.Create(property);
		}

		public Property* Property(int index)
		{
			if (index < 0 || index >= Engine.Properties.Count) throw Jet.ItemNotFound();
			Engine.Properties[index].Owner = Engine;
			return (Property*)ComObjects.Create(Engine.Properties[index]);
		}

		public Property* CreateProperty(string name, short type, object value)
		{
			EngineFile file = Engine.Change();
			if (file.Properties.Exists(p => p.Name == name))
				throw Jet.Error(3367, "Cannot append. An object with that name already exists in the collection.");
			PropertySchema property = new PropertySchema { Name = name, Type = type, Value = PropertySchema.Typed(value, type), Owner = Engine };
			// Added to the collection at once here; DAO's CreateProperty only makes the object,
			// which stays out of the file until it is appended to Properties.
			file.Properties.Add(property);
			return (Property*)ComObjects.Create(property);
		}
	}

	public unsafe struct Recordset
	{
		private ComCell cell;
		private EngineRecordset Engine { get { return (EngineRecordset)cell.Target; } }

		public void Close() { }
		public string Name { get { return Engine.Data.TableName; } }
		/// <summary>
		/// On an empty recordset this sets a position without error, whereas DAO's MoveFirst and
		/// MoveLast raise "No current record" (3021).
		/// </summary>
		public void MoveFirst() { Engine.Position = 0; }
		public void MoveLast() { Engine.Position = Engine.Data.Rows.Count - 1; }
		public void MoveNext() { Engine.Move(1); }
		public void Move(int rows) { Engine.Move(rows); }
		public short BOF { get { return (short)(Engine.BOF ? -1 : 0); } }
		public short EOF { get { return (short)(Engine.EOF ? -1 : 0); } }
		/// <summary>
		/// Always the full row count; DAO gives a dynaset or snapshot only the records reached so
		/// far, until MoveLast.
		/// </summary>
		public int RecordCount { get { return Engine.Data.Rows.Count; } }
		public short Updatable { get { return (short)(Engine.Updatable ? -1 : 0); } }
		/// <summary>
		/// Only stored; DAO switches between pessimistic and optimistic locking by it.
		/// </summary>
		public short LockEdits { get; set; }

		public int AbsolutePosition
		{
			get { return Engine.EOF || Engine.BOF ? -1 : Engine.Position; }
			set
			{
				if (value < 0 || value >= Engine.Data.Rows.Count) throw Jet.Error(3001, "Invalid argument.");
				Engine.Position = value;
			}
		}

		public void AddNew() { Engine.AddNew(); }
		public void Edit() { Engine.Edit(); }
		public void Delete() { Engine.Delete(); }
		public void Update() { Engine.Update(); }
		public void CancelUpdate(int type) { Engine.CancelUpdate(); }

		public short FieldCount { get { return (short)Engine.Data.Columns.Count; } }

		public _Field* Field(int index)
		{
			if (index < 0 || index >= Engine.Data.Columns.Count) throw Jet.ItemNotFound();
			return (_Field*)ComObjects.Create(new EngineField(Engine, index));
		}

		public _Field* Field(string name)
		{
			return (_Field*)ComObjects.Create(new EngineField(Engine, Engine.Column(name)));
		}

		public short IndexCount { get { return (short)(Engine.Table == null ? 0 : Engine.Table.Indexes.Count); } }

		public _Index* TableIndex(int index)
		{
			if (index < 0 || index >= IndexCount) throw Jet.ItemNotFound();
			return (_Index*)ComObjects.Create(Engine.Table.Indexes[index]);
		}

		public string Index
		{
			get { return Engine.Index; }
			set { Engine.Index = value; }
		}

		public void Seek(string comparison, object[] keys) { Engine.Seek(comparison, keys); }
		public short NoMatch { get { return (short)(Engine.NoMatch ? -1 : 0); } }
		public void FindFirst(string criteria) { Engine.Find(criteria, 0, 1); }
		public void FindLast(string criteria) { Engine.Find(criteria, Engine.Data.Rows.Count - 1, -1); }
		public void FindNext(string criteria) { Engine.Find(criteria, Engine.Position + 1, 1); }
		public void FindPrevious(string criteria) { Engine.Find(criteria, Engine.Position - 1, -1); }
	}

	public unsafe struct _Field
	{
		private ComCell cell;
		private EngineField Engine { get { return (EngineField)cell.Target; } }

		public string Name { get { return Engine.Name; } }
		public string ForeignName { get { return Engine.ForeignName; } }
		public short Type { get { return Engine.Type; } }
		public int Size { get { return Engine.Size; } }

		/// <summary>
		/// dbFixedField (1) or dbVariableField (2), with dbAutoIncrField (16) on an auto-numbered
		/// field.
		/// </summary>
		public int Attributes { get { return (Engine.Type == 10 || Engine.Type == 11 || Engine.Type == 12 ? 2 : 1) | (Engine.Counter ? 16 : 0); } }
		public object Value { get { return Engine.Value; } }
		public void SetValue(object value) { Engine.SetValue(value); }
		public object DefaultValue { get { return Engine.Default ?? ""; } }
	}

	public unsafe struct _QueryDef
	{
		private ComCell cell;
		private EngineQueryDef Engine { get { return (EngineQueryDef)cell.Target; } }

		public string Name { get { return Engine.Name; } }

		public string SQL
		{
			get { return Engine.Sql; }
			set { Engine.Sql = value; }
		}

		public Parameter* Parameter(string name)
		{
			if (Engine.Sql.IndexOf(name.Trim().Trim('[', ']'), StringComparison.OrdinalIgnoreCase) < 0)
				throw Jet.ItemNotFound();
			return (Parameter*)ComObjects.Create(new KeyValuePair<EngineQueryDef, string>(Engine, name));
		}

		public Recordset* OpenRecordset(int type)
		{
			string sql = Engine.BoundSql();
			if (!Regex.IsMatch(sql, @"^\s*SELECT\b", RegexOptions.IgnoreCase))
				throw Jet.Error(3219, "Invalid operation.");
			return (Recordset*)ComObjects.Create(Engine.Database.Open(sql));
		}

		public void Execute(int options) { Engine.Database.Execute(Engine.BoundSql()); }
		public void Close() { }
	}

	public unsafe struct Parameter
	{
		private ComCell cell;

		public object Value
		{
			set
			{
				var target = (KeyValuePair<EngineQueryDef, string>)cell.Target;
				target.Key.SetParameter(target.Value, value);
			}
		}
	}

	public unsafe struct _TableDef
	{
		private ComCell cell;
		private TableSchema Engine { get { return (TableSchema)cell.Target; } }

		public string Name { get { return Engine.Name; } }
		public short FieldCount { get { return (short)Engine.Columns.Count; } }
		public _Field* Field(int index) { return (_Field*)ComObjects.Create(new EngineField(Engine.Columns[index])); }
		public short IndexCount { get { return (short)Engine.Indexes.Count; } }
		public _Index* Index(int index) { return (_Index*)ComObjects.Create(Engine.Indexes[index]); }
	}

	public unsafe struct _Index
	{
		private ComCell cell;
		private IndexSchema Engine { get { return (IndexSchema)cell.Target; } }

		public string Name { get { return Engine.Name; } }
		public short Primary { get { return (short)(Engine.Primary ? -1 : 0); } }
		public short FieldCount { get { return (short)Engine.Fields.Count; } }
		public string FieldName(int index) { return Engine.Fields[index]; }
	}

	public unsafe struct _Relation
	{
		private ComCell cell;
		private RelationSchema Engine { get { return (RelationSchema)cell.Target; } }

		public string Name { get { return Engine.Name; } }
		public string Table { get { return Engine.Table; } }
		public string ForeignTable { get { return Engine.ForeignTable; } }
		public int Attributes { get { return Engine.Attributes; } }
		public void SetAttributes(int value) { Engine.Attributes = value; }
		public short FieldCount { get { return (short)Engine.Fields.Count; } }
		public _Field* Field(int index) { return (_Field*)ComObjects.Create(new EngineField(Engine.Fields[index], Engine.ForeignFields[index])); }
	}

	public unsafe struct Property
	{
		private ComCell cell;
		private PropertySchema Engine { get { return (PropertySchema)cell.Target; } }

		public string Name { get { return Engine.Name; } }
		public short Type { get { return Engine.Type; } }
		public object Value { get { return Engine.Value; } }

		public void SetValue(object value)
		{
			if (Engine.Owner != null) Engine.Owner.Change();
			Engine.Value = PropertySchema.Typed(value, Engine.Type);
		}
	}

	public unsafe struct Error
	{
		private ComCell cell;
		private System.Runtime.InteropServices.COMException Engine { get { return (System.Runtime.InteropServices.COMException)cell.Target; } }

		public int Number { get { return Engine.ErrorCode & 0xFFFF; } }
		public string Description { get { return Engine.Message; } }
		/// <summary>
		/// Fixed here, whereas DAO names the kind of object that raised the error, such as
		/// DAO.Recordset.
		/// </summary>
		public string Source { get { return "DAO.DBEngine"; } }
	}

	// interfaces that the interop holds but whose members it doesn't call
	public struct Workspaces { private ComCell cell; }
	public struct Fields { private ComCell cell; }
	public struct Indexes { private ComCell cell; }
	public struct IndexFields { private ComCell cell; }
	public struct Parameters { private ComCell cell; }
	public struct Properties { private ComCell cell; }
	public struct QueryDefs { private ComCell cell; }
	public struct Relations { private ComCell cell; }
	public struct TableDefs { private ComCell cell; }
	public struct Errors { private ComCell cell; }
}

namespace ADODB
{
	using DAO;

	public unsafe struct Connection15
	{
		private ComCell cell;

		public static Connection15* CreateInstance()
		{
			return (Connection15*)ComObjects.Create(new EngineDatabase[1]);
		}

		/// <summary>
		/// Opens the file named by "Data Source=" in the connection string.
		/// </summary>
		public void Open(string connectionString)
		{
			// Only Data Source is read; Provider and the other keys are ignored, where ADO picks
			// the provider by Provider.
			Match source = Regex.Match(connectionString, @"Data Source=([^;]+)", RegexOptions.IgnoreCase);
			((EngineDatabase[])cell.Target)[0] = new EngineDatabase(source.Groups[1].Value.Trim(), false);
		}

		public void Close()
		{
			EngineDatabase database = ((EngineDatabase[])cell.Target)[0];
			if (database != null) database.Close();
			((EngineDatabase[])cell.Target)[0] = null;
		}

		internal EngineDatabase Database { get { return ((EngineDatabase[])cell.Target)[0]; } }
	}

	public struct Connection { private ComCell cell; }
}

namespace ADOX
{
	using DAO;

	public unsafe struct _Catalog
	{
		private ComCell cell;

		public static _Catalog* CreateInstance(ADODB.Connection15* connection)
		{
			return (_Catalog*)ComObjects.Create(connection->Database);
		}

		public _Table* Table(string name)
		{
			EngineDatabase database = (EngineDatabase)cell.Target;
			return (_Table*)ComObjects.Create(new object[] { database, database.Table(name) });
		}
	}

	public unsafe struct _Table
	{
		private ComCell cell;

		public _Column* Column(string name)
		{
			object[] target = (object[])cell.Target;
			TableSchema table = (TableSchema)target[1];
			if (table.Columns.Find(c => c.Name == name) == null) throw Jet.ItemNotFound();
			return (_Column*)ComObjects.Create(new object[] { target[0], table, name });
		}
	}

	public unsafe struct _Column
	{
		private ComCell cell;

		public ADOXProperty* Property(string name)
		{
			// Seed is the only column property here; ADOX's Jet provider also offers others, such
			// as Autoincrement and Increment.
			if (name != "Seed") throw Jet.ItemNotFound();
			return (ADOXProperty*)ComObjects.Create(cell.Target);
		}
	}

	/// <summary>
	/// The Seed of an auto-numbered column: the next number, one above the highest in the table.
	/// </summary>
	public unsafe struct ADOXProperty
	{
		private ComCell cell;

		public object Value
		{
			get
			{
				object[] target = (object[])cell.Target;
				return ((EngineDatabase)target[0]).Content.NextCounter((TableSchema)target[1], (string)target[2]);
			}
		}

		/// <summary>
		/// Read-only here; with ADOX over Jet, setting Seed changes the next number that an
		/// auto-numbered column hands out.
		/// </summary>
		public void SetValue(object value) { throw Jet.ReadOnly(); }
	}

	public struct Tables { private ComCell cell; }
	public struct Columns { private ComCell cell; }
	public struct ADOXProperties { private ComCell cell; }
}
