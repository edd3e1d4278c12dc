/*
 * Moves transient settings held in HMIUserDefinedExtensions (UDX) alternatives into Hammer
 * alternatives and scenario calculation options. MoveUDXHammerFieldValues mirrors each UDX
 * alternative tree as a Hammer tree and records UDX-to-Hammer IDs in a map. For each pair it
 * copies pipe, pump, pump battery and valve fields, converting coded values through callbacks. The
 * current UDX and Hammer alternative IDs sit in instance fields that GetField reads, so each copy
 * runs only after CopyHammerUDXFieldValues or CreateReportPoints has set them. Scenarios are
 * handled last: report points are built from UDX pipe flags, then each scenario is pointed at its
 * mapped Hammer alternative.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Water.Support
{
	/// <summary>
	/// This class will handle moving field values between the HMIUserDefinedExtensions and the Hammer 
	/// alternatives.
	/// </summary>
	public class HammerUDXFieldMover
	{
		/// <summary>
		/// Converts one value and returns a flag whose meaning depends on the caller:
		/// CopyFieldValues writes the raw value when the flag is false, while
		/// CopyFieldValuesToSupportElement skips the element.
		/// </summary>
		private delegate bool ConvertDataCallback(
			IDomainElementManager manager, int elementId, object sourceData, out object destData);

		#region Hammer UDX Field Names
		private const string PumpType = "hamrPumpType";
		private const string TimeDelay = "hamrTimeDelay";
		private const string TimeToClose = "hamrTimeToClose";
		private const string SpecificSpeed = "hamrSpecificSpeed";
		private const string ReverseSpin = "hamrReverseSpin";
		private const string InertiaOfPumpAndMotor = "hamrInertiaOfPumpAndMotor";
		private const string RotationalSpeed = "hamrRotationalSpeed";
		private const string TimeOfOperation = "hamrTimeOfOperation";
		private const string PumpControlVariable = "hamrControlVariable";
		private const string NominalPercentEfficiency = "hamrNominalPercentEfficiency";
		private const string NominalSpeed = "hamrNominalSpeed";
		private const string PumpDiameter = "hamrDiameter";

		private const string PB_PumpType = "PB_hamrPumpType";
		private const string PB_TimeDelay = "PB_hamrTimeDelay";
		private const string PB_TimeToClose = "PB_hamrTimeToClose";
		private const string PB_SpecificSpeed = "PB_hamrSpecificSpeed";
		private const string PB_ReverseSpin = "PB_hamrReverseSpin";
		private const string PB_InertiaOfPumpAndMotor = "PB_hamrInertiaOfPumpAndMotor";
		private const string PB_RotationalSpeed = "PB_hamrRotationalSpeed";
		private const string PB_TimeOfOperation = "PB_hamrTimeOfOperation";
		private const string PB_PumpControlVariable = "PB_hamrControlVariable";
		private const string PB_NominalPercentEfficiency = "PB_hamrNominalPercentEfficiency";
		private const string PB_NominalSpeed = "PB_hamrNominalSpeed";
		private const string PB_PumpDiameter = "PB_hamrDiameter";

		private const string WaveSpeed = "hamrWaveSpeed";

		private const string ReportPointIncludeStartNode = "hamrReportPathStartNode";
		private const string ReportPointIncludeStopNode = "hamrReportPathStopNode";

		private const string ValveType = "hamrValveType";

		private const string InitialVolumeOfGas = "hamrInitialVolumeOfGas";
		private const string CorrespondingPressure = "hamrCorrespondingPressure";
		private const string LandaVioion = "hamrLandaVioion";
		private const string TypeOfValve = "hamrTypeOfValve";
		#endregion

		private const string HammerAlternativeTypeName = "Hammer";
		private const string UDXAlternativeTypeName = "HMIUserDefinedExtensions";
		private const string HammerNumericalEngineTypeName = "HammerNumericalEngine";

		private const DomainElementType ValveElementType = (DomainElementType)60;
		private const DomainElementType PressureBreakValveElementType = (DomainElementType)64;
		private const DomainElementType SurgeValveElementType = (DomainElementType)65;
		private const DomainElementType GeneralPurposeValveElementType = (DomainElementType)62;
		private const int PumpElementType = 68;
		private const int PumpBatteryElementType = 72;
		private const int PipeElementType = 69;
		private const int PumpDefinitionSupportElementType = 51;
		private const int HammerScenarioSpecificInformationType = 50;

		/// <summary>
		/// These hold the current UDX and Hammer alternative IDs that GetUDXField and
		/// GetFieldsUsedToCopyWith read, so they must be set before any copy.
		/// </summary>
		private int m_UDXAlternativeId;
		private int m_HammerAlternativeId;
		/// <summary>
		/// Maps each processed UDX alternative ID to the Hammer alternative created or reused for
		/// it. ProcessScenario needs an entry for every scenario's UDX alternative.
		/// </summary>
		private IDictionary m_UDXAlternativeIdToHammerAlternativeIdMap = new Hashtable();

		public HammerUDXFieldMover()
		{
		}

		/// <summary>
		/// All alternatives are processed before any scenario, because ProcessScenario looks up the
		/// map filled here. Calling this twice on one instance throws, because Hashtable.Add
		/// rejects IDs already in the map.
		/// </summary>
		public void MoveUDXHammerFieldValues(IDomainDataSet dataSet)
		{
			ArrayList udxRootAlternatives = GenerateUDXRootAlternatives(dataSet);

			for (int i = 0; i < udxRootAlternatives.Count; i++)
			{
				int hammerAltId;
				// Only the first UDX root reuses an existing Hammer alternative, the first ID
				// returned. Later roots, or a data set with no Hammer alternatives, get a new root
				// Hammer alternative.
				if (i == 0 && dataSet.AlternativeManager(HammerAlternativeTypeName).Count > 0)
				{
					hammerAltId = dataSet.AlternativeManager(HammerAlternativeTypeName).ElementIDs()[0];
				}
				else
				{
					hammerAltId = CreateHammerAlternative(dataSet, 0);
				}
				m_UDXAlternativeIdToHammerAlternativeIdMap.Add(((IAlternative)udxRootAlternatives[i]).Id, hammerAltId);
				ProcessAlternativeData(dataSet, (IAlternative)udxRootAlternatives[i], hammerAltId);
			}

			HmIDCollection scenarioIds = dataSet.ScenarioManager.ElementIDs();
			for (int i = 0; i < scenarioIds.Count; i++)
			{
				ProcessScenario(dataSet, scenarioIds[i]);
			}
		}

		/// <summary>
		/// Recurses depth first so each UDX child gets a Hammer child under its parent's Hammer
		/// alternative. For example, UDX root 5 with child 8 yields Hammer H with child H', mapped
		/// 5→H and 8→H'.
		/// </summary>
		private void ProcessAlternativeData(IDomainDataSet dataSet, IAlternative udxAlternative, int hammerAlternativeId)
		{
			// The copy runs before any children are created, while the instance fields still hold
			// this pair of IDs.
			CopyHammerUDXFieldValues(dataSet, udxAlternative.Id, hammerAlternativeId);

			foreach (IModelingElement child in udxAlternative.Children())
			{
				IAlternative childAlternative = (IAlternative)child;
				int childHammerAltId = CreateHammerAlternative(dataSet, hammerAlternativeId);
				m_UDXAlternativeIdToHammerAlternativeIdMap.Add(childAlternative.Id, childHammerAltId);
				ProcessAlternativeData(dataSet, childAlternative, childHammerAltId);
			}
		}

		/// <summary>
		/// The shared alternative IDs are set first because every Copy call below reads them
		/// through GetField.
		/// </summary>
		private int CopyHammerUDXFieldValues(IDomainDataSet dataSet, int udxAlternativeId, int hammerAlternativeId)
		{
			m_UDXAlternativeId = udxAlternativeId;
			m_HammerAlternativeId = hammerAlternativeId;

			CopyPipeValues(dataSet);

			CopyPumpValues(dataSet);
			CopyPumpBatteryValues(dataSet);

			// General purpose valves are handled by CopyGPVValues, which also runs this valve-type
			// copy for their type.
			CopyValveValues(dataSet, ValveElementType);
			CopyValveValues(dataSet, PressureBreakValveElementType);
			CopyValveValues(dataSet, SurgeValveElementType);
			CopyGPVValues(dataSet);

			return m_HammerAlternativeId;
		}

		private void ProcessScenario(IDomainDataSet dataSet, int scenarioId)
		{
			// Need to create report points first becasue they are deleted if we set the alternative
			// before we create the report points.
			CreateReportPoints(dataSet, scenarioId);

			IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioId);
			// The scenario's UDX alternative must have been mapped while alternatives were
			// processed; otherwise IndexOutOfRangeException stops the migration.
			int oldAlternativeId = scenario.AlternativeID(UDXAlternativeTypeName);

			if (!m_UDXAlternativeIdToHammerAlternativeIdMap.Contains(oldAlternativeId))
			{
				throw new IndexOutOfRangeException();
			}

			int hammerAltId = (int)m_UDXAlternativeIdToHammerAlternativeIdMap[oldAlternativeId];
			scenario.AlternativeID(HammerAlternativeTypeName, hammerAltId);
			scenario.MakeAlternativeLocal(HammerScenarioSpecificInformationType);
		}

		private void CopyPumpValues(IDomainDataSet dataSet)
		{
			IDomainElementManager pumpManager = dataSet.DomainElementManager(PumpElementType);
			// The order matches destFieldNames in CopyPumpElementValues index by index. Pump type
			// comes first and is converted by ConvertPumpTypes.
			string[] sourceUDXFieldNames = { PumpType, PumpDiameter, PumpControlVariable, TimeDelay, TimeToClose, TimeOfOperation };

			if (pumpManager.Count > 0)
			{
				CopyPumpElementValues(dataSet, pumpManager, sourceUDXFieldNames);

				// Pump definition values go to the support element each pump references through
				// Physical_PumpDefinitionID; a pump with no reference is skipped.
				string[] pumpDefFieldNames = { InertiaOfPumpAndMotor, NominalSpeed, RotationalSpeed, ReverseSpin, SpecificSpeed };
				IField pumpDefField = pumpManager.DomainElementField("Physical_PumpDefinitionID", "Physical");
				CopyPumpDefinitionValues(pumpManager, pumpDefFieldNames, pumpDefField);
			}
		}

		private void CopyPumpBatteryValues(IDomainDataSet dataSet)
		{
			IDomainElementManager pumpBatteryManager = dataSet.DomainElementManager(PumpBatteryElementType);
			// These are the same six positions as the pump list, read from the PB_ fields.
			string[] sourceUDXFieldNames = { PB_PumpType, PB_PumpDiameter, PB_PumpControlVariable, PB_TimeDelay, PB_TimeToClose, PB_TimeOfOperation };

			if (pumpBatteryManager.Count > 0)
			{
				CopyPumpElementValues(dataSet, pumpBatteryManager, sourceUDXFieldNames);

				string[] pumpDefFieldNames = { PB_InertiaOfPumpAndMotor, PB_NominalSpeed, PB_RotationalSpeed, PB_ReverseSpin, PB_SpecificSpeed };
				IField pumpDefField = pumpBatteryManager.DomainElementField("Physical_VspbDefinition", "Physical");
				CopyPumpDefinitionValues(pumpBatteryManager, pumpDefFieldNames, pumpDefField);
			}
		}

		private void CopyPumpElementValues(IDomainDataSet dataSet, IDomainElementManager pumpManager, string[] sourceUDXFieldNames)
		{
			string[] destFieldNames = { "HammerPumpType", "Hammer_PumpDiameter", "VariableSpeedType_ControlVariable", "ShutDownType_TimeDelayUntilShutdown", "ShutDownType_TimeForCheckValveToClose", "VariableSpeedType_TimeForValveToOperate" };
			// Only the first entry, pump type, is converted; the other five are copied as read.
			ConvertDataCallback[] convertCallbacks = { new ConvertDataCallback(ConvertPumpTypes), null, null, null, null, null };
			Debug.Assert(sourceUDXFieldNames.Length == destFieldNames.Length);
			for (int i = 0; i < sourceUDXFieldNames.Length; i++)
			{
				CopyFieldValues(pumpManager, destFieldNames[i], sourceUDXFieldNames[i], convertCallbacks[i]);
			}
		}

		private void CopyPumpDefinitionValues(IDomainElementManager pumpManager, string[] sourceUDXFieldNames, IField pumpDefField)
		{
			// Nominal and rotational speed both target IdahoPumpDefinition_FullSpeed, and their
			// callbacks decide from the pump's HammerPumpType which value is written. Rotational
			// speed runs later, so it overwrites nominal speed whenever both pass. When several
			// pumps reference one definition, each writes it in turn.
			string[] destFieldNames = { "IdahoPumpDefinition_PumpAndMotorInertia", "IdahoPumpDefinition_FullSpeed", "IdahoPumpDefinition_FullSpeed", "IdahoPumpDefinition_ReverseSpinAllowed", "IdahoPumpDefinition_SpecificSpeed" };
			ConvertDataCallback[] convertCallbacks = { null, new ConvertDataCallback(ConvertPumpNominalSpeed), new ConvertDataCallback(ConvertPumpRotationalSpeed), new ConvertDataCallback(ConvertPumpIsReversible), new ConvertDataCallback(ConvertPumpSpecificSpeed) };
			Debug.Assert(sourceUDXFieldNames.Length == destFieldNames.Length);
			ISupportElementManager pumpDefManager = pumpManager.DomainDataSet.SupportElementManager(PumpDefinitionSupportElementType);
			for (int i = 0; i < sourceUDXFieldNames.Length; i++)
			{
				CopyFieldValuesToSupportElement(pumpManager, pumpDefManager, pumpDefField, destFieldNames[i], sourceUDXFieldNames[i], convertCallbacks[i]);
			}
		}

		private void CopyPipeValues(IDomainDataSet dataSet)
		{
			IDomainElementManager pipeManager = dataSet.DomainElementManager(PipeElementType);

			if (pipeManager.Count > 0)
			{
				// For pipes only wave speed is copied, with no conversion.
				CopyFieldValues(pipeManager, "Hammer_WaveSpeed", WaveSpeed, null);
			}
		}

		private void GetReportNodeList(
			IField reportNodeField,
			IField endPointField,
			IDictionary reportPointMap)
		{
			// Both maps are keyed by pipe ID, and the include map decides which pipes contribute a
			// node.
			IDictionary pipeIdToIncludeMap = reportNodeField.GetValues();
			IDictionary pipeIdToNodeIdMap = endPointField.GetValues();

			foreach (DictionaryEntry pipeIdAndInclude in pipeIdToIncludeMap)
			{
				bool include = (bool)pipeIdAndInclude.Value;
				int pipeId = (int)pipeIdAndInclude.Key;

				// If the pipe has its start node included, it should be in the pipeId to nodeId map.
				//   This is due to upgrading from .6 to .5 code.  There was no end node at the time.
				if (include && (null != pipeIdToNodeIdMap[pipeId]))
				{
					// A pipe's list is created on first use and shared by the start-node and
					// stop-node calls, so a pipe can end up with two node IDs. A node already in
					// the list is not added again.
					if (!reportPointMap.Contains(pipeId))
					{
						reportPointMap.Add(pipeId, new ArrayList());
					}
					ArrayList nodeList = (ArrayList)reportPointMap[pipeId];

					int nodeId = (int)pipeIdToNodeIdMap[pipeId];
					if (!nodeList.Contains(nodeId))
					{
						nodeList.Add(nodeId);
					}
				}
			}
		}

		private void WriteReportPoints(IDomainDataSet dataSet, int scenarioId, IDictionary pipeIdToNodeIdListMap)
		{
			const string pipeIdFieldName = "ReportPointsCollection_ReportPointPipeID";
			const string nodeIdFieldName = "ReportPointsCollection_ReportPointNodeID";

			// When no pipes are flagged, the scenario's calculation options are left untouched,
			// including the ReportPoints mode.
			if (pipeIdToNodeIdListMap.Count <= 0)
			{
				return;
			}

			IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioId);
			int calcOptionsId = scenario.CalculationOptionsID(HammerNumericalEngineTypeName);

			ICalculationOptionsManager calcOptManager = dataSet.ScenarioManager.CalculationOptionsManager(HammerNumericalEngineTypeName);

			ICollectionField reportPointCollectionField = (ICollectionField)calcOptManager.CalculationOptionsField(
				"ReportPointsCollection");
			// The list starts empty, so existing report points on these calculation options are
			// replaced, not merged.
			ICollectionFieldListManager reportPointFieldList = reportPointCollectionField.GetEmptyCollectionFieldListManager();
			IEditField pipeIdField = (IEditField)reportPointFieldList.Field(pipeIdFieldName);
			IEditField nodeIdField = (IEditField)reportPointFieldList.Field(nodeIdFieldName);

			foreach (DictionaryEntry pipeIdAndNodeList in pipeIdToNodeIdListMap)
			{
				int pipeId = (int)pipeIdAndNodeList.Key;
				IList nodeIdList = (IList)pipeIdAndNodeList.Value;
				for (int i = 0; i < nodeIdList.Count; i++)
				{
					// One row is added per pipe and node pair; for example, {7: [3, 9]} gives rows
					// (7, 3) and (7, 9).
					int rowIndex = reportPointFieldList.Add();
					pipeIdField.SetValue(rowIndex, pipeId);
					nodeIdField.SetValue(rowIndex, (int)nodeIdList[i]);
				}
			}
			((IEditField)reportPointCollectionField).SetValue(calcOptionsId, reportPointFieldList);

			IEditField reportPointsField = (IEditField)calcOptManager.CalculationOptionsField("ReportPoints");
			// Because of the early return above, the mode switches to SelectedPoints only when at
			// least one row was written.
			reportPointsField.SetValue(calcOptionsId, HammerReportPointsEnum.SelectedPoints);
		}

		private void CopyValveValues(IDomainDataSet dataSet, DomainElementType valveType)
		{
			// These valve types all have a Valve Type (Transient). 
			IDomainElementManager valveManager = dataSet.DomainElementManager((int)valveType);
			if (valveManager.Count > 0)
			{
				// The UDX field TypeOfValve feeds the Hammer ValveType field through
				// ConvertValveType.
				CopyFieldValues(valveManager, "ValveType", TypeOfValve, new ConvertDataCallback(ConvertValveType));
			}
		}

		private void CopyGPVValues(IDomainDataSet dataSet)
		{
			IDomainElementManager gpvManager = dataSet.DomainElementManager((int)GeneralPurposeValveElementType);

			if (gpvManager.Count > 0)
			{
				// General purpose valves take TransientAnalysisBehavior from the UDX ValveType
				// field, then also receive the common valve-type copy.
				CopyFieldValues(gpvManager, "TransientAnalysisBehavior", ValveType, new ConvertDataCallback(ConvertToOrificeOrValve));

				CopyValveValues(dataSet, GeneralPurposeValveElementType);
			}
		}

		private void CopyFieldValues(
			IDomainElementManager manager,
			string domainFieldName,
			string udxFieldName,
			ConvertDataCallback convertDataCallback)
		{
			IField destField;
			IField sourceField;
			if (GetFieldsUsedToCopyWith(manager, manager, domainFieldName, udxFieldName, out destField, out sourceField))
			{
				IDictionary dataMap = sourceField.GetValues();
				foreach (DictionaryEntry elementIdAndData in dataMap)
				{
					int elementId = (int)elementIdAndData.Key;
					object destData = elementIdAndData.Value;
					object convertedData;
					// When the callback is absent or returns false, the value read from the UDX
					// field is written unchanged.
					if (null != convertDataCallback && convertDataCallback(manager, elementId, destData, out convertedData))
					{
						destData = convertedData;
					}
					((IEditField)destField).SetValue(elementId, destData);
				}
			}
		}

		private void CopyFieldValuesToSupportElement(
			IDomainElementManager manager,
			ISupportElementManager supportManager,
			IField supportReferenceField,
			string domainFieldName,
			string udxFieldName,
			ConvertDataCallback convertDataCallback)
		{
			IField destField;
			IField sourceField;
			if (GetFieldsUsedToCopyWith(manager, supportManager, domainFieldName, udxFieldName, out destField, out sourceField))
			{
				IDictionary dataMap = sourceField.GetValues();
				foreach (DictionaryEntry elementIdAndData in dataMap)
				{
					int elementId = (int)elementIdAndData.Key;
					object destData = elementIdAndData.Value;
					// Here a false result skips the element, and the out argument replaces
					// destData either way.
					if (null == convertDataCallback || convertDataCallback(manager, elementId, destData, out destData))
					{
						// The value goes to the support element the domain element references; a
						// null reference skips it.
						object supportElementId = supportReferenceField.GetValue(elementId);
						if (null != supportElementId)
						{
							((IEditField)destField).SetValue((int)supportElementId, destData);
						}
					}
				}
			}
		}

		private bool GetFieldsUsedToCopyWith(
			IModelingElementManager sourceManager,
			IModelingElementManager destManager,
			string domainFieldName,
			string udxFieldName,
			out IField destField,
			out IField sourceField)
		{
			destField = null;
			// A field name the UDX alternative type does not define yields null, so the method
			// returns false and the caller copies nothing.
			sourceField = this.GetUDXField(sourceManager, udxFieldName);
			if (null != sourceField)
			{
				// destManager may be a support element manager, in which case GetField ignores the
				// Hammer alternative ID.
				destField = GetField(destManager, domainFieldName, HammerAlternativeTypeName, m_HammerAlternativeId);

				// The source's working unit is set to the destination's storage unit, so values
				// read from the source match the unit the destination stores.
				if ((sourceField is IUnitizedField) && (destField is IUnitizedField))
				{
					((IUnitizedField)sourceField).WorkingUnitIndex = ((IUnitizedField)destField).StorageUnitIndex;
				}
			}

			return (null != destField) && (null != sourceField);
		}

		private IField GetUDXField(IModelingElementManager manager, string fieldName)
		{
			if (manager.DomainDataSet.DomainDataSetType().AlternativeType(UDXAlternativeTypeName).FieldTypeExists(fieldName))
			{
				return GetField(manager, fieldName, UDXAlternativeTypeName, m_UDXAlternativeId);
			}

			return null;
		}

		private IField GetField(
			IModelingElementManager manager,
			string fieldName,
			string alternativeName,
			int alternativeId)
		{
			// Domain element fields are per alternative and are found by element type name and
			// alternative ID; support element fields are fetched without an alternative.
			if (manager is IDomainElementManager)
			{
				return manager.DomainDataSet.FieldManager.AlternativeField(
					fieldName,
					alternativeName,
					((IDomainElementManager)manager).DomainElementType().Name,
					alternativeId);
			}
			else
			{
				return ((ISupportElementManager)manager).SupportElementField(fieldName);
			}
		}

		private bool ConvertPumpTypes(IDomainElementManager manager, int elementId, object sourceData, out object destData)
		{
			// Code 1 maps to Shutdown, 2 to ConstantSpeedNoPumpCurve and 4 to VSP; any other code,
			// including 3, maps to ConstantSpeedWithPumpCurve. sourceData must be a boxed int, or
			// the cast throws.
			switch ((int)sourceData)
			{
				case 1:
					destData = HammerPumpTypeEnum.Shutdown;
					break;
				case 2:
					destData = HammerPumpTypeEnum.ConstantSpeedNoPumpCurve;
					break;
				case 4:
					destData = HammerPumpTypeEnum.VSP;
					break;
				default:
					destData = HammerPumpTypeEnum.ConstantSpeedWithPumpCurve;
					break;
			}

			return true;
		}

		/// <summary>
		/// Passes the value through unchanged, but returns false, so the definition is not written,
		/// when the pump's HammerPumpType is the enum's zero value.
		/// </summary>
		private bool ConvertPumpNominalSpeed(IDomainElementManager manager, int elementId, object sourceData, out object destData)
		{
			IField pumpTypeField = manager.DomainElementField(
				"HammerPumpType",
				HammerAlternativeTypeName);
			HammerPumpTypeEnum pumpType = (HammerPumpTypeEnum)pumpTypeField.GetValue(elementId);

			destData = sourceData;
			if (pumpType != default(HammerPumpTypeEnum))
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Passes the value through, but returns false for VSP pumps, which leaves the nominal
		/// speed written earlier in place.
		/// </summary>
		private bool ConvertPumpRotationalSpeed(IDomainElementManager manager, int elementId, object sourceData, out object destData)
		{
			IField pumpTypeField = manager.DomainElementField(
				"HammerPumpType",
				HammerAlternativeTypeName);
			HammerPumpTypeEnum pumpType = (HammerPumpTypeEnum)pumpTypeField.GetValue(elementId);

			destData = sourceData;
			if (pumpType != HammerPumpTypeEnum.VSP)
			{
				return true;
			}

			return false;
		}

		private bool ConvertPumpIsReversible(IDomainElementManager manager, int elementId, object sourceData, out object destData)
		{
			bool value;

			// A stored 0 means the pump is reversible; any other code means it is not.
			if ((int)sourceData == 0)
			{
				value = true;
			}
			else
			{
				value = false;
			}
			destData = value;

			return true;
		}

		private bool ConvertPumpSpecificSpeed(IDomainElementManager manager, int elementId, object sourceData, out object destData)
		{
			// Codes 1 to 6 each pick a fixed specific speed; any other code, including 0, yields
			// 1280.
			switch ((int)sourceData)
			{
				case 1:
					destData = 1800;
					break;
				case 2:
					destData = 4850;
					break;
				case 3:
					destData = 6040;
					break;
				case 4:
					destData = 7500;
					break;
				case 5:
					destData = 10740;
					break;
				case 6:
					destData = 13500;
					break;
				default:
					destData = 1280;
					break;
			}

			return true;
		}

		private bool ConvertValveType(IDomainElementManager manager, int elementId, object sourceData, out object destData)
		{
			// Codes 1 to 5 map to specific valve types; any other code falls back to Globe.
			switch ((int)sourceData)
			{
				case 1:
					destData = HammerValveType.UserDefined;
					break;
				case 2:
					destData = HammerValveType.Needle;
					break;
				case 3:
					destData = HammerValveType.CircularGate;
					break;
				case 4:
					destData = HammerValveType.Ball;
					break;
				case 5:
					destData = HammerValveType.Butterfly;
					break;
				default:
					destData = HammerValveType.Globe;
					break;
			}

			return true;
		}

		private bool ConvertToOrificeOrValve(IDomainElementManager manager, int elementId, object sourceData, out object destData)
		{
			int transientBehavior = (int)sourceData;
			// Codes 1, 2 and 3 become Orifice; every other code becomes Valve.
			switch (transientBehavior)
			{
				case 1:
				case 2:
				case 3:
					destData = GPVTransientBehaviorEnum.Orifice;
					break;
				default:
					destData = GPVTransientBehaviorEnum.Valve;
					break;
			}

			return true;
		}

		private void CreateReportPoints(IDomainDataSet dataSet, int scenarioId)
		{
			IDictionary pipeIdToNodeIdListMap = new Hashtable();

			IDomainElementManager pipeManager = dataSet.DomainElementManager(PipeElementType);
			// The shared UDX ID is taken from the scenario itself, so GetUDXField reads that
			// scenario's flags; m_HammerAlternativeId is not used on this path.
			m_UDXAlternativeId = ((IScenario)dataSet.ScenarioManager.Element(scenarioId)).AlternativeID(UDXAlternativeTypeName);
			IField includeStartNodeField = GetUDXField(pipeManager, ReportPointIncludeStartNode);
			if (null != includeStartNodeField)
			{
				IField startNodeField = pipeManager.DomainElementField(
					"HMITopologyStartNodeID",
					"HMIDataSetTopology");
				// Start nodes are collected first and stop nodes second into one map, so both ends
				// of a pipe can become report points.
				GetReportNodeList(includeStartNodeField, startNodeField, pipeIdToNodeIdListMap);
			}

			IField includeEndNodeField = GetUDXField(pipeManager, ReportPointIncludeStopNode);
			if (null != includeEndNodeField)
			{
				IField endNodeField = pipeManager.DomainElementField(
					"HMITopologyStopNodeID",
					"HMIDataSetTopology");
				GetReportNodeList(includeEndNodeField, endNodeField, pipeIdToNodeIdListMap);
			}

			WriteReportPoints(dataSet, scenarioId, pipeIdToNodeIdListMap);
		}

		private ArrayList GenerateUDXRootAlternatives(IDomainDataSet dataSet)
		{
			ArrayList rootAlternatives = new ArrayList();

			ModelingElementCollection alternatives = dataSet.AlternativeManager(UDXAlternativeTypeName).Elements();
			for (int i = 0; i < alternatives.Count; i++)
			{
				IAlternative alternative = (IAlternative)alternatives[i];

				// A ParentID of 0 marks a root; children are reached later through Children() in
				// ProcessAlternativeData.
				if (alternative.ParentID == 0)
				{
					rootAlternatives.Add(alternative);
				}
			}
			return rootAlternatives;
		}

		private int CreateHammerAlternative(IDomainDataSet dataSet, int parentId)
		{
			int altId;
			// A parentId of 0 creates a root alternative; any other value creates a child of that
			// Hammer alternative.
			if (parentId == 0)
			{
				altId = dataSet.AlternativeManager(HammerAlternativeTypeName).Add();
			}
			else
			{
				altId = dataSet.AlternativeManager(HammerAlternativeTypeName).Add(parentId);
			}

			IAlternativeManager altManager = dataSet.AlternativeManager(HammerAlternativeTypeName);
			IAlternative alternative = (IAlternative)altManager.Element(altId);
			// The new alternative is labelled with an untitled name built from the localized
			// alternative type name.
			string label = UntitledNameLibrary.NewElementLabel(
				TextManager.Current[alternative.AlternativeType().Name],
				alternative.Manager);
			IEditField labelField = (IEditField)altManager.ModelingElementField("Label");
			labelField.SetValue(altId, label);

			return altId;
		}
	}
}
