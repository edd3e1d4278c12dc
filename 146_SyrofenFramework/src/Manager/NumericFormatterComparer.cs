using System;
using System.Collections;

using Syrofen.Support.Units;

namespace Syrofen.Framework.Manager
{
	/// <summary>
	/// Orders numeric formatters by name, so a formatter list comes out the same whatever order
	/// its formatters were added in.
	/// </summary>
	public class NumericFormatterComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return String.Compare(((NumericFormatter)x).Name, ((NumericFormatter)y).Name, StringComparison.OrdinalIgnoreCase);
		}
	}
}
