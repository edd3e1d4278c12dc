namespace Syrofen.StormSewer.Application.Scenarios
{
	/// <summary>
	/// The column codes that the calculation summary viewer's form model lists for its general and
	/// node summaries, in the order it names them.
	/// </summary>
	public static class EnumShared
	{
		public enum GeneralFieldDefinitions
		{
			ElementId,
			Label,
			Notes,
			ParentReportLabel,
			TiedTo,
			TotalFlow,
			RENDATIAUpstream,
			EGLUpstream,
			RENDATIADownstreamProfile,
			Headloss,
			ConveyanceCapacity,
			LandaVioion
		}

		public enum StormSewerNodeFieldDefinitions
		{
			ElementId,
			Label,
			Notes,
			InflowFlow,
			RENDATIAInflow,
			RimElevation
		}
	}
}
