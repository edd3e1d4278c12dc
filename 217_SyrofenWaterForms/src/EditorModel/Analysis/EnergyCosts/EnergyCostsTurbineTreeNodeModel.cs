/*
 * Turbine node in the energy-costs tree: stores the domain element id, uses icon 7 in every state,
 * and matches nodes by node type and that id.
 */
namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public class EnergyCostsTurbineTreeNodeModel : EnergyCostsTreeNodeModel
	{
		int domainElementId;

		public EnergyCostsTurbineTreeNodeModel(string alabel, int elementId)
			: base(EnergyCostsTreeNodeType.Turbine ,alabel)
		{
			imageIndex = 7;
			expandedImageIndex = 7;
			collapsedImageIndex = 7;
			domainElementId = elementId;
		}

		/// <summary>
		/// The label plays no part: two turbines match only if their ids are equal; otherwise the
		/// result is -1.
		/// </summary>
		public override int CompareTo(object aobject)
		{
			if ((aobject == null) || (GetType() != aobject.GetType()))
			{
				return -1;
			}

			EnergyCostsTurbineTreeNodeModel nodeModel = (EnergyCostsTurbineTreeNodeModel)aobject;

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
