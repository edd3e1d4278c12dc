/*
 * Carries profiles across the schema update. RunPreUpdate records each profile support element's
 * label and element list in a ProfileMemento, and RunPostUpdate recreates each one as a new
 * profile-manager selection set. After SetMaps stores the element ID map and the pump connectivity
 * map, each memento resolves its old element IDs to new ones. A pump is expanded into its
 * neighbouring nodes, links and pump ID, in an order chosen from the list built so far. The
 * resulting IDs become the selection set members, and each seeds one stationing row. RunPreUpdate
 * must run first, since it is the only place mementos are added.
 */
using System.Collections.Generic;

using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.UpdateComponents
{
	public class ProfileMap
	{
		#region Overrides
		public void RunPreUpdate(IDomainDataSet dataSet)
		{
			IField labelField = dataSet.FieldManager.ModelingElementField("Label", ModelingElementType.SelectionSet, (int)SupportElementType.ProfileElementManager);
			IField profileElementsField = dataSet.FieldManager.SupportElementField("ProfileElements", (int)SupportElementType.ProfileElementManager);

			// Creates one memento per profile support element. The memento keeps the collection
			// manager itself and reads its element IDs later, in RunPostUpdate.
			HmIDCollection profileElementIds = dataSet.SupportElementManager((int)SupportElementType.ProfileElementManager).ElementIDs();
			foreach(int id in profileElementIds)
			{
				string label = (string)labelField.GetValue(id);
				ICollectionFieldListManager collManager = (ICollectionFieldListManager)profileElementsField.GetValue(id);
				_profiles.Add(new ProfileMemento(label, "", collManager, this));
			}
		}

		public void RunPostUpdate(IDomainDataSet dataSet, IDictionary<int,int> domainElementIDMap, IDictionary<int,PumpConnectivityObject> newPumpIDToPumpConnectivity)
		{
			IEditField selectionSetElementIDsField = (IEditField)dataSet.ProfileManager.SelectionSetField("SelectionSetElementIDs");
			IEditField stationingDataField = (IEditField)dataSet.ProfileManager.ModelingElementField("StationingData");

			// The maps must be stored before the loop, because each memento reads them back
			// through its ProfileMap reference while building its ID list.
			SetMaps(domainElementIDMap, newPumpIDToPumpConnectivity);

			foreach (ProfileMemento memento in _profiles)
			{
				int id = dataSet.ProfileManager.Add();

				ISelectionSet profileSelSet = (ISelectionSet)dataSet.ProfileManager.Element(id);

				profileSelSet.Label = memento.Label;

				HmIDCollection ids = memento.GetHmIDCollection();
				selectionSetElementIDsField.SetValue(id, ids);

				// Stationing rows are added to the collection returned for the new profile, which
				// is then written back, giving one row per selection set ID.
				ICollectionFieldListManager stationingData = (ICollectionFieldListManager)stationingDataField.GetValue(id);
				SetStationingData(stationingData, ids);
				stationingDataField.SetValue(id, stationingData);
			}
		}

		/// <summary>
		/// Adds one stationing row per ID in list order, each at station 0.0 with the user-defined
		/// flag off. Rows already present are not removed.
		/// </summary>
		private void SetStationingData(ICollectionFieldListManager stationingData, HmIDCollection ids)
		{
			IEditField idField = (IEditField)stationingData.Field("StationingData_ElementID");
			IEditField stationField = (IEditField)stationingData.Field("StationingData_Station");
			IEditField userDefinedStationField = (IEditField)stationingData.Field("StationingData_UserDefinedStation");

			foreach(int id in ids)
			{
				int newRecord = stationingData.Add();
				idField.SetValue(newRecord, id);
				stationField.SetValue(newRecord, 0.0);
				userDefinedStationField.SetValue(newRecord, false);
			}
		}
		#endregion

		#region Public Members
		public void SetMaps(IDictionary<int, int> domainElementIDMap, IDictionary<int,PumpConnectivityObject> newIDToPumpConnectivityMap)
		{
			_DomainElementIDMap = domainElementIDMap;
			_NewPumpIDToPumpConnectivy = newIDToPumpConnectivityMap;
		}

		public IDictionary<int, int> DomainElementIDMap
		{
			get { return _DomainElementIDMap; }
		}

		public IDictionary<int, PumpConnectivityObject> NewPumpIDToPumpConnectivity
		{
			get { return _NewPumpIDToPumpConnectivy; }
		}
		#endregion

		#region Private Members
		List<ProfileMemento> _profiles = new List<ProfileMemento>();
		IDictionary<int, int> _DomainElementIDMap;
		IDictionary<int,PumpConnectivityObject> _NewPumpIDToPumpConnectivy;
		#endregion
	}

	/// <summary>
	/// Snapshot of one profile taken before the update. Its ID list depends on the ProfileMap's
	/// maps at the time GetHmIDCollection is called.
	/// </summary>
	public class ProfileMemento
	{
		public ProfileMemento(string label, string notes, ICollectionFieldListManager sourceIDs, ProfileMap profileMap)
		{
			_ProfileMap = profileMap;
			_label = label;
			_notes = notes;
			// Only the count is captured now. Element IDs are read from the field when
			// GetHmIDCollection runs.
			_count = sourceIDs.Count;
			_ids = sourceIDs;
			_domainElementIDField = sourceIDs.Field("ProfileElements_DomainElementID");
		}

		public string Label
		{
			get { return _label; }
		}

		public string Notes
		{
			get { return _notes; }
		}

		/// <summary>
		/// Non-integer values such as null read as 0, which GetHmIDCollection skips.
		/// </summary>
		public int this[int index]
		{
			get 
			{
				object val = _domainElementIDField.GetValue(index);
				if (val is int)
				{
					return (int)val;
				}
				return 0; 
			}
		}

		/// <summary>
		/// Builds the post-update ID list. Entries that are 0 or negative are dropped, each
		/// remaining ID is translated through DomainElementIDMap, and a translated ID found in the
		/// pump connectivity map is replaced by that pump's elements in flow order. For example,
		/// entries 5, 0, 9 with 5 mapped to 105 and no pumps give 105, 9.
		/// </summary>
		public HmIDCollection GetHmIDCollection()
		{
			HmIDCollection ids = new HmIDCollection();
			for (int i = 0; i < _count; i++)
			{
				int id = this[i];
				if (id > 0)
				{
					int checkedID = GetCheckedID(this[i]);
					// A null pump map, as before SetMaps runs, leaves every ID as a plain element.
					if(_ProfileMap.NewPumpIDToPumpConnectivity != null && _ProfileMap.NewPumpIDToPumpConnectivity.ContainsKey(checkedID))
					{
						ApplyPumpIDs(ids, _ProfileMap.NewPumpIDToPumpConnectivity[checkedID]); 
					}
					else
					{
						ids.Add(checkedID);
					}
				}
			}
			return ids;
		}

		private void ApplyPumpIDs(HmIDCollection profileIds,  PumpConnectivityObject pumpConnectivity)
		{
			// We want to keep a particular ordering with virtuals in place of, or adjacent to, pumps
			// Unfortunately, order is not defined in the old data nor is it ensured to remain constant
			// from run to run in the new data.  So we need to determine if the data is ordered downstream to upstream
			// or upstream to downstream.

			if (IsOrderedDownstreamToUpstream(profileIds, pumpConnectivity))
			{
				ApplyPumpID(profileIds, pumpConnectivity, PumpConnectivityObject.PumpConnectivityElementEnum.DownstreamNode);
				ApplyPumpID(profileIds, pumpConnectivity, PumpConnectivityObject.PumpConnectivityElementEnum.DownstreamLink);
				ApplyPumpID(profileIds, pumpConnectivity, PumpConnectivityObject.PumpConnectivityElementEnum.PumpID);
				ApplyPumpID(profileIds, pumpConnectivity, PumpConnectivityObject.PumpConnectivityElementEnum.IncomingLink);
				ApplyPumpID(profileIds, pumpConnectivity, PumpConnectivityObject.PumpConnectivityElementEnum.IncomingNodeID);
			}
			else
			{
				ApplyPumpID(profileIds, pumpConnectivity, PumpConnectivityObject.PumpConnectivityElementEnum.IncomingNodeID);
				ApplyPumpID(profileIds, pumpConnectivity, PumpConnectivityObject.PumpConnectivityElementEnum.IncomingLink);
				ApplyPumpID(profileIds, pumpConnectivity, PumpConnectivityObject.PumpConnectivityElementEnum.PumpID);
				ApplyPumpID(profileIds, pumpConnectivity, PumpConnectivityObject.PumpConnectivityElementEnum.DownstreamLink);
				ApplyPumpID(profileIds, pumpConnectivity, PumpConnectivityObject.PumpConnectivityElementEnum.DownstreamNode);	
			}
		}

		/// <summary>
		/// Decides from the IDs collected so far. For example, if the list ends with 30 and
		/// OldDownstreamLinkID is 30, the pump's elements are added downstream node first. An empty
		/// list always gives upstream-first order.
		/// </summary>
		private bool IsOrderedDownstreamToUpstream(HmIDCollection profileIds,  PumpConnectivityObject pumpConnectivity)
		{
			// The DownstreamLinkID will be the last link in a downstream to upstream order
			int lastIndex = profileIds.Count - 1;
			if (lastIndex < 0)
			{
				return false;
			}
			int lastLinkInOrder = profileIds[lastIndex];
			return lastLinkInOrder == pumpConnectivity.OldDownstreamLinkID;  
		}

		private void ApplyPumpID(HmIDCollection profileIds, PumpConnectivityObject pumpConnectivity, PumpConnectivityObject.PumpConnectivityElementEnum pumpElementType)
		{
			int id = pumpConnectivity.GetValue(pumpElementType);
			// -1 marks an absent connectivity element, so a pump adds at most five IDs.
			if (id != -1)
			{
				profileIds.Add(id);
			}
		}

		/// <summary>
		/// IDs without an entry, or all IDs when the map is null, pass through unchanged.
		/// </summary>
		private int GetCheckedID(int oldID)
		{
			if (_ProfileMap.DomainElementIDMap != null)
			{
				if(_ProfileMap.DomainElementIDMap.ContainsKey(oldID))
				{
					return _ProfileMap.DomainElementIDMap[oldID];
				}
				return oldID;
			}			
			return oldID;
		}
		
		#region Private Members
		ProfileMap _ProfileMap;
		IField _domainElementIDField;
		ICollectionFieldListManager _ids;
		int _count;
		string _notes;
		string _label;
		#endregion
	}
}
