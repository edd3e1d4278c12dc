/*
 * Turns an element type name into its integer element type id.
 */
namespace Syrofen.WcdXmlReader.Support
{
	public interface IElementTypeMap
	{
		#region Methods

		int ElementTypeIdFor( string elementTypeName );

		#endregion
	}
}
