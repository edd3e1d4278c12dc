using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.SQLite;

namespace Syrofen.Domain.DataObjects.Sqlite
{
   /// <summary>
   /// Implementation of generic ISupportElementManagerDataBroker for all support element types that don't have custom data needs.
   /// </summary>
   internal sealed class SqliteGenericSupportElementManagerDataBroker : SqliteSupportElementManagerDataBrokerBase
   {
      #region Ctors

      /// <summary>
      /// Each instance serves the single support element type given by the ID.
      /// </summary>
      public SqliteGenericSupportElementManagerDataBroker( ISqliteDataConnection dataConnection, int supportElementTypeID )
         : base( dataConnection, supportElementTypeID )
      { }

      #endregion //Ctors

      #region Overrides

      /// <summary>
      /// Always false, so every support element of this type is saved and loaded as a regular
      /// entry, never a prototype.
      /// </summary>
      protected override bool PrototypeValue { get { return false; } }

      #endregion //Overrides
   }
}
