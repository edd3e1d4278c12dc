namespace Syrofen.Calculations.StormSewer
{
	// The stored choices of the calculation options that the reader (CalculationOptionsDataReaderBase)
	// maps to the GVF solver's options, in the order the reader names them, and the source of a
	// conduit reader's notification (ConduitDataReader).

	/// <summary>
	/// The calculation options' AverageVelocityMethod choice.
	/// </summary>
	public enum AverageVelocityMethodEnum
	{
		Corioli,
		KinematicEnergy,
		PeakVelocity,
		PiezometricVelocity,
		QMODMethod
	}

	/// <summary>
	/// Which upstream pipe's velocity head the generic structure loss takes (UpstreamPipeSelectionMethod).
	/// </summary>
	public enum UpstreamPipeSelectionMethodEnum
	{
		UsingVelocityHeadInSmallestUpstreamPipe,
		UsingVelocityHeadInLargestUpstreamPipe,
		UsingVelocityHeadInAverageOfUpstreamPipes
	}

	/// <summary>
	/// Where a conduit reader's calculation notification comes from (its first argument).
	/// </summary>
	public enum UserNotificationSource
	{
		HydraulicsValidation = 1
	}
}

namespace Syrofen.Calculations.StormSewer
{
	/// <summary>
	/// The keys of the network that an engine data loader's Load gives the solver (its callers are
	/// 097's sewer loader and 098's engine): the gravity nodes, the conduits
	/// and diversions, the boundaries, the sewer loading nodes, those of the pressure junctions, the
	/// pressure nodes solved with the gravity nodes, the inflow and output structures, and the
	/// design catalog lists of a design run.
	/// </summary>
	public enum GVFNetworkDataTypes
	{
		GeneralNodes = 1,
		Conduits,
		Diversions,
		InitialCondition,
		OutfallWaterSurfaceElevations,
		PressurePipeNodes,
		PressurePipeList,
		InflowStructures,
		OutputStructures,
		CrossSectionList
	}
}
