using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using Syrofen.Support.Support;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Maps field data types to CLR types, and converts values to and from their stored text
	/// (invariant culture) and database forms.
	/// </summary>
	public static class TypeLibrary
	{
		public static Type TypeFromFieldDataType(FieldDataType fieldDataType)
		{
			switch (fieldDataType)
			{
				case FieldDataType.Integer:
				case FieldDataType.Referenced:
				case FieldDataType.Enumerated:
					return typeof(int);
				case FieldDataType.Real:
					return typeof(double);
				case FieldDataType.Text:
				case FieldDataType.LongText:
					return typeof(string);
				case FieldDataType.DateTime:
					return typeof(DateTime);
				case FieldDataType.Boolean:
					return typeof(bool);
				case FieldDataType.LongBinary:
					return typeof(byte[]);
				default:
					return typeof(object);
			}
		}

		public static FieldDataType FieldDataTypeFromType(Type type)
		{
			if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
				return FieldDataType.Real;
			if (type == typeof(string))
				return FieldDataType.Text;
			if (type == typeof(DateTime))
				return FieldDataType.DateTime;
			if (type == typeof(bool))
				return FieldDataType.Boolean;
			if (type == typeof(byte[]))
				return FieldDataType.LongBinary;
			if (type.IsEnum)
				return FieldDataType.Enumerated;
			if (type == typeof(int) || type == typeof(short) || type == typeof(long) || type == typeof(byte))
				return FieldDataType.Integer;
			return FieldDataType.Collection;
		}

		/// <summary>
		/// The value a new field of the type starts with: zero, false, empty text or no value.
		/// </summary>
		public static object DefaultValueFor(FieldDataType fieldDataType)
		{
			Type type = TypeFromFieldDataType(fieldDataType);
			if (type == typeof(string))
				return string.Empty;
			if (type.IsValueType && type != typeof(DateTime))
				return Activator.CreateInstance(type);
			return null;
		}

		/// <summary>
		/// A dictionary from element ID to value, typed for doubles when the field holds reals.
		/// </summary>
		public static IDictionary NewTypedDictionaryFor(FieldDataType fieldDataType, int capacity)
		{
			if (fieldDataType == FieldDataType.Real)
				return new HmIDToDoubleHashtable(capacity);
			return new HmIDToObjectHashtable(capacity);
		}

		public static IDictionary<TKey, TValue> NewGenericDictionaryFor<TKey, TValue>(int capacity)
		{
			return new Dictionary<TKey, TValue>(Math.Max(capacity, 0));
		}

		/// <summary>
		/// The stored text of a value: invariant culture, dates round-trippable, no value as "".
		/// </summary>
		public static string SerializeToString(FieldDataType fieldDataType, object value)
		{
			if (value == null || value is DBNull)
				return string.Empty;
			if (value is DateTime)
				return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
			if (value is byte[])
				return Convert.ToBase64String((byte[])value);
			object converted = Convert.ChangeType(value, TypeFromFieldDataType(fieldDataType) == typeof(object) ? value.GetType() : TypeFromFieldDataType(fieldDataType), CultureInfo.InvariantCulture);
			return Convert.ToString(converted, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Reads stored text back (invariant culture); blank text gives the type's default value.
		/// </summary>
		public static object DeserializeFromString(FieldDataType fieldDataType, string text)
		{
			bool parsingFailed;
			object value = DeserializeFromString(fieldDataType, text, DefaultValueFor(fieldDataType), CultureInfo.InvariantCulture, out parsingFailed);
			if (parsingFailed)
				throw new FormatException(text);
			return value;
		}

		/// <summary>
		/// Reads text in the given culture; blank text or text that does not parse gives the
		/// fallback value, and the latter sets parsingFailed.
		/// </summary>
		public static object DeserializeFromString(FieldDataType fieldDataType, string text, object fallback, CultureInfo culture, out bool parsingFailed)
		{
			parsingFailed = false;
			if (string.IsNullOrEmpty(text))
				return fallback;

			try
			{
				return Parse(TypeFromFieldDataType(fieldDataType), text, culture);
			}
			catch (FormatException)
			{
				parsingFailed = true;
			}
			catch (OverflowException)
			{
				parsingFailed = true;
			}
			return fallback;
		}

		public static object NewFromString(FieldDataType fieldDataType, string text)
		{
			return NewFromString(TypeFromFieldDataType(fieldDataType), text);
		}

		/// <summary>
		/// Parses text (current culture) into a value of the type; throws when it does not parse.
		/// </summary>
		public static object NewFromString(Type type, string text)
		{
			return Parse(type, text, CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Like NewFromString, but text that does not parse gives the type's default value.
		/// </summary>
		public static object NewFromStringDefault(Type type, string text)
		{
			try
			{
				return NewFromString(type, text);
			}
			catch (FormatException)
			{
			}
			catch (OverflowException)
			{
			}
			catch (ArgumentException)
			{
			}
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		}

		/// <summary>
		/// A database value as the object type: DBNull becomes null.
		/// </summary>
		public static object ObjectFromDatabase(Type type, object value)
		{
			if (value == null || value is DBNull)
				return null;
			return ChangeType(value, type);
		}

		/// <summary>
		/// An object as the database type: null becomes DBNull.
		/// </summary>
		public static object DatabaseFromObject(Type databaseType, object value)
		{
			if (value == null)
				return DBNull.Value;
			return ChangeType(value, databaseType);
		}

		private static object ChangeType(object value, Type type)
		{
			if (type == null || type.IsInstanceOfType(value))
				return value;
			if (type.IsEnum)
				return Enum.ToObject(type, value);
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		private static object Parse(Type type, string text, CultureInfo culture)
		{
			if (type == typeof(string) || type == typeof(object))
				return text;
			if (type.IsEnum)
				return Enum.Parse(type, text, true);
			if (type == typeof(DateTime))
				return DateTime.Parse(text, culture, DateTimeStyles.RoundtripKind);
			if (type == typeof(bool))
				return bool.Parse(text.Trim());
			if (type == typeof(byte[]))
				return Convert.FromBase64String(text);
			TypeConverter converter = TypeDescriptor.GetConverter(type);
			try
			{
				return converter.ConvertFromString(null, culture, text.Trim());
			}
			catch (Exception e)
			{
				// Type converters wrap parse failures; they are reported as a format error.
				if (e.InnerException is FormatException || e.InnerException is OverflowException || e is NotSupportedException)
					throw new FormatException(text, e);
				throw;
			}
		}
	}
}
