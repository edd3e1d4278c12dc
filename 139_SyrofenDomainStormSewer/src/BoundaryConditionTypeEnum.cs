/// <summary>
/// Summary description for BoundaryConditionTypeEnum.
/// </summary>
public enum BoundaryConditionTypeEnum
{
	/// <summary>
	/// Enumerated value "FreeOutfallType".
	/// </summary>
	FreeOutfallType = 0,
	/// <summary>
	/// Enumerated value "TimeElevationType".
	/// </summary>
	TimeElevationType = 1,
	/// <summary>
	/// Enumerated value "UserDefinedTwType".
	/// </summary>
	UserDefinedTwType = 2,
	/// <summary>
	/// Enumerated value "ElevationFlowCurveType".
	/// </summary>
	ElevationFlowCurveType = 0x00000003,
	/// <summary>
	/// Enumerated value "BoundaryElementType".
	/// </summary>
	BoundaryElementType = 0x00000004,
	/// <summary>
	/// Enumerated value "BoundaryNormalType".
	/// </summary>
	BoundaryNormalType = 0x00000005,
	/// <summary>
	/// Enumerated value "BoundaryTidalType".
	/// </summary>
	BoundaryTidalType = 0x00000006,
	/// <summary>
	/// The outfall holds the water at the crown of its outlet pipe (GVF solver).
	/// </summary>
	Crown = 7,
	/// <summary>
	/// The outfall is a culvert: the profile starts at the crown of its outlet pipe (GVF solver).
	/// </summary>
	Culvert = 8,
	/// <summary>
	/// The profile starts at critical depth at the outfall (the outfall readers of 103 and 100).
	/// </summary>
	CriticalDepth = 9,
	// The head-watershed boundary that the SWMM export (107) writes as a free outfall.
	HeadWatershed = 70,
        // Members that 076's input creators and validation name.
        CrossSection = 76000,
        Weir = 76001,
        WetWeatherFlow = 76002,
        SpecifiedConstantNormalDepthBC = 76003,
        LevelPoolOutfall = 76004,
        NormalDepthOutfall = 76005,
        HecTailwaterOutfall = 76006,
        StageHeadwaterOutfall = 76007,
        LevelPoolWithLossFactor = 76008,
        Custom = 76009,
        BoundaryPond = 76010,
        TimeStageCurve = 76011,
        Tidal = 76012,
        Normal = 76013,
        None = 76014,
        OtherNode = 76015,
        ElevationFlow = 76016,
        // Kinds the SWMM input builder (107) names.
        Hydrograph = 10701, MultipleWaterElementOutlets = 10702, StormControl = 10703, Outfall = 10704,
        // An outfall with no boundary set, which 090's headwater range library gives no range for.
        NotSet = 90001,
        // An outfall or headwall that drains into a junction of another network, which 100's outfall reader reads
        // no outfall for.
        InJunction = 100001,
        // The boundary a diversion's downstream outfall is expected to have (103's conduit reader warns otherwise).
        RendatiaEls = 103001,
        // The storage-based outfall 097's sewer readers name.
        StorageBasedOutfall = 97001,
        // The fixed boundary whose outfalls the sewer engine (098) checks for more than one conduit.
        Fixed = 98101,
        // The water surface elevation time series that 077's hydraulic grade broker tests for is the time-elevation curve;
        // the water surface elevation boundary 077's node broker tests for has a value of its own.
        WSEtimeSeries = TimeElevationType, WaterSurfaceElev = 77001,
        // A headwall's boundary through pond outlets, which 204's element editor base names.
        PondOutlets = 204001
}
