using System.Data.Odbc;
using System.Xml.Serialization;
using Syrofen.Support.OOP;
using Syrofen.Support.OOP.Data;
using Syrofen.Support.OOP.Xml;
using Syrofen.Support.OOP.Serialization;
using Syrofen.Support.Support;

using Syrofen.Support.Math;

using Syrofen.Support.Environment;

using Syrofen.Support.String;

using Syrofen.Support.Library;

using Syrofen.Support.Structures;

using Syrofen.Support.Algorithms;


using Syrofen.Domain.DataObjects.Structs;
namespace Syrofen.Domain.DataObjects.Sqlite
{
    /// <summary>
    /// Adds no members of its own; all behaviour comes from
    /// SqliteEnumeratedTypeMemberDataBrokerBase, bound to the given connection.
    /// </summary>
    internal sealed class SqliteSystemRecordEnumeratedTypeMemberDataBroker : SqliteEnumeratedTypeMemberDataBrokerBase
    {
        #region public
        public SqliteSystemRecordEnumeratedTypeMemberDataBroker(ISqliteDataConnection dataConnection)
            : base(dataConnection)
        {
        }
        #endregion
    }
}
