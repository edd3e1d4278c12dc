/*
 * Peak-demands node in the energy-costs tree: sets its icon indices and matches other nodes by
 * node type and label.
 */
namespace Syrofen.Water.Forms.EditorModel.Analysis.EnergyCosts
{
	public class EnergyCostsPeakDemandsTreeNodeModel : EnergyCostsTreeNodeModel
	{
		public EnergyCostsPeakDemandsTreeNodeModel(string alabel)
			: base(EnergyCostsTreeNodeType.PeakDemands,alabel)
		{
			imageIndex = 2;
			expandedImageIndex = 3;
			collapsedImageIndex = 2;
		}

		/// <summary>
		/// Returns 0 only for the same class, node type and label; every other case, null included,
		/// gives -1.
		/// </summary>
		public override int CompareTo(object aobject)
		{
			if ((aobject == null) || (GetType() != aobject.GetType()))
			{
				return -1;
			}

			EnergyCostsPeakDemandsTreeNodeModel nodeModel = (EnergyCostsPeakDemandsTreeNodeModel)aobject;

			if ((nodeModel.EnergyCostsTreeNodeType == EnergyCostsTreeNodeType) && (nodeModel.Label == Label))
			{
				return 0;
			}

			return -1;
		}
	}
}
