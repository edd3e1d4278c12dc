/*
 * Declares value dictionaries fetched per field name, with Dispose releasing one field's values by
 * name and Refresh taking no arguments.
 */
using System.Collections;

namespace Syrofen.Domain.DataObjects
{
    public interface IFieldCollectionDataReaderBroker : IDataBroker
    {
        IDictionary GetValues(string fieldName);

        void Dispose(string fieldName);
        void Refresh();
    }
}
