// Stand-in for the DAO engine's file writer (outside code): writes a database that the engine held
// open and changed as a whole Jet 4 file, in the pages that mdbtools reads back: the header, the
// catalog (MSysObjects, with the database's properties in the MSysDb row), MSysRelationships, and
// for each table its definition (fields and indexes), its data pages, its long values and its usage
// map. No package writes .mdb files; index trees and stored queries are not written.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace DAO
{
	/// <summary>
	/// Builds a whole file from the engine's state: a catalog table, a MSysRelationships table when
	/// there are relations, and every user table with its rows queried from the store in rowid
	/// order. Pages are laid out in a fixed order: the header, an empty data page, then table
	/// definition pages, then data and long-value pages, and last the usage maps. The maps come
	/// last because their size depends on the final page count. Their page and slot are patched
	/// into each definition before the definitions are copied into their reserved pages and every
	/// page is written to the path.
	/// </summary>
	internal static class JetWriter
	{
		private const int PageSize = 4096;
		private const int InlineLimit = 1024;

		private sealed class Table
		{
			public TableSchema Schema;
			public List<object[]> Rows = new List<object[]>();
			public bool System;
			public List<int> TdefPages = new List<int>();
			public List<int> DataPages = new List<int>();
			public byte[] Tdef;
		}

		public static void Write(EngineFile file)
		{
			Write(file, file.File);
		}

		public static void Write(EngineFile file, string path)
		{
			List<Table> tables = new List<Table>();
			Table catalog = new Table { System = true, Schema = Schema("MSysObjects", "Id", 4, "Name", 10, "Type", 3, "Flags", 4, "LvProp", 11) };
			tables.Add(catalog);
			Table relationships = null;
			if (file.Relations.Count > 0)
			{
				relationships = new Table { System = true, Schema = Schema("MSysRelationships", "ccolumn", 4, "grbit", 4, "icolumn", 4, "szColumn", 10,
					"szObject", 10, "szReferencedColumn", 10, "szReferencedObject", 10, "szRelationship", 10) };
				foreach (RelationSchema relation in file.Relations)
					for (int i = 0; i < relation.Fields.Count; i++)
						relationships.Rows.Add(new object[] { relation.Fields.Count, relation.Attributes, i, relation.ForeignFields[i], relation.ForeignTable, relation.Fields[i], relation.Table, relation.Name });
				tables.Add(relationships);
			}
			foreach (TableSchema schema in file.Tables)
			{
				Table table = new Table { Schema = schema };
				StringBuilder columns = new StringBuilder();
				foreach (ColumnSchema column in schema.Columns) columns.Append(columns.Length == 0 ? "[" : ", [").Append(column.Name).Append(']');
				if (schema.Columns.Count > 0)
					foreach (DataRow row in file.Store.Query("SELECT " + columns + " FROM [" + schema.Name + "] ORDER BY rowid", null).Rows)
					{
						object[] values = new object[schema.Columns.Count];
						for (int i = 0; i < values.Length; i++) values[i] = Types.ToClr(row[i], schema.Columns[i].Type);
						table.Rows.Add(values);
					}
				tables.Add(table);
			}

			List<byte[]> pages = new List<byte[]> { new byte[PageSize], new byte[PageSize], null };
			WriteHeader(pages[0]);
			pages[1][0] = 1; pages[1][1] = 1;
			Put16(pages[1], 2, PageSize - 14);
			// table definitions first, so that the catalog knows where each one starts
			for (int t = 0; t < tables.Count; t++)
			{
				tables[t].Tdef = Tdef(tables[t]);
				int count = 1 + Math.Max(0, (tables[t].Tdef.Length - PageSize + PageSize - 9) / (PageSize - 8));
				for (int p = 0; p < count; p++)
				{
					if (t == 0 && p == 0) { tables[t].TdefPages.Add(2); continue; }
					tables[t].TdefPages.Add(pages.Count);
					pages.Add(null);
				}
			}
			catalog.Rows.Add(new object[] { 2, "MSysObjects", (short)1, unchecked((int)0x80000002), null });
			catalog.Rows.Add(new object[] { 0, "MSysDb", (short)2, 0, Properties(file.Properties) });
			for (int t = 1; t < tables.Count; t++)
				catalog.Rows.Add(new object[] { tables[t].TdefPages[0], tables[t].Schema.Name, (short)1, tables[t].System ? unchecked((int)0x80000002) : 0, null });
			foreach (Table table in tables)
				WriteRows(pages, table);

			// usage maps last, when the number of pages is known
			int mapPages = 1;
			int mapSize;
			while (true)
			{
				mapSize = 5 + (pages.Count + mapPages) / 8 + 1;
				int perPage = (PageSize - 14) / (mapSize + 2);
				int needed = (tables.Count + perPage - 1) / perPage;
				if (needed <= mapPages) break;
				mapPages = needed;
			}
			int firstMapPage = pages.Count;
			int perMapPage = (PageSize - 14) / (mapSize + 2);
			for (int m = 0; m < mapPages; m++)
			{
				List<byte[]> maps = new List<byte[]>();
				for (int t = m * perMapPage; t < Math.Min(tables.Count, (m + 1) * perMapPage); t++)
				{
					byte[] map = new byte[mapSize];
					foreach (int page in tables[t].DataPages) map[5 + page / 8] |= (byte)(1 << (page % 8));
					maps.Add(map);
					int pointer = ((firstMapPage + m) << 8) | (t - m * perMapPage);
					Put32(tables[t].Tdef, 55, pointer);
					Put32(tables[t].Tdef, 59, pointer);
				}
				pages.Add(DataPage(0, maps));
			}
			foreach (Table table in tables)
			{
				byte[] tdef = table.Tdef;
				for (int p = 0, at = 0; p < table.TdefPages.Count; p++)
				{
					byte[] page = new byte[PageSize];
					int start = p == 0 ? 0 : 8;
					int length = Math.Min(PageSize - start, tdef.Length - at);
					Array.Copy(tdef, at, page, start, length);
					at += length;
					page[0] = 2; page[1] = 1;
					if (p > 0) { page[2] = (byte)'V'; page[3] = (byte)'C'; }
					Put32(page, 4, p + 1 < table.TdefPages.Count ? table.TdefPages[p + 1] : 0);
					pages[table.TdefPages[p]] = page;
				}
			}
			using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
				foreach (byte[] page in pages) stream.Write(page, 0, PageSize);
		}

		private static TableSchema Schema(string name, params object[] columns)
		{
			TableSchema schema = new TableSchema { Name = name };
			for (int i = 0; i < columns.Length; i += 2)
				schema.Columns.Add(new ColumnSchema { Name = (string)columns[i], Type = Convert.ToInt16(columns[i + 1]), Size = Types.Size(Convert.ToInt16(columns[i + 1])) });
			return schema;
		}

		private static short Stored(short type)
		{
			// Numeric fields are written with the Double type code and double bytes. The file
			// therefore reports them as Double and keeps only a double's precision, where the real
			// engine stores a scaled decimal.
			return type == 19 ? (short)7 : type;
		}

		private static bool IsVariable(short type)
		{
			return type == 9 || type == 10 || type == 11 || type == 12;
		}

		/// <summary>
		/// The table definition: the header, one entry per real index, the fields, their names,
		/// the real indexes' fields, the logical indexes and their names.
		/// </summary>
		private static byte[] Tdef(Table table)
		{
			TableSchema schema = table.Schema;
			int varCount = 0;
			foreach (ColumnSchema c in schema.Columns) if (IsVariable(Stored(c.Type))) varCount++;
			byte[] head = new byte[63];
			Put32(head, 16, table.Rows.Count);
			int counter = 0;
			head[40] = table.System ? (byte)'S' : (byte)'N';
			Put16(head, 41, schema.Columns.Count);
			Put16(head, 43, varCount);
			Put16(head, 45, schema.Columns.Count);
			Put32(head, 47, schema.Indexes.Count);
			Put32(head, 51, schema.Indexes.Count);
			List<byte> b = new List<byte>(head);
			foreach (IndexSchema index in schema.Indexes)
			{
				byte[] entry = new byte[12];
				Put32(entry, 4, table.Rows.Count);
				b.AddRange(entry);
			}
			int fixedOffset = 0, varNumber = 0;
			for (int i = 0; i < schema.Columns.Count; i++)
			{
				ColumnSchema column = schema.Columns[i];
				short type = Stored(column.Type);
				byte[] entry = new byte[25];
				entry[0] = (byte)type;
				Put16(entry, 5, i);
				Put16(entry, 9, i);
				if (IsVariable(type))
				{
					Put16(entry, 7, varNumber++);
					entry[15] = (byte)(column.Required ? 0 : 2);
					Put16(entry, 23, type == 10 ? Math.Max(1, Math.Min(255, column.Size)) * 2 : type == 9 ? Math.Max(1, column.Size) : 0);
				}
				else
				{
					entry[15] = (byte)(1 | (column.Required ? 0 : 2) | (column.Counter ? 4 : 0));
					Put16(entry, 21, fixedOffset);
					Put16(entry, 23, MdbTools.FixedSize(type));
					fixedOffset += MdbTools.FixedSize(type);
				}
				if (column.Counter)
					foreach (object[] row in table.Rows)
						if (!(row[i] is DBNull)) counter = Math.Max(counter, Convert.ToInt32(row[i]));
				b.AddRange(entry);
			}
			foreach (ColumnSchema column in schema.Columns) Name(b, column.Name);
			foreach (IndexSchema index in schema.Indexes)
			{
				byte[] entry = new byte[52];
				for (int k = 0; k < 10; k++)
				{
					int column = k < index.Fields.Count ? schema.Columns.FindIndex(c => string.Equals(c.Name, index.Fields[k], StringComparison.OrdinalIgnoreCase)) : -1;
					Put16(entry, 4 + 3 * k, column < 0 ? 0xFFFF : column);
					entry[6 + 3 * k] = (byte)(column < 0 ? 0 : 1);
				}
				entry[42] = (byte)(index.Primary ? 0x09 : 0);
				b.AddRange(entry);
			}
			for (int i = 0; i < schema.Indexes.Count; i++)
			{
				byte[] entry = new byte[28];
				Put32(entry, 4, i);
				Put32(entry, 8, i);
				entry[23] = (byte)(schema.Indexes[i].Primary ? 1 : 0);
				b.AddRange(entry);
			}
			foreach (IndexSchema index in schema.Indexes) Name(b, index.Name);
			byte[] tdef = b.ToArray();
			Put32(tdef, 8, tdef.Length);
			Put32(tdef, 20, counter + 1);
			return tdef;
		}

		private static void Name(List<byte> b, string name)
		{
			byte[] bytes = Encoding.Unicode.GetBytes(name);
			b.Add((byte)bytes.Length);
			b.Add((byte)(bytes.Length >> 8));
			b.AddRange(bytes);
		}

		private static void WriteRows(List<byte[]> pages, Table table)
		{
			List<byte[]> rows = new List<byte[]>();
			int space = PageSize - 14;
			foreach (object[] values in table.Rows)
			{
				byte[] row = Row(pages, table.Schema, values);
				if (row.Length + 2 > PageSize - 14)
					throw Jet.Error(3047, "Record is too large.");
				if (row.Length + 2 > space)
				{
					FlushRows(pages, table, rows);
					space = PageSize - 14;
				}
				rows.Add(row);
				space -= row.Length + 2;
			}
			FlushRows(pages, table, rows);
		}

		private static void FlushRows(List<byte[]> pages, Table table, List<byte[]> rows)
		{
			if (rows.Count == 0) return;
			table.DataPages.Add(pages.Count);
			pages.Add(DataPage(table.TdefPages[0], rows));
			rows.Clear();
		}

		private static byte[] DataPage(int tdefPage, List<byte[]> rows)
		{
			byte[] page = new byte[PageSize];
			int end = PageSize;
			page[0] = 1; page[1] = 1;
			Put32(page, 4, tdefPage);
			Put16(page, 12, rows.Count);
			for (int r = 0; r < rows.Count; r++)
			{
				end -= rows[r].Length;
				rows[r].CopyTo(page, end);
				Put16(page, 14 + 2 * r, end);
			}
			Put16(page, 2, end - 14 - 2 * rows.Count);
			return page;
		}

		/// <summary>
		/// One row: the number of fields, the fixed fields, the variable ones, their offsets (last
		/// first), their number and the null mask (a set bit is a value; a Yes/No field keeps its
		/// value there).
		/// </summary>
		private static byte[] Row(List<byte[]> pages, TableSchema schema, object[] values)
		{
			int count = schema.Columns.Count;
			List<byte> fixedPart = new List<byte>(), varPart = new List<byte>();
			List<int> varOffsets = new List<int>();
			byte[] nullMask = new byte[(count + 7) / 8];
			for (int i = 0; i < count; i++)
			{
				short type = Stored(schema.Columns[i].Type);
				object value = values[i] is DBNull ? null : values[i];
				if (type == 1)
				{
					if (value != null && Convert.ToBoolean(value)) nullMask[i / 8] |= (byte)(1 << (i % 8));
					fixedPart.Add(0);
					continue;
				}
				if (value != null) nullMask[i / 8] |= (byte)(1 << (i % 8));
				if (IsVariable(type))
				{
					varOffsets.Add(2 + varPart.Count);
					if (value == null) continue;
					byte[] bytes = value is byte[] ? (byte[])value : Encoding.Unicode.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
					if (type == 11 || type == 12) bytes = LongValue(pages, bytes);
					varPart.AddRange(bytes);
					continue;
				}
				fixedPart.AddRange(FixedBytes(type, value));
			}
			// variable offsets count from the row's start
			for (int v = 0; v < varOffsets.Count; v++) varOffsets[v] += fixedPart.Count;
			varOffsets.Add(2 + fixedPart.Count + varPart.Count);
			List<byte> row = new List<byte>();
			row.AddRange(BitConverter.GetBytes((short)count));
			row.AddRange(fixedPart);
			row.AddRange(varPart);
			for (int i = varOffsets.Count - 1; i >= 0; i--) row.AddRange(BitConverter.GetBytes((short)varOffsets[i]));
			row.AddRange(BitConverter.GetBytes((short)(varOffsets.Count - 1)));
			row.AddRange(nullMask);
			return row.ToArray();
		}

		private static byte[] FixedBytes(short type, object value)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (value == null) return new byte[MdbTools.FixedSize(type)];
			switch (type)
			{
				case 2: return new[] { Convert.ToByte(value, inv) };
				case 3: return BitConverter.GetBytes(Convert.ToInt16(value, inv));
				case 4: return BitConverter.GetBytes(Convert.ToInt32(value, inv));
				case 5: return BitConverter.GetBytes(decimal.ToInt64(Convert.ToDecimal(value, inv) * 10000m));
				case 6: return BitConverter.GetBytes(Convert.ToSingle(value, inv));
				case 8: return BitConverter.GetBytes(value is DateTime ? ((DateTime)value).ToOADate() : Convert.ToDouble(value, inv));
				case 15: return (value is Guid ? (Guid)value : new Guid(Convert.ToString(value, inv))).ToByteArray();
				default: return BitConverter.GetBytes(Convert.ToDouble(value, inv));
			}
		}

		/// <summary>
		/// A memo or OLE value: its 12-byte header, then the data where it is short; a longer value
		/// goes to pages of its own, one piece a page, each piece pointing at the next.
		/// </summary>
		private static byte[] LongValue(List<byte[]> pages, byte[] data)
		{
			byte[] head = new byte[12];
			if (data.Length <= InlineLimit)
			{
				Put32(head, 0, data.Length | unchecked((int)0x80000000));
				byte[] inline = new byte[12 + data.Length];
				head.CopyTo(inline, 0);
				data.CopyTo(inline, 12);
				return inline;
			}
			int chunk = PageSize - 14 - 2 - 4;
			int pieces = (data.Length + chunk - 1) / chunk;
			int first = pages.Count;
			for (int p = 0; p < pieces; p++)
			{
				int length = Math.Min(chunk, data.Length - p * chunk);
				byte[] row = new byte[4 + length];
				if (p + 1 < pieces) Put32(row, 0, (first + p + 1) << 8);
				Array.Copy(data, p * chunk, row, 4, length);
				byte[] page = DataPage(0, new List<byte[]> { row });
				Encoding.ASCII.GetBytes("LVAL").CopyTo(page, 4);
				pages.Add(page);
			}
			Put32(head, 0, data.Length);
			Put32(head, 4, first << 8);
			return head;
		}

		/// <summary>
		/// The properties blob ("MR2"): a block of names, then the block of the database's values,
		/// each naming its type and the index of its name.
		/// </summary>
		private static byte[] Properties(List<PropertySchema> properties)
		{
			List<byte> names = new List<byte>(), values = new List<byte>();
			for (int i = 0; i < properties.Count; i++)
			{
				Name(names, properties[i].Name);
				byte[] data = PropertyBytes(properties[i]);
				values.AddRange(BitConverter.GetBytes((short)(8 + data.Length)));
				values.Add(0);
				values.Add((byte)properties[i].Type);
				values.AddRange(BitConverter.GetBytes((short)i));
				values.AddRange(BitConverter.GetBytes((short)data.Length));
				values.AddRange(data);
			}
			List<byte> blob = new List<byte>(Encoding.ASCII.GetBytes("MR2\0"));
			blob.AddRange(BitConverter.GetBytes(6 + names.Count));
			blob.AddRange(BitConverter.GetBytes((short)0x80));
			blob.AddRange(names);
			blob.AddRange(BitConverter.GetBytes(6 + 6 + values.Count));
			blob.AddRange(BitConverter.GetBytes((short)0));
			blob.AddRange(BitConverter.GetBytes(6 + values.Count));
			blob.AddRange(BitConverter.GetBytes((short)0));
			blob.AddRange(values);
			return blob.ToArray();
		}

		private static byte[] PropertyBytes(PropertySchema property)
		{
			object value = property.Value;
			CultureInfo inv = CultureInfo.InvariantCulture;
			if (value == null || value is DBNull) return new byte[0];
			switch (property.Type)
			{
				case 1: return new[] { Convert.ToBoolean(value, inv) ? (byte)0xFF : (byte)0 };
				case 10: case 12: return Encoding.Unicode.GetBytes(Convert.ToString(value, inv));
				case 11: return value as byte[] ?? new byte[0];
				default: return FixedBytes(property.Type, value);
			}
		}

		private static void WriteHeader(byte[] page)
		{
			page[1] = 1;
			Encoding.ASCII.GetBytes("Standard Jet DB").CopyTo(page, 4);
			page[0x14] = 1; // Jet 4
			// the 128 bytes from 0x18 are stored RC4-encrypted with the fixed key; all zero in plain text
			byte[] plain = new byte[128];
			Rc4(new byte[] { 0xc7, 0xda, 0x39, 0x6b }, plain);
			plain.CopyTo(page, 0x18);
		}

		private static void Rc4(byte[] key, byte[] data)
		{
			byte[] s = new byte[256];
			for (int i = 0; i < 256; i++) s[i] = (byte)i;
			for (int i = 0, j = 0; i < 256; i++)
			{
				j = (j + s[i] + key[i % key.Length]) & 0xff;
				byte x = s[i]; s[i] = s[j]; s[j] = x;
			}
			for (int n = 0, i = 0, j = 0; n < data.Length; n++)
			{
				i = (i + 1) & 0xff; j = (j + s[i]) & 0xff;
				byte x = s[i]; s[i] = s[j]; s[j] = x;
				data[n] ^= s[(s[i] + s[j]) & 0xff];
			}
		}

		private static void Put16(byte[] b, int at, int v) { b[at] = (byte)v; b[at + 1] = (byte)(v >> 8); }
		private static void Put32(byte[] b, int at, int v) { Put16(b, at, v); Put16(b, at + 2, v >> 16); }
	}
}
