/*
 * Orders DictionaryEntryEx objects by their string keys, using the culture-sensitive
 * String.CompareTo. Both arguments must be DictionaryEntryEx instances with string keys, or the
 * casts throw.
 */
using System;
using System.Collections;

using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
	public class LogicalControlsStringKeyDictionaryEntryExComparer : IComparer
	{
		#region IComparer Members

		public int Compare(object x, object y)
		{
			return ((String)((DictionaryEntryEx)x).Key).CompareTo((String)((DictionaryEntryEx)y).Key);
		}

		#endregion
	}
}
