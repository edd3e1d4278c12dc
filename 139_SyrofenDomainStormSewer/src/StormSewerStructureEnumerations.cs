namespace Syrofen.Domain.StormSewer
{
	// Enumerated values of the storm-sewer fields that the dynamic products' elements (137) read
	// and set: a conduit's RoughnessType, a manhole's or catch basin's GravityStructureType and a
	// wet well's TankSection. The values are the positions of the fields' enumerated members.

	public enum RoughnessTypeEnum
	{
		Single_RoughnessType,
		RoughnessDepth_RoughnessType,
		RoughnessFlow_RoughnessType,
		HorizontalSegment_RoughnessType,
		BankChannel_RoughnessType,
		// Kinds of their own that the SWMM input builder (107) names.
		Manning = 5, DarcyWeisbach = 6, HazenWilliams = 7,
        // Members that 076's input creators and validation name.
        GenericConduitHasConstantRoughness = 76000,
        GenericConduitHasDepthManningCurve = 76001,
        ConduitHasFlowManningCurve = 76002,
        GenericConduitHasHorizontalSegmentManning = 76003,
        GenericConduitHasOverbankChannelManning = 76004,
        NonCatalogCrossSectionHasConstantRoughness = 76005,
        NonCatalogCrossSectionHasDepthManningCurve = 76006,
        NonCatalogCrossSectionHasFlowManningCurve = 76007,
        NonCatalogCrossSectionHasHorizontalSegmentManning = 76008,
        NonCatalogCrossSectionHasOverbankChannelManning = 76009,
        ManningsN = 76010,
        SINGLE_MANNING_TYPE = 76011,
        NDEPTH_TYPE = 76012,
        NFLOW_TYPE = 76013,
        HORIZSEGMENT_TYPE = 76014,
        OVERBANK_CHANNEL_TYPE = 76015,
        // The kind under which 202's irregular channel editor also checks the roughness warnings.
        All = 202001,
        // The roughness kinds 204's element editor base names.
        AKP81 = 20600, KuttersN = 20601
}

	public enum GravityStructureType
	{
		Circular,
		Box,
		NoStructureType,
		UserDefinedType
	}

	public enum TankSectionType
	{
		CircularTankSectionType,
		NonCircularTankSectionType,
		VariableAreaTankSectionType,
		DepthAreaTankSectionType,
		VolumeFunctionTankSectionType,
		// The constant-area equation kind that the dynamic-wave wet-well storage (076) reads.
		Constant = 121,
		// The volume function in SI units that the wet-well export (107) writes.
		VolumeFunctionSI = 182,
        // Members that 076's input creators and validation name.
        Custom = 76000,
        Parabolic = 76001,
        Sloped = 76002,
        Square = 76003,
        Triangular = 76004,
        Tabular = 76005,
        RectBoxSection = 76006,
        CylindricalSection = 76007,
        InvertedTruncatedConeSection = 76008,
        CustomSection = 76009,
        DefinedShapeSection = 76010,
        TruncatedConeSection = 76011,
        StorageNodeTableType = 76012,
        StorageNodeVariableType = 76013,
        UserInputVolumeFunctionTankSectionType = 76014,
        Coefficients = 76015,
        VariableVolume = 76016
    }
}
