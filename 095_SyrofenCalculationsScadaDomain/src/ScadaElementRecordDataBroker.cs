/*
 * Serves SCADA element result fields by field-type name: each public override switches on the name
 * and either reads a live or historical signal through the connection's SCADA reader, reads the
 * active engine's target element result, subtracts the two, or falls back to the base broker or
 * NaN. Realtime reads use the current clock, historical ones the scenario start plus the step's
 * seconds. Batch reads fetch active flags first, request values only for active elements, then
 * restore input order, filling inactive ones with NaN or quality 0. Display variants turn NaN into
 * localized not-applicable text.
 */
using System;
using System.Collections;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using HCSR = Syrofen.Calculations.Scada.ScadaReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.SCADA.Domain.Application;

namespace Syrofen.Calculations.Scada.Domain
{
	/// <summary>
	/// Needs a result data connection that also implements IScadaDataConnection, because every
	/// signal read goes through the ScadaReader cast.
	/// </summary>
	public class ScadaElementRecordDataBroker : ResultRecordDataBrokerBase, IScadaResultRecordDataBroker
	{
		#region Constructors (1) 

		/// <summary>
		/// Passes "ScadaElementData" to the base broker along with the connection; the broker keeps
		/// no state of its own, so every call looks up fields, scenarios and the reader again.
		/// </summary>
		public ScadaElementRecordDataBroker(IResultDataConnection resultDataConnection)
			: base(resultDataConnection, "ScadaElementData") { }

		#endregion Constructors 

		#region implemented interface members

		/// <summary>
		/// Batch form for one time step, keyed by element ID. Display names wrap the numeric
		/// dictionary as text; the target element value has no case here and, like any unknown
		/// name, goes to the base implementation.
		/// </summary>
		public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
		{
			switch(fieldTypeName)
			{
				case "ScadaElementData_SignalValueRealtime":
					return GetSignalValues(elementIDs, scenarioID, timeStep, false);
			
				case "ScadaElementData_SignalValueRealtimeDisplay":
					return ToTextDictionary(GetSignalValues(elementIDs, scenarioID, timeStep, false));

				case "ScadaElementData_SignalValueHistorical":
					return GetSignalValues(elementIDs, scenarioID, timeStep, true);
		
				case "ScadaElementData_SignalValueHistoricalDisplay":
					return ToTextDictionary(GetSignalValues(elementIDs, scenarioID, timeStep, true));

				// The quality field names carry no ScadaElementData_ prefix, so callers must pass
				// them exactly as written here.
				case "ScadaSignalQualityRealtimeType":
					return GetSignalValueQualities(elementIDs, scenarioID, timeStep, false);

				case "ScadaSignalQualityHistoricalType":
					return GetSignalValueQualities(elementIDs, scenarioID, timeStep, true);
	
				case "ScadaElementData_Difference":
					return GetTargetElementValuesMinusSignalValuesHistorical(elementIDs, scenarioID, timeStep);

				default:
					return base.GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
			}
		} // GetValuesForElementIDs()


		/// <summary>
		/// Single-element form. Unlike the batch method, unknown names give NaN instead of
		/// deferring to the base, and the display names throw because text conversion exists only
		/// for dictionaries.
		/// </summary>
		public override object GetValue(int elementId, int scenarioId, string fieldTypeName, int timeStep)
		{
			switch(fieldTypeName)
			{
				case "ScadaElementData_TargetElementValue":
					return GetTargetElementValue(elementId, scenarioId, timeStep);

				case "ScadaElementData_SignalValueRealtime":
					// Realtime reads ignore timeStep and are taken at the current clock.
					return GetSignalValueRealtime(elementId, scenarioId);

				case "ScadaElementData_SignalValueRealtimeDisplay":
					throw new NotSupportedException(
						"ScadaElementData_SignalValueRealtimeDisplay is not implemented for GetValue. " +
							"Use ScadaElementData_SignalValueRealtime instead.");

				case "ScadaElementData_SignalValueHistorical":
					return GetSignalValueHistorical(elementId, scenarioId, timeStep);
		
				case "ScadaElementData_SignalValueHistoricalDisplay":
					throw new NotSupportedException(
						"ScadaElementData_SignalValueHistoricalDisplay is not implemented for GetValue. " + 
							"Use ScadaElementData_SignalValueHistorical instead.");

				case "ScadaSignalQualityRealtimeType":
					return GetSignalQualityRealtime(elementId, scenarioId);

				case "ScadaSignalQualityHistoricalType":
					return GetSignalQualityHistorical(elementId, scenarioId, timeStep);

				case "ScadaElementData_Difference":
					return GetTargetElementValueMinusSignalValueHistorical(elementId, scenarioId, timeStep);

				case "ScadaElementData_AlarmStatus":
					// Alarm status always comes back as an empty string.
					return GetAlarmStatus(elementId, scenarioId, timeStep);
					
				default:
					return double.NaN;
			}
		} // GetValue()


		/// <summary>
		/// Whole-series form with one entry per scenario time step. Unknown names give a NaN-filled
		/// array; alarm status gives an array of nulls.
		/// </summary>
		public override Array GetValuesOverTime(int elementId, int scenarioId, string fieldTypeName)
		{
			switch(fieldTypeName)
			{
				case "ScadaElementData_TargetElementValue":
					// The stored target value is read from the result field registered for the
					// scenario's active numerical engine, so the engine name picks which results
					// are used.
					string solverName = GetActiveSolverName(scenarioId);
					IField resultField = base.ResultDataConnection.DomainDataSet.FieldManager.ResultField(
							"ScadaElementData_TargetElementValue", solverName, "ScadaElementData");
					return ((IResultTimeVariantField) resultField).GetValuesOverTime(elementId, scenarioId);

				case "ScadaElementData_SignalValueHistorical":
					// One signal ID for the element is read at the absolute time of each step,
					// without the active check or value type that the per-step reads apply.
					int signalElementId = GetSignalIdHistorical(elementId, scenarioId);
					DateTime[] times = ScadaDataReaderLibrary.GetTimeStepTimes(ResultDataConnection, scenarioId);
					return ScadaReader.ReadSignalValues(signalElementId, times);

				case "ScadaElementData_Difference":
					string activeSolverName = GetActiveSolverName(scenarioId);
					IResultTimeVariantField signalField = (IResultTimeVariantField) base.ResultDataConnection.DomainDataSet.FieldManager.ResultField(
						"ScadaElementData_SignalValueHistorical", activeSolverName, "ScadaElementData");
					// Both series come from recursive calls to this method, and the difference is
					// written in place into the target array, so its length follows the targets:
					// targets [10, 12] and signals [9, NaN] give [1, NaN].
					double[] targetElementValues = 
						(double[]) GetValuesOverTime(elementId, scenarioId, "ScadaElementData_TargetElementValue");
					double[] signalValues = 
						(double[]) GetValuesOverTime(elementId, scenarioId, "ScadaElementData_SignalValueHistorical");
					int timeStepCount = targetElementValues.Length;
					for(int i = 0; i < timeStepCount; i++)
					{
						targetElementValues[i] = targetElementValues[i] - signalValues[i];
					}
					return targetElementValues;

				case "ScadaElementData_AlarmStatus":
					return EmptyStringArray(scenarioId);

				default:
					return NaNDoubleArray(scenarioId);
			}
		} // GetValuesOverTime()

		#endregion

		#region Helper methods

		/// <summary>
		/// Fills a time-step-length array with NaN so unsupported fields still line up with the
		/// time axis.
		/// </summary>
		protected double[] NaNDoubleArray(int scenarioId)
		{
			double[] result = EmptyDoubleArray(scenarioId);
			for(int i = 0; i < result.Length; i++)
			{
				result[i] = Double.NaN;
			}
			return result;
		} // NaNDoubleArray()


		/// <summary>
		/// These Empty helpers size an array to the scenario's time-step count and leave default
		/// contents: zeros for numbers, null for strings.
		/// </summary>
		protected double[] EmptyDoubleArray(int scenarioId)
		{
			return new double[GetTimeStepCount(scenarioId)];
		} // EmptyDoubleArray()


		protected int[] EmptyInt32Array(int scenarioId)
		{
			return new int[GetTimeStepCount(scenarioId)];
		} // EmptyInt32Array()


		protected string[] EmptyStringArray(int scenarioId)
		{
			return new string[GetTimeStepCount(scenarioId)];
		} // EmptyStringArray()


		/// <summary>
		/// The count is the length of the connection's step list in seconds, read again on each
		/// call.
		/// </summary>
		protected int GetTimeStepCount(int scenarioId)
		{
			return base.ResultDataConnection.TimeStepsInSeconds(scenarioId).Length;
		} // GetTimeStepCount()


		/// <summary>
		/// Looks up the realtime signal element assigned to this element in the scenario's SCADA
		/// alternative; an unset value becomes 0, which is handed on to the reader unchanged.
		/// </summary>
		protected int GetSignalIdRealtime(int elementId, int scenarioId)
		{
			int alternativeId = GetScadaAlternativeId(scenarioId);
			object signalValue = GetScadaSignalField("Scada_SignalRealtime", alternativeId).GetValue(elementId);
			if(signalValue != null)
				return (int) signalValue;
			else
				return 0;
		} // GetSignalIdRealtime()


		/// <summary>
		/// Same lookup against the historical signal field, with the same 0 default.
		/// </summary>
		protected int GetSignalIdHistorical(int elementId, int scenarioId)
		{
			int alternativeId = GetScadaAlternativeId(scenarioId);
			object signalValue = GetScadaSignalField("Scada_SignalHistorical", alternativeId).GetValue(elementId);
			if(signalValue != null)
				return (int) signalValue;
			else
				return 0;
		} // GetSignalIdHistorical()


		/// <summary>
		/// Chooses how the reader should interpret the signal. A missing target attribute, or a
		/// LinkNetFlow point with no target element, falls back to Normal.
		/// </summary>
		protected ScadaValueType GetScadaValueType(int elementId, int scenarioId)
		{
			int alternativeId = GetScadaAlternativeId(scenarioId);
			object value = GetScadaSignalField("TargetAttribute", alternativeId).GetValue(elementId);
			if(value == null)
				return ScadaValueType.Normal;
			TargetAttribute targetAttribute = (TargetAttribute) value;
			switch(targetAttribute)
			{
				case TargetAttribute.LinkNetFlow:
					object targetElementValue = GetScadaSignalField("Scada_TargetElement", alternativeId).GetValue(elementId);
					int targetElementId = (targetElementValue != null) ? (int) targetElementValue : 0;
					if(targetElementId == 0)
						return ScadaValueType.Normal;
					// Only the target element's type ID decides the result: 62 maps to Link, any
					// other type to LinkFlow.
					int targetElementTypeId = base.ResultDataConnection.DomainDataSet.DomainElementTypeID(targetElementId);
					switch(targetElementTypeId)
					{
						case 62:
							return ScadaValueType.Link;

						default:
							return ScadaValueType.LinkFlow;
					}

				case TargetAttribute.NodeEFH:
					return ScadaValueType.NodeEFH;

				case TargetAttribute.NodeGroundWaterHead:
					return ScadaValueType.NodeGroundWaterHead;

				default:
					return ScadaValueType.Normal;
			}
		} // GetScadaValueType()


		/// <summary>
		/// Batch form of the lookup above. Both alternative fields are fetched once and reused, and
		/// the result has one entry per input ID in input order, inactive elements included.
		/// </summary>
		protected ScadaValueType[] GetScadaValueType(HmIDCollection elementIds, int scenarioId)
		{
			int alternativeId = GetScadaAlternativeId(scenarioId);
			Syrofen.Support.Support.IField targetAttributeField = GetScadaSignalField("TargetAttribute", alternativeId);
			Syrofen.Support.Support.IField targetElementField = GetScadaSignalField("Scada_TargetElement", alternativeId);
			
			int elementIdCount = elementIds.Count;
			ScadaValueType[] scadaValueTypes = new ScadaValueType[elementIdCount];
			int elementId;
			for(int i = 0; i < elementIdCount; i++)
			{
				elementId = elementIds[i];
				object value = targetAttributeField.GetValue(elementId);
				if(value == null)
				{
					scadaValueTypes[i] = ScadaValueType.Normal;
					continue;
				}
				TargetAttribute targetAttribute = (TargetAttribute) value;
				switch(targetAttribute)
				{
					case TargetAttribute.LinkNetFlow:
						object targetElementValue = targetElementField.GetValue(elementId);
						int targetElementId = (targetElementValue != null) ? (int) targetElementValue : 0;
						if(targetElementId == 0)
						{
							scadaValueTypes[i] = ScadaValueType.Normal;
							continue;
						}
						int targetElementTypeId = base.ResultDataConnection.DomainDataSet.DomainElementTypeID(targetElementId);
						switch(targetElementTypeId)
						{
							// Each continue leaves the inner switch and moves on to the next
							// element, so no case falls through.
							case 62:
								scadaValueTypes[i] = ScadaValueType.Link;
								continue;

							default:
								scadaValueTypes[i] = ScadaValueType.LinkFlow;
								continue;
						}

					case TargetAttribute.NodeEFH:
						scadaValueTypes[i] = ScadaValueType.NodeEFH;
						continue;

					case TargetAttribute.NodeGroundWaterHead:
						scadaValueTypes[i] = ScadaValueType.NodeGroundWaterHead;
						continue;

					default:
						scadaValueTypes[i] = ScadaValueType.Normal;
						continue;
				}
			}

			return scadaValueTypes;
		} // GetScadaValueType()

		
		/// <summary>
		/// The scenario's alternative ID for key 14 picks which SCADA alternative the signal fields
		/// are read from; the cast requires the scenario ID to resolve to an IScenario.
		/// </summary>
		protected int GetScadaAlternativeId(int scenarioId)
		{
			IScenario scenario = (IScenario) ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioId);
			return scenario.AlternativeID(14);
		} // GetScadaAlternativeId()


		protected string GetActiveSolverName(int scenarioId)
		{
			return ActiveEngineLibrary.GetActiveNumericalEngineName(this.ResultDataConnection.DomainDataSet, scenarioId);
		} // GetActiveSolverName()


		/// <summary>
		/// Fetches an alternative field by its standard name with the fixed arguments 14 and 23 and
		/// the given alternative; callers then read one or many element values from it.
		/// </summary>
		protected Syrofen.Support.Support.IField GetScadaSignalField(string standardFieldName, int alternativeID)
		{
			IDomainDataSet domainDataSet = this.ResultDataConnection.DomainDataSet;
			return domainDataSet.FieldManager.AlternativeField(standardFieldName,
																14,
																23,
																alternativeID);
		} // GetScadaSignalField()


		/// <summary>
		/// With steps [0, 3600, 7200], index 1 gives start + 3600 s, while index 3 or an empty step
		/// list gives the start itself.
		/// </summary>
		protected DateTime GetScenarioTime(IResultDataConnection resultDataConnection, int scenarioId, int timeStepIndex)
		{
			double[] timeSteps = GetTimeStepsInSeconds(resultDataConnection, scenarioId);
			DateTime scenarioStartDateTime = resultDataConnection.GetScenarioStartDateTime(scenarioId);
			double seconds = 0;
			if(timeSteps.Length != 0 && timeStepIndex < timeSteps.Length)
			{
				seconds = timeSteps[timeStepIndex];
			}
			return scenarioStartDateTime.AddSeconds(seconds);
		} // GetScenarioTime()


		protected double[] GetTimeStepsInSeconds(IResultDataConnection resultDataConnection, int scenarioId)
		{
			return resultDataConnection.TimeStepsInSeconds(scenarioId);
		} // GetTimeStepsInSeconds()

		#endregion

		#region Helper

		/// <summary>
		/// Casts the connection and asks it for a reader on every access; a connection without
		/// IScadaDataConnection throws InvalidCastException here.
		/// </summary>
		protected HCSR.IScadaDataReader ScadaReader
		{
			get { return ((IScadaDataConnection) (base.ResultDataConnection)).GetScadaDataReader();  }
		} // ScadaReader


		/// <summary>
		/// Target value minus historical signal per element. A NaN signal, which inactive elements
		/// also get, yields NaN without reading the target; target 50.2 and signal 49.7 give 0.5.
		/// Each ID needs a double in the target dictionary, since unboxing a missing entry throws.
		/// </summary>
		private IDictionary GetTargetElementValuesMinusSignalValuesHistorical(HmIDCollection elementIds, int scenarioId, int timeStepIndex)
		{
			string activeSolverName = GetActiveSolverName(scenarioId);
			IField targetElementField = base.ResultDataConnection.DomainDataSet.FieldManager.ResultField(
						"ScadaElementData_TargetElementValue", activeSolverName, "ScadaElementData");
			IDictionary targetElementValues = ((IResultTimeVariantField) targetElementField).GetValuesForElementIDs(elementIds, scenarioId, timeStepIndex);
			IDictionary signalValues = GetSignalValues(elementIds, scenarioId, timeStepIndex, true);
			IDictionary result = TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, elementIds.Count);
			foreach(int elementId in elementIds)
			{
				double signalValue = (double) signalValues[elementId];
				if(Double.IsNaN(signalValue))
					result.Add(elementId, Double.NaN);
				else
					result.Add(elementId, ((double) targetElementValues[elementId]) - signalValue);
			}
			return result;
		} // GetTargetElementValuesMinusSignalValuesHistorical()


		/// <summary>
		/// Reads signals for active elements in one reader call and spreads them back into input
		/// order; j walks the compacted reader array. IDs [5, 6, 7] with 6 inactive read values [a,
		/// b] and give 5→a, 6→NaN, 7→b.
		/// </summary>
		private IDictionary GetSignalValues(HmIDCollection elementIds, int scenarioId, int timeStepIndex, bool historical)
		{
			IDictionary result = TypeLibrary.NewTypedDictionaryFor(FieldDataType.Real, elementIds.Count);

			// The early return matters because the active-flag lookup indexes elementIds[0].
			if(elementIds.Count == 0)
				return result;

			IDictionary isActiveDict = IsSCADAElementActive(elementIds, scenarioId);
			ScadaValueType[] scadaValueTypes = GetScadaValueType(elementIds, scenarioId);
			int[] signalElementIds = GetSignalElementIds(elementIds, scenarioId, historical, isActiveDict);
			DateTime scenarioTime = DateTime.Now;
			// Only a historical request with a step index of 0 or more switches from the current
			// clock to scenario time.
			if(timeStepIndex >= 0 & historical)
			{
				scenarioTime = GetScenarioTime(ResultDataConnection, scenarioId, timeStepIndex);
			}

			// read SCADA data
			double[] signalValues = ScadaReader.ReadSignalValues(signalElementIds, scadaValueTypes, scenarioTime);

			// load dictionary
			int j = 0;
			for (int i = 0; i < elementIds.Count; ++i)
			{ 
				if((bool)isActiveDict[elementIds[i]])
					result.Add(elementIds[i], signalValues[j++]);
				else
					result.Add(elementIds[i], Double.NaN);
			}

			return result;
		} // GetSignalValues()


		/// <summary>
		/// Same compaction and re-expansion as GetSignalValues, but for integer quality codes and
		/// without value types; inactive elements get quality 0.
		/// </summary>
		private IDictionary GetSignalValueQualities(HmIDCollection elementIds, int scenarioId, int timeStepIndex, bool historical)
		{
			IDictionary result = TypeLibrary.NewTypedDictionaryFor(FieldDataType.Integer, elementIds.Count);
			
			if(elementIds.Count == 0)
				return result;

			IDictionary isActiveDict = IsSCADAElementActive(elementIds, scenarioId);
			int[] signalElementIds = GetSignalElementIds(elementIds, scenarioId, historical, isActiveDict);
			DateTime scenarioTime = DateTime.Now;
			// As in GetSignalValues, realtime reads and negative time steps use the current
			// clock.
			if(timeStepIndex >= 0 & historical)
			{
				scenarioTime = GetScenarioTime(ResultDataConnection, scenarioId, timeStepIndex);
			}

			// read SCADA data
			int[] signalValues =  ScadaReader.ReadSignalValueQualities(signalElementIds, scenarioTime);

			// load dictionary
			int j = 0;
			for (int i = 0; i < elementIds.Count; ++i)
			{ 
				if((bool)isActiveDict[elementIds[i]])
					result.Add(elementIds[i], signalValues[j++]);
				else
					result.Add(elementIds[i], 0);
			}
			
			return result;
		} // GetSignalValueQualities()

		
		/// <summary>
		/// Returns signal IDs only for elements flagged active, in input order, so it can be
		/// shorter than elementIds; callers rely on this order when reading results back. Each ID
		/// needs a boolean entry in isActives or the unboxing throws.
		/// </summary>
		private int[] GetSignalElementIds(HmIDCollection elementIds, int scenarioId, bool historical, IDictionary isActives)
		{ 
			System.Collections.Generic.IList<int> list = new System.Collections.Generic.List<int>(elementIds.Count);

			if(historical)
			{
				for (int i = 0; i < elementIds.Count; ++i)
				{
					if((bool)isActives[elementIds[i]])
						list.Add(GetSignalIdHistorical(elementIds[i], scenarioId));
				}
			}
			else
			{
				for (int i = 0; i < elementIds.Count; ++i)
				{
					if((bool)isActives[elementIds[i]])
						list.Add(GetSignalIdRealtime(elementIds[i], scenarioId));
				}
			}
			int[] result = new int[list.Count];
			for(int i = 0; i < list.Count; ++i)
				result[i] = list[i];	

			return result;
		} // GetSignalElementIds()


		private double GetSignalValueRealtime(int elementId, int scenarioId)
		{
			// An inactive element returns NaN before any field lookup or reader call.
			if(!IsSCADAElementActive(elementId, scenarioId))
				return Double.NaN;

			int scadaSignalElementId = this.GetSignalIdRealtime(elementId, scenarioId);
			ScadaValueType scadaValueType = this.GetScadaValueType(elementId, scenarioId);
			
			// Normal points use the reader overload without a value type. Other types pass it
			// explicitly.
			if(scadaValueType == ScadaValueType.Normal)
			{
				return ScadaReader.ReadSignalValue(scadaSignalElementId, DateTime.Now);
			}
			else
			{
				return ScadaReader.ReadSignalValue(scadaSignalElementId, scadaValueType, DateTime.Now);
			}
		} // GetSignalValueRealtime()


		/// <summary>
		/// Quality reads pass no value type, and an inactive element reports 0.
		/// </summary>
		private int GetSignalQualityRealtime(int elementId, int scenarioId)
		{
			if(!IsSCADAElementActive(elementId, scenarioId))
				return 0;

			int scadaSignalElementId = GetSignalIdRealtime(elementId, scenarioId);
			return ScadaReader.ReadSignalValueQuality(scadaSignalElementId, DateTime.Now);
		} // GetSignalQualityRealtime()


		private double GetSignalValueHistorical(int elementId, int scenarioId, int timeStepIndex)
		{
			if(!IsSCADAElementActive(elementId, scenarioId))
				return Double.NaN;

			int scadaSignalElementId = GetSignalIdHistorical(elementId, scenarioId);
			// Unlike the batch path, the step index goes straight to GetScenarioTime, with no
			// switch to the current clock for negative steps.
			DateTime scenarioTime = GetScenarioTime(ResultDataConnection, scenarioId, timeStepIndex);
			ScadaValueType scadaValueType = GetScadaValueType(elementId, scenarioId);

			if(scadaValueType == ScadaValueType.Normal)
			{
				return ScadaReader.ReadSignalValue(scadaSignalElementId, scenarioTime);
			}
			else
			{
				return ScadaReader.ReadSignalValue(scadaSignalElementId, scadaValueType, scenarioTime);
			}
		} // GetSignalValueHistorical()


		private int GetSignalQualityHistorical(int elementId, int scenarioId, int timeStepIndex)
		{
			if(!IsSCADAElementActive(elementId, scenarioId))
				return 0;

			int scadaSignalElementId = GetSignalIdHistorical(elementId, scenarioId);
			DateTime scenarioTime = GetScenarioTime(ResultDataConnection, scenarioId, timeStepIndex);
			return ScadaReader.ReadSignalValueQuality(scadaSignalElementId, scenarioTime);
		} // GetSignalQualityHistorical()


		/// <summary>
		/// Reads the stored target value for one step from the active engine's result field; the
		/// value is unboxed to double, so the field must hold a double for this element and step.
		/// </summary>
		private double GetTargetElementValue(int elementId, int scenarioId, int timeStepIndex)
		{
			if(!IsSCADAElementActive(elementId, scenarioId))
				return Double.NaN;

			string activeSolverName = GetActiveSolverName(scenarioId);
			IField targetElementField = base.ResultDataConnection.DomainDataSet.FieldManager.ResultField(
						"ScadaElementData_TargetElementValue", activeSolverName, "ScadaElementData");
			return (double) ((IResultTimeVariantField) (targetElementField)).GetValue(elementId, scenarioId, timeStepIndex);
		} // GetTargetElementValue()


		/// <summary>
		/// Both operands come from result fields for the active engine rather than direct reader
		/// calls, and unlike the batch version a NaN signal simply carries through the subtraction.
		/// </summary>
		private double GetTargetElementValueMinusSignalValueHistorical(int elementId, int scenarioId, int timeStepIndex)
		{
			if(!IsSCADAElementActive(elementId, scenarioId))
				return Double.NaN;

			string activeSolverName = GetActiveSolverName(scenarioId);
			IResultTimeVariantField targetElementField = (IResultTimeVariantField)
				base.ResultDataConnection.DomainDataSet.FieldManager.ResultField(
						"ScadaElementData_TargetElementValue", activeSolverName, "ScadaElementData");
			IResultTimeVariantField signalField = (IResultTimeVariantField) 
				base.ResultDataConnection.DomainDataSet.FieldManager.ResultField(
						"ScadaElementData_SignalValueHistorical", activeSolverName, "ScadaElementData");
			double targetElementValue = (double) (targetElementField.GetValue(elementId, scenarioId, timeStepIndex));
			double signalValue = (double) (signalField.GetValue(elementId, scenarioId, timeStepIndex));
			return targetElementValue - signalValue;
		} // GetTargetElementValueMinusSignalValueHistorical()

		
		private string GetAlarmStatus(int elementId, int scenarioId, int timeStepIndex)
		{
			return string.Empty;
		} // GetAlarmStatus()


		/// <summary>
		/// Reads the HMIActiveTopologyIsActive flag using scadaModuleId, the element's own type ID
		/// and the scenario's alternative for that module; the value is unboxed to bool, so it must
		/// be set.
		/// </summary>
		private bool IsSCADAElementActive(int elementId, int scenarioId)
		{
			IDomainDataSet dataSet = base.ResultDataConnection.DomainDataSet;
			IScenario scenario = dataSet.ScenarioManager.Element(scenarioId) as IScenario;
			int scadaModuleId = 3;
			Syrofen.Support.Support.IField field = dataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", scadaModuleId, dataSet.DomainElementTypeID(elementId), scenario.AlternativeID(scadaModuleId));
			object value = field.GetValue(elementId);
			return (bool) value;
		} // IsSCADAElementActive()


		/// <summary>
		/// Returns flags keyed by element ID. The field is chosen by the first ID's element type,
		/// so every ID is read through that one type's field, and an empty collection fails at
		/// elementIds[0].
		/// </summary>
		private IDictionary IsSCADAElementActive(HmIDCollection elementIds, int scenarioId)
		{
			IDomainDataSet dataSet = base.ResultDataConnection.DomainDataSet;
			IScenario scenario = dataSet.ScenarioManager.Element(scenarioId) as IScenario;
			int scadaModuleId = 3;
			Syrofen.Support.Support.IField field = dataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", scadaModuleId, dataSet.DomainElementTypeID(elementIds[0]), scenario.AlternativeID(scadaModuleId));
			return field.GetValues(elementIds);
		} // IsSCADAElementActive()


		/// <summary>
		/// Builds a Hashtable of display strings with the same keys: values use ToString(), and NaN
		/// doubles become the current language's notApplicable text; a null value would throw on
		/// ToString.
		/// </summary>
		private IDictionary ToTextDictionary(IDictionary dictionary)
		{
			IDictionary result = new Hashtable(dictionary.Count);
			IDictionaryEnumerator enumerator = dictionary.GetEnumerator();
			while(enumerator.MoveNext())
			{
				object value = enumerator.Value;
				string s = value.ToString();
				if(value is double && Double.IsNaN(Convert.ToDouble(value)))
					s = TextManager.Current["notApplicable"];
				result.Add(enumerator.Key, s);
			}
			return result;
		} // ToTextDictionary()

		#endregion helper
	} // class ScadaElementRecordDataBroker
} // namespace Syrofen.Calculations.Scada.Domain
