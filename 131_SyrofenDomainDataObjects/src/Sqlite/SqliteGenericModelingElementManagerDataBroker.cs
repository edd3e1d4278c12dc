/*
 * Sealed modeling-element manager broker that fixes the base class's settings to constants: all
 * modeling element types, ElementID as the collection attribute foreign key field, and
 * HMIModelingElement as the main table.
 */
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Domain.DataObjects.Sqlite
{
  sealed class SqliteGenericModelingElementManagerDataBroker : SqliteModelingElementManagerDataBrokerBase
  {
    public SqliteGenericModelingElementManagerDataBroker(ISqliteDataConnection dataConnection)
      : base(dataConnection) { }

    protected override ModelingElementType ModelingElementTypeImpl
    {
      get { return Syrofen.Domain.ModelingElementType.All; }
    }

    protected override string CollectionAttributeForeignKeyFieldName
    {
      get { return "ElementID"; }
    }

    protected override string MainModelingElementTypeTableName
    {
      get { return "HMIModelingElement"; }
    }
  }
}
