/*
 * Adds no members; it passes data type, owner and id to HHElementBase and tags the type as
 * INetworkElement.
 */
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Calculations.HHSolver.Domain.Network
{
    public abstract class NetworkElementBase : HHElementBase, INetworkElement
    {
        #region Constructors

        public NetworkElementBase(DataType fType, int ownerID, int id)
            : base(fType, ownerID, id)
        {
        }

        #endregion //Constructors
    }
}
