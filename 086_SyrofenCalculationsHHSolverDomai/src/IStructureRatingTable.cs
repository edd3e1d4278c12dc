using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// An outlet whose flow is read from a tabulated rating curve measured above InvertElevation.
  /// </summary>
  public interface IStructureRatingTable : IOutletStructure, ITxyTable {
    /// <summary>
    /// Gets the invert elevation.
    /// </summary>
    /// <value>The invert elevation.</value>
    double InvertElevation { get; }
    /// <summary>
    /// Gets the rating table.
    /// </summary>
    /// <value>The rating table.</value>
    IUnitizedXYSeries<Point> RatingTable { get; }
  }
}
