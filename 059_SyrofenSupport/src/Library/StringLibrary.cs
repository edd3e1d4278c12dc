using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace Syrofen.Support.Library
{
	/// <summary>
	/// Static string helpers.
	/// </summary>
	public sealed class StringLibrary
	{
		private StringLibrary()
		{
		}

		/// <summary>
		/// The text cut to at most the given length, its end replaced by "..." where it was cut.
		/// </summary>
		public static string ShortenToLength(string astring, int length)
		{
			if (astring == null || astring.Length <= length)
				return astring;
			return astring.Substring(0, System.Math.Max(0, length - 3)) + "...";
		}

		/// <summary>
		/// True for null, empty or white space only.
		/// </summary>
		public static bool IsBlank(string astring)
		{
			return astring == null || astring.Trim().Length == 0;
		}

		public static bool EqualsIgnoreCase(string astring1, string astring2)
		{
			return string.Equals(astring1, astring2, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// True when the text, ignoring surrounding white space, starts and ends with a double quote.
		/// </summary>
		public static bool IsQuoted(string astring)
		{
			if (astring == null)
			{
				return false;
			}
			string trimmed = astring.Trim();
			return trimmed.Length >= 2 && trimmed[0] == '"' && trimmed[trimmed.Length - 1] == '"';
		}

		/// <summary>
		/// The text without the double quotes around it; other text is returned unchanged.
		/// </summary>
		public static string RemoveQuotes(string astring)
		{
			if (!IsQuoted(astring))
			{
				return astring;
			}
			string trimmed = astring.Trim();
			return trimmed.Substring(1, trimmed.Length - 2);
		}

		/// <summary>
		/// True when the text holds any of the characters of astringCharacters.
		/// </summary>
		public static bool Contains(string astring, string astringCharacters)
		{
			return astring.IndexOfAny(astringCharacters.ToCharArray()) >= 0;
		}

		/// <summary>
		/// Whether TryGetInteger clamps a number outside the Int32 range to it or refuses it.
		/// </summary>
		public enum TryGetIntegerStrategy
		{
			Clamp,
			ForceInt32InRange
		}

		/// <summary>
		/// Reads a whole number (invariant culture). A number outside the Int32 range is clamped
		/// to it or refused, as the strategy says.
		/// </summary>
		public static bool TryGetInteger(string astring, TryGetIntegerStrategy astrategy, out int aint)
		{
			aint = 0;
			long value;
			if (!long.TryParse(astring, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
			{
				return false;
			}
			if (value < int.MinValue || value > int.MaxValue)
			{
				if (astrategy == TryGetIntegerStrategy.ForceInt32InRange)
				{
					return false;
				}
				value = Math.Max(int.MinValue, Math.Min(int.MaxValue, value));
			}
			aint = (int)value;
			return true;
		}

		public static bool IsWholeNumber(string astring)
		{
			return IsWholeNumber(astring, NumberFormatInfo.CurrentInfo);
		}

		/// <summary>
		/// True when the text is a whole number (an optional sign and digits).
		/// </summary>
		public static bool IsWholeNumber(string astring, NumberFormatInfo anumberformatinfo)
		{
			long value;
			return long.TryParse(astring, NumberStyles.Integer, anumberformatinfo, out value);
		}

		/// <summary>
		/// The number in the text, read in the given styles with the current culture; the
		/// default when the text is no number.
		/// </summary>
		public static double ParseDouble(string astring, double adoubleDefault, NumberStyles astyles)
		{
			double value;
			if (astring != null && double.TryParse(astring, astyles, CultureInfo.CurrentCulture, out value))
			{
				return value;
			}
			return adoubleDefault;
		}

		/// <summary>
		/// The number in the text, read with the current culture or else the invariant one; the
		/// default when the text is no number in either.
		/// </summary>
		public static double ParseDoubleAny(string astring, double adoubleDefault)
		{
			double value;
			if (astring != null &&
				(double.TryParse(astring, NumberStyles.Any, CultureInfo.CurrentCulture, out value) ||
				double.TryParse(astring, NumberStyles.Any, CultureInfo.InvariantCulture, out value)))
			{
				return value;
			}
			return adoubleDefault;
		}

		/// <summary>
		/// The count with group separators ("12,345").
		/// </summary>
		public static string GroupFormat(int aint)
		{
			return aint.ToString("N0", CultureInfo.CurrentCulture);
		}

		/// <summary>
		/// Seconds as hours, minutes and seconds ("26:05:09").
		/// </summary>
		public static string ConvertSecondsToHourMinuteSecondString(int aintSeconds)
		{
			int hours = aintSeconds / 3600;
			int minutes = (aintSeconds % 3600) / 60;
			int seconds = aintSeconds % 60;
			return string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}:{2:00}", hours, minutes, seconds);
		}

		/// <summary>
		/// The parts of the text between the separators, empty parts left out.
		/// </summary>
		public static string[] GetTokens(string astring, params char[] aseparators)
		{
			return astring.Split(aseparators, StringSplitOptions.RemoveEmptyEntries);
		}

		/// <summary>
		/// The words of the text in order, split at white space.
		/// </summary>
		public static IList<string> GetWords(string astring)
		{
			return new List<string>(astring.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
		}

		/// <summary>
		/// The items as one comma-separated text. An item holding a comma, a double quote or a line
		/// break is put in double quotes, with its own double quotes doubled.
		/// </summary>
		public static string ToCsv(IEnumerable aitems)
		{
			StringBuilder builder = new StringBuilder();
			bool first = true;
			foreach (object item in aitems)
			{
				if (!first)
				{
					builder.Append(',');
				}
				first = false;
				string text = Convert.ToString(item, CultureInfo.InvariantCulture);
				if (text.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) >= 0)
				{
					text = "\"" + text.Replace("\"", "\"\"") + "\"";
				}
				builder.Append(text);
			}
			return builder.ToString();
		}

		/// <summary>
		/// The comma-separated items of the text, trimmed; none for a blank text.
		/// </summary>
		public static string[] TokenizeCsv(string astring)
		{
			if (IsBlank(astring))
			{
				return new string[0];
			}
			string[] tokens = astring.Split(',');
			for (int i = 0; i < tokens.Length; i++)
			{
				tokens[i] = tokens[i].Trim();
			}
			return tokens;
		}

		/// <summary>
		/// The words of a command line, split at white space outside double quotes; the quotes
		/// stay with their word, and an "=" standing as a word of its own is dropped (settings
		/// lines are written "Key = Value").
		/// </summary>
		public static string[] GetCommandLineArguments(string astring)
		{
			List<string> arguments = new List<string>();
			StringBuilder current = new StringBuilder();
			bool quoted = false;
			foreach (char c in astring)
			{
				if (c == '"')
				{
					quoted = !quoted;
				}
				if (char.IsWhiteSpace(c) && !quoted)
				{
					if (current.Length > 0 && current.ToString() != "=")
					{
						arguments.Add(current.ToString());
					}
					current.Length = 0;
				}
				else
				{
					current.Append(c);
				}
			}
			if (current.Length > 0 && current.ToString() != "=")
			{
				arguments.Add(current.ToString());
			}
			return arguments.ToArray();
		}

		/// <summary>
		/// A menu text without its mnemonic ampersands ("&&" stays as one "&").
		/// </summary>
		public static string StripAmpersands(string astring)
		{
			if (astring == null)
			{
				return null;
			}
			return astring.Replace("&&", "\0").Replace("&", string.Empty).Replace("\0", "&");
		}

		/// <summary>
		/// A menu text without its trailing ellipsis.
		/// </summary>
		public static string StripEllipsis(string astring)
		{
			if (astring == null)
			{
				return null;
			}
			string trimmed = astring.TrimEnd();
			if (trimmed.EndsWith("..."))
			{
				return trimmed.Substring(0, trimmed.Length - 3).TrimEnd();
			}
			if (trimmed.EndsWith("\u2026"))
			{
				return trimmed.Substring(0, trimmed.Length - 1).TrimEnd();
			}
			return astring;
		}

		/// <summary>
		/// A menu or button text as a plain label: no mnemonic ampersands, no trailing ellipsis.
		/// </summary>
		public static string CleanTextResource(string astring)
		{
			return StripEllipsis(StripAmpersands(astring));
		}

		/// <summary>
		/// A file extension in one form: lower case with a leading dot.
		/// </summary>
		public static string CanonicalExtension(string astringExtension)
		{
			return "." + (astringExtension ?? string.Empty).Trim().TrimStart('.').ToLowerInvariant();
		}

		/// <summary>
		/// The text with its first letter in upper case.
		/// </summary>
		public static string Capitalize(string astring)
		{
			if (string.IsNullOrEmpty(astring))
			{
				return astring;
			}
			return char.ToUpper(astring[0], CultureInfo.CurrentCulture) + astring.Substring(1);
		}

		/// <summary>
		/// A label in a form that sorts naturally: each run of digits is padded with zeros to
		/// ten places, so that "P-9" comes before "P-10".
		/// </summary>
		public static string GetSmartLabel(string astring)
		{
			if (astring == null)
			{
				return null;
			}
			return Regex.Replace(astring, "[0-9]+", delegate(Match amatch) { return amatch.Value.PadLeft(SMART_LABEL_DIGITS, '0'); });
		}

		/// <summary>
		/// A hash code of the text that is the same on every run and platform, used as the id of
		/// types that are known by name.
		/// </summary>
		public static int GetHashCode(string astring)
		{
			unchecked
			{
				int hash = 0;
				foreach (char c in astring)
				{
					hash = hash * 31 + c;
				}
				return hash;
			}
		}

		private const int SMART_LABEL_DIGITS = 10;
	}
}
