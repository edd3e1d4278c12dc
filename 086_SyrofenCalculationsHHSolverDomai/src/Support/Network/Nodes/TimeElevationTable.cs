/*
 * Wraps a time-elevation collection as an element of data type FRMTBLTIME, forwarding table export
 * and the row and column counts to it. The collection is created in the constructor and cannot be
 * replaced, so every forwarded call reaches the same series.
 */
using Syrofen.Calculations.HHSolver.Domain.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Network.Nodes
{
    public class TimeElevationTable : HHElementBase, ITimeElevationTable
    {
        public TimeElevationTable(int ownerID, int id)
            : base(DataType.FRMTBLTIME, ownerID, id)
        {
            TimeElevation = new TimeElevationCollection();
        }

        public void ToArray(double[,,] Txy, int TblCount, double[] AddConst, double[] MinVal, double[] MaxVal)
        {
            TimeElevation.ToArray(Txy, TblCount, AddConst, MinVal, MaxVal);
        }

        public double Shift { get; set; }

        public ITimeElevationCollection TimeElevation { get; private set; }

        public int nRows { get { return TimeElevation.nRows; } }

        public int nCols { get { return TimeElevation.nCols; } }
    }
}
