/*
 * Turbines-group node in the energy-costs tree, matched by node type and label.
 */
namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public class EnergyCostsTurbinesGroupTreeNodeModel : EnergyCostsTreeNodeModel
	{
		public EnergyCostsTurbinesGroupTreeNodeModel(string alabel)
			: base(EnergyCostsTreeNodeType.TurbinesGroup,alabel)
		{
			// Starts with the collapsed image 2 and shows 3 when expanded.
			imageIndex = 2;
			expandedImageIndex = 3;
			collapsedImageIndex = 2;
		}

		/// <summary>
		/// Gives 0 for a match and -1 otherwise, null included.
		/// </summary>
		public override int CompareTo(object aobject)
		{
			if ((aobject == null) || (GetType() != aobject.GetType()))
			{
				return -1;
			}

			EnergyCostsTurbinesGroupTreeNodeModel nodeModel = (EnergyCostsTurbinesGroupTreeNodeModel)aobject;

			if ((nodeModel.EnergyCostsTreeNodeType == EnergyCostsTreeNodeType) && (nodeModel.Label == Label))
			{
				return 0;
			}

			return -1;
		}
	}
}
