/*
 * Writes the time-series part of a dynamic sewer solver input file: per-node user inflows,
 * sanitary (dry-weather) loads and conduit infiltration, plus the table of dry-weather patterns
 * those series reference. The class extends the base hydrograph writer by overriding its per-node,
 * per-branch and per-loop hooks, which receive node, branch and section numbers and decide what
 * records go out for each. Every record goes to the shared stream SW. All writers thread the ref
 * flag firstNodeWithHydro through, so the time-series header appears once and later records are
 * separated by blank lines. GetLateralFlowNumberOfBranchAndLoop counts series using the same merge
 * rules the writers apply. Element managers, a catch basin field and the infiltration validator
 * are fetched lazily and cached in fields.
 */
using System;
using System.IO;
using System.Collections;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Ixsalio.ModelingObjects.Dynamic;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.Dynamic.InputCreator;
using Syrofen.SewerGEMS.Calculations.Validation;
using Syrofen.Garvivik.Validation;
using Syrofen.LicensingFacade;
using Syrofen.Calculations.StormSewer.Library;

namespace Syrofen.SewerGEMS.Calculations.Dynamic.InputCreator
{
	public class SWGHydrographInputCreator : HydrographInputCreator, IDisposable
	{
		#region IDispose

		public override void Dispose()
		{
			base.Dispose();

			// Methods that read swgInputData fail on the null field after disposal instead of
			// working from input data that has been released.
			swgInputData = null;
		}

		#endregion

		#region Fields

		/// <summary>
		/// Lazily filled caches behind the private properties at the end of the class; null means
		/// the lookup has not happened yet.
		/// </summary>
		private IxsalioManholeElementManager manholeMan;
		private IxsalioWetWellElementManager wetWellMan;
		private CatchBasinElementManager catchBasinMan;
		private PressureJunctionElementManager pressureJunctionMan;
		private SWGInputData swgInputData;
		/// <summary>
		/// Format flag written after the point count in each pattern record: 0 for stepwise
		/// patterns, 1 for every other format.
		/// </summary>
		private const int patternStepWiseInt = 0;
		private const int patternContinuousInt = 1;
		private IField catchbasinSanitaryLoadField;
		private ConduitInfiltrationValidation infilValidate;

		/// <summary>
		/// Threshold for treating a conduit's additional infiltration flow as present; flows at or
		/// below it do not count as a series.
		/// </summary>
		private const double SmallValue = 0.001;
		private const int PatternHydrographType = 2;

		#endregion

		#region Constructors

		public SWGHydrographInputCreator(FileCreatorBase fileCreator, InputData inputData,
			DomainNetworkElementInput networkInput, SupportElementElementInput supportInput, int scenarioId,
			StreamWriter sw, IHFLDNetworkParser networkParser, License license) : base(fileCreator, inputData, networkInput,
			supportInput, scenarioId, sw, networkParser, license)
		{
			// The cast requires the input data passed in to be SWGInputData; this typed reference
			// serves the pattern, unit-load, pattern-setup and infiltration lookups.
			swgInputData = (SWGInputData)inputData;
		}

		#endregion

		#region Base Override

		/// <summary>
		/// Pressure junctions are handled here instead of in the base. When their InflowListCount
		/// is positive, their inflow list and the manager's inflow list field go to the base
		/// helper, which fills inflowTimes and inflowFlows. Pumps, variable speed pump batteries,
		/// air valves and property connections take no user inflow. Every other node type is
		/// delegated unchanged to the base implementation.
		/// </summary>
		protected override bool HasUserInflowAndGetUserInflowHydrographAndWritePatternLoad(int nodeId,
			int branchNumber, int sectionNumUp, ref bool firstNodeWithHydro, out double[] inflowTimes, out double[] inflowFlows)
		{
			DomainElementType nodeType = InputData.GetDomainElementType(nodeId);
			ICollectionFieldListManager inflowListMan = null;
			IInflowListCollectionField inflowListField = null;

			switch (nodeType)
			{
				case DomainElementType.PressureJunctionElementManager:
					IField inflowListCountField =
						NetworkInput.DomainDataSet.DomainElementManager((int)nodeType).DomainElementField(
						"InflowListCount", "InfiltrationAndInflow");

					// A zero count means no inflow rows, so the outputs are cleared and false is
					// returned before the helper runs.
					if ((int)inflowListCountField.GetValue(nodeId) > 0)
					{
						PressureJunctionElement pJunction = (PressureJunctionElement)(
							(IxsalioDomainDataSet)NetworkInput.DomainDataSet).PressureJunctionElementManager.Element(nodeId);
						inflowListMan = pJunction.InflowList;
						inflowListField =
							(IInflowListCollectionField)
								((IxsalioDomainDataSet)NetworkInput.DomainDataSet).PressureJunctionElementManager.InflowListField;
					}
					else
					{
						inflowTimes = null;
						inflowFlows = null;
						return false;
					}
					break;
				case DomainElementType.PumpElementManager:
				case DomainElementType.VariableSpeedPumpBatteryElementManager:
				case DomainElementType.AirValveElementManager:
				case DomainElementType.PropertyConnectionElementManager:
					inflowTimes = null;
					inflowFlows = null;
					return false;
				default:
					return base.HasUserInflowAndGetUserInflowHydrographAndWritePatternLoad(nodeId, branchNumber,
						sectionNumUp, ref firstNodeWithHydro, out inflowTimes, out inflowFlows);
			}

			// Only the pressure junction path with inflow rows reaches this call.
			GetUserInflowsHydrographAndWritePatternLoad(nodeId, nodeType, branchNumber,
				sectionNumUp, inflowListField, inflowListMan, ref firstNodeWithHydro, out inflowTimes, out inflowFlows);

			// The result is true only when the helper produced a time array.
			if (inflowTimes == null)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// The base's hydrograph records for the node are written before its sanitary records. Both
		/// share firstNodeWithHydro, so whichever writes first emits the header.
		/// </summary>
		protected override void WriteNodeHydrographInput(int nodeId, int branchNumber, int sectionNumUp,
			ref bool firstNodeWithHydro)
		{
			WriteHydrographForOneNodeInBranchAndLoop(nodeId, branchNumber, sectionNumUp, ref firstNodeWithHydro);
			WriteSanitaryFlowForOneNodeInBranchAndLoop(nodeId, branchNumber, sectionNumUp, ref firstNodeWithHydro);
		}

		/// <summary>
		/// Applies the writers' merge rules. Runoff and all non-pattern user inflows share one
		/// series, and every inflow pattern is its own series. All sanitary hydrographs are summed
		/// into one series, and each sanitary pattern or unit load is its own series. Each conduit
		/// then adds its infiltration count. Example: a node with catchment results, two user
		/// hydrographs, one inflow pattern, two sanitary hydrographs and one unit load gives 1 + 1
		/// + 1 + 1 = 4.
		/// </summary>
		protected override int GetLateralFlowNumberOfBranchAndLoop(IHBranch br, int startNodeIndex, int numOfNodes)
		{
			int total = 0;

			// The loop stops before numOfNodes - 1, so the node at that index is never counted
			// here.
			for(int i = startNodeIndex; i < numOfNodes - 1; i++)
			{
				int nodeId = br.GetNodeID(i);
				bool hasRunoffInflow = false;

				if(FileCreator.DrainageMasterCalculator.CatchmentCalculator.CatchmentOutputReader.HasResults(nodeId, ScenarioId))
						hasRunoffInflow = true;
				bool hasUserInflow = false;
				int numOfInflowPattern = 0;
				bool hasSanitaryHydrograph = false;
				int numOfSanitaryPattern = 0;
				GetInflowAndSanitaryFlowNumbers(nodeId, out hasUserInflow, out numOfInflowPattern, out hasSanitaryHydrograph, 
					out numOfSanitaryPattern);
				// When the range starts at index 0 and that node is a cross-section node, its
				// runoff and user inflow are not counted, though its pattern and sanitary series
				// still are.
				if(i == 0 && InputData.GetDomainElementType(nodeId) == DomainElementType.CrossSectionNodeElementManager)
				{
					hasRunoffInflow = false;
					hasUserInflow = false;
				}

				// The non-short-circuit | evaluates both flags; either one alone yields a single
				// merged series.
				if(hasRunoffInflow | hasUserInflow)
					total++;
				total += numOfInflowPattern;
				if(hasSanitaryHydrograph)
					total++;
				total += numOfSanitaryPattern;
			}

			// Infiltration is counted over every edge of the branch regardless of startNodeIndex,
			// and only conduit edges carry it.
			int edgeCount = br.NumberOfEdges;
			for(int i = 0; i < edgeCount; i++)
			{
				int edgeId = br.GetEdgeID(i);
				if(InputData.GetDomainElementType(edgeId) == DomainElementType.ConduitElementManager)
					total += GetNumberOfInfiltrationFlowInConduit(edgeId);
			}

			return total;
		}

		/// <summary>
		/// Returns 0, 1 or 2. The additional flow and any unit-load or hydrograph type merge into
		/// one series, and a pattern-load type is a separate series. Example: a pattern-load
		/// conduit with additional flow 0.5 counts 2, and the same conduit with 0.0005 counts 1. A
		/// none-type conduit with 0.0005 counts 0.
		/// </summary>
		private int GetNumberOfInfiltrationFlowInConduit(int conduitId)
		{
			int total = 0;
			bool hasHydrograph = false;

			double infAdditionalFlow = ((SWGInputData)InputData).ConduitInfiltrationData.GetInfAdditionalFlow(conduitId);
			if(infAdditionalFlow > SmallValue)
				hasHydrograph = true;

			bool hasUnitLoad = false;
			bool hasPattern = false;
			InfiltrationLoadTypeEnum infiltrationType = ((SWGInputData)InputData).ConduitInfiltrationData.GetInfiltrationLoadType(conduitId);
			switch(infiltrationType)
			{
				case InfiltrationLoadTypeEnum.InfNoneType:
					break;
				case InfiltrationLoadTypeEnum.InfPatternLoadType:
					hasPattern = true;
					break;
				// The length, count, rise-length, surface-area and hydrograph types
				// all reach this branch and count as the merged series.
				default:
					hasUnitLoad = true;
					break;
			}

			if(hasHydrograph | hasUnitLoad)
				total++;

			if(hasPattern)
				total++;

			return total;
		}

		/// <summary>
		/// Writes infiltration for each conduit edge of an ordinary branch, attached at the
		/// conduit's own upstream section number. Conduits with neither an additional flow above
		/// SmallValue nor a load type are skipped, matching their zero count.
		/// </summary>
		protected override void WriteConduitInfiltrationLoadInOneBranch(IHBranch br, ref bool firstNodeWithHydro)
		{
			int branchNum = br.BranchNumber;
			
			int edgeCount = br.NumberOfEdges;
			for(int i = 0; i < edgeCount; i++)
			{
				int edgeId = br.GetEdgeID(i);
				if(InputData.GetDomainElementType(edgeId) == DomainElementType.ConduitElementManager)
				{
					int upSectNum = NetworkParser.GetLinkUpStreamSectionNumber(edgeId);
					double infAdditionalFlow = ((SWGInputData)InputData).ConduitInfiltrationData.GetInfAdditionalFlow(edgeId);
					InfiltrationLoadTypeEnum infiltrationType = ((SWGInputData)InputData).ConduitInfiltrationData.GetInfiltrationLoadType(edgeId);
					if(infAdditionalFlow > SmallValue || infiltrationType != InfiltrationLoadTypeEnum.InfNoneType)
						WriteConduitInfiltrationFlows(edgeId, branchNum, upSectNum, infAdditionalFlow, infiltrationType, ref firstNodeWithHydro);
				}
			}
		}

		/// <summary>
		/// Unit-load types (length, count, rise-length, surface-area) fetch a base flow and fall
		/// through to one constant series of base plus additional flow over the whole run. Example:
		/// base 0.5 and additional 0.2 write 0.7 at time 0 and at the terminate time. The
		/// hydrograph type folds any additional flow into its curve and returns after one record.
		/// The pattern type writes its pattern load first and falls through to the constant series
		/// only when additional flow remains. The none type writes the additional flow alone.
		/// </summary>
		private void WriteConduitInfiltrationFlows(int conduitId, int branchNumber, int sectionNumUp, double infAdditionalFlow, 
			InfiltrationLoadTypeEnum infiltrationType, ref bool firstNodeWithHydro)
		{
			double unitLoadBaseFlow = 0;

			switch(infiltrationType)
			{
				case InfiltrationLoadTypeEnum.InfNoneType:
					break;
				case InfiltrationLoadTypeEnum.LinkLengthType:
					unitLoadBaseFlow = swgInputData.ConduitInfiltrationData.GetLinkLengthTypeInfiltrationLoad(conduitId);
					break;
				case InfiltrationLoadTypeEnum.InfCountBasedType:
					unitLoadBaseFlow = swgInputData.ConduitInfiltrationData.GetInfCountBasedTypeInfiltrationLoad(conduitId);
					break;
				case InfiltrationLoadTypeEnum.ConduitRiseLengthType:
					unitLoadBaseFlow = swgInputData.ConduitInfiltrationData.GetConduitRiseLengthTypeInfiltrationLoad(conduitId);
					break;
				case InfiltrationLoadTypeEnum.ConduitSurfaceAreaType:
					unitLoadBaseFlow = swgInputData.ConduitInfiltrationData.GetConduitSurfaceAreaTypeInfiltrationLoad(conduitId);
					break;
				case InfiltrationLoadTypeEnum.InfHydrographType:
					double[] time;
					double[] hydFlow;
					swgInputData.ConduitInfiltrationData.GetInfiltrationHydrographCurve(conduitId, out time, out hydFlow);
					// The infiltration curve is validated on every call, whereas sanitary
					// hydrographs are validated only when detailed validation is on.
					InflowValidation.ValidateHydrograph(ScenarioId, HydrographLoadTypeEnum.Infiltration, conduitId,
						time, hydFlow, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

					CheckIfHydrographCoverWholeSimulation(time);

					// The fixed additional flow is merged into the curve up to the terminate time,
					// and the merged arrays replace time and hydFlow before writing.
					if(infAdditionalFlow > SmallValue)
						HydrographAdditionLibrary.AddHydrographAndFixedFlow(time, hydFlow, infAdditionalFlow, 
							FileCreator.CalculationSettingInputCreator.CalculationTerminateTime, out time, out hydFlow);

					WriteHydrograph(branchNumber, sectionNumUp, ref firstNodeWithHydro, time, hydFlow, true);

					return;
				case InfiltrationLoadTypeEnum.InfPatternLoadType:
					double patternLoadBaseFlow =
						((SWGInputData)InputData).ConduitInfiltrationData.GetInfPatternLoadTypeBaseFlow(conduitId);
					InfiltrationValidation.ValidateInfiltrationPatternBaseFlow(ScenarioId, conduitId, patternLoadBaseFlow, 
						FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
					int pId = ((SWGInputData)InputData).ConduitInfiltrationData.GetInfPatternLoadTypePatternId(conduitId);
					WritePatternLoad(branchNumber, sectionNumUp, patternLoadBaseFlow, pId, ref firstNodeWithHydro, true);
					// Without meaningful additional flow, the pattern record is the only series.
					// Otherwise the switch breaks and the additional flow is written as a second
					// constant series, with unitLoadBaseFlow still 0.
					if(infAdditionalFlow < SmallValue)
						return;
					break;
			}

			double infFlow = infAdditionalFlow + unitLoadBaseFlow;
			double[] timeUnitOrAdditional = new double[] { 0, FileCreator.CalculationSettingInputCreator.CalculationTerminateTime };
			double[] flowUnitOrAdditional = new double[] { infFlow, infFlow };

			WriteHydrograph(branchNumber, sectionNumUp, ref firstNodeWithHydro, timeUnitOrAdditional,
					flowUnitOrAdditional, true);
		}
		
		/// <summary>
		/// Loops locate the branch and upstream section for a conduit's infiltration from the node
		/// after that conduit, rather than from a branch number of the loop itself.
		/// </summary>
		protected override void WriteConduitInfiltrationLoadInOneLoop(IHBranch br,
			ref bool firstNodeWithHydro)
		{
			int edgeCount = br.NumberOfEdges;
			for(int i = 0; i < edgeCount; i++)
			{
				int edgeId = br.GetEdgeID(i);
				if(InputData.GetDomainElementType(edgeId) == DomainElementType.ConduitElementManager)
				{
				// find the next node, check the upstream section number is not zero.
					int nodeId = br.GetNodeID(i + 1);

					int branchnum = NetworkParser.GetBranchNumberOfNode(nodeId);
					int upSectNum = NetworkParser.GetNodeUpStreamSectionNumber(nodeId);

					// A zero section number leaves no place to attach the series, so this
					// conduit's infiltration is not written for the loop.
					if(upSectNum == 0)
						continue;

					double infAdditionalFlow = ((SWGInputData)InputData).ConduitInfiltrationData.GetInfAdditionalFlow(edgeId);
					InfiltrationLoadTypeEnum infiltrationType = ((SWGInputData)InputData).ConduitInfiltrationData.GetInfiltrationLoadType(edgeId);
					if(infAdditionalFlow > SmallValue || infiltrationType != InfiltrationLoadTypeEnum.InfNoneType)
						WriteConduitInfiltrationFlows(edgeId, branchnum, upSectNum, infAdditionalFlow, infiltrationType, ref firstNodeWithHydro);
				}
			}
		}	
		
		#endregion

		#region Private Methods

		/// <summary>
		/// Per node type, reads the inflow list when InflowListCount is positive and the sanitary
		/// list when SanitaryLoadsCount is positive, then reduces both lists to counts. Ponds,
		/// cross-section nodes and pattern inflow junctions supply inflow only. Catch basins,
		/// manholes, wet wells and pressure junctions supply both. Other types report nothing.
		/// </summary>
		private void GetInflowAndSanitaryFlowNumbers(int nodeId, out bool hasUserInflow, out int numOfInflowPattern, out bool hasSanitaryHydrograph, out int numOfSanitaryPattern)
		{
			ICollectionFieldListManager inflowListMan = null;
			ICollectionFieldListManager sanitaryFlowListMan = null;
			DomainElementType nodeType = InputData.GetDomainElementType(nodeId);

			// Both count fields are looked up before the switch, from the manager for this node's
			// type.
			IField inflowListCountField =
				NetworkInput.DomainDataSet.DomainElementManager((int)nodeType).DomainElementField(
				"InflowListCount", "InfiltrationAndInflow");
			IField sanitaryLoadCountField =
				NetworkInput.DomainDataSet.DomainElementManager((int)nodeType).DomainElementField(
				"SanitaryLoadsCount", "SanitaryLoading");

			switch (nodeType)
			{
				case DomainElementType.CatchBasinElementManager:
					CatchBasinElement catchElem = (CatchBasinElement)CatchBasinElementManager.Element(nodeId);
					if ((int)inflowListCountField.GetValue(nodeId) > 0)
						inflowListMan = catchElem.InflowList;

					if ((int)sanitaryLoadCountField.GetValue(nodeId) > 0)
						sanitaryFlowListMan = (ICollectionFieldListManager)CatchbasinSanitaryLoadField.GetValue(nodeId);
					break;
				case DomainElementType.ManholeElementManager:
					IxsalioManholeElement manElem = (IxsalioManholeElement)IxsalioManholeElementManager.Element(nodeId);
					if ((int)inflowListCountField.GetValue(nodeId) > 0)
						inflowListMan = manElem.InflowList;
					if ((int)sanitaryLoadCountField.GetValue(nodeId) > 0)
					{
						IField sanitaryField = IxsalioManholeElementManager.SanitaryLoadingField;
						sanitaryFlowListMan = (ICollectionFieldListManager)sanitaryField.GetValue(nodeId);
					}
					break;
				case DomainElementType.PondElementManager:
					if ((int)inflowListCountField.GetValue(nodeId) > 0)
					{
						PondElement pond = (PondElement)NetworkInput.DomainDataSet.PondElementManager.Element(nodeId);
						inflowListMan = pond.InflowList;
					}
					break;
				case DomainElementType.CrossSectionNodeElementManager:
					if ((int)inflowListCountField.GetValue(nodeId) > 0)
					{
						CrossSectionNodeElement conv = (CrossSectionNodeElement)NetworkInput.DomainDataSet.CrossSectionNodeElementManager.Element(nodeId);
						inflowListMan = conv.InflowList;
					}
					break;

				case DomainElementType.PatternInflowJunction:
					if ((int)inflowListCountField.GetValue(nodeId) > 0)
					{
						IField inflowListField = NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.PatternInflowJunction).DomainElementField(
							"InflowList", "InfiltrationAndInflow");

						inflowListMan = (ICollectionFieldListManager)inflowListField.GetValue(nodeId);
					}
					break;
				case DomainElementType.WetWellElementManager:
					if ((int)inflowListCountField.GetValue(nodeId) > 0)
					{
						WetWellElement wetwell = (WetWellElement)NetworkInput.DomainDataSet.WetWellElementManager.Element(nodeId);
						inflowListMan = wetwell.InflowList;
					}
					if ((int)sanitaryLoadCountField.GetValue(nodeId) > 0)
					{
						IField sanitaryField = IxsalioWetWellElementManager.SanitaryLoadingField;
						sanitaryFlowListMan = (ICollectionFieldListManager)sanitaryField.GetValue(nodeId);
					}
					break;
				case DomainElementType.PressureJunctionElementManager:
					PressureJunctionElement junction = (PressureJunctionElement)PressureJunctionElementManager.Element(nodeId);
					if ((int)inflowListCountField.GetValue(nodeId) > 0)
						inflowListMan = junction.InflowList;

					if ((int)sanitaryLoadCountField.GetValue(nodeId) > 0)
						sanitaryFlowListMan = junction.SanitaryLoads;
					break;
				default:
					inflowListMan = null;
					sanitaryFlowListMan = null;
					break;
			}

			// A missing list yields false and zero, so every out parameter is assigned on each
			// path.
			if (inflowListMan != null)
				GetInflowNumbers(nodeId, inflowListMan, out hasUserInflow, out numOfInflowPattern);
			else
			{
				hasUserInflow = false;
				numOfInflowPattern = 0;
			}

			if (sanitaryFlowListMan != null)
				GetSanitaryLoadNumbers(nodeId, sanitaryFlowListMan, out hasSanitaryHydrograph, out numOfSanitaryPattern);
			else
			{
				hasSanitaryHydrograph = false;
				numOfSanitaryPattern = 0;
			}
		}

		/// <summary>
		/// Each pattern-type row is its own series, while all other inflow rows together set a
		/// single flag because they merge into one hydrograph. Example: rows [pattern, other,
		/// other, pattern] give hasUserInflow true and numOfInflowPattern 2.
		/// </summary>
		private void GetInflowNumbers(int nodeId, ICollectionFieldListManager inflowList, 
			out bool hasUserInflow, out int numOfInflowPattern)
		{
			hasUserInflow = false;
			numOfInflowPattern = 0;

			IField inflowTypeField = inflowList.Field("InflowType");
			for (int i = 0; i < inflowList.Count; i++)
			{
				InflowTypeEnum inflowType = (InflowTypeEnum)inflowTypeField.GetValue(i);
				if (inflowType == InflowTypeEnum.InflowPatternType)
					numOfInflowPattern++;
				else
					hasUserInflow = true;
			}
		}

		/// <summary>
		/// Any hydrograph rows set one flag because they are summed into one series, and every
		/// other load definition adds one. Example: [hydrograph, hydrograph, unit load] gives true
		/// and 1.
		/// </summary>
		private void GetSanitaryLoadNumbers(int nodeId, ICollectionFieldListManager sanitaryFlowList, out bool hasSanitaryHydrograph, out int numOfSanitaryPattern)
		{
			hasSanitaryHydrograph = false;
			numOfSanitaryPattern = 0;

			IField sanitaryFlowTypeField = sanitaryFlowList.Field("LoadDefinition");
			for (int i = 0; i < sanitaryFlowList.Count; i++)
			{
				LoadDefinitionEnum sanitaryFlowType = (LoadDefinitionEnum)sanitaryFlowTypeField.GetValue(i);
				if (sanitaryFlowType == LoadDefinitionEnum.SanitaryHydrographType)
					hasSanitaryHydrograph = true;
				else
					numOfSanitaryPattern++;
			}
		}

		/// <summary>
		/// Picks the sanitary list and the manager's SanitaryLoads collection field for catch
		/// basins, manholes, wet wells and pressure junctions with a positive SanitaryLoadsCount;
		/// other types write nothing. Pattern and unit-load rows are written as they are met.
		/// Hydrograph rows are accumulated and written last as one dry-weather hydrograph.
		/// </summary>
		private void WriteSanitaryFlowForOneNodeInBranchAndLoop(int nodeId, int branchNumber, int sectionNumUp,
			ref bool firstNodeWithHydro)
		{
			DomainElementType nodeType = InputData.GetDomainElementType(nodeId);
			IField sanitaryLoadCountField =
				NetworkInput.DomainDataSet.DomainElementManager((int)nodeType).DomainElementField("SanitaryLoadsCount", "SanitaryLoading");

			ISanitaryLoadsCollectionField sanitaryLoadsCollectionField = null;

			ICollectionFieldListManager sanitaryFlowListMan = null;
			switch(nodeType)
			{
				case DomainElementType.CatchBasinElementManager:
					if((int)sanitaryLoadCountField.GetValue(nodeId) > 0)
					{
						// Catch basins read their list through the cached field rather than
						// through an element property.
						sanitaryFlowListMan = (ICollectionFieldListManager)CatchbasinSanitaryLoadField.GetValue(nodeId);
						sanitaryLoadsCollectionField =
							(ISanitaryLoadsCollectionField)NetworkInput.DomainDataSet.DomainElementManager((int)nodeType).DomainElementField("SanitaryLoads", "SanitaryLoading");
					}
					else
						sanitaryLoadsCollectionField = null;

					break;
				case DomainElementType.ManholeElementManager:
					if((int)sanitaryLoadCountField.GetValue(nodeId) > 0)
					{
						IField sanitaryField = IxsalioManholeElementManager.SanitaryLoadingField;
						sanitaryFlowListMan = (ICollectionFieldListManager)sanitaryField.GetValue(nodeId);
						sanitaryLoadsCollectionField = (ISanitaryLoadsCollectionField)NetworkInput.DomainDataSet.DomainElementManager((int)nodeType).DomainElementField("SanitaryLoads", "SanitaryLoading");
					}
					else
						sanitaryLoadsCollectionField = null;
					break;
				case DomainElementType.WetWellElementManager:
					if((int)sanitaryLoadCountField.GetValue(nodeId) > 0)
					{
						IField sanitaryField = IxsalioWetWellElementManager.SanitaryLoadingField;
						sanitaryFlowListMan = (ICollectionFieldListManager)sanitaryField.GetValue(nodeId);
						sanitaryLoadsCollectionField = (ISanitaryLoadsCollectionField)NetworkInput.DomainDataSet.DomainElementManager((int)nodeType).DomainElementField("SanitaryLoads", "SanitaryLoading");
					}
					else
						sanitaryLoadsCollectionField = null;
					break;
				case DomainElementType.PressureJunctionElementManager:
					if((int)sanitaryLoadCountField.GetValue(nodeId) > 0)
					{
						PressureJunctionElement pJunction = (PressureJunctionElement)PressureJunctionElementManager.Element(nodeId);
						sanitaryFlowListMan = pJunction.SanitaryLoads;
						sanitaryLoadsCollectionField = (ISanitaryLoadsCollectionField)NetworkInput.DomainDataSet.DomainElementManager((int)nodeType).DomainElementField("SanitaryLoads", "SanitaryLoading");
					}
					else
						sanitaryLoadsCollectionField = null;
					break;
				default:
					sanitaryFlowListMan = null;
					break;
			}

			// These stay null when the node has no hydrograph row, which the check below relies
			// on.
			double[] inflowTimes = null;
			double[] inflowFlows = null;

			if(sanitaryFlowListMan != null)
				AddSanitaryHydrographAndWriteUnitLoadAndPatternLoad(nodeId, branchNumber, sectionNumUp, sanitaryLoadsCollectionField, sanitaryFlowListMan, 
					ref firstNodeWithHydro, ref inflowTimes, ref inflowFlows);

			// Also skips writing when the summed curve came back empty.
			if(inflowTimes != null && inflowTimes.Length != 0)
				WriteDWFHydrograph(branchNumber, sectionNumUp, ref firstNodeWithHydro, inflowTimes, inflowFlows);
		}

		/// <summary>
		/// Walks the rows in order. A hydrograph row's curve is found by its hydrograph index,
		/// read, and added onto the running inflowTimes/inflowFlows through the ref parameters.
		/// Other rows are written immediately. The caller writes the summed curve.
		/// </summary>
		private void AddSanitaryHydrographAndWriteUnitLoadAndPatternLoad(int nodeId, int branchNumber, int sectionNumUp,
			ISanitaryLoadsCollectionField sanitaryLoadsCollectionField, ICollectionFieldListManager sanitaryFlowListMan,
			ref bool firstNodeWithHydro, ref double[] inflowTimes, ref double[] inflowFlows)
		{
			IField sanitaryFlowHydIdField = sanitaryFlowListMan.Field("SanitaryHydrographType_HydrographIndex");
			for(int i = 0; i < sanitaryFlowListMan.Count; i++)
			{
				IField sanitaryFlowTypeField = sanitaryFlowListMan.Field("LoadDefinition");
				LoadDefinitionEnum sanitaryFlowType = (LoadDefinitionEnum)sanitaryFlowTypeField.GetValue(i);
				int hydrographIndex = (int)sanitaryFlowHydIdField.GetValue(i);
				if(sanitaryFlowType == LoadDefinitionEnum.SanitaryHydrographType)
				{
					// The hydrograph index selects which stored curve of this node belongs to the
					// row.
					IField hydrographTable = sanitaryLoadsCollectionField.GetHydrographFieldFor(nodeId, hydrographIndex);
					ICollectionFieldListManager hydrographTableMan = (ICollectionFieldListManager)hydrographTable.GetValue(nodeId);
					// Working units are set on both fields before GetValues, so values come back
					// in hours and cubic feet per second.
					IField timeField = hydrographTableMan.Field("SanitaryInflowHydrographCurve_SanitaryHydTime");
					((IUnitizedField)timeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
					IField flowField = hydrographTableMan.Field("SanitaryInflowHydrographCurve_SanitaryHydFlow");
					((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

					// GetValues returns dictionaries, which ValidationUtility turns into arrays
					// for the time and flow columns.
					IDictionary hydTimeHashtable = timeField.GetValues();
					IDictionary hydFlowHashtable = flowField.GetValues();

					double[] hydTimeCol = ValidationUtility.GetValuesFromHashtable(hydTimeHashtable);
					double[] hydFloCol = ValidationUtility.GetValuesFromHashtable(hydFlowHashtable);

					CheckIfHydrographCoverWholeSimulation(hydTimeCol);

					// Detailed validation is optional here; the coverage check above runs
					// regardless.
					if(FileCreator.ValidateDetailedData)
						InflowValidation.ValidateHydrograph(ScenarioId, HydrographLoadTypeEnum.Sanitary, nodeId, hydTimeCol,
							hydFloCol, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

					// The output arrays replace the running sum, so after the loop they hold the
					// sum of every hydrograph row of the node.
					HydrographAdditionLibrary.AddTwoHydrographs(inflowTimes, inflowFlows, hydTimeCol, hydFloCol, out inflowTimes, out inflowFlows);
				}
				else
				{
					WriteSanitaryUnitLoadOrPatternLoad(nodeId, branchNumber, sectionNumUp, sanitaryFlowListMan, i, sanitaryFlowType, 
						ref firstNodeWithHydro);
				}
			}
		}

		/// <summary>
		/// Writes one non-hydrograph sanitary row as a dry-weather pattern load. Pattern rows use
		/// their own pattern and base flow. Unit-load rows multiply the unit count by the unit load
		/// value and use the pattern the pattern setup ties to that unit load. Example: 120 units
		/// at a unit load of 0.002 give a base load of 0.24.
		/// </summary>
		private void WriteSanitaryUnitLoadOrPatternLoad(int nodeId, int branchNumber, int sectionNumUp,
			ICollectionFieldListManager sanitaryFlowListMan, int index, LoadDefinitionEnum sanitaryFlowType, ref bool firstNodeWithHydro)
		{
			if(sanitaryFlowType == LoadDefinitionEnum.SanitaryPatternLoadType)
			{
				IField sPatIdField = sanitaryFlowListMan.Field("SanitaryPatternLoadType_PatternID");
				object patObj = sPatIdField.GetValue(index);
				int patId = 0;
				// A non-int value or an id absent from the pattern data leaves 0, which
				// WritePatternLoad turns into a constant flow.
				if(patObj is int)
				{
					patId = (int)patObj;
					if(!swgInputData.PatternData.CheckIfPatternExist(patId))
						patId = 0;
				}

				IField sBaseFlowField = sanitaryFlowListMan.Field("SanitaryPatternLoadType_SanitaryBaseFlow");
				double patBaseFlow = (double)sBaseFlowField.GetValue(index);

				SanitaryLoadValidation.ValidatePatternLoadBaseFlow(ScenarioId, nodeId, patBaseFlow, 
					FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);
				WritePatternLoad(branchNumber, sectionNumUp, patBaseFlow, patId, ref firstNodeWithHydro, true);
			}
			else
			{
				IField uLoadingCountField = sanitaryFlowListMan.Field("SanitaryUnitLoadType_LoadingUnitNumber");
				double uLoadingCount = (double)uLoadingCountField.GetValue(index);
				SanitaryLoadValidation.ValidateSanitaryUnitLoadUnitCount(ScenarioId, nodeId, uLoadingCount, 
					FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

				IField uIdField = sanitaryFlowListMan.Field("SanitaryUnitLoadType_UnitSanitaryLoadId");
				int uId = 0;
				object uIdObj = uIdField.GetValue(index);
				if(uIdObj is int)
				{
					uId = (int)uIdObj;
					if(!swgInputData.UnitSanitaryLoadData.CheckIfUnitLoadExist(uId))
						uId = 0;
				}

				// An unset or unknown unit load raises a notification, and the load and pattern
				// lookups still proceed with id 0.
				if(uId == 0)
					SanitaryLoadValidation.CreateUnitLoadNotSetNotification(ScenarioId, nodeId, FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

				double baseLoad = uLoadingCount * swgInputData.UnitSanitaryLoadData.GetUnitLoad(uId);
				int pId = swgInputData.PatternSetupData.GetPatternId(uId);
				WritePatternLoad(branchNumber, sectionNumUp, baseLoad, pId, ref firstNodeWithHydro, true);
			}
		}

		/// <summary>
		/// Writes one user-inflow pattern row. The base inflow is read in cubic feet per second and
		/// validated only under detailed validation. Its pattern id falls back to 0 when missing or
		/// unknown. Passing isDryWeather false gives the record pattern type 4.
		/// </summary>
		protected override void WriteInflowPatternLoad(ICollectionFieldListManager inflowMan, int nodeId, int index, int branchNumber,
			int sectionNumUp, ref bool firstNodeWithHydro)
		{
			IField patternBaseInflowField = inflowMan.Field("InflowPatternType_BaseInflow");
			((IUnitizedField)patternBaseInflowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
			double baseInflow = (double)patternBaseInflowField.GetValue(index);

			if(FileCreator.ValidateDetailedData)
				SWGInflowValidation.ValidatePatternBaseInflow(ScenarioId, nodeId, baseInflow, 
					FileCreator.UserNotificationList, FileCreator.NumericFormatterMap, true);

			IField patternIdField = inflowMan.Field("InflowPatternType_InflowPattern");
			object patternObj = patternIdField.GetValue(index);
			int patId = 0;
			if(patternObj is int)
			{
				patId = (int)patternObj;
				if(!swgInputData.PatternData.CheckIfPatternExist(patId))
					patId = 0;
			}

			WritePatternLoad(branchNumber, sectionNumUp, baseInflow, patId, ref firstNodeWithHydro, false);
		}

		/// <summary>
		/// With a pattern id, writes a T.S. record with branch, section, pattern index and type (2
		/// for dry weather, 4 otherwise), then the base load on its own line. Id 0 instead writes a
		/// two-point hydrograph holding the base load from time 0 to the terminate time; for
		/// example, base 0.3 becomes (0, 0.3) and (end, 0.3).
		/// </summary>
		private void WritePatternLoad(int branchNumber, int sectionNumUp, double baseLoad, int patternId, ref bool firstNodeWithHydro,
			bool isDryWeather)
		{
			if(patternId != 0)
			{
				// The first time-series record emits the section header and clears the shared
				// flag; each later one is preceded by a blank line.
				if(firstNodeWithHydro)
				{
					SW.WriteLine("Time Series Data (T.S. J/I/NP/TYPE)");
					firstNodeWithHydro = false;
				}
				else
				{
					SW.WriteLine();
				}

				// The record refers to the pattern by its position in the pattern data, not by its
				// id.
				int patternIndex = swgInputData.PatternData.GetPatternIndex(patternId);
				int patType = 4;
				if(isDryWeather)
					patType = 2; // Sanitary Loading Pattern

				SW.WriteLine("T.S. {0, 9:G} {1, 9:G} {2, 9:G} {3, 9:G}", branchNumber, sectionNumUp, patternIndex, patType);
				WriteDoubleLine(" {0, 7:G}", baseLoad);
			}
			else			
			{
				double[] time = new double[] { 0, FileCreator.CalculationSettingInputCreator.CalculationTerminateTime };
				double[] flow = new double[] { baseLoad, baseLoad };

				WriteHydrograph(branchNumber, sectionNumUp, ref firstNodeWithHydro, time, flow, isDryWeather);
			}
		}

		#endregion

		#region Written By DataSets

		/// <summary>
		/// Writes the DWF pattern table only when at least one pattern exists. The list is
		/// validated first, then each pattern is written by position. The daily/monthly check runs
		/// per pattern only until it first returns true.
		/// </summary>
		public override void WriteAllUsedPatterns()
		{
			IList patternIds = swgInputData.PatternData.PatternIdList;
			if (patternIds.Count > 0)
			{
				PatternValidation patVal = new PatternValidation(NetworkInput, SupportInput, 
					InputData, this.FileCreator.UserNotifications, FileCreator.NumericFormatterMap, License);
				patVal.ValidatePatternList(patternIds, FileCreator.UserNotificationList);

				SW.WriteLine("DWF Pattern Data");
				bool hasMonthlyPattern = false;
				for (int i = 0; i < patternIds.Count; i++)
				{
					Pattern pattern = swgInputData.PatternData.GetPatternByIndex(i);
					WritePattern(pattern);
					
					if(!hasMonthlyPattern)
					{
						hasMonthlyPattern = patVal.ValidateDailyMonthlyPattern(pattern, FileCreator.UserNotificationList);
					}
				}
			}
		}

		/// <summary>
		/// Shifts the pattern's times and multipliers to line up with the analysis start time of
		/// day before writing. The output is a count/format line, then a line of times, then a line
		/// of multipliers.
		/// </summary>
		private void WritePattern(Pattern pattern)
		{
			double[] times = pattern.Times;
			double[] mul = pattern.Multipliers;

			IField calcStartTime = FileCreator.CalcOptions.CalculationOptionsField("AnalysisStartTime");
			// Only the time of day of the analysis start is passed on, in hours; for example,
			// 06:30 becomes 6.5 and the date is ignored.
			DateTime analysisStartTime = (DateTime)calcStartTime.GetValue(FileCreator.CalcOptions.Id);

			PatternAdjuster.AdjustPattern(ref times, ref mul, pattern.StartTime, analysisStartTime.TimeOfDay.TotalHours , 
				pattern.PatternFormatType == Syrofen.Domain.LibraryObjects.PatternFormatEnum.Stepwise);

			// The count is read after adjustment because the arrays are passed by ref and may be
			// replaced with ones of another length.
			int numPoints = times.Length;
			int patTypeInt = pattern.PatternFormatType == Syrofen.Domain.LibraryObjects.PatternFormatEnum.Stepwise ? patternStepWiseInt : patternContinuousInt;
			SW.WriteLine(" {0, 7:G} {1, 7:G}", numPoints, patTypeInt);

			for (int i = 0; i < numPoints; i++)
				WriteDouble(" {0, 7:G}", times[i]);
			SW.WriteLine();

			for (int i = 0; i < numPoints; i++)
				WriteDouble(" {0, 7:G}", mul[i]);
			SW.WriteLine();
		}

		#endregion
		
		#region Private Properties

		/// <summary>
		/// Each cached accessor looks its manager up on first use and reuses it afterwards; the
		/// casts require the network input to be the Ixsalio variant.
		/// </summary>
		private IxsalioManholeElementManager IxsalioManholeElementManager
		{
			get
			{
				if (manholeMan == null)
					manholeMan = (IxsalioManholeElementManager)((IxsalioDomainNetworkElementInput)NetworkInput).DomainDataSet.ManholeElementManager;
				return manholeMan;
			}
		}

		private IxsalioWetWellElementManager IxsalioWetWellElementManager
		{
			get
			{
				if (wetWellMan == null)
					wetWellMan = (IxsalioWetWellElementManager)((IxsalioDomainNetworkElementInput)NetworkInput).DomainDataSet.WetWellElementManager;
				return wetWellMan;
			}
		}

		private CatchBasinElementManager CatchBasinElementManager
		{
			get
			{
				if(catchBasinMan == null)
					catchBasinMan = ((IxsalioDomainNetworkElementInput)NetworkInput).DomainDataSet.CatchBasinElementManager;
				return catchBasinMan;
			}
		}

		private PressureJunctionElementManager PressureJunctionElementManager
		{
			get
			{
				if (pressureJunctionMan == null)
					pressureJunctionMan = ((IxsalioDomainDataSet)((IxsalioDomainNetworkElementInput)NetworkInput).
						DomainDataSet).PressureJunctionElementManager;
				return pressureJunctionMan;
			}
		}

		/// <summary>
		/// Cached SanitaryLoads field of the catch basin manager, through which catch basin
		/// sanitary lists are read.
		/// </summary>
		private IField CatchbasinSanitaryLoadField
		{
			get
			{
				if(catchbasinSanitaryLoadField == null)
					catchbasinSanitaryLoadField = CatchBasinElementManager.DomainElementField("SanitaryLoads", "SanitaryLoading");
				return catchbasinSanitaryLoadField;
			}
		}

		/// <summary>
		/// Created on first use from the current input data and reused for every later conduit.
		/// </summary>
		private ConduitInfiltrationValidation InfiltrationValidation
		{
			get
			{
				if(infilValidate == null)
					infilValidate = new ConduitInfiltrationValidation(InputData);
				return infilValidate;
			}
		}

		#endregion
	}
}
