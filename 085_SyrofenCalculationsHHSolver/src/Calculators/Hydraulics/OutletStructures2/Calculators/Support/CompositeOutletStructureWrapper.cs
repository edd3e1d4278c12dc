/*
 * Declares an internal class, excluded from code coverage, that has no members.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Library;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.OutletStructures2.Calculators.Support
{
    [ExcludeFromCodeCoverage]
    class CompositeOutletStructureWrapper
    {
    }
}
