/*
 * Vspbs-group node in the energy-costs tree, matched by node type and label.
 */
namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public class EnergyCostsVspbsGroupTreeNodeModel : EnergyCostsTreeNodeModel
	{
		public EnergyCostsVspbsGroupTreeNodeModel(string alabel)
			: base(EnergyCostsTreeNodeType.VspbsGroup,alabel)
		{
			// The initial image is 3, the expanded one, while collapsing switches to 2.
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

			EnergyCostsVspbsGroupTreeNodeModel nodeModel = (EnergyCostsVspbsGroupTreeNodeModel)aobject;

			if ((nodeModel.EnergyCostsTreeNodeType == EnergyCostsTreeNodeType) && (nodeModel.Label == Label))
			{
				return 0;
			}

			return -1;
		}
	}
}
