/*
 * Pump node in the energy-costs tree: keeps its domain element id, uses a single icon index in
 * every state, and matches nodes of the same class and node type by that id.
 */
namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public class EnergyCostsPumpTreeNodeModel : EnergyCostsTreeNodeModel
	{
		int domainElementId;

		public EnergyCostsPumpTreeNodeModel(string alabel, int elementId)
			: base(EnergyCostsTreeNodeType.Pump,alabel)
		{
			imageIndex = 4;
			expandedImageIndex = 4;
			collapsedImageIndex = 4;
			domainElementId=elementId;
		}

		/// <summary>
		/// Two pumps with equal labels but different ids never match; null or another class gives
		/// -1.
		/// </summary>
		public override int CompareTo(object aobject)
		{
			if ((aobject == null) || (GetType() != aobject.GetType()))
			{
				return -1;
			}

			EnergyCostsPumpTreeNodeModel nodeModel = (EnergyCostsPumpTreeNodeModel)aobject;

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
