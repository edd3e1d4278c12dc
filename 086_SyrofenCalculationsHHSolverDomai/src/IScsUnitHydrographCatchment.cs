using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// SCS Hydrograph using unit hydrograph interface definition.
  /// </summary>
  public interface IScsUnitHydrographCatchment : IUnitHydrographCatchment
  {
    /// <summary>
    /// Gets the generic unit hydrograph.
    /// </summary>
    /// <value>The generic unit hydrograph.</value>
    IDataHeader GenericUnitHydrograph { get; }
  }
}
