/*
 * Horizontal alignment values for a column definition: left, center and right, stored as 0, 1 and
 * 2.
 */
namespace Syrofen.Framework.Adapting
{
	public enum ColumnDefinitionHorizontalAlignment 
	{
		Left=0,
		Center=1,
		Right=2
	}
}
