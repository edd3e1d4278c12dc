/*
 * Exposes a time-variant header together with output hydrographs, stored as a map of maps whose
 * leaves are hydrograph lists.
 */
using System.Collections.Generic;

using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// TimeVariantOutput Interface.
  /// </summary>
  public interface ITimeVariantOutput
  {
    ITimeVariantHeader Header { get; }
    IDictionary<int, IDictionary<int, IList<OutputHydrograph>>> TimeSeriesMap { get; }
  }
}
