/*
 * Allowed flow directions: forward only is 0, reverse only 1, and both 2.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public enum LandaVioionEnum
	{
		ForwardFlowOnlyType,
		ReverseFlowOnlyType,
		ForwardAndReverseFlowType
	}
}
