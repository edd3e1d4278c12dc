/*
 * Internal field type broker for modeling elements that only forwards its connection to
 * SqliteModelingElementFieldTypeDataBrokerBase.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    internal class SqliteModelingElementFieldTypeDataBroker : SqliteModelingElementFieldTypeDataBrokerBase
    {
        #region Constructors

        public SqliteModelingElementFieldTypeDataBroker( ISqliteDataConnection dataConnection )
            : base( dataConnection )
        {
        }

        #endregion
    }
}
