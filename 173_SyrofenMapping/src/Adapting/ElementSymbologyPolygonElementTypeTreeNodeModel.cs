/*
 * Tree node for a polygon element type. It inherits the element type node's Index-ordered listing
 * of groups and definitions, and only fixes its icon index at 2, whatever the element's state.
 */
using Syrofen.Framework.Adapting;

using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
	public class ElementSymbologyPolygonElementTypeTreeNodeModel
		: ElementSymbologyElementTypeTreeNodeModel
	{
		#region Private Methods

		#endregion
		
		#region Constructors

		public ElementSymbologyPolygonElementTypeTreeNodeModel(int atype, ElementSymbology aelement, ElementSymbologyTreeNodeModel aparentNodelModel, string alabel, ElementSymbologyManagerCollection amanagerCollection)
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
				return 2;
			}
		}

		#endregion
	}
}
