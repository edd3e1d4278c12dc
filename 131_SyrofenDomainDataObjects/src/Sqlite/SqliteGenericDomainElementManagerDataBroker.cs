using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
   /// <summary>
   /// Implementation of generic IDomainElementManagerDataBroker for all domain element types that don't have custom data needs.
   /// </summary>
   internal sealed class SqliteGenericDomainElementManagerDataBroker : SqliteDomainElementManagerDataBrokerBase
   {
      #region Ctors

      /// <summary>
      /// Each instance serves the single domain element type given by the ID.
      /// </summary>
      public SqliteGenericDomainElementManagerDataBroker( ISqliteDataConnection dataConnection, int domainElementTypeID )
         : base( dataConnection, domainElementTypeID )
      { }

      #endregion //Ctors

      #region Overrides

      /// <summary>
      /// Always false, so every element of this type is saved and loaded as a regular entry rather
      /// than a prototype.
      /// </summary>
      protected override bool PrototypeValue { get { return false; } } 

      #endregion //Overrides
   }
}
