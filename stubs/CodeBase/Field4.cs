// Stand-in for CodeBase's Field4 (outside library): one field of an open table, read and assigned
// in the table's record buffer. Values are kept as text (C), numbers (N, F), true/false (L) and
// dates (D); str() gives the field's text as the file holds it, padded to the field's length.
using System;
using System.Globalization;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;

namespace CodeBase
{
	public class Field4
	{
		private readonly Data4 m_Data;
		private readonly int m_Index;

		/// <summary>
		/// The field numbered fieldNumber (from 1) of the table.
		/// </summary>
		public Field4(Data4 data, short fieldNumber)
		{
			m_Data = data;
			m_Index = fieldNumber - 1;
		}

		protected Field4(Field4 field)
		{
			m_Data = field.m_Data;
			m_Index = field.m_Index;
		}

		public int isValid()
		{
			return (Field != null) ? 1 : 0;
		}

		public string name()
		{
			return Field.Name;
		}

		/// <summary>
		/// The dBASE type letter: C, N, F, L or D.
		/// </summary>
		public char type()
		{
			return TypeOf(Field);
		}

		public int len()
		{
			return Field.Length;
		}

		public int decimals()
		{
			return Field.NumericScale;
		}

		public string str()
		{
			object value = Value;
			string text;
			switch (type())
			{
				case 'N':
				case 'F':
					text = (value == null) ? string.Empty : ((double)value).ToString("F" + decimals(), CultureInfo.InvariantCulture);
					return text.PadLeft(len());
				case 'L':
					return (value == null) ? " " : ((bool)value ? "T" : "F");
				case 'D':
					return (value == null) ? new string(' ', 8) : ((DateTime)value).ToString("yyyyMMdd", CultureInfo.InvariantCulture);
				default:
					return ((string)value ?? string.Empty).PadRight(len());
			}
		}

		public double getDouble()
		{
			object value = Value;
			if (value is double)
				return (double)value;
			double number;
			return double.TryParse(str().Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out number) ? number : 0.0;
		}

		/// <summary>
		/// The field's number without its decimals.
		/// </summary>
		public int getInt()
		{
			return (int)Math.Truncate(getDouble());
		}

		public int isTrue()
		{
			return (Value is bool && (bool)Value) ? 1 : 0;
		}

		public string currency(short decimalDigits)
		{
			return getDouble().ToString("F" + decimalDigits, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Sets the field from text as the file would hold it (blank text blanks it).
		/// </summary>
		public int assign(string text)
		{
			string trimmed = (text ?? string.Empty).Trim();
			object value;
			switch (type())
			{
				case 'N':
				case 'F':
					double number;
					if (trimmed.Length > 0 && !double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
						return Data4.ErrorFieldType;
					value = (trimmed.Length == 0) ? null : double.Parse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture);
					break;
				case 'L':
					value = (trimmed.Length == 0) ? null : ("TtYy".IndexOf(trimmed[0]) >= 0);
					break;
				case 'D':
					DateTime date;
					value = DateTime.TryParseExact(trimmed, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) ? date : null;
					break;
				default:
					string content = (text ?? string.Empty).TrimEnd();
					value = (content.Length > len()) ? content.Substring(0, len()) : content;
					break;
			}
			return SetValue(value);
		}

		public int assignInt(int value)
		{
			return assignDouble(value);
		}

		public int assignDouble(double value)
		{
			if (type() == 'N' || type() == 'F')
				return SetValue(value);
			return assign(value.ToString(CultureInfo.InvariantCulture));
		}

		private DbfField Field
		{
			get
			{
				if (m_Data == null || m_Data.Fields == null || m_Index < 0 || m_Index >= m_Data.Fields.Count)
					return null;
				return m_Data.Fields[m_Index];
			}
		}

		private object Value
		{
			get
			{
				object[] values = m_Data.Values;
				return (values == null) ? null : values[m_Index];
			}
		}

		private int SetValue(object value)
		{
			if (!m_Data.BeginChange())
				return Data4.ErrorReadOnly;
			m_Data.Values[m_Index] = value;
			return Data4.Success;
		}

		internal static char TypeOf(DbfField field)
		{
			switch (field.FieldType)
			{
				case DbfType.Numeric:
					return 'N';
				case DbfType.Float:
					return 'F';
				case DbfType.Logical:
					return 'L';
				case DbfType.Date:
					return 'D';
				default:
					return 'C';
			}
		}

		/// <summary>
		/// A value as NetTopologySuite's reader gives it, in the form this engine keeps it.
		/// </summary>
		internal static object Normalize(object value)
		{
			if (value == null || value is string || value is bool || value is DateTime)
				return value;
			return Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// A value kept by this engine, in the form the given NetTopologySuite field writes.
		/// </summary>
		internal static object ToFieldValue(DbfField field, object value)
		{
			if (value == null)
				return null;
			if (field is DbfNumericInt32Field)
				return Convert.ToInt32(value, CultureInfo.InvariantCulture);
			if (field is DbfNumericInt64Field)
				return Convert.ToInt64(value, CultureInfo.InvariantCulture);
			if (field is DbfNumericDecimalField)
				return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
			if (field is DbfNumericDoubleField || field is DbfFloatField)
				return Convert.ToDouble(value, CultureInfo.InvariantCulture);
			return value;
		}
	}
}
