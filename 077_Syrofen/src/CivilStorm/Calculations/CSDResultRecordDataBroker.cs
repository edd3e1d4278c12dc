/*
 * A sealed result broker with no behaviour of its own: its one constructor passes both arguments
 * straight to CSDResultRecordDataBrokerBase.
 */
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Support.Support;


namespace Syrofen.CivilStorm.Calculations
{
	public sealed class CSDResultRecordDataBroker : CSDResultRecordDataBrokerBase
	{
		#region Constructors
		public CSDResultRecordDataBroker(IResultDataConnection resultDataConnection, IResultRecordDataBroker fldResultRecordDataBroker) :
            base(resultDataConnection, fldResultRecordDataBroker) { }
		#endregion
	}
}
