// Stand-in for CodeBase's Field4info (outside library): the list of fields of a table to create,
// made empty or from an open table's fields, as NetTopologySuite dBASE fields.
using System;
using System.Collections.Generic;
using NetTopologySuite.IO.Esri.Dbf.Fields;

namespace CodeBase
{
	public class Field4info
	{
		/// <summary>dBASE field names hold 10 characters at most; longer ones are cut.</summary>
		private const int MaxNameLength = 10;

		internal readonly List<DbfField> Fields = new List<DbfField>();

		public Field4info(ref Code4 code)
		{
		}

		/// <summary>
		/// Starts from the fields of an open table.
		/// </summary>
		public Field4info(Data4 data)
		{
			foreach (DbfField field in data.Fields)
				Fields.Add(NewField(field.Name, Field4.TypeOf(field), field.Length, field.NumericScale));
		}

		/// <summary>
		/// Adds a field of dBASE type C, N, F, L or D; 0 on success, Data4.ErrorFieldType for a type
		/// or size that such a file can't hold.
		/// </summary>
		public int add(string name, char type, int length, int decimals, int allowNulls)
		{
			if (string.IsNullOrEmpty(name))
				return Data4.ErrorFieldType;
			if (name.Length > MaxNameLength)
				name = name.Substring(0, MaxNameLength);
			try
			{
				DbfField field = NewField(name.ToUpperInvariant(), type, length, decimals);
				if (field == null)
					return Data4.ErrorFieldType;
				Fields.Add(field);
				return Data4.Success;
			}
			catch (ArgumentException)
			{
				return Data4.ErrorFieldType;
			}
		}

		private static DbfField NewField(string name, char type, int length, int decimals)
		{
			switch (char.ToUpperInvariant(type))
			{
				case 'C':
					return new DbfCharacterField(name, length);
				case 'N':
					return new DbfNumericDoubleField(name, length, decimals);
				case 'F':
					return new DbfFloatField(name, length, decimals);
				case 'L':
					return new DbfLogicalField(name, 1);
				case 'D':
					return new DbfDateField(name, 8);
				default:
					return null;
			}
		}
	}
}
