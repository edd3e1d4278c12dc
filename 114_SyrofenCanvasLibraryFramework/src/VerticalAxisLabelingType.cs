/*
 * Selects which side of a vertical axis carries labels: right, left or both, numbered 0 to 2.
 */
namespace Syrofen.CanvasLibrary.Framework
{
	public enum VerticalAxisLabelingType
	{
		Right = 0, Left = 1, Both = 2
	}
}
