/*
 * Abstract base for catchment elements: passes data type, owner ID and ID to HHElementBase and
 * adds the ICatchment settings for local rainfall and outflow.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology
{
    public abstract class CatchmentBase : HHElementBase, ICatchment
    {
        public CatchmentBase(DataType fType, int ownerID, int id)
            : base(fType, ownerID, id)
        {
        }

        #region ICatchment Members

        public bool IsLocalRainfall { get; set; }
        public IStormEvent LocalStormEvent { get; set; }
        public int OutflowElementID { get; set; }
        #endregion
    }
}
