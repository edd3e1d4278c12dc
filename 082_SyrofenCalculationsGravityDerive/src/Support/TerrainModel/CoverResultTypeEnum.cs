/*
 * Chooses a conduit cover result: the minimum, the distance from the start to it, or the average.
 */
namespace Syrofen.Calculations.GravityDerived.Support.TerrainModel
{
	public enum CoverResultTypeEnum
	{
		MinimumCover = 0,
		MinimumCoverDistanceFromStart = 1,
		AverageCover = 2
	}
}
