/*
 * Alternative-record data broker that resolves its table names lazily from type names held by the
 * connection's brokers. DataRecordTableName combines the alternative type name with this element
 * type's name. BaseDataRecordTableName instead uses the base parent type returned for this
 * alternative type. Both go through
 * SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName and are cached after the first
 * read. NewAlternativeRecordDataReaderBroker hands the connection and this broker to a new reader
 * broker.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Support.Support;
using System.Data.Common;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using Syrofen.SQLite;
using Syrofen.Support.User;

namespace Syrofen.Domain.DataObjects.Sqlite
{
  public class SqliteGenericAlternativeRecordDataBroker : SqliteAlternativeRecordDataBrokerBase
  {
    public override IAlternativeRecordDataReaderBroker NewAlternativeRecordDataReaderBroker(int alternativeID, int domainElementTypeID, int alternativeTypeID, HmIDCollection fieldTypeIDs)
    {
      return new SqliteGenericAlternativeRecordDataReaderBroker(this.DataConnection, this, alternativeID, domainElementTypeID, alternativeTypeID, fieldTypeIDs);
    }

    public SqliteGenericAlternativeRecordDataBroker(ISqliteDataConnection dataConnection, int alternativeTypeID, int domainElementTypeID)
      : base(dataConnection, alternativeTypeID, domainElementTypeID)
    { }

    protected override string BaseDataRecordTableName
    {
      get
      {
        // A null field means the name is not yet resolved. The lookup runs once per instance, and
        // later reads return the cached name.
        if (baseDataRecordTableName == null) baseDataRecordTableName = GetBaseDataRecordTableName();
        return baseDataRecordTableName;
      }
    }

    protected override string DataRecordTableName
    {
      get
      {
        if (dataRecordTableName == null) dataRecordTableName = GetDataRecordTableName();
        return dataRecordTableName;
      }
    }

    string dataRecordTableName;
    string baseDataRecordTableName;
    string GetDataRecordTableName()
    {
      string alternativeTypeName = this.DataConnection.AlternativeTypeDataBroker.GetName(this.AlternativeTypeID);
      string domainElementTypeName = this.DataConnection.DomainElementTypeDataBroker.GetName(this.DomainElementTypeID);
      return SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(alternativeTypeName, domainElementTypeName);
    }

    string GetBaseDataRecordTableName()
    {
      string alternativeTypeName = this.DataConnection.AlternativeTypeDataBroker.GetName(this.AlternativeTypeID);
      // The base parent ID replaces DomainElementTypeID here, so the table name comes from the
      // parent type returned for this alternative type rather than from this element type.
      int baseParentTypeID = this.DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(this.DomainElementTypeID, this.AlternativeTypeID);
      string domainElementTypeName = this.DataConnection.DomainElementTypeDataBroker.GetName(baseParentTypeID);
      return SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(alternativeTypeName, domainElementTypeName);
    }

  }
}
