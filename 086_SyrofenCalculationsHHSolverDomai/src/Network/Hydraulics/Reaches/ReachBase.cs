/*
 * Common base for reach elements. It forwards data type, owner and id to the network element base
 * and records the reach kind, which is set only in the constructor and cannot change afterwards.
 */
using System.Diagnostics.CodeAnalysis;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain.Network.Hydraulics.Reaches
{
    public abstract class ReachBase : NetworkElementBase, INetworkReach
    {
        #region Constructors 

        public ReachBase(DataType fType, int ownerID, int id, ReachTypeEnum reachType)
            : base(fType, ownerID, id)
        {
            ReachType = reachType;
        }

        #endregion //Constructors

        #region Properties

        public ReachTypeEnum ReachType { get; private set; }

        #endregion //Properties
    }
}
