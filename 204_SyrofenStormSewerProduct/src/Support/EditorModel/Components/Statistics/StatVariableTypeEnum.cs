namespace Syrofen.StormSewerProduct.Support.EditorModel.Components.Statistics
{
	/// <summary>
	/// The variable kinds StatisticsAnalysis tells apart, as the values StatsSelection.VariableType
	/// holds (the index of the variable in the node list the statistics form offers): integer
	/// constants, since VariableType is an integer.
	/// </summary>
	public static class StatVariableTypeEnum
	{
		public const int Depth = (int)NodeVariableEnum.Depth;
		public const int RENDATIAHeight = (int)NodeVariableEnum.Head;
		public const int VolumeFlow = (int)NodeVariableEnum.LateralInflow;
		public const int Flow = (int)NodeVariableEnum.TotalInflow;
	}
}
