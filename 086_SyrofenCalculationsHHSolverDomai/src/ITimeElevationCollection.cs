using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// Collection of time elevtion.
  /// </summary>
  public interface ITimeElevationCollection : IUnitizedSeries<ITimeElevation>, ITxyTable
  {
    /// <summary>
    /// Add a TimeElevation.
    /// </summary>
    /// <param name="time"></param>
    /// <param name="elevation"></param>
    void Add(double time, double elevation);
   }
}
