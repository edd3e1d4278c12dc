/*
 * Computes gutter depth and spread for catch basins whose inlet type is CatchBasinGutter; any
 * other inlet type gets NaN or a NaN array. In the two-node layout, a catch basin has a separate
 * surface node. The source of the value depends on the scenario's routing method. Kinematic and
 * uniform-flow routing solve the gutter from the surface node's inflow, unless that node is a
 * storage unit. Dynamic-wave routing, and storage-unit surface nodes, read the node's computed
 * depth. In the one-node layout, gutter depth and spread come straight from the SW2 reader. The
 * public entry points store the catch basin and surface node IDs in fields, and the helpers read
 * them, so those fields must be set before any helper runs. A nonzero depth has the inlet's local
 * depression height added.
 */
using System.Linq;
using SupportInletTypeEnum = Syrofen.Calculations.Dynamic.InputCreator.SupportInletTypeEnum;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Support.Units;


namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
	public class CatchBasinGutterResultsRecordDataBroker : InletResultsDataBrokerBase
	{
		/// <summary>
		/// Set by each entry point and read by the depth, spread and inflow helpers. It holds the
		/// surface node of the catch basin most recently queried.
		/// </summary>
		private int _SurfaceNodeID;
		/// <summary>
		/// Holds the catch basin most recently queried. The gutter solvers and the depression
		/// lookup use it.
		/// </summary>
		private int _CatchBasinID;

		private readonly IAlternativeField _InletTypeField;
		private readonly IField _CatalogInletIDField;
		private readonly IField _CatalogInlet_TypeField;
		/// <summary>
		/// Its working unit is set to feet in the constructor, so depression heights read through
		/// it are in feet.
		/// </summary>
		private readonly IUnitizedField _CatalogInlet_LocalDepressionHeightField;
		/// <summary>
		/// Also set to feet, so width and height share a unit when passed to the spread solver.
		/// </summary>
		private readonly IUnitizedField _CatalogInlet_LocalDepressionWidthField;

		public CatchBasinGutterResultsRecordDataBroker(SWMMResultDataConnection resultDataConnection) :
			base(resultDataConnection, "CatchBasinGutterResults")
		{
			// Inlet type is an alternative field. Each query sets its active alternative from the
			// scenario before reading.
			_InletTypeField = (IAlternativeField)resultDataConnection.DomainDataSet.FieldManager.AlternativeField("InletType",
				4, 2, 0);

			_CatalogInletIDField= resultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager).DomainElementField(
				"CatalogInletType_InletID", "Physical");

			_CatalogInlet_TypeField = resultDataConnection.DomainDataSet.SupportElementManager((int)SupportElementType.InletElementManager).SupportElementField("InletType");
			_CatalogInlet_LocalDepressionHeightField =
				(IUnitizedField)resultDataConnection.DomainDataSet.SupportElementManager((int)SupportElementType.InletElementManager)
					.SupportElementField("InletType_LocalDepression");
			_CatalogInlet_LocalDepressionHeightField.WorkingUnitIndex =
				UnitConversionManager.UnitIndex.Feet;
			_CatalogInlet_LocalDepressionWidthField =
				(IUnitizedField)resultDataConnection.DomainDataSet.SupportElementManager((int)SupportElementType.InletElementManager).SupportElementField("InletType_DepressionWidth");
			_CatalogInlet_LocalDepressionWidthField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

		}

		/// <summary>
		/// Resolves the surface node for the catch basin and stores both IDs for the helpers. It
		/// then checks that the inlet is a gutter inlet before computing the requested field.
		/// </summary>
		protected override double TwoNodeGetValue(int cbID, int scenarioID, string fieldTypeName, int timeStep, SWMMResultReader reader)
		{
			int catchBasinNodeId, surfaceNodeId;
			GetElementIDsFromCatchBasinID(cbID, out catchBasinNodeId, out surfaceNodeId);
			_CatchBasinID = cbID;
			_SurfaceNodeID = surfaceNodeId;

			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			_InletTypeField.ActiveAlternativeID = scenario.AlternativeID(4);
			InletTypeEnum inletProfile = (InletTypeEnum) _InletTypeField.GetValue(cbID);

			if (inletProfile == InletTypeEnum.CatchBasinGutter)
			{
				double depth;
				switch (fieldTypeName)
				{
					case ResultFieldTypes.CatchBasinGutterResults_Depth:
						depth = GetSurfaceNodeDepth(reader, scenarioID, timeStep);
						// A dry gutter returns exactly 0 so that the depression height is not
						// added to an empty gutter.
						if (depth == 0) { return 0; }
						
						break;
					case ResultFieldTypes.CatchBasinGutterResults_Spread:
						return GetSpread(reader, scenarioID, timeStep);

					default:
						return double.NaN;
				}

				// Depth is reported with the local depression added; for example, 0.3 ft of flow
				// depth over a 0.25 ft depression gives 0.55.
				return GetInletLocalDepressionHeight(cbID) + depth;
			}
			return double.NaN;
		}

		/// <summary>
		/// Discards the width and returns only the height, in feet.
		/// </summary>
		private double GetInletLocalDepressionHeight(int catchBasinID)
		{
			double depressionHeightInFt, depressionWidthInFt;
			GetInletLocalDepressionData(catchBasinID, out depressionHeightInFt, out depressionWidthInFt);
			return depressionHeightInFt;
		}

		/// <summary>
		/// Both outputs are 0 when the catch basin has no catalog inlet, or when the inlet type is
		/// neither Depressed nor Composite.
		/// </summary>
		private void GetInletLocalDepressionData(int catchBasinID, out double depressionHeightInFt, out double depressionWidthInFt)
		{
			var inletSupportId = (int?) _CatalogInletIDField.GetValue(catchBasinID);
			if (inletSupportId != null)
			{
				SupportInletTypeEnum depressionType = (SupportInletTypeEnum) _CatalogInlet_TypeField.GetValue(inletSupportId.Value);
				if (depressionType == SupportInletTypeEnum.Depressed || depressionType == SupportInletTypeEnum.Composite)
				{
					depressionHeightInFt = _CatalogInlet_LocalDepressionHeightField.GetDoubleValue(inletSupportId.Value);
					depressionWidthInFt = _CatalogInlet_LocalDepressionWidthField.GetDoubleValue(inletSupportId.Value);
				}
				else
				{
					depressionHeightInFt = 0;
					depressionWidthInFt = 0;
				}
			}
			else
			{
				depressionHeightInFt = 0;
				depressionWidthInFt = 0;
			}
		}

		private double GetSurfaceNodeDepth(SWMMResultReader reader, int scenarioID, int timeStepIndex)
		{
			CivilStormDynamicEngine_SwmmRoutingMethodEnum routingMethod = GetCurrentRoutingMethod(scenarioID);
			switch (routingMethod)
			{
				case CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType:
				case CivilStormDynamicEngine_SwmmRoutingMethodEnum.UniformFlowType:
				{
					// Under kinematic or uniform-flow routing, a storage-unit surface node still
					// has a computed depth in the results, so it is read directly instead of being
					// solved from inflow.
					var nodeType = GetNodeType(_SurfaceNodeID, scenarioID, reader);
					if (nodeType == NodeType.StorageUnit)
					{
						return GetSurfaceNodeDepthForDynamic(reader, scenarioID, timeStepIndex);
					}
					else
					{
						return GetSurfaceNodeDepthForNonDynamic(reader, scenarioID, timeStepIndex);
					}
				}
				case CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType:
				{
					return GetSurfaceNodeDepthForDynamic(reader, scenarioID, timeStepIndex);
				}
				default:
				{
					// Any other routing method has no depth rule and yields NaN.
					return double.NaN;
				}
			}
		}

		private NodeType GetNodeType(int nodeID, int scenarioID, SWMMResultReader reader)
		{
			int nodeIndex = SWMMResultDataConnection.NodeIndex(nodeID, scenarioID);
			// The node type comes from the output file's prolog input data at the node's result
			// index.
			NodePrologInputData prologData = (NodePrologInputData)reader.NodePrologInputDataSection.PrologInputDataAt(nodeIndex);
			return prologData.NodeType;
		}

		private double GetSurfaceNodeDepthForNonDynamic(SWMMResultReader reader, int scenarioID, int timeStepIndex)
		{
			// The gutter depth is solved from the surface node's total inflow at this step.
			double flow = GetTotalInflow(reader, _SurfaceNodeID, scenarioID, timeStepIndex);
			return GutterResultSolver.SolveForGutterDepth(_CatchBasinID, scenarioID, flow);
		}

		private double GetSurfaceNodeDepthForDynamic(SWMMResultReader reader, int scenarioID, int timeStepIndex)
		{
			int nodeIndex = SWMMResultDataConnection.NodeIndex(_SurfaceNodeID, scenarioID);
			float depth, head, volume, lateralInflow, totalInflow, lostFlow;
			float[] quality;
			reader.DynamicResults.NodeResult.GetValues(nodeIndex, timeStepIndex,
				out depth, out head, out volume, out lateralInflow, out totalInflow, out lostFlow, out quality);

			// Returns the raw node depth with no depression height added; TwoNodeGetValue adds the
			// height later.
			return depth;
		}

		private double GetSpread(SWMMResultReader reader, int scenarioID, int timeStepIndex)
		{
			CivilStormDynamicEngine_SwmmRoutingMethodEnum routingMethod = GetCurrentRoutingMethod(scenarioID);
			switch (routingMethod)
			{
				case CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType:
				case CivilStormDynamicEngine_SwmmRoutingMethodEnum.UniformFlowType:
				{
					var nodeType = GetNodeType(_SurfaceNodeID, scenarioID, reader);
					if (nodeType == NodeType.StorageUnit)
					{
						return GetSpreadForDynamic(reader, scenarioID, timeStepIndex);
					}
					else
					{
						return GetSpreadForNonDynamic(reader, scenarioID, timeStepIndex);
					}
				}
				case CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType:
				{
					return GetSpreadForDynamic(reader, scenarioID, timeStepIndex);
				}
				default:
				{
					return double.NaN;
				}
			}
		}

		private double GetSpreadForDynamic(SWMMResultReader reader, int scenarioID, int timeStepIndex)
		{
			double depressionWidth, depressionHeight;
			// The depth passed to the solver is the raw node depth from
			// GetSurfaceNodeDepthForDynamic, which has no depression added. Depression height and
			// width are passed separately.
			GetInletLocalDepressionData(_CatchBasinID, out depressionHeight, out depressionWidth);
			var surfaceNodeDepth = GetSurfaceNodeDepthForDynamic(reader, scenarioID, timeStepIndex);
			return GutterResultSolverFromDepth.SolveForSpread(_CatchBasinID, DomainElementType.CatchBasinElementManager,
				scenarioID, surfaceNodeDepth, depressionHeight, depressionWidth);
		}

		private double GetSpreadForNonDynamic(SWMMResultReader reader, int scenarioID, int timeStepIndex)
		{
			double flow = GetTotalInflow(reader, _SurfaceNodeID, scenarioID, timeStepIndex);
			return GutterResultSolver.SolveForSpread(_CatchBasinID, scenarioID, flow);
		}

		private double GetTotalInflowToSurfaceNode(SWMMResultReader reader, int timeStepIndex, int elementID, int scenarioID)
		{
			int nodeIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
			float depth, head, volume, lateralInflow, totalInflow;
			float lostFlow;
			float[] quality;
			reader.DynamicResults.NodeResult.GetValues(nodeIndex, timeStepIndex, out depth, out head, out volume, out totalInflow,
				out lateralInflow, out lostFlow, out quality);
			return lateralInflow;
		}

		protected override double OneNodeGetValue(int cbID, int scenarioID, string fieldTypeName, int timeStep, SWMMResultReader reader)
		{
			// In the one-node layout the catch basin is its own surface node, so both fields hold
			// the same ID.
			_SurfaceNodeID = cbID;
			_CatchBasinID = cbID;

			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			_InletTypeField.ActiveAlternativeID = scenario.AlternativeID(4);
			
			InletTypeEnum inletProfile = (InletTypeEnum)_InletTypeField.GetValue(cbID);
			if (inletProfile == InletTypeEnum.CatchBasinGutter)
			{
				SW2ResultReader sw2reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
				int elementIndex = SWMMResultDataConnection.NodeIndex(cbID, scenarioID);
				// A closed SW2 reader falls through to NaN.
				if(sw2reader.IsOpen())
				{
					double depth;
					switch (fieldTypeName)
					{
						case ResultFieldTypes.CatchBasinGutterResults_Depth:
							depth =  sw2reader.DynamicResults.GetNodeValueAtTime(timeStep, elementIndex, SW2NodeResults.GutterDepth);
							// As in the two-node path, a zero gutter depth skips the depression
							// height.
							if(depth == 0) {return 0;}
							break;
						case ResultFieldTypes.CatchBasinGutterResults_Spread:
							// Spread is returned as read, with no depression adjustment.
							return sw2reader.DynamicResults.GetNodeValueAtTime(timeStep, elementIndex, SW2NodeResults.GutterSpread); 
						default:
							return double.NaN;
					}
					return GetInletLocalDepressionHeight(cbID) + depth;
				}
			}
			return double.NaN;
		}

		protected override double[] TwoNodeGetValuesOverTime(int cbID, int scenarioID, string fieldTypeName,SWMMResultReader reader)
		{
			// Sets the same shared fields as TwoNodeGetValue before dispatching. The over-time
			// helpers depend on them.
			int catchBasinNodeId, surfaceNodeId;
			GetElementIDsFromCatchBasinID(cbID, out catchBasinNodeId, out surfaceNodeId);
			_CatchBasinID = cbID;
			_SurfaceNodeID = surfaceNodeId;

			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			_InletTypeField.ActiveAlternativeID = scenario.AlternativeID(4);
			InletTypeEnum inletProfile = (InletTypeEnum)_InletTypeField.GetValue(cbID);

			if (inletProfile == InletTypeEnum.CatchBasinGutter)
			{
				switch(fieldTypeName)
				{
					case ResultFieldTypes.CatchBasinGutterResults_Depth:
						return GetSurfaceNodeDepthsOverTime(reader, scenarioID);
						
					case ResultFieldTypes.CatchBasinGutterResults_Spread:
						return GetSpreadsOverTime(reader, surfaceNodeId, scenarioID);

					default:
						return NaNDoubleArray(scenarioID);
				}
			}
			return NaNDoubleArray(scenarioID);
		}

		private double[] GetSurfaceNodeDepthsOverTime(SWMMResultReader reader, int scenarioID)
		{
			CivilStormDynamicEngine_SwmmRoutingMethodEnum routingMethod = GetCurrentRoutingMethod(scenarioID);
			switch (routingMethod)
			{
				case CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType:
				case CivilStormDynamicEngine_SwmmRoutingMethodEnum.UniformFlowType:
				{
					var nodeType = GetNodeType(_SurfaceNodeID, scenarioID, reader);
					if (nodeType == NodeType.StorageUnit)
					{
						return GetSurfaceNodeDepthsOverTimeForDynamic(reader, scenarioID);
					}
					else
					{
						return GetSurfaceNodeDepthsOverTimeForNonDynamic(reader, scenarioID);
					}
				}
				case CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType:
				{
					return GetSurfaceNodeDepthsOverTimeForDynamic(reader, scenarioID);
				}
				default:
				{
					return NaNDoubleArray(scenarioID);
				}
			}
		}

		private double[] GetSurfaceNodeDepthsOverTimeForNonDynamic(SWMMResultReader reader, int scenarioID)
		{
			double[] flowsOverTime = GetTotalInflowToSurfaceNodeOverTime(reader, scenarioID);
			// The solver returns one depth per inflow value. The depression height is then added
			// only to the nonzero entries, so dry steps stay 0.
			double[] result = GutterResultSolver.SolveForDepthOverTime(_CatchBasinID, scenarioID, flowsOverTime);
			double depressionHeight = GetInletLocalDepressionHeight(_CatchBasinID);
			for (int i = 0; i < result.Length; i++)
			{
				if(result[i] != 0)
					result[i] = result[i] + depressionHeight;
			}
			return result;
		}

		private double[] GetSurfaceNodeDepthsOverTimeForDynamic(SWMMResultReader reader, int scenarioID)
		{
			int nodeIndex = SWMMResultDataConnection.NodeIndex(_SurfaceNodeID, scenarioID);
			var depthsOverTime = reader.DynamicResults.NodeResult.GetDepthOverTime(nodeIndex);
			var doubleDepths = FloatArrayToDoubleArray(depthsOverTime);

			// The depression is looked up using the absolute value of the surface node ID.
			var depressionHeight = GetInletLocalDepressionHeight(System.Math.Abs(_SurfaceNodeID));

			for (int i = 0; i < doubleDepths.Length; i++)
			{
				// Only wet steps get the depression height, which matches the single-step rule.
				if(doubleDepths[i] != 0)
					doubleDepths[i] += depressionHeight;
			}

			return doubleDepths;
		}

		private double[] GetSpreadsOverTime(SWMMResultReader reader, int elementID, int scenarioID)
		{
			CivilStormDynamicEngine_SwmmRoutingMethodEnum routingMethod = GetCurrentRoutingMethod(scenarioID);
			switch (routingMethod)
			{
				case CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType:
				case CivilStormDynamicEngine_SwmmRoutingMethodEnum.UniformFlowType:
				{
					var nodeType = GetNodeType(_SurfaceNodeID, scenarioID, reader);
					if (nodeType == NodeType.StorageUnit)
					{
						return GetSpreadsOverTimeForDynamic(reader, scenarioID);
					}
					else
					{
						return GetSpreadsOverTimeForNonDynamic(reader, scenarioID);
					}
				}
				case CivilStormDynamicEngine_SwmmRoutingMethodEnum.DynamicWaveType:
				{
					return GetSpreadsOverTimeForDynamic(reader, scenarioID);
				}
				default:
				{
					return NaNDoubleArray(scenarioID);
				}
			}
		}

		private double[] GetSpreadsOverTimeForDynamic(SWMMResultReader reader, int scenarioID)
		{
			double depressionWidth, depressionHeight;
			GetInletLocalDepressionData(_CatchBasinID, out depressionHeight, out depressionWidth);
			// These depths already carry the depression height on nonzero steps.
			var depths = GetSurfaceNodeDepthsOverTimeForDynamic(reader, scenarioID);
			if (depressionHeight != 0)
				depths = depths.Select(depth => (depth == 0) ? 0 : depth - depressionHeight).ToArray();
			return GutterResultSolverFromDepth.SolveForSpreadOverTime(_CatchBasinID, DomainElementType.CatchBasinElementManager,
				scenarioID, depths, depressionHeight, depressionWidth);
		}

		private double[] GetSpreadsOverTimeForNonDynamic(SWMMResultReader reader, int scenarioID)
		{
			double[] flowsOverTime = GetTotalInflowToSurfaceNodeOverTime(reader, scenarioID);
			return GutterResultSolver.SolveForSpreadOverTime(_CatchBasinID, scenarioID, flowsOverTime);
		}

		private double[] GetTotalInflowToSurfaceNodeOverTime(SWMMResultReader reader, int scenarioID)
		{
			// Reads the node's inflow series with GetInflowOverTime and converts it to doubles for
			// the gutter solver.
			int nodeIndex = SWMMResultDataConnection.NodeIndex(_SurfaceNodeID, scenarioID);
			var lateralInflowOverTime = reader.DynamicResults.NodeResult.GetInflowOverTime(nodeIndex);
			return FloatArrayToDoubleArray(lateralInflowOverTime);
		}

		protected override double[] OneNodeGetValuesOverTime(int elementID, int scenarioID, string fieldTypeName,SWMMResultReader reader)
		{
			// Unlike the two-node path, this does not set the shared ID fields; it works only with
			// the elementID argument.
			IScenario scenario = (IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
			_InletTypeField.ActiveAlternativeID = scenario.AlternativeID(4);
			InletTypeEnum inletProfile = (InletTypeEnum)_InletTypeField.GetValue(elementID);

			if (inletProfile == InletTypeEnum.CatchBasinGutter)
			{
				SW2ResultReader sw2reader = SWMMResultDataConnection.SWOutputReader(scenarioID);
				int elementIndex = SWMMResultDataConnection.NodeIndex(elementID, scenarioID);
				if (sw2reader.IsOpen())
				{
					switch (fieldTypeName)
					{
						case ResultFieldTypes.CatchBasinGutterResults_Depth:
							// Gutter depths are read straight from the SW2 results. The depression
							// height is then added to each nonzero step.
							double[] depths = FloatArrayToDoubleArray(sw2reader.DynamicResults.GetNodeValuesOverTime(elementIndex, SW2NodeResults.GutterDepth));
							double depressionHeight = GetInletLocalDepressionHeight(elementID);
							for (int i = 0; i < depths.Length; i++)
							{
								if(depths[i] != 0)
									depths[i] += depressionHeight;
							}
							return depths;
						case ResultFieldTypes.CatchBasinGutterResults_Spread:
							// Spread over time is returned as read, with no depression adjustment.
							return FloatArrayToDoubleArray(sw2reader.DynamicResults.GetNodeValuesOverTime(elementIndex, SW2NodeResults.GutterSpread));
							
						default:
							return NaNDoubleArray(scenarioID);
					}
				}
			}
			return NaNDoubleArray(scenarioID);
		}
	}
}
