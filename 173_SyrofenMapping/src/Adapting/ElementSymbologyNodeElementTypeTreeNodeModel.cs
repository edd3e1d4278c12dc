/*
 * Tree node for a node element type. It inherits the element type node's child listing by parent
 * type and ID, and fixes its icon index at 0, the same value as the base default.
 */
using Syrofen.Framework.Adapting;

using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
	public class ElementSymbologyNodeElementTypeTreeNodeModel
		: ElementSymbologyElementTypeTreeNodeModel
	{
		#region Private Methods

		#endregion
		
		#region Constructors

		public ElementSymbologyNodeElementTypeTreeNodeModel(int atype, ElementSymbology aelement, ElementSymbologyTreeNodeModel aparentNodelModel, string alabel, ElementSymbologyManagerCollection amanagerCollection)
			: base(atype, aelement, aparentNodelModel, alabel, amanagerCollection)
		{
		}
		
		#endregion
		
		#region Protected Methods

		#endregion

		#region Properties

		public override int ImageIndex
		{
			get
			{
				return 0;
			}
		}
		
		#endregion
	}
}
