/*
 * Outlet structure kinds: orifice is 0, riser 1, weir 2 and rating table 3.
 */
using Syrofen.Support.Support;
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	public enum OutletStructureTypeEnum
	{
		OrificeType,
		RiserType,
		WeirType,
		RatingTableType
	}
}
