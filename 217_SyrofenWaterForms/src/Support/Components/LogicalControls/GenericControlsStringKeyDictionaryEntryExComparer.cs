/*
 * Orders DictionaryEntryEx items by their string keys, using the culture-sensitive
 * String.CompareTo. A null key on the left is compared as an empty string, so it sorts before any
 * non-empty key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Support.Components.LogicalControls
{
	public class GenericControlsStringKeyDictionaryEntryExComparer : IComparer<DictionaryEntryEx>
	{
		#region IComparer Members

		public int Compare(DictionaryEntryEx x, DictionaryEntryEx y)
		{
			if (x.Key == null)
			{
				string s = string.Empty;
				return s.CompareTo((string)y.Key);
			}
			return ((String)x.Key).CompareTo((String)y.Key);
		}

		#endregion
	}
}
