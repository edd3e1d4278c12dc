/*
 * Codes library kinds as 1, 3 and 5; other ints, including the default 0, stay unnamed.
 */
namespace Syrofen.Domain.DataExchange.Gems
{
	public enum hmiLibraryType : int
	{
		hmiPumpDefinition	= 5,
		hmiMinorLoss	= 3,
		hmiConstituent	= 1
	}
}
