/*
 * Values that IMultipleSelect's SelectionStyle property can hold.
 */
namespace Syrofen.Mapping.Support
{
	public enum MultiSelectSelectionStyle {Default, Polygon, SinglePick }
}
