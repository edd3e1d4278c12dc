/*
 * Declares an internal class with no members.
 */
namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Weirs
{
    class XYWeirCalculator
    {
    }
}
