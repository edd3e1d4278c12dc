// Stand-in for the DAO engine's working store (outside code): while a database is open, its tables
// are held in an in-memory database of Debian's SQLite library (libsqlite3), which runs the
// engine's queries, joins included, and takes its changes; JetWriter writes them back to the file.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

namespace DAO
{
	internal sealed unsafe class Store : IDisposable
	{
		private const string Library = "sqlite3";
		private const int Row = 100, Done = 101;
		private IntPtr db;

		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_open_v2(byte[] name, out IntPtr db, int flags, IntPtr vfs);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_close_v2(IntPtr db);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr sqlite3_errmsg(IntPtr db);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_prepare_v2(IntPtr db, byte[] sql, int bytes, out IntPtr stmt, out IntPtr tail);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_step(IntPtr stmt);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_finalize(IntPtr stmt);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_column_count(IntPtr stmt);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr sqlite3_column_name(IntPtr stmt, int i);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr sqlite3_column_name16(IntPtr stmt, int i);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr sqlite3_column_decltype(IntPtr stmt, int i);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_column_type(IntPtr stmt, int i);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern long sqlite3_column_int64(IntPtr stmt, int i);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern double sqlite3_column_double(IntPtr stmt, int i);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr sqlite3_column_blob(IntPtr stmt, int i);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_column_bytes(IntPtr stmt, int i);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr sqlite3_column_text16(IntPtr stmt, int i);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_column_bytes16(IntPtr stmt, int i);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_bind_int64(IntPtr stmt, int i, long value);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_bind_double(IntPtr stmt, int i, double value);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_bind_text16(IntPtr stmt, int i, [MarshalAs(UnmanagedType.LPWStr)] string value, int bytes, IntPtr destructor);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_bind_blob(IntPtr stmt, int i, byte[] value, int bytes, IntPtr destructor);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_bind_null(IntPtr stmt, int i);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern long sqlite3_last_insert_rowid(IntPtr db);
		[DllImport(Library, CallingConvention = CallingConvention.Cdecl)] private static extern int sqlite3_changes(IntPtr db);

		public Store()
		{
			if (sqlite3_open_v2(Encoding.UTF8.GetBytes(":memory:\0"), out db, 6, IntPtr.Zero) != 0)
				throw Jet.Error(3001, "The working store could not be opened.");
		}

		public void Dispose()
		{
			if (db != IntPtr.Zero) sqlite3_close_v2(db);
			db = IntPtr.Zero;
		}

		public long LastRowId { get { return sqlite3_last_insert_rowid(db); } }

		private IntPtr Prepare(string sql, object[] args)
		{
			IntPtr stmt, tail;
			if (sqlite3_prepare_v2(db, Encoding.UTF8.GetBytes(sql + "\0"), -1, out stmt, out tail) != 0)
				throw Jet.Error(3075, Marshal.PtrToStringAnsi(sqlite3_errmsg(db)) + " in '" + sql + "'.");
			for (int i = 0; args != null && i < args.Length; i++)
			{
				object value = args[i];
				if (value == null || value is DBNull) sqlite3_bind_null(stmt, i + 1);
				else if (value is bool) sqlite3_bind_int64(stmt, i + 1, (bool)value ? 1 : 0);
				else if (value is byte[]) sqlite3_bind_blob(stmt, i + 1, (byte[])value, ((byte[])value).Length, new IntPtr(-1));
				else if (value is string) sqlite3_bind_text16(stmt, i + 1, (string)value, ((string)value).Length * 2, new IntPtr(-1));
				else if (value is Guid) sqlite3_bind_text16(stmt, i + 1, ((Guid)value).ToString("B"), 76, new IntPtr(-1));
				else if (value is DateTime) sqlite3_bind_double(stmt, i + 1, ((DateTime)value).ToOADate());
				else if (value is double || value is float || value is decimal) sqlite3_bind_double(stmt, i + 1, Convert.ToDouble(value, CultureInfo.InvariantCulture));
				else sqlite3_bind_int64(stmt, i + 1, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			}
			return stmt;
		}

		public int Execute(string sql, params object[] args)
		{
			IntPtr stmt = Prepare(sql, args);
			try
			{
				int rc = sqlite3_step(stmt);
				if (rc != Done && rc != Row)
					throw Jet.Error(3001, Marshal.PtrToStringAnsi(sqlite3_errmsg(db)) + " in '" + sql + "'.");
				return sqlite3_changes(db);
			}
			finally
			{
				sqlite3_finalize(stmt);
			}
		}

		/// <summary>
		/// The rows of a query, each column typed with the engine's field type: the one that the
		/// declared type of its source column names (see Types), else the one its values have.
		/// A first column named "__rowid" is kept apart in rowIds.
		/// </summary>
		public DataTable Query(string sql, List<long> rowIds, params object[] args)
		{
			IntPtr stmt = Prepare(sql, args);
			try
			{
				DataTable data = new DataTable("Query") { Locale = CultureInfo.InvariantCulture };
				int count = sqlite3_column_count(stmt);
				int first = count > 0 && Marshal.PtrToStringAnsi(sqlite3_column_name(stmt, 0)) == "__rowid" ? 1 : 0;
				List<object[]> rows = new List<object[]>();
				short[] types = new short[count];
				for (int c = first; c < count; c++)
				{
					IntPtr decl = sqlite3_column_decltype(stmt, c);
					types[c] = decl == IntPtr.Zero ? (short)0 : Types.FromDeclared(Marshal.PtrToStringAnsi(decl));
				}
				int rc;
				while ((rc = sqlite3_step(stmt)) == Row)
				{
					object[] values = new object[count];
					for (int c = 0; c < count; c++)
					{
						switch (sqlite3_column_type(stmt, c))
						{
							case 1: values[c] = sqlite3_column_int64(stmt, c); break;
							case 2: values[c] = sqlite3_column_double(stmt, c); break;
							case 3: values[c] = Marshal.PtrToStringUni(sqlite3_column_text16(stmt, c), sqlite3_column_bytes16(stmt, c) / 2); break;
							case 4:
								byte[] bytes = new byte[sqlite3_column_bytes(stmt, c)];
								if (bytes.Length > 0) Marshal.Copy(sqlite3_column_blob(stmt, c), bytes, 0, bytes.Length);
								values[c] = bytes;
								break;
							default: values[c] = DBNull.Value; break;
						}
						if (c >= first && types[c] == 0 && !(values[c] is DBNull))
							types[c] = values[c] is long ? (short)4 : values[c] is double ? (short)7 : values[c] is byte[] ? (short)11 : (short)10;
					}
					rows.Add(values);
				}
				if (rc != Done)
					throw Jet.Error(3001, Marshal.PtrToStringAnsi(sqlite3_errmsg(db)) + " in '" + sql + "'.");
				for (int c = first; c < count; c++)
				{
					string name = Marshal.PtrToStringUni(sqlite3_column_name16(stmt, c));
					short type = types[c] == 0 ? (short)10 : types[c];
					ColumnSchema schema = new ColumnSchema { Name = name, Type = type, Size = Types.Size(type) };
					string unique = name;
					for (int n = 1; data.Columns.Contains(unique); n++) unique = name + n;
					data.Columns.Add(unique, MdbTools.ClrType(type)).ExtendedProperties["DaoType"] = schema;
				}
				foreach (object[] values in rows)
				{
					if (rowIds != null && first == 1) rowIds.Add((long)values[0]);
					object[] typed = new object[count - first];
					for (int c = first; c < count; c++) typed[c - first] = Types.ToClr(values[c], types[c] == 0 ? (short)10 : types[c]);
					data.Rows.Add(typed);
				}
				data.AcceptChanges();
				return data;
			}
			finally
			{
				sqlite3_finalize(stmt);
			}
		}
	}

	/// <summary>
	/// The engine's field types as the working store declares them (the type names of Jet's own
	/// DDL), and the values that each type holds.
	/// </summary>
	internal static class Types
	{
		internal static string Declared(short type)
		{
			switch (type)
			{
				case 1: return "BIT";
				case 2: return "BYTE";
				case 3: return "SHORT";
				case 4: return "LONG";
				case 5: return "CURRENCY";
				case 6: return "SINGLE";
				case 7: return "DOUBLE";
				case 8: return "DATETIME";
				case 9: return "BINARY";
				case 11: return "LONGBINARY";
				case 12: return "MEMO";
				case 15: return "GUID";
				case 19: return "NUMERIC";
				default: return "TEXT";
			}
		}

		/// <summary>
		/// A column of the working store as it is declared: a Yes/No field is No unless set.
		/// </summary>
		internal static string Declaration(ColumnSchema column)
		{
			return "[" + column.Name + "] " + Declared(column.Type) + (column.Type == 1 ? " DEFAULT 0" : "");
		}

		/// <summary>
		/// The field type of a type name of Jet's DDL (and of the names its synonyms give).
		/// </summary>
		internal static short FromDeclared(string name)
		{
			string n = name.Trim().ToUpperInvariant();
			int paren = n.IndexOf('(');
			if (paren >= 0) n = n.Substring(0, paren).Trim();
			switch (n)
			{
				case "BIT": case "YESNO": case "LOGICAL": case "BOOLEAN": return 1;
				case "BYTE": case "TINYINT": return 2;
				case "SHORT": case "SMALLINT": case "INTEGER2": return 3;
				case "LONG": case "INT": case "INTEGER": case "INTEGER4": case "COUNTER": case "AUTOINCREMENT": return 4;
				case "CURRENCY": case "MONEY": return 5;
				case "SINGLE": case "REAL": case "FLOAT4": return 6;
				case "DOUBLE": case "FLOAT": case "FLOAT8": case "NUMBER": return 7;
				case "DATETIME": case "DATE": case "TIME": case "TIMESTAMP": return 8;
				case "BINARY": case "VARBINARY": return 9;
				case "LONGBINARY": case "IMAGE": case "OLEOBJECT": case "GENERAL": return 11;
				case "MEMO": case "LONGTEXT": case "LONGCHAR": case "NOTE": case "NTEXT": return 12;
				case "GUID": case "UNIQUEIDENTIFIER": return 15;
				// DECIMAL gives type 19 here; in DAO a Jet field declared DECIMAL reports
				// dbDecimal, which is 20.
				case "NUMERIC": case "DECIMAL": return 19;
				default: return 10;
			}
		}

		internal static int Size(short type)
		{
			switch (type)
			{
				case 1: case 2: return 1;
				case 3: return 2;
				case 4: case 6: return 4;
				case 10: return 255;
				case 11: case 12: return 0;
				case 15: return 16;
				default: return 8;
			}
		}

		/// <summary>
		/// A value of the store as the engine gives it for the field type.
		/// </summary>
		internal static object ToClr(object value, short type)
		{
			if (value == null || value is DBNull) return DBNull.Value;
			CultureInfo inv = CultureInfo.InvariantCulture;
			switch (type)
			{
				case 1: return Convert.ToInt64(value, inv) != 0;
				case 2: return Convert.ToByte(value, inv);
				case 3: return Convert.ToInt16(value, inv);
				case 4: return Convert.ToInt32(value, inv);
				case 5: return Convert.ToDecimal(value, inv);
				case 6: return Convert.ToSingle(value, inv);
				case 7: case 19: return Convert.ToDouble(value, inv);
				case 8: return value is DateTime ? value : value is string ? DateTime.Parse((string)value, inv) : DateTime.FromOADate(Convert.ToDouble(value, inv));
				case 9: case 11: return value is byte[] ? value : Encoding.Unicode.GetBytes(Convert.ToString(value, inv));
				case 15: return value is byte[] ? new Guid((byte[])value) : new Guid(Convert.ToString(value, inv));
				default: return Convert.ToString(value, inv);
			}
		}

		/// <summary>
		/// A value given to a field, as the store keeps it for the field type.
		/// </summary>
		internal static object ToStore(object value, short type)
		{
			if (value == null || value is DBNull) return DBNull.Value;
			if (value is Enum) value = Convert.ToInt64(value, CultureInfo.InvariantCulture);
			try
			{
				object typed = ToClr(value, type);
				return typed is DateTime ? ((DateTime)typed).ToOADate() : typed;
			}
			catch (FormatException)
			{
				throw Jet.Error(3421, "Data type conversion error.");
			}
		}
	}
}
