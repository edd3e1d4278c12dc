/*
 * Left, center and right are fixed at 0, 1 and 2 for integer casts.
 */
namespace Syrofen.Framework.Windows.Forms.Reporting.Support
{
	public enum ReportTextAlignment
	{
		Left   = 0,
		Center = 1,
		Right  = 2,
	}
}
