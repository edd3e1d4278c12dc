/*
 * Codes attribute value kinds as 1 through 11; zero, the default value, has no name.
 */
namespace Syrofen.Domain.DataExchange.Gems
{
	public enum hmiAttributeType : int
	{
		hmiLongBinary	= 11,
		hmiHyperlink	= 10,
		hmiEnumeration	= 9,
		hmiElementID	= 8,
		hmiUnknown		= 7,
		hmiDispatch		= 6,
		hmiBoolean		= 5,
		hmiText			= 4,
		hmiNumber		= 3,
		hmiMemo			= 2,
		hmiDateTime		= 1
	}
}
