using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology
{
    /// <summary>
    /// A catchment whose runoff comes from its pervious area through a loss method, with the LIDs
    /// that take part of it.
    /// </summary>
    public abstract class RunoffCatchmentBase : CatchmentBase, ICatchmentRunoff
    {
        protected RunoffCatchmentBase(DataType fType, int ownerID, int id)
            : base(fType, ownerID, id)
        {
            LIDHeaders = new List<IDataHeader>();
            LIDUnderdrainHeaders = new List<IDataHeader>();
        }

        public double PerviousArea { get; set; }

        public virtual double TotalArea
        {
            get { return PerviousArea; }
        }

        public bool LIDOccupiesFullCatchment { get; set; }
        public IList<IDataHeader> LIDHeaders { get; private set; }
        public IList<IDataHeader> LIDUnderdrainHeaders { get; private set; }
        public IInfiltrationMethod InfiltrationMethod { get; set; }
    }
}
