namespace Syrofen.Water.Forms.EditorModel.SCADA.UI
{
	/// <summary>
	/// The keys of the texts the SCADA simulator's tree nodes show (the tree node models name this
	/// class), which the part's string table holds under the
	/// same names (SyrofenStrings.cs lists them).
	/// </summary>
	public static class TextTokens
	{
		public const string AddFire = "AddFire";
		public const string AddPipeBreak = "AddPipeBreak";
		public const string DailyDemandAdjustmentNodeLabel = "DailyDemandAdjustmentNodeLabel";
		public const string UnitDemandAdjustmentsNodeLabel = "UnitDemandAdjustmentsNodeLabel";
		public const string FireDemandLabel = "FireDemandLabel";
		public const string elementDeleted = "elementDeleted";
	}

	/// <summary>
	/// The names of the EPANET calculation options fields for the fire demands and pipe breaks the
	/// simulator's tree shows (the tree node models name this class), as the
	/// simulator's other files write them out ("QuickAddFireDemandCollection_DemandNode",
	/// "PipeBreakCollection_Identifier").
	/// </summary>
	public static class SCADADemandAdjustmentFields
	{
		public const string QuickFireDemandType = "QuickFireDemandType";
		public const string QuickAddFireDemandCollection = "QuickAddFireDemandCollection";
		public const string QuickAddFireDemandCollectionIdentifier = "QuickAddFireDemandCollection_Identifier";
		public const string QuickAddFireDemandCollectionDemandEnabled = "QuickAddFireDemandCollection_DemandEnabled";
		public const string QuickAddFireDemandCollectionDemandNode = "QuickAddFireDemandCollection_DemandNode";
		public const string QuickAddFireDemandCollectionDemandValue = "QuickAddFireDemandCollection_DemandValue";
		public const string PipeBreakType = "PipeBreakType";
		public const string PipeBreakCollection = "PipeBreakCollection";
		public const string PipeBreakCollectionIdentifier = "PipeBreakCollection_Identifier";
	}

	/// <summary>
	/// The values of the quick fire demand type option that
	/// the fire responses node's check box reads and writes (checked: quick fire demands are on).
	/// </summary>
	public enum FireFlowCalculationType
	{
		ExtendedPeriod = 0,
		QuickFire = 1
	}

	/// <summary>
	/// The values of the pipe break type option that the pipe
	/// breaks node's check box reads and writes (checked: pipe breaks are on).
	/// </summary>
	public enum SCADAPipeBreakType
	{
		NoBreaks = 0,
		PipeBreaks = 1
	}
}
