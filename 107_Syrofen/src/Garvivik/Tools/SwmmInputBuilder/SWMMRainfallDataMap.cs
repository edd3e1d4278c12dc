/*
 * Turns storm event GUID strings from the rainfall-runoff data into the rain labels written to
 * SWMM input, and uses "*" wherever no storm can be resolved. GlobalStormEventLabel reads the
 * storm GUID stored on the active scenario's rainfall-runoff alternative and passes it to
 * GetStormEventLabel. GetStormEventLabel finds the storm event group that holds the GUID, scans
 * that group's storm collection for the matching row, and formats the label with BuildStormLabel.
 * Three lazily filled caches cut repeated domain queries: GUID-to-label results, the most recently
 * read storm collection, and the map of group labels.
 */
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
	using System;
	using System.Collections.Generic;
	using System.Text;
	using System.Collections;

	using Syrofen.Domain;
	using Syrofen.Domain.ModelingObjects;
	using Syrofen.Domain.StormSewer;
	using Syrofen.Support.Support;
	using Syrofen.Domain.ModelingObjects.Dynamic;
	using Syrofen.Support.User;
	using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;



	/// <summary>
	/// Every cache lives for the whole instance and is never cleared, so an instance reflects the
	/// data set as it was when each value was first read.
	/// </summary>
	public class SWMMRainfallDataMap
	{
		#region Constructors

		/// <summary>
		/// Only the data set and the GUID cache are set here. The global label and the group label
		/// map load on first use, and the storm collection cache loads on the first call for a
		/// group.
		/// </summary>
		public SWMMRainfallDataMap(DynamicDomainDataSet dataSet)
		{
			this._DataSet = dataSet;
			this._GuidStringToStormLabel = new Dictionary<string, string>();
		}

		#endregion


		#region Public Methods

		/// <summary>
		/// Computed only once. Later reads return the cached value, even when that value is "*", so
		/// the missing-storm notification is raised at most once per instance.
		/// </summary>
		public string GlobalStormEventLabel
		{
			get
			{
				if (_GlobalStormLabel == null)
				{
					// The storm GUID is stored on the rainfall-runoff alternative that the active
					// scenario uses, so changing scenarios after the first read has no effect on
					// this instance.
					int activeScenarioID = DynamicDomainDataSet.ScenarioManager.ActiveScenarioID;
					IScenario activeScenario = (IScenario)DynamicDomainDataSet.ScenarioManager.Element(activeScenarioID);
					int alternativeId = activeScenario.AlternativeID((int)AlternativeType.RainfallRunoffAlternative);
					IField stormEventIdField = DynamicDomainDataSet.FieldManager.SystemRecordField("SystemStormEventID", (int)AlternativeType.RainfallRunoffAlternative);
					object value = stormEventIdField.GetValue(alternativeId);
					//check the alternative data for the rainfall GUID
					if (value != null && value.ToString() != string.Empty)
					{
						_GlobalStormLabel = GetStormEventLabel((string)value);
						return _GlobalStormLabel;
					}
					else
					{
						// "*" stands in for a missing storm everywhere in this class.
						_GlobalStormLabel = "*";
						SwmmValidatorLibrary.Instance[MessageKeys.SWMM_MissingStormEvent].ApplyUserNotificationWithoutValidating(new ValidatorArgs(string.Empty, -1, -1, null));
						return _GlobalStormLabel;
					}
				}

				return _GlobalStormLabel;
			}
		}

		private List<IUserNotification> _Notifs = new List<IUserNotification>();
		public List<IUserNotification> Notifications
		{
			get
			{
				return _Notifs;
			}
		}

		/// <summary>
		/// Resolves a GUID in three steps: a filtered cross-element query finds the ID of the group
		/// that owns the storm, the group's collection rows are scanned for the GUID, and the
		/// matching row is formatted. Found labels are cached, and so are GUIDs that fail in the
		/// final scan, which cache "*". GUIDs that fail the query or return an ID of zero or less
		/// are not cached, so every later call repeats the lookup.
		/// </summary>
		public string GetStormEventLabel(string stormEventGuid)
		{
			if (string.IsNullOrEmpty(stormEventGuid))
			{
				//the string is null so there is no rainfall data
				return "*";
			}

			//if we already converted this GUID to a string then we 
			//don't need to repeat ourselves
			if (_GuidStringToStormLabel.ContainsKey(stormEventGuid))
			{
				return _GuidStringToStormLabel[stormEventGuid];
			}

			ISupportElementManager stormEventManager = DynamicDomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
			ICollectionField collectionField = stormEventManager.SupportElementField("StormEventsCollection") as ICollectionField;
			IField identifierField = collectionField.GetEmptyCollectionFieldListManager().Field("StormEventsCollection_StormIdentifier");

			// Narrows the collection rows of all groups down to those whose storm identifier
			// equals the GUID. Row 0 of the result is taken as the owning group.
			FilterContextCollection filter = new FilterContextCollection();
			filter.Add(identifierField, ComparisonOperator.EqualTo, stormEventGuid);
			ICrossElementFieldListManager crossElementFieldManager =
				stormEventManager.CrossElementFieldListManager("StormEventsCollection", new SortContextCollection(), filter);
			IField id = crossElementFieldManager.Field("ElementID");

			//we need the ID of the storm event group that holds this storm
			int stormEventId = -1;
			try
			{
				// With no matching row this read throws, and the catch below turns that into "*".
				stormEventId = Convert.ToInt32(id.GetValue(0));
			}
			catch
			{
				//the guid string did not match anything in the HGLibrary so return *
				return "*";
			}

			// IDs of zero or less are treated as no group found. This check also means
			// GetStormCollection is never called with 0, which is the starting value of its cached
			// ID.
			if (stormEventId > 0)
			{
				IField stormEventGroupField = DynamicDomainDataSet.FieldManager.SupportElementField
						("StormEventsCollection", (int)SupportElementType.StormEventGroup);
				IField eventTypeField = DynamicDomainDataSet.FieldManager.SupportElementField("StormEventGroupType", (int)SupportElementType.StormEventGroup);
				StormEventGroupTypeEnum eventType = (StormEventGroupTypeEnum)eventTypeField.GetValue(stormEventId);

				ICollectionFieldListManager storms = GetStormCollection(stormEventId);

				IField stormIdentifierField = storms.Field("StormEventsCollection_StormIdentifier");
				IField labelField = storms.Field("StormEventsCollection_Label");
				IField returnEventField = storms.Field("StormEventsCollection_ReturnEvent");
				int stormCount = storms.Count;
				// A linear scan of the group's storms. The first row whose identifier equals the
				// GUID wins.
				for (int i = 0; i < stormCount; i++)
				{
					string stormIdentifier = (string)stormIdentifierField.GetValue(i);
					if (stormIdentifier == stormEventGuid)
					{
						// The group label is looked up in the group label map by the group ID, and
						// the return period is read as a double.
						string stormLabel = BuildStormLabel(stormEventId, eventType, StormEventGroupLabelMap[stormEventId].ToString(),
							labelField.GetValue(i).ToString(), stormIdentifier, (double)returnEventField.GetValue(i));
						_GuidStringToStormLabel.Add(stormEventGuid, stormLabel);
						return stormLabel;
					}
				}

				//if nothing is found , add a * so that we don't try to find it again
				_GuidStringToStormLabel.Add(stormEventGuid, "*");

				//no storm labels were found
				return "*";
			}
			else
			{
				//there are no records in the storm event group collection
				return "*";
			}
		}

		#endregion


		#region Private Methods

		private int _CachedStormID;

		private ICollectionFieldListManager _CachedStormCollection;

		/// <summary>
		/// Caches only the most recently requested group, so consecutive storms from the same group
		/// reuse one collection read. Alternating between groups reloads the collection every time.
		/// </summary>
		private ICollectionFieldListManager GetStormCollection(int stormEventId)
		{
			if (_CachedStormID != stormEventId)
			{
				IField stormEventCollectionFiled = DynamicDomainDataSet.FieldManager.SupportElementField("StormEventsCollection", (int)SupportElementType.StormEventGroup);
				_CachedStormCollection = (ICollectionFieldListManager)stormEventCollectionFiled.GetValue(stormEventId);
				_CachedStormID = stormEventId;
			}
			return _CachedStormCollection;
		}

		/// <summary>
		/// Joins the parts with "-" and swaps spaces for underscores. Example: group "Design
		/// Storms", ID 12, empty storm label, return period 10 on a non-observed group gives
		/// "Design_Storms-12-10yr". With storm label "Main" the result is
		/// "Design_Storms-12-Main-10yr". An observed group with storm label "Jun" gives
		/// "Design_Storms-12-Jun".
		/// </summary>
		public string BuildStormLabel(int groupID, StormEventGroupTypeEnum groupType,
						string groupLabel, string stormLabel, string guid, double returnEvent)
		{
			// When both labels are empty the GUID comes back as is, with no ID, no return period
			// and no space replacement.
			if (String.IsNullOrEmpty(groupLabel) && String.IsNullOrEmpty(stormLabel))
			{
				//if there are no labels, build the label from the guid
				return guid;
			}
			StringBuilder builder = new StringBuilder();
			if (!String.IsNullOrEmpty(groupLabel))
			{
				builder.Append(groupLabel + "-");
			}
			// The group ID is always included, so two groups with the same label still produce
			// different storm labels.
			builder.Append(groupID.ToString() + "-");

			bool insertReturnEvent = true;
			if (!String.IsNullOrEmpty(stormLabel))
			{
				builder.Append(stormLabel);
				insertReturnEvent = false;
			}
			//only hydrological event groups will have return event periods
			//don't include them for the observed storm event groups
			if (groupType != StormEventGroupTypeEnum.ObservedEvents)
			{
				if (!insertReturnEvent)
				{
					builder.Append("-");
				}
				// "F0" writes the return period with no decimals, so 10.0 becomes "10yr".
				builder.Append(returnEvent.ToString("F0") + "yr");

			}

			return builder.ToString().Replace(" ", "_");
		}

		/// <summary>
		/// Loaded once, from the Label field of every storm event group, and indexed by group ID in
		/// GetStormEventLabel.
		/// </summary>
		private IDictionary StormEventGroupLabelMap
		{
			get
			{
				//guard the LabelMap
				if (this._StormEventGroupLabelMap == null)
				{
					this._StormEventGroupLabelMap = this._DataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SupportElement, (int)SupportElementType.StormEventGroup).GetValues();
				}
				return _StormEventGroupLabelMap;
			}
		}
		private IDictionary<string, string> _GuidStringToStormLabel;


		#endregion


		#region Private Properties

		private string _GlobalStormLabel;

		private DynamicDomainDataSet DynamicDomainDataSet
		{
			get
			{
				return this._DataSet;
			}
		}

		private string FixString(string val)
		{
			return val.Replace(" ", "_");
		}

		// Fields
		private IDictionary _StormEventGroupLabelMap;
		private DynamicDomainDataSet _DataSet;

		
		#endregion
	}
}
