/*
 * Codes minor loss fitting kinds 1 through 10; the default 0 has no name.
 */
namespace Syrofen.Domain.DataExchange.Gems
{
	public enum hmiMinorLossType : int
	{
		hmiOtherMinorLoss	= 10,
		hmiWye = 9,
		hmiValve = 8, 
		hmiTee = 7,
		hmiExpansion = 6,		
		hmiExit = 5,
		hmiEntrance = 4, 
		hmiCross = 3,
		hmiContraction = 2,
		hmiBend = 1,
	}
}
