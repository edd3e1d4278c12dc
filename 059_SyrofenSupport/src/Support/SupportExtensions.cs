using System.Collections;
using System.Drawing;

namespace Syrofen.Support.Support
{
	/// <summary>
	/// Small conversions that the drawing window (part 141) calls as extension methods.
	/// </summary>
	public static class SupportExtensions
	{
		/// <summary>The colour as a drawing colour, its alpha kept.</summary>
		public static DrawingColor ToDrawingColor(this Color color)
		{
			return new DrawingColor(color.R, color.G, color.B, color.A);
		}

		/// <summary>The value stored under the key, or null when there is none.</summary>
		public static object HashGet(this Hashtable hashtable, object key)
		{
			return hashtable[key];
		}
	}
}
