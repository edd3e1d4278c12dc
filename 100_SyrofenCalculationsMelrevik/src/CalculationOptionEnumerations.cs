namespace Syrofen.Calculations.Melrevik
{
	// The stored choices of the calculation options that the storm reader (MelrevikCalculationOptionDataReader)
	// maps to the GVF solver's options, in the order the reader names them (the stored order is not known
	// otherwise).

	public enum AverageVelocityMethodEnum
	{
		Pipe_Normal,
		Pipe_End,
		Pipe_Start,
		V1_plus_V2_over_2,
		V1_times_A1_plus_V2_times_A2_over_A1_plus_A2
	}

	public enum UpstreamPipeSelectionMethodEnum
	{
		MostSignificantVelocity,
		RoutingMethod,
		RoutingMethodIgnoreOppositePipeFlow
	}

	public enum ActiveCombinationInletSagEnum
	{
		Bypass,
		Grate,
		Combination
	}

	public enum ActiveCombinationInletGradeEnum
	{
		Bypass,
		Grate,
		Combination
	}
}
