/*
 * Callback returning the measured size of a string drawn in a font.
 */
using System.Drawing;

namespace Syrofen.Framework.Windows.Forms.Support
{
	public delegate SizeF MeasureStringDelegate(string astringToMeasure, Font afont);
}
