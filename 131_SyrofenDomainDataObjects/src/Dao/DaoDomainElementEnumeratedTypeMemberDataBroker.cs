/*
 * Deletes an enumerated type member of domain elements together with the data tables it may have.
 * Every element type that supports the member's field type can own a table named from the element
 * type name and the member name, and each one that exists is dropped. Only then does the base
 * class remove the member itself.
 */
using System.Data.OleDb;

using Syrofen.Support.Support;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
  #region DaoDomainElementEnumeratedTypeMemberDataBroker
  internal sealed class DaoDomainElementEnumeratedTypeMemberDataBroker 
    : DaoEnumeratedTypeMemberDataBrokerBase
  {
    #region Constructors
    public DaoDomainElementEnumeratedTypeMemberDataBroker(IDaoDataConnection dataConnection)
      : base(dataConnection)
    {}
    #endregion

    #region Abstract Member Implementations
    public override void Delete(int id)
    {
      //there could be multiple tables referencing this enumerated type member, if one
      //domain element type has it but another does not

      int fieldTypeID = GetFieldTypeID(id);
      HmIDCollection elementTypeIDs = DataConnection.DomainElementFieldTypeDataBroker.
        SupportedDomainElementTypeIDs(fieldTypeID);

      // Only some element types may have a table for this member, so each name is checked with
      // TableExists before being dropped.
      foreach (int elementTypeID in elementTypeIDs)
      {
        string tableName = DaoAlternativeRecordDataBrokerBase.GetDomainEnumeratedTypeMemberTableName(
          DataConnection.DomainElementTypeDataBroker.GetName(elementTypeID), GetName(id));

        if (TableExists(Database, tableName))
        {
          DropTable(Database, tableName);
        }
      }
          
      // The base delete runs last because GetName(id) and GetFieldTypeID(id) are needed above to
      // find the tables.
      base.Delete(id);
    }

    #endregion
  }
  #endregion
}
