using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// Interface defininng a table that stores TimeElevation values.
  /// </summary>
  public interface ITimeElevationTable : IHHElement, IEditLabeled, IDisposable, ITxyTable
  {
    /// <summary>
    /// Gets the TimeElevation table.
    /// </summary>
    /// <value>The time elevation.</value>
    ITimeElevationCollection TimeElevation { get; }
    /// <summary>
    /// Gets the shift in time applied to all values.
    /// </summary>
    /// <value>The shift.</value>
		double Shift { get; }
  }
}
