/*
 * Calculators expose three Calculate overloads. Only the overload that takes a uid, header and
 * element returns an output element. The other two report results by other means.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;

namespace Syrofen.Calculations.HHSolver
{
    public interface IHHCalculator
    {
        /// <summary>
        /// The extra args are passed as a params array, so their count and types are not checked
        /// when the code is compiled.
        /// </summary>
        IHHOutputElement Calculate(
            object          uid,
            IDataHeader     dataHeader, 
            IHHElement element,            
            params object[] args);
        void Calculate(params object[] args);
        void Calculate(IDataHeader header, CalcDataType InputData);
    }
}
