/*
 * Gives the non-domain element kinds explicit negative codes, from Border at -1 to ResultPolygon
 * at -5.
 */
namespace Syrofen.Drawing
{
	public enum NonDomainElementTypes
	{
		Border = -1,
		Text = -2,
		Line = -3,
		Contour = -4,
		ResultPolygon = -5
	};
}
