// The rest of the partial data brokers: the InitializeFields that each constructor calls and the
// readers the workers use. Fields are resolved by the names the water data set's schema gives
// them; a field that the data set's schema does not hold (emitters, pipe check valves, reaction
// rates on a plain water model) resolves to null and reads as its default.
using System;
using System.Collections;
using NativeStandard;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Water.Skeletonizer.Engine
{
	/// <summary>
	/// Static helpers shared by the brokers below. Optional and OptionalManager turn a failed
	/// lookup into null, and Double, Int and Bool turn a null field, a null value or a DBNull value
	/// into 0, 0 or false. A chain of OptionalManager, then Optional, then a reader therefore
	/// yields a default instead of throwing when the schema lacks the element type or field.
	/// </summary>
	internal static class BrokerFields
	{
		/// <summary>
		/// The field, or null where the data set has no such field for the element type.
		/// </summary>
		public static IField Optional(IDomainElementManager manager, string fieldName, string alternativeTypeName)
		{
			// A null manager, as OptionalManager returns for an absent element type, gives a null
			// field, so the readers then return their defaults.
			if (manager == null)
				return null;
			// Any exception from the lookup is caught, not only one for a missing field, so a null
			// result cannot tell an absent field from another failure.
			try
			{
				return manager.DomainElementField(fieldName, alternativeTypeName);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static IDomainElementManager OptionalManager(IDomainDataSet dataSet, string typeName)
		{
			try
			{
				// Same rule as Optional, for a whole element manager: any exception yields null.
				return dataSet.DomainElementManager(typeName);
			}
			catch (Exception)
			{
				return null;
			}
		}

		public static double Double(IField field, int id)
		{
			if (field == null)
				return 0.0;
			// Only a null field is checked before this read; a value that Convert cannot turn into
			// a number still throws from the conversion.
			object value = field.GetValue(id);
			return value == null || value is DBNull ? 0.0 : Convert.ToDouble(value);
		}

		public static int Int(IField field, int id)
		{
			if (field == null)
				return 0;
			object value = field.GetValue(id);
			// Convert.ToInt32 rounds a fractional value to the nearest integer, with halves going
			// to the even one, so 2.5 reads as 2 and 3.5 as 4.
			return value == null || value is DBNull ? 0 : Convert.ToInt32(value);
		}

		public static bool Bool(IField field, int id)
		{
			if (field == null)
				return false;
			object value = field.GetValue(id);
			// A numeric value converts as nonzero = true, so 1 and -1 both read as true and 0 as
			// false.
			return value != null && !(value is DBNull) && Convert.ToBoolean(value);
		}
	}

	public partial class PipeDataBroker
	{
		/// <summary>
		/// Fields looked up directly on the manager must exist and throw otherwise; fields taken
		/// through BrokerFields.Optional may be null, and their readers then return defaults.
		/// </summary>
		private void InitializeFields()
		{
			IDomainElementManager manager = PipeManager();
			diameterField = manager.DomainElementField("Physical_PipeDiameter", "Physical");
			startNodeIDField = manager.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
			stopNodeIDField = manager.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
			compositeMinorLossesField = manager.DomainElementField("Physical_CompositeMinorLoss", "Physical");
			isUserDefinedLengthField = manager.DomainElementField("Physical_IsUserDefinedLength", "Physical");
			userDefinedLengthField = manager.DomainElementField("Physical_UserDefinedLength", "Physical");
			// Where the schema has no scaled length, GetLength returns 0 for every pipe without a
			// user-defined length.
			scaledLengthField = BrokerFields.Optional(manager, "HMIGeometryScaledLength", "HmiDataSetGeometry");
			darcyWeisbachEField = manager.DomainElementField("Physical_DarcyWeisbachE", "Physical");
			pipeManningsField = manager.DomainElementField("Physical_PipeMannings", "Physical");
			pipeHazenWilliamsCField = manager.DomainElementField("Physical_HazenWilliamsC", "Physical");
			pipeMaterialField = manager.DomainElementField("Physical_PipeMaterial", "Physical");
			installationYearField = manager.DomainElementField("Physical_InstallationYear", "Physical");
			isActiveField = manager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			// The as cast gives null both when the field is absent and when it is not a polyline
			// field.
			geometryPolylineField = BrokerFields.Optional(manager, "HMIGeometry", "HmiDataSetGeometry") as IGeometryPolylineField;
			hasCheckValveField = BrokerFields.Optional(manager, "Physical_HasCheckValve", "Physical");
			pipeStatusField = BrokerFields.Optional(manager, "PipeStatus", "InitialSettings");
			specifyLocalBulkReactionRateField = BrokerFields.Optional(manager, "Constituent_SpecifyLocalBulkReactionRate", "Constituent");
			bulkReactionRateField = BrokerFields.Optional(manager, "Constituent_BulkReactionRate", "Constituent");
			specifyLocalWallReactionRateField = BrokerFields.Optional(manager, "Constituent_SpecifyLocalWallReactionRate", "Constituent");
			wallReactionRateField = BrokerFields.Optional(manager, "Constituent_WallReactionRate", "Constituent");
			waveSpeedField = BrokerFields.Optional(manager, "Transient_WaveSpeed", "Transient");
			zoneIdField = BrokerFields.Optional(manager, "Physical_Zone", "Physical");
			noteField = manager.ModelingElementField("Notes");
			labelField = manager.ModelingElementField("Label");
		}

		/// <summary>
		/// The readers return defaults for empty values, so a pipe with no recorded start node
		/// reads start node id 0.
		/// </summary>
		internal int GetStartNodeId(int id) { return BrokerFields.Int(startNodeIDField, id); }
		internal int GetStopNodeId(int id) { return BrokerFields.Int(stopNodeIDField, id); }
		internal double GetDiameter(int id) { return BrokerFields.Double(diameterField, id); }
		internal double GetMinorLoss(int id) { return BrokerFields.Double(compositeMinorLossesField, id); }
		internal bool GetHasCheckValve(int id) { return BrokerFields.Bool(hasCheckValveField, id); }
		internal int GetInstallationYear(int id) { return BrokerFields.Int(installationYearField, id); }

		/// <summary>
		/// The user-defined length where the pipe has one, else its drawn (scaled) length.
		/// </summary>
		internal double GetLength(int id)
		{
			// Example: a pipe with IsUserDefinedLength true and a user length of 120 returns 120;
			// with the flag false or empty, it returns the scaled length, or 0 where there is no
			// scaled-length field.
			if (BrokerFields.Bool(isUserDefinedLengthField, id))
				return BrokerFields.Double(userDefinedLengthField, id);
			return BrokerFields.Double(scaledLengthField, id);
		}

		/// <summary>
		/// The roughness of the kind SetRoughness writes: 0 Darcy-Weisbach, 1 Hazen-Williams,
		/// 2 Manning's.
		/// </summary>
		internal double GetRoughness(int id)
		{
			// roughnessType applies to every pipe this broker reads, so one call setting cannot
			// mix roughness kinds between pipes.
			switch (roughnessType)
			{
				case 0:
					return BrokerFields.Double(darcyWeisbachEField, id);
				case 1:
					return BrokerFields.Double(pipeHazenWilliamsCField, id);
				case 2:
					return BrokerFields.Double(pipeManningsField, id);
				default:
					// Any roughnessType outside 0 to 2 throws here, so it must hold one of those
					// codes before GetRoughness is called.
					throw new Exception("Pipe roughness type is not correct");
			}
		}

		internal string GetMaterial(int id)
		{
			// Unlike the other readers this one reads the field directly, so it relies on the
			// material field being required in InitializeFields; a value that is not a string
			// comes back as null.
			return pipeMaterialField.GetValue(id) as string;
		}

		/// <summary>
		/// The cast throws InvalidCastException if the material field does not implement
		/// IEditField.
		/// </summary>
		internal void SetMaterial(int id, string material)
		{
			((IEditField)pipeMaterialField).SetValue(id, material);
		}
	}

	public partial class JunctionDataBroker
	{
		private void InitializeFields()
		{
			IDomainElementManager manager = NodeManager();
			elevationField = manager.DomainElementField("Physical_NodeElevation", "Physical");
			// With no emitter field in the schema, every junction reads an emitter coefficient of
			// 0.
			emitterCoefficientField = BrokerFields.Optional(manager, "Physical_EmitterCoefficient", "Physical");
		}

		internal double GetElevation(int id) { return BrokerFields.Double(elevationField, id); }
		internal double GetEmitterCoefficient(int id) { return BrokerFields.Double(emitterCoefficientField, id); }
	}

	public partial class HydrantDataBroker
	{
		private void InitializeFields()
		{
			IDomainElementManager manager = NodeManager();
			elevationField = manager.DomainElementField("Physical_NodeElevation", "Physical");
			emitterCoefficientField = BrokerFields.Optional(manager, "Physical_EmitterCoefficient", "Physical");
		}
	}

	public partial class NodeDataBroker
	{
		private void InitializeFields()
		{
			// The demand and unit-demand fields come from this one manager and are read for any id
			// that passes IsDemandNode.
			nodeManager = dataSet.DomainElementManager("IdahoJunction");
			demandCollectionField = nodeManager.DomainElementField("DemandCollection", "Demand");
			unitDemandLoadCollectionField = nodeManager.DomainElementField("UnitDemandLoadCollection", "Demand");
			// The maps start empty; GetCustomerMeterVector returns an empty vector for any
			// junction that has no entry in junctionToCustomerMeterMap.
			customerUnitDemandCounts = new Hashtable();
			customerUnitDemandIDs = new Hashtable();
			customerBaseFlows = new Hashtable();
			junctionToCustomerMeterMap = new Hashtable();
		}

		/// <summary>
		/// The node's demands (base flow and pattern), in a new vector.
		/// </summary>
		public unsafe NativeDemandVector* GetDemandVector(int id)
		{
			// A new vector is created on each call, so no two callers share one.
			NativeDemandVector* vector = NativeDemandVector.Create();
			// Nodes that are not demand nodes never touch the collection and get an empty vector.
			ICollectionFieldListManager list = IsDemandNode(id) ? (ICollectionFieldListManager)demandCollectionField.GetValue(id) : null;
			if (list != null)
			{
				IField baseFlow = list.Field("DemandCollection_BaseFlow");
				IField pattern = list.Field("DemandCollection_DemandPattern");
				for (int row = 0; row < list.Count; row++)
				{
					DEMAND demand = new DEMAND();
					demand.BaseFlow = BrokerFields.Double(baseFlow, row);
					demand.PatternID = BrokerFields.Int(pattern, row);
					// Each plain demand row gets Count 1, and an empty pattern cell reads as
					// PatternID 0.
					demand.Count = 1;
					vector->push_back(demand);
				}
			}
			return vector;
		}

		/// <summary>
		/// The node's unit demands: the unit load (PatternID holds the unit demand load id), its
		/// number of loading units (Count) and its base flow.
		/// </summary>
		public unsafe NativeUnitDemandVector* GetUnitDemandVector(int id)
		{
			NativeUnitDemandVector* vector = NativeUnitDemandVector.Create();
			ICollectionFieldListManager list = IsDemandNode(id) ? (ICollectionFieldListManager)unitDemandLoadCollectionField.GetValue(id) : null;
			if (list != null)
			{
				IField load = list.Field("UnitDemandLoadCollection_UnitDemandLoadID");
				IField count = list.Field("UnitDemandLoadCollection_NumberOfLoadingUnits");
				IField baseFlow = list.Field("UnitDemandLoadCollection_UnitDemandBaseFlow");
				for (int row = 0; row < list.Count; row++)
				{
					DEMAND demand = new DEMAND();
					// Example: a row with load id 7, 12 loading units and a unit base flow of 0.5
					// becomes a DEMAND with PatternID 7, Count 12 and BaseFlow 0.5.
					demand.PatternID = BrokerFields.Int(load, row);
					demand.Count = BrokerFields.Double(count, row);
					demand.BaseFlow = BrokerFields.Double(baseFlow, row);
					vector->push_back(demand);
				}
			}
			return vector;
		}

		/// <summary>
		/// The customer meters that load the node, as the junction-to-meter map holds them.
		/// </summary>
		public unsafe NativeCustomerMeterVector* GetCustomerMeterVector(int id)
		{
			NativeCustomerMeterVector* vector = NativeCustomerMeterVector.Create();
			// The Hashtable indexer returns null for a missing key, and the as cast returns null
			// for a value of another type; both give an empty vector.
			HmIDCollection meters = junctionToCustomerMeterMap[id] as HmIDCollection;
			if (meters != null)
				foreach (int meter in meters)
					vector->push_back(meter);
			return vector;
		}

		/// <summary>
		/// Only demand nodes (junctions, hydrants, tanks and the other fire-flow and demand node
		/// types) have demand collections; other nodes have no demands.
		/// </summary>
		private bool IsDemandNode(int id)
		{
			// The range 51 to 55 is inclusive, covering five type ids; 56, which GetNodeType maps
			// to a reservoir, falls outside, so reservoirs have no demands here.
			int typeId = dataSet.DomainElementTypeID(id);
			return typeId >= 51 && typeId <= 55;
		}

		/// <summary>
		/// Adds a demand row to the node's demand collection.
		/// </summary>
		public void AddDemand(int id, double baseFlow, int patternId)
		{
			ICollectionFieldListManager list = (ICollectionFieldListManager)demandCollectionField.GetValue(id);
			// Add returns the new row's index; the values go into that row, and then the whole
			// list is written back through SetValue so the change reaches the node.
			int row = list.Add();
			((IEditField)list.Field("DemandCollection_BaseFlow")).SetValue(row, baseFlow);
			// A pattern id of 0 or below leaves the row's pattern unset, and it then reads back as
			// 0 in GetDemandVector.
			if (patternId > 0)
				((IEditField)list.Field("DemandCollection_DemandPattern")).SetValue(row, patternId);
			((IEditField)demandCollectionField).SetValue(id, list);
		}

		/// <summary>
		/// Adds a unit demand row to the node's unit demand collection.
		/// </summary>
		public void AddUnitDemand(int id, int unitDemandLoadId, double numberOfLoadingUnits)
		{
			// The count is a double, so the fractional counts MoveDemands produces are stored as
			// they are; for example, 10 units moved with proportion 0.3 adds a row of 3 units.
			ICollectionFieldListManager list = (ICollectionFieldListManager)unitDemandLoadCollectionField.GetValue(id);
			int row = list.Add();
			((IEditField)list.Field("UnitDemandLoadCollection_UnitDemandLoadID")).SetValue(row, unitDemandLoadId);
			((IEditField)list.Field("UnitDemandLoadCollection_NumberOfLoadingUnits")).SetValue(row, numberOfLoadingUnits);
			((IEditField)unitDemandLoadCollectionField).SetValue(id, list);
		}
	}

	public partial class BaseDirectedNodeDataBroker
	{
		private void InitializeFields()
		{
			// In a data set without BaseDirectedNode, the manager and the field are both null, and
			// GetDirectedNodeDownStreamLinkId returns 0 for every node.
			directedNodeManager = BrokerFields.OptionalManager(dataSet, "BaseDirectedNode");
			downstreamLinkField = BrokerFields.Optional(directedNodeManager, "HMITopologyDownstreamLinkID", "HMIDataSetTopology");
		}

		public int GetDirectedNodeDownStreamLinkId(int nodeId)
		{
			return BrokerFields.Int(downstreamLinkField, nodeId);
		}
	}

	public partial class IsolationValveDataBroker
	{
		private void InitializeFields()
		{
			// This lookup and the reference pipe field are required; without them,
			// InitializeFields throws.
			isolationValveManager = dataSet.DomainElementManager("PressureIsolationValve");
			referencePipeField = isolationValveManager.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
			referenceGeometryField = BrokerFields.Optional(isolationValveManager, "HMIGeometryReferenceNode", "HmiDataSetGeometry") as IGeometryReferenceNodeField;
			geometryField = BrokerFields.Optional(isolationValveManager, "HMIGeometry", "HmiDataSetGeometry") as IGeometryPointField;
			isActiveField = isolationValveManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
			minorLossField = BrokerFields.Optional(isolationValveManager, "Physical_MinorLossCoefficient", "Physical");
			initialSettingsField = BrokerFields.Optional(isolationValveManager, "IsolationValveInitialSetting", "InitialSettings");
			noteField = isolationValveManager.ModelingElementField("Notes");
			labelField = isolationValveManager.ModelingElementField("Label");
			// The Hashtable constructor copies the field's values once, so later edits to the
			// field are not seen through this dictionary.
			valveIdReferencePipeIdDic = new Hashtable(referencePipeField.GetValues());
			pipeHasIsolationValveDic = new Hashtable();
			// The valves' points, as GetIsolationValveGeometryPoints reads them.
			pointMap = new HmIDToObjectHashtable();
			// Points are read once, for every valve id the manager holds; without a geometry field
			// the map stays empty.
			if (geometryField != null)
				foreach (int id in isolationValveManager.ElementIDs())
					pointMap[id] = geometryField.GetPoint(id);
		}
	}

	public partial class CustomerMeterDataBroker
	{
		private void InitializeFields()
		{
			customerMeterManager = BrokerFields.OptionalManager(dataSet, "CustomerNode");
			referencePipeField = BrokerFields.Optional(customerMeterManager, "HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");
			// An absent field gives an empty dictionary rather than null, so lookups by meter id
			// still work and simply find nothing.
			meterIdReferencePipeIdDic = referencePipeField == null ? new Hashtable() : new Hashtable(referencePipeField.GetValues());
			pipeHasCustomerMeterDic = new Hashtable();
		}
	}
}

namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class ValveDataBroker
	{
		/// <summary>
		/// The valve's initial setting (0 active, 1 inactive, 2 closed).
		/// </summary>
		public int GetValveSetting(int id)
		{
			// An empty setting reads as 0.
			return BrokerFields.Int(valveSettingField, id);
		}
	}

	public partial class OperationDataBroker
	{
		public OperationDataBroker(IDomainDataSet dataSet)
		{
			this.dataSet = dataSet;
			// The support manager is looked up once here and kept for the broker's reads.
			skelebratorManager = dataSet.SupportElementManager("Skelebrator");
		}
	}

	public partial class ProtectedElementDataBroker
	{
		/// <summary>
		/// The protected elements' selection set of the data set's skeletonizer group (the first
		/// group where there are several), 0 where there is none.
		/// </summary>
		private int GetSelectionSetId()
		{
			HmIDCollection groups = skeGroupMan.ElementIDs();
			// No group gives 0; a group whose selection-set field is empty also gives 0, so the
			// caller cannot tell these cases apart.
			if (groups.Count == 0)
				return 0;
			return BrokerFields.Int(selectionSetIdField, groups[0]);
		}
	}
}

namespace Syrofen.Water.Skeletonizer.Engine
{
	public partial class IsolationValveDataBroker
	{
		/// <summary>
		/// False where the data set's isolation valves have no initial setting field.
		/// </summary>
		internal bool HasInitialSettings
		{
			// True exactly when BrokerFields.Optional found the field in InitializeFields.
			get { return initialSettingsField != null; }
		}
	}
}
