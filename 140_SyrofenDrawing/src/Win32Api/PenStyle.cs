/*
 * Pen styles numbered 0 to 4, in the same order as Win32 PS_SOLID through PS_DASHDOTDOT.
 */
namespace Syrofen.Drawing.Win32Api
{
	public enum PenStyle {PsSolid, PsDash, PsDot, PsDashdot, PsDashdotdot};
}
