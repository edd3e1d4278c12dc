namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Report section numbers. Gaps between the values leave room for new sections without
	/// renumbering the existing ones.
	/// </summary>
	public enum SectionNumberType
	{
		None = 0,
		FatalErrors = 1,
		ProjectProperties = 2,
		WarningMessages = 1000,
		ModifiedRationalNetworkSummary = 1005,
		MasterNetworkSummary = 1010,
		DetailedNetworkSummaries = 1050,
		DesignStormsSummary = 1100,
		RainfallData = 1200,
		BMPBestMgtPractices = 1400, 
		TcCalculations = 1600,
		CNCalculations = 1800,
		RunoffHydrographs = 2000,
		ChannelAnalyses = 3200,
		ReachRouting = 3400,
		LinkCalculations = 3600,
		HydrographAddition = 4000,
		Hydrographs = 4200,
		TimeVsElevation = 4400,
		TimeVsVolume = 4500,
		PondVolumes = 5000,
		OutletStructures = 6000,
		PondRouting = 7000,
		PondStorageEstimates = 7400,
		TR55Calculations = 8000,
		RationalMethodCalculations = 8500,
		CoordinateGeometry = 9800,
		// Other names the H&H solver (085) uses.
		NETWORK_SUMMARY = MasterNetworkSummary
	}
}
