/*
 * Vertical alignment choices, ordered bottom to top with explicit values 0, 1 and 2.
 */
namespace Syrofen.CanvasLibrary.Framework
{
	public enum VerticalJustification
	{
		Bottom = 0, Middle = 1, Top = 2
	}
}
