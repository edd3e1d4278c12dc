// Written for the build: the DgnDb connection whose state the data reader sets while it fetches, and
// the parameter type of DgnDbDataParameterList; both declared nowhere in the tree (only the members
// their callers use).
using System.Data;

namespace Syrofen.DgnPlatform
{
    public sealed class DgnDbConnection
    {
        public ConnectionState State { get; set; }
    }

    public sealed class DgnDbDataParameter
    {
    }
}
