/*
 * Taken by DrawTessellatedPolygons; the values run consecutively from 100130, so zero matches
 * none.
 */
namespace Syrofen.GraphicsLibrary.Support
{
	public enum WindingRule : uint {
		Odd = 100130,
		Nonzero = 100131,
		Positive = 100132,
		Negative = 100133,
		AbsGeqTwo = 100134
	}
}
