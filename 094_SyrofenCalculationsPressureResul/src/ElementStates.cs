/*
 * Explicitly numbered element states covering every integer from 0 to 13. Any value in that range
 * casts to a named member, even though the declaration order does not follow the numbers.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public enum ElementStates
	{
		Emptying							 = 9,
		Filling                              = 8,
		OpenButCannotDeliverPressure		 = 7,
		OpenButCannotDeliverFlow			 = 6,
		OpenButExceedsMaximumFlow			 = 5,
		Active								 = 4,
		Closed								 = 2,
		TemporarilyClosed					 = 1,
		ClosedBecauseCannotDeliverHead       = 0,
		Open								 = 3,
		ClosedBecauseOfPartialDepth			 = 10,
		PartiallyOpen						 = 11,
		OpenActiveControl					 = 12,
		OpenPartialDepth					 = 13
	}
}
