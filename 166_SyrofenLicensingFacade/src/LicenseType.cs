/*
 * Kinds of licence, with Temporary numbered apart from the others at 99.
 */
namespace Syrofen.LicensingFacade
{
	public enum LicenseType
	{
		Error		= -1,
		Unknown		= 0,
		Commercial	= 1,
		Academic	= 2,
		HomeUse		= 3,
		NonCommercial = 4,
		Trial       = 5,
		FutureType2			= 6,
		Temporary   = 99,
	}
}
