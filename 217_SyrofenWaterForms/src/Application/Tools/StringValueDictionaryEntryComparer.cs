using System;
using System.Collections;
using System.Globalization;

namespace Syrofen.Water.Forms.Application.Tools
{
	/// <summary>
	/// Sorts DictionaryEntry items by the text of their values, as the current culture orders text
	/// (the batch morph tool lists selection sets as id/label entries sorted by label).
	/// </summary>
	public class StringValueDictionaryEntryComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return String.Compare(ValueText(x), ValueText(y), false, CultureInfo.CurrentCulture);
		}

		private static string ValueText(object aentry)
		{
			object value = ((DictionaryEntry)aentry).Value;
			return value == null ? string.Empty : value.ToString();
		}
	}
}
