namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// Sections of the output file. Members after None number on in order, so inserting one
	/// renumbers every member after it.
	/// </summary>
	public enum OutputSectionType
	{
		None = 0,
		Header,
		CalculationMessages,
		TimeVariantHeader,
		TimeVariantResults,
		StormEvents,
		Hydrographs,
		Network,
		Nodes,
		Reaches,
		Ponds,
		ReportBuilder,
		LIDHeader,
		LIDResults,
		Catchments,
		Volumes,
		Channels,
		OutletStructures,
		Worksheets,
		NullSection,
		Footer,
		// The overtopping weirs' section that the storm-sewer EQT readers (090) look elements up in.
		OspwWeirs = 100
	}
}
