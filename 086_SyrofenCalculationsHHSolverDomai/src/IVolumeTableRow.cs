/*
 * One row of an elevation table, holding its value and its void space.
 */
namespace Syrofen.Calculations.HHSolver.Domain {
    public interface IVolumeTableRow {
        double Elevation { get; }
        double Value { get; }
        double VoidSpace { get; }
    }
}
