/*
 * Whether void space is constant or variable, valued 0 and 1.
 */
namespace Syrofen.Calculations.HHSolver.Domain {
    public enum VoidSpaceType {
        Constant = 0,
        Variable
    }
}
