/*
 * Each constant's value equals its own identifier, so callers name schema fields by symbol and a
 * misspelt name fails at compile time instead of at lookup. Being const, the values are copied
 * into callers when they compile, so a changed value reaches another assembly only after that
 * assembly is rebuilt.
 */
namespace Syrofen.StormSewerProduct.Support.Actions
{
	// The names of the collection fields the columns of its callers (the storage component, rating
	// curve and detention storage estimate table editor models, whose files import this namespace)
	// show. Each name is the field's name in the
	// schema, as the engines' loaders read them (e.g. "LevelWidthCurve_Level", "EstimatedStorageCollection_Use").
	public static class CommonFieldNames
	{
		/// <summary>
		/// The time ranges come in From/To pairs for the Curvilinear, Linear, Lower, Total and
		/// Upper estimates, plus one ReturnEvent field per row.
		/// </summary>
		public const string CalculationTimeRangesCollection_CurvilinearFrom = "CalculationTimeRangesCollection_CurvilinearFrom";
		public const string CalculationTimeRangesCollection_CurvilinearTo = "CalculationTimeRangesCollection_CurvilinearTo";
		public const string CalculationTimeRangesCollection_LinearFrom = "CalculationTimeRangesCollection_LinearFrom";
		public const string CalculationTimeRangesCollection_LinearTo = "CalculationTimeRangesCollection_LinearTo";
		public const string CalculationTimeRangesCollection_LowerFrom = "CalculationTimeRangesCollection_LowerFrom";
		public const string CalculationTimeRangesCollection_LowerTo = "CalculationTimeRangesCollection_LowerTo";
		public const string CalculationTimeRangesCollection_ReturnEvent = "CalculationTimeRangesCollection_ReturnEvent";
		public const string CalculationTimeRangesCollection_TotalFrom = "CalculationTimeRangesCollection_TotalFrom";
		public const string CalculationTimeRangesCollection_TotalTo = "CalculationTimeRangesCollection_TotalTo";
		public const string CalculationTimeRangesCollection_UpperFrom = "CalculationTimeRangesCollection_UpperFrom";
		public const string CalculationTimeRangesCollection_UpperTo = "CalculationTimeRangesCollection_UpperTo";
		/// <summary>
		/// Two columns of one curve, depth against volume per length.
		/// </summary>
		public const string DepthVolumePerLengthCurve_Depth = "DepthVolumePerLengthCurve_Depth";
		public const string DepthVolumePerLengthCurve_VolumePerLength = "DepthVolumePerLengthCurve_VolumePerLength";
		/// <summary>
		/// The same five estimate names as the time ranges, here as single values, plus PeakIn,
		/// Target and ReturnEvent.
		/// </summary>
		public const string DetentionStorageEstimatesCollection_Curvilinear = "DetentionStorageEstimatesCollection_Curvilinear";
		public const string DetentionStorageEstimatesCollection_Linear = "DetentionStorageEstimatesCollection_Linear";
		public const string DetentionStorageEstimatesCollection_Lower = "DetentionStorageEstimatesCollection_Lower";
		public const string DetentionStorageEstimatesCollection_PeakIn = "DetentionStorageEstimatesCollection_PeakIn";
		public const string DetentionStorageEstimatesCollection_ReturnEvent = "DetentionStorageEstimatesCollection_ReturnEvent";
		public const string DetentionStorageEstimatesCollection_Target = "DetentionStorageEstimatesCollection_Target";
		public const string DetentionStorageEstimatesCollection_Total = "DetentionStorageEstimatesCollection_Total";
		public const string DetentionStorageEstimatesCollection_Upper = "DetentionStorageEstimatesCollection_Upper";
		/// <summary>
		/// The estimated storage rows: Frequency, Hydrograph, Target and a Use flag, by their
		/// names.
		/// </summary>
		public const string EstimatedStorageCollection_Frequency = "EstimatedStorageCollection_Frequency";
		public const string EstimatedStorageCollection_Hydrograph = "EstimatedStorageCollection_Hydrograph";
		public const string EstimatedStorageCollection_Target = "EstimatedStorageCollection_Target";
		public const string EstimatedStorageCollection_Use = "EstimatedStorageCollection_Use";
		/// <summary>
		/// The only name without a collection prefix, so it is not tied to one table.
		/// </summary>
		public const string Label = "Label";
		/// <summary>
		/// The level/width curve has a Level column and two width columns, Width and OuterWidth.
		/// </summary>
		public const string LevelWidthCurve_Level = "LevelWidthCurve_Level";
		public const string LevelWidthCurve_OuterWidth = "LevelWidthCurve_OuterWidth";
		public const string LevelWidthCurve_Width = "LevelWidthCurve_Width";
		/// <summary>
		/// Depth and discharge columns of the outlet rating curve; a changed value here must still
		/// match the schema's field name, or lookups by it fail.
		/// </summary>
		public const string OutletRatingCurve_CsDepth = "OutletRatingCurve_CsDepth";
		public const string OutletRatingCurve_CsDischarge = "OutletRatingCurve_CsDischarge";
	}
}
