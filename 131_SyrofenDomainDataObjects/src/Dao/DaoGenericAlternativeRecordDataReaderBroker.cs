/*
 * Reader broker for generic alternative records. It passes the connection, its parent record
 * broker, the alternative, the type IDs and the field type IDs straight to its base class and adds
 * nothing else.
 */
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Dao
{
	public class DaoGenericAlternativeRecordDataReaderBroker : DaoAlternativeRecordDataReaderBrokerBase
	{
		#region Constructors (1) 

		public DaoGenericAlternativeRecordDataReaderBroker(IDaoDataConnection dataConnection, IAlternativeRecordDataBroker alternativeRecordDataBroker, int alternativeID, int domainElementTypeID, int alternativeTypeID, HmIDCollection fieldTypeIDs) :
			base(dataConnection, alternativeRecordDataBroker, alternativeID, domainElementTypeID, alternativeTypeID, fieldTypeIDs)
		{
		}

		#endregion Constructors 

	}
}
