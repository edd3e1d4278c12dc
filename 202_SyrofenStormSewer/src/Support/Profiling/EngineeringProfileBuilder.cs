using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;
using Steema.TeeChart.Styles;

namespace Syrofen.StormSewer.Support.Profiling
{
	/// <summary>
	/// An abstract class to common tasks done by all profile builders.
	/// </summary>
	public abstract class EngineeringProfileBuilder : IEngineeringProfileBuilder
	{
		#region Non-static Fields

		/// <summary>
		/// Collection containing valid profile element IDs.
		/// </summary>
		private HmIDCollection m_ElementIDs = null;

		/// <summary>
		/// The project containing the profile.
		/// </summary>
		private IDomainProject m_DomainProject = null;

		private Hashtable m_ElementIDToComponentAdapterMap;

		private int m_profileId;

		private bool m_adaptersAreLeftToRight = true;

		private bool m_ignoreUserDefinedStations;

		private INodeResultProfileAdapter m_NodeResultProfileAdapter;

		private ILinkResultProfileAdapter m_LinkResultProfileAdapter;

		#endregion Non-static Fields

		#region Constructors

		/// <summary>
		/// This will create a new instance of an engineering profile builder
		/// so that it will be easier for developers to render a profile.
		/// </summary>
		/// <param name="domainProject">The project that will have its profile controlled.</param>
		/// <param name="elementIDs">The elements that make up the profile.</param>
		/// <param name="profileId">Id of the profile</param>
		public EngineeringProfileBuilder(IDomainProject domainProject, HmIDCollection elementIDs, int profileId) :
			this(domainProject, elementIDs, profileId, false)
		{
		}

		/// <summary>
		/// This will create a new instance of an engineering profile builder
		/// so that it will be easier for developers to render a profile.
		/// </summary>
		/// <param name="domainProject">The project that will have its profile controlled.</param>
		/// <param name="elementIDs">The elements that make up the profile.</param>
		/// <param name="profileId">Id of the profile</param>
		/// <param name="ignoreUserDefinedStations">Whether user defined stationing information should be ignored.</param>
		public EngineeringProfileBuilder
			(IDomainProject domainProject, HmIDCollection elementIDs, int profileId, bool ignoreUserDefinedStations)
		{
			m_DomainProject = domainProject;
			// ValidateDomainElementList reads DomainProject, so m_DomainProject must be assigned
			// before this line.
			m_ElementIDs = ValidateDomainElementList(elementIDs);
			m_profileId = profileId;
			m_ignoreUserDefinedStations = ignoreUserDefinedStations;

			// The map is sized from the validated list. InitializeProfileComponentAdapters needs
			// both the list and the map, so it must run last.
			m_ElementIDToComponentAdapterMap = new Hashtable(ElementIDs.Count);
			// This passes the ignore flag as useUserDefinedStationing. The parameter is unused,
			// and the method reads IgnoreUserDefinedStations instead.
			InitializeProfileComponentAdapters(ignoreUserDefinedStations);
		}

		#endregion Constructors

		#region IProfileBuilder Members

		/// <summary>
		/// For a particular element in this profile, return 
		/// a value for a specific field. 
		/// For example, you can get the data for an invert's
		/// elevation.
		/// </summary>
		/// <param name="field">Field type to get.</param>
		/// <param name="domainElementID">The domain object to get it from.</param>
		/// <returns>Current field value.</returns>
		public double GetValue(ProfileFieldType field, int domainElementID)
		{
			ProfileComponentAdapter adapter = null;
			// An id outside the validated profile, or one dropped during validation, gives NaN
			// instead of an exception.
			if (false == ElementIDToComponentAdapterMap.Contains(domainElementID))
			{
				return double.NaN;
			}

			adapter = (ProfileComponentAdapter)ElementIDToComponentAdapterMap[domainElementID];
			switch (field)
			{
				case ProfileFieldType.LeftTopInvertElevation :
					return adapter.ProfileComponent.LeftTopElevation;

				case ProfileFieldType.RightTopInvertElevation :
					return adapter.ProfileComponent.RightTopElevation;

				case ProfileFieldType.LeftBottomInvertElevation :
					return adapter.ProfileComponent.LeftInvert;

				case ProfileFieldType.RightBottomInvertElevation :
					return adapter.ProfileComponent.RightInvert;

				case ProfileFieldType.GroundElevation :
					return adapter.ProfileComponent.GroundSingleElevation;

				case ProfileFieldType.Rise :
				{
					// Links report their own rise. For nodes the rise is derived, for example a
					// top of 105.0 and an invert of 98.5 give a rise of 6.5.
					if (IsLinkType(domainElementID))
					{
						LinkProfileComponentAdapterBase linkAdapter = adapter as LinkProfileComponentAdapterBase;
						return linkAdapter.Rise;
					}

					NodeProfileComponentAdapterBase nodeAdapter = adapter as NodeProfileComponentAdapterBase;
					return nodeAdapter.TopElevation - nodeAdapter.InvertElevation;
				}

				case ProfileFieldType.Length :
				{
					StormSewerProfileComponentAdapterBase stormProfileAdapter = adapter as StormSewerProfileComponentAdapterBase;
					return stormProfileAdapter.Length;
				}

				case ProfileFieldType.LeftStation :
				{
					StormSewerProfileComponentAdapterBase stormProfileAdapter = adapter as StormSewerProfileComponentAdapterBase;
					return stormProfileAdapter.LeftStation;
				}

				case ProfileFieldType.RightStation :
				{
					StormSewerProfileComponentAdapterBase stormProfileAdapter = adapter as StormSewerProfileComponentAdapterBase;
					return stormProfileAdapter.RightStation;
				}

				case ProfileFieldType.CenterOfStructure :
				{
					StormSewerProfileComponentAdapterBase stormProfileAdapter = adapter as StormSewerProfileComponentAdapterBase;
					return stormProfileAdapter.GetCenterOfStructure();
				}

				case ProfileFieldType.SignedLength :
				{
					StormSewerProfileComponentAdapterBase stormProfileAdapter = adapter as StormSewerProfileComponentAdapterBase;
					return stormProfileAdapter.SignedLength;
				}

				case ProfileFieldType.EdgeToEdgeLength :
				{
					LinkProfileComponentAdapterBase linkProfileAdapter = adapter as LinkProfileComponentAdapterBase;
					return linkProfileAdapter.EdgeToEdgeLength;
				}

				default :
					return double.NaN;
			}
		}

		/// <summary>
		/// Call this to get all the points you need to draw a hydraulic grade
		/// line, etc. on a profile. This function only returns the points
		/// for one element in the profile.
		/// </summary>
		/// <param name="field">The profile graphical item you are requesting.</param>
		/// <param name="domainElementID">This is a graphical graph within a profile.</param>
		/// <param name="timeStepIndex">Which time step to show the points for.</param>
		/// <returns>Array of points to draw.</returns>
		public GeometryPointCollection GetValues(ProfileFieldType field, int domainElementID, int timeStepIndex)
		{
			ProfileComponentAdapter adapter = null;
			GeometryPointCollection leftPoints = new GeometryPointCollection();
			GeometryPointCollection rightPoints = new GeometryPointCollection();

			// An element with no adapter gives an empty collection, never null.
			if (false == ElementIDToComponentAdapterMap.Contains(domainElementID))
			{
				return rightPoints;
			}

			adapter = (ProfileComponentAdapter)ElementIDToComponentAdapterMap[domainElementID];
			switch (field)
			{
				case ProfileFieldType.HydraulicGrade :
				{
					adapter.ApplyRendatiaPointsAtTime(timeStepIndex, AdaptersAreLeftToRight, leftPoints, rightPoints);
					break;
				}

				case ProfileFieldType.HydraulicGradeMax :
				{
					// The max RENDATIA is drawn into a throwaway TeeChart line series and then copied
					// point by point into geometry points.
					Steema.TeeChart.Styles.Line maxHgls = new Line();
					maxHgls.Pointer.Visible = false;
					adapter.ApplyMaxRendatiaPoints(maxHgls, DomainProject.DomainDataSet);
					rightPoints = new GeometryPointCollection(maxHgls.Count);
					for (int i = 0; i < maxHgls.Count; i ++)
					{
						rightPoints.Add(new GeometryPoint(maxHgls.XValues[i], maxHgls.YValues[i]));
					}
					break;
				}

				case ProfileFieldType.EnergyGrade :
				{
					adapter.ApplyEglPointsAtTime(timeStepIndex, AdaptersAreLeftToRight, ref rightPoints);
					break;
				}

				case ProfileFieldType.GroundElevation :
				{
					// Ground points are returned straight away and skip the left and right point
					// handling.
					return new GeometryPointCollection(adapter.ProfileComponent.GroundPoints);
				}
			}

			// Fields not handled by the switch return the empty rightPoints. For HydraulicGrade
			// only rightPoints is returned, and leftPoints is dropped.
			return rightPoints;
		}

		/// <summary>
		/// Does this structure show up as if looking at it from the outfall side,
		/// or does it have side width, etc.
		/// </summary>
		/// <param name="domainElementID"></param>
		/// <returns>Boolean, this structure have non zero side width. False for pipes, conduits, channels.</returns>
		public bool ShouldStructureDrawSides(int domainElementID)
		{
			DomainElementType type = (DomainElementType)this.DomainProject.DomainDataSet.DomainElementTypeID(domainElementID);
			switch (type)
			{
				case DomainElementType.PressurePipeElementManager :
				case DomainElementType.ConduitElementManager :
				case DomainElementType.ChannelElementManager :

				{
					return false;
				}
				default :
				{
					return true;
				}
			}
		}

		/// <summary>
		/// Is this element type a type that has a rise property.
		/// </summary>
		/// <param name="domainElementID">The element to check.</param>
		/// <returns>Boolean, true if it has rise value.</returns>
		public bool IsLinkType(int domainElementID)
		{
			DomainElementType type = (DomainElementType)this.DomainProject.DomainDataSet.DomainElementTypeID(domainElementID);
			switch (type)
			{
				case DomainElementType.PressurePipeElementManager :
				case DomainElementType.ConduitElementManager :
				case DomainElementType.PondElementManager :
				case DomainElementType.ChannelElementManager :
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The valid ids for this profile.
		/// </summary>
		public HmIDCollection ValidElementIDs
		{
			get
			{
				return m_ElementIDs;
			}
		}

		/// <summary>
		/// The profile id for this profile builder.
		/// </summary>
		public int ProfileID
		{
			get
			{
				return m_profileId;
			}
		}

		#endregion

		/// <summary>
		/// This function is called to create an adapter to convert
		/// domain data into a format that will work well with ProfileViewer.
		/// </summary>
		/// <param name="domainElementId">Element i.d. to get an adapter for.</param>
		/// <param name="aDomainProject">The project that this data lives in.</param>
		/// <param name="aLeftStation">The previous station.</param>
		/// <returns>An adapter class that can be used to get a profile element's data and convert it into a format ProfileViewer can use.</returns>
		protected virtual ProfileComponentAdapter GetAdapter(
			int domainElementId,
			IDomainProject aDomainProject,
			double aLeftStation,
			int aPreviousElementId,
			int aNextElementId,
			Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
		{
			DomainElementType type = (DomainElementType)DomainProject.DomainDataSet.DomainElementTypeID(domainElementId);
			switch (type)
			{
				case DomainElementType.PressurePipeElementManager:
					return new PressurePipeProfileComponentAdapter(
						domainElementId, aDomainProject, this.LinkResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.ManholeElementManager:
					return new ManholeProfileComponentAdapter(
						domainElementId, aDomainProject, this.NodeResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.CrossSectionNodeElementManager:
					return new CrossSectionProfileComponentAdapter(
						domainElementId, aDomainProject, this.NodeResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.Transition:
					return new HeadwallProfileComponentAdapter(
						domainElementId, aDomainProject, this.NodeResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.OutfallElementManager:
					return new OutfallProfileComponentAdapter(
						domainElementId, aDomainProject, this.NodeResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.CatchBasinElementManager:
					return new CatchBasinProfileComponentAdapter(
						domainElementId, aDomainProject, this.NodeResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.JunctionChamberElementManager:
					return new JunctionChamberProfileComponentAdapter(
						domainElementId, aDomainProject, this.NodeResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.WetWellElementManager:
					return new WetWellProfileComponentAdapter(
						domainElementId, aDomainProject, this.NodeResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.PumpElementManager:
				case DomainElementType.PrimePump:
					return new PumpProfileComponentAdapter(
						domainElementId, aDomainProject, this.NodeResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.VariableSpeedPumpBatteryElementManager:
					return new PumpBatteryProfileComponentAdapter(
						domainElementId, aDomainProject, this.NodeResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.PressureJunctionElementManager:
					return new PressureJunctionProfileComponentAdapter(
						domainElementId, aDomainProject, this.NodeResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.AirValveElementManager:
					return new AirValveProfileComponentAdapter(
						domainElementId, aDomainProject, this.NodeResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.PondOutletStructureElementManager:
					return new PondOutletProfileComponentAdapter(
						domainElementId, aDomainProject, this.NodeResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.PondElementManager:
					return new PondProfileComponentAdapter(
						domainElementId, aDomainProject, this.LinkResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.ChannelElementManager:
					return new ChannelProfileComponentAdapter(
						domainElementId, aDomainProject, this.LinkResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);

				case DomainElementType.TapNodeElementManager:
					return new TapNodeProfileComponentAdapter(
						domainElementId, aDomainProject, this.NodeResultProfileAdapter,
						aLeftStation, aPreviousElementId, aNextElementId, elementIdToStationDataMap);
			}

			// Types with no adapter give null. InitializeProfileComponentAdapterImpl reads
			// adapter.ProfileComponent for non-tap types, so such an element must not reach it.
			return null;
		}

		/// <summary>
		/// Returns the longest stretch of valid elements from the given ids.
		/// </summary>
		/// <param name="elementIds"></param>
		/// <returns></returns>
		protected HmIDCollection ValidateDomainElementList(HmIDCollection elementIds)
		{
			HmIDCollection safeStretch = new HmIDCollection();
			HmIDCollection lastBestStretch = new HmIDCollection();

			for (int i = 0; i < elementIds.Count; i ++)
			{
				int currentID = elementIds[i];
				// Ids below 1 are skipped and do not break the current stretch.
				if (currentID < 1)
				{
					continue;
				}

				// Ids missing from the data set are skipped in the same way, without ending the
				// stretch.
				if (false == DomainProject.DomainDataSet.Exists(currentID))
				{
					continue;
				}

				DomainElementType type = (DomainElementType)DomainProject.DomainDataSet.DomainElementTypeID(currentID);
				if (IsValidDomainElementImpl(currentID))
				{
					// Add a valid element.
					safeStretch.Add(currentID);
					continue;
				}

				// An invalid tap is skipped without ending the stretch, so a tap between two valid
				// elements does not split them into separate runs.
				if (type == DomainElementType.TapNodeElementManager)
				{
					// Don't start a new island on taps.
					continue;
				}

				// An invalid, non-tap element ends the current stretch. It is trimmed, compared
				// with the best stretch so far, and then cleared so a new stretch can start.
				if (safeStretch.Count > 0)
				{
					// Clean off the first element, if it's a link.
					type = (DomainElementType)DomainProject.DomainDataSet.DomainElementTypeID(safeStretch[0]);

					if (type == DomainElementType.PressurePipeElementManager
						|| type == DomainElementType.ConduitElementManager
						|| type == DomainElementType.ChannelElementManager)
					{
						// Removing the leading link leaves the stretch starting on a node. For
						// example, a stretch of pipe, manhole, pipe, manhole becomes manhole,
						// pipe, manhole.
						safeStretch.RemoveAt(0);
					}
				}

				if (safeStretch.Count > 0)
				{
					// Clean off the last element, if it's a link.
					int last = safeStretch.Count - 1;
					// Walk back over trailing taps so the link check looks at the last non-tap
					// element. The loop stops at index 0 even if that is a tap, so a stretch made
					// only of taps is never emptied by this step.
					for (; DomainProject.DomainDataSet.DomainElementTypeID(safeStretch[last]) == (int)DomainElementType.TapNodeElementManager && last > 0; last--)
					{}
					type = (DomainElementType)DomainProject.DomainDataSet.DomainElementTypeID(safeStretch[last]);

					if (type == DomainElementType.PressurePipeElementManager
						|| type == DomainElementType.ConduitElementManager
						|| type == DomainElementType.ChannelElementManager)
					{
						safeStretch.RemoveAt(last);
					}
				}

				// Only a strictly longer stretch replaces the best one, so among equal lengths the
				// earliest stretch wins.
				if (safeStretch.Count > lastBestStretch.Count)
				{
					// The stretch is cloned because safeStretch is cleared and reused for the next
					// run.
					lastBestStretch = (HmIDCollection)safeStretch.Clone();
				}

				safeStretch.Clear();
			}

			// The loop only closes a stretch when it reaches an invalid element, so the run still
			// open after the last id must be trimmed and compared here. Otherwise a list that ends
			// in valid elements would never be kept.
			if (safeStretch.Count > 0)
			{
				// This is for the last stretch made.
				// Clean off the first element, if it's a link.
				DomainElementType type = (DomainElementType)DomainProject.DomainDataSet.DomainElementTypeID(safeStretch[0]);

				if (type == DomainElementType.PressurePipeElementManager
					|| type == DomainElementType.ConduitElementManager
					|| type == DomainElementType.ChannelElementManager)
				{
					safeStretch.RemoveAt(0);
				}
			}

			if (safeStretch.Count > 0)
			{
				// This is for the last stretch made.
				// Clean off the last element, if it's a link.
				int last = safeStretch.Count - 1;
				for (; DomainProject.DomainDataSet.DomainElementTypeID(safeStretch[last]) == (int)DomainElementType.TapNodeElementManager && last > 0; last--)
				{}

				DomainElementType type = (DomainElementType)DomainProject.DomainDataSet.DomainElementTypeID(safeStretch[last]);

				if (type == DomainElementType.PressurePipeElementManager
					|| type == DomainElementType.ConduitElementManager
					|| type == DomainElementType.ChannelElementManager)
				{
					safeStretch.RemoveAt(last);
				}
			}

			if (safeStretch.Count > lastBestStretch.Count)
			{
				lastBestStretch = (HmIDCollection)safeStretch.Clone();
			}

			// Clean off any extra taps that don't have a link.
			HmIDCollection remove = new HmIDCollection();
			IDomainElementManager taps = DomainProject.DomainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager);
			// A tap stays only if its reference link also survived in the best stretch. Removals
			// are gathered first and applied afterwards because the collection cannot be changed
			// while it is being enumerated.
			foreach (int topologyTapID in lastBestStretch)
			{
				DomainElementType type = (DomainElementType)DomainProject.DomainDataSet.DomainElementTypeID(topologyTapID);
				if (type == DomainElementType.TapNodeElementManager)
				{
					IField field = taps.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
					int tapRefLink = (int)field.GetValue(topologyTapID);

					if (false == lastBestStretch.Contains(tapRefLink))
					{
						remove.Add(topologyTapID);
					}
				}
			}

			foreach (int id in remove)
			{
				lastBestStretch.Remove(id);
			}

			return lastBestStretch;
		}

		/// <summary>
		/// This function determines if a domain element can be placed on a profile.
		/// </summary>
		/// <param name="domainElementID">i.d. of the element to check.</param>
		/// <returns>Boolean, true if element can be on a profile.</returns>
		protected bool IsValidDomainElementImpl(int domainElementID)
		{
			if (DomainProject.DomainDataSet.Exists(domainElementID))
			{
				int domainElementTypeID = DomainProject.DomainDataSet.DomainElementTypeID(domainElementID);
				IDomainElementManager manager = DomainProject.DomainDataSet.DomainElementManager(domainElementTypeID);

				// Cross-section shapes are never valid profile elements, even when they are
				// active.
				if (IsActive(domainElementID, manager) && manager.DomainElementType().Id != (int)DomainElementType.XSectionShape)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Is the element active in the active topology.
		/// </summary>
		/// <param name="domainElementID">i.d. of the element to check.</param>
		/// <param name="manager">The manager of the element's type.</param>
		/// <returns>Boolean, true if the element is active.</returns>
		protected bool IsActive(int domainElementID, IDomainElementManager manager)
		{
			// This cast assumes the active-topology field always holds a bool for this element.
			bool isActive = (bool)manager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology").GetValue(domainElementID);
			return isActive;
		}

		/// <summary>
		/// Allow derived classes to use different types of adapters.
		/// </summary>
		/// <returns>An adapter of node data.</returns>
		protected virtual INodeResultProfileAdapter NewNodeResultProfileAdapter()
		{
			return new GVFNodeResultProfileAdapter();
		}

		/// <summary>
		/// Allow derived classes to use different types of adapters.
		/// </summary>
		/// <returns>An adapter of link data.</returns>
		protected virtual ILinkResultProfileAdapter NewLinkResultProfileAdapter()
		{
			return new GVFNodeResultProfileAdapter();
		}

		/// <summary>
		/// Creates the adapter and advances the running station. Taps do not move the station or
		/// the previous element, so they sit on their reference link without shifting later
		/// elements.
		/// </summary>
		private ProfileComponentAdapter InitializeProfileComponentAdapterImpl(
			Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
			int domainElementID, int nextElementID, ref int previousElementID, ref double currentStation)
		{
			ProfileComponentAdapter adapter =
				GetAdapter(domainElementID, DomainProject, currentStation, previousElementID, nextElementID, elementIdToStationDataMap);

			// Only the first adapter for an id is kept in the map, but later duplicates still
			// advance the station.
			if (false == ElementIDToComponentAdapterMap.Contains(domainElementID))
			{
				ElementIDToComponentAdapterMap.Add(domainElementID, adapter);
			}

			DomainElementType type = (DomainElementType)DomainProject.DomainDataSet.DomainElementTypeID(domainElementID);
			if (type != DomainElementType.TapNodeElementManager)
			{
				currentStation = adapter.ProfileComponent.RightStation;
				previousElementID = domainElementID;
			}

			return adapter;
		}

		private void InitializeProfileComponentAdapters(bool useUserDefinedStationing)
		{
			double currentStation = 0.0;
			int previousElementID = 0;
			int nextElementID = 0;

			// Get the stationing data if not told to ignore it.
			Dictionary<int, ProfileUserDefinedStationData> elementIDToUserDefinedStationDataMap;
			if (IgnoreUserDefinedStations)
			{
				elementIDToUserDefinedStationDataMap = new Dictionary<int, ProfileUserDefinedStationData>();
			}
			else
			{
				elementIDToUserDefinedStationDataMap = GetElementIDToUserDefinedStationDataMap();
			}

			List<ProfileComponentAdapter> adapters = new List<ProfileComponentAdapter>();

			HmIDCollection tapsWithRefLink = new HmIDCollection();
			HmIDCollection allTapsWithRefLink = new HmIDCollection();
			for (int index = 0; index < ElementIDs.Count; index++)
			{
				// The last element has no next element and gets 0.
				if (index <= ElementIDs.Count - 2)
				{
					nextElementID = ElementIDs[index + 1];
				}
				else
				{
					nextElementID = 0;
				}

				int curId = ElementIDs[index];
				ProfileComponentAdapter adapter = InitializeProfileComponentAdapterImpl(
					elementIDToUserDefinedStationDataMap, curId, nextElementID,
					ref previousElementID, ref currentStation);
				adapters.Add(adapter);

				// Taps whose reference link is this link are placed right after it. They are also
				// added to the profile's selection set, so the set persists them.
				if (IsLinkType(curId))
				{
					// check for taps with this as a reference link.
					tapsWithRefLink = TapsWithReferenceLink(curId);

					// Need to append these to our list with taps as a 
					// reference.
					ISelectionSet selectionSet = (ISelectionSet)DomainProject.DomainDataSet.SelectionSetManager.Element(ProfileID);
					IEditField setField = selectionSet.SelectionSetField("SelectionSetElementIDs") as IEditField;

					HmIDCollection currList = new HmIDCollection();
					// If the profile id is 0 or no longer exists, currList stays empty and the set
					// is not written.
					if (ProfileID > 0 && DomainDataSet.Exists(ProfileID))
					{
						currList = (HmIDCollection)setField.GetValue(ProfileID);
					}

					foreach (int relatedTapId in tapsWithRefLink)
					{
						if (false == ElementIDs.Contains(relatedTapId))
						{
							adapter = InitializeProfileComponentAdapterImpl(
								elementIDToUserDefinedStationDataMap, relatedTapId, nextElementID,
								ref previousElementID, ref currentStation);
							adapters.Add(adapter);
							allTapsWithRefLink.Add(relatedTapId);
						}

						// Add tap to set.
						if (false == currList.Contains(relatedTapId) && ProfileID > 0 && DomainDataSet.Exists(ProfileID))
						{
							currList.Add(relatedTapId);
							setField.SetValue(ProfileID, currList);
						}
					}
				}
			}

			// This uses the taps gathered for every link processed. ElementIDs is appended here
			// so the list is not changed during the loop above.
			foreach (int relatedTapId in allTapsWithRefLink)
			{
				if (false == ElementIDs.Contains(relatedTapId))
				{
					ElementIDs.Add(relatedTapId);
				}
			}

			AdaptersAreLeftToRight = AreAdaptersLeftToRight(adapters);
		}

		protected bool AreAdaptersLeftToRight(List<ProfileComponentAdapter> adapters)
		{
			// The profile runs right to left only when the last adapter's center lies before the
			// first one's. Fewer than two adapters count as left to right.
			if (adapters.Count >= 2 && adapters[adapters.Count - 1].GetCenterOfStructure() < adapters[0].GetCenterOfStructure())
			{
				return false;
			}

			return true;
		}


		/// <summary>
		/// Create a dictionary that maps the element id to the station data.
		/// </summary>
		/// <returns></returns>
		private Dictionary<int, ProfileUserDefinedStationData> GetElementIDToUserDefinedStationDataMap()
		{
			Dictionary<int, ProfileUserDefinedStationData> elementId2StationDataMap = new Dictionary<int, ProfileUserDefinedStationData>();

			// Check if Stationing Data Field is supported.
			if (DomainProject.DomainDataSet.DomainDataSetType().ModelingElementType(ModelingElementType.Profile)
				.ModelingElementFieldTypeExists("StationingData", (int)ModelingElementType.Profile))
			{
				// An id of 0 or below, or one that no longer exists, gives no user-defined stations.
				if (ProfileID <= 0 || false == DomainDataSet.Exists(ProfileID))
				{
					return elementId2StationDataMap;
				}

				IField field = DomainProject.DomainDataSet.ProfileManager
					.ModelingElementField("StationingData");

				ICollectionFieldListManager cfListManager = (ICollectionFieldListManager)field.GetValue(ProfileID);

				IField elementIDField = cfListManager.Field("StationingData_ElementID");
				IField userDefinedStationField = cfListManager.Field("StationingData_UserDefinedStation");
				IField userDefinedStation = cfListManager.Field("StationingData_Station");

				IDictionary elementIDs = elementIDField.GetValues();
				IDictionary userDefinedStationFlags = userDefinedStationField.GetValues();
				IDictionary userDefinedStations = userDefinedStation.GetValues();

				IDictionaryEnumerator enumerator = elementIDs.GetEnumerator();
				while (enumerator.MoveNext())
				{
					object elementId = enumerator.Value;
					object userDefinedStationIsSet = userDefinedStationFlags[enumerator.Key];
					object stationingValue = userDefinedStations[enumerator.Key];

					// A row is only used when its element id, flag and station are all set. A
					// repeated element id overwrites the earlier entry.
					if (elementId != null && userDefinedStationIsSet != null && stationingValue != null)
					{
						elementId2StationDataMap[(int)elementId] =
							new ProfileUserDefinedStationData((int)elementId, (bool)userDefinedStationIsSet, (double)stationingValue);
					}
				}
			}

			return elementId2StationDataMap;
		}

		/// <summary>
		/// Finds the taps that use the given element as their reference link.
		/// </summary>
		/// <param name="domainElementID"></param>
		/// <returns></returns>
		private HmIDCollection TapsWithReferenceLink(int domainElementID)
		{
			IDomainDataSet dataSet = DomainProject.DomainDataSet;
			HmIDCollection tapsWithRefLink = new HmIDCollection();

			IDomainElementManager tapManager = dataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager);
			HmIDCollection tapIds = tapManager.ElementIDs();

			IField refLinkIdField = tapManager.DomainElementField(
				"HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
			IDictionary refLinkIds = refLinkIdField.GetValues();

			// Every tap in the data set is scanned. Taps with no reference link are skipped.
			foreach (int tapId in tapIds)
			{
				object value = refLinkIds[tapId];
				if (value != null)
				{
					int linkId = (int)value;
					if (linkId == domainElementID)
					{
						tapsWithRefLink.Add(tapId);
					}
				}
			}

			return tapsWithRefLink;
		}

		/// <summary>
		/// Is this profile attached to a scenario with results.
		/// </summary>
		public bool HasResults
		{
			get
			{
				IScenario scenario = (IScenario)DomainProject.DomainDataSet.ScenarioManager.Element
					(DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID);

				string activeNumericalEngineTypeName = scenario.GetActiveNumericalEngineTypeName(
					"HmiScenarioResultRecord");

				INumericalEngine activeNumericalEngine =
					DomainProject.DomainDataSet.NumericalEngine(activeNumericalEngineTypeName);

				int scenarioID = DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID;

				return activeNumericalEngine.ResultDataConnection.HasResults(scenarioID);
			}
		}

		/// <summary>
		/// Derived classes must determine if the result data can support showing an
		/// energy grade line on a profile.
		/// </summary>
		protected virtual bool SupportsEGL
		{
			get
			{
				return false;
			}
		}

		protected HmIDCollection ElementIDs
		{
			get
			{
				return m_ElementIDs;
			}
		}

		protected IDomainProject DomainProject
		{
			get
			{
				return m_DomainProject;
			}
		}

		protected NumericPresentationManager NumericPresentationManager
		{
			get
			{
				return DomainProject.NumericPresentationManager;
			}
		}

		protected IDomainDataSet DomainDataSet
		{
			get
			{
				return DomainProject.DomainDataSet;
			}
		}

		protected IDictionary ElementIDToComponentAdapterMap
		{
			get { return m_ElementIDToComponentAdapterMap; }
		}

		protected bool AdaptersAreLeftToRight
		{
			get{return m_adaptersAreLeftToRight;}
			set{m_adaptersAreLeftToRight = value;}
		}

		protected bool IgnoreUserDefinedStations
		{
			get { return m_ignoreUserDefinedStations; }
		}


		protected INodeResultProfileAdapter NodeResultProfileAdapter
		{
			get
			{
				// Created on first use, so derived overrides of the New methods take effect.
				// GetAdapter runs during construction, so those overrides run before the derived
				// constructor does.
				if (m_NodeResultProfileAdapter == null)
				{
					m_NodeResultProfileAdapter = NewNodeResultProfileAdapter();
				}

				return m_NodeResultProfileAdapter;
			}
		}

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
	}
}
