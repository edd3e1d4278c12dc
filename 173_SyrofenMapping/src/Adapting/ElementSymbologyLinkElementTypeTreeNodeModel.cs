/*
 * Tree node for a link element type. It inherits the element type node's parent matching and
 * Index-ordered child listing, and only sets its icon index to 1, whatever the element's state.
 */
using Syrofen.Framework.Adapting;

using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
	public class ElementSymbologyLinkElementTypeTreeNodeModel
		: ElementSymbologyElementTypeTreeNodeModel
	{
		#region Private Methods

		#endregion
		
		#region Constructors

		public ElementSymbologyLinkElementTypeTreeNodeModel(int atype, ElementSymbology aelement, ElementSymbologyTreeNodeModel aparentNodelModel, string alabel, ElementSymbologyManagerCollection amanagerCollection)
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
				return 1;
			}
		}

		#endregion
	}
}
