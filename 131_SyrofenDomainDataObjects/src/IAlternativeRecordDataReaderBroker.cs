/*
 * Reader over one alternative's records for one element type: it returns per-field value maps,
 * disposes them per field, and offers Refresh.
 */
using System.Collections;

namespace Syrofen.Domain.DataObjects
{
    public interface IAlternativeRecordDataReaderBroker : IDataBroker
	{
		IDictionary GetValues( int fieldTypeID );
        void Dispose( int fieldTypeID );
		void Refresh();

        int AlternativeID { get; }
        int DomainElementTypeID { get; }
        int AlternativeTypeID { get; }
	}
}
