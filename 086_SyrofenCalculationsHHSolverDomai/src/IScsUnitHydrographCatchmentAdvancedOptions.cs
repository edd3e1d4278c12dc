using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain 
{ 
  /// <summary>
  /// SCS Hydrograph advanced method properties
  /// </summary>
    public interface IScsUnitHydrographCatchmentAdvancedOptions:IUnitHydrographCatchmentAdvancedOptions
    {
    /// <summary>
    /// Gets the SCS unit hydrograph method.
    /// </summary>
    /// <value>The SCS unit hydrograph method.</value>
      ScsUnitHydrographMethodTypeEnum ScsUnitHydrographMethod { get; }
    /// <summary>
    /// Gets the shape factor.
    /// </summary>
    /// <value>The shape factor.</value>
      double ShapeFactor { get; }
    /// <summary>
    /// Gets the dimensionless unit hydrograph.
    /// </summary>
    /// <value>The dimensionless unit hydrograph.</value>
    IDataHeader DimensionlessUnitHydrograph { get; }
  }
}
