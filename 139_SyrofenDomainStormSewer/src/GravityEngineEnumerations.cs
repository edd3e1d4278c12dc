namespace Syrofen.Domain.StormSewer
{
	// Enumerated values of the storm-sewer data set's calculation options and conduits that the
	// gravity engines' data readers (103 and the engines built on it) read by casting the field's
	// stored value. The values are the positions of the members.

	public enum GVFCalculationType
	{
		SteadyState,
		Design,
		// The Hydraflow-style calculation for which 100's design constraint reader clamps and checks design limits.
		Hydraflow = 100001,
		// The detailed calculation 097's sewer readers name.
		Detailed = 97001,
		// Members the storm manhole and conduit readers (100) name.
		Conveyance = 100201, Dynamic = 100202, FDOTSpreadCalculation = 100203, Local = 100204,
		// 100's conduit reader checks design constraints and registers a design conduit's material and shape for the
		// design catalog under this name: it is this version's design run
		PressureGradeline = Design
	}

	public enum GVFStructureLossMode
	{
		Simple,
		ExcludeEnergyLosses
	}

	public enum GVFPressureCalculationType
	{
		GVF,
		GVFAndHH,
		// The kinds of run that 202's GVF pressure progress adapter tells apart (a calculation, a validation
		// before the simulation, a plain validation).
		Calculation = 202001,
		Validation_Simulation = 202002,
		Validation = 202003,
		// The pressure run kinds 204's GVF progress adapter tells apart.
		ActualMinPressure = 204001,
		OptimalPressureSeries = 204002,
		OptimalMinPressure = 204003
	}

	public enum HmFrictionMethodEnum
	{
		Mannings,
		HazenWilliams,
		DarcyWeisbach,
		Kutters,
		NoFriction,
		// The system friction method 097's sewer readers name.
		System = 97001
	}

	public enum DarcyFrictionFactorMethodEnum
	{
		ColeB,
		SwameeJain,
		Dumb01
	}

	public enum DiversionType
	{
		Cutoff,
		ManualRatingCurve
	}

	// A structure's headloss method; the values are the headloss type codes of the GVF solver's
	// manholes (084's StructureHeadlossMethod), which the structure reader hands on for the HEC-22
	// methods.
	public enum HeadlossMethodType
	{
		Absolute = 0,
		Manhole_HEC22 = 1,
		UserDefined = 2,
		Standard = 3,
		AASHTO = 4,
		Rendatia = 5,
		Manhole_HEC22Energy = 7,
		HEC22MinorLossNode = 8,
		// Kinds of their own that the SWMM input builder (107) names.
		AllUserDefined = 9, MinorLossesOnly = 10, LocalHeadlossMethod = 11,
		// The structure-library headloss that the drainage import (163) sets on manholes.
		Structure = 72,
        // Members that 076's input creators and validation name.
        HECEnergyThirdEdition = 76005,
        HEC22MomentumBased = 76006,
        // The headloss method for which 101's bounding energy broker takes the entry grade plus the exit velocity head.
        OhioErronstine = 101001,
        // The exit-loss-only structure headloss that 098's energy grade broker tells apart.
        ExitLossOnly = 98001,
		// The headloss methods 097's sewer readers name.
		CulvertEntranceLoss = 97001, ExclusiveFlowHeadlossCurve = 97002, TwoCoefficientControl = 97003,
        // A structure with no headloss method, which 108's energy grade results test for.
        None = 108001,
        // Members the storm manhole and conduit readers (100) name.
        Form = 100201, Manning_Gary = 100202, Bend = 100203
    }
}
