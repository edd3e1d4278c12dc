/*
 * Cross-collection filter SQL generator fixed to HMISupportElement and SupportElementID. A field
 * named ElementID maps to the SupportElementID column, and every other field keeps the base
 * class's column name.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Domain.DataObjects.Sqlite
{
  public class SqliteFilterContextSupportCrossCollectionSQLGenerator : SqliteFilterContextCrossCollectionSQLGenerator
  {
    public SqliteFilterContextSupportCrossCollectionSQLGenerator(string collectionTableName, BulkOperationType bulkOperationType, ISupportElementFieldType collectionFieldType)
      : base("HMISupportElement", "SupportElementID", collectionTableName, bulkOperationType, collectionFieldType) { }

    protected override string GetColumnName(IField field)
    {
      if(field.Name == "ElementID") return "SupportElementID";
      return base.GetColumnName(field);
    }
  }
}
