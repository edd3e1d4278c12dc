/*
 * Builds a whole Jet 4 file as one byte array of 4096-byte pages and writes it out in one call.
 * Write lays out the pages and fills a catalog table with one row per user table. It hands each
 * table to WriteTable, which writes the definition page and, through RowBytes and WriteDataPage,
 * the data page right after it. The usage maps on page 1 are rows of a data page, and each
 * definition points at its map by row number, so the order in which maps are added must match the
 * mapRow values passed to WriteTable.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Syrofen.Domain.DaoInterop.Tests
{
	/// <summary>
	/// Writes a small Jet 4 (.mdb) file from tables that a test fills in. No served tool creates an
	/// .mdb (mdbtools only reads them and adds rows to existing tables), so the test writes the few
	/// pages that mdbtools needs: the header, the usage maps, MSysObjects and one definition and one
	/// data page per table. Columns are Long, Double or Text; no indexes, no relations.
	/// </summary>
	internal sealed class JetTestFile
	{
		internal const byte Long = 0x04, Double = 0x07, Text = 0x0A;
		private const byte Integer = 0x03, LongBinary = 0x0B;
		private const int PageSize = 4096;

		internal sealed class Table
		{
			public string Name;
			public List<KeyValuePair<string, byte>> Columns = new List<KeyValuePair<string, byte>>();
			public List<object[]> Rows = new List<object[]>();
			public Table(string name) { Name = name; }
			public Table Column(string name, byte type) { Columns.Add(new KeyValuePair<string, byte>(name, type)); return this; }
			public Table Row(params object[] values) { Rows.Add(values); return this; }
		}

		public static void Write(string path, params Table[] tables)
		{
			// pages: 0 header, 1 usage maps, 2 MSysObjects definition, 3 its data, then two per table
			int pageCount = 4 + 2 * tables.Length;
			// Example: two tables give 8 pages, or 32768 bytes, with the tables' definitions on
			// pages 4 and 6 and their rows on pages 5 and 7.
			byte[] file = new byte[PageSize * pageCount];
			WriteHeader(file);

			Table catalog = new Table("MSysObjects").Column("Id", Long).Column("Name", Text).Column("Type", Integer).Column("Flags", Long).Column("LvProp", LongBinary);
			// Map row 0 marks the catalog's data page 3, and map row t+1 marks table t's data
			// page, which is the mapRow that WriteTable receives below.
			List<byte[]> maps = new List<byte[]> { UsageMap(3) };
			for (int t = 0; t < tables.Length; t++)
			{
				int tdefPage = 4 + 2 * t;
				catalog.Row(tdefPage, tables[t].Name, (short)1, 0, null);
				maps.Add(UsageMap(tdefPage + 1));
			}
			WriteDataPage(file, 1, 0, maps);
			WriteTable(file, 2, 0, catalog, (byte)'S');
			for (int t = 0; t < tables.Length; t++)
			{
				WriteTable(file, 4 + 2 * t, t + 1, tables[t], (byte)'N');
			}
			File.WriteAllBytes(path, file);
		}

		private static void WriteHeader(byte[] file)
		{
			file[1] = 1;
			Encoding.ASCII.GetBytes("Standard Jet DB").CopyTo(file, 4);
			file[0x14] = 1; // Jet 4
			// the 128 bytes from 0x18 are stored RC4-encrypted with the fixed key; all zero in plain text
			byte[] plain = new byte[128];
			// Encrypting 128 zero bytes leaves only the keystream, which a reader decrypting the
			// header turns back into zeros.
			Rc4(new byte[] { 0xc7, 0xda, 0x39, 0x6b }, plain);
			plain.CopyTo(file, 0x18);
		}

		/// <summary>
		/// Standard RC4: the key schedule mixes the key into a 256-byte permutation, then each data
		/// byte is XORed with the next keystream byte, so one call encrypts or decrypts in place.
		/// The key must not be empty.
		/// </summary>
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

		private static byte[] UsageMap(int dataPage)
		{
			byte[] map = new byte[5 + 8];
			// The five leading bytes stay zero, and the bitmap starts at byte 5 with bit n for
			// page n. Page 5 sets 0x20 in byte 5, and page 9 sets 0x02 in byte 6. Eight bytes
			// cover only pages 0 to 63, so at most 30 tables fit.
			map[dataPage / 8 + 5] |= (byte)(1 << (dataPage % 8));
			return map;
		}

		private static void WriteTable(byte[] file, int tdefPage, int mapRow, Table table, byte kind)
		{
			int o = tdefPage * PageSize;
			file[o] = 2; file[o + 1] = 1;
			int varCount = 0;
			foreach (var c in table.Columns) if (IsVariable(c.Value)) varCount++;
			Put32(file, o + 16, table.Rows.Count);
			file[o + 40] = kind;
			Put16(file, o + 41, table.Columns.Count);
			Put16(file, o + 43, varCount);
			Put16(file, o + 45, table.Columns.Count);
			// Both map references put the map's row number in the low byte and its page, 1, above
			// it, so mapRow 2 gives 0x102.
			Put32(file, o + 55, (1 << 8) | mapRow);
			Put32(file, o + 59, (1 << 8) | mapRow);
			int pos = o + 63, fixedOffset = 0, varNumber = 0;
			// Column records are 25 bytes each, starting at offset 63. Fixed columns get their
			// offset inside the row's fixed part, packed in column order just as RowBytes packs
			// them: the catalog's Id takes bytes 0–3, Type 4–5 and Flags 6–9.
			for (int i = 0; i < table.Columns.Count; i++, pos += 25)
			{
				byte type = table.Columns[i].Value;
				file[pos] = type;
				Put16(file, pos + 5, i);
				Put16(file, pos + 9, i);
				if (IsVariable(type))
				{
					Put16(file, pos + 7, varNumber++);
					Put16(file, pos + 23, type == Text ? 510 : 0);
				}
				else
				{
					int size = FixedSize(type);
					file[pos + 15] = 1;
					Put16(file, pos + 21, fixedOffset);
					Put16(file, pos + 23, size);
					fixedOffset += size;
				}
			}
			// Names follow the records as a 2-byte byte count and UTF-16 text, and offset 8 then
			// gets the definition's total length. A table with columns A and B ends at 63 + 50 + 8
			// = 121.
			foreach (var c in table.Columns)
			{
				byte[] name = Encoding.Unicode.GetBytes(c.Key);
				Put16(file, pos, name.Length);
				name.CopyTo(file, pos + 2);
				pos += 2 + name.Length;
			}
			Put32(file, o + 8, pos - o);
			List<byte[]> rows = new List<byte[]>();
			foreach (object[] values in table.Rows) rows.Add(RowBytes(table, values));
			WriteDataPage(file, tdefPage + 1, tdefPage, rows);
		}

		private static bool IsVariable(byte type)
		{
			return type == Text || type == LongBinary;
		}

		private static int FixedSize(byte type)
		{
			return type == Double ? 8 : type == Long ? 4 : 2;
		}

		private static byte[] RowBytes(Table table, object[] values)
		{
			int count = table.Columns.Count;
			List<byte> fixedPart = new List<byte>(), varPart = new List<byte>();
			List<int> varOffsets = new List<int>();
			byte[] nullMask = new byte[(count + 7) / 8];
			foreach (var c in table.Columns) if (!IsVariable(c.Value)) fixedPart.AddRange(new byte[FixedSize(c.Value)]);
			int fixedOffset = 0;
			for (int i = 0; i < count; i++)
			{
				byte type = table.Columns[i].Value;
				object value = values[i];
				if (value != null) nullMask[i / 8] |= (byte)(1 << (i % 8));
				if (IsVariable(type))
				{
					// Variable offsets count from the row start, past the 2-byte column count. A
					// null value adds no bytes, so its offset equals the next one.
					varOffsets.Add(2 + fixedPart.Count + varPart.Count);
					if (value != null) varPart.AddRange(Encoding.Unicode.GetBytes((string)value));
					continue;
				}
				byte[] bytes = type == Double ? BitConverter.GetBytes(Convert.ToDouble(value ?? 0.0))
					: type == Long ? BitConverter.GetBytes(Convert.ToInt32(value ?? 0))
					: BitConverter.GetBytes(Convert.ToInt16(value ?? 0));
				for (int b = 0; b < bytes.Length; b++) fixedPart[fixedOffset + b] = bytes[b];
				fixedOffset += bytes.Length;
			}
			// Example: the catalog row (4, "T", 1, 0, null) packs 10 fixed bytes, puts Name at 12
			// and both LvProp and the end at 14, and comes out 23 bytes long with null mask 0x0F.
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

		private static void WriteDataPage(byte[] file, int page, int tdefPage, List<byte[]> rows)
		{
			// Rows fill the page from its end downward while their 2-byte offsets fill from byte
			// 14 upward, so all of them must fit together. Rows of 23 and 30 bytes land at 4073
			// and 4043, which leaves 4043 − 14 − 4 = 4025 free.
			int o = page * PageSize, end = PageSize;
			file[o] = 1; file[o + 1] = 1;
			Put32(file, o + 4, tdefPage);
			Put16(file, o + 12, rows.Count);
			for (int r = 0; r < rows.Count; r++)
			{
				end -= rows[r].Length;
				rows[r].CopyTo(file, o + end);
				Put16(file, o + 14 + 2 * r, end);
			}
			Put16(file, o + 2, end - 14 - 2 * rows.Count);
		}

		private static void Put16(byte[] b, int at, int v) { b[at] = (byte)v; b[at + 1] = (byte)(v >> 8); }
		private static void Put32(byte[] b, int at, int v) { Put16(b, at, v); Put16(b, at + 2, v >> 16); }
	}
}
