using System;
using System.Collections;
using System.Data;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Calculations.StormSewer.Validation;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Network;
using Syrofen.NetworkBuilder;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;


namespace Syrofen.Calculations.Zendadex.Domain
{
	public class IxsalioZendadexNumericEngine : ZendadexNumericEngine
	{
		#region Constants
		private const int CatchBasinElementType = 2;
		private const int ChannelElementType = 4;
		private const int CatchmentElementType = 6;
		private const int PondElementType = 7;
		private const int PondOutletStructureElementType = 8;
		private const int CrossSectionNodeElementType = 9;
		private const int GutterElementType = 10;
		#endregion

		#region Constructor
		public IxsalioZendadexNumericEngine(IDomainDataSet domainDataSet, string numericEngineTypeName)
			: base(domainDataSet, numericEngineTypeName)
		{
			m_isRunningSewerGEMS = true;
		}
		#endregion

		#region Properties
		public override String CalcOptionsEngineName
		{
			get { return "IxsalioProductEngine"; }
		}
		#endregion

		#region Methods
		protected override void ValidateUnsupportedElementsForGVFEngine(IDomainDataSet dataSet, int scenarioId, IList userNotificationList)
		{
			GVFPressureCalculationType gvfPressureCalcType = GetCalculationType();

			// Catchments are computed only by the run with hydrology (GVFAndHH); any other run reports them.
			if (gvfPressureCalcType != GVFPressureCalculationType.GVFAndHH)
			{
				ValidateElementType(dataSet, scenarioId, CatchmentElementType, userNotificationList);
			}
			ValidateElementType(dataSet, scenarioId, GutterElementType, userNotificationList);
			ConduitValidation.ValidateFlapgate(dataSet, scenarioId, userNotificationList);
		}

		protected override IResultDataConnection NewResultDataConnection()
		{
			var resultDataConnection = new ZendadexResultDataConnection(DomainDataSet, this);

			GravityResultDataConnectionBase.IsRunningSewerGEMS = true;
			return resultDataConnection;
		}

		private void ValidateElementType(IDomainDataSet dataSet, int scenarioId, int domainElementType, IList userNotificationList)
		{
			IDomainElementManager domainElementManager = dataSet.DomainElementManager(domainElementType);
			IField hmiActiveTopologyField = domainElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

			HmIDCollection elementIDList = domainElementManager.ElementIDs();
			foreach (int elementID in elementIDList)
			{
				if ((bool)hmiActiveTopologyField.GetValue(elementID) && domainElementType == CatchmentElementType)
				{
					IUserNotification notification = new CalculationUserNotification(domainElementType, NotificationLevel.Error, MessageKeys.ErrorIxsalioElementNotAllowed.ToString(),
							"PreCalculationSource", elementID,
							string.Empty, scenarioId, new object[] { TextManager.Current["Catchment"], TextManager.Current["SWRCSolver"] });
					userNotificationList.Add(notification);
					break;
				}

				if ((bool)hmiActiveTopologyField.GetValue(elementID) && domainElementType == GutterElementType)
				{
					IUserNotification notification = new CalculationUserNotification(domainElementType, NotificationLevel.Warning, "SWGElementTypeNotSupportedInEngineType",
							"PreCalculationSource", elementID,
							string.Empty, scenarioId, new object[] { TextManager.Current["GutterLink_Plural"], TextManager.Current["hmiactivesubnumericalengine_gvfpressureengine"] });
					userNotificationList.Add(notification);
					break;
				}

				if ((bool)hmiActiveTopologyField.GetValue(elementID) && (bool)hmiActiveTopologyField.GetValue(elementID))
				{
					IUserNotification notification = new CalculationUserNotification(domainElementType, NotificationLevel.FatalError, MessageKeys.ErrorElementNotSupported.ToString(),
							"PreCalculationSource", elementID,
							string.Empty, scenarioId, new object[] { TextManager.Current["SWRCSolver"], GetElementTypeString(domainElementType) });
					userNotificationList.Add(notification);
					break;
				}
			}
		}

		private string GetElementTypeString(int domainElementType)
		{
			switch (domainElementType)
			{
				case CatchBasinElementType:
					return TextManager.Current["Catchbasin"];
				case PondOutletStructureElementType:
					return TextManager.Current["PondOutletStructure"];
				case PondElementType:
					return TextManager.Current["Pond"];
				case ChannelElementType:
					return TextManager.Current["Channel"];
				case CrossSectionNodeElementType:
					return TextManager.Current["CrossSectionNode"];
				default:
					return string.Empty;
			}
		}
		#endregion
	}
	public class GVFPressureCalculationOptionsResultDataBroker : GravityScenarioRecordDataBroker
	{
		private const int NotBalancedFlagBit = 8;
		private const int ConvergenceErrorFlagBit = 24;

		private int m_intScenarioID = -1;
		public GVFPressureCalculationOptionsResultDataBroker(GravityResultDataConnectionBase resultDataConnection)
			: base(resultDataConnection)
		{ }

		public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
		{
			IOutputReader outputReader = ZendadexResultDataConnection.GVFPressureCalculationOptionsOutputReader(scenarioID);
			if (!outputReader.IsValid)
			{
				outputReader.Open();
			}
			int index = elementID;
			PressureResultsReader reader = ((ZendadexResultDataConnection)ResultDataConnection).GetPressureResultReaderGivenIndex(scenarioID, index);
			PressureResultsReader activeSubnetworkReader = ((ZendadexResultDataConnection)ResultDataConnection).
																GetPressureResultReaderGivenIndex(scenarioID,
																							  ZendadexResultDataConnection.
																								  ActiveSubnetworkID);

			switch (fieldTypeName)
			{
				case "HmiScenarioResultRecord_FlowSupplied":
					if (reader == null)
					{
						return new double[0];
					}
					return reader.FlowSuppliedForAllTimeSteps;
				case "HmiScenarioResultRecord_Trials":
					if (reader == null)
					{
						return new double[0];
					}
					return reader.NumberOfIterationsForAllTimeSteps;
				case "HmiScenarioResultRecord_FlowDemanded":
					if (reader == null)
					{
						return new double[0];
					}
					return reader.FlowDemandedForAllTimeSteps;
				case "HmiScenarioResultRecord_FlowStored":
					if (reader == null)
					{
						return new double[0];
					}
					return reader.FlowStoredForAllTimeSteps;
				case "HmiScenarioResultRecord_RelativeFlowChange":
					if (reader == null)
					{
						return new double[0];
					}
					return reader.RelativeFlowChangesForAllTimeSteps;
				case "HmiScenarioResultRecord_IsBalanced":
					bool[] results = null;
					if (reader == null)
					{
						results = new bool[1];
						results[0] = true;
						return results;
					}
					CalculationFlags[] statuses = reader.StatusesForAllTimeSteps;
					results = new bool[statuses.Length];

					for (int timeStep = 0; timeStep < statuses.Length; timeStep++)
					{
						if (statuses[timeStep] == 0)
						{
							results[timeStep] = true;
						}
						else
						{
							BitArray conversionFlags = new BitArray(BitConverter.GetBytes((int)statuses[timeStep]));

							if (conversionFlags.Length >= NotBalancedFlagBit + 1 && conversionFlags[ConvergenceErrorFlagBit])
							{
								results[timeStep] = false;
							}
							else
							{
								results[timeStep] = true;
							}
						}
					}
					return results;
				case "TrialsCollection":
					{
						if (activeSubnetworkReader == null)
						{
							return null;
						}
						ArrayList trialsCollections = new ArrayList();
						var activeSubnetworkTimeStepsInSeconds = activeSubnetworkReader.TimeSteps;
						int count = activeSubnetworkTimeStepsInSeconds.Length;
						if (count == 1)
						{
							// steady state so just get the results we need
							trialsCollections.Add(GetTrialsCollection(activeSubnetworkReader, 0));
						}
						else
						{
							for (int timestepIndex = 0; timestepIndex < count; timestepIndex++)
							{
								int timeStepInSeconds = activeSubnetworkTimeStepsInSeconds[timestepIndex];
								trialsCollections.Add(GetTrialsCollection(activeSubnetworkReader, timeStepInSeconds));
							}
						}
						return trialsCollections.ToArray();
					}
				default:
					return null;
			}
		}

		public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
		{
			IOutputReader outputReader = ZendadexResultDataConnection.GVFPressureCalculationOptionsOutputReader(scenarioID);

			if (!outputReader.IsValid)
			{
				outputReader.Open();
			}

			int index = elementID;
			PressureResultsReader reader = ((ZendadexResultDataConnection)ResultDataConnection).GetPressureResultReaderGivenIndex(scenarioID, index);
			IGravityPressureEngineResults engineResults = ZendadexResultDataConnection.GVFPressureCalculationOptionsOutputReader(scenarioID).Results;

			int translatedTimeStep = 
				(StormSewerResultDataConnection as ZendadexResultDataConnection).GetTranslatedPressureTimeStepInSeconds(scenarioID, index, timeStep);

			switch (fieldTypeName)
			{
				case "EngineSummaryStatus":
					EngineSummaryStatus result = (EngineSummaryStatus)base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
					if (result == EngineSummaryStatus.SummaryErrorsGenerated)
					{
						return result;
					}

					EngineSummaryStatus summaryStatus = result;
					if (((ZendadexResultDataConnection) ResultDataConnection).PressureOutputReaders.Contains(scenarioID))
					{
						object subnetworkReaders = ((ZendadexResultDataConnection)ResultDataConnection).PressureOutputReaders[scenarioID];
						if (subnetworkReaders == null)
						{
							return EngineSummaryStatus.SummaryErrorsGenerated;
						}

						foreach (PressureResultsReader subnetworkReader in (PressureResultsReader[])subnetworkReaders)
						{
							CalculationFlags[] statuses = subnetworkReader.StatusesForAllTimeSteps;
							EngineSummaryStatus timeStepStatus = EngineSummaryStatus.SummaryNoProblem;
							for (int timeStepStatusCounter = 0; timeStepStatusCounter < statuses.Length; timeStepStatusCounter++)
							{
								CalculationFlags status = statuses[timeStepStatusCounter];
								if (status == 0)
								{
									continue;
								}

								if (status == CalculationFlags.ConvergenceError) // Error
								{
									timeStepStatus = EngineSummaryStatus.SummaryErrorsGenerated;
								}
								else if (status == CalculationFlags.Unbalanced) // Not balanced (Warning)
								{
									if (timeStepStatus == EngineSummaryStatus.SummaryNoProblem)
									{
										timeStepStatus = EngineSummaryStatus.SummaryWarningsGenerated;
									}
								}
							}
							switch (timeStepStatus)
							{
									// Warning overrides No Errors or Warnings
								case EngineSummaryStatus.SummaryWarningsGenerated:
									if (summaryStatus == EngineSummaryStatus.SummaryNoProblem)
									{
										summaryStatus = timeStepStatus;
									}
									break;

									// Error overrides Warning and No Errors or Warnings
								case EngineSummaryStatus.SummaryErrorsGenerated:
									if (summaryStatus == EngineSummaryStatus.SummaryNoProblem || summaryStatus == EngineSummaryStatus.SummaryWarningsGenerated)
									{
										summaryStatus = timeStepStatus;
									}
									break;
							}
						}
					}
					return summaryStatus;
				case "HmiScenarioResultRecord_CalculationOptionsLabel":
					if (engineResults != null && engineResults.Values.Contains("Label"))
					{
						return engineResults.Values["Label"];
					}
					return double.NaN;
				case "BendAngleBendLossCurveCount":
					if (engineResults != null && engineResults.Values.Contains(fieldTypeName))
					{
						return (int)engineResults.Values[fieldTypeName];
					}
					return 0;
				case "BendAngleBendLossCurve":
					return BendAngleBendLossCoefficientCurveResult(scenarioID);
				case "GVFPressureEngine_UsePumpedLoads":
				case "PressureEngine_UseMultiPointPumpInterpolation":
					if (engineResults != null && engineResults.Values.Contains(fieldTypeName))
					{
						return engineResults.Values[fieldTypeName];
					}
					return false;
				case "HmiScenarioResultRecord_SummaryIsBalanced":
					if (reader == null)
					{
						return true;
					}
					CalculationFlags[] statuses1 = reader.StatusesForAllTimeSteps;
					foreach (CalculationFlags status in statuses1)
					{
						if (status != 0)
						{
							BitArray conversionFlags = new BitArray(BitConverter.GetBytes((int)status));

							if (conversionFlags.Length >= NotBalancedFlagBit + 1 && conversionFlags[ConvergenceErrorFlagBit])
							{
								return false;
							}
						}
					}
					return true;
				case "HmiScenarioResultRecord_SummaryTotalIterations":
					int totalIterations = 0;
					if (reader == null)
					{
						return totalIterations;
					}
					int[] subSurfaceIterations = reader.NumberOfIterationsForAllTimeSteps;
					int subSurfaceIterationCount = subSurfaceIterations.Length;
					for (int counter = 0; counter < subSurfaceIterationCount; counter++)
					{
						totalIterations += subSurfaceIterations[counter];
					}
					return totalIterations;
				case "HmiScenarioResultRecord_MaximumRelativeFlowChange":
					if (reader == null)
					{
						return new double[0];
					}
					double[] relativeFlowChanges = reader.RelativeFlowChangesForAllTimeSteps;
					double result1 = relativeFlowChanges[0];
					for (int counter = 1; counter < relativeFlowChanges.Length; counter++)
					{
						if (result1 < relativeFlowChanges[counter])
						{
							result1 = relativeFlowChanges[counter];
						}
					}
					return result1;
				case "TrialsCollection":
					if (reader == null)
					{
						return double.NaN;
					}
					reader = ((ZendadexResultDataConnection)ResultDataConnection).
									GetPressureResultReaderGivenIndex(scenarioID,
																	  ZendadexResultDataConnection.
																		  ActiveSubnetworkID);
					if (translatedTimeStep < 0)
					{
						return null;
					}
					return GetTrialsCollection(reader, translatedTimeStep);
				case "HmiScenarioResultRecord_SummaryFlowSupplied":
					if (reader == null)
					{
						return double.NaN;
					}
					return AverageFlowsOverTime(reader.FlowSuppliedForAllTimeSteps);
				case "HmiScenarioResultRecord_SummaryFlowDemanded":
					if (reader == null)
					{
						return double.NaN;
					}
					return AverageFlowsOverTime(reader.FlowDemandedForAllTimeSteps);
				case "HmiScenarioResultRecord_SummaryFlowStored":
					if (reader == null)
					{
						return double.NaN;
					}
					return AverageFlowsOverTime(reader.FlowStoredForAllTimeSteps);
				case "EpaTimeStepStatus":
					if (reader == null)
					{
						return double.NaN;
					}
					if (translatedTimeStep < 0)
					{
						return 0;
					}
					CalculationFlags status1 = reader.GetStatusForTimeStep(translatedTimeStep);
					if (status1 == 0)
						return 0;
					if (status1 == CalculationFlags.ConvergenceError)
						return 2;
					if (status1 == CalculationFlags.Unbalanced)
						return 1;

					return 0;
				case "HmiScenarioResultRecord_IsBalanced":
					if (translatedTimeStep < 0)
					{
						return true;
					}
					CalculationFlags isBalancedStatus = reader.GetStatusForTimeStep(translatedTimeStep);
					if (isBalancedStatus != 0)
					{
						BitArray conversionFlags = new BitArray(BitConverter.GetBytes((int)isBalancedStatus));

						if (conversionFlags.Length >= NotBalancedFlagBit + 1 && conversionFlags[NotBalancedFlagBit])
						{
							return false;
						}
					}
					return true;
				case "HmiScenarioResultRecord_Trials":
					if (reader == null )
					{
						return 0;
					}
					translatedTimeStep =
						(StormSewerResultDataConnection as ZendadexResultDataConnection).GetTranslatedPressureTimeStepIndex(
							scenarioID, index, timeStep);
					if (translatedTimeStep < 0)
					{
						return 0;
					}
					return reader.NumberOfIterationsForAllTimeSteps[translatedTimeStep];
				case "HmiScenarioResultRecord_RelativeFlowChange":
					if (reader == null)
						return double.NaN;
					// If the timestep is not available, just return back NaN
					// as the result for that time step.
					if (translatedTimeStep < 0)
					{
						return double.NaN;
					}
					return reader.GetRelativeFlowChangeForTimeStep(translatedTimeStep);
				case "HmiScenarioResultRecord_FlowSupplied":
					if (reader == null)
					{
						return double.NaN;
					}
					translatedTimeStep =
						(StormSewerResultDataConnection as ZendadexResultDataConnection).
							GetTranslatedPressureTimeStepIndex(scenarioID, index, timeStep);
					if (translatedTimeStep < 0)
					{
						return double.NaN;
					}
					return reader.FlowSuppliedForAllTimeSteps[translatedTimeStep];
				case "HmiScenarioResultRecord_FlowDemanded":
					if (reader == null)
					{
						return double.NaN;
					}
					translatedTimeStep =
						(StormSewerResultDataConnection as ZendadexResultDataConnection).
							GetTranslatedPressureTimeStepIndex(scenarioID, index, timeStep);
					if (translatedTimeStep < 0)
					{
						return double.NaN;
					}
					return reader.FlowDemandedForAllTimeSteps[translatedTimeStep];
				case "HmiScenarioResultRecord_FlowStored":
					if (reader == null)
					{
						return double.NaN;
					}
					translatedTimeStep =
						(StormSewerResultDataConnection as ZendadexResultDataConnection).
							GetTranslatedPressureTimeStepIndex(scenarioID, index, timeStep);
					if (translatedTimeStep < 0)
					{
						return double.NaN;
					}
					return reader.FlowStoredForAllTimeSteps[translatedTimeStep];
				default:
					if (engineResults != null && engineResults.Values.Contains(fieldTypeName))
					{
						return engineResults.Values[fieldTypeName];
					}
					TraceLibrary.WriteLine(HmTraceLevel.Debug2, fieldTypeName + " not found.");
					return base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);
			}
		}

		public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
		{
			IOutputReader outputReader = ZendadexResultDataConnection.GVFPressureCalculationOptionsOutputReader(scenarioID);

			if (!outputReader.IsValid)
			{
				outputReader.Open();
			}
			IDictionary resultResult = new Hashtable(elementIDs.Count);
			int[] mapIndexElementID = new int[elementIDs.Count];
			int index = timeStep;
			for (int mapIndexElementIDCounter = 0; mapIndexElementIDCounter < elementIDs.Count; mapIndexElementIDCounter++)
			{
				resultResult.Add(elementIDs[mapIndexElementIDCounter], null);
				mapIndexElementID[mapIndexElementIDCounter] = elementIDs[mapIndexElementIDCounter];
			}
			PressureResultsReader reader = ((ZendadexResultDataConnection)ResultDataConnection).GetPressureResultReaderGivenIndex(scenarioID, index);
			PressureResultsReader activeSubnetworkReader = ((ZendadexResultDataConnection)ResultDataConnection).GetPressureResultReaderGivenIndex(scenarioID,
																																			ZendadexResultDataConnection.
																																				ActiveSubnetworkID);

			switch (fieldTypeName)
			{
				case "HmiScenarioResultRecord_FlowSupplied":
					if (reader == null)
					{
						return resultResult;
					}
					double[] flowSupplied = reader.FlowSuppliedForAllTimeSteps;

					for (int mapIndexElementIDCounter = 0; mapIndexElementIDCounter < mapIndexElementID.Length; mapIndexElementIDCounter++)
					{
						resultResult[mapIndexElementID[mapIndexElementIDCounter]] = flowSupplied[index];
					}
					break;
				case "HmiScenarioResultRecord_Trials":
					if (reader == null)
					{
						return resultResult;
					}
					int[] numberOfIterationsForAllTimeSteps = reader.NumberOfIterationsForAllTimeSteps;

					for (int mapIndexElementIDCounter = 0; mapIndexElementIDCounter < mapIndexElementID.Length; mapIndexElementIDCounter++)
					{
						resultResult[mapIndexElementID[mapIndexElementIDCounter]] =
							numberOfIterationsForAllTimeSteps[index];
					}
					break;
				case "HmiScenarioResultRecord_FlowDemanded":
					if (reader == null)
					{
						return resultResult;
					}
					double[] flowDemanded = reader.FlowDemandedForAllTimeSteps;

					for (int mapIndexElementIDCounter = 0; mapIndexElementIDCounter < mapIndexElementID.Length; mapIndexElementIDCounter++)
					{
						resultResult[mapIndexElementID[mapIndexElementIDCounter]] = flowDemanded[index];
					}
					break;
				case "HmiScenarioResultRecord_FlowStored":
					if (reader == null)
					{
						return resultResult;
					}
					double[] flowStored = reader.FlowStoredForAllTimeSteps;

					for (int mapIndexElementIDCounter = 0; mapIndexElementIDCounter < mapIndexElementID.Length; mapIndexElementIDCounter++)
					{
						resultResult[mapIndexElementID[mapIndexElementIDCounter]] = flowStored[index];
					}
					break;
				case "HmiScenarioResultRecord_RelativeFlowChange":
					if (reader == null)
					{
						return resultResult;
					}
					double[] relativFlowChange = reader.RelativeFlowChangesForAllTimeSteps;

					for (int mapIndexElementIDCounter = 0; mapIndexElementIDCounter < mapIndexElementID.Length; mapIndexElementIDCounter++)
					{
						resultResult[mapIndexElementID[mapIndexElementIDCounter]] = relativFlowChange[index];
					}
					break;
				case "HmiScenarioResultRecord_IsBalanced":
					if (reader == null)
					{
						return resultResult;
					}
					CalculationFlags[] statuses = reader.StatusesForAllTimeSteps;

					for (int mapIndexElementIDCounter = 0; mapIndexElementIDCounter < mapIndexElementID.Length; mapIndexElementIDCounter++)
					{
						bool status = true;
						CalculationFlags calculationFlags = statuses[index];
						if (calculationFlags != 0)
						{
							BitArray conversionFlags = new BitArray(BitConverter.GetBytes((int)calculationFlags));

							if (conversionFlags.Length >= NotBalancedFlagBit + 1 && conversionFlags[NotBalancedFlagBit])
							{
								status = false;
							}
							else
							{
								status = true;
							}
						}
						resultResult[mapIndexElementID[mapIndexElementIDCounter]] = status;
					}
					break;
				case "TrialsCollection":
					if (activeSubnetworkReader == null)
					{
						return resultResult;
					}

					for (int mapIndexElementIDCounter = 0; mapIndexElementIDCounter < mapIndexElementID.Length; mapIndexElementIDCounter++)
					{
						bool useHydrologicTimeSteps = ZendadexResultDataConnection.UseHydrologicTimeSteps;
						bool useReportingHydraulicTimeSteps = ZendadexResultDataConnection.UseReportingHydraulicTimeSteps;
						ZendadexResultDataConnection.UseHydrologicTimeSteps = false;
						ZendadexResultDataConnection.UseReportingHydraulicTimeSteps = false;
						int activeSubnetworkTimeStep = ZendadexResultDataConnection.GetReverseTranslatedTimeStepIndexForSubnetwork(
							scenarioID, ZendadexResultDataConnection.ActiveSubnetworkID,
							mapIndexElementID[mapIndexElementIDCounter]);
						ZendadexResultDataConnection.UseHydrologicTimeSteps = useHydrologicTimeSteps;
						ZendadexResultDataConnection.UseReportingHydraulicTimeSteps = useReportingHydraulicTimeSteps;
						int activeSubnetworkTimeStepInSeconds =
							ZendadexResultDataConnection.GetTranslatedPressureTimeStepInSeconds(scenarioID,
																							   ZendadexResultDataConnection.
																								   ActiveSubnetworkID,
																							   activeSubnetworkTimeStep);
						resultResult[mapIndexElementID[mapIndexElementIDCounter]] =
							GetTrialsCollection(activeSubnetworkReader,
							                    activeSubnetworkTimeStepInSeconds);
					}
					break;
			}
			return resultResult;
		}

		protected override ICollectionFieldListManager GetSubnetworkResults(int scenarioID)
		{
			IGravityOutputReader outputReader = base.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);

			IResultFieldType resultFieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().
					ResultRecordType("HmiScenarioResultRecord").FieldType("SubnetworkResults");

			DataTable subnetworkResultDataTable;
			ICollectionFieldListManager subnetworkResults = base.NewEmptyCollectionFieldListManager(resultFieldType,
																								  CollectionFieldListManagerBase.NullFilterID,
																								  out subnetworkResultDataTable);
			subnetworkResultDataTable.BeginLoadData();

			HmiZendadexSubNetworks subNetworks;
			if (m_intScenarioID == scenarioID && ((ZendadexNumericEngine)ResultDataConnection.NumericalEngine).SubNetworks != null)
			{
				subNetworks = ((ZendadexNumericEngine)ResultDataConnection.NumericalEngine).SubNetworks;
			}
			else
			{
				ZendadexNetworkBuilder networkBuilder = new ZendadexNetworkBuilder(ResultDataConnection.DomainDataSet);
				HmiNetwork network = networkBuilder.CreateNetwork();

				subNetworks = new HmiZendadexSubNetworks(network);
				subNetworks.CreateSubNetworks();
				((ZendadexNumericEngine)ResultDataConnection.NumericalEngine).SubNetworks = subNetworks;
				m_intScenarioID = scenarioID;
			}

			int subnetworkCounter = subNetworks.NumberOfSubNetworks;

			DataRow row = null;
			int subNetworkRootID = 0;
			for (int counter = 0; counter < subnetworkCounter; counter++)
			{
				HmiZendadexSubNetwork subNetwork = subNetworks.GetSubNetwork(counter);
				if (subNetwork.SubNetworkEdges.Count > 0)
				{
					row = subnetworkResultDataTable.NewRow();
					if (subNetwork.SubNetworkType == HmiZendadexSubNetworkTypes.GravitySubNetwork)
					{
						HmiZendadexGravitySubNetwork sub = (HmiZendadexGravitySubNetwork)subNetwork;
						subNetworkRootID = sub.OutfallNodeList[0];
						row["SubnetworkResults_SubnetworkRootID"] = subNetworkRootID;
						row["SubnetworkResults_SubsurfaceIterations"] = 0;
						row["SubnetworkResults_Converged"] = true;
						row["SubnetworkResults_WorstConvergencePipeID"] = -1;
					}
					else
					{
						// NOTE: This only works for a single pipe per subnetwork.
						HmiZendadexPressureSubNetwork sub = (HmiZendadexPressureSubNetwork)subNetwork;
						HmIDCollection gravityIDs = sub.ConnectedGravityNodes;
						subNetworkRootID = gravityIDs[0];
						row["SubnetworkResults_SubnetworkRootID"] = subNetworkRootID;
						int pressureID = sub.SubNetworkEdges[0];
						int index = -1;
						if (pressureID > 0)
						{
							index = ZendadexResultDataConnection.GetPressureResultFileIndexGivenElementID(scenarioID, pressureID);
						}
						bool converged = (bool)ResultDataConnection.ResultRecordDataBroker("HmiScenarioResultRecord").
										GetValue(index, scenarioID, "HmiScenarioResultRecord_SummaryIsBalanced", 0);
						int subSurfaceIterations = (int)ResultDataConnection.ResultRecordDataBroker("HmiScenarioResultRecord").
													   GetValue(index, scenarioID, "HmiScenarioResultRecord_Trials", 0);
						row["SubnetworkResults_SubsurfaceIterations"] = subSurfaceIterations;
						row["SubnetworkResults_Converged"] = converged;
						row["SubnetworkResults_WorstConvergencePipeID"] = -1;
					}
					subnetworkResultDataTable.Rows.Add(row);
				}
			}

			subnetworkResultDataTable.EndLoadData();
			return subnetworkResults;
		}

		private static double AverageFlowsOverTime(double[] flows)
		{
			double result = 0;
			for (int counter = 0; counter < flows.Length; counter++)
			{
				result += flows[counter];
			}
			return result / flows.Length;
		}

		/// This uses the time step to return back the results - it shouldn't be called
		/// with the summary since there is no way to determine the "summary" of the trials
		/// just by looking at the collection of convergence updates for each trial.
		private ICollectionFieldListManager GetTrialsCollection(PressureResultsReader reader, int timeStepInSeconds)
		{
			IResultFieldType resultFieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().
					ResultRecordType("HmiScenarioResultRecord").FieldType("TrialsCollection");

			DataTable trialsCollectionDataTable;
			ICollectionFieldListManager resultsManager = base.NewEmptyCollectionFieldListManager(resultFieldType,
																								 CollectionFieldListManagerBase.
																									 NullFilterID,
																								 out trialsCollectionDataTable);

			DataColumn relativeFlowChangeColumn = trialsCollectionDataTable.
				Columns["TrialsCollection_TrialRelativeFlowChage"];

			trialsCollectionDataTable.BeginLoadData();
			if (reader.IsAdditionalTimeStepConvergenceInformationSectionPresent)
			{
				double[] convergenceUpdates = reader.GetRelativeFlowChangesForAllIterations(timeStepInSeconds);

				for (int counter = 0; counter < convergenceUpdates.Length; counter++)
				{
					DataRow row = trialsCollectionDataTable.NewRow();

					row[relativeFlowChangeColumn] = convergenceUpdates[counter];
					trialsCollectionDataTable.Rows.Add(row);
				}
			}
			trialsCollectionDataTable.EndLoadData();

			return resultsManager;
		}

		private ICollectionFieldListManager BendAngleBendLossCoefficientCurveResult(int scenarioID)
		{
			IResultFieldType resultFieldType = (IResultFieldType)ResultDataConnection.DomainDataSet.DomainDataSetType().
					ResultRecordType("HmiScenarioResultRecord").FieldType("BendAngleBendLossCurve");

			DataTable dataTable;
			ICollectionFieldListManager collectionFieldListManager = base.NewEmptyCollectionFieldListManager(resultFieldType,
																											 CollectionFieldListManagerBase.
																												 NullFilterID,
																											 out dataTable);

			IOutputReader testIsConverged = ZendadexResultDataConnection.
												GVFPressureCalculationOptionsOutputReader(
													scenarioID);
			if (!testIsConverged.IsValid)
			{
				testIsConverged.Open();
			}

			IGravityPressureEngineResults results = ZendadexResultDataConnection.
														GVFPressureCalculationOptionsOutputReader(scenarioID).
														Results;
			if (results == null)
			{
				return collectionFieldListManager;
			}

			if (!results.Values.Contains("BendAngleBendLossCurve"))
			{
				return collectionFieldListManager;
			}
			dataTable.BeginLoadData();
			for (int counter = 0; counter < results.BendLossBendLossCoefficientManager.Count; counter++)
			{
				BendAngleBendLossCurveElement element = (BendAngleBendLossCurveElement)results.BendLossBendLossCoefficientManager.Elements[counter];
				DataRow row = dataTable.NewRow();

				row["BendAngleBendLossCurve_BendAngle"] = element.BendAngle;
				row["BendAngleBendLossCurve_BendLossCoefficient"] = element.BendLossCoefficient;

				dataTable.Rows.Add(row);
			}
			dataTable.EndLoadData();

			return collectionFieldListManager;
		}

		private ZendadexResultDataConnection ZendadexResultDataConnection
		{
			get { return ResultDataConnection as ZendadexResultDataConnection; }
		}
	}
}
