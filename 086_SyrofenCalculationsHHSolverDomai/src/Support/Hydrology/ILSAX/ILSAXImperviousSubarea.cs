/*
 * Represents an impervious subarea by passing all its inputs unchanged to SubareaBase with the
 * FRMHYDILSAX data type. It adds no state or behavior of its own.
 */
using Syrofen.Calculations.HHSolver.Domain.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Hydrology.ILSAX
{
    public class ILSAXImperviousSubarea : SubareaBase
    {
        public ILSAXImperviousSubarea(int id, string label, double lagTimeHours, double areaAcres, double depressionStorageInches, ITcMethod tcMethod)
            :base(DataType.FRMHYDILSAX, id, label, lagTimeHours, areaAcres, depressionStorageInches, tcMethod)
        { }
    }
}
