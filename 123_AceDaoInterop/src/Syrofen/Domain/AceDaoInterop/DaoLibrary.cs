/*
 * Static helpers that turn GUIDs and field types into text and back.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Syrofen.Domain.DaoInterop
{
	public class DaoLibrary
	{
		private DaoLibrary()
		{
		}

		public static string GetPersistableGuid(Guid guid)
		{
			StringBuilder sb = null;
			
			sb=new StringBuilder();
			sb.Append("{");
			// Guid.ToString() gives the 36-character hyphenated form, so the braced result is
			// always 38 characters long.
			sb.Append(guid.ToString());
			sb.Append("}");
			string result = sb.ToString();

			return result;
		}

		/// <summary>
		/// The data-definition type of a field, as ALTER TABLE ... ADD COLUMN takes it.
		/// </summary>
		public static string GetDdlText(DaoField field)
		{
			switch (field.Type)
			{
				case DaoType.dbBoolean: return "BIT";
				case DaoType.dbByte: return "BYTE";
				case DaoType.dbInteger: return "SHORT";
				case DaoType.dbLong: return field.IsAutoIncrement ? "COUNTER" : "LONG";
				case DaoType.dbCurrency: return "CURRENCY";
				case DaoType.dbSingle: return "SINGLE";
				case DaoType.dbDouble: return "DOUBLE";
				case DaoType.dbDate: return "DATETIME";
				// Size is formatted with the invariant culture, so a 50-character field gives
				// TEXT(50) on any locale.
				case DaoType.dbText: return "TEXT(" + field.Size.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")";
				case DaoType.dbLongBinary: return "LONGBINARY";
				case DaoType.dbMemo: return "MEMO";
				case DaoType.dbGUID: return "GUID";
				// Any DaoType not listed above falls to BINARY.
				default: return "BINARY";
			}
		}

		public static string GetDaoText(DaoField field)
		{
			return GetDdlText(field);
		}

		public static Guid GetGuid(string guid)
		{
			StringBuilder sb = null;
			
			sb=new StringBuilder(guid);
			// Drops the first 7 and the last 2 characters and parses what is left, so a
			// 45-character input leaves 36 for the Guid. Input shorter than 9 characters throws
			// ArgumentOutOfRangeException, and a remainder that is not a GUID throws
			// FormatException.
			sb.Remove(0,7);
			sb.Remove(sb.Length-2,2);
			Guid result = new Guid(sb.ToString());

			return result;
		}
	}
}
