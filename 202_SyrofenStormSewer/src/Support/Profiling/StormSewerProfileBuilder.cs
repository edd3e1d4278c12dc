/*
 * Storm sewer profiles are built here. A run of network elements is trimmed to the longest stretch
 * of valid, active elements. User-defined stationing is read into a map keyed by element id. Each
 * element then gets a chart adapter chosen by its element type. ValidateDomainElementList has to
 * settle DomainElements before GetProfileComponentAdapters walks it in order and threads the
 * previous element id and left station from one element to the next. One node result adapter and
 * one link result adapter are created lazily and shared by every adapter this builder makes. A
 * second class restricts interactive multi-pick profile selection to active nodes and leaves
 * subbasins out of the link types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Steema.TeeChart;
using Syrofen.Domain;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Support.Profiling
{
	/// <summary>
	/// Abstract base for storm sewer profile builders. Subclasses can change the result check
	/// (ElementHasResults), the element filter (IsValidDomainElementImpl) and the result adapters
	/// created (NewNodeResultProfileAdapter, NewLinkResultProfileAdapter).
	/// </summary>
	public abstract class StormSewerProfileBuilder : ProfileBuilder
	{
		#region Constructors (1) 

		/// <summary>
		/// Passes every argument to the base unchanged; each plotted quantity (station, elevation,
		/// discharge, slope, rise) comes with its own unit and decimal digit count.
		/// </summary>
		public StormSewerProfileBuilder(IDomainProject adomainProject, ProfileSettingsElementManager profileSettingsElementManager, TChart ateeChart, ArrayList domainElements, Unit astationUnit, int astationDecimalDigits, Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit, int adischargeDecimalDigits, Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits)
			: base(adomainProject, profileSettingsElementManager, ateeChart, domainElements, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits)
		{
		}

		#endregion Constructors 

		#region Protected Methods (18) 

		/// <summary>
		/// True only when every element in DomainElements has hydraulic results for the active
		/// scenario. It stops at the first element without results. An empty list gives true.
		/// </summary>
		protected override bool HasResults
		{
			get
			{
				int scenarioId = DomainDataSet.ScenarioManager.ActiveScenarioID;
				for (int i = 0; i < DomainElements.Count; ++i)
				{
					IDomainElement ade = (IDomainElement) DomainElements[i];
					if (!ElementHasResults(scenarioId, ade)) return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Has a side effect: opens the scenario's result connection if it is not already active,
		/// and leaves it open. It returns false whenever the connection does not implement
		/// IResultDataConnectionEX, whether or not results exist.
		/// </summary>
		protected virtual bool ElementHasResults(int scenarioID, IDomainElement domainElement)
		{
			INumericalEngine dp3Method = GetActiveNumericalEngine(scenarioID);
			if (!dp3Method.ResultDataConnection.IsActive(scenarioID))
			{
				dp3Method.ResultDataConnection.Open(scenarioID);
			}

			return dp3Method.ResultDataConnection is IResultDataConnectionEX && ((IResultDataConnectionEX)dp3Method.ResultDataConnection).HasHydraulicResults(domainElement.Id, scenarioID);
		}

		/// <summary>
		/// Looks up the composite engine by its fixed name and lets it choose the engine for the
		/// scenario. Precondition: that name must resolve to an ICompositeNumericalEngine,
		/// otherwise the "as" cast yields null and the next call throws.
		/// </summary>
		protected INumericalEngine GetActiveNumericalEngine(int scenarioID)
		{
			ICompositeNumericalEngine compositeMethod = DomainDataSet.NumericalEngine("IxsalioProductEngine") as ICompositeNumericalEngine;
			return compositeMethod.GetActiveNumericalEngine(scenarioID);
		}

		/// <summary>
		/// Picks the adapter class from the element type. Pressure pipes, ponds and channels
		/// receive the link result adapter; every other listed type receives the node result
		/// adapter. PumpElementManager, VFDPump and PumpStationElementManager all map to
		/// PumpProfileComponentAdapter. Any unlisted type, for example ConduitElementManager or
		/// NodeLink, returns null.
		/// </summary>
		protected override Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling.ProfileComponentAdapter GetAdapter(IDomainElement adomainElement, IDomainProject adomainProject, double aleftStation, int apreviousElementId, int anextElementId, Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap, Unit astationUnit, int astationDecimalDigits, Unit aelevationUnit, int aelevationDecimalDigits, Unit adischargeUnit, int adischargeDecimalDigits, Unit aslopeUnit, int aslopeDecimalDigits, Unit ariseUnit, int ariseDecimalDigits)
		{
			switch ((DomainElementType)adomainElement.DomainElementTypeID)
			{
				case DomainElementType.PressurePipeElementManager:
					return new PressurePipeProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, LinkResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				case DomainElementType.ManholeElementManager:
					return new ManholeProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				case DomainElementType.CrossSectionNodeElementManager:
					return new CrossSectionProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				case DomainElementType.Headwall:
					return new HeadwallProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				case DomainElementType.OutfallElementManager:
					return new OutfallProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				case DomainElementType.CatchBasinElementManager:
					return new CatchBasinProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				case DomainElementType.JunctionChamberElementManager:
					return new JunctionChamberProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				case DomainElementType.WetWellElementManager:
					return new WetWellProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				case DomainElementType.PumpElementManager:
				case DomainElementType.VFDPump:
					return new PumpProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				case DomainElementType.PumpStationElementManager:
					return new PumpProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				case DomainElementType.PressureJunctionElementManager:
					return new PressureJunctionProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				case DomainElementType.AirValveElementManager:
					return new AirValveProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				case DomainElementType.PondOutletStructureElementManager:
					return new PondOutletProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, NodeResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				case DomainElementType.PondElementManager:
					return new PondProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, LinkResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				case DomainElementType.ChannelElementManager:
					return new ChannelProfileComponentAdapter(ProfileSettingsElement, adomainElement.Id, adomainProject, LinkResultProfileAdapter, aleftStation, apreviousElementId, anextElementId, elementIdToStationDataMap, astationUnit, astationDecimalDigits, aelevationUnit, aelevationDecimalDigits, adischargeUnit, adischargeDecimalDigits, aslopeUnit, aslopeDecimalDigits, ariseUnit, ariseDecimalDigits);
				default:
					return null;
			}
		}

		protected override void InitializeSeries()
		{
			base.InitializeSeries();
		}

		/// <summary>
		/// The result array is index-aligned with DomainElements. Previous element id and left
		/// station start at 0 and are passed by ref, so whatever BuildProfileComponentAdapterImpl
		/// writes into them carries over to the next element in order.
		/// </summary>
		protected override ProfileComponentAdapter[] GetProfileComponentAdapters()
		{
			double aleftStationFromMap = 0;
			int apreviousElementId = 0;
			int anextElementId = 0;
			Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap = GetElementIDToUserDefinedStationDataMap(StationUnit);
			ProfileComponentAdapter[] profileComponentAdapters = new ProfileComponentAdapter[DomainElements.Count];
			for (int index = 0; index < DomainElements.Count; index++)
			{
				// True for every index that has a successor. With 3 elements, indices 0 and 1
				// receive the ids of elements 1 and 2, and index 2 gets 0, meaning no next
				// element.
				if (index <= DomainElements.Count - 2)
				{
					anextElementId = ((IDomainElement)DomainElements[index + 1]).Id;
				}
				else
				{
					anextElementId = 0;
				}
				IDomainElement elem = (IDomainElement)DomainElements[index];
				ProfileComponentAdapter pca = BuildProfileComponentAdapterImpl(elementIdToStationDataMap, elem, anextElementId, ref apreviousElementId, ref aleftStationFromMap);
				profileComponentAdapters[index] = pca;
			}

			return profileComponentAdapters;
		}

		/// <summary>
		/// Returns an empty map when the profile type has no StationingData field. Otherwise it
		/// reads the stationing collection rows of this profile into a map from element id to
		/// user-defined flag plus station.
		/// </summary>
		protected override Dictionary<int, ProfileUserDefinedStationData> GetElementIDToUserDefinedStationDataMap(Unit stationUnit)
		{
			Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap = new Dictionary<int, ProfileUserDefinedStationData>();

			if (DomainDataSet.DomainDataSetType().ModelingElementType(ModelingElementType.Profile).ModelingElementFieldTypeExists("StationingData", (int)ModelingElementType.Profile))
			{
				IField collectionField = DomainDataSet.ProfileManager.ModelingElementField("StationingData");

				ICollectionFieldListManager stationingDataCollection = ((ICollectionFieldListManager)collectionField.GetValue(ProfileSettingsElement.ProfileElementID));

				IField elementIDCollection = stationingDataCollection.Field("StationingData_ElementID");
				IField userDefinedStationCollection = stationingDataCollection.Field("StationingData_UserDefinedStation");
				IUnitizedField stationCollection = (IUnitizedField)stationingDataCollection.Field("StationingData_Station");

				// Sets the working unit before GetValues so the stations come back already
				// converted to the requested station unit.
				stationCollection.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(stationUnit);

				IDictionary elementIDValue = elementIDCollection.GetValues();
				IDictionary userDefinedStationValue = userDefinedStationCollection.GetValues();
				IDictionary stationValue = stationCollection.GetValues();

				// The three collections are joined on the shared row key. A row with any null
				// column is skipped. If two rows name the same element id, the one enumerated
				// later overwrites the earlier one.
				IDictionaryEnumerator index = elementIDValue.GetEnumerator();
				while (index.MoveNext())
				{
					object elementID = index.Value;
					int key = (int)index.Key;
					object userDefinedStation = userDefinedStationValue[key];
					object station = stationValue[key];

					if (elementID != null && userDefinedStation != null && station != null)
					{
						elementIdToStationDataMap[((int)elementID)] = new ProfileUserDefinedStationData((int)elementID, (bool)userDefinedStation, (double)station);
					}
				}
			}

			return elementIdToStationDataMap;
		}

		/// <summary>
		/// An element counts as valid only if its manager still holds it, its active flag is true
		/// and it is not a subbasin.
		/// </summary>
		protected virtual bool IsValidDomainElementImpl(IDomainElement domainElement, IDomainElementManager domainElementManager)
		{
			if (domainElementManager.Exists(domainElement.Id) && IsActive(domainElement) && domainElement.DomainElementTypeID !=
				(int)DomainElementType.SubBasin)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Scans AllDomainElements in order and collects consecutive valid elements into a run. An
		/// invalid element that is not a node link closes the current run; invalid node links are
		/// skipped without breaking it. Each closed run is trimmed and replaces DomainElements only
		/// if it is strictly longer. Example with DomainElements empty: conduit A, manhole B,
		/// conduit C, inactive manhole D, conduit E, manhole F. The first run A,B,C trims to B and
		/// is kept. The second run E,F trims to F, whose count of 1 does not beat 1, so
		/// DomainElements stays B.
		/// </summary>
		protected override void ValidateDomainElementList()
		{
			ArrayList reverseAllDomainElements = new ArrayList();
			ArrayList linksToRemove = new ArrayList();

			for (int i = 0; i < AllDomainElements.Count; i++)
			{
				IDomainElement currentDomainElement = (IDomainElement)AllDomainElements[i];
				IDomainElementManager manager = (IDomainElementManager)((IDomainElement)AllDomainElements[i]).Manager;

				if (IsValidDomainElementImpl(currentDomainElement, manager))
				{
					reverseAllDomainElements.Add(currentDomainElement);
				}
				else
				{
					if (currentDomainElement.DomainElementTypeID != (int)DomainElementType.NodeLink)
					{
						if (reverseAllDomainElements.Count > 0)
						{
							IDomainElement element1 = (IDomainElement)reverseAllDomainElements[0];
							// Drops at most one leading conduit, channel or pressure pipe, so the
							// run starts at a node.
							if (element1.DomainElementTypeID == (int)DomainElementType.ConduitElementManager || element1.DomainElementTypeID == (int)DomainElementType.ChannelElementManager || element1.DomainElementTypeID == (int)DomainElementType.PressurePipeElementManager) //Conduits, Channels or PressurePipes 
							{
								reverseAllDomainElements.RemoveAt(0);
							}
						}

						if (reverseAllDomainElements.Count > 0)
						{
							int endKey = reverseAllDomainElements.Count - 1;
							// Walks back past trailing node links to reach the last other element.
							// It stops at index 0, so a run made only of node links is never
							// indexed below zero.
							for (; ((IDomainElement)reverseAllDomainElements[endKey]).DomainElementTypeID == (int)DomainElementType.NodeLink && endKey > 0; --endKey) { }

							IDomainElement element2 = (IDomainElement)reverseAllDomainElements[endKey];
							// Drops at most one trailing conduit, channel or pressure pipe. Node
							// links after it stay in the run and are handled by the dangling check
							// below.
							if (element2.DomainElementTypeID == (int)DomainElementType.ConduitElementManager || element2.DomainElementTypeID == (int)DomainElementType.ChannelElementManager || element2.DomainElementTypeID == (int)DomainElementType.PressurePipeElementManager) //Conduits, Channels or PressurePipes 
							{
								reverseAllDomainElements.RemoveAt(endKey);
							}
						}

						#region remove dangling nodelink elements
						// Candidates are only collected in this loop and removed afterwards,
						// because removing from an ArrayList while enumerating it with foreach
						// throws InvalidOperationException.
						foreach (IDomainElement ade in reverseAllDomainElements)
						{
							if (ade.DomainElementTypeID == (int)DomainElementType.NodeLink)
							{
								IField fromTopologyField1 = DomainDataSet.DomainElementManager((int)DomainElementType.NodeLink).DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
								// A from-reference of 0 means the node link points at nothing. A
								// non-zero reference must name an element inside this same run,
								// not just anywhere in the network.
								int fromID = (int)fromTopologyField1.GetValue(ade.Id);

								//if there is no fromID this is a dangling cross section. Remove it
								if (fromID == 0)
								{
									linksToRemove.Add(ade);
								}
								else
								{
									//if not found to dangling X-Sections, then remove
									bool fromFound = false;
									foreach (IDomainElement ade2 in reverseAllDomainElements)
									{
										if (ade2.Id == fromID)
										{
											fromFound = true;
											break;
										}
									}
									if (!fromFound)
									{
										linksToRemove.Add(ade);
									}
								}
							}
						}

						foreach (IDomainElement ade in linksToRemove)
						{
							reverseAllDomainElements.Remove(ade);
						}
						// Cleared so that links flagged in this run are not removed again from a
						// later run.
						linksToRemove.Clear();
						#endregion

						// Strictly greater, so on a tie the earlier run or the existing
						// DomainElements wins. Clone is needed because the run list is cleared
						// right after and reused for the next run.
						if (reverseAllDomainElements.Count > DomainElements.Count)
						{
							DomainElements = (ArrayList)reverseAllDomainElements.Clone();
						}

						reverseAllDomainElements.Clear();
					}
				}
			}
			// The loop closes a run only when it meets an invalid element, so a run that reaches
			// the end of the list is trimmed and compared here with the same steps.
			if (reverseAllDomainElements.Count > 0)
			{
				IDomainElement element1 = (IDomainElement)reverseAllDomainElements[0];
				if (element1.DomainElementTypeID == (int)DomainElementType.ConduitElementManager || element1.DomainElementTypeID == (int)DomainElementType.ChannelElementManager || element1.DomainElementTypeID == (int)DomainElementType.PressurePipeElementManager) //Conduits, Channels or PressurePipes 
				{
					reverseAllDomainElements.RemoveAt(0);
				}
			}

			if (reverseAllDomainElements.Count > 0)
			{
				int endKey = reverseAllDomainElements.Count - 1;
				for (; ((IDomainElement)reverseAllDomainElements[endKey]).DomainElementTypeID == (int)DomainElementType.NodeLink && endKey > 0; --endKey) { }

				IDomainElement element2 = (IDomainElement)reverseAllDomainElements[endKey];
				if (element2.DomainElementTypeID == (int)DomainElementType.ConduitElementManager || element2.DomainElementTypeID == (int)DomainElementType.ChannelElementManager || element2.DomainElementTypeID == (int)DomainElementType.PressurePipeElementManager) //Conduits, Channels or PressurePipes 
				{
					reverseAllDomainElements.RemoveAt(endKey);
				}
			}

			#region remove dangling nodelink elements
			foreach (IDomainElement ade in reverseAllDomainElements)
			{
				if (ade.DomainElementTypeID == (int)DomainElementType.NodeLink)
				{
					IField fromTopologyField1 = DomainDataSet.DomainElementManager((int)DomainElementType.NodeLink).DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
					int fromID = (int)fromTopologyField1.GetValue(ade.Id);

					//if there is no fromID this is a dangling cross section. Remove it
					if (fromID == 0)
					{
						linksToRemove.Add(ade);
					}
					else
					{
						//if not found to dangling X-Sections, then remove
						bool fromFound = false;
						foreach (IDomainElement ade2 in reverseAllDomainElements)
						{
							if (ade2.Id == fromID)
							{
								fromFound = true;
								break;
							}
						}
						if (!fromFound)
						{
							linksToRemove.Add(ade);
						}
					}
				}
			}

			foreach (IDomainElement ade in linksToRemove)
			{
				reverseAllDomainElements.Remove(ade);
			}
			#endregion
			if (reverseAllDomainElements.Count > DomainElements.Count)
			{
				DomainElements = (ArrayList)reverseAllDomainElements.Clone();
			}
		}

		/// <summary>
		/// Reads the boolean active flag from the element's active-topology field. This builder and
		/// IsValidDomainElementImpl both depend on it.
		/// </summary>
		protected override bool IsActive(IDomainElement el)
		{
			Syrofen.Support.Support.IField isActiveField = el.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

			bool isActive = (bool)isActiveField.GetValue(el.Id);

			return isActive;
		}

		/// <summary>
		/// Factory hook. It is called only once per builder, by the lazy NodeResultProfileAdapter
		/// property.
		/// </summary>
		protected virtual INodeResultProfileAdapter NewNodeResultProfileAdapter()
		{
			return new GVFNodeResultProfileAdapter();
		}

		/// <summary>
		/// Factory hook. It is called only once per builder, by the lazy LinkResultProfileAdapter
		/// property.
		/// </summary>
		protected virtual ILinkResultProfileAdapter NewLinkResultProfileAdapter()
		{
			return new GVFNodeResultProfileAdapter();
		}

		protected override bool SupportsEGL
		{
			get { return true; }
		}

		/// <summary>
		/// Created on first access, then the same instance is handed to every node adapter built by
		/// GetAdapter.
		/// </summary>
		protected INodeResultProfileAdapter NodeResultProfileAdapter
		{
			get
			{
				if (m_NodeResultProfileAdapter == null)
				{
					m_NodeResultProfileAdapter = NewNodeResultProfileAdapter();
				}
				return m_NodeResultProfileAdapter;
			}
		}

		/// <summary>
		/// Created on first access, then the same instance is handed to every pressure pipe, pond
		/// and channel adapter.
		/// </summary>
		protected ILinkResultProfileAdapter LinkResultProfileAdapter
		{
			get
			{
				if (m_LinkResultProfileAdapter == null)
				{
					m_LinkResultProfileAdapter = NewLinkResultProfileAdapter();
				}
				return m_LinkResultProfileAdapter;
			}
		}

		#endregion Protected Methods 

		#region Private Methods (1) 

		private IField GetResultField(string aname, string aresultRecordTypeName, IDomainElement domainElement)
		{
			return ((IDomainElementManager)domainElement.Manager).ResultField(aname, aresultRecordTypeName);
		}

		#endregion Private Methods 

		/// <summary>
		/// Backing fields for the lazy properties; both stay null until first read.
		/// </summary>
		INodeResultProfileAdapter m_NodeResultProfileAdapter = null;
		ILinkResultProfileAdapter m_LinkResultProfileAdapter = null;
	}


	/// <summary>
	/// Multi-pick profile selection for storm sewer networks. Subbasins are not treated as link
	/// types, and inactive nodes are refused both as picks and as path nodes.
	/// </summary>
	public class StormSewerProfileSelectionMultiplePick : Syrofen.Mapping.Support.ProfileSelectionMultiplePick
	{
		#region Constructors (1) 

		public StormSewerProfileSelectionMultiplePick(IDomainProject adomainproject, HmIDCollection acurrentSelection, HmIDCollection profileWaypoints, Syrofen.Mapping.Support.IFeatureManager afeaturemanager, Syrofen.Mapping.Support.IProfileShortestPathHelper profileShortestPathHelper, HmIDCollection polygonTypeIdsThatParticipateInNetwork)
			: base(adomainproject, acurrentSelection, profileWaypoints, afeaturemanager, profileShortestPathHelper, polygonTypeIdsThatParticipateInNetwork)
		{
		}

		#endregion Constructors 

		#region Protected Methods (4) 

		/// <summary>
		/// Runs after the base call so the subbasin removal applies to the type set the base has
		/// just filled, instead of being overwritten by it.
		/// </summary>
		protected override void CacheDomainElementTypeIds(HmIDCollection polygonTypeIdsThatParticipateInNetwork)
		{
			base.CacheDomainElementTypeIds(polygonTypeIdsThatParticipateInNetwork);
			LinkTypes.Remove((int)Syrofen.Domain.DomainElementType.SubBasin);
		}

		/// <summary>
		/// Only in Add mode is an inactive node rejected before the base check. Links, and picks in
		/// other selection modes, go straight to the base validation.
		/// </summary>
		protected override bool ValidatePick(int id)
		{
			if (SelectionMode == Syrofen.Mapping.Support.MultiPickSelectionMode.Add && IsNode(id) && !IsActive(id))
			{
				return false;
			}

			return base.ValidatePick(id);
		}

		/// <summary>
		/// An inactive node is invalid whatever the base would decide. Active nodes still have to
		/// pass the base rules.
		/// </summary>
		protected override bool IsValidNode(int id)
		{
			if (!IsActive(id))
			{
				return false;
			}

			return base.IsValidNode(id);
		}

		#endregion Protected Methods 

		#region Private Methods (1) 

		/// <summary>
		/// Finds the active-flag field for the element's own type id, then reads that element's
		/// value and casts it to bool.
		/// </summary>
		private bool IsActive(int id)
		{
			IField isActiveField = IsActiveField(GetDomainElementTypeId(id));
			return (bool)isActiveField.GetValue(id);
		}

		#endregion Private Methods 

	}


}
