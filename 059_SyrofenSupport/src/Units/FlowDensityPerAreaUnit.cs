/*
 * Lists flow-per-area units numbered from 1: imperial flows per square foot, acre or mile first,
 * then metric liters or cubic meters per area per day.
 */
namespace Syrofen.Support.Units
{
	/// <summary> FlowDensityPerAreaUnit
	/// </summary>
	public enum FlowDensityPerAreaUnit 
		{
		CFSPerSquareFeet = 1,
		CFSPerAcres,
		CFSPerSquareMiles,
		GPMPerSquareFeet,
		GPMPerAcres,
		GPMPerSquareMile,
		GPDPerSquareFeet,
		GPDPerAcres,
		GPDPerSquareMile,
      LitersPerSquareMeterPerDay,
      LitersPerSquareKilometerPerDay,
      LitersPerHectaresPerDay,
      CubicMetersPerSquareMeterPerDay,
      CubicMetersPerSquareKilometerPerDay,
      CubicMetersPerHectaresPerDay
      };
}
