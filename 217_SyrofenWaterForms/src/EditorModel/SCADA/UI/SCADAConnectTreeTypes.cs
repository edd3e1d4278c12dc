/*
 * Holds the label keys, image indexes and node kinds for the SCADAConnect tree. Every label
 * constant equals its own name except ShutdownNodeLabel and PowerOutageNodeLabel, whose values are
 * plural. Every group node uses image 0, or 1 when disabled. Each single item has its own even
 * index with its disabled image at the next odd one, for example PIPEBREAK 6 and PIPEBREAKDISABLED
 * 7.
 */
namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
	public struct SCADAConnectFieldNames
	{
		public const string DailyDemandsNodeLabel = "DailyDemandsNodeLabel";
		public const string ControlOverridesNodeLabel = "ControlOverridesNodeLabel";
		public const string PipeBreaksNodeLabel = "PipeBreaksNodeLabel";
		public const string FireResponsesNodeLabel = "FireResponsesNodeLabel";
		public const string ShutdownNodeLabel = "ShutdownsNodeLabel";
		public const string PowerOutageNodeLabel = "PowerOutagesNodeLabel";
	}

	public struct SCADAConnectImageIndex
	{
		public const int DAILYDEMANDADJUSTMENTS = 0;
		public const int DAILYDEMANDADJUSTMENTSDISABLED = 1;
		public const int DAILYDEMANDADJUSTMENT = 2;
		public const int DAILYDEMANDADJUSTMENTDISABLED = 3;
		public const int CONTROLOVERRIDES = 0;
		public const int CONTROLOVERRIDESDISABLED = 1;
		public const int CONTROLOVERRIDE = 4;
		public const int CONTROLOVERRIDEDISABLED = 5;
		public const int PIPEBREAKS = 0;
		public const int PIPEBREAKSDISABLED = 1;
		public const int PIPEBREAK = 6;
		public const int PIPEBREAKDISABLED = 7;
		public const int FIRERESPONSES = 0;
		public const int FIRERESPONSESDISABLED = 1;
		public const int FIRERESPONSE = 8;
		public const int FIRERESPONSEDISABLED = 9;
		public const int SHUTDOWNS = 0;
		public const int SHUTDOWNSDISABLED = 1;
		public const int SHUTDOWN = 10;
		public const int SHUTDOWNDISABLED = 11;
		public const int OUTAGES = 0;
		public const int OUTAGESDISABLED = 1;
		public const int OUTAGE = 12;
		public const int OUTAGEDISABLED = 13;
	}

	/// <summary>
	/// Group kinds precede their item kinds; daily demand has two item kinds, plain and unit
	/// demand.
	/// </summary>
	public enum SCADAConnectNodeType
	{
		DailyDemandAdjustments,
		DailyDemandAdjustment,
		DailyUnitDemandAdjustment,
		ControlOverrides,
		ControlOverride,
		PipeBreaks,
		PipeBreak,
		Fires,
		Fire,
		Shutdowns,
		Shutdown,
		PowerOutages,
		PowerOutage
	}
}
