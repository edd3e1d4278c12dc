using Syrofen.Domain;

namespace Syrofen.StormSewer.Support.StormEvents
{
	/// <summary>
	/// The type ids the storm event fields name: the storm event group support type, and the
	/// alternative whose system record holds a scenario's storm (SystemStormEventID, SystemIDFDuration).
	/// </summary>
	public static class ElementID
	{
		public const int StormEventGroup = (int)SupportElementType.StormEventGroup;
		public const int StormReturnEvent = (int)AlternativeType.RainfallRunoffAlternative;
	}

	/// <summary>
	/// The field names of a storm event group that the storm event fields name.
	/// </summary>
	public static class PropertyName
	{
		public const string ElementID = "ElementID";
		public const string StormEventGroupType = "StormEventGroupType";
		public const string StormEventsCollection = "StormEventsCollection";
		public const string StormEventsCollection_StormIdentifier = "StormEventsCollection_StormIdentifier";
		public const string IDFCurve = "IDFCurve";
		public const string IDFCurve_IDFIntensity = "IDFCurve_IDFIntensity";
		// The fields the Australian rainfall import fills (AustralianIDFCollectionFieldListManager).
		public const string StormEventType = "StormEventType";
		public const string StormEventsCollection_ReturnEvent = "StormEventsCollection_ReturnEvent";
		public const string StormEventsCollection_Label = "StormEventsCollection_Label";
		public const string IDFCurve_IDFTime = "IDFCurve_IDFTime";
		public const string ModelingElementLabel = "Label";
		public const string ModelingElementNotes = "Notes";
	}
}
