/*
 * Declares callbacks that return the current demand and unit demand adjustment collections.
 */
namespace Syrofen.Water.Forms.EditorModel.SCADA
{
	using Syrofen.Domain;

	public delegate ICollectionFieldListManager GetCurrentDemandAdjustmentsCollection();
	public delegate ICollectionFieldListManager GetCurrentUnitDemandAdjustmentsCollection();
}
