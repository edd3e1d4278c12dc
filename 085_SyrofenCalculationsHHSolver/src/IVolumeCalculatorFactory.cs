/*
 * Factory that creates a volume section calculator for a given uid and volume, on top of the
 * general calculator factory contract.
 */
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver
{
    public interface IVolumeCalculatorFactory: ICalculatorFactory
    {
        IVolumeSectionCalculator NewVolumeCalculator(object uid, IVolume volume);
    }
}
