/*
 * Enumerated type member broker for modeling elements that adds nothing of its own and only passes
 * the connection to SqliteEnumeratedTypeMemberDataBrokerBase.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    public class SqliteModelingElementEnumeratedTypeMemberDataBroker : SqliteEnumeratedTypeMemberDataBrokerBase
    {
        #region Constructors

        public SqliteModelingElementEnumeratedTypeMemberDataBroker( ISqliteDataConnection dataConnection )
            : base( dataConnection )
        {
        }

        #endregion
    }
}
