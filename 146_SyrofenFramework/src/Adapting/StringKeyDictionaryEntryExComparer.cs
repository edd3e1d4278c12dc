using System;
using System.Collections;
using System.Globalization;

using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Sorts choice entries by the text of their keys, as the current culture orders text.
	/// </summary>
	public class StringKeyDictionaryEntryExComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return String.Compare(KeyText(x), KeyText(y), false, CultureInfo.CurrentCulture);
		}

		private static string KeyText(object aentry)
		{
			object key = ((DictionaryEntryEx)aentry).Key;
			return key == null ? string.Empty : key.ToString();
		}
	}
}
