/*
 * One submergence point pairing an HwTwRatio with its QMultiplier.
 */
namespace Syrofen.Calculations.HHSolver.Domain {
    public interface IWeirSubmergence {
        double HwTwRatio { get; }
        double QMultiplier { get; }
    }
}
