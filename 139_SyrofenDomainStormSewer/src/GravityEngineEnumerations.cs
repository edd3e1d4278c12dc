namespace Syrofen.Domain.StormSewer
{
	// Enumerated values of the storm-sewer data set's calculation options and conduits that the
	// gravity engines' data readers (103 and the engines built on it) read by casting the field's
	// stored value. The values are the positions of the members.

	public enum GVFCalculationType
	{
		SteadyState,
		Design
	}

	public enum GVFStructureLossMode
	{
		Simple,
		ExcludeEnergyLosses
	}

	public enum GVFPressureCalculationType
	{
		GVF,
		GVFAndHH
	}

	public enum HmFrictionMethodEnum
	{
		Mannings,
		HazenWilliams,
		DarcyWeisbach,
		Kutters,
		NoFriction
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
}
