/*
 * Governing flow regime of a riser; Transition is the default value, zero.
 */
namespace Syrofen.Calculations.HHSolver
{
    public enum RiserFlowControlType
    {
        Transition,
        Weir,
        Orifice,
    }
}
