/// <summary>
/// Summary description for CSControlStructureEnum.
/// </summary>
public enum CsControlStructureEnum
{
	/// <summary>
	/// Enumerated value "CsOrificeStructureType".
	/// </summary>
	CsOrificeStructureType = 0,
	/// <summary>
	/// Enumerated value "CsWeirStructureType".
	/// </summary>
	CsWeirStructureType = 1,
	/// <summary>
	/// Enumerated value "CsOutletRatingCurveType".
	/// </summary>
	CsOutletRatingCurveType = 2,
	/// <summary>
	/// Enumerated value "CsConduitControlFunctionType".
	/// </summary>
	CsConduitControlFunctionType = 3,
        // Members that 076's input creators and validation name.
        CrestWeir = 76000,
        SideFlow = 76001,
        Trapezoidal = 76002,
        VNotch = 76003,
        TYPE_TRADITIONAL_IN_RATING_CURVE = 76004,
        TYPE_TRADITIONAL_US_RATING_CURVE = 76005,
        TYPE_EXPLICIT_OUTLET_RATING = 76006,
        TYPE_GENERIC_WEIR = 76007,
        TYPE_GENERIC_ORIFICE = 76008,
        SideflowWeir = 76009,
        VirtualSideflowWeir = 76010,
        WeirStructure = 76011,
        OrificeStructure = 76012,
        // Kinds the SWMM input builder (107) names.
        Pump = 10701, Valve = 10702, Outlet = 10703, OutletFunction = 10704, OutletFunctionMetric = 10705,
        // Structures 204's conduit control structure editor tells apart.
        FreeFallControl = 20401, SimplifiedOrificeStructureUS = 20402, SimplifiedOrificeStructureSI = 20403,
        // The SI and US equation control functions 097's sewer readers name.
        SIEquationControlFunction = 97001, USEquationControlFunction = 97002
}
