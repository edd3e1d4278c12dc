using System;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Helpers for arrays: emptiness tests, conversions, joining and typed creation.
	/// </summary>
	public static class ArrayLibrary
	{
		public static bool IsNullOrEmpty(Array array)
		{
			return array == null || array.Length == 0;
		}

		/// <summary>
		/// A null array counts as empty.
		/// </summary>
		public static bool IsEmpty(Array array)
		{
			return IsNullOrEmpty(array);
		}

		/// <summary>
		/// The column names separated by commas, for a SELECT list.
		/// </summary>
		public static string ToSelectList(string[] columns)
		{
			return string.Join(", ", columns);
		}

		public static int IndexOf(object[] array, object value)
		{
			return Array.IndexOf(array, value);
		}

		/// <summary>
		/// The first array followed by the second; a null array adds nothing.
		/// </summary>
		public static string[] Combine(string[] first, string[] second)
		{
			List<string> combined = new List<string>();
			if (first != null)
				combined.AddRange(first);
			if (second != null)
				combined.AddRange(second);
			return combined.ToArray();
		}

		public static double[] ToDoubleArray(float[] values)
		{
			if (values == null)
				return null;

			double[] doubles = new double[values.Length];
			for (int i = 0; i < values.Length; i++)
				doubles[i] = values[i];
			return doubles;
		}

		public static int[] ToIntArray(HmIDCollection ids)
		{
			return ids.ToArray();
		}

		public static void ReverseIDCollectionInPlace(HmIDCollection ids)
		{
			ids.ReverseInPlace();
		}

		/// <summary>
		/// Trims every line (so the carriage return left by splitting on line feeds goes) and drops
		/// blank lines at the end.
		/// </summary>
		public static string[] TrimLine(string[] lines)
		{
			List<string> trimmed = new List<string>();
			foreach (string line in lines)
				trimmed.Add(line.Trim());
			while (trimmed.Count > 0 && trimmed[trimmed.Count - 1].Length == 0)
				trimmed.RemoveAt(trimmed.Count - 1);
			return trimmed.ToArray();
		}

		/// <summary>
		/// A polygon of one ring, as the jagged array of rings that the native geometry code takes.
		/// </summary>
		public static GeometryPoint[][] CreateJaggedPolygonRingArrayForManagedCPP(GeometryPoint[] ring)
		{
			return new GeometryPoint[][] { ring };
		}

		/// <summary>
		/// An array of count elements of the CLR type that holds values of the field data type.
		/// </summary>
		public static Array NewFor(FieldDataType fieldDataType, int count)
		{
			return Array.CreateInstance(ElementType(fieldDataType), count);
		}

		private static Type ElementType(FieldDataType fieldDataType)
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
				default:
					return typeof(object);
			}
		}
	}
}
