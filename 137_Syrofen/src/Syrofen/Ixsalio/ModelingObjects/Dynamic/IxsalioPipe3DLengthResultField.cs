/*
 * Computes a conduit's three-dimensional length from the horizontal length of its polyline and the
 * elevation difference between its start and stop nodes, for a chosen scenario. The scenario's
 * physical, geometry and topology alternative IDs are written into lazily fetched input fields as
 * ActiveAlternativeID before any read. Those field instances are therefore shared state, and a
 * read gives the intended data only after that step. Single values go through GetValueImplBasic,
 * one element at a time; GetValuesBasic loads whole dictionaries once when more than
 * GetValuesPerformanceThreshold IDs are asked for. Each endpoint's elevation is chosen by the
 * node's domain element type, and tanks derive theirs from their operating range type.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic
{
	public class IxsalioPipe3DLengthResultField : ResultNonTimeVariantUnitizedFieldBase
	{
		/// <summary>
		/// Backing stores for the lazily created properties further down. Each stays null until its
		/// property is first read and is then reused for every element and scenario.
		/// </summary>
		private IAlternativeField pipeGeometryField;
		private IAlternativeField gravityNodeNodeElevationField;
		private IAlternativeField directedNodeElevationField;
		private IAlternativeField startNodeIDField;
		private IAlternativeField stopNodeIDField;
		private IAlternativeField airValveElevationField;
		private IAlternativeField pressureJunctionElevationField;
		private IAlternativeField tankBaseElevationField;
		private IAlternativeField tankMinimumElevationField;
		private IAlternativeField tankMinimumLevelField;
		private IAlternativeField operatingRangeTypeField;
		private IAlternativeField cxTrapezoidalInvertField;
		private IAlternativeField propertyConnectionInvertElevationField;

		private IAlternativeField headwallInvertField;

		/// <summary>
		/// Tap elevation comes from a derived result field rather than an alternative field, so no
		/// alternative is ever set on it.
		/// </summary>
		private IField tapElevationField;

		/// <summary>
		/// GetValuesBasic takes the bulk path only when the ID count is above this value: 101 IDs
		/// load whole dictionaries, while 100 IDs are read one by one.
		/// </summary>
		private const int GetValuesPerformanceThreshold = 100;

		#region Constructor(s)
		public IxsalioPipe3DLengthResultField(IDomainDataSet domainDataSet, IFieldType fieldType, IScenarioManager scenarioManager, INumericalEngineType numericalEngineType, IResultRecordType resultRecordType, IResultRecordDataBroker resultRecordDataBroker)
			: base(domainDataSet, fieldType, scenarioManager, numericalEngineType, resultRecordType, resultRecordDataBroker)
		{
			// The setter pushes the storage unit to the elevation and geometry input fields, so
			// their values are read and combined in storage units.
			WorkingUnitIndex = StorageUnitIndex;
		}

		#endregion

		#region 'Statistic' methods

		/// <summary>
		/// Element IDs of the requested types come from the result data connection; lengths are
		/// then computed for those IDs in the given scenario.
		/// </summary>
		public override System.Collections.IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID)
		{
			return GetValuesBasic(((ResultDataConnectionBase)ResultDataConnection).ElementIDs(domainElementTypeIDs), scenarioID);
		}

		public override System.Collections.IDictionary GetValues(HmIDCollection ids)
		{
			return GetValuesBasic(ids, DomainDataSet.ScenarioManager.ActiveScenarioID);
		}

		/// <summary>
		/// The length is computed from input fields in GetValueImpl, so the field reports itself
		/// active, and reports that it has results, for any scenario.
		/// </summary>
		public override bool IsActive(int scenarioId)
		{
			return true;
		}

		public override bool HasResults(int scenarioId)
		{
			return true;
		}

		public override object GetValue(int elementID, int scenarioID)
		{
			return GetValueImpl(elementID, scenarioID);
		}

		public override object GetValue(int elementID)
		{
			return GetDoubleValue(elementID);
		}

		public override double GetDoubleValue(int elementID)
		{
			// CheckAndOpenResults is called for the active scenario before the value is computed.
			// The scenario-specific GetValue goes straight to GetValueImpl without this call.
			int scenarioID = this.DomainDataSet.ScenarioManager.ActiveScenarioID;
			CheckAndOpenResults(scenarioID);

			return (double)GetValueImpl(elementID, scenarioID);
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// The getter reports the gravity node elevation field's unit. The setter assigns the same
		/// unit to the node elevation, tap, property connection, geometry and headwall fields.
		/// </summary>
		public override UnitConversionManager.UnitIndex WorkingUnitIndex
		{
			get { return ((IUnitizedField)GravityNodeElevationField).WorkingUnitIndex; }
			set
			{
				((IUnitizedField)GravityNodeElevationField).WorkingUnitIndex =
					((IUnitizedField)DirectedNodeElevationField).WorkingUnitIndex =
					((IUnitizedField)AirValveElevationField).WorkingUnitIndex =
					((IUnitizedField)PressureJunctionElevationField).WorkingUnitIndex =
					((IUnitizedField)TapElevationField).WorkingUnitIndex =
					((IUnitizedField)PropertyConnectionElevationField).WorkingUnitIndex =
					((IUnitizedField)PipeGeometryField).WorkingUnitIndex = value;
				((IUnitizedField)HeadwallInvertField).WorkingUnitIndex = value;
			}
		}

		#endregion

		#region Other 'Statistic' methods

		protected override double[] GetStatisticsImpl(int scenarioID, StatisticType[] statTypes, HmIDCollection domainElementTypeIDs, FilterContextCollection filterContexts)
		{
			// Lengths are computed in the scenario for every element of the field type's supported
			// domain element types, and passed as one dictionary to StatisticsLibrary.
			IDictionary values = GetValues(((IResultFieldType)FieldType).SupportedDomainElementTypeIDs(), scenarioID);
			IDictionary[] inputValues = new IDictionary[] { values };
			return StatisticsLibrary.GetStatisticValues(inputValues, statTypes);
		}

		#endregion

		#region Impl override

		protected override object GetValueImpl(int elementID, int scenarioID)
		{
			// The scenario's three alternative IDs decide which version of the physical data,
			// geometry and topology the inputs are read from.
			IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);

			int physicalAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
			int geometryAltID = scenario.AlternativeID((int)AlternativeType.HmiDataSetGeometryAlternative);
			int topologyAltID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);

			return GetValueImplBasic(elementID, physicalAltID, geometryAltID, topologyAltID);
		}

		protected override IDictionary GetValuesForElementIDsImpl(HmIDCollection ids, int scenarioID, int timeStep)
		{
			// Each value comes through GetDoubleValue, so it is computed for the active scenario.
			// timeStep plays no part, because the length does not vary in time.
			IHmIDToDoubleDictionary ht = new HmIDToDoubleHashtable(ids.Count);
			for (int i = 0; i < ids.Count; i++)
			{
				ht[ids[i]] = GetDoubleValue(ids[i]);
			}

			return ht;
		}

		#endregion

		#region Other Impl override

		protected override double[] GetStatisticsEstimateImpl(int scenarioID, StatisticType[] statTypes, HmIDCollection domainElementTypeIDs, FilterContextCollection filterContexts)
		{
			return base.GetStatisticsEstimateImpl(scenarioID, statTypes, domainElementTypeIDs, filterContexts);
		}

		#endregion

		#region PrivateMethods

		/// <summary>
		/// Sets the alternatives on the input fields, then reads the conduit's start and stop node
		/// IDs from topology, each node's elevation by its type, and the polyline vertices from
		/// geometry.
		/// </summary>
		private object GetValueImplBasic(int elementID, int physicalAltID, int geometryAltID, int topologyAltID)
		{
			// This is used for each element individually to reduce memory usage.
			GravityNodeElevationField.ActiveAlternativeID = physicalAltID;
			DirectedNodeElevationField.ActiveAlternativeID = physicalAltID;
			AirValveElevationField.ActiveAlternativeID = physicalAltID;
			PressureJunctionElevationField.ActiveAlternativeID = physicalAltID;

			TankBaseElevationField.ActiveAlternativeID = physicalAltID;
			TankMinimumElevationField.ActiveAlternativeID = physicalAltID;
			TankMinimumLevelField.ActiveAlternativeID = physicalAltID;
			OperatingRangeTypeField.ActiveAlternativeID = physicalAltID;

			PropertyConnectionElevationField.ActiveAlternativeID = physicalAltID;
			HeadwallInvertField.ActiveAlternativeID = physicalAltID;

			PipeGeometryField.ActiveAlternativeID = geometryAltID;
			StartNodeIDField.ActiveAlternativeID = StopNodeIDField.ActiveAlternativeID = topologyAltID;

			// These reads depend on the topology alternative set just above; reading earlier would
			// use whatever alternative a previous call left on the shared field.
			int startID = (int)StartNodeIDField.GetValue(elementID);
			int stopID = (int)StopNodeIDField.GetValue(elementID);

			double startElevation = GetElevationForNode(startID);
			double stopElevation = GetElevationForNode(stopID);

			GeometryPoint[] gpts = ((IGeometryPolylineField)PipeGeometryField).GetPoints(elementID);

			return Compute3DLength(gpts, startElevation, stopElevation);
		}

		private IDictionary GetValuesBasic(HmIDCollection ids, int scenarioID)
		{
			// The alternative IDs are resolved once here and reused for every ID, in either
			// branch.
			IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);

			int physicalAltID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
			int geometryAltID = scenario.AlternativeID((int)AlternativeType.HmiDataSetGeometryAlternative);
			int topologyAltID = scenario.AlternativeID((int)AlternativeType.HMIDataSetTopologyAlternative);

			IHmIDToDoubleDictionary ht = new HmIDToDoubleHashtable(ids.Count);

			// It is optimized for calculating results for a large amount of elements.
			// It performs better with large amount of elements.
			if (ids.Count > GetValuesPerformanceThreshold)
			{
				// Alternatives are set once for all the bulk reads below. GetValues on each field
				// then returns every element of that field in a single dictionary.
				GravityNodeElevationField.ActiveAlternativeID = physicalAltID;
				DirectedNodeElevationField.ActiveAlternativeID = physicalAltID;
				AirValveElevationField.ActiveAlternativeID = physicalAltID;
				PressureJunctionElevationField.ActiveAlternativeID = physicalAltID;

				PipeGeometryField.ActiveAlternativeID = geometryAltID;
				StartNodeIDField.ActiveAlternativeID = StopNodeIDField.ActiveAlternativeID = topologyAltID;

				OperatingRangeTypeField.ActiveAlternativeID = physicalAltID;

				TankBaseElevationField.ActiveAlternativeID = physicalAltID;
				TankMinimumElevationField.ActiveAlternativeID = physicalAltID;
				TankMinimumLevelField.ActiveAlternativeID = physicalAltID;

				TrapezoidalCxInvertField.ActiveAlternativeID = physicalAltID;
				HeadwallInvertField.ActiveAlternativeID = physicalAltID;

				// One dictionary per input field replaces per-element GetValue calls, so each
				// endpoint lookup in the loop becomes a dictionary index.
				IHmIDToDoubleDictionary nodeElevationsDict = (IHmIDToDoubleDictionary)GravityNodeElevationField.GetValues();
				IHmIDToDoubleDictionary directedNodeElevationsDict = (IHmIDToDoubleDictionary)DirectedNodeElevationField.GetValues();

				IHmIDToDoubleDictionary airValveElevationsDict = (IHmIDToDoubleDictionary)AirValveElevationField.GetValues();
				IHmIDToDoubleDictionary pressureJunctionElevationsDict = (IHmIDToDoubleDictionary)PressureJunctionElevationField.GetValues();
				IHmIDToObjectDictionary operatingRangeTypesDict = (IHmIDToObjectDictionary)OperatingRangeTypeField.GetValues();

				IHmIDToDoubleDictionary tankBaseElevationsDict = (IHmIDToDoubleDictionary)TankBaseElevationField.GetValues();
				IHmIDToDoubleDictionary tankMinimumElevationsDict = (IHmIDToDoubleDictionary)TankMinimumElevationField.GetValues();
				IHmIDToDoubleDictionary tankMinimumLevelsDict = (IHmIDToDoubleDictionary)TankMinimumLevelField.GetValues();

				IHmIDToDoubleDictionary tapElevationsDict = (IHmIDToDoubleDictionary)TapElevationField.GetValues();
				IHmIDToDoubleDictionary headwallInvertElevationsDict = (IHmIDToDoubleDictionary)HeadwallInvertField.GetValues();


				IHmIDToObjectDictionary pipeGeometryDict = (IHmIDToObjectDictionary)PipeGeometryField.GetValues();

				IHmIDToObjectDictionary startIDs = (IHmIDToObjectDictionary)StartNodeIDField.GetValues();
				IHmIDToObjectDictionary stopIDs = (IHmIDToObjectDictionary)StopNodeIDField.GetValues();

				for (int i = 0; i < ids.Count; i++)
				{
					int currentID = ids[i];

					// Start and stop IDs are read from the topology dictionaries by conduit ID and
					// cast to int.
					int startID = (int)startIDs[currentID];
					int stopID = (int)stopIDs[currentID];

					double startElevation = GetElevation(startID, nodeElevationsDict, directedNodeElevationsDict,
						airValveElevationsDict, pressureJunctionElevationsDict, operatingRangeTypesDict,
						tankBaseElevationsDict, tankMinimumElevationsDict, tankMinimumLevelsDict, headwallInvertElevationsDict);
					double stopElevation = GetElevation(stopID, nodeElevationsDict, directedNodeElevationsDict,
						airValveElevationsDict, pressureJunctionElevationsDict, operatingRangeTypesDict,
						tankBaseElevationsDict, tankMinimumElevationsDict, tankMinimumLevelsDict, headwallInvertElevationsDict);

					// Geometry values are stored as GeometryPoint arrays and passed straight to
					// Compute3DLength.
					ht[currentID] = Compute3DLength((GeometryPoint[])pipeGeometryDict[currentID], startElevation, stopElevation);
				}
			}
			else
			{
				// Loop through the IDs individually to save memory.
				// FYI:  There are several different cases for calculating Pipe3D length:
				//		Plain gravity pipes use the gravity node nodes for endpoints.
				//		Directed pipes use directed node endpoints.
				//		Air valves (one, and only one, endpoint) use the air valve nodes.
				//		Reach-based RENDATIA pipes use the pressure junction nodes.
				//		Lateral pipes use the tap node or property connection elevations.
				for (int i = 0; i < ids.Count; i++)
				{
					int currentID = ids[i];
					// Same per-element path as GetValueImpl, but the alternative IDs are resolved
					// once for the whole loop rather than once per element.
					ht[currentID] = (double)this.GetValueImplBasic(currentID, physicalAltID, geometryAltID, topologyAltID);
				}
			}

			return ht;
		}

		private double GetElevation(int nodeID, IHmIDToDoubleDictionary nodeElevationValues, IHmIDToDoubleDictionary directedNodeElevationValues, IHmIDToDoubleDictionary airValveElevationValues, IHmIDToDoubleDictionary pressureJunctionElevationValues, IHmIDToObjectDictionary operatingRangeTypeValues, IHmIDToDoubleDictionary tankBaseElevationValues, IHmIDToDoubleDictionary tankMinimumElevationValues, IHmIDToDoubleDictionary tankMinimumLevelValues, IHmIDToDoubleDictionary headwallInvertValues)
		{
			// The node's domain element type decides which dictionary holds its elevation; any
			// type not listed here throws IndexOutOfRangeException.
			int nodeType = DomainDataSet.DomainElementTypeID(nodeID);
			switch ((DomainElementType)nodeType)
			{
				case DomainElementType.BaseNodeElementManager:
				case DomainElementType.ManholeElementManager:
				case DomainElementType.CatchBasinElementManager:
				case DomainElementType.IdahoJunctionElementManager:
					return nodeElevationValues[nodeID];
				case DomainElementType.AirValveElementManager:
					return airValveElevationValues[nodeID];
				case DomainElementType.PressureJunctionElementManager:
					return pressureJunctionElevationValues[nodeID];
				case DomainElementType.PumpElementManager:
				case DomainElementType.StandardPumpElementManager:
					return directedNodeElevationValues[nodeID];
				case DomainElementType.IdahoTankElementManager:
					// An operating range type of 0 takes the tank's minimum elevation as it is.
					// Any other value adds the minimum level to the base elevation; for example,
					// base 120 and minimum level 3 give 123.
					bool loadingOperatingRangeType = (int)operatingRangeTypeValues[nodeID] == 0;
					return loadingOperatingRangeType
						? tankMinimumElevationValues[nodeID]
						: tankBaseElevationValues[nodeID] + tankMinimumLevelValues[nodeID];
				case DomainElementType.Headwall:
					return headwallInvertValues[nodeID];
				default:
					throw new IndexOutOfRangeException("Unexpected node element type.");
			}
		}

		private double GetElevationForNode(int nodeID)
		{
			// Per-element counterpart of GetElevation. It also covers tap nodes, which are read
			// from the tap result field, and property connections.
			int type = DomainDataSet.DomainElementTypeID(nodeID);
			DomainElementType nodeType = (DomainElementType)type;

			switch (nodeType)
			{
				case DomainElementType.BaseNodeElementManager:
				case DomainElementType.ManholeElementManager:
				case DomainElementType.CatchBasinElementManager:
				case DomainElementType.IdahoJunctionElementManager:
					return (double)GravityNodeElevationField.GetValue(nodeID);
				case DomainElementType.AirValveElementManager:
					return (double)AirValveElevationField.GetValue(nodeID);
				case DomainElementType.PressureJunctionElementManager:
					return (double)PressureJunctionElevationField.GetValue(nodeID);
				case DomainElementType.PumpElementManager:
				case DomainElementType.StandardPumpElementManager:
					return (double)DirectedNodeElevationField.GetValue(nodeID);
				case DomainElementType.IdahoTankElementManager:
					// Tank endpoints follow the same rule as in GetElevation: type 0 uses the
					// minimum elevation, and any other type uses base elevation plus minimum
					// level.
					bool loadingOperatingRangeType = (int)OperatingRangeTypeField.GetValue(nodeID) == 0;
					if (loadingOperatingRangeType)
					{
						return (double)tankMinimumElevationField.GetValue(nodeID);
					}
					else
					{
						double baseEl = (double)TankBaseElevationField.GetValue(nodeID);
						double minimumEl = (double)TankMinimumLevelField.GetValue(nodeID);
						return baseEl + minimumEl;
					}
				case DomainElementType.Headwall:
					return (double)HeadwallInvertField.GetValue(nodeID);
				case DomainElementType.TapNodeElementManager:
					return (double)TapElevationField.GetValue(nodeID);
				case DomainElementType.PropertyConnectionElementManager:
					return (double)PropertyConnectionElevationField.GetValue(nodeID);
				default:
					throw new IndexOutOfRangeException("Unexpected node element type.");
			}
		}

		/// <summary>
		/// Returns the hypotenuse of the polyline's plan length and the elevation change. For
		/// example, a plan length of 4 with elevations 10 and 13 gives sqrt(16 + 9) = 5. The sign
		/// of the difference does not matter because it is squared, and a flat pipe returns its
		/// plan length.
		/// </summary>
		private double Compute3DLength(GeometryPoint[] vertices, double startElevation, double stopElevation)
		{
			double horizontalLength = MathLibrary.CalculatePolylineLength(vertices);
			double dely = stopElevation - startElevation;
			double resultScalar = Math.Pow(Math.Pow(horizontalLength, 2) + Math.Pow(dely, 2), .5);

			return resultScalar;
		}

		/// <summary>
		/// Each of these properties fetches its field from the field manager on first use and
		/// caches it, and every computation overwrites the cached instance's ActiveAlternativeID.
		/// This one is looked up on the gravity node type and serves base, manhole, catch basin and
		/// junction endpoints.
		/// </summary>
		private IAlternativeField GravityNodeElevationField
		{
			get
			{
				if (gravityNodeNodeElevationField == null)
				{
					gravityNodeNodeElevationField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.GravityNodeElementManager);
				}

				return gravityNodeNodeElevationField;
			}
		}

		/// <summary>
		/// Invert elevation on the base directed node type, read for pump and standard pump
		/// endpoints.
		/// </summary>
		private IAlternativeField DirectedNodeElevationField
		{
			get
			{
				if (directedNodeElevationField == null)
				{
					directedNodeElevationField =
						(IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.BaseDirectedNodeElementManager);
				}

				return directedNodeElevationField;
			}
		}

		private IAlternativeField AirValveElevationField
		{
			get
			{
				if (airValveElevationField == null)
				{
					airValveElevationField =
						(IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_AirValveElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.AirValveElementManager);
				}

				return airValveElevationField;
			}
		}

		private IAlternativeField PressureJunctionElevationField
		{
			get
			{
				if (pressureJunctionElevationField == null)
				{
					pressureJunctionElevationField =
						(IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_PressureJunctionElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PressureJunctionElementManager);
				}

				return pressureJunctionElevationField;
			}
		}

		private IAlternativeField TrapezoidalCxInvertField
		{
			get
			{
				if (cxTrapezoidalInvertField == null)
				{
					cxTrapezoidalInvertField =
						(IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation",
						(int)AlternativeType.PhysicalAlternative, (int)DomainElementType.CrossSectionNodeElementManager);
				}

				return cxTrapezoidalInvertField;
			}
		}

		/// <summary>
		/// Headwall endpoints use their own invert elevation field, set to the physical
		/// alternative.
		/// </summary>
		private IAlternativeField HeadwallInvertField
		{
			get
			{
				if (headwallInvertField == null)
				{
					headwallInvertField =
						(IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation",
						(int)AlternativeType.PhysicalAlternative, (int)DomainElementType.Headwall);
				}

				return headwallInvertField;
			}
		}

		/// <summary>
		/// Polyline geometry of conduits, read under the scenario's geometry alternative.
		/// </summary>
		private IAlternativeField PipeGeometryField
		{
			get
			{
				if (pipeGeometryField == null)
				{
					pipeGeometryField =
						(IAlternativeField)DomainDataSet.FieldManager.AlternativeField("HMIGeometry",
						(int)AlternativeType.HmiDataSetGeometryAlternative, (int)DomainElementType.ConduitElementManager);
				}

				return pipeGeometryField;
			}
		}

		/// <summary>
		/// Start and stop node IDs of conduits come from the topology alternative.
		/// </summary>
		private IAlternativeField StartNodeIDField
		{
			get
			{
				if (startNodeIDField == null)
				{
					startNodeIDField =
						(IAlternativeField)DomainDataSet.FieldManager.AlternativeField
						("HMITopologyStartNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager);
				}

				return startNodeIDField;
			}
		}

		private IAlternativeField StopNodeIDField
		{
			get
			{
				if (stopNodeIDField == null)
				{
					stopNodeIDField =
						(IAlternativeField)DomainDataSet.FieldManager.AlternativeField
						("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.ConduitElementManager);
				}

				return stopNodeIDField;
			}
		}

		/// <summary>
		/// Base elevation, minimum elevation, minimum level and operating range type together
		/// decide a tank endpoint's elevation.
		/// </summary>
		private IAlternativeField TankBaseElevationField
		{
			get
			{
				if (tankBaseElevationField == null)
				{
					tankBaseElevationField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_TankBaseElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.IdahoTankElementManager);
				}
				return tankBaseElevationField;
			}
		}

		private IAlternativeField TankMinimumElevationField
		{
			get
			{
				if (tankMinimumElevationField == null)
				{
					tankMinimumElevationField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_TankMinimumElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.IdahoTankElementManager);
				}
				return tankMinimumElevationField;
			}
		}

		private IAlternativeField TankMinimumLevelField
		{
			get
			{
				if (tankMinimumLevelField == null)
				{
					tankMinimumLevelField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_TankMinimumLevel", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.IdahoTankElementManager);
				}

				return tankMinimumLevelField;
			}
		}

		private IAlternativeField OperatingRangeTypeField
		{
			get
			{
				if (operatingRangeTypeField == null)
				{
					operatingRangeTypeField = (IAlternativeField)DomainDataSet.FieldManager.AlternativeField("OperatingRangeType", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.IdahoTankElementManager);
				}

				return operatingRangeTypeField;
			}
		}

		private IAlternativeField PropertyConnectionElevationField
		{
			get
			{
				if (propertyConnectionInvertElevationField == null)
				{
					propertyConnectionInvertElevationField =
						(IAlternativeField)DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", (int)AlternativeType.PhysicalAlternative, (int)DomainElementType.PropertyConnectionElementManager);
				}

				return propertyConnectionInvertElevationField;
			}
		}

		/// <summary>
		/// Tap elevation is a derived engine result, fetched by field, engine and record type names
		/// rather than by alternative.
		/// </summary>
		private IField TapElevationField
		{
			get
			{
				if (tapElevationField == null)
				{
					tapElevationField =
						DomainDataSet.FieldManager.ResultField("TapNodeDerivedResults_ConnectionElevation", "GravityDerivedEngine", "TapNodeDerivedResults");
				}
				return tapElevationField;
			}
		}

		#endregion
	}
}
