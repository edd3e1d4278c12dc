// Stand-in for the DAO engine's file reader (outside code): hands reading of .mdb files on to
// Debian's mdbtools and turns their text output into typed rows.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace DAO
{
	/// <summary>
	/// Reads an .mdb file by running the mdbtools programs under a fixed C.UTF-8 locale and parsing
	/// their text output. Schema builds the tables from two mdb-schema passes (Access form for
	/// fields, Oracle form for indexes) and adds the MSysRelationships rows. MarkCounters needs the
	/// dictionary that Schema returns: it reads the definition pages straight from the file's bytes
	/// to flag counters and rename primary keys. DatabaseProperties decodes the MSysDb property
	/// blob. ReadTable turns an mdb-export dump into a DataTable whose columns carry their
	/// ColumnSchema. Null cells are marked with a control character, and binary values arrive as
	/// hex.
	/// </summary>
	internal sealed class ColumnSchema
	{
		public string Name;
		public short Type;
		public int Size;
		public bool Counter, Required;
		public object Default;
	}

	internal sealed class IndexSchema
	{
		public string Name;
		public bool Primary;
		public List<string> Fields = new List<string>();
	}

	internal sealed class RelationSchema
	{
		public string Name, Table, ForeignTable;
		public int Attributes;
		public List<string> Fields = new List<string>(), ForeignFields = new List<string>();
	}

	internal sealed class PropertySchema
	{
		public string Name;
		public short Type;
		public object Value;
		// the database that handed it out, which a change of its value marks changed
		public EngineDatabase Owner;

		internal static object Typed(object value, short type)
		{
			object typed = Types.ToClr(value is Enum ? Convert.ToInt64(value) : value, type);
			return typed is DBNull ? null : typed;
		}
	}

	internal sealed class TableSchema
	{
		public string Name;
		public List<ColumnSchema> Columns = new List<ColumnSchema>();
		public List<IndexSchema> Indexes = new List<IndexSchema>();
	}

	internal static class MdbTools
	{
		private const char Null = '\u0001';

		internal static string Run(string tool, string input, params string[] arguments)
		{
			StringBuilder line = new StringBuilder();
			foreach (string argument in arguments)
				line.Append(" \"").Append(argument.Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"');
			ProcessStartInfo start = new ProcessStartInfo(tool, line.ToString())
			{
				UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true,
				RedirectStandardInput = input != null, StandardOutputEncoding = Encoding.UTF8
			};
			start.EnvironmentVariables["LC_ALL"] = "C.UTF-8";
			using (Process process = Process.Start(start))
			{
				if (input != null)
				{
					process.StandardInput.Write(input);
					process.StandardInput.Close();
				}
				var error = process.StandardError.ReadToEndAsync();
				string output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				if (process.ExitCode != 0)
					throw Jet.Error(3001, tool + ": " + error.Result.Trim());
				return output;
			}
		}

		internal static List<string> TableNames(string file)
		{
			List<string> names = new List<string>();
			foreach (string name in Run("mdb-tables", null, "-1", file).Split('\n'))
				if (name.Trim().Length > 0) names.Add(name.TrimEnd('\r'));
			return names;
		}

		/// <summary>
		/// Whether the file's catalog lists the system table (mdb-tables lists them with -S).
		/// </summary>
		private static bool HasSystemTable(string file, string name)
		{
			return Array.IndexOf(Run("mdb-tables", null, "-S", "-1", file).Split('\n'), name) >= 0;
		}

		/// <summary>
		/// The names of the queries stored in the file.
		/// </summary>
		internal static List<string> QueryNames(string file)
		{
			List<string> names = new List<string>();
			foreach (string name in Run("mdb-queries", null, "-1", file).Split('\n'))
				if (name.Trim().Length > 0) names.Add(name.TrimEnd('\r'));
			return names;
		}

		/// <summary>
		/// The tables with their fields (mdb-schema's Access form), their indexes (its Oracle form,
		/// the one that lists them: a primary key under Access' name for it, another index under
		/// its own name) and the relations (the rows of MSysRelationships).
		/// </summary>
		internal static Dictionary<string, TableSchema> Schema(string file, List<RelationSchema> relations)
		{
			var tables = new Dictionary<string, TableSchema>(StringComparer.OrdinalIgnoreCase);
			TableSchema table = null;
			foreach (string raw in Run("mdb-schema", null, "--no-indexes", "--no-relations", file, "access").Split('\n'))
			{
				string line = raw.Trim();
				Match m;
				if ((m = Regex.Match(line, @"^CREATE TABLE \[(.+)\]$")).Success)
				{
					table = new TableSchema { Name = m.Groups[1].Value };
					tables[table.Name] = table;
				}
				else if (table != null && (m = Regex.Match(line, @"^\[(.+?)\]\s+(.+?),?$")).Success)
				{
					table.Columns.Add(Column(m.Groups[1].Value, m.Groups[2].Value.Trim()));
				}
				else if (line.StartsWith(");"))
				{
					table = null;
				}
			}
			foreach (string raw in Run("mdb-schema", null, "--indexes", "--no-relations", file, "oracle").Split('\n'))
			{
				string line = raw.Trim();
				Match m;
				TableSchema owner;
				if ((m = Regex.Match(line, "^ALTER TABLE \"(.+?)\" ADD CONSTRAINT \"(.+?)\" PRIMARY KEY \\((.+)\\)")).Success)
				{
					if (!tables.TryGetValue(m.Groups[1].Value, out owner)) continue;
					IndexSchema index = new IndexSchema { Name = "PrimaryKey", Primary = true };
					index.Fields.AddRange(Names(m.Groups[3].Value));
					owner.Indexes.Add(index);
				}
				else if ((m = Regex.Match(line, "^CREATE (?:UNIQUE )?INDEX \"(.+?)\" ON \"(.+?)\" \\((.+)\\)")).Success)
				{
					// UNIQUE is matched but not kept, so every index other than the primary key
					// reads back as not unique. A real DAO Index reports its Unique flag from the
					// file.
					if (!tables.TryGetValue(m.Groups[2].Value, out owner)) continue;
					string name = m.Groups[1].Value;
					if (name.StartsWith(owner.Name + "_")) name = name.Substring(owner.Name.Length + 1);
					if (name.EndsWith("_idx")) name = name.Substring(0, name.Length - 4);
					IndexSchema index = new IndexSchema { Name = name };
					index.Fields.AddRange(Names(m.Groups[3].Value));
					owner.Indexes.Add(index);
				}
			}
			if (HasSystemTable(file, "MSysRelationships"))
			{
				TableSchema system = new TableSchema { Name = "MSysRelationships" };
				foreach (string name in new[] { "ccolumn", "grbit", "icolumn", "szColumn", "szObject", "szReferencedColumn", "szReferencedObject", "szRelationship" })
					system.Columns.Add(new ColumnSchema { Name = name, Type = (short)(name.StartsWith("sz") ? 10 : 4) });
				DataTable rows = ReadTable(file, system);
				foreach (DataRow row in rows.Select(null, "szRelationship, icolumn"))
				{
					string name = (string)row["szRelationship"];
					RelationSchema relation = relations.Find(r => r.Name == name);
					if (relation == null)
					{
						relation = new RelationSchema { Name = name, Table = (string)row["szReferencedObject"], ForeignTable = (string)row["szObject"], Attributes = row["grbit"] is DBNull ? 0 : (int)row["grbit"] };
						relations.Add(relation);
					}
					relation.Fields.Add((string)row["szReferencedColumn"]);
					relation.ForeignFields.Add((string)row["szColumn"]);
				}
			}
			return tables;
		}

		/// <summary>
		/// Marks the auto-numbered fields and names the primary keys, which mdb-schema doesn't tell:
		/// the flag 0x04 of each field and the primary key's own name in the table's definition, read
		/// from the file (the definition's pages in a row, each next one after its 8-byte head), found
		/// through the catalog's Id of the table.
		/// </summary>
		internal static void MarkCounters(string file, Dictionary<string, TableSchema> tables)
		{
			// a file whose catalog doesn't list MSysObjects itself can't be looked up
			if (!HasSystemTable(file, "MSysObjects")) return;
			byte[] bytes = File.ReadAllBytes(file);
			string[] lines = Run("mdb-export", null, "-d", "\t", "-Q", file, "MSysObjects").Split('\n');
			List<string> header = new List<string>(lines[0].TrimEnd('\r').Split('\t'));
			int idColumn = header.IndexOf("Id"), nameColumn = header.IndexOf("Name");
			for (int i = 1; i < lines.Length && idColumn >= 0 && nameColumn >= 0; i++)
			{
				string[] cells = lines[i].TrimEnd('\r').Split('\t');
				TableSchema table;
				int id;
				if (cells.Length <= Math.Max(idColumn, nameColumn) || !tables.TryGetValue(cells[nameColumn], out table)
					|| !int.TryParse(cells[idColumn], NumberStyles.Integer, CultureInfo.InvariantCulture, out id)) continue;
				List<byte> tdef = new List<byte>();
				for (int page = id & 0xFFFFFF, first = 1; page > 0 && (page + 1) * 4096 <= bytes.Length && tdef.Count < 1 << 20; first = 0)
				{
					int at = page * 4096;
					for (int b = first == 1 ? 0 : 8; b < 4096; b++) tdef.Add(bytes[at + b]);
					page = BitConverter.ToInt32(bytes, at + 4);
				}
				if (tdef.Count < 63) continue;
				byte[] definition = tdef.ToArray();
				int count = BitConverter.ToInt16(definition, 45), realIndexes = BitConverter.ToInt32(definition, 51);
				int start = 63 + 12 * realIndexes;
				for (int c = 0; c < count && start + 25 * c + 25 <= tdef.Count; c++)
				{
					int number = BitConverter.ToInt16(definition, start + 25 * c + 5);
					if ((tdef[start + 25 * c + 15] & 0x04) != 0 && number < table.Columns.Count)
						table.Columns[number].Counter = true;
				}
				// past the fields' names and the real indexes, the logical indexes (type 1: the
				// primary key) and their names: mdb-schema calls every primary key <table>_pkey
				int logical = BitConverter.ToInt32(definition, 47), pos = start + 25 * count, primary = -1;
				for (int c = 0; c < count && pos + 2 <= definition.Length; c++) pos += 2 + BitConverter.ToUInt16(definition, pos);
				pos += 52 * realIndexes;
				for (int x = 0; x < logical && pos + 28 * x + 28 <= definition.Length; x++) if (definition[pos + 28 * x + 23] == 1) primary = x;
				pos += 28 * logical;
				for (int x = 0; x < logical && pos + 2 <= definition.Length; x++)
				{
					int length = BitConverter.ToUInt16(definition, pos);
					if (x == primary && pos + 2 + length <= definition.Length)
						foreach (IndexSchema index in table.Indexes) if (index.Primary) index.Name = Encoding.Unicode.GetString(definition, pos + 2, length);
					pos += 2 + length;
				}
			}
		}

		/// <summary>
		/// The database's own properties: the LvProp blob of the MSysDb row of MSysObjects, exported
		/// in hex and read the way mdbtools reads it ("MR2" or, in Jet 3, "KKD"; a chunk of names,
		/// then chunks of values, each naming its type and the index of its name). The first chunk
		/// of values is the database's.
		/// </summary>
		internal static List<PropertySchema> DatabaseProperties(string file)
		{
			List<PropertySchema> properties = new List<PropertySchema>();
			// a file whose catalog doesn't list MSysObjects itself has no row to keep them in
			if (!HasSystemTable(file, "MSysObjects")) return properties;
			string[] lines = Run("mdb-export", null, "-d", "\t", "-Q", "-e", "-0", Null.ToString(), "-b", "hex", file, "MSysObjects").Split('\n');
			List<string> header = new List<string>(lines[0].TrimEnd('\r').Split('\t'));
			int nameColumn = header.IndexOf("Name"), propColumn = header.IndexOf("LvProp");
			byte[] blob = null;
			for (int i = 1; i < lines.Length && blob == null && nameColumn >= 0 && propColumn >= 0; i++)
			{
				string[] cells = lines[i].TrimEnd('\r').Split('\t');
				if (cells.Length > propColumn && cells[nameColumn] == "MSysDb" && cells[propColumn] != Null.ToString())
					blob = (byte[])Value(cells[propColumn], 11, true);
			}
			if (blob == null || blob.Length < 4) return properties;
			bool jet3 = Encoding.ASCII.GetString(blob, 0, 3) == "KKD";
			Encoding text = jet3 ? Encoding.GetEncoding(1252) : Encoding.Unicode;
			List<string> names = new List<string>();
			for (int pos = 4; pos + 6 <= blob.Length; )
			{
				int length = BitConverter.ToInt32(blob, pos), type = BitConverter.ToInt16(blob, pos + 4);
				if (length < 6) break;
				if (type == 0x80)
				{
					for (int at = pos + 6; at < pos + length; )
					{
						int size = jet3 ? blob[at] : BitConverter.ToInt16(blob, at);
						at += jet3 ? 1 : 2;
						names.Add(text.GetString(blob, at, size));
						at += size;
					}
				}
				else if (type == 0x00 || type == 0x01)
				{
					for (int at = pos + 6 + 6 + BitConverter.ToInt16(blob, pos + 10); at + 8 <= pos + length; )
					{
						int size = BitConverter.ToInt16(blob, at), index = BitConverter.ToInt16(blob, at + 4), dataSize = BitConverter.ToInt16(blob, at + 6);
						short dataType = blob[at + 3];
						if (size < 8 || index >= names.Count) break;
						byte[] data = new byte[dataSize];
						Array.Copy(blob, at + 8, data, 0, dataSize);
						properties.Add(new PropertySchema { Name = names[index], Type = dataType, Value = PropertyValue(data, dataType, text) });
						at += size;
					}
					break;
				}
				pos += length;
			}
			return properties;
		}

		private static object PropertyValue(byte[] data, short type, Encoding text)
		{
			switch (type)
			{
				case 1: return data[0] != 0;
				case 2: return data[0];
				case 3: return BitConverter.ToInt16(data, 0);
				case 4: return BitConverter.ToInt32(data, 0);
				case 5: return BitConverter.ToInt64(data, 0) / 10000m;
				case 6: return BitConverter.ToSingle(data, 0);
				case 7: return BitConverter.ToDouble(data, 0);
				case 8: return DateTime.FromOADate(BitConverter.ToDouble(data, 0));
				case 10: case 12: return text.GetString(data);
				case 15: return new Guid(data);
				default: return data;
			}
		}

		private static IEnumerable<string> Names(string list)
		{
			foreach (Match m in Regex.Matches(list, "\"(.+?)\""))
				yield return m.Groups[1].Value;
		}

		/// <summary>
		/// Field type codes of the engine for the type names that mdb-schema writes.
		/// </summary>
		private static ColumnSchema Column(string name, string type)
		{
			Match size = Regex.Match(type, @"\((\d+)\)");
			bool required = type.EndsWith(" NOT NULL");
			string kind = Regex.Replace(type.Replace(" NOT NULL", ""), @"\s*\(.*$", "");
			short code;
			switch (kind)
			{
				case "Boolean": code = 1; break;
				case "Byte": code = 2; break;
				case "Integer": code = 3; break;
				case "Long Integer": code = 4; break;
				case "Currency": code = 5; break;
				case "Single": code = 6; break;
				case "Double": code = 7; break;
				case "DateTime": code = 8; break;
				case "Text": code = 10; break;
				case "OLE": code = 11; break;
				case "Memo/Hyperlink": code = 12; break;
				case "Replication ID": code = 15; break;
				// Numeric gets code 19, which ClrType and Value turn into a double. Decimal values
				// therefore keep only a double's precision, unlike the engine's scaled decimal.
				case "Numeric": code = 19; break;
				default: code = 9; break;
			}
			int width = size.Success ? int.Parse(size.Groups[1].Value, CultureInfo.InvariantCulture) : FixedSize(code);
			return new ColumnSchema { Name = name, Type = code, Size = width, Required = required && code != 1 };
		}

		internal static int FixedSize(short code)
		{
			switch (code)
			{
				case 1: case 2: return 1;
				case 3: return 2;
				case 4: case 6: return 4;
				case 15: return 16;
				default: return 8;
			}
		}

		/// <summary>
		/// A whole table through mdb-export: tab-separated, escaped, nulls marked, dates in ISO form.
		/// </summary>
		internal static DataTable ReadTable(string file, TableSchema table)
		{
			string text = Run("mdb-export", null, "-d", "\t", "-Q", "-e", "-0", Null.ToString(),
				"-D", "%Y-%m-%dT%H:%M:%S", "-T", "%Y-%m-%dT%H:%M:%S", "-b", "hex", file, table.Name);
			List<string> lines = new List<string>(text.Split('\n'));
			// the output ends with a line break, which starts no row
			if (lines.Count > 1 && lines[lines.Count - 1].Length == 0) lines.RemoveAt(lines.Count - 1);
			return Rows(table.Name, lines, '\t', true, delegate(string name) { return table.Columns.Find(c => c.Name == name); });
		}

		private static DataTable Rows(string name, List<string> lines, char delimiter, bool escaped, Func<string, ColumnSchema> column)
		{
			DataTable data = new DataTable(name) { Locale = CultureInfo.InvariantCulture };
			if (lines.Count == 0 || lines[0].Length == 0) return data;
			List<ColumnSchema> columns = new List<ColumnSchema>();
			foreach (string header in lines[0].TrimEnd('\r').Split(delimiter))
			{
				ColumnSchema c = column(header) ?? new ColumnSchema { Name = header, Type = 10, Size = 255 };
				columns.Add(c);
				data.Columns.Add(header, ClrType(c.Type)).ExtendedProperties["DaoType"] = c;
			}
			for (int i = 1; i < lines.Count; i++)
			{
				string line = lines[i].TrimEnd('\r');
				if (line.Length == 0 && columns.Count > 1) continue;
				string[] cells = line.Split(delimiter);
				object[] values = new object[columns.Count];
				for (int c = 0; c < columns.Count; c++)
				{
					string cell = c < cells.Length ? cells[c] : "";
					values[c] = Value(escaped ? Unescape(cell) : cell, columns[c].Type, escaped);
				}
				data.Rows.Add(values);
			}
			data.AcceptChanges();
			return data;
		}

		private static string Unescape(string cell)
		{
			return Regex.Replace(cell, @"\\([tnr\\])", m => m.Groups[1].Value == "t" ? "\t" : m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value == "r" ? "\r" : "\\");
		}

		internal static Type ClrType(short type)
		{
			switch (type)
			{
				case 1: return typeof(bool);
				case 2: return typeof(byte);
				case 3: return typeof(short);
				case 4: return typeof(int);
				case 5: return typeof(decimal);
				case 6: return typeof(float);
				case 7: case 19: return typeof(double);
				case 8: return typeof(DateTime);
				case 9: case 11: return typeof(byte[]);
				case 15: return typeof(Guid);
				default: return typeof(string);
			}
		}

		private static object Value(string cell, short type, bool nullMarked)
		{
			if (nullMarked ? cell == Null.ToString() : cell.Length == 0)
				return DBNull.Value;
			CultureInfo inv = CultureInfo.InvariantCulture;
			switch (type)
			{
				case 1: return cell != "0";
				case 2: return byte.Parse(cell, inv);
				case 3: return short.Parse(cell, inv);
				case 4: return int.Parse(cell, inv);
				case 5: return decimal.Parse(cell, NumberStyles.Any, inv);
				case 6: return float.Parse(cell, NumberStyles.Any, inv);
				case 7: case 19: return double.Parse(cell, NumberStyles.Any, inv);
				case 8: return DateTime.Parse(cell, inv);
				case 9: case 11:
					byte[] bytes = new byte[cell.Length / 2];
					for (int i = 0; i < bytes.Length; i++) bytes[i] = Convert.ToByte(cell.Substring(2 * i, 2), 16);
					return bytes;
				case 15: return new Guid(cell);
				default: return cell;
			}
		}
	}
}
