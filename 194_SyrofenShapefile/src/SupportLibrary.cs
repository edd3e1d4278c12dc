using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Syrofen.Shapefile
{
	/// <summary>
	/// Static helpers only; the private constructor keeps the class from being instantiated.
	/// </summary>
	public class SupportLibrary
	{
		private SupportLibrary()
		{
		}

		/// <summary>
		/// Convenience method to instantiate our standard DataTables.
		/// </summary>
		/// <returns>A new DataTable, ready to use.</returns>
		public static DataTable NewDataTable()
		{
			DataTable result = new DataTable();
			// The invariant locale keeps DataTable sorting and string comparisons independent of
			// the machine's culture.
			result.Locale = CultureInfo.InvariantCulture;
			return result;
		}

		/// <summary>
		/// Convenience method to instantiate our standard DataTables.
		/// </summary>
		/// <returns>A new DataTable, ready to use.</returns>
		public static DataTable NewDataTable(string tableName)
		{
			DataTable result = new DataTable(tableName);
			result.Locale = CultureInfo.InvariantCulture;
			return result;
		}

		public static IDictionary CreateKeyLookup(DataTable newTable, string keyFieldName)
		{
			// The map is keyed by the key field value and holds the row index. Deleted rows are
			// left out but still count in the indices, and a duplicate key keeps the last index.
			IDictionary keyLookup = new Hashtable(newTable.Rows.Count);
			for (int i = 0; i < newTable.Rows.Count; i++)
			{
				if (newTable.Rows[i].RowState != DataRowState.Deleted)
				{
					keyLookup[newTable.Rows[i][keyFieldName]] = i;
				}
			}
			return keyLookup;
		}

		/// <summary>
		/// Reverses byte order, converting between big-endian and little-endian. For example, 9994
		/// (0x0000270A) becomes 0x0A270000.
		/// </summary>
		public static int SwapInt(int value)
		{
			int mask = 0xFF;
			int result = 0;
			int cbInt = Marshal.SizeOf(typeof(int));
			byte[] bytes = new byte[cbInt];

			for (int j = 0; j < cbInt / Marshal.SizeOf(typeof(byte)); j++)
			{
				// take one byte off the back end of value.
				byte toMove = (byte) ((value & mask) >> (j * 8));
				// shift the mask for the next extraction loop.
				mask <<= 8;

				// and now or in the byte.
				result |= (toMove << (((cbInt - 1) - j) * 8));
			}

			return result;
		}
	}
}
