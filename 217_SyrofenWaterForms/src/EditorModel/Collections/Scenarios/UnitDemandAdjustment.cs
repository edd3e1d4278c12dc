using Syrofen.Calculations.Support;

namespace Syrofen.Water.Forms.EditorModel.Collections.Scenarios
{
	/// <summary>
	/// The unit demand adjustment operations that the unit demand adjustment value definition tells
	/// apart: the values of the calculation's adjustment
	/// operations (106's AdjustmentOperation) that the operation column stores; absolute replaces
	/// the unit demand.
	/// </summary>
	public static class UnitDemandAdjustment
	{
		public const int ADJUSTMENT_ADD = (int)AdjustmentOperation.Add;
		public const int ADJUSTMENT_MULTIPLIER = (int)AdjustmentOperation.Multiply;
		public const int ADJUSTMENT_ABSOLUTE = (int)AdjustmentOperation.Set;
	}
}
