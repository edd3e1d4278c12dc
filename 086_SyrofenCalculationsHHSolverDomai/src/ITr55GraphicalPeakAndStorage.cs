/*
 * Describes a labeled worksheet with matching inflow and outflow watershed inputs, a TR-55 storm
 * type with its rainfall depths, an outflow criteria choice and user-defined outflows.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
  public interface ITr55GraphicalPeakAndStorage : IWorksheet, IEditLabeled {
    double InflowCN { get; }
    double InflowArea { get; }
    double InflowTc { get; }
    double InflowSwampFactor { get; }
    double OutflowCN { get; }
    double OutflowArea { get; }
    double OutflowTc { get; }
    double OutflowSwampFactor { get; }
    SCSRainfallType Tr55StormType { get; }
    ITr55StormCollection Tr55RainfallDepths { get; }
    Tr55OutflowCriteriaType Tr55OutflowCriteriaType { get; }
    ITr55UserDefinedOutflowCollection UserDefinedOutflows { get; }
  }
}
