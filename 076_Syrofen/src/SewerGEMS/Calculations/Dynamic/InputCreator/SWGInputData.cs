/*
 * Extends the dynamic-analysis input data to handle junction chambers, pressure junctions, air
 * valves and pressure pipes, and hands most other element types to the base class. Each override
 * first classifies the element through GetDomainElementType, then reads that element's value from
 * the network input. Field values read often are loaded once into dictionaries keyed by element id
 * and kept for the life of the object: labels, pressure pipe inverts and set-invert flags. The
 * pattern, sanitary load and infiltration helpers are cached the same way and receive this
 * instance. GetNumberOfSectionsAndLengthOfNode also records in m_ModelContainsActiveAirValves
 * whether an air valve node was met.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.LicensingFacade;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.Garvivik.Validation;

namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
	public class SWGInputData : Syrofen.Calculations.Dynamic.InputCreator.InputData
	{
		#region Class Constant Fields

		//The length of the pressure junction
		private const double PressureJunctionLength = 3;

		#region Class Data Fields

		// Map of PressureJunctionID to its label
		private IDictionary pressureJunctionLabels = null;

		// Map of JunctionChamberID to its label
		private IDictionary junctionChamberLabels = null;

		// Map of PressurePipeID to its label
		private IDictionary pressurePipeLabels = null;

		/// <summary>
		/// Built on the first read of the PatternData property and reused after that. The three
		/// helper fields below follow the same rule through their own properties.
		/// </summary>
		private PatternData patternData = null;

		private PatternSetupData patternSetupData = null;

		private UnitSanitaryLoadData unitSanitaryLoadData = null;

		private ConduitInfiltrationData conduitInfiltrationData = null;
		#endregion

		#region PressurePipe invert map and IsSpecifyInvert map

		/// <summary>
		/// Dictionaries keyed by pressure pipe id, each filled from a whole field on first access
		/// through its matching private property. GetPressurePipeInvertAtNode casts entries of the
		/// two invert maps to double and entries of the two set-invert maps to bool.
		/// </summary>
		private IDictionary pressurePipeStartInvertMap = null;

		private IDictionary pressurePipeStopInvertMap = null;

		private IDictionary pressurePipeSetInvertToStartMap = null;

		private IDictionary pressurePipeSetInvertToStopMap = null;
		#endregion

		#endregion

		#region Constructors

		/// <summary>
		/// Passes every argument to the base constructor unchanged. All cached maps and helpers
		/// stay null until first used.
		/// </summary>
		public SWGInputData(int scenarioId, DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, IList userNotificationList, IDictionary numericFormatterMap):base(scenarioId, networkinput, supportinput, userNotificationList, numericFormatterMap)
		{
		}

		/// <summary>
		/// Same as the constructor above, but also forwards validateDetailedData to the base
		/// constructor.
		/// </summary>
		public SWGInputData(int scenarioId, DomainNetworkElementInput networkinput, SupportElementElementInput supportinput, IList userNotificationList, IDictionary numericFormatterMap, bool validateDetailedData) : base(scenarioId, networkinput, supportinput, userNotificationList, numericFormatterMap, validateDetailedData)
		{
		}
		#endregion

		#region Common InputCreator InputData override
		/// <summary>
		/// Looks the id up in elementIdTypeTable, which is built from the domain data set on the
		/// first call and reused after that. If the table has no entry for the id, the data set is
		/// asked for the element's type id directly. Every switch in this class routes through this
		/// method, so its result decides which branch handles an element.
		/// </summary>
		public override DomainElementType GetDomainElementType(int elementId)
		{
			if (elementIdTypeTable == null)
				elementIdTypeTable = NetworkInput.DomainDataSet.DomainElementIdTable(true);
			if (elementIdTypeTable[elementId] != null)
				return (DomainElementType)elementIdTypeTable[elementId];
			else
				return (DomainElementType)NetworkInput.DomainDataSet.DomainElementTypeID( elementId );
		}

		/// <summary>
		/// Determines if the node-Link is active in the scenario
		/// </summary>
		/// <param name="elementId">The network element identifier</param>
		/// <returns>Whether the node or link is active in the scenario</returns>
		public override bool IsNodeLinkActive(int elementId)
		{
			// Junction chambers, air valves and pressure junctions read the active flag from the
			// node input, and pressure pipes read it from the link input. Gravity nodes read the
			// field directly, and any other type uses the base rule.
			switch( GetDomainElementType(elementId) )
			{
				case DomainElementType.JunctionChamberElementManager: 
					return NetworkInput.BaseNodeInput().HMIActiveTopologyIsActive(elementId);

				case DomainElementType.AirValveElementManager: 
					return NetworkInput.BaseNodeInput().HMIActiveTopologyIsActive(elementId);

				case DomainElementType.PressureJunctionElementManager: 
					return NetworkInput.BaseNodeInput().HMIActiveTopologyIsActive(elementId);

				case DomainElementType.PressurePipeElementManager:
					return NetworkInput.BaseLinkInput().HMIActiveTopologyIsActive(elementId);

				case DomainElementType.GravityNodeElementManager:
					// Gravity nodes look up HMIActiveTopologyIsActive by name through the field
					// manager and cast the value to bool.
					IField jCSwitchedField = DomainDataSet.FieldManager.DomainElementField(
						"HMIActiveTopologyIsActive", 3, (int)DomainElementType.GravityNodeElementManager);
					return (bool)jCSwitchedField.GetValue(elementId);

				default:
					return base.IsNodeLinkActive(elementId);
			}
		}

		/// <summary>
		/// Returns the elevation used as a node's invert. A junction chamber gives its gravity-node
		/// invert elevation, a pressure junction its own elevation, and an air valve its elevation
		/// field. Other node types take the base result.
		/// </summary>
		public override double GetNodeInvert(int nodeId)
		{
			switch (GetDomainElementType(nodeId))
			{
				case DomainElementType.JunctionChamberElementManager:
					return ((IxsalioDomainNetworkElementInput)NetworkInput).GravityNodeInput().Physical_InvertElevation(nodeId);
				
				case DomainElementType.PressureJunctionElementManager:
					return ((IxsalioDomainNetworkElementInput)NetworkInput).PressureJunctionElementInput().Physical_PressureJunctionElevation(nodeId);

				case DomainElementType.AirValveElementManager:
					IField airValveElevationField =
						NetworkInput.DomainDataSet.FieldManager.DomainElementField(
						"Physical_AirValveElevation", 4,
						(int)DomainElementType.AirValveElementManager);
					((IUnitizedField)airValveElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
					return (double)airValveElevationField.GetValue(nodeId);

				default:
					return base.GetNodeInvert(nodeId);
			}
		}

		/// <summary>
		/// Gets the node or link label from a node or link ID.
		/// </summary>
		public override string GetNodeOrLinkLabel(int elementId)
		{
			// For junction chambers, pressure junctions and pressure pipes, the first request
			// loads every label of that type into a dictionary keyed by id. Later lookups of that
			// type then do no field reads.
			switch (GetDomainElementType(elementId))
			{
				case DomainElementType.JunctionChamberElementManager:
					if (junctionChamberLabels == null)
					{
						IField junctionLabelField = ((IxsalioDomainDataSet)NetworkInput.DomainDataSet).JunctionChamberElementManager.ModelingElementField("Label");
						junctionChamberLabels = junctionLabelField.GetValues();
					}
					return ((string)junctionChamberLabels[elementId]);

				case DomainElementType.PressureJunctionElementManager:
					if (pressureJunctionLabels == null)
					{
						IField junctionLabelField = ((IxsalioDomainDataSet)NetworkInput.DomainDataSet).PressureJunctionElementManager.ModelingElementField("Label");
						pressureJunctionLabels = junctionLabelField.GetValues();
					}
					return ((string)pressureJunctionLabels[elementId]);

				case DomainElementType.PressurePipeElementManager:
					if (pressurePipeLabels == null)
					{
						IField pipeLabelField = ((IxsalioDomainDataSet)NetworkInput.DomainDataSet).PressurePipeElementManager.ModelingElementField("Label");
						pressurePipeLabels = pipeLabelField.GetValues();
					}
					return ((string)pressurePipeLabels[elementId]);
				default:
					return base.GetNodeOrLinkLabel(elementId);
			}
		}
		#endregion

		#region Common Input Override
		/// <summary>
		/// Get the first node's sections number and transition length
		/// </summary>
		public override void GetNumberOfSectionsAndLengthOfFirstNode(int nodeId, int nextLinkId, out int sectionNum, out double length)
		{
			// A junction chamber is split into 2 sections over its own transition length. Pressure
			// junctions and air valves use 2 sections over the fixed PressureJunctionLength of 3.
			switch (GetDomainElementType(nodeId))
			{
				case DomainElementType.JunctionChamberElementManager:
					sectionNum = 2;
					length = ((IxsalioDomainNetworkElementInput)NetworkInput).JunctionChamberElementInput().Physical_TransitionLength(nodeId);
					break;

				case DomainElementType.PressureJunctionElementManager:
					sectionNum = 2;
					length = PressureJunctionLength;
					break;

				case DomainElementType.AirValveElementManager:
					sectionNum = 2;
					length = PressureJunctionLength;
					break;

				default:
					base.GetNumberOfSectionsAndLengthOfFirstNode( nodeId, nextLinkId, out sectionNum, out length );
					break;
			}
		}

		/// <summary>
		/// Get the nodeId's sections number and transition length
		/// </summary>
		public override void GetNumberOfSectionsAndLengthOfNode(int preLinkId, int nodeId, int nextLinkId, out int sectionNum, out double length)
		{
			// Matches GetNumberOfSectionsAndLengthOfFirstNode for these types, and preLinkId is
			// passed on only to the base. An air valve here also sets
			// m_ModelContainsActiveAirValves, and nothing in this class resets it.
			switch (GetDomainElementType(nodeId))
			{
				case DomainElementType.JunctionChamberElementManager:
					sectionNum = 2;
					length = ((IxsalioDomainNetworkElementInput)NetworkInput).JunctionChamberElementInput().Physical_TransitionLength(nodeId);	
					break;

				case DomainElementType.PressureJunctionElementManager:
					sectionNum = 2;
					length = PressureJunctionLength;
					break;

				case DomainElementType.AirValveElementManager:
					sectionNum = 2;
					length = PressureJunctionLength;

					if (!m_ModelContainsActiveAirValves)
					{
						//Need to mark if we have active air valves in the model.
						m_ModelContainsActiveAirValves = true;
					}
					break;

				default:
					base.GetNumberOfSectionsAndLengthOfNode( preLinkId, nodeId, nextLinkId, out sectionNum, out length );
					break;
			}
		}

		/// This method determines if the pressure pipe invert should be based
		/// on upstream invert or downstream invert. It also allows the invert
		/// of a pressure pipe to ignore the elevation of attached nodes if specified
		/// the option to do so.
		public double GetPressurePipeInvertAtNode(int pipeId, int nodeId)
		{
			// Pressure junctions always use their own elevation. For ponds, tanks and boundary
			// conditions, the node counts as the pipe's start in three cases: it is the start node
			// itself; it is the element tied to the start node through an outfall or boundary
			// condition of boundary-element type; or it is the upstream pond named by a pond
			// outlet structure or boundary condition at the start. The start invert is then
			// returned. The same tests against the stop node give the stop invert, and the start
			// tests run first.
			switch (GetDomainElementType(nodeId))
			{

				case DomainElementType.PressureJunctionElementManager:
					return GetNodeInvert(nodeId);

				case DomainElementType.PondElementManager:
				case DomainElementType.IdahoTankElementManager:
				case DomainElementType.BoundaryCondition:
					IxsalioDomainNetworkElementInput networkInput = (IxsalioDomainNetworkElementInput)NetworkInput;

					// For example, say the start node is an outfall whose boundary type is
					// BoundaryElementType and whose boundary element id equals nodeId. Then the
					// pipe's upstream invert is returned even though nodeId is not the pipe's
					// start node.
					int startNodeId = networkInput.PressurePipeElementInput().HMITopologyStartNodeID(pipeId);
					// if node is start node
					if (nodeId == startNodeId)
						return (double)PressurePipeStartInvertMap[pipeId];
					// if start node is an Outfall that connect to a network by a tabular boundary
					else if (GetDomainElementType(startNodeId) == DomainElementType.OutfallElementManager &&
						networkInput.OutfallElementInput().BoundaryConditionType(startNodeId) == BoundaryConditionTypeEnum.BoundaryElementType &&
						networkInput.OutfallElementInput().BoundaryElementType_ElementID(startNodeId) == nodeId)
					{
						return (double)PressurePipeStartInvertMap[pipeId];
					}
					// if start node is a Boundary that connect to a network by a tabular boundary
					else if (GetDomainElementType(startNodeId) == DomainElementType.BoundaryCondition &&
						(BoundaryConditionTypeEnum)networkInput.DomainDataSet.DomainElementManager(
						(int)DomainElementType.BoundaryCondition).DomainElementField(
						"BoundaryConditionType", "BoundaryCondition").GetValue(startNodeId) == BoundaryConditionTypeEnum.BoundaryElementType &&
						(int)networkInput.DomainDataSet.DomainElementManager(
						(int)DomainElementType.BoundaryCondition).DomainElementField(
						"BoundaryElementType_ElementID", "BoundaryCondition").GetValue(startNodeId) == nodeId)
					{
						return (double)PressurePipeStartInvertMap[pipeId];
					}
					// if start node is a pond and this node is the upstream node of the pond outlet structure
					else if (GetDomainElementType(startNodeId) == DomainElementType.PondElementManager &&
						networkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(startNodeId) == nodeId)
						return (double)PressurePipeStartInvertMap[pipeId];
					else if (GetDomainElementType(startNodeId) == DomainElementType.BoundaryCondition &&
						(int)networkInput.DomainDataSet.DomainElementManager(
						(int)DomainElementType.BoundaryCondition).DomainElementField(
						"Physical_UpstreamPondID", "Physical").GetValue(startNodeId) == nodeId)
						return (double)PressurePipeStartInvertMap[pipeId];

					// Otherwise if node is stop node
					int stopNodeId = networkInput.PressurePipeElementInput().HMITopologyStopNodeID(pipeId);
					// The stop-side tests mirror the start side, but check a boundary condition
					// before an outfall. A node matching neither end throws ApplicationException.
					if (nodeId == stopNodeId)
						return (double)PressurePipeStopInvertMap[pipeId];
					else if (GetDomainElementType(stopNodeId) == DomainElementType.BoundaryCondition &&
						(BoundaryConditionTypeEnum)networkInput.DomainDataSet.DomainElementManager(
						(int)DomainElementType.BoundaryCondition).DomainElementField(
						"BoundaryConditionType", "BoundaryCondition").GetValue(stopNodeId) == BoundaryConditionTypeEnum.BoundaryElementType &&
						(int)networkInput.DomainDataSet.DomainElementManager(
						(int)DomainElementType.BoundaryCondition).DomainElementField(
						"BoundaryElementType_ElementID", "BoundaryCondition").GetValue(stopNodeId) == nodeId)
					{
						return (double)PressurePipeStopInvertMap[pipeId];
					}
					else if (GetDomainElementType(stopNodeId) == DomainElementType.OutfallElementManager &&
						networkInput.OutfallElementInput().BoundaryConditionType(stopNodeId) == BoundaryConditionTypeEnum.BoundaryElementType &&
						networkInput.OutfallElementInput().BoundaryElementType_ElementID(stopNodeId) == nodeId)
					{
						return (double)PressurePipeStopInvertMap[pipeId];
					}
					else if (GetDomainElementType(stopNodeId) == DomainElementType.PondElementManager &&
						networkInput.PondOutletStructureElementInput().Physical_UpstreamPondID(stopNodeId) == nodeId)
						return (double)PressurePipeStopInvertMap[pipeId];
					else if (GetDomainElementType(stopNodeId) == DomainElementType.BoundaryCondition &&
						(int)networkInput.DomainDataSet.DomainElementManager(
						(int)DomainElementType.BoundaryCondition).DomainElementField(
						"Physical_UpstreamPondID", "Physical").GetValue(stopNodeId) == nodeId)
						return (double)PressurePipeStopInvertMap[pipeId];

					// Otherwise exception
					throw new ApplicationException("Node is not connected to the pressure pipe");

				// Other node types take the node's own invert when the pipe's set-invert flag for
				// that end is true, and otherwise the stored pipe invert for that end. A node at
				// neither end throws. For example, a pipe starting at a junction chamber with the
				// upstream flag true gives that chamber's invert elevation through GetNodeInvert.
				default:
					// Reuses the networkInput variable declared in the case above, since C# scopes
					// it to the whole switch block. So it is assigned here rather than redeclared.
					networkInput = (IxsalioDomainNetworkElementInput)NetworkInput;
					int startId = networkInput.PressurePipeElementInput().HMITopologyStartNodeID(pipeId);
					// if node is the start node
					if (startId == nodeId)
					{
						if ((bool)PressurePipeSetInvertToStartMap[pipeId])
							return GetNodeInvert(nodeId);
						else
							return (double)PressurePipeStartInvertMap[pipeId];
					}
					else
					{
						int stopId = networkInput.PressurePipeElementInput().HMITopologyStopNodeID(pipeId);
						// if node if stop node
						if (stopId == nodeId)
						{
							if ((bool)PressurePipeSetInvertToStopMap[pipeId])
								return GetNodeInvert(nodeId);
							else
								return (double)PressurePipeStopInvertMap[pipeId];
						}
						else// exception
							throw new ApplicationException("Node is not connected to the pressure pipe");
					}
			}
		}
		/// <summary>
		/// Gets the pre-scaled length of a Link
		/// </summary>
		public override double GetLengthOfLink( int linkId )
		{
			double length;
			// A pressure pipe uses its user-defined length when that option is set, and otherwise
			// its scaled geometry length. The length is passed to LinkValidation.ValidateLength
			// with the notification list before it is returned. Other link types use the base.
			switch (GetDomainElementType(linkId))
			{
				case DomainElementType.PressurePipeElementManager:
					IxsalioDomainNetworkElementInput networkInput = (IxsalioDomainNetworkElementInput)NetworkInput;
					if (networkInput.BaseLinkInput().Physical_IsUserDefinedLength(linkId))
						length = networkInput.BaseLinkInput().Physical_UserDefinedLength(linkId);
					else
						length = networkInput.PressurePipeElementInput().HMIGeometryScaledLength(linkId);

					//Do the link length validation.
					LinkValidation.ValidateLength(scenarioId, linkId, length, DomainElementType.PressurePipeElementManager, this, userNotificationList, numericFormatterMap, true);

					return length;
				default:
					return base.GetLengthOfLink(linkId);
			}
		}
		
		#endregion

		#region Properties

		#region Common InputData implementation methods

		public override string CalcOptionEngineName
		{
			get
			{
				// A constant, so every instance reports the same engine name.
				return "IxsalioProductEngine";
			}
		}

		#endregion
		/// <summary>
		/// Properties to returns the inflow, infiltration and Rainfall pattern data
		/// </summary>
		public PatternData PatternData
		{
			get
			{
				// Created on first read with this object as its input data, then cached. The other
				// three helper properties follow the same pattern.
				if( patternData == null)
					patternData = new PatternData(scenarioId, NetworkInput, SupportInput, this,
						userNotificationList, numericFormatterMap, validateDetailData);
				return patternData;
			}
		}

		/// <summary>
		/// Properties to returns the pattern setup records data
		/// </summary>
		public PatternSetupData PatternSetupData
		{
			get
			{
				if( patternSetupData == null)
					patternSetupData = new PatternSetupData(scenarioId, NetworkInput, SupportInput, this,
						userNotificationList, numericFormatterMap, validateDetailData);
				return patternSetupData;
			}
		}
		/// <summary>
		/// Properties to returns the unit sanitary load data
		/// </summary>
		public UnitSanitaryLoadData UnitSanitaryLoadData
		{
			get
			{
				if( unitSanitaryLoadData == null)
					unitSanitaryLoadData = new UnitSanitaryLoadData(scenarioId, NetworkInput, SupportInput, this,
						 userNotificationList, numericFormatterMap, validateDetailData);
				return unitSanitaryLoadData;
			}
		}

		/// <summary>
		/// Properties to returns the conduit infiltration data
		/// </summary>
		public ConduitInfiltrationData ConduitInfiltrationData
		{
			get
			{
				if( conduitInfiltrationData == null)
					conduitInfiltrationData = new ConduitInfiltrationData(scenarioId, NetworkInput, SupportInput, this,
						userNotificationList, numericFormatterMap, validateDetailData);
				return conduitInfiltrationData;
			}
		}

		// Returns the upstream pressure pipe invert map
		private IDictionary PressurePipeStartInvertMap
		{
			get
			{
				if (pressurePipeStartInvertMap == null)
				{
					// Loads the upstream inverts of all pressure pipes in one call, keyed by pipe
					// id.
					IField startInvertField = ((IxsalioDomainDataSet)NetworkInput.DomainDataSet).PressurePipeElementManager.DomainElementField(
						"Physical_UpstreamInvert", "Physical");
					pressurePipeStartInvertMap = startInvertField.GetValues();
				}
				return pressurePipeStartInvertMap;
			}
		}

		// Returns the downstream pressure pipe invert map
		private IDictionary PressurePipeStopInvertMap
		{
			get
			{
				if (pressurePipeStopInvertMap == null)
				{
					// Loads the downstream inverts of all pressure pipes in one call, keyed by
					// pipe id.
					IField downstreamInvertField = ((IxsalioDomainDataSet)NetworkInput.DomainDataSet).PressurePipeElementManager.DomainElementField(
						"Physical_DownstreamInvert", "Physical");
					pressurePipeStopInvertMap = downstreamInvertField.GetValues();
				}
				return pressurePipeStopInvertMap;
			}
		}

		// Returns the SetInvertToUpstream pressure pipe map
		private IDictionary PressurePipeSetInvertToStartMap
		{
			get
			{
				if (pressurePipeSetInvertToStartMap == null)
				{
					// Each bool value decides whether a pipe's start end takes the attached node's
					// own invert instead of the stored upstream invert.
					IField setInvertToUpstreamField = ((IxsalioDomainDataSet)NetworkInput.DomainDataSet).PressurePipeElementManager.DomainElementField(
						"Physical_SetInvertToUpstream", "Physical");
					pressurePipeSetInvertToStartMap = setInvertToUpstreamField.GetValues();
				}
				return pressurePipeSetInvertToStartMap;
			}
		}

		// Returns the SetInvertToDownstream pressure pipe map
		private IDictionary PressurePipeSetInvertToStopMap
		{
			get
			{
				if (pressurePipeSetInvertToStopMap == null)
				{
					// Each bool value decides whether a pipe's stop end takes the attached node's
					// own invert instead of the stored downstream invert.
					IField setInvertToDownstreamField = ((IxsalioDomainDataSet)NetworkInput.DomainDataSet).PressurePipeElementManager.DomainElementField(
						"Physical_SetInvertToDownstream", "Physical");
					pressurePipeSetInvertToStopMap = setInvertToDownstreamField.GetValues();
				}
				return pressurePipeSetInvertToStopMap;
			}
		}

		#endregion
		#region Members

		/// <summary>
		/// Set to true by GetNumberOfSectionsAndLengthOfNode when an air valve node is met. It
		/// starts false for each instance.
		/// </summary>
		bool m_ModelContainsActiveAirValves = false;

		#endregion
	}
}
