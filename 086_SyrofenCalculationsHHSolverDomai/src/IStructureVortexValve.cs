using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// A vortex valve whose flow is read from a head-flow table measured above InvertElevation.
  /// </summary>
  public interface IStructureVortexValve : IOutletStructure, ITaggable, ITxyTable {
    /// <summary>
    /// Gets the invert elevation.
    /// </summary>
    /// <value>The invert elevation.</value>
    double InvertElevation { get; }
    /// <summary>
    /// Gets the head flow table.
    /// </summary>
    /// <value>The head flow table.</value>
    IUnitizedXYSeries<Point> HeadFlowTable { get; }
  }
}
