using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain {
	/// <summary>
	/// A base interface for a weir.
  /// </summary>
	public interface IStructureWeir : IOutletStructure, ITaggable
	{
    /// <summary>
    /// Weir shape. It selects which derived contract applies.
    /// </summary>
    WeirType WeirType { get; }
    /// <summary>
    /// When true, the coefficient comes from WeirDepthCoeffiientTable instead of a single value.
    /// </summary>
    bool VaryCoefficientWithDepth { get; }
    /// <summary>
    /// Depth-to-coefficient table, read when VaryCoefficientWithDepth is set.
    /// </summary>
    IDataHeader WeirDepthCoeffiientTable { get; }
    /// <summary>
    /// Whether WeirSubmergenceTable is supplied by the user.
    /// </summary>
    bool UserDefinedTable  { get; }
    /// <summary>
    /// Submergence correction table.
    /// </summary>
    IDataHeader WeirSubmergenceTable  { get; }
		/// <summary>
		/// WElev - Elevation of bottom of opening or invert (ft or meters)
		/// </summary>
		double InvertElevation{get;}
		/// <summary>
		/// WCoef - For Irregular Weirs is the coefficent for normal weir flow (CW) which  is ignored if submergence data is zero.
		/// WCoef - Not Needed for V-Notch, Rectuangular weirs with less than  5 submergence entries,Ogee, Broad Crested.
		/// </summary>
		double WeirCoefficient{get;}
	}
}
