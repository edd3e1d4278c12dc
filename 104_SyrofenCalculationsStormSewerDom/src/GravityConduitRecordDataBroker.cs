/*
 * Serves per-conduit gravity flow results for a scenario and time step. Each field name goes
 * either straight to the scenario's output reader or to a short derivation: velocity from energy
 * minus hydraulic grade, headloss picked by the structure loss mode, or depth as a percentage of
 * conduit rise. Each public method first gets the reader through the scenario's wrapper. It falls
 * back to NaN values when the reader is closed or does not know the conduit. GetDirectedFlow reads
 * unsigned flow from the BasicFlowResults broker and signs it by comparing the solver's upstream
 * node with the model's start node, pond or pump node.
 */
using System;
using System.Data;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Hydraulics.GraduallyVariedFlowElements;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.StormSewer.Domain
{
	// DCR 215971 - Frictionloss Routine - used in the RH to identify what Hydraulic Equation to use to calculate Hydraulic Grade
	// which is used in the profile view.  
	#region Forked
	public class GravityConduitRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		/// <summary>
		/// Bound once in the constructor to the base link element manager of the connection's data
		/// set.
		/// </summary>
		private IDomainElementManager m_DomainElementManager;

		/// <summary>
		/// Registers this broker with the base class under the GVFConduitResults record name.
		/// </summary>
		public GravityConduitRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
			: base(resultDataConnection, "GVFConduitResults")
		{
			m_DomainElementManager = ResultDataConnection.DomainDataSet.DomainElementManager((int) Syrofen.Domain.DomainElementType.BaseLinkElementManager);
		}

		/// <summary>
		/// Gets the value.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <param name="fieldTypeName">Name of the row field.</param>
		/// <param name="timeStep">The time step.</param>
		/// <returns></returns>
		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			// The reader is fetched on each call from the scenario's wrapper, so one broker
			// instance can serve several scenarios.
			IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper) StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);
			
			// Only a conduit known to an open reader gets a real result; every other case falls to
			// the NaN paths below.
			if (outputReader.IsOpen() && outputReader.IsConduitValid(elementID))
			{
				switch (fieldTypeName)
				{
					case "GVFConduitProfileCollection":
						// Reads the profile at time step index 0 whatever the timeStep argument
						// is.
						return GetConduitProfileCollectionFieldListManager(outputReader, 0, elementID);
					case StandardResultFieldName.GVFConduitProfileCollectionCount:
					case StandardResultFieldName.GVFConduitProfileCollection_Length:
						// These two fields are stored as integers in the output, so they go
						// through GetInt32Result rather than the double read used by the default
						// case.
						return outputReader.GetInt32Result(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);

						// In Branch Layout Report, Branch ID field can't be accessed by broker name (HmiConduitResults).
						// This is because conduit chain can reverse in RH/HH while not in GVF, the branch starting conduit will be always Id = 0
					case StandardResultFieldName.GVFConduitResults_BranchID:
						// Read from the header's conduit map, so the value does not change with
						// the time step.
						return ((GravityOutputHeaderReader) outputReader.Header).ConduitIdBranchIdMap[elementID]; 
					case StandardResultFieldName.GVFConduitResults_CalculatedBendAngle:
						return ((GravityOutputHeaderReader) outputReader.Header).ConduitIdBendAngleMap[elementID];
					case StandardResultFieldName.GVFConduitResults_ProfileDescription:
						// The output holds the profile type as an integer, which is cast to the
						// enum and turned into display text.
						GraduallyVariedFlowProfileType profileType =
							(GraduallyVariedFlowProfileType) outputReader.GetInt32Result(timeStep, ElementResultType.Conduit,
							                                                             elementID, fieldTypeName);
						return DirectStepProfileCalculator.ProfileTypeToDescriptionString(profileType);
					case StandardResultFieldName.GVFConduitResults_VelocityIn:
						{
							double upEGL = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID,
							                                            StandardResultFieldName.GVFConduitResults_EnergyGradeLineIn);
							double upRENDATIA = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID,
							                                            StandardResultFieldName.GVFConduitResults_HydraulicGradeIn);
							// Velocity head is EGL minus RENDATIA, and v = sqrt(2 g h). For example,
							// with a gravity constant of 32.17 and a head of 0.5, the result is
							// sqrt(32.17) ≈ 5.67. A negative head gives NaN.
							double upVelocityHead = upEGL - upRENDATIA;

							return Math.Sqrt(2*GRAVITY_ACCELERATION_US*upVelocityHead);
						}
					// Mirrors the inlet case, using the outlet energy and hydraulic grade values.
					case StandardResultFieldName.GVFConduitResults_VelocityOut:
						{
							double downEGL = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID,
							                                              StandardResultFieldName.GVFConduitResults_EnergyGradeLineOut);
							double downRENDATIA = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID,
							                                              StandardResultFieldName.GVFConduitResults_HydraulicGradeOut);
							double downVelocityHead = downEGL - downRENDATIA;
							return Math.Sqrt(2*GRAVITY_ACCELERATION_US*downVelocityHead);
						}
					case StandardResultFieldName.GVFConduitResults_Headloss:
						{
							// The calculation options ID belongs to the requested scenario's
							// active numerical engine for the HmiScenarioResultRecord record.
							IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
							string numericalEngineTypeName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
							int calculationOptionsID =
								((IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID(
									numericalEngineTypeName);

							// The structure loss mode in the scenario's calculation options
							// decides whether headloss is measured on the RENDATIA or the EGL. The
							// field handle itself is bound once, from the active scenario.
							int calcMode = (int)StructureLossModeField.GetValue(calculationOptionsID);

							if (calcMode == (int)Syrofen.Calculations.GVFSolver.StructureLossMode.RENDATIABased)
							{
								double hgOut = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit,
																			elementID, StandardResultFieldName.GVFConduitResults_HydraulicGradeOut);
								double hgIn = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID,
																		   StandardResultFieldName.GVFConduitResults_HydraulicGradeIn);
								// Positive when the grade drops along the conduit; for example,
								// 102.3 in and 101.8 out give 0.5.
								return hgIn - hgOut;
							}
							else
							{
								double egOut = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit,
																			elementID, StandardResultFieldName.GVFConduitResults_EnergyGradeLineOut);
								double egIn = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID,
																		   StandardResultFieldName.GVFConduitResults_EnergyGradeLineIn);
								// Same sign rule on the energy grade line, so an energy line that
								// rises toward the outlet gives a negative loss.
								return egIn - egOut;
							}
						}

					// Calculates the percentage of conduit height occupied by flow (average based 
					// on both ends of the conduit)
					case StandardResultFieldName.GVFConduitResults_AverageEndDepthRise:
						{
							double upDepth = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID,
							                                              StandardResultFieldName.GVFConduitResults_DepthIn);
							double downDepth = outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID,
							                                                StandardResultFieldName.GVFConduitResults_DepthOut);
							IResultNonTimeVariantField unifiedRiseField =
								(IResultNonTimeVariantField)CurrentDataSet.FieldManager.ResultField("DerivedPhysicalLinkResults_UnifiedRise",
								                                                                    StandardCalculationOptionFieldName.GravityDerivedEngine,
								                                                                    "DerivedPhysicalLinkResults");
							double unifiedRise = (double)unifiedRiseField.GetValue(elementID, scenarioID);
							// A zero or negative rise would divide by zero or flip the sign, so
							// NaN is returned instead.
							if (unifiedRise <= 0)
							{
								return Double.NaN;
							}
							// This calculation results in double double values (double precision issue) 
							// slightly larger than 100 (e.g., like 100.000000000000001)
							double consumed = 100.0 * ((upDepth + downDepth)/2.0) / unifiedRise;
							return consumed > 100 ? 100 : consumed;
						}


					default:
						// Any other field name is read as a double result under the same name, so
						// a new double field needs no case here.
						return outputReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);
				}
			}

			// From here on every path returns NaN, the diverted-link flow case included.
			if (outputReader.IsOpen())
			{
				if (GetIsDiversionLink(scenarioID, elementID) && fieldTypeName.Equals(StandardResultFieldName.GVFConduitResults_Flow))
				{
					int conduitStartId = GetConduitStartNodeId(scenarioID, elementID);

					// Check if the source or receiver structure node.
					outputReader.IsGravityNodeValid(conduitStartId);
					return double.NaN;
				}
			}

			return Double.NaN;
		}

		/// <summary>
		/// Gets the values over time collection.
		/// </summary>
		/// <param name="elementID">The element ID.</param>
		/// <param name="scenarioID">The scenario ID.</param>
		/// <param name="fieldTypeName">Name of the row field.</param>
		/// <returns></returns>
		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			// Same reader lookup and validity check as GetValue.
			IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper) StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

			if (outputReader.IsOpen() && outputReader.IsConduitValid(elementID))
			{
				double[] timeStepsInSeconds = ResultDataConnection.TimeStepsInSeconds(scenarioID);

				int numberOfTimeSteps = timeStepsInSeconds.Length;

				if (fieldTypeName == StandardResultFieldName.GVFConduitProfileCollection)
				{
					// A profile collection cannot be read as a series, so a valid conduit throws
					// here instead of returning NaN.
					throw new NotImplementedException("Subclass must implement: GetValues(StandardResultRecordName.GVFConduitProfileCollection).");
				}
			}

			// Every other field, and any conduit the reader does not know, gets NaNDoubleArray for
			// the scenario.
			return NaNDoubleArray(scenarioID);
		}

		#region Gets the signed flow value for an individual conduit.

		/// <summary>
		/// Gets the directed flow.
		/// </summary>
		/// <param name="conduitId">The conduit id.</param>
		/// <param name="conduitStartId">The conduit start id.</param>
		/// <param name="scenarioId">The scenario id.</param>
		/// <param name="timeStep">The time step.</param>
		/// <returns></returns>
		public virtual double GetDirectedFlow(int conduitId, int conduitStartId, int scenarioId, int timeStep)
		{
			IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper) StormSewerResultDataConnection.GetOutputReaderFor(scenarioId);
			GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioId);

			// startIndex and stopIndex are only used for pumps and should come from the GravityOutputHeaderReader.
			// For culvert broker implementation.
			int startIndex = 0;
			// For weirs and orifices, set the stopIndex value since the flow can be reversed in those cases.
			int stopIndex = 0;
			double flow = 0.0;

			// A closed reader gives 0.0, not NaN.
			if (!outputReader.IsOpen())
			{
				return flow;
			}

			if (outputReader.IsConduitValid(conduitId))
			{
				{
					IResultRecordDataBroker basicFlow = ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
					flow = (double) basicFlow.GetValue(conduitId, scenarioId, "BasicFlowResults_Flow", timeStep);
					// For a conduit the header gives only the upstream node, so stopIndex stays 0.
					startIndex = ((GravityOutputHeaderReader) outputReader.Header).GetConduitUpstreamNodeId(conduitId);
				}
			}
			else if (outputReader.IsLateralLinkValid(conduitId))
			{
				{
					IResultRecordDataBroker basicFlow = ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
					flow = (double)basicFlow.GetValue(conduitId, scenarioId, "BasicFlowResults_Flow", timeStep);
					// Lateral links take both ends from the header maps; stopIndex is compared
					// only in the pump case.
					startIndex = (int)((GravityOutputHeaderReader) outputReader.Header).LateralLinkIdToStartNodeIdMap[conduitId];
					stopIndex = (int)((GravityOutputHeaderReader) outputReader.Header).LateralLinkIdToStopNodeIdMap[conduitId];
				}
			}
			else if (GetIsDiversionLink(scenarioId, conduitId))
			{
				// Diverted links return early and unsigned: NaN when their start node is a valid
				// gravity node in the output, otherwise 0.0.
				int startId = GetConduitStartNodeId(scenarioId, conduitId);

				if (outputReader.IsGravityNodeValid(startId))
					flow = Double.NaN;
				else
					flow = 0.0;

				return flow;
			}

			// The rule depends on the element type of the start node, not of the link; a link that
			// matched no branch above gets here with flow 0.0 and startIndex 0 and so returns
			// zero.
			int elementType = StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(conduitStartId);

			switch (elementType)
			{
				case (int) Syrofen.Domain.DomainElementType.CircularOrifice:
				{
					IDomainElementManager orificeManager = StormSewerResultDataConnection.DomainDataSet.DomainElementManager(elementType);
					IField upstreamPondField = orificeManager.DomainElementField("Physical_UpstreamPondID", "Physical");
					int upstreamPondId = (int) upstreamPondField.GetValue(conduitStartId);

					// Flow is positive when the solver's upstream node is the orifice's upstream
					// pond.
					if (startIndex == upstreamPondId)
						return flow;
					else
						return -flow;
				}
				case (int) Syrofen.Domain.DomainElementType.PumpElementManager:
				{
					// Compares against the lateral link's topology stop node, which defaults to 0
					// when the value is null or not an Int32. Because stopIndex must be above 0, a
					// conduit, whose stopIndex is 0, returns -flow here.
					int initialOnNodeId = 0;
					IField initialOnField = StormSewerResultDataConnection.DomainDataSet.DomainElementManager((int) Syrofen.Domain.DomainElementType.LateralLinkElementManager).
						DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
					object initialOnValue = initialOnField.GetValue(conduitId);
					if (initialOnValue != null && initialOnValue is Int32)
						initialOnNodeId = (int) initialOnValue;

					if (stopIndex > 0 && stopIndex == initialOnNodeId)
						return flow;
					else
						return -flow;
				}
			}

			if (elementType == (int) Syrofen.Domain.DomainElementType.Headwall)
			{
				IDomainElementManager headwallNodeManager = StormSewerResultDataConnection.DomainDataSet.DomainElementManager(elementType);
				IField headwallBoundaryTypeField =
					headwallNodeManager.ResultField("HeadwallBoundaryType",
					                                "HeadwallNodeDerivedResults");
				// The headwall boundary type is a derived result, not an input field. Pond outlets
				// compare against the upstream pond like orifices; other headwalls use the start
				// node comparison.
				int headwallBoundaryType = (int) headwallBoundaryTypeField.GetValue(conduitStartId);

				// Check for resevoir
				if (headwallBoundaryType == (int) Syrofen.NetworkBuilder.HeadwallNetworkConnectionType.PondOutlet)
				{
					IField upstreamPondField = headwallNodeManager.DomainElementField("Physical_UpstreamPondID", "Physical");
					int upstreamPondId = (int) upstreamPondField.GetValue(conduitStartId);
					if (startIndex == upstreamPondId)
						return flow;
					else
						return -flow;
				}
				if (startIndex == conduitStartId)
					return flow;
				else
					return -flow;
			}

			// Default rule: flow in the same orientation as the model link is positive.
			if (startIndex == conduitStartId)
				return flow;
			else
				return -flow;
		}

		/// <summary>
		/// Only base links can be diverted, so any other type returns false without a field lookup;
		/// the flag is read from the scenario's physical alternative.
		/// </summary>
		protected bool GetIsDiversionLink(int scenarioId, int conduitId)
		{
			int elementTypeId = ResultDataConnection.DomainDataSet.DomainElementTypeID(conduitId);
			if (elementTypeId != (int) Syrofen.Domain.DomainElementType.BaseLinkElementManager)
				return false;

			IScenario scenario = (IScenario) ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioId);
			int physicalID = scenario.AlternativeID((int) AlternativeType.PhysicalAlternative);
			IField divertedLinkField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField("Physical_IsDivertedLink", (int) AlternativeType.PhysicalAlternative, (int) Syrofen.Domain.DomainElementType.BaseLinkElementManager, physicalID);
			return (bool) divertedLinkField.GetValue(conduitId);
		}

		/// <summary>
		/// Reads the derived unified rise result for the conduit in the given scenario.
		/// </summary>
		protected double GetConduitRiseInFeet(int scenarioId, int conduitId)
		{
			IScenario scenario = (IScenario) ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioId);
			int physicalID = scenario.AlternativeID((int)AlternativeType.PhysicalAlternative);
			IResultNonTimeVariantField unifiedRiseField = ResultDataConnection.DomainDataSet.FieldManager.ResultField("DerivedPhysicalLinkResults_UnifiedRise",
			                                                                                                          StandardCalculationOptionFieldName.GravityDerivedEngine,
			                                                                                                          "DerivedPhysicalLinkResults")
			                                  as IResultNonTimeVariantField;

			return (double) unifiedRiseField.GetValue(conduitId, scenarioId);
		}

		/// <summary>
		/// Reads the link's start node from the scenario's topology alternative, found by the name
		/// HMIDataSetTopology; GetValue and GetDirectedFlow use it for diverted links.
		/// </summary>
		protected int GetConduitStartNodeId(int scenarioId, int conduitId)
		{
			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioId);
			int physicalID = scenario.AlternativeID("HMIDataSetTopology");
			IField startNodeField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(ModelingDateSetConstants.FieldName.HMITopologyStartNodeID, 
																					  (int)AlternativeType.HMIDataSetTopologyAlternative, 
																					  (int)Syrofen.Domain.DomainElementType.BaseLinkElementManager, 
																					  physicalID);

			return (int)startNodeField.GetValue(conduitId);
		}

		/// <summary>
		/// Same lookup as GetConduitStartNodeId, for the stop node.
		/// </summary>
		private int GetConduitStopNodeId(int scenarioId, int conduitId)
		{
			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioId);
			int physicalID = scenario.AlternativeID("HMIDataSetTopology");
			IField stopNodeField = ResultDataConnection.DomainDataSet.FieldManager.AlternativeField(ModelingDateSetConstants.FieldName.HMITopologyStopNodeID, 
																					 (int)AlternativeType.HMIDataSetTopologyAlternative, 
																					 (int)Syrofen.Domain.DomainElementType.BaseLinkElementManager, 
																					 physicalID);

			return (int)stopNodeField.GetValue(conduitId);
		}
		#endregion

		#region Gets the conduit profiles

		/// <summary>
		/// NewEmptyCollectionFieldListManager hands back an empty table through its out parameter.
		/// The reader fills that table for the conduit and step, and the manager created with it is
		/// returned.
		/// </summary>
		private ICollectionFieldListManager GetConduitProfileCollectionFieldListManager(GravityOutputReaderBase outputReader, int timeStepIndex, int conduitElementId)
		{
			DataTable table = null;

			IResultFieldType resultFieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(ResultRecordTypeName).FieldType(StandardResultFieldName.GVFConduitProfileCollection);

			ICollectionFieldListManager fieldListManager = NewEmptyCollectionFieldListManager(resultFieldType, CollectionFieldListManagerBase.NullFilterID, out table);

			outputReader.Dynamic.GetConduitProfileCollection(ref table, timeStepIndex, conduitElementId);

			return fieldListManager;
		}

		#endregion

		private IField m_fieldStructureLossMode;

		/// <summary>
		/// Null until first access. It is then found through the calculation options manager of the
		/// active scenario's numerical engine and kept for the life of this broker.
		/// </summary>
		private IField StructureLossModeField
		{
			get
			{
				if (m_fieldStructureLossMode == null)
				{
					IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(ResultDataConnection.DomainDataSet.ScenarioManager.ActiveScenarioID);
					string numericalEngineTypeName = scenario.GetActiveNumericalEngineTypeName("HmiScenarioResultRecord");
					ICalculationOptionsManager cm = ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager(numericalEngineTypeName);
					m_fieldStructureLossMode = cm.CalculationOptionsField(StandardCalculationOptionFieldName.StructureLossMode);
				}

				return m_fieldStructureLossMode;
			}
		}
	}
	#endregion
}
