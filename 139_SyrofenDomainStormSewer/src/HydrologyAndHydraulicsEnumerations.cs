namespace Syrofen.Domain.StormSewer
{
	// Enumerated values of the storm-sewer data set that the hydrology and hydraulics solver's model
	// (086), its solver (085) and its loaders (087-090) read and set. Where those parts name one kind
	// under two names (one sets it, another dispatches on it), the second name is the same value.

	public enum OutletStructureType
	{
		Orifice,
		Riser,
		Weir,
		RatingTable,
		Culvert,
		VortexValve,
		Pump,
		Circular,
		Rectangular,
		// A structure whose flows are given over time (204's outlet structure grid).
		CustomFlowTimeTable = 20401
	}

	public enum OrificeType
	{
		Circular,
		Area,
		PipeInMaterial,
		PipeInWall,
		// The orifice that 176's MDX export maps to a gate (its area over its height).
		Rectangular = 17600
	}

	public enum RiserType
	{
		StandPipe,
		InletBox,
		Circular,
		Rectangular
	}

	public enum WeirType
	{
		Rectangular,
		VNotch,
		Irregular,
		TrapezoidWidth,
		SuppressedRectangular,
		SharpCrested,
		Trapezoidal
	}

	public enum CulvertType
	{
		Circular,
		Box,
		Arch,
		Ellipse,
		PipeArch
	}

	/// <summary>
	/// The way flow may pass an outlet structure: one way downstream, one way upstream, or both.
	/// </summary>
	public enum OutletDirectionType
	{
		Forward,
		ReverseFlow,
		Bidirectional,
		StormSewerToTW,
		EXITLOSSOutlet,
		FP1,
	}

	public enum TailwaterTypeEnum
	{
		NoTailwater,
		KnownWS,
		WSvAreaKnown,
		Channel,
		Tabular,
		ConstantTailwater,
		InterconnectedPonds,
		ChannelButtInvert,
		Unknown,
		DepthTailwater,
		LevelTailwater,
		UserDefined,
		// A tailwater taken from the downstream boundary condition (204's outlet structures).
		UseDownstreamBoundaryCondition = 20401,
	}

	public enum PondOutletDataTypeEnum
	{
		Composite,
		Tailwater,
		Type5,
		// Members the storm manhole and conduit readers (100) name.
		Hydraulic = 100201
	}

	public enum VolumeType
	{
		None = -1,
		ElevationArea,
		ElevationVolume,
		Planimeter = 3,
		Trapezoid,
		Pipe = 2,
		StorageChamber = 6,
		Area_Volume_Stage,
		Area_Height,
		Volume_Stage,
		Length_Width_Height,
		Elevation_Volume,
		Functional,
		StageStorageTable,
		Prismoidal,
		Conic,
		Grid,
		// The pond volume kinds of the gravity-derived engine's pond links (082).
		SurfaceAreaGeometry, MassEquations,
		// A pond given by its storage alone, with no surface area (202's pond maker offers only its volume graph).
		PondStorageOnly,
		// A full drawdown volume table, which shows only elevations and cumulative volumes (204's volume results table).
		FullDrawdown = 20470,
	}

	/// <summary>
	/// Infiltration out of a pond or along a reach.
	/// </summary>
	public enum InfiltrationMethodEnum
	{
		None,
		Constant,
		Average,
		HeadDepth,
	}

	public enum ConduitShapeTypeEnum
	{
		Circular,
		Rectangular,
		Trapezoid,
		Parabolic,
		IrregularSection,
		Bisymmetrical,
		Circularize,
	}

	public enum CatalogConduitRoughnessTypeEnum
	{
		Constant,
		Irregular,
		Depth,
		KozenyKarmanWithBanks,
		SchoklitschWithBanks,
		// The roughness curves of flow and the bank and channel equation of the dynamic products'
		// catalog conduits (137).
		Flow,
		BankChannel,
        // Members that 076's input creators and validation name.
        ConstantRoughness = 76000,
        NDepthCurve = 76001,
        FlowCurve = 76002,
        HorizontalSegmentManning = 76003,
        OverbankChannelManning = 76004,
        ManningsN = 76005,
        RoughnessDepth = 76006,
        RoughnessFlow = 76007,
        // The Darcy-Weisbach roughness of a catalog irregular channel, for which 202's library table shows the
        // Darcy-Weisbach column.
        DarcyWeisbach = 20201,
        // The catalog roughness kinds 204's element editor base maps to a conduit's.
        HazenWilliams = 20600, KuttersN = 20601
}

	public enum RatingTableTypeEnum
	{
		VaryElevation,
		VaryFlow,
	}

	public enum ReachTypeEnum
	{
		ModifiedPuls,
		Muskingum,
		Translation,
		FullyDynamic,
		PipesNetwork,
	}

	public enum RoutingSubreachesEnum
	{
		UserDefined
	}

	public enum RoutingSubreachesTypeEnum
	{
		UserDefined
	}

	public enum OverflowChannelTypeEnum
	{
		UserDefinedConstantFlowRate,
		Notch,
		Pipe,
		ApproximateExtrapolation
	}

	/// <summary>
	/// The loss method of a catchment's infiltration.
	/// </summary>
	public enum LossMethodTypeEnum
	{
		// The four loss methods a dynamic product's catchment stores keep the values its schema gives them
		// (137's LossMethodTypeEnum: fLossType 0, GreenAndAmptType 1, ScsCnType 2, GenericHortonType 3), which its
		// editors write and its store holds; None takes the value FLoss had.
		None = 12,
		ScsCurveNumber = 2,
		GreenAndAmpt = 1,
		Horton = 3,
		InitialAndRate,
		InitialAndFraction,
		UserDefined,
		INFILTRATION_HEC1_CN_LM,
		INFILTRATION_CONTIN5_CN_LM,
		INFILTRATION_CONTIN20_CN_LM,
		ContinuousInfiltration,
		FactorReduction,
		FLoss = 0,
		GenericHorton = 13,
		HorstonRecovery,
		GreenAmptEPATenYearNoise,
		HortonEPATenYearNoise,
		Generic,
		Constant,
		InitialAndConstant,
		InitialAndUniform,
		PhiIndex,
		TimeArea,
		InitialConstant,
		InitialPercent,
		RunoffCoefficient,
		GreenAmptCONTINUOUS,
		HortonCONTINUOUS,
		ConstantRateCONTINUOUS,
	}

	public enum RunoffMethodTypeEnum
	{
		Unit_Hydrograph,
		Rational,
		ModifiedRational,
		UserDefinedHydrograph,
		NoRunoffMethod,
		SWMM_EPA,
		ILSAX,
		Time_Area_Method,
		RatioOfNode,
		FAAMethod,
		UnitHydrographUSER,
		Horton,
		GreenAmpt,
		Overland,
		ExternalHydrograph,
		DynamicWaveModifiedRational,
		ModifiedRational_UK,
		CarryOver,
		Rational_STSW,
		ModifiedRational_HEC,
		UserDefined,
		ScsCurveNumber,
		USGS_Regression,
		// The SCS TR return-frequency methods, each with its own storm event.
		SCSTrReturnFrequency2Yr_2H,
		SCSTrReturnFrequency10Yr_10H,
		SCSTrReturnFrequency100Yr_100H,
		// The Chicago storm applied through the modified rational method (103's catchment outflow results).
		ChicagoModifiedRational,
		// The product's (UK) modified rational method that 176's MDX export reads of a catchment: 1005, the value
		// that 176's imports write and 204's GVF compute action looks for.
		Ixsalio = 1005,
        // The runoff methods 204's element editor base names.
        ModifiedRationalCriticalStorm = 20600, FEMA = 20601, DesignInput = 20602,
        // The deprecated modified rational method and an unknown method that 204's element editor base names.
        ModifiedRational_DEPRECATED = 20603, Unknown = 20604,
        // The SCS unit hydrograph (time of concentration and lag) and two hydrograph methods 077's result brokers give a
        // time-step factor for.
        ScsUnitHydrographTc = 77001, ScsUnitHydrographLag = 77002, Hmia = 77003, Rldb = 77004,
        // Members the storm manhole and conduit readers (100) name.
        RationalMaximumFlow = 100201
    }

	public enum UnitHydrographMethodTypeEnum
	{
		Generic,
		Scs,
		RTK,
		ClarkUnitHydrograph,
		Sbuh,
		Defra_RFCC_UD,
		Standard,
		None
	}

	public enum ScsUnitHydrographMethodTypeEnum
	{
		Rulebook,
		ShapeFactor,
		UserDefined,
		TabularCurve,
		// The simplified peak method that the drainage import (163) gives an SCS catchment; none above is it.
		SimplifiedPeak
	}

	/// <summary>
	/// Whether a catchment's time of concentration is computed from its Tc methods or given.
	/// </summary>
	public enum TCInputTypeEnum
	{
		UserDefined,
		Advanced,
		KirpichFPSandSI, // 202's composite Tc action sets it for the Rational method
	}

	public enum CNInputTypeEnum
	{
		Basic,
		Advanced
	}

	public enum AreaDefinitionTypeEnum
	{
		Basic,
		Advanced,
		Polygon,
		// The effective-area definition that 204's element editor base names.
		Effective = 204001
	}

	public enum ILSAXPerviousCoverDefinitionTypeEnum
	{
		Default,
		Normal,
		UserDefined,
		CN // a curve-number cover of older models (137 turns it into Normal)
	}

	public enum StormEventGroupTypeEnum
	{
		Calculated,
		Rainfall,
		Intensity,
		TableEquation,
		ShowTableEquation,
		ExtendedTableEquation,
		WallingfordMethod,
		IdfCurveEquationType,
		IdfPolynomialLogType,
		IDFHydrologicTableEquation,
		FloodEstimationHandbookUKType,
		Distribution,
		User,
		Standard,
		NonStandard,
		IdfEventBasedDuration,
		TableType,
		IdfTimeSeriesType,
		IdfFloodEstimationHandbookType,
		NetworkRainfallType,
		ForecastedRainfallDepthType,
		CutOffRainfall,
		IdfTable,
		Arbitrary,
		TextTable,
		IntensityDuration,
		CheyenneIntensity,
		FAAIntensityChart,
		Unknown,
		CumulativeTimeDepthTable,
		BlockAlternatingIDFCurve,
		UserDefinedRainfallTable,
		MajorMinor,
		// Kinds of their own that the SWMM input builder (107) names.
		ManualControl = 33, TimeSeries = 34, PostInitial = 35, AdjustNone = 36, AdjustSome = 37, AdjustAll = 38,
		// A storm event group read from a rain file, and a Chicago design storm (202's storm event selector and depth field).
		RainFile = 80, Chicago = 81,
		// A group whose events are named by their storm source (202's storm event library).
		StormSource = 82,
		// A group of storms from the Hydro-35 depths (202's storm group report).
		Hydro35Data = 83,
		// Groups whose storms come from a storm database or from a frequency analysis, whose duration
		// the scenario's storm event duration field (202) takes from a delegate.
		StormFromDatabase = 84, StormFromFrequency = 85,
		// Kinds the SWMM input builder (107) names.
		ObservedEvents = 10701, IDFCurve = 10702, IdfCurve2 = 10703, ExternalSourceType = 10704, ForecastedRainfallSeries = 10705, SynthesizedRainfallSeries = 10706, SyntheticDesignStorm = 10707,
		// A uniform-rainfall group, whose storms 202's storm event list (GetStormEventsAction) gives an average intensity;
		// no storm event group here has it.
		Uniform = 20250,
		// Storm event group kinds the scenario wizard (204) tells apart.
		AEP = 20401, Synthetic = 20402, Historical = 20403, Frequency = 20404, DimensionlessSCS = 20405, DimensionlessNOAA14 = 20406, DesignStormFixedTimeSpacing = 20407,
		SyntheticProportional = 20408, SyntheticSCSType2 = 20409, SyntheticProportionalType1 = 20410, Class100Year = 20411, Class50Year_Annual = 20412, Class25Year_Annual_Partial = 20413, Aussie = 20414, GeneralStorm = 20415,
        // The storm event group kinds 204's element editor base names.
        Design = 20600, FEMA = 20601, DesignInput = 20602,
        // The UK storm table and UK design storm value groups that 100's rainfall reader reads beside the Wallingford
        // equation.
        UKTable = 100001, UKDesignStormValue = 100002,
	    // A storm event group taken from the catalog, which 108's catchment results do not treat as intensity.
	    FromCatalog = 108001
	}

	public enum StormEventDepthTypeEnum
	{
		Incremental,
		Cumulative,
		User,
		None,
		FixedStepMeterPerHour,
	}

	/// <summary>
	/// The time-of-concentration method of a Tc row (TcMethodType). The standard methods keep the
	/// stored values 0 to 12; the methods after TR55Channel are those of the extended list.
	/// </summary>
	public enum TcMethodTypeEnum
	{
		UserDefined,
		Carter,
		Eagleson,
		FAA,
		KerbyHathaway,
		KirpichTN,
		LengthVelocity,
		SCSLag,
		TR55SheetFlow,
		TR55ShallowConc,
		TR55ChannelFlow,
		EspeyWinslow,
		KirpichPA,
		TR55Channel,
		Friends,
		Kinematic,
		Bransby,
		Wallingford,
		Hec22Sheet,
		Hec22ShallowConc,
		Hec22ChannelFlow,
		GlobalTcMethod,
		Chezy,
		Kirpich,
		TrackData,
		NewYorkZch,
		Atkinson,
		Manning_Flume,
		ShallowConcentratedFlow,
		USBR_Method,
		SCS_TR20,
		Akan,
		AirfieldRunwayCulverts,
		Kerby,
		Mockus,
		None,
		// Methods of older models that the dynamic products' data source (137) renumbers stored codes into.
		FAARunwayCoeffA, FAArrunwayCoeffB, SlopedAreaFAArunwayCoeffA, SlopedAreaFAArunwayCoeffB,
		RedundantBransbyWilliams, FixedTimes, ShockleySOS, AcceptableHMSV3_1,
		// Methods that 202's Tc list editor and its report sections name.
		BrooksType = 20201, KirpichPe94Type = 20202, SoilConservationService1993type = 20203, SoilConservationService1993type_Metric = 20204,
		WilsonType = 20205, WilsonType_Metric = 20206, WpCivilDType = 20207, FulfordTcSpreadSheetVersion = 20208, FriendsTcNrcs = 20209,
		Giandotti = 20210, KarafaSheetFlow = 20211, ManningsUserDefinedK = 20212, ManningsKenPipeFull = 20213, KirpichSpreadSheetVersion = 20214,
		ManningsN = 20215
	}

	/// <summary>
	/// The surface of a TR-55 shallow concentrated flow segment (ShallowConcFlowType): paved,
	/// unpaved, or a velocity coefficient of the user's (Yreguivalent).
	/// </summary>
	public enum ShallowConcFlowType
	{
		ShallowPaved,
		Unpaved,
		Yreguivalent,
		NotSet
	}

	/// <summary>
	/// How a time-area catchment's area arrives over time: a linear or HEC curve, or its own
	/// time-area table (UserDefined, also named TimeArea).
	/// </summary>
	public enum TimeAreaMethodEnum
	{
		Linear,
		HEC,
		UserDefined,
        // The time-area methods 204's element editor base names.
        ICPR = 20600, Fixed = 20601
}

	public enum TimeModeType
	{
		Unspecified,
		MaximumFlow,
		NonHydrologicSoil
	}
}
