/*
 * Buildup functions, from NoBuildupFunctType at 0 to TimeSeriesBuildup at 4.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public enum BuildupFunctEnum
	{
		NoBuildupFunctType,
		PowerBuildupFunctType,
		ExponentialBuildupFunctType,
		SaturationBuildupFunctType,
		TimeSeriesBuildup
	}
}
