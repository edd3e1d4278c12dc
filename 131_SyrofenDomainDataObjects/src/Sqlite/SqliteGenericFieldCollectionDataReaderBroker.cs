/*
 * Field-collection reader broker that adds nothing to SqliteFieldCollectionDataReaderBrokerBase.
 * Its constructor passes the connection, element type, data set, query name, expected field types
 * and parameters straight to the base.
 */
using System.Collections;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
  public class SqliteGenericFieldCollectionDataReaderBroker : SqliteFieldCollectionDataReaderBrokerBase
  {
    public SqliteGenericFieldCollectionDataReaderBroker(
      ISqliteDataConnection dataConnection, int domainElementTypeID, int domainDataSetID, 
      string queryName, FieldTypeCollection expectedFieldTypes, IDictionary parametersMap)
      : base(dataConnection, domainElementTypeID, domainDataSetID, queryName, expectedFieldTypes, parametersMap) { }
  }
}
