/*
 * Vspb node in the energy-costs tree: keeps its domain element id, uses icon 5 for every state,
 * and matches nodes of the same class and node type by that id.
 */
namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public class EnergyCostsVspbTreeNodeModel : EnergyCostsTreeNodeModel
	{
		int domainElementId;

		public EnergyCostsVspbTreeNodeModel(string alabel, int elementId)
			:base(EnergyCostsTreeNodeType.Vspb,alabel)
		{
			imageIndex = 5;
			expandedImageIndex = 5;
			collapsedImageIndex = 5;
			domainElementId=elementId;
		}

		/// <summary>
		/// Differing labels do not stop a match; null or another class gives -1.
		/// </summary>
		public override int CompareTo(object aobject)
		{
			if ((aobject == null) || (GetType() != aobject.GetType()))
			{
				return -1;
			}

			EnergyCostsVspbTreeNodeModel nodeModel = (EnergyCostsVspbTreeNodeModel)aobject;

			if ((nodeModel.EnergyCostsTreeNodeType == EnergyCostsTreeNodeType) && (nodeModel.DomainElementId == DomainElementId))
			{
				return 0;
			}

			return -1;
		}

		public int DomainElementId
		{
			get
			{
				return domainElementId;
			}
		}
	}
}
