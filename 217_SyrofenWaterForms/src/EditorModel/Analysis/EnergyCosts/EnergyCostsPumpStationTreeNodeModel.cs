/*
 * Pump-station node in the energy-costs tree: holds the id of its domain element, uses one icon
 * index in every state, and matches other nodes by node type and that id rather than by label.
 */
namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public class EnergyCostsPumpStationTreeNodeModel : EnergyCostsTreeNodeModel
	{
		/// <summary>
		/// Id of the domain element, set only in the constructor.
		/// </summary>
		int domainElementId;

		public EnergyCostsPumpStationTreeNodeModel(string alabel, int elementId)
			: base(EnergyCostsTreeNodeType.PumpStation,alabel)
		{
			imageIndex = 6;
			expandedImageIndex = 6;
			collapsedImageIndex = 6;
			domainElementId=elementId;
		}

		public override int CompareTo(object aobject)
		{
			if ((aobject == null) || (GetType() != aobject.GetType()))
			{
				return -1;
			}

			EnergyCostsPumpStationTreeNodeModel nodeModel = (EnergyCostsPumpStationTreeNodeModel)aobject;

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
