using System;

namespace Syrofen.Calculations.GVFSolver
{
	/// <summary>
	/// Link Type
	/// </summary>
	public enum LinkTypeEnum
	{
		Conduit,
	}

	/// <summary>
	/// Node type
	/// </summary>
	public enum NodeTypeEnum
	{
		/// <summary>
		/// Node kinds: manholes and outfalls, the two node types whose sump elevations NodeDesigner
		/// sets.
		/// </summary>
		Manhole,
		Outfall
	}

	/// <summary>
	/// The input method (calculation and specify) for design modes.
	/// </summary>
	public enum InletMethod
	{
		Calculation,
		Maximun,
		Percentage,
		TotalBasedCurve,
		HeadBasedCurve,
		FullCapture,
		// An inlet whose design adjusts the slope; the design writer (103) keeps its lengths.
		AdjustSlope,
        // Members that 076's input creators and validation name.
        InflowCapturedRating = 76000,
        DepthCapturedRating = 76001,
        Valid_Inlet = 76002,
        SolveForCapacity = 76003,
        // Methods 100's manhole validation names: a generic inlet calculation and the two FDOT
        // inlet tables, which it warns about in sag.
        Generic = 100001, FDOT_V260_V280 = 100002, FDOT_Intermediate = 100003,
        // An inlet that only passes on the bypass of the node on its left, whose length 100's design writer does not set.
        BypassFromLeftNode = 100004,
        // Members the storm manhole and conduit readers (100) name.
        Baffle = 100201, Curb = 100202, Grate = 100203, HydrologicRatingCurve = 100204, ManualInput = 100205, Nozzle = 100206, Rational = 100207, SagCurb = 100208, Specified = 100209, Unspecified = 100210, WWAndPumpStationLoads = 100211
    }

    /// <summary>
    /// The input type of the inlet
    /// </summary>
	public enum InletType
	{
		Comb,
		Curb,
		Ditch,
		Grate,
		Slot,

        /// <summary>
        /// The members before KerbUK take implicit values 0 to 6; add new members here, below 100,
        /// so the UK values are not shifted.
        /// </summary>
        FlowVsCapturedCurve_OnGrade,
        DepthVsCapturedCurve_InSag,

        // UK inlet
        KerbUK = 100,
        GratingUK = 101,
        // Kinds the SWMM input builder (107) names.
        RoadCombo2 = 10701, UserDefinedInletCurve = 10702, LookupInlet = 10703, CurbNumeric = 10704, Pipe90 = 10705, OneNodeDynamicSagInlet = 10706, TwoNodeDynamicSagInlet = 10707, TwoNodeFlowSplitter = 10708, DynamicOneNodeDepthRatingCurve = 10709, DynamicOneNodeFlowCapture = 10710,
        // Kinds 100's manhole validation names: a ditch grate inlet and an on-grade inlet, which it
        // checks against the gutter and grate widths.
        Ditch_GrateInlet = 100001, OnGrade = 100002,
		// The closed-top catch basin 097's sewer readers name.
		ClosedTop = 97001,
		// Members the storm manhole and conduit readers (100) name.
		Median = 100201, Sloping = 100202
	}
	
	/// <summary>
	/// Inlet location property
	/// </summary>
	public enum InletLoc
	{
		OnGrade,
		InSag,
		// Kinds the SWMM input builder (107) names.
		OnGradeAtSag = 10701, Bype = 10702,
		// An inlet off the pavement, whose kerb throat angle out of range 100's inlet validation makes fatal.
		OffPavement = 100001,
		// Members the storm manhole and conduit readers (100) name.
		Sump = 100201
	}

	/// <summary>
    /// Specifies the structure loss mode when calculating RENDATIA and EGL.
	/// </summary>
	public enum StructureLossMode
	{
		RENDATIABased,
		EGLBased,
		MIN_ALL_LOSSES,
		// The structure loss mode for which 101's bounding energy broker takes the entry grade plus the entry velocity
		// head.
		PreUrbonis = 101001,
		// The structure loss modes 103's calculation options reader maps the stored choice to.
		Internal = 103001, External = 103002
	}

	/// <summary>
    /// Specifies the headloss calculation mode for conduits when calculating RENDATIA and EGL.
	/// </summary>
	public enum HeadlossMode
	{
		RENDATIABased,
		EGLBased
	}

	
	/// <summary>
	/// Average Velocity Method used to estimate the v^2/2g for average velocity head on EGL. 
	/// </summary>
	public enum AverageVelocityMethod
	{
		UniformFlow,
		FullDepth,
		SimpleAverage,
		WeightedAverage,
		FullFlowCapacity,
		// The average velocity methods 103's calculation options reader maps the stored choices to;
		// this solver computes none of them (they leave the conduit's average velocity as it is).
		Coriolis = 103001, KinematicEnergyRatio = 103002, PeakVelocity = 103003, Piezometric = 103004, QMODMethod = 103005,
		// The velocity at a pipe's start and at its end, which 100's calculation option reader maps stored choices to;
		// this solver computes neither.
		Start = 100101, End = 100102
	}

	/// <summary>
	/// Consecutive super critical method type.
	/// </summary>
	public enum ConsecutiveSuperMethod
	{
		UseCriticalDepth,
		UseNormalSepth,
		ConstrianedInletSpecified,
		// The consecutive supercritical methods 103's calculation options reader maps the stored choice to.
		Method_1 = 103001, Method_2 = 103002
	}

	/// <summary>
	/// Control type on outlet. This is only a basic control type simpler than SWMM5.
	/// </summary>
	public enum ControlType
	{
		OrificeRec,
		OrificeCir,
		WeirSide,
		WeirRec,
		WeirVnotch,
		WeirTrap,
		Function,
        DepthFlowTable
	}

    /// <summary>
    /// Values are explicit, so they can be stored as numbers.
    /// </summary>
    public enum SewerRunMode
    {
        Steady = 0,
        EPS = 1
    }

	public enum PatternType
	{
		Stepwise,
		Continuous
	}

	public enum SewerUniteLoadType
	{
		AreaBased,
		CountBased,
		DischargeBased,
		PopulationBased,
		// The user-defined unit load 097's sewer readers name.
		UserDefined = 97001,
		// The land-use kinds of unit load the sewer sub-network coordinator (098) sums into a pressure node's population;
		// they sort loads by use, not by basis as the members above.
		INSTITUTIONAL = 98101, RESIDENTIAL = 98102, COMMERCIAL = 98103
	}

	public enum SewerExtremFlowMethodType	
	{
		TablePopulationFactor,
		TableBaseloadFactor,
		EquationPopulationFactor,
		EquationBaseloadFactor,
		None,
		Constant,
		// The extreme flow methods 097's sewer readers name.
		UseExpression = 97001, UseExpressionAndTableCurve = 97002, UseTableCurve = 97003
	}

    public enum SewerInfiltrationType
    {
        None,
        LinkLength,
        RiseLength,
        SurfaceArea,
        CountBased,
        Hydrograph,
        Pattern
    }

    /// <summary>
    /// The run mode of GVF Solver
    /// </summary>
	public enum RunMode
	{
		Analysis,
		Design
	}

	/// <summary>
	/// Sequence of the design of an individual Conduit, computing methodology used to obtain conduit 
	/// area required.   
	/// </summary>
	public enum DesignStepType
	{
		/// <summary>
		/// The order gives the values 0 to 2; adding members in the middle changes stored values.
		/// </summary>
		Normal, 
		IncreaseAndDecreasePipeSizesAfterDesignRun, 
		IncreasePipeSizeAfterAnalysisRun  
	}

	/// <summary>
	/// Conduit disharge calculation method.
	/// </summary>
	public enum DesignConduitDischargeCalculationMethod{
		IncludeFlowTravelTime,
		IngnoreFlowTravelTime,
		// The discharge method 103's calculation options reader always sets.
		HydraulicGradeLine = 103001,
		// The discharge method 100's calculation option reader always sets.
		IntegrateOverRunoffHydrograph = 100101
	}

	/// <summary>
	/// Outlet structure carryover method type.
	/// </summary>
    public enum CarryoverMethod
    {
        UseCA, 
        UseFlow
    }

    /// <summary>
    /// The calculation type of GVF Solver
    /// </summary>
	public enum CalculationType
	{
		BackwaterAnalysis,
		CapacityAnalysis
	}

    /// <summary>
    /// The backwater calculation method.
    /// </summary>
    public enum BackwaterCalculationType
    {
        DirectStep,
        StandardStep,
        Hybrid
    }

    /// <summary>
    /// Explicit values 0 to 2 keep stored numbers stable.
    /// </summary>
    public enum ConduitSizeAjustmentType
    {
        Normal = 0,
        IncreaseSize = 1,
        DecreaseSize = 2
    }

    /// <summary>
    /// The structure headloss method of a manhole (GVFManhole.HeadLossType): the codes the data
    /// loaders give for absolute, HEC-22 (2nd edition), generic, standard, AASHTO, curve, HEC-22
    /// energy (3rd edition) and HEC-22 minor-loss headloss.
    /// </summary>
    public enum StructureHeadlossMethod
    {
        FixedHeadLoss = 0,
        HEC22_SecondEdition = 1,
        HDS2 = 2,
        StandardCoefficient = 3,
        HCM_AASHTO = 4,
        LossCurve = 5,
        HEC22_ThirdEdition = 7,
        HEC22_MinorLoss = 8
    }

    /// <summary>
    /// Slots of GVFCalOptions.HEC22CalOpt, in the order the options reader fills them: the
    /// elevation tolerance, the surface-flow flag, the benching factors and then the benching
    /// coefficients, submerged before unsubmerged.
    /// </summary>
    public enum HEC22CalOptuionsType
    {
        HEC22_FullFlowHeadCorrection,
        HEC22_CaputeSurfaceflow,
        HEC22_FlatSubmergedFactor,
        HEC22_FlatUnsubmergedFactor,
        HEC22_DepressedSubmergedFactor,
        HEC22_DepressedUnsubmergedFactor,
        HEC22_HalfBenchedSubmergedFactor,
        HEC22_HalfBenchedUnsubmergedFactor,
        HEC22_FullBenchedSubmergedFactor,
        HEC22_FullBenchedUnsubmergedFactor,
        HEC22_ImprovedSubmergedFactor,
        HEC22_ImprovedUnsubmergedFactor,
        HEC22_FlatSubmergedCoefficient,
        HEC22_FlatUnsubmergedCoefficient,
        HEC22_DepressedSubmergedCoefficient,
        HEC22_DepressedUnsubmergedCoefficient,
        HEC22_HalfBenchedSubmergedCoefficient,
        HEC22_HalfBenchedUnsubmergedCoefficient,
        HEC22_FullBenchedSubmergedCoefficient,
        HEC22_FullBenchedUnsubmergedCoefficient,
        HEC22_ImprovedSubmergedCoefficient,
        HEC22_ImprovedUnsubmergedCoefficient
    }

    /// <summary>
    /// Slots of GVFCalOptions.AASHTOCalOpt: expansion, contraction, full-flow shaping and
    /// non-piped flow factors.
    /// </summary>
    public enum AASHTOCalOptuionsType
    {
        AASHTO_MinBendHeadloss,
        AASHTO_ContractCoefficient,
        AASHTO_ContractFullFlowCoefficient,
        AASHTO_NoneFlowReductionFactor
    }

    /// <summary>
    /// The first and second pipe entering a structure (indexes into its join list).
    /// </summary>
    public enum PipeOrder
    {
        First,
        Second
    }

    /// <summary>
    /// Slot of GVFInlet.Local holding the local additional and known flows.
    /// </summary>
    public enum LocalType
    {
        LateralLoss = 2
    }

    /// <summary>
    /// The units the UK inlet formulas and the areal reduction factor convert between.
    /// </summary>
    public enum BaseUnits
    {
        AngleInDegrees = (int)Syrofen.Support.Units.UnitConversionManager.UnitIndex.AngleDegrees,
        AngleInRadians = (int)Syrofen.Support.Units.UnitConversionManager.UnitIndex.AngleRadians,
        LengthInFeet = (int)Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet,
        LengthInMeters = (int)Syrofen.Support.Units.UnitConversionManager.UnitIndex.Meters,
        CommonFlowMeasurement = (int)Syrofen.Support.Units.UnitConversionManager.UnitIndex.CFS,
        FlowMeasurement = (int)Syrofen.Support.Units.UnitConversionManager.UnitIndex.CubicMetersPerSecond,
        AreaMeasurementInAcres = (int)Syrofen.Support.Units.UnitConversionManager.UnitIndex.Acres,
        AreaMeasurement = (int)Syrofen.Support.Units.UnitConversionManager.UnitIndex.SquareKilometers
    }
}
