namespace Syrofen.Calculations.StormSewer
{
	// Written for the build from their callers (CalculationOptionsDataReaderBase and the notifications
	// of ConduitDataReader): the stored choices of the calculation options that the reader maps to the
	// GVF solver's options, in the order the reader names them, and the source of a conduit reader's
	// notification. No part declares them.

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
