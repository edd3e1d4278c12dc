/*
 * Pump efficiency input: a constant is 0, a best efficiency point 1 and multiple points 2.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public enum PumpEfficiencyTypeEnum
	{
		ConstantEfficiencyType,
		BestEfficiencyPointType,
		MultipleEfficiencyPointsType
	}
}
