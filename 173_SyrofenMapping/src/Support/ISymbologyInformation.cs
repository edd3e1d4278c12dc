/*
 * Maps a numeric data value to a drawing color.
 */
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Support
{
	public interface ISymbologyInformation
	{
		DrawingColor GetColorForValue(double dataValue);
	}
}
