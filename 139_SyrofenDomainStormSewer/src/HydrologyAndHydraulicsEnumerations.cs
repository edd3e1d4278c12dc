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
		Table = RatingTable,
		VortextValve = VortexValve,
		PumpStation = Pump
	}

	public enum OrificeType
	{
		Circular,
		Area,
		PipeInMaterial,
		PipeInWall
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
		Reverse,
		Bidirectional,
		StormSewerToTW,
		EXITLOSSOutlet,
		FP1,
		ForwardFlow = Forward,
		Foward = Forward,
		Approaching = Forward,
		Downstream = Forward,
		INTEROutlet = Forward,
		ReverseFlow = Reverse,
		Reversed = Reverse,
		Backward = Reverse,
		Leaving = Reverse,
		UpstreamReverseInverse = Reverse,
		COMPOutlet = Reverse,
		BiDirectional = Bidirectional,
		Upstream = Bidirectional
	}

	public enum TailwaterTypeEnum
	{
		NoTailwater,
		KnownWS,
		WSvAreaKnown,
		Channel,
		Tabular,
		Constant,
		InterconnectedPonds,
		ChannelButtInvert,
		Unknown,
		DepthTailwater,
		LevelTailwater,
		UserDefined,
		NormalDepth = NoTailwater,
		FreeOutfall = NoTailwater,
		ConstantElevationFlowAreaChannel = KnownWS,
		ElevationFlow = KnownWS,
		ElevationDischarge = KnownWS,
		UpstreamElevationFlowAreaChannel = WSvAreaKnown,
		ElevationFlowArea = WSvAreaKnown,
		ElevationArea = WSvAreaKnown,
		BackwaterChannel = Channel,
		StandardChannelCatalog = Channel,
		BackwaterCurvePoints = Tabular,
		StormEQTW = Tabular,
		ConstantElevation = Constant,
		ConstantTailwater = Constant
	}

	public enum PondOutletDataTypeEnum
	{
		Composite,
		EQTW,
		Type5,
		ReferenceOutletComposite = Composite,
		Outlet = Composite,
		TableOutlet = EQTW,
		Tailwater = EQTW
	}

	public enum VolumeType
	{
		None,
		ElevationArea,
		ElevationVolume,
		Planimeter,
		Trapezoidal,
		Pipe,
		StorageChamber,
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
		ElevationAreaTable = ElevationArea,
		ElevationVolumeTable = ElevationVolume,
		PlanimeterVolumeTable = Planimeter,
		Trapezoid = Trapezoidal,
		StorageChamberSystem = StorageChamber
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
		Exclude = None,
		ConstantFlow = Constant,
		AverageInfiltration = Average,
		AvgLinearFunction = Average,
		UniformWithHeadDepth = HeadDepth
	}

	public enum ConduitShapeTypeEnum
	{
		Circular,
		Rectangular,
		Trapezoidal,
		Parabolic,
		Irregular,
		Bisymmetrical,
		Circularize,
		Trapezoid = Trapezoidal,
		IrregularSection = Irregular
	}

	public enum CatalogConduitRoughnessTypeEnum
	{
		Constant,
		Irregular,
		Depth,
		KozenyKarmanWithBanks,
		SchoklitschWithBanks
	}

	public enum RatingTableTypeEnum
	{
		Elevation,
		Flow,
		VaryElevation = Elevation,
		VaryFlow = Flow
	}

	public enum ReachTypeEnum
	{
		ModifiedPuls,
		Muskingum,
		Translation,
		FullyDynamic,
		PipesNetwork,
		MuskingumCunge = Muskingum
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
		None,
		ScsCn,
		GreenAmpt,
		Horton,
		InitialAndRate,
		InitialAndFraction,
		UserDefined,
		INFILTRATION_HEC1_CN_LM,
		INFILTRATION_CONTIN5_CN_LM,
		INFILTRATION_CONTIN20_CN_LM,
		ContinuousInfiltration,
		FactorReduction,
		FLoss,
		GenericHorton,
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
		USNRCSCNCoefficient = ScsCn,
		INFILTRATION_SCS_CN_LM = ScsCn,
		SCSCN = ScsCn,
		SCSCurveNumber = ScsCn,
		ScsCurveNumber = ScsCn,
		INFILTRATION_GREEN_AMPT_LM = GreenAmpt,
		GreenAndAmpt = GreenAmpt,
		HortonInfiltration = Horton,
		HoltonInfiltration = Horton,
		INFILTRATION_HORTON_LM = Horton,
		SCSInitialAbstraction = InitialAndRate,
		INFILTRATION_CONSTANT_IA_LM = InitialAndRate,
		ConstantFractionInitialAbstraction = InitialAndFraction
	}

	public enum RunoffMethodTypeEnum
	{
		UnitHydrograph,
		RationalMethod,
		ModifiedRationalMethod,
		UserDefinedHydrograph,
		NoRunoffMethod,
		EPASWMM,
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
		Unit_Hydrograph = UnitHydrograph,
		Rational = RationalMethod,
		Rational_Formula = RationalMethod,
		ModifiedRational = ModifiedRationalMethod,
		User_Defined_Hydrograph = UserDefinedHydrograph,
		Epa_Swmm_Runoff_Method = EPASWMM,
		SWMM_EPA = EPASWMM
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
		None,
		GenericUnitHydrograph = Generic,
		ScsUnitHydrograph = Scs,
		SCS = Scs,
		NotApplicable = None
	}

	public enum ScsUnitHydrographMethodTypeEnum
	{
		Rulebook,
		ShapeFactor,
		UserDefined,
		TabularCurve,
		DUH = UserDefined
	}

	/// <summary>
	/// Whether a catchment's time of concentration is computed from its Tc methods or given.
	/// </summary>
	public enum TCInputTypeEnum
	{
		UserDefined,
		CalculateComposite,
		UsersSpecified = UserDefined,
		UserTc = UserDefined,
		Simple = UserDefined,
		Advanced = CalculateComposite,
		Compute = CalculateComposite,
		UseSubareaTCs = CalculateComposite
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
		Total = Basic,
		Subareas = Advanced,
		Subarea = Advanced
	}

	public enum ILSAXPerviousCoverDefinitionTypeEnum
	{
		Default,
		Normal,
		UserDefined
	}

	public enum StormEventGroupTypeEnum
	{
		Calculated,
		RainfallDepth,
		RainfallIntensity,
		TableEquation,
		ShowTableEquation,
		ExtendedTableEquation,
		WallingfordMethod,
		IDFCurve,
		IDFCurveLogPolynomial,
		IDFHydrologicTableEquation,
		IDFUKestimate,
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
		Rainfall = RainfallDepth,
		TimeDepthType = RainfallDepth,
		RainfallCurve = RainfallDepth,
		Intensity = RainfallIntensity,
		TimeIntensityType = RainfallIntensity,
		IntensityRainfallCurve = RainfallIntensity,
		TableEquationType = TableEquation,
		IdfCurve = IDFCurve,
		IdfCurveEquationType = IDFCurve,
		IdfPolynomialLogType = IDFCurveLogPolynomial,
		FloodEstimationHandbookUKType = IDFUKestimate
	}

	public enum StormEventDepthTypeEnum
	{
		Incremental,
		Cumulative,
		User,
		None,
		FixedStepMeterPerHour,
		IncrementalDepth = Incremental,
		CumulativeDepth = Cumulative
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
		LengthAndVelocity,
		SCSLag,
		TR55SheetFlow,
		TR55ShallowConc,
		TR55ChannelFlow,
		EspeyWinslow,
		KirpichPA,
		TR55Channel,
		Friends,
		KinematicWave,
		BransbyWilliams,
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
		UserTc = UserDefined,
		UserTcMethodType = UserDefined,
		UserVelocity = LengthAndVelocity,
		LengthVelocity = LengthAndVelocity,
		KirpichTn = KirpichTN,
		KirpichPa = KirpichPA,
		ScsLagSample = SCSLag,
		TR55Sheet = TR55SheetFlow,
		Kinematic = KinematicWave,
		Kinematic_Wave = KinematicWave,
		Bransby = BransbyWilliams,
		Bransby_Williams = BransbyWilliams,
		Espey_Winslow = EspeyWinslow,
		FAA_Equation = FAA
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
		NotSet,
		Paved = ShallowPaved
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
		TimeArea = UserDefined
	}

	public enum TimeModeType
	{
		Unspecified,
		MaximumFlow,
		NonHydrologicSoil
	}
}
