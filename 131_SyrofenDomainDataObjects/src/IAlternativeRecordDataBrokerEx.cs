/*
 * Adds an enumerable reader over an alternative's records for the given field types, filtered and
 * sorted; the result is disposable.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    public interface IAlternativeRecordDataBrokerEx
    {
        IDisposableEnumerable<IEnumeratorDataAccessor> NewAlternativeRecordDataReaderEnumerable( int alternativeID, int alternativeTypeID, IFieldType[] fieldTypes, FilterContextCollection filterContexts, SortContextCollection sortContexts );
    }
}
