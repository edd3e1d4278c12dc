/*
 * Keeps domain data-set field types in the in-memory MetaDataCache that the base broker exposes.
 * Add and GetName pair a general field-type row with a DomainDataSetFieldType row that holds the
 * name. Lookups by name and the id listing go to DomainDataSetFieldTypeDataBrokerPriv.
 */
using Syrofen.Support.Support;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
   #region Sqlite Class

   public abstract class SqliteDomainDataSetFieldTypeDataBrokerBase : SqliteFieldTypeDataBrokerBase, Syrofen.Domain.DataObjects.IDomainDataSetFieldTypeDataBroker
   {
      #region IDomainDataSetFieldTypeDataBroker Methods

      public int Add(string name, FieldDataType type)
      {
         // BasicAdd from the base class creates the field-type entry. The row it returns then
         // becomes the parent of the named DomainDataSetFieldType row added next.
         MetaDataCache.FieldTypeRow newFieldTypeRow = FieldTypeRowFor(BasicAdd(type, 0, 0, false));
         MetaDataCache.DomainDataSetFieldType.AddDomainDataSetFieldTypeRow(newFieldTypeRow, name);

         return newFieldTypeRow.FieldTypeID;
      }

      public bool Exists(int fieldTypeID)
      {
         // The type exists when the cache holds a field-type row for the id. The named child row
         // is not checked.
         return MetaDataCacheLibrary.FieldTypeRowFor(MetaDataCache, fieldTypeID) != null;
      }

      public int GetId(string name)
      {
         return DomainDataSetFieldTypeDataBrokerPriv.GetId(MetaDataCache, name, 0);
      }

      public HmIDCollection FieldTypeIDs()
      {
         return DomainDataSetFieldTypeDataBrokerPriv.FieldTypeIDs(MetaDataCache);
      }

      #endregion

      #region IFieldTypeDataBroker Method

      public override string GetName(int id)
      {
         // The name comes from the first DomainDataSetFieldType child row of the field type. An id
         // with no row fails on the null lookup result.
         return MetaDataCacheLibrary.FieldTypeRowFor(MetaDataCache, id).GetDomainDataSetFieldTypeRows()[0].Name;
      }

      #endregion

      #region Constructors

      public SqliteDomainDataSetFieldTypeDataBrokerBase(ISqliteDataConnection dataConnection)
         : base(dataConnection)
      {
      }

      #endregion
   }
      #endregion
}
