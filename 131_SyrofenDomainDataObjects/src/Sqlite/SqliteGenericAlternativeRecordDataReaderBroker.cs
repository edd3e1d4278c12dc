using Syrofen.Support.Support;


namespace Syrofen.Domain.DataObjects.Sqlite
{
	#region Class SqliteGenericAlternativeRecordDataReaderBroker
	/// <summary>
	/// Generic Sqlite-based alternative record data reader broker.
	/// </summary>
    public class SqliteGenericAlternativeRecordDataReaderBroker : SqliteAlternativeRecordDataReaderBrokerBase
	{
		#region Constructors

		/// <summary>
		/// Constructs a new instance of the SqliteGenericAlternativeRecordDataReaderBroker class.
		/// </summary>
		public SqliteGenericAlternativeRecordDataReaderBroker(
			ISqliteDataConnection dataConnection,
			IAlternativeRecordDataBroker alternativeRecordDataBroker,
			int alternativeID,
			int domainElementTypeID,
			int alternativeTypeID, HmIDCollection fieldTypeIDs)
            : base(dataConnection, alternativeRecordDataBroker, alternativeID, domainElementTypeID, alternativeTypeID, fieldTypeIDs)
        {
        }
		#endregion //Constructors
	}
	#endregion //Class SqliteGenericAlternativeRecordDataReaderBroker
}
