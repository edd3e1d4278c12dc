/*
 * Polyline distribution choices: EqualDistribution is 1, so ProportionalDistribution is 2.
 */
namespace Syrofen.LoadBuilder.Calculations
{
	public enum PolylineDistributionMethod
	{
		EqualDistribution = 1,
		ProportionalDistribution
	}

}
