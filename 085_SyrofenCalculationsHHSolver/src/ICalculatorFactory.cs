/*
 * Chooses and supplies a calculator based on a data header.
 */
using Syrofen.Calculations.HHSolver.Domain;


namespace Syrofen.Calculations.HHSolver
{
    public interface ICalculatorFactory
    {
        IHHCalculator NewCalculator(IDataHeader header);
    }
}
