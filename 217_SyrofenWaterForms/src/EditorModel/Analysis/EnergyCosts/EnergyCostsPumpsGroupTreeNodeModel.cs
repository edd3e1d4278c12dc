/*
 * Pumps-group node in the energy-costs tree, matched to other nodes by node type and label.
 */
namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public class EnergyCostsPumpsGroupTreeNodeModel : EnergyCostsTreeNodeModel
	{
		public EnergyCostsPumpsGroupTreeNodeModel(string alabel)
			: base(EnergyCostsTreeNodeType.PumpsGroup,alabel)
		{
			// The icon switches with state: 3 when expanded, 2 when collapsed, and it starts at 3.
			imageIndex = 3;
			expandedImageIndex = 3;
			collapsedImageIndex = 2;
		}

		/// <summary>
		/// Never positive: 0 for a match, -1 for everything else.
		/// </summary>
		public override int CompareTo(object aobject)
		{
			if ((aobject == null) || (GetType() != aobject.GetType()))
			{
				return -1;
			}

			EnergyCostsPumpsGroupTreeNodeModel nodeModel = (EnergyCostsPumpsGroupTreeNodeModel)aobject;

			if ((nodeModel.EnergyCostsTreeNodeType == EnergyCostsTreeNodeType) && (nodeModel.Label == Label))
			{
				return 0;
			}

			return -1;
		}
	}
}
