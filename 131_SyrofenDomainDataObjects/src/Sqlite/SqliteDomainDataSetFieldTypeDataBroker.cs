/*
 * Concrete, sealed SQLite broker for domain data-set field types. It adds no behaviour and passes
 * the connection straight to its base.
 */
using Syrofen.Support.Support;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
   #region Sqlite Class

   internal sealed class SqliteDomainDataSetFieldTypeDataBroker : SqliteDomainDataSetFieldTypeDataBrokerBase
   {
      #region Constructors

      public SqliteDomainDataSetFieldTypeDataBroker(ISqliteDataConnection dataConnection)
         : base(dataConnection)
      {
      }

      #endregion
   }
      #endregion
}
