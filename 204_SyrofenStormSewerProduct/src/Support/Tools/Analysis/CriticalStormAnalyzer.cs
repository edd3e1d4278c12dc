/*
 * Finds, for each chosen node of a drainage network, the scenario that ranks highest by status
 * band and then by hydraulic grade or overflow volume, and fills one summary row per node. It also
 * builds bar charts of per-scenario peak hydraulic grade, grouped by return period and duration.
 * Analyze calls OpenOutputFiles once to read results and alternative values for all scenarios into
 * a CriticalStormAnalysisResultsCache. For each node it then runs AnalyzeScenarios to rank the
 * scenarios and AssignNodeCriticalScenario to copy the winner's values into the row.
 * AnalyzePeakFlows works on its own, calling AnalyzeDuration per duration and flagging the bar
 * series with the largest peak. GetPipeID and GetSoffit pick a node's governing link and its
 * soffit for several of these steps, and the shared ProgressIndicator is both advanced and polled
 * for abort throughout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.StormSewer.Library.StormEvents;
using Syrofen.StormSewerProduct.EditorModel.Tools.Analysis;
using Syrofen.StormSewerProduct.Support.Tools.Analysis.Wizard;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
	/// <summary>
	/// Keeps no per-run state beyond the constructor's dependencies and the two lazily built status
	/// lookups. Every result read during a run lives in the cache that OpenOutputFiles returns,
	/// which Analyze passes to the per-node methods. Most methods are virtual, so a subclass can
	/// swap the result fields, the scenario ranking or the way rows are filled.
	/// </summary>
	public class CriticalStormAnalyzer : ICriticalStormAnalyzer
	{

		#region Fields (3) 

		/// <summary>
		/// Null until StatusTextMap is first read; from then on it holds localized text for the
		/// five status values that the getter adds.
		/// </summary>
		private IDictionary<CriticalSummaryStatus, string> m_statusTextMap;
		private IDictionary<CriticalSummaryStatus, DrawingColor> m_statusColorMap;
		/// <summary>
		/// Absolute tolerance within which AnalyzeScenarios treats a hydraulic grade as touching
		/// the rim. With a rim of 105.0, a grade of 104.99995 counts as at the rim, while 104.9998
		/// does not.
		/// </summary>
		protected const double ELEVATIONTOLERANCE = 0.0001;

		#endregion Fields 

		#region Constructors (1) 

		/// <summary>
		/// Only stores its arguments and reads nothing from the data set here, so the options and
		/// data set only need to be ready when a public method runs.
		/// </summary>
		public CriticalStormAnalyzer(IDomainDataSet domainDataSet, object ownerWindow, IProgressIndicator progressIndicator, NumericPresentationManager npm, HmiProductBeta product, CriticalStormSummaryOptionsElement options)
		{
			Options = options;
			DomainDataSet = domainDataSet;
			OwnerWindow = ownerWindow;
			ProgressIndicator = progressIndicator;
			NumericPresentationManager = npm;
			Product = product;
		}

		#endregion Constructors 

		#region Properties (8) 

		protected IDomainDataSet DomainDataSet { get; }
		protected IProgressIndicator ProgressIndicator { get; }
		protected CriticalStormSummaryOptionsElement Options { get; }

		/// <summary>
		/// Built once, on first access, from TextManager text. A status missing from these five
		/// entries would make the Dictionary indexer in Analyze or AssignNodeCriticalScenario throw
		/// KeyNotFoundException instead of returning text.
		/// </summary>
		protected IDictionary<CriticalSummaryStatus, string> StatusTextMap
		{
			get
			{
				if (m_statusTextMap == null)
				{
					m_statusTextMap = new Dictionary<CriticalSummaryStatus, string>(5);
					m_statusTextMap.Add(CriticalSummaryStatus.Unknown, TextManager.Current["CriticalSummaryStatus_Unknown"]);
					m_statusTextMap.Add(CriticalSummaryStatus.OK, TextManager.Current["CriticalSummaryStatus_OK"]);
					m_statusTextMap.Add(CriticalSummaryStatus.Surcharged, TextManager.Current["CriticalSummaryStatus_Surcharged"]);
					m_statusTextMap.Add(CriticalSummaryStatus.OverflowRisk, TextManager.Current["CriticalSummaryStatus_OverflowRisk"]);
					m_statusTextMap.Add(CriticalSummaryStatus.Overflow, TextManager.Current["CriticalSummaryStatus_Overflow"]);
				}

				return m_statusTextMap;
			}
		}

		/// <summary>
		/// Uses the same lazy pattern as StatusTextMap; the colors are taken from Options at first
		/// access and then kept for the life of this analyzer.
		/// </summary>
		protected IDictionary<CriticalSummaryStatus, DrawingColor> StatusColorMap
		{
			get
			{
				if (m_statusColorMap == null)
				{
					m_statusColorMap = new Dictionary<CriticalSummaryStatus, DrawingColor>(5);
					m_statusColorMap.Add(CriticalSummaryStatus.Unknown, Options.CriticalStormStatusUnknownColor);
					m_statusColorMap.Add(CriticalSummaryStatus.OK, Options.CriticalStormStatusOKColor);
					m_statusColorMap.Add(CriticalSummaryStatus.Surcharged, Options.CriticalStormStatusSurchargedColor);
					m_statusColorMap.Add(CriticalSummaryStatus.OverflowRisk, Options.CriticalStormStatusOverflowRiskColor);
					m_statusColorMap.Add(CriticalSummaryStatus.Overflow, Options.CriticalStormStatusOverflowColor);
				}

				return m_statusColorMap;
			}
		}

		protected NumericPresentationManager NumericPresentationManager { get; private set; }

		private object OwnerWindow { get; set; }
		private HmiProductBeta Product { get; set; }

		#endregion Properties 

		#region Methods (18) 

		// Public Methods (2) 
		public virtual CriticalSummaryElementManager Analyze(int[] scenarioIDs, int[] conduitIDs, int[] nodeIDs)
		{
			// Copied because scenarioIDs is reassigned per node below; the copy is the full list a
			// node falls back to when the cache holds no chosen scenarios for it. Example: with
			// scenarios {1,2,3}, node A may be narrowed to {2} while node B still gets {1,2,3}.
			int[] allScenarioIDs = (int[])scenarioIDs.Clone();

			// Creating CriticalSummaryManager
			CriticalSummaryElementManager criticalSummaryManager = new CriticalSummaryElementManager(this.Options.RENDATIAAnalysisType, this.Options.FlowAnalysisType);

			// Label field for domain elements, used to read all node labels in one call rather
			// than one call per node.
			IField labelField = this.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0);

			//modeling elements
			IHmIDToObjectDictionary modelingElementLabel = (IHmIDToObjectDictionary)labelField.GetValues(new HmIDCollection(nodeIDs));

			// All result reading happens here, once for every scenario and node, before the
			// per-node loop. The loop and the methods it calls only look values up in this cache.
			CriticalStormAnalysisResultsCache criticalStormAnalysisResultsCache = OpenOutputFiles(scenarioIDs, new HmIDCollection(nodeIDs));

			// Abort is checked at the top of the loop, after scenario ranking and after the row is
			// filled. A cancel therefore stops at the next of these points and returns the rows
			// built so far.
			for (int j = 0; j < nodeIDs.Length; j++)
			{
				if (ProgressIndicator.IsAborted)
				{
					break;
				}

				int nodeID = nodeIDs[j];

				string nodeLabel = (string)modelingElementLabel[nodeID];

				string nodeElementType = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName(DomainDataSet.DomainElementTypeID(nodeID))];

				// The row is created before any scenario is examined, so a node with no winning
				// scenario still ends up with a row carrying its label, type and status.
				var nodeSummary = (CriticalSummaryElement)criticalSummaryManager.Add(nodeID);
				nodeSummary.NodeLabel = nodeLabel;
				nodeSummary.NodeElementTypeLabel = nodeElementType;

				ProgressIndicator.AddTask(TextManager.Current["CriticalStorm_AnalyzingStorm", nodeLabel]);

				ProgressIndicator.IncrementTask();

				// Uses the cache's chosen scenarios for this node when there are any; the mean or
				// median selection in OpenOutputFiles records one per return period and duration
				// group. Otherwise every scenario is examined.
				if ((criticalStormAnalysisResultsCache!= null) && criticalStormAnalysisResultsCache.CriticalScenarioIDs.ContainsKey(nodeID) && (criticalStormAnalysisResultsCache.CriticalScenarioIDs[nodeID].Count> 0))
				{
					scenarioIDs = criticalStormAnalysisResultsCache.CriticalScenarioIDs[nodeID].ToArray();
				}
				else
				{
					scenarioIDs = allScenarioIDs;
				}

				// Performance improvement Use scenarioList while sorting by min \ max RENDATIA instead of all scenarios
				ProgressIndicator.BeginTask(scenarioIDs.Length);

				// Returns the ranked outcome for this node: the winning scenario ID (zero when
				// none won), its status, and the first scenarios that surcharged and overflowed.
				CriticalStormAnalysisNodeResults csaNodeResults = AnalyzeScenarios(nodeID, scenarioIDs, criticalStormAnalysisResultsCache);

				// A zero ID means no scenario was picked, for example when no scenario has results
				// or the node has no active link. In that case only the status text and color are
				// set, from whatever status the results object holds.
				if (csaNodeResults.CriticalScenarioID == 0)
				{
					//nothing looked to be out of whack.
					nodeSummary.Status = StatusTextMap[csaNodeResults.CriticalNodeStatus];
					nodeSummary.StatusColor = StatusColorMap[csaNodeResults.CriticalNodeStatus];
					continue;
				}

				if (ProgressIndicator.IsAborted)
				{
					break;
				}

				//assign critical scenario to output variables
				AssignNodeCriticalScenario(nodeID, criticalStormAnalysisResultsCache, nodeSummary, csaNodeResults);

				ProgressIndicator.EndTask();

				if (ProgressIndicator.IsAborted)
				{
					break;
				}
			}

			// Closes the overall progress display once, whether the loop finished or broke on
			// abort.
			ProgressIndicator.Done();

			return criticalSummaryManager;
		}
		/// <summary>
		/// Takes scenario IDs grouped by return period (outer key, labeled in years) and then by
		/// duration (inner key). Returns one graph model per return period, holding one bar series
		/// per duration; for mean or median analysis it also holds one line series per duration,
		/// appended after all the bars.
		/// </summary>
		public List<ICriticalStormGraphModel> AnalyzePeakFlows(IDictionary<double, IDictionary<double, List<int>>> scenariosByReturnPeriod, int elementID)
		{
			List<ICriticalStormGraphModel> criticalStormGraphModels = new List<ICriticalStormGraphModel>(scenariosByReturnPeriod.Count);

			// Series ID counter shared by every duration of every return period, so no two bar
			// series in the result share an ID. With two return periods of three durations each,
			// the IDs run from 0 to 5.
			int id = 0;

			foreach (KeyValuePair<double, IDictionary<double, List<int>>> returnPeriodEntry in scenariosByReturnPeriod)
			{
				var returnPeriod = returnPeriodEntry.Value;

				string description = TextManager.Current["CriticalStormGraphModelLabel", String.Format("{0} {1}", returnPeriodEntry.Key, Unit.Years.Label)];
				ICriticalStormGraphModel graphModel = new CriticalStormSummaryGraphModel(NumericPresentationManager, description);
				GraphSeriesModelCollection medianGraphSeriesModels = new GraphSeriesModelCollection();
				
				foreach (var duration in returnPeriod)
				{
					GraphSeriesModelCollection graphSeriesModels = AnalyzeDuration(graphModel, id++, elementID, duration.Key, duration.Value);

					// Index 0 is always the bar series. AnalyzeDuration adds a second series only
					// for mean or median analysis, and these branches read index 1 under exactly
					// those conditions, so the two must change together.
					graphModel.GraphSeriesModels.Add(graphSeriesModels[0]);
					if (IsMeanAnalysis())
					{
						medianGraphSeriesModels.Add(graphSeriesModels[1]);
					}
					else if(IsMedianAnalysis())
					{
						medianGraphSeriesModels.Add(graphSeriesModels[1]);
					}
				}
				//ok. now we need to find the one with the most flow.  set IsScenarioMaximumPeakFlow to true
				int indexOfLargestFlow = -1;
				// Double.MinValue is the most negative double, so any real peak, even a negative
				// one, beats it. A NaN peak never compares greater and is never flagged.
				double largestFlow = Double.MinValue;
				int seriesIndex = 0;
				// Runs before the line series are appended, so seriesIndex counts bar series only.
				// Appending the lines at the end afterwards leaves those indexes pointing at the
				// same bars.
				foreach (IGraphSeriesModel graphSeriesModel in graphModel.GraphSeriesModels)
				{
					ICriticalStormGraphSeriesModel scsGraphMoldel = (ICriticalStormGraphSeriesModel)graphSeriesModel;
					IGraphFieldDefinition field = graphSeriesModel.FieldDefinitions[0];
					if (scsGraphMoldel.PeakFlow > largestFlow)
					{
						largestFlow = scsGraphMoldel.PeakFlow;
						indexOfLargestFlow = seriesIndex;
					}

					seriesIndex++;
				}
				graphModel.GraphSeriesModels.AddRange(medianGraphSeriesModels);
				// Stays at -1 when there were no durations or every bar's peak was NaN, and then
				// no series is flagged.
				if (indexOfLargestFlow >= 0)
				{
					((CriticalStormGraphSeriesModel)graphModel.GraphSeriesModels[indexOfLargestFlow]).IsScenarioMaximumPeakFlow = true;
				}
				criticalStormGraphModels.Add(graphModel);
			}

			// Ends the progress run after all return periods; AnalyzeDuration opens and closes its
			// own task for each duration.
			ProgressIndicator.Done();
			return criticalStormGraphModels;
		}

		// Protected Methods (16) 

		protected virtual CriticalStormAnalysisResultsCache OpenOutputFiles(int[] scenarioIDs, HmIDCollection nodeIDs)
		{
			// For every scenario with results, reads all the node, outfall and link values the
			// later steps need into dictionaries, then bundles them into one cache. Values that
			// depend only on an alternative (rim, freeboard, ground, topology, inverts, conduit
			// type) are keyed by alternative ID and read once per alternative, so scenarios
			// sharing an alternative share one set. Result values are keyed by scenario ID.
			// Scenarios without results add no entries anywhere.
			IDictionary<int, double[]> timeStepsInSeconds = DictionaryLibrary.NewDictionary<int, double[]>(scenarioIDs.Length);

			IDictionary<int, IHmIDToDoubleDictionary> maxRENDATIAInMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> rendatiaInMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> meanOrMedianRENDATIAMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> meanRENDATIAMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> medianRENDATIAMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> rimElevationMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> requiredFreeboardMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToObjectDictionary> activeTopologyMap = DictionaryLibrary.NewDictionary<int, IHmIDToObjectDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> overflowVolumeMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> maxOverflowMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> calculatedInflowMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IDictionary<int, double[]>> pipeResultFlowMap = DictionaryLibrary.NewDictionary<int, IDictionary<int, double[]>>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> pipeResultVelocityMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> pipeResultCapacityMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> q100Map = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> pipeSoffitMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> totalFlowOutMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, string> returnPeriodDurationProfiles = DictionaryLibrary.NewDictionary<int, string>(scenarioIDs.Length); 
			IDictionary<int, IHmIDToDoubleDictionary> physicalUpstreamInvertMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> physicalDownstreamInvertMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToDoubleDictionary> physicalGroundElevationMap = DictionaryLibrary.NewDictionary<int, IHmIDToDoubleDictionary>(scenarioIDs.Length);
			IDictionary<int, IHmIDToObjectDictionary> domainElementTypeMap = DictionaryLibrary.NewDictionary<int, IHmIDToObjectDictionary>(scenarioIDs.Length);

			IField scenarioLabelField = this.DomainDataSet.ScenarioManager.ModelingElementField("Label");

			// Time series of hydraulic grade for ordinary nodes; outfalls use the field on the
			// next statement instead. Most fields here get a working unit before reading, so
			// elevations come back in feet and flows in cubic feet per second and can be compared
			// directly.
			IResultTimeVariantField boundedHydraulicGradeField = (IResultTimeVariantField)this.DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "IxsalioProductEngine", "BoundingHydraulicGradeResults");
			((IUnitizedField)boundedHydraulicGradeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			IResultTimeVariantField maximumBoundedHydraulicGradeField = (IResultTimeVariantField)this.DomainDataSet.FieldManager.ResultField("BasicHydraulicGradeResults_HydraulicGrade", "IxsalioProductEngine", "BasicHydraulicGradeResults");
			((IUnitizedField)maximumBoundedHydraulicGradeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			IAlternativeField maximumRimElevationField = (IAlternativeField)this.DomainDataSet.FieldManager.AlternativeField("Physical_RimElevation", 4, (int)DomainElementType.GravityStructureElementManager, 0);
			((IUnitizedField)maximumRimElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			IAlternativeField outfallRimElevationField = (IAlternativeField)this.DomainDataSet.FieldManager.AlternativeField("Physical_RimElevation", 4, (int)DomainElementType.OutfallElementManager, 0);

			IAlternativeField requiredFreeboardField = (IAlternativeField)this.DomainDataSet.FieldManager.AlternativeField("Design_RequiredFreeboard", 41, (int)DomainElementType.GravityStructureElementManager, 0);
			((IUnitizedField)requiredFreeboardField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			// The same active-topology flag is read once for nodes and once for links. Both end up
			// in one dictionary per alternative, which AnalyzeScenarios and GetPipeID look up by
			// element ID.
			IAlternativeField maximumRENDATIAActiveTopologyField = (IAlternativeField)this.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", 3, (int)DomainElementType.BaseNodeElementManager, 0);
			IAlternativeField minimumRENDATIAActiveTopologyField = (IAlternativeField)this.DomainDataSet.FieldManager.AlternativeField("HMIActiveTopologyIsActive", 3, (int)DomainElementType.BaseLinkElementManager, 0);

			IResultNonTimeVariantField maxOverflowField = (IResultNonTimeVariantField)this.DomainDataSet.FieldManager.ResultField("OverflowStatistics_MaximumOverflow", "IxsalioProductEngine", "OverflowStatistics");
			((IUnitizedField)maxOverflowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			// Time series of lost flow, integrated below into an overflow volume and scanned for
			// its peak. The maximum-overflow statistic on the next statement only decides whether
			// a node overflowed at all.
			IResultTimeVariantField flowOutVolumeResult = (IResultTimeVariantField)this.DomainDataSet.FieldManager.ResultField("LostFlowResults_ResultLostFlow", "IxsalioProductEngine", "LostFlowResults");

			IResultNonTimeVariantField overflowVolumeResult = (IResultNonTimeVariantField)this.DomainDataSet.FieldManager.ResultField("OverflowStatistics_MaximumOverflow", "IxsalioProductEngine", "OverflowStatistics");

			IResultTimeVariantField totalFlowOutResult = (IResultTimeVariantField)this.DomainDataSet.FieldManager.ResultField("FlowOutResults_TotalFlowOut", "IxsalioProductEngine", "FlowOutResults");
			((IUnitizedField)totalFlowOutResult).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			IResultTimeVariantField pipeResultFlowField = (IResultTimeVariantField)this.DomainDataSet.FieldManager.ResultField("BasicFlowResults_Flow", "IxsalioProductEngine", "BasicFlowResults");
			((IUnitizedField)pipeResultFlowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			IResultNonTimeVariantField pipeResultVelocityField = (IResultNonTimeVariantField)this.DomainDataSet.FieldManager.ResultField("VelocityStatistics_MaxVelocity", "IxsalioProductEngine", "VelocityStatistics");
			((IUnitizedField)pipeResultVelocityField).WorkingUnitIndex = UnitConversionManager.UnitIndex.VelocityFeetPerSecond;

			IResultNonTimeVariantField pipeResultCapacityField = (IResultNonTimeVariantField)this.DomainDataSet.FieldManager.ResultField("FlowStatisticsResults_MaxFlow", "IxsalioProductEngine", "FlowStatisticsResults");
			((IUnitizedField)pipeResultCapacityField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			IResultNonTimeVariantField q100Field = (IResultNonTimeVariantField)this.DomainDataSet.FieldManager.ResultField("GravityDerivedCapacityResults_FullFlowCapacity", "GravityDerivedEngine", "GravityDerivedCapacityResults");
			((IUnitizedField)q100Field).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			IResultNonTimeVariantField calculatedInflowField = (IResultNonTimeVariantField)this.DomainDataSet.FieldManager.ResultField("StandardNodeStatistics_MaxCalcedInflow", "IxsalioProductEngine", "StandardNodeStatistics");
			((IUnitizedField)calculatedInflowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			IResultTimeVariantField totalFlowInResult = (IResultTimeVariantField)this.DomainDataSet.FieldManager.ResultField("FlowInResults_TotalFlowIn", "IxsalioProductEngine", "FlowInResults");
			((IUnitizedField)totalFlowInResult).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			// Conduit inverts, shape and culvert flag are read further down, only for the one link
			// per node that GetPipeID picks.
			IAlternativeField upstreamInvertField =(IAlternativeField)this.DomainDataSet.FieldManager.AlternativeField("Physical_UpstreamInvert", "Physical", "Conduit", 0);
			((IUnitizedField)upstreamInvertField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			IAlternativeField downstreamInvertField = (IAlternativeField)this.DomainDataSet.FieldManager.AlternativeField("Physical_DownstreamInvert", "Physical", "Conduit", 0);
			((IUnitizedField)downstreamInvertField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			IAlternativeField groundElevationField = (IAlternativeField)this.DomainDataSet.FieldManager.AlternativeField("Physical_GroundElevation", 4, (int)DomainElementType.BaseNodeElementManager, 0);
			((IUnitizedField)groundElevationField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

			IAlternativeField conduitShape = (IAlternativeField)this.DomainDataSet.FieldManager.AlternativeField("ConduitShape", "Physical", "Conduit", 0);

			IAlternativeField conduitIsCulvert = (IAlternativeField)this.DomainDataSet.FieldManager.AlternativeField("isCulvert", "Physical", "Conduit", 0);

			// Composite engine from which each scenario's active engine, and with it the result
			// connection, is taken.
			ICompositeNumericalEngine compositeNumericalEngine = (ICompositeNumericalEngine)DomainDataSet.NumericalEngine("IxsalioProductEngine");

			// Splits the requested nodes into outfalls and all other nodes, because outfalls take
			// rim, hydraulic grade, freeboard and inflow from different sources. The two
			// collections never overlap, so merging outfall values into the node dictionaries
			// below adds no duplicate keys.
			HmIDCollection nodeIds = new HmIDCollection(nodeIDs.Count);
			HmIDCollection outfallIds = new HmIDCollection(nodeIDs.Count);
			for (int index = 0; index < nodeIDs.Count; index++)
			{
				int nodeId = nodeIDs[index];
				if (DomainDataSet.DomainElementTypeID(nodeId) == (int)DomainElementType.OutfallElementManager)
				{
					outfallIds.Add(nodeId);
				}
				else
				{
					nodeIds.Add(nodeId);
				}
			}

			ProgressIndicator.AddTask(TextManager.Current["CriticalStorm_OpeningOutput"]);
			ProgressIndicator.IncrementTask();
			// One progress step per scenario, including scenarios without results, so the bar
			// reaches its end either way.
			ProgressIndicator.BeginTask(scenarioIDs.Length);

			for (int i = 0; i < scenarioIDs.Length; i++)
			{
				int scenarioID = scenarioIDs[i];

				IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);

				INumericalEngine numericalEngine = compositeNumericalEngine.GetActiveNumericalEngine(scenarioID);

				if (numericalEngine.ResultDataConnection.HasResults(scenarioID))
				{
					// Opens the result connection only when it is not already open. Nothing here
					// closes it, so it stays open for the later reads of flows and velocities.
					if (!numericalEngine.ResultDataConnection.IsActive(scenarioID))
					{
						numericalEngine.ResultDataConnection.Open(scenarioID);
					}

					// Time steps are kept per scenario. Overflow and discharge volumes are
					// computed only when a series has exactly this many values.
					timeStepsInSeconds.Add(scenarioID, numericalEngine.ResultDataConnection.TimeStepsInSeconds(scenarioID));

					int activeTopologyAltID = scenario.AlternativeID("HMIActiveTopology");
					int physicalAltID = scenario.AlternativeID("Physical");
					int designAltID = scenario.AlternativeID("Design");

					// The alternative fields are pointed at this scenario's alternatives before
					// any GetValues call. Without this, they would read values from whatever
					// alternative the previous scenario set.
					maximumRENDATIAActiveTopologyField.ActiveAlternativeID = activeTopologyAltID;
					minimumRENDATIAActiveTopologyField.ActiveAlternativeID = activeTopologyAltID;
					maximumRimElevationField.ActiveAlternativeID = physicalAltID;
					outfallRimElevationField.ActiveAlternativeID = physicalAltID;
					groundElevationField.ActiveAlternativeID = physicalAltID;
					requiredFreeboardField.ActiveAlternativeID = designAltID;

					// Read once per active-topology alternative: node flags for the requested
					// nodes, then link flags for every link, since GetPipeID may ask about any
					// link attached to these nodes.
					if (!activeTopologyMap.ContainsKey(activeTopologyAltID))
					{
						activeTopologyMap.Add(activeTopologyAltID, (IHmIDToObjectDictionary)maximumRENDATIAActiveTopologyField.GetValues(nodeIDs));
						IHmIDToObjectDictionary linkIsActive = (IHmIDToObjectDictionary)minimumRENDATIAActiveTopologyField.GetValues();
						AddLinkIsActive(activeTopologyMap, activeTopologyAltID, linkIsActive);
					}

					// Rims of non-outfall nodes are read first, and outfall rims are added into
					// the same dictionary, so later code looks up any node's rim the same way.
					if (!rimElevationMap.ContainsKey(physicalAltID))
					{
						rimElevationMap.Add(physicalAltID, (IHmIDToDoubleDictionary)maximumRimElevationField.GetValues(nodeIds));
						IHmIDToDoubleDictionary outfallRimElevations = (IHmIDToDoubleDictionary)outfallRimElevationField.GetValues(outfallIds);
						foreach (DictionaryEntry outfallRimElevation in outfallRimElevations)
						{
							rimElevationMap[physicalAltID].Add((int)outfallRimElevation.Key, (double)outfallRimElevation.Value);
						}
					}

					if (!physicalGroundElevationMap.ContainsKey(physicalAltID))
					{
						IHmIDToDoubleDictionary groundElevationValues = (IHmIDToDoubleDictionary)groundElevationField.GetValues(nodeIDs);
						physicalGroundElevationMap.Add(physicalAltID, groundElevationValues);
					}

					// Outfalls get a fixed required freeboard of 1.00. The values are stored under
					// the physical alternative ID, which is the key used to read them back later.
					if (!requiredFreeboardMap.ContainsKey(physicalAltID))
					{
						requiredFreeboardMap.Add(physicalAltID, (IHmIDToDoubleDictionary)requiredFreeboardField.GetValues(nodeIds));
						foreach (int outfallId in outfallIds)
						{
							requiredFreeboardMap[physicalAltID].Add(outfallId, 1.00);
						}
					}

					//Gets the calculated inflow for each node for this scenario
					if (!calculatedInflowMap.ContainsKey(scenarioID))
					{
						// Peak inflow per node for this scenario. For ordinary nodes it is the
						// maximum of the total-inflow time series, skipped when the series is
						// empty; for outfalls it is the calculated-inflow statistic.
						IHmIDToDoubleDictionary calculatedInflowValues = DictionaryLibrary.NewHmIDToDoubleDictionary(nodeIDs.Count);
						foreach (int nodeId in nodeIds)
						{
							double[] values = (double[])totalFlowInResult.GetValuesOverTime(nodeId, scenarioID);
							if (values.Length != 0)
							{
								double maxValue = MathLibrary.Max(values);
								calculatedInflowValues[nodeId] = maxValue;
							}
						}
						foreach (int outfallId in outfallIds)
						{
							double calculatedInflow = double.NaN;
							// Outfalls under the GVFPressureEngine get NaN instead of a statistic.
							if (numericalEngine.NumericalEngineTypeName != "GVFPressureEngine")
							{
								calculatedInflow = (double)calculatedInflowField.GetValue(outfallId, scenarioID);
							}
							calculatedInflowValues[outfallId] = calculatedInflow;
						}
						calculatedInflowMap[scenarioID] = calculatedInflowValues;
					}

					if (!totalFlowOutMap.ContainsKey(scenarioID))
					{
						// Peak total outflow is taken for every requested node, outfalls included;
						// a node with an empty series gets no entry.
						IHmIDToDoubleDictionary totalFlowOutValues = DictionaryLibrary.NewHmIDToDoubleDictionary(nodeIDs.Count);
						foreach (int nodeId in nodeIDs)
						{
							//Get totalflow total for this node for this scenario
							double[] values = (double[])totalFlowOutResult.GetValuesOverTime(nodeId, scenarioID);
							if (values.Length != 0)
							{
								totalFlowOutValues[nodeId] = MathLibrary.Max(values);
							}
						}
						totalFlowOutMap[scenarioID] = totalFlowOutValues;
					}

					//Gets Flow,Velocity, Capacity, Soffit values
					if (!pipeResultFlowMap.ContainsKey(scenarioID))
					{
						// The five per-scenario link dictionaries are created together, so one
						// ContainsKey check on the flow map guards all of them.
						pipeResultFlowMap.Add(scenarioID, DictionaryLibrary.NewDictionary<int, double[]>(nodeIDs.Count));
						pipeResultVelocityMap.Add(scenarioID, DictionaryLibrary.NewHmIDToDoubleDictionary(nodeIDs.Count));
						pipeResultCapacityMap.Add(scenarioID, DictionaryLibrary.NewHmIDToDoubleDictionary(nodeIDs.Count));
						q100Map.Add(scenarioID, DictionaryLibrary.NewHmIDToDoubleDictionary(nodeIDs.Count));
						pipeSoffitMap.Add(scenarioID, DictionaryLibrary.NewHmIDToDoubleDictionary(nodeIDs.Count));
						if (!physicalUpstreamInvertMap.ContainsKey(physicalAltID))
						{
							physicalUpstreamInvertMap.Add(physicalAltID, DictionaryLibrary.NewHmIDToDoubleDictionary(nodeIDs.Count));
						}
						if (!physicalDownstreamInvertMap.ContainsKey(physicalAltID))
						{
							physicalDownstreamInvertMap.Add(physicalAltID, DictionaryLibrary.NewHmIDToDoubleDictionary(nodeIDs.Count));
						}

						if (!domainElementTypeMap.ContainsKey(physicalAltID))
						{
							domainElementTypeMap.Add(physicalAltID, DictionaryLibrary.NewHmIDToObjectDictionary(nodeIDs.Count));
						}
						double[] timeSteps = timeStepsInSeconds[scenarioID];
						foreach (int nodeID in nodeIDs)
						{
							// A node's governing link is normally one that leaves it; an outfall
							// with no outgoing link falls back to its incoming links. The same
							// rule is repeated in AnalyzeScenarios and AssignNodeCriticalScenario,
							// so all three pick the same link.
							HmIDCollection links = ((IDomainDataSetSearch)DomainDataSet).GetOutcomingLinkIDsFromNode(nodeID);
							if (links.Count == 0 && DomainDataSet.DomainElementTypeID(nodeID)==(int)DomainElementType.OutfallElementManager)
							{
								links = ((IDomainDataSetSearch)DomainDataSet).GetIncomingLinkIDsToNode(nodeID);
							}
							int conduitID;
							DomainElementType domainElementType;

							conduitID = GetPipeID(activeTopologyAltID, activeTopologyMap, links, out domainElementType);
							// Only conduits are stored, and only once per conduit and scenario.
							// The ContainsKey check prevents a second Add when two nodes resolve
							// to the same conduit, for example an outfall's incoming link that
							// also leaves an upstream node.
							if(conduitID > 0 && domainElementType == DomainElementType.ConduitElementManager && !pipeResultFlowMap[scenarioID].ContainsKey(conduitID))
							{
								double[] pipeResultFlow = (double[])pipeResultFlowField.GetValuesOverTime(conduitID, scenarioID);
								pipeResultFlowMap[scenarioID].Add(conduitID, pipeResultFlow);
								double pipeResultVelocity = (double)pipeResultVelocityField.GetValue(conduitID, scenarioID);
								pipeResultVelocityMap[scenarioID].Add(conduitID, pipeResultVelocity);
								double pipeResultCapacity = (double)pipeResultCapacityField.GetValue(conduitID, scenarioID);
								pipeResultCapacityMap[scenarioID].Add(conduitID, pipeResultCapacity);
								double q100 = (double)q100Field.GetValue(conduitID, scenarioID);
								q100Map[scenarioID].Add(conduitID, q100);
								// Passing a null cache makes GetSoffit compute the soffit from
								// model data instead of looking it up.
								double soffit = GetSoffit(null, DomainDataSet, scenarioID, physicalAltID, conduitID, (int)domainElementType, nodeID);
								pipeSoffitMap[scenarioID].Add(conduitID, soffit);

								// Points the conduit fields at this scenario's Physical
								// alternative before reading, for the same reason as the node
								// fields above.
								upstreamInvertField.ActiveAlternativeID = physicalAltID;
								downstreamInvertField.ActiveAlternativeID = physicalAltID;
								conduitShape.ActiveAlternativeID = physicalAltID;
								conduitIsCulvert.ActiveAlternativeID = physicalAltID;
								physicalUpstreamInvertMap[physicalAltID][conduitID] = (double)upstreamInvertField.GetValue(conduitID);
								physicalDownstreamInvertMap[physicalAltID][conduitID] = (double)downstreamInvertField.GetValue(conduitID);

								ConduitShapeEnum currentConduitShapeEnum = (ConduitShapeEnum)conduitShape.GetValue(conduitID);
								bool currentConduitIsCulvert = (bool)conduitIsCulvert.GetValue(conduitID);
								// Turns conduit shape into a display label. Arch shapes become
								// Culvert or Closed Section depending on the culvert flag,
								// rectangular becomes Open Channel and trapezoidal becomes
								// Channel. Any other shape is Closed Section unless its numeric
								// value lies from 16 to 21, in which case it is labeled Channel.
								switch(currentConduitShapeEnum)
								{
									case ConduitShapeEnum.PipeArchConduitType:
									case ConduitShapeEnum.Arch:
										domainElementTypeMap[physicalAltID][conduitID] = currentConduitIsCulvert
											? TextManager.Current["CondutElementType_Culvert"]
											: TextManager.Current["ConduitElementType_ClosedSection"];
										break;
									case ConduitShapeEnum.RectangularChannelType:
										domainElementTypeMap[physicalAltID][conduitID] = TextManager.Current["ConduitElementType_OpenChannel"];
										break;
									case ConduitShapeEnum.TrapezoidalConduitType:
										domainElementTypeMap[physicalAltID][conduitID] = TextManager.Current["ConduitElementType_Channel"];
										break;
									default:
										if ((int)currentConduitShapeEnum >= 16 && (int)currentConduitShapeEnum <= 21)
										{
											domainElementTypeMap[physicalAltID][conduitID] = TextManager.Current["ConduitElementType_Channel"];
										}
										else
										{
											domainElementTypeMap[physicalAltID][conduitID] = TextManager.Current["ConduitElementType_ClosedSection"];
										}
										break;
								}
							}
						}
					}

					//Gets the peak hydraulic grade for each node for this scenario
					if (!maxRENDATIAInMap.ContainsKey(scenarioID))
					{
						// Peak hydraulic grade per node for this scenario, stored in two
						// dictionaries. The first may later lose entries in the mean or median
						// selection below. A node with an empty series adds no entry.
						IHmIDToDoubleDictionary maxRENDATIAInValues = DictionaryLibrary.NewHmIDToDoubleDictionary(nodeIds.Count);
						rendatiaInMap.Add(scenarioID, DictionaryLibrary.NewHmIDToDoubleDictionary(nodeIDs.Count));

						foreach (int nodeId in nodeIds)
						{
							double[] allValues = (double[])boundedHydraulicGradeField.GetValuesOverTime(nodeId, scenarioID);
							if (allValues.Length != 0)
							{
								maxRENDATIAInValues[nodeId] = MathLibrary.Max(allValues);
								rendatiaInMap[scenarioID].Add(nodeId, MathLibrary.Max(allValues));
							}
						}

						foreach (int outfallId in outfallIds)
						{
							double[] allValues = (double[])maximumBoundedHydraulicGradeField.GetValuesOverTime(outfallId, scenarioID);
							if (allValues.Length != 0)
							{
								maxRENDATIAInValues[outfallId] = MathLibrary.Max(allValues);
								rendatiaInMap[scenarioID].Add(outfallId, MathLibrary.Max(allValues));
							}
						}
						maxRENDATIAInMap.Add(scenarioID, maxRENDATIAInValues);
					}

					if (!overflowVolumeMap.ContainsKey(scenarioID))
					{
						// Overflow is computed only for ordinary nodes; outfalls are left out. A
						// node whose maximum-overflow statistic is zero or less gets NaN for both
						// volume and peak. A positive statistic on a manhole, catch basin,
						// junction or inlet gives the area under its lost-flow curve and that
						// curve's peak. Other node types get a NaN volume and no peak entry.
						IHmIDToDoubleDictionary overflowVolumes = DictionaryLibrary.NewHmIDToDoubleDictionary(nodeIds.Count);
						IHmIDToDoubleDictionary maximumOverflows = DictionaryLibrary.NewHmIDToDoubleDictionary(nodeIds.Count);
						foreach (int nodeId in nodeIds)
						{
							double maximumOverflowForScenarioNodePair = (double)overflowVolumeResult.GetValue(nodeId, scenarioID);

							if (maximumOverflowForScenarioNodePair > 0)
							{
								DomainElementType nodeType = (DomainElementType)DomainDataSet.DomainElementTypeID(nodeId);
								switch (nodeType)
								{
									case DomainElementType.ManholeElementManager:
									case DomainElementType.CatchBasinElementManager:
									case DomainElementType.Junction:
									case DomainElementType.Inlet:
										double[] timeSteps = timeStepsInSeconds[scenarioID];
										double[] valuesForFlowOut = (double[])flowOutVolumeResult.GetValuesOverTime(nodeId, scenarioID);
										overflowVolumes[nodeId] = double.NaN;
										// The area under the curve needs one value per time step.
										// A series of any other length leaves both values NaN
										// rather than pairing values with the wrong times.
										if (timeSteps.Length == valuesForFlowOut.Length)
										{
											overflowVolumes[nodeId] = MathLibrary.ComputeAreaUnderCurve(timeSteps, valuesForFlowOut);
											maximumOverflows[nodeId] = MathLibrary.Max(valuesForFlowOut);
										}
										else
										{
											overflowVolumes[nodeId] = double.NaN;
											maximumOverflows[nodeId] = double.NaN;
										}
										break;
									default:
										overflowVolumes[nodeId] = double.NaN;
										break;
								}
							}
							else
							{
								overflowVolumes[nodeId] = double.NaN;
								maximumOverflows[nodeId] = double.NaN;
							}
						}
						overflowVolumeMap.Add(scenarioID, overflowVolumes);
						maxOverflowMap.Add(scenarioID, maximumOverflows);
					}

					if (!returnPeriodDurationProfiles.ContainsKey(scenarioID))
					{
						// Scenario label cached per scenario ID. GenerateRPDurationProfileMap
						// separately builds the event-based labels used for the first surcharged
						// and flooded events.
						string scenarioLabel = (string)scenarioLabelField.GetValue(scenarioID);
						returnPeriodDurationProfiles.Add(scenarioID, scenarioLabel);
					}
				}

				ProgressIndicator.IncrementStep();
				// Lets the Windows Forms message loop process pending events on scenarios 0, 10,
				// 20 and so on, keeping the progress display responsive during a long read.
				if (i % 10 == 0)
				{
					System.Windows.Forms.Application.DoEvents();
				}
			}

			ProgressIndicator.EndTask();

			// Filled only by the mean or median selection below. For maximum analysis it stays
			// empty, and Analyze then examines every scenario for each node.
			IDictionary<int, HmIDCollection> criticalScenarioIDs = DictionaryLibrary.NewDictionary<int, HmIDCollection>(nodeIDs.Count);
			if (Options.CSAAnalysisType == CSAAnalysisType.RENDATIA && Options.RENDATIAAnalysisType != RENDATIAAnalysisType.MaxRENDATIA)
			{
				// Walks the return period groups in the options, not the scenarioIDs argument.
				// Every scenario listed there must therefore have been read above with results,
				// because its peak dictionary is looked up by key.
				foreach (var outerReturnPeriodEntry in Options.ScenariosByReturnPeriod)
				{
					foreach (var innerReturnPeriodEntry in outerReturnPeriodEntry.Value)
					{
						List<int> scenarios = innerReturnPeriodEntry.Value;
						foreach (int nodeID in nodeIDs)
						{
							List<double> listOfRENDATIAValues = new List<double>(scenarios.Count);
							foreach (int scenarioID in scenarios)
							{
								listOfRENDATIAValues.Add(maxRENDATIAInMap[scenarioID][nodeID]);
							}

							// Chooses the target value: the mean for MeanRENDATIA, the median for
							// any other non-maximum type.
							double selectedRENDATIAValue = double.NaN;
							if (Options.RENDATIAAnalysisType == RENDATIAAnalysisType.MeanRENDATIA)
							{
								selectedRENDATIAValue = MathLibrary.Mean(listOfRENDATIAValues.ToArray());
							}
							else
							{
								selectedRENDATIAValue = MathLibrary.Median(listOfRENDATIAValues.ToArray());
							}

							//Pick the meanRENDATIAValues or medianRENDATIAValues from the original dataset. Use selectedRENDATIAValue to find it.

							double mean = MathLibrary.Mean(listOfRENDATIAValues.ToArray());
							// Both the mean and the median are kept, so the cache can offer
							// either, whichever type was selected.
							double median = MathLibrary.Median(listOfRENDATIAValues.ToArray());

							int newCriticalScenarioID = 0;
							double selectedRENDATIADifference = Double.MaxValue;
							double resultRENDATIA = Double.MaxValue;
							// Picks the scenario whose peak lies closest to the target, keeping
							// the first one on a tie. Example: peaks 101.0, 103.0 and 104.0 for
							// scenarios 5, 6 and 7 give a mean of about 102.67. The distances
							// 1.67, 0.33 and 1.33 pick scenario 6, and 103.0 becomes
							// resultRENDATIA.
							for (int index = 0; index < listOfRENDATIAValues.Count; index++)
							{
								double newRENDATIADifference = Math.Abs(listOfRENDATIAValues[index] - selectedRENDATIAValue);

								if (newRENDATIADifference < selectedRENDATIADifference)
								{
									newCriticalScenarioID = scenarios[index];
									selectedRENDATIADifference = newRENDATIADifference;
									resultRENDATIA = listOfRENDATIAValues[index];
								}
							}

							// Drops this node from the peak dictionary of every other scenario in
							// the group, so only the chosen scenario keeps a peak for it. The
							// chosen scenario is recorded for the node together with its closest
							// peak, the mean and the median.
							foreach (int csID in scenarios)
							{
								if (csID != newCriticalScenarioID)
								{
									maxRENDATIAInMap[csID].Remove(nodeID);
								}
								else if (csID == newCriticalScenarioID)
								{
									if (!criticalScenarioIDs.ContainsKey(nodeID))
									{
										criticalScenarioIDs.Add(nodeID, new HmIDCollection());
									}
									criticalScenarioIDs[nodeID].Add(csID);
									if (!meanOrMedianRENDATIAMap.ContainsKey(csID))
									{
										meanOrMedianRENDATIAMap.Add(csID, new HmIDToDoubleHashtable(nodeIDs.Count));
									}
									meanOrMedianRENDATIAMap[csID][nodeID] = resultRENDATIA;
									if (!meanRENDATIAMap.ContainsKey(csID))
									{
										meanRENDATIAMap.Add(csID, new HmIDToDoubleHashtable(nodeIDs.Count));
									}
									meanRENDATIAMap[csID][nodeID] = mean;
									if (!medianRENDATIAMap.ContainsKey(csID))
									{
										medianRENDATIAMap.Add(csID, new HmIDToDoubleHashtable(nodeIDs.Count));
									}
									medianRENDATIAMap[csID][nodeID] = median;
								}
							}
						}
					}
				}
			}

			// Bundles the maps into the cache. The event and duration-profile labels are built
			// here from scenarioIDs, and the collections created inline start empty.
			return new CriticalStormAnalysisResultsCache(
				timeStepsInSeconds,
				maxRENDATIAInMap,
				rimElevationMap,
				requiredFreeboardMap,
				activeTopologyMap,
				overflowVolumeMap,
				maxOverflowMap,
				GenerateEventLabelMap(scenarioIDs),
				GenerateRPDurationProfileMap(scenarioIDs),
				meanOrMedianRENDATIAMap,
				meanRENDATIAMap,
				medianRENDATIAMap,
				totalFlowOutMap,
				new Dictionary<int, GenericPair<ScenarioCreatorElement, IEngineeringReference>>(),
				pipeResultFlowMap,
				pipeResultVelocityMap,
				pipeResultCapacityMap,
				q100Map,
				returnPeriodDurationProfiles,
				pipeSoffitMap,
				calculatedInflowMap,
				physicalUpstreamInvertMap,
				physicalDownstreamInvertMap,
				physicalGroundElevationMap,
				domainElementTypeMap,
				new Dictionary<int, IHmIDToDoubleDictionary>(),
				new Dictionary<int, IHmIDToDoubleDictionary>(),
				new Dictionary<int, IHmIDToDoubleDictionary>(),
				new Dictionary<int, IDictionary<int, double[]>>(),
				new Dictionary<int, IDictionary<int, double[]>>(),
				new HmIDToObjectHashtable(),
				new HmIDToObjectHashtable(),
				new Dictionary<int, IHmIDToDoubleDictionary>(),
				new Dictionary<int, IHmIDToDoubleDictionary>(),
				criticalScenarioIDs);
		}

		/// <summary>
		/// Walks the given scenarios in order and keeps the one that ranks highest for this node. A
		/// scenario whose status ranks equal to or above the current pick replaces it only if its
		/// hydraulic grade, or failing that its overflow volume, exceeds the largest seen in any
		/// earlier scenario; a lower status never replaces it. Statuses are compared by enum value,
		/// so the member order of CriticalSummaryStatus sets the ranking. Along the way it records
		/// the first scenarios that surcharged and overflowed.
		/// </summary>
		protected virtual CriticalStormAnalysisNodeResults AnalyzeScenarios(int nodeID, int[] scenarioIDs, CriticalStormAnalysisResultsCache resultsCache)
		{
			CriticalStormAnalysisNodeResults nodeResults = new CriticalStormAnalysisNodeResults();

			int physicalAltID = 0;

			INumericalEngine numericalEngine = null;
			ICompositeNumericalEngine compositeNumericalEngine = (ICompositeNumericalEngine)DomainDataSet.NumericalEngine("IxsalioProductEngine");

			IScenario scenario = null;

			// The loop variable is an index into scenarioIDs; thisScenario holds the actual ID.
			for (int scenarioID = 0; scenarioID < scenarioIDs.Length; scenarioID++)
			{
				if (ProgressIndicator.IsAborted)
				{
					break;
				}
				int thisScenario = scenarioIDs[scenarioID];

				numericalEngine = compositeNumericalEngine.GetActiveNumericalEngine(thisScenario);

				// A scenario without results only advances the progress bar.
				if (!numericalEngine.ResultDataConnection.HasResults(thisScenario))
				{
					ProgressIndicator.IncrementStep();
					continue;
				}

				scenario = (IScenario)DomainDataSet.ScenarioManager.Element(thisScenario);

				int activeTopologyAltID = scenario.AlternativeID("HMIActiveTopology");

				// The scenario is examined only when three things hold: the cache has peak grades
				// for it, the node is active under the scenario's active-topology alternative, and
				// that peak dictionary still holds the node. Otherwise the scenario is skipped
				// without a progress step.
				if (resultsCache.RENDATIAOut.ContainsKey(thisScenario) && (bool)resultsCache.ActiveTopology[activeTopologyAltID][nodeID] && resultsCache.RENDATIAOut[thisScenario].Contains(nodeID))
				{
					bool defaultUseHydrologicTimeSteps = false;
					bool defaultUseReportingTimeSteps = false;
					// Switches the connection to hydrologic and reporting time steps for these
					// reads and saves the old flags. The finally block puts the flags back even
					// when continue or break leaves the try.
					if (numericalEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
					{
						defaultUseHydrologicTimeSteps = ((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseHydrologicTimeSteps;
						defaultUseReportingTimeSteps = ((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps;
						((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseHydrologicTimeSteps = true;
						((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps = true;
					}

					try
					{
						physicalAltID = scenario.AlternativeID("Physical");

						double rimElevation = resultsCache.RimElevation[physicalAltID][nodeID];

						double requiredFreeboard = resultsCache.RequiredFreeboard[physicalAltID][nodeID];

						double defaultRENDATIA = resultsCache.RENDATIAOut[thisScenario][nodeID];
						// For any analysis type above zero, the grade compared below is the mean
						// or median value stored for this scenario instead of its raw peak.
						if (Options.RENDATIAAnalysisType > 0)
						{
							defaultRENDATIA = resultsCache.MeanOrMedianRENDATIAMap[thisScenario][nodeID];
						}

						double overflowVolume = resultsCache.OverflowVolume[thisScenario][nodeID];

						HmIDCollection conduits = ((IDomainDataSetSearch)DomainDataSet).GetOutcomingLinkIDsFromNode(nodeID);
						if (conduits.Count == 0 && DomainDataSet.DomainElementTypeID(nodeID)==(int)DomainElementType.OutfallElementManager)
						{
							conduits = ((IDomainDataSetSearch)DomainDataSet).GetIncomingLinkIDsToNode(nodeID);
						}
						int conduitID;
						DomainElementType domainElementType;

						conduitID = GetPipeID(activeTopologyAltID, resultsCache.ActiveTopology, conduits, out domainElementType);
						// When the node has no active link, this scenario is skipped; the finally
						// block still restores the time step flags.
						if (conduitID == 0 && domainElementType == DomainElementType.BaseLinkElementManager)
						{
							continue;
						}

						double soffit = GetSoffit(resultsCache, DomainDataSet, thisScenario, physicalAltID, conduitID, (int)domainElementType, nodeID);

						CriticalSummaryStatus reportedStatus = CriticalSummaryStatus.Unknown;
						// Status is decided by a chain of independent ifs, so a later band
						// overrides an earlier one. Bands: below soffit is OK; above soffit and
						// below rim minus freeboard is Surcharged; above rim minus freeboard up to
						// rim is OverflowRisk; above rim is Overflow. Example: soffit 100.0, rim
						// 105.0, freeboard 1.0 gives OK below 100, Surcharged between 100 and 104,
						// OverflowRisk from 104 to 105, Overflow above 105. An RENDATIA exactly equal
						// to a boundary (for example 100.0 or 104.0) matches no band and stays
						// Unknown.
						if (defaultRENDATIA < soffit)
						{
							reportedStatus = CriticalSummaryStatus.OK;
						}
						if (defaultRENDATIA > soffit && defaultRENDATIA < rimElevation - requiredFreeboard)
						{
							reportedStatus = CriticalSummaryStatus.Surcharged;
							nodeResults.FirstSurchargedScenarioID = AssignFirstSurchargedScenario(nodeResults.FirstSurchargedScenarioID, thisScenario);
						}
						if (defaultRENDATIA > rimElevation - requiredFreeboard && defaultRENDATIA <= rimElevation)
						{
							reportedStatus = CriticalSummaryStatus.OverflowRisk;
							nodeResults.FirstSurchargedScenarioID = AssignFirstSurchargedScenario(nodeResults.FirstSurchargedScenarioID, thisScenario);
						}
						if (defaultRENDATIA > rimElevation)
						{
							reportedStatus = CriticalSummaryStatus.Overflow;
							nodeResults.FirstSurchargedScenarioID = AssignFirstSurchargedScenario(nodeResults.FirstSurchargedScenarioID, thisScenario);
							nodeResults.FirstOverflowScenarioID = AssignFirstOverflowedScenario(nodeResults.FirstOverflowScenarioID, thisScenario);
						}
						// Even when the bands above gave OverflowRisk, a grade within
						// ELEVATIONTOLERANCE of the rim, or above it, becomes Overflow if this
						// scenario's overflow volume is positive and larger than any earlier one.
						// A NaN volume never passes. Example: rim 105.0, grade 104.99995 and
						// volume 3.0 against an earlier maximum of 0.0 yield Overflow, and set the
						// first overflow scenario if none was set yet.
						if (MathLibrary.EqualsWithinAbsoluteTolerance(defaultRENDATIA, rimElevation, ELEVATIONTOLERANCE) || defaultRENDATIA > rimElevation)
						{
							if (overflowVolume > 0 && overflowVolume > nodeResults.LastOverflowVolume)
							{
								reportedStatus = CriticalSummaryStatus.Overflow;
								nodeResults.FirstOverflowScenarioID = AssignFirstOverflowedScenario(nodeResults.FirstOverflowScenarioID, thisScenario);
							}
						}
						// The same test applies whether the status rose or stayed equal: replace
						// the pick only if this grade, or failing that this volume, beats the
						// running maximum of earlier scenarios. Example: A Surcharged at 102.0 is
						// picked. B Surcharged at 101.5, with no larger volume, leaves A. C
						// Surcharged at 103.0 then replaces it.
						if (reportedStatus > nodeResults.CriticalNodeStatus)
						{
							if (defaultRENDATIA > nodeResults.LastMaximumRENDATIA)
							{
								nodeResults.CriticalScenarioID = thisScenario;
								nodeResults.CriticalNodeStatus = reportedStatus;
							}
							else if (overflowVolume > nodeResults.LastOverflowVolume)
							{
								nodeResults.CriticalScenarioID = thisScenario;
								nodeResults.CriticalNodeStatus = reportedStatus;
							}
						}
						else if (reportedStatus == nodeResults.CriticalNodeStatus && nodeResults.CriticalNodeStatus != CriticalSummaryStatus.OK)
						{
							if (defaultRENDATIA > nodeResults.LastMaximumRENDATIA)
							{
								nodeResults.CriticalScenarioID = thisScenario;
								nodeResults.CriticalNodeStatus = reportedStatus;
							}
							else if (overflowVolume > nodeResults.LastOverflowVolume)
							{
								nodeResults.CriticalScenarioID = thisScenario;
								nodeResults.CriticalNodeStatus = reportedStatus;
							}
						}
						else if (reportedStatus == nodeResults.CriticalNodeStatus && nodeResults.CriticalNodeStatus == CriticalSummaryStatus.OK)
						{
							if (defaultRENDATIA > nodeResults.LastMaximumRENDATIA)
							{
								nodeResults.CriticalScenarioID = thisScenario;
								nodeResults.CriticalNodeStatus = reportedStatus;
							}
							else if (overflowVolume > nodeResults.LastOverflowVolume)
							{
								nodeResults.CriticalScenarioID = thisScenario;
								nodeResults.CriticalNodeStatus = reportedStatus;
							}
						}

						// Running maxima are updated after the comparison, so each scenario is
						// measured only against earlier ones. The maxima rise even when the
						// scenario was not picked.
						if (defaultRENDATIA > nodeResults.LastMaximumRENDATIA)
						{
							nodeResults.LastMaximumRENDATIA = defaultRENDATIA;
						}

						if (overflowVolume > nodeResults.LastOverflowVolume)
						{
							nodeResults.LastOverflowVolume = overflowVolume;
						}

						ProgressIndicator.IncrementStep();

						if (ProgressIndicator.IsAborted)
						{
							break;
						}
					}
					finally
					{
						if (numericalEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
						{
							((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseHydrologicTimeSteps = defaultUseHydrologicTimeSteps;
							((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps = defaultUseReportingTimeSteps;
						}
					}
				}
				else
				{
					continue;
				}

			}

			return nodeResults;

		}

		/// <summary>
		/// Fills a node's summary row from the winning scenario. It sets the hydraulic grade, the
		/// flooding values, the governing link's flow, velocity, capacity ratio, soffit and
		/// discharge volume, the rim and freeboard values, the event labels, and the status text
		/// and color. It repeats the link search so it reads the same link the ranking used, and it
		/// lowers the status to Unknown when no link is found.
		/// </summary>
		protected virtual void AssignNodeCriticalScenario(int nodeID, CriticalStormAnalysisResultsCache resultsCache, CriticalSummaryElement nodeSummary, CriticalStormAnalysisNodeResults csaNodeResults)
		{
			IField labelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, 0);

			IResultTimeVariantField flowField = (IResultTimeVariantField)DomainDataSet.FieldManager.ResultField("BasicFlowResults_Flow", "IxsalioProductEngine", "BasicFlowResults");
			((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			IResultNonTimeVariantField velocityField = (IResultNonTimeVariantField)DomainDataSet.FieldManager.ResultField("VelocityStatistics_MaxVelocity", "IxsalioProductEngine", "VelocityStatistics");
			((IUnitizedField)velocityField).WorkingUnitIndex = UnitConversionManager.UnitIndex.VelocityFeetPerSecond;

			IResultNonTimeVariantField flowCapacityField = (IResultNonTimeVariantField)DomainDataSet.FieldManager.ResultField("FlowStatisticsResults_MaxFlow", "IxsalioProductEngine", "FlowStatisticsResults");
			((IUnitizedField)flowCapacityField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			IResultNonTimeVariantField q100Field = (IResultNonTimeVariantField)DomainDataSet.FieldManager.ResultField("GravityDerivedCapacityResults_FullFlowCapacity", "GravityDerivedEngine", "GravityDerivedCapacityResults");
			((IUnitizedField)q100Field).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

			ICompositeNumericalEngine compositeNumericalEngine = (ICompositeNumericalEngine)DomainDataSet.NumericalEngine("IxsalioProductEngine");
			INumericalEngine numericalEngine = compositeNumericalEngine.GetActiveNumericalEngine(csaNodeResults.CriticalScenarioID);

			bool defaultUseHydrologicTimeSteps = false;
			bool defaultUseReportingTimeSteps = false;
			// Same temporary switch to hydrologic and reporting time steps as in AnalyzeScenarios,
			// undone in the finally block.
			if (numericalEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
			{
				defaultUseHydrologicTimeSteps = ((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseHydrologicTimeSteps;
				defaultUseReportingTimeSteps = ((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps;
				((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseHydrologicTimeSteps = true;
				((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps = true;
			}

			try
			{
				// This entry is present because the winning scenario had results when the cache
				// was built.
				double[] timeSteps = resultsCache.TimeStepsInSeconds[csaNodeResults.CriticalScenarioID];


				IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(csaNodeResults.CriticalScenarioID);
				int physicalAltID = scenario.AlternativeID("Physical");
				int activeTopologyAltID = scenario.AlternativeID("HMIActiveTopology");

				HmIDCollection conduits = ((IDomainDataSetSearch)DomainDataSet).GetOutcomingLinkIDsFromNode(nodeID);
				if (conduits.Count == 0 && DomainDataSet.DomainElementTypeID(nodeID)==(int)DomainElementType.OutfallElementManager)
				{
					conduits = ((IDomainDataSetSearch)DomainDataSet).GetIncomingLinkIDsToNode(nodeID);
				}

				DomainElementType conduitDomainElementType;
				int conduitID = GetPipeID(activeTopologyAltID, resultsCache.ActiveTopology, conduits, out conduitDomainElementType);


				IHmIDToDoubleDictionary hydraulicGradeLine = resultsCache.RENDATIAOut[csaNodeResults.CriticalScenarioID];

				nodeSummary.ScenarioID = csaNodeResults.CriticalScenarioID;
				nodeSummary.ScenarioLabel = (string)labelField.GetValue(csaNodeResults.CriticalScenarioID);

				// Starts from the stored peak grade. For mean or median analysis, it is replaced
				// by the selected value only when this scenario holds the node in the matching
				// mean or median dictionary, as the selection in OpenOutputFiles arranged.
				nodeSummary.HydraulicGrade = hydraulicGradeLine[nodeID];

				if (Options.RENDATIAAnalysisType != RENDATIAAnalysisType.MaxRENDATIA)
				{
					if (Options.RENDATIAAnalysisType == RENDATIAAnalysisType.MeanRENDATIA)
					{
						if ((resultsCache.MeanRENDATIAMap.ContainsKey(csaNodeResults.CriticalScenarioID)) && resultsCache.MeanRENDATIAMap[nodeSummary.ScenarioID].Contains(nodeID))
						{
							nodeSummary.HydraulicGrade = resultsCache.MeanOrMedianRENDATIAMap[csaNodeResults.CriticalScenarioID][nodeID];
						}
					}
					else if (Options.RENDATIAAnalysisType == RENDATIAAnalysisType.MedianRENDATIA)
					{
						if ((resultsCache.MedianRENDATIAMap.ContainsKey(csaNodeResults.CriticalScenarioID)) && resultsCache.MedianRENDATIAMap[nodeSummary.ScenarioID].Contains(nodeID))
						{
							nodeSummary.HydraulicGrade = resultsCache.MeanOrMedianRENDATIAMap[csaNodeResults.CriticalScenarioID][nodeID];
						}
					}
				}


				// Flooding flow and volume are copied only for manholes, catch basins, junctions
				// and inlets, the node types OpenOutputFiles computed them for; they are not set
				// for other node types. Under the GVFPressureEngine both are set to NaN.
				if (numericalEngine.NumericalEngineTypeName != "GVFPressureEngine")
				{
					DomainElementType domainElementType = (DomainElementType)DomainDataSet.DomainElementTypeID(nodeID);
					switch (domainElementType)
					{
						case DomainElementType.ManholeElementManager:
						case DomainElementType.CatchBasinElementManager:
						case DomainElementType.Junction:
						case DomainElementType.Inlet:
							nodeSummary.FlowFlooded = resultsCache.MaxOverflow[csaNodeResults.CriticalScenarioID][nodeID];
							nodeSummary.FloodedVolume = resultsCache.OverflowVolume[csaNodeResults.CriticalScenarioID][nodeID];
							break;
					}
				}
				else
				{
					nodeSummary.FlowFlooded = Double.NaN;
					nodeSummary.FloodedVolume = Double.NaN;
				}


				// Full link values are filled only when the governing link is a conduit; any other
				// result leaves them NaN or empty.
				if (conduitID > 0 && conduitDomainElementType == DomainElementType.ConduitElementManager)
				{
					nodeSummary.PipeID = conduitID;
					nodeSummary.PipeLabel = (string)labelField.GetValue(conduitID);

					nodeSummary.ConduitElementType = string.Empty;
					nodeSummary.ConduitRise = Double.NaN;
					nodeSummary.ConduitInvert = Double.NaN;
					double soffit = GetSoffit(resultsCache, DomainDataSet, csaNodeResults.CriticalScenarioID, physicalAltID, conduitID, (int)conduitDomainElementType, nodeID);
					// Surcharge depth is grade minus soffit, so it is negative while the grade is
					// below the soffit. Grade 103.2 over soffit 100.0 gives 3.2; grade 99.0 gives
					// -1.0.
					nodeSummary.SurchargedDepth = nodeSummary.HydraulicGrade - soffit;

					nodeSummary.MaximumVelocity = (double)velocityField.GetValue(conduitID, csaNodeResults.CriticalScenarioID);
					nodeSummary.PipeFlow = (double)flowCapacityField.GetValue(conduitID, csaNodeResults.CriticalScenarioID);
					// Ratio of the maximum-flow statistic to full-flow capacity: 12.0 over 8.0
					// gives 1.5. A zero capacity with nonzero flow gives infinity, which is stored
					// as NaN; zero over zero is already NaN.
					nodeSummary.FlowOverCapacity = nodeSummary.PipeFlow / (double)q100Field.GetValue(conduitID, csaNodeResults.CriticalScenarioID);
					if (Double.IsInfinity(nodeSummary.FlowOverCapacity))
					{
						nodeSummary.FlowOverCapacity = double.NaN;
					}
					double[] pipeFlowOverTime = (double[])flowField.GetValuesOverTime(conduitID, csaNodeResults.CriticalScenarioID);

					// Discharge volume is the area under the conduit's flow curve over the
					// scenario's time steps. It is NaN when the two series differ in length.
					if (timeSteps.Length == pipeFlowOverTime.Length)
					{
						nodeSummary.DischargeVolume = MathLibrary.ComputeAreaUnderCurve(timeSteps, pipeFlowOverTime);
					}
					else
					{
						nodeSummary.DischargeVolume = Double.NaN;
					}
					nodeSummary.Soffit = soffit;
				}
				else
				{
					// For a non-conduit or missing link, the pipe values are cleared to NaN or
					// empty. A non-conduit link still gets a soffit and surcharge depth. A missing
					// link forces the status to Unknown, which is what the status text and color
					// below will then show.
					nodeSummary.PipeID = conduitID;
					nodeSummary.PipeLabel = string.Empty;
					nodeSummary.MaximumVelocity = Double.NaN;
					nodeSummary.PipeFlow = Double.NaN;
					nodeSummary.FlowOverCapacity = Double.NaN;
					nodeSummary.DischargeVolume = Double.NaN;
					nodeSummary.Soffit = Double.NaN;

					if (conduitID > 0)
					{
						nodeSummary.Soffit = GetSoffit(resultsCache, DomainDataSet, csaNodeResults.CriticalScenarioID, physicalAltID, conduitID, (int)conduitDomainElementType, nodeID);
						nodeSummary.SurchargedDepth = nodeSummary.HydraulicGrade - nodeSummary.Soffit;
					}
					if (conduitID == 0)
					{
						csaNodeResults.CriticalNodeStatus = CriticalSummaryStatus.Unknown;
					}
					
				}



				// Rim and freeboard apply only to manholes, catch basins and outfalls. Example:
				// rim 105.0 and required freeboard 1.0 give a freeboard elevation of 104.0. With a
				// grade of 103.2 the freeboard height is 1.8, and it turns negative once the grade
				// passes the rim.
				if ((DomainDataSet.DomainElementTypeID(nodeID) == (int)DomainElementType.ManholeElementManager) ||
					(DomainDataSet.DomainElementTypeID(nodeID) == (int)DomainElementType.CatchBasinElementManager) ||
					(DomainDataSet.DomainElementTypeID(nodeID) == (int)DomainElementType.OutfallElementManager))
				{
					nodeSummary.RimElevation = resultsCache.RimElevation[physicalAltID][nodeID];
					nodeSummary.RequiredFreeboard = resultsCache.RequiredFreeboard[physicalAltID][nodeID];
					nodeSummary.FreeboardElevation = nodeSummary.RimElevation - nodeSummary.RequiredFreeboard;
					nodeSummary.FreeboardHeight = nodeSummary.RimElevation - nodeSummary.HydraulicGrade;
				}
				nodeSummary.DivertedVolume = Double.NaN;

				// The critical event comes from the storm event label map. The first surcharged
				// and flooded events use the return period, duration and profile labels, and stay
				// empty when no such scenario was recorded (ID zero).
				nodeSummary.CriticalEvent = resultsCache.ScenarioToEventLabel[csaNodeResults.CriticalScenarioID];
				nodeSummary.FirstSurchargedStormEvent = string.Empty;
				if (csaNodeResults.FirstSurchargedScenarioID > 0)
				{
					nodeSummary.FirstSurchargedStormEvent = resultsCache.ScenarioToRPDurationProfile[csaNodeResults.FirstSurchargedScenarioID];
				}
				nodeSummary.FirstFloodedStormEvent = string.Empty;
				if (csaNodeResults.FirstOverflowScenarioID > 0)
				{
					nodeSummary.FirstFloodedStormEvent = resultsCache.ScenarioToRPDurationProfile[csaNodeResults.FirstOverflowScenarioID];
				}


				nodeSummary.Status = StatusTextMap[csaNodeResults.CriticalNodeStatus];
				nodeSummary.StatusColor = StatusColorMap[csaNodeResults.CriticalNodeStatus];
				nodeSummary.CriticalSummaryStatus = csaNodeResults.CriticalNodeStatus;

				// Guards against an empty status text, which would leave the row without a visible
				// status.
				if (String.IsNullOrEmpty(nodeSummary.Status))
				{
					throw new InvalidOperationException();
				}

			}
			finally
			{
				if (numericalEngine.ResultDataConnection is ITranslatingTimeStepsResultDataConnection)
				{
					((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseHydrologicTimeSteps = defaultUseHydrologicTimeSteps;
					((ITranslatingTimeStepsResultDataConnection)numericalEngine.ResultDataConnection).UseReportingHydraulicTimeSteps = defaultUseReportingTimeSteps;
				}
			}
		}

		/// <summary>
		/// Return a Graph Series Model collection containing a single graph series with a 
		/// labeled point for the duration and peak flow attained as well as the series 
		/// containing the mean result. If the chart is a median chart then the collection 
		/// will contain a series with the median data and if it is a mean type graph than 
		/// it will return a series containin the mean data.
		/// </summary>
		protected virtual GraphSeriesModelCollection AnalyzeDuration(IGraphModel graphModel, int id, int nodeId, double duration, List<int> scenarioIDs)
		{
			// Works on one node and one duration. It collects each scenario's peak, from the
			// time-series field of GetGraphResultFields, into one slot per scenario. It then
			// computes mean, median and maximum over the non-NaN peaks, finds the slot nearest the
			// value the analysis type selects, and builds the bar series plus flat mean and median
			// lines.
			ICompositeNumericalEngine compositeNumericalEngine = (ICompositeNumericalEngine)DomainDataSet.NumericalEngine("IxsalioProductEngine");


			IResultNonTimeVariantField maxRENDATIAInField;
			IResultTimeVariantField rendatiaInField;

			GetGraphResultFields(out maxRENDATIAInField, out rendatiaInField);

			NumericFormatter numericFormatter = NumericPresentationManager[((IDomainField)rendatiaInField).FieldType.NumericFormatterName];

			Unit numericalUnit = Unit.None;
			if (numericFormatter.Name == NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Flow3DecimalPlaces))
			{
				numericalUnit = Unit.CFS;
			}
			else
			{
				numericalUnit = Unit.Feet;
			}

			NumericConversionHandler conversionHandler = new NumericConversionHandler(numericalUnit, numericFormatter);
			// Holds one bar value slot per scenario, indexed by the scenario's position in
			// scenarioIDs.
			IGraphField maxRENDATIAIn = new CriticalStormPeakFlowGraphField(id, rendatiaInField.Name, UnitConversionManager.Current.UnitIndexFor(numericalUnit));

			double scenarioPeakFlow = double.NaN;

			ProgressIndicator.AddTask(TextManager.Current["CritStormGraph_RetrievingResults", String.Format("{0} {1}", duration, Unit.Minutes.Label)]);
			ProgressIndicator.IncrementTask();
			// One step per scenario, plus one for the final step taken after the series are built.
			ProgressIndicator.BeginTask(scenarioIDs.Count + 1);
			for (int i = 0; i < scenarioIDs.Count; i++)
			{
				int scenarioID = scenarioIDs[i];
				scenarioPeakFlow = double.NaN;

				INumericalEngine numericalEngine = compositeNumericalEngine.GetActiveNumericalEngine(scenarioID);

				double[] test = (double[])rendatiaInField.GetValuesOverTime(nodeId, scenarioID);
				// Every scenario keeps its slot; one with no usable peak holds NaN there.
				maxRENDATIAIn.SetValue(i, double.NaN);
				if (test.Length != 0)
				{
					scenarioPeakFlow = MathLibrary.Max(test);
					// A NaN peak skips the progress step.
					if (double.IsNaN(scenarioPeakFlow))
					{
						continue;
					}
					maxRENDATIAIn.SetValue(i, scenarioPeakFlow);
				}
				ProgressIndicator.IncrementStep();
			}

			//Calculate Median, Mean and Max here and find the data point closest to the selected one.
			double[] validData = Array.FindAll(maxRENDATIAIn.GetData(), value => !double.IsNaN(value));
			// The statistics run on the non-NaN peaks only, so a scenario without a usable peak
			// does not enter the mean, median or maximum.
			double medianRENDATIAIn = MathLibrary.Median(validData);
			double meanRENDATIAIn = MathLibrary.Mean(validData);
			double maxRENDATIAInValue = MathLibrary.Max(validData);

			double itemToFind;
			if (IsMeanAnalysis())
			{
				itemToFind = meanRENDATIAIn;
			}
			else if (IsMedianAnalysis())
			{
				itemToFind = medianRENDATIAIn;
			}
			else
			{
				itemToFind = maxRENDATIAInValue;
			}

			// Finds the slot nearest the mean, median or maximum; NaN slots never win, because a
			// NaN difference never compares smaller. Example: peaks 2.0, NaN, 5.0 and 6.0 with a
			// mean of 4.33 give differences 2.33, NaN, 0.67 and 1.67, so index 2 and a peak of 5.0
			// are kept. If no slot wins, index stays -1 and scenarioPeakFlow keeps the last value
			// set in the scenario loop.
			double differenceOfNode = double.MaxValue;
			int index = -1;
			double[] allData = maxRENDATIAIn.GetData();
			for (int i = 0; i < allData.Length; i++)
			{
				double difference = Math.Abs(allData[i] - itemToFind);
				if (difference < differenceOfNode)
				{
					index = i;
					differenceOfNode = difference;
					scenarioPeakFlow = allData[i];
				}
			}

			NumericFormatter elevationInHours = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)];
			NumericFormatter elevationInMinutes = new NumericFormatter(elevationInHours.NumericFormatterId, elevationInHours.Name, Unit.Hours, elevationInHours.FormatCode, 0, Unit.Hours, Unit.Hours, true, elevationInHours.Label);
			NumericFormatter elevationInHoursRound = new NumericFormatter(elevationInHours.NumericFormatterId, elevationInHours.Name, Unit.Hours, elevationInHours.FormatCode, 2, Unit.Hours, Unit.Hours, true, elevationInHours.Label);
			elevationInMinutes.DisplayUnit = Unit.Minutes;
			elevationInHoursRound.DisplayUnit = Unit.Hours;

			// Durations are stored in minutes. Under 60 they are shown in minutes and from 60 on
			// in hours, so 45 reads as minutes and 90 as hours.
			NumericFormatter durationFormat = (duration < 60) ? elevationInMinutes : elevationInHoursRound;

			NumericConversionHandler temporalConversionHandler = new NumericConversionHandler(Unit.Minutes, durationFormat);

			String seriesLabel = string.Empty;
			if (IsMeanAnalysis())
			{
				// The label gives the title, then the value and its unit, then the duration and
				// its unit on the next line. The mean and median labels have two spaces after the
				// colon; the maximum label has one.
				seriesLabel = String.Format("{4}:  {2} {3}\n{0} {1}\n\n", temporalConversionHandler.ViewStringFromStorageDouble(duration), durationFormat.DisplayUnit.Label, conversionHandler.ViewStringFromStorageDouble(meanRENDATIAIn), numericFormatter.DisplayUnit.Label, TextManager.Current["CSA_BarChartMean"]);
			}
			else if (IsMedianAnalysis())
			{
				seriesLabel = String.Format("{4}:  {2} {3}\n{0} {1}\n\n", temporalConversionHandler.ViewStringFromStorageDouble(duration), durationFormat.DisplayUnit.Label, conversionHandler.ViewStringFromStorageDouble(medianRENDATIAIn), numericFormatter.DisplayUnit.Label, TextManager.Current["CSA_BarChartMedian"]);
			}
			else
			{
				seriesLabel = String.Format("{4}: {2} {3}\n{0} {1}\n\n", temporalConversionHandler.ViewStringFromStorageDouble(duration), durationFormat.DisplayUnit.Label, conversionHandler.ViewStringFromStorageDouble(maxRENDATIAInValue), numericFormatter.DisplayUnit.Label, TextManager.Current["CSA_BarChartMax"]);
			}

			IGraphFieldDefinition maxRENDATIAInGraphFieldDef = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, graphModel, maxRENDATIAIn, numericFormatter);

			//Get columnar graph field
			var graphModelSeries = new CriticalStormGraphSeriesModel(maxRENDATIAIn.Id, seriesLabel, 
				ChartType.Bar, new IGraphFieldDefinition[] { maxRENDATIAInGraphFieldDef });

			// The nearest slot and its peak are what AnalyzePeakFlows compares to flag the
			// largest-flow bar.
			graphModelSeries.MaximumPeakFlowIndex = index;
			graphModelSeries.PeakFlow = scenarioPeakFlow;

			// The mean and median lines repeat one value across every scenario slot, drawing a
			// flat line at that level alongside the bars.
			IGraphField maxRENDATIAInAvegage = new CriticalStormPeakFlowGraphField(id, "criticalStorMMean", UnitConversionManager.Current.UnitIndexFor(numericalUnit));

			for (int scenarioCount = 0; scenarioCount < scenarioIDs.Count; scenarioCount++)
			{
				maxRENDATIAInAvegage.SetValue(scenarioCount, meanRENDATIAIn);
			}

			IGraphField maxRENDATIATrendLine = new CriticalStormPeakFlowGraphField(id, "criticalStormMedian", UnitConversionManager.Current.UnitIndexFor(numericalUnit));
			for (int scenarioCount = 0; scenarioCount < scenarioIDs.Count; scenarioCount++)
			{
				maxRENDATIATrendLine.SetValue(scenarioCount, medianRENDATIAIn);
			}

			IGraphFieldDefinition maxRENDATIAInAvegageGraphFieldDef = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, graphModel, maxRENDATIAInAvegage, numericFormatter);
			IGraphFieldDefinition maxRENDATIATrendLineGraphFieldDef = new UnitizedGraphFieldDefinition(AxisType.BottomAxis, graphModel, maxRENDATIATrendLine, numericFormatter);

			var graphModelSeries2 = new CriticalStormGraphSeriesModel(id, maxRENDATIAInAvegage.Label,
																   ChartType.Line, new IGraphFieldDefinition[] { maxRENDATIAInAvegageGraphFieldDef });
			var graphModelSeries3 = new CriticalStormGraphSeriesModel(id, maxRENDATIATrendLine.Label, ChartType.SecondaryLine, new IGraphFieldDefinition[] { maxRENDATIATrendLineGraphFieldDef });

			ProgressIndicator.IncrementStep();
			ProgressIndicator.EndTask();
			// The bar series comes first, then at most one line: the mean line for mean analysis,
			// the median line for median analysis, and none for maximum analysis.
			GraphSeriesModelCollection graphSeriesModels = new GraphSeriesModelCollection();
			graphSeriesModels.Add(graphModelSeries);
			if (IsMeanAnalysis())
			{
				graphSeriesModels.Add(graphModelSeries2);
			}
			else if(IsMedianAnalysis())
			{
				graphSeriesModels.Add(graphModelSeries3);
			}

			return graphSeriesModels;
		}

		protected virtual bool IsMedianAnalysis()
		{
			return Options.RENDATIAAnalysisType == RENDATIAAnalysisType.MedianRENDATIA;
		}

		protected virtual bool IsMeanAnalysis()
		{
			return Options.RENDATIAAnalysisType == RENDATIAAnalysisType.MeanRENDATIA;
		}

		/// <summary>
		/// Chooses the fields that AnalyzeDuration charts. A subclass can return other fields; a
		/// field whose formatter is the three-decimal flow formatter switches the chart unit to
		/// cubic feet per second.
		/// </summary>
		protected virtual void GetGraphResultFields(out IResultNonTimeVariantField maxRENDATIAInField, out IResultTimeVariantField rendatiaInField)
		{
			maxRENDATIAInField = (IResultNonTimeVariantField)DomainDataSet.FieldManager.ResultField("StandardStatistics_MaximumRENDATIA", "IxsalioProductEngine", "StandardStatistics");
			((IUnitizedField)maxRENDATIAInField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
			rendatiaInField = (IResultTimeVariantField)DomainDataSet.FieldManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "IxsalioProductEngine", "BoundingHydraulicGradeResults");
			((IUnitizedField)rendatiaInField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
		}

		/// <summary>
		/// Picks a node's governing link from its candidate links: the first active conduit if
		/// there is one, otherwise the last active link of another type, otherwise zero with the
		/// type left as BaseLinkElementManager. A single candidate is used only when it is active.
		/// Example: links 11 (active gutter), 12 (inactive conduit) and 13 (active conduit) give 13
		/// as a conduit. Every candidate must have a flag in the topology dictionary for this
		/// alternative.
		/// </summary>
		protected int GetPipeID(int activeTopAltID, IDictionary<int, IHmIDToObjectDictionary> activeTopologyMap, HmIDCollection pipeIDs, out DomainElementType domainElementType)
		{
			domainElementType = DomainElementType.BaseLinkElementManager;
			int conduitId = 0;
			if (pipeIDs.Count > 1)
			{
				for (int i = 0; i < pipeIDs.Count; i++)
				{
					if (!(bool)activeTopologyMap[activeTopAltID][pipeIDs[i]])
					{
						TraceLibrary.WriteLine(HmTraceLevel.Verbose, this, "GetPipeID", string.Format("PipeID {0} is inactive.", pipeIDs[i]));
						continue;
					}
					DomainElementType type = (DomainElementType)DomainDataSet.DomainElementTypeID(pipeIDs[i]);
					// This test is always true at this point, because finding a conduit breaks out
					// of the loop.
					if (domainElementType != DomainElementType.ConduitElementManager)
					{
						conduitId = pipeIDs[i];
						domainElementType = type;
						if (domainElementType == DomainElementType.ConduitElementManager)
							break;
					}
				}
			}
			else if (pipeIDs.Count == 1 && (bool)(activeTopologyMap[activeTopAltID][pipeIDs[0]]))
			{
				conduitId = pipeIDs[0];
				domainElementType = (DomainElementType)DomainDataSet.DomainElementTypeID(conduitId);
			}
			return conduitId;
		}

		/// <summary>
		/// Returns the cached soffit when the cache holds one for this scenario and link; otherwise
		/// it computes invert plus the link's unified rise. For links other than gutters, the
		/// invert is the node's own invert when the link's set-invert flag is on. Otherwise it is
		/// the link's upstream invert, or its downstream invert when the node is an outfall.
		/// Gutters always use the node invert. Example: invert 95.5 and rise 2.0 give a soffit of
		/// 97.5.
		/// </summary>
		protected double GetSoffit(CriticalStormAnalysisResultsCache resultsCache, IDomainDataSet domainDataSet, int scenarioID, int physicalAltID, int linkID, int linkElementTypeID, int nodeID)
		{
			if (resultsCache == null || !resultsCache.PipeSoffit.ContainsKey(scenarioID) || !resultsCache.PipeSoffit[scenarioID].Contains(linkID))
			{
				IField nodeDownstreamOrOposite = null;
				IUnitizedField invertField = null;
				if (linkElementTypeID != (int)DomainElementType.GutterLinkElementManager)
				{
					nodeDownstreamOrOposite = (IAlternativeField)
						domainDataSet.FieldManager.AlternativeField(
						"Physical_SetInvertToUpstream", "Physical",
						StandardDomainElementTypeName.GetStandardDomainElementTypeName(linkElementTypeID), physicalAltID);
					invertField = (IUnitizedField)
						domainDataSet.FieldManager.AlternativeField(
						"Physical_UpstreamInvert", "Physical",
						StandardDomainElementTypeName.GetStandardDomainElementTypeName(linkElementTypeID), physicalAltID);
					if (DomainDataSet.DomainElementTypeID(nodeID)==(int)DomainElementType.OutfallElementManager)
					{
						nodeDownstreamOrOposite = (IAlternativeField)
							domainDataSet.FieldManager.AlternativeField(
							"Physical_SetInvertToDownstream", "Physical",
							StandardDomainElementTypeName.GetStandardDomainElementTypeName(linkElementTypeID), physicalAltID);
						invertField = (IUnitizedField)
							domainDataSet.FieldManager.AlternativeField(
							"Physical_DownstreamInvert", "Physical",
							StandardDomainElementTypeName.GetStandardDomainElementTypeName(linkElementTypeID), physicalAltID);
					}

				}

				IResultNonTimeVariantField heightField = (IResultNonTimeVariantField)
					domainDataSet.FieldManager.ResultField("DerivedPhysicalLinkResults_UnifiedRise",
					"GravityDerivedEngine", "DerivedPhysicalLinkResults");

				int domainID = domainDataSet.DomainElementTypeID(nodeID);
				IUnitizedField invertsAt = (IUnitizedField)
					domainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", 4,
					domainID, physicalAltID);

				double invert = 0;
				double height = (double)heightField.GetValue(linkID, scenarioID);

				if (invertField != null)
				{
					if ((bool)(nodeDownstreamOrOposite.GetValue(linkID)))
					{
						invert = (double)(invertsAt.GetDoubleValue(nodeID));
					}
					else
					{
						invert = invertField.GetDoubleValue(linkID);
					}
				}
				else
				{
					invert = (double)(invertsAt.GetDoubleValue(nodeID));
				}

				return invert + height;
			}
			return resultsCache.PipeSoffit[scenarioID][linkID];
		}

		/// <summary>
		/// Same calculation as GetSoffit, but it always uses the link's downstream flag and
		/// downstream invert, whatever the node type.
		/// </summary>
		protected double GetStopSoffit(CriticalStormAnalysisResultsCache resultsCache, IDomainDataSet domainDataSet, int scenarioID, int physicalAltID, int linkID, int linkElementTypeID, int nodeID)
		{
			if (resultsCache == null || !resultsCache.PipeSoffit.ContainsKey(scenarioID) || !resultsCache.PipeSoffit[scenarioID].Contains(linkID))
			{
				IField nodeDownstreamOrOposite = null;
				IUnitizedField invertField = null;
				if (linkElementTypeID != (int)DomainElementType.GutterLinkElementManager)
				{
					nodeDownstreamOrOposite = (IAlternativeField)
						domainDataSet.FieldManager.AlternativeField(
						"Physical_SetInvertToDownstream", "Physical",
						StandardDomainElementTypeName.GetStandardDomainElementTypeName(linkElementTypeID), physicalAltID);
					invertField = (IUnitizedField)
						domainDataSet.FieldManager.AlternativeField(
						"Physical_DownstreamInvert", "Physical",
						StandardDomainElementTypeName.GetStandardDomainElementTypeName(linkElementTypeID), physicalAltID);
				}

				IResultNonTimeVariantField heightField = (IResultNonTimeVariantField)
					domainDataSet.FieldManager.ResultField("DerivedPhysicalLinkResults_UnifiedRise",
					"GravityDerivedEngine", "DerivedPhysicalLinkResults");

				int domainID = domainDataSet.DomainElementTypeID(nodeID);
				IUnitizedField invertsAt = (IUnitizedField)
					domainDataSet.FieldManager.AlternativeField("Physical_InvertElevation", 4,
					domainID, physicalAltID);

				double invert = 0;
				double height = (double)heightField.GetValue(linkID, scenarioID);

				if (invertField != null)
				{
					if ((bool)(nodeDownstreamOrOposite.GetValue(linkID)))
					{
						invert = (double)(invertsAt.GetDoubleValue(nodeID));
					}
					else
					{
						invert = invertField.GetDoubleValue(linkID);
					}
				}
				else
				{
					invert = (double)(invertsAt.GetDoubleValue(nodeID));
				}

				return invert + height;
			}
			return resultsCache.PipeSoffit[scenarioID][linkID];
		}

		/// <summary>
		/// Keeps the first nonzero scenario ID; zero means none has been set yet. Because
		/// AnalyzeScenarios walks scenarios in the given order, first means first in that order:
		/// passing 0 and then 7 gives 7, while 7 and then 9 keeps 7.
		/// </summary>
		protected int AssignFirstSurchargedScenario(int firstSurchargeScenarioID, int scenarioID)
		{
			if (firstSurchargeScenarioID == 0)
			{
				firstSurchargeScenarioID = scenarioID;
			}
			return firstSurchargeScenarioID;
		}

		/// <summary>
		/// Same rule as AssignFirstSurchargedScenario, applied to the first overflowing scenario.
		/// </summary>
		protected int AssignFirstOverflowedScenario(int firstOverflowScenarioID, int scenarioID)
		{
			if (firstOverflowScenarioID == 0)
			{
				firstOverflowScenarioID = scenarioID;
			}
			return firstOverflowScenarioID;
		}

		/// <summary>
		/// Maps each scenario to the label of the storm event named by its RainfallRunoff
		/// alternative. Each label is built once per event identifier and reused for every scenario
		/// sharing that event.
		/// </summary>
		protected IDictionary<int, string> GenerateEventLabelMap(int[] scenarioIDs)
		{
			IDictionary<int, string> scenarioToStormEvent = DictionaryLibrary.NewDictionary<int, string>(scenarioIDs.Length);

			IField stormEventIdField = this.DomainDataSet.FieldManager.SystemRecordField("SystemStormEventID", "RainfallRunoff");
			IDictionary<string, string> evtGuidToLabelMap = DictionaryLibrary.NewDictionary<string, string>(scenarioIDs.Length);

			for (int i = 0; i < scenarioIDs.Length; i++)
			{
				int scenarioID = scenarioIDs[i];

				IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
				int rainfallAltID = scenario.AlternativeID("RainfallRunoff");

				string stormEventGuid = (string)stormEventIdField.GetValue(rainfallAltID);
				if (!evtGuidToLabelMap.ContainsKey(stormEventGuid))
				{
					string stormEventLabel = StormEventLibrary.NewStormEventLabelFor(DomainDataSet, stormEventGuid);
					evtGuidToLabelMap.Add(stormEventGuid, stormEventLabel);
				}

				scenarioToStormEvent.Add(scenarioID, evtGuidToLabelMap[stormEventGuid]);
			}

			return scenarioToStormEvent;
		}

		/// <summary>
		/// Maps each scenario to a label that combines the return period, the event end time and a
		/// profile name, built once per storm event identifier. For each new identifier, the
		/// cross-element list is reloaded with only that event's rows and row 0 is read. When row 0
		/// has a DBNull element ID, the label is empty.
		/// </summary>
		protected IDictionary<int, string> GenerateRPDurationProfileMap(int[] scenarioIDs)
		{
			IDictionary<int, string> scenarioToEventProfile = DictionaryLibrary.NewDictionary<int, string>(scenarioIDs.Length);

			IDictionary<string, string> evtGuidToLabelMap = DictionaryLibrary.NewDictionary<string, string>(scenarioIDs.Length);

			IField stormEventIdField = this.DomainDataSet.FieldManager.SystemRecordField("SystemStormEventID", "RainfallRunoff");

			ISupportElementManager stormEventSet = this.DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
			IField stormEventsGroupTypeField = stormEventSet.SupportElementField("StormEventGroupType");
			ICollectionField stormEventsCollectionParentField = (ICollectionField)stormEventSet.SupportElementField("StormEventsCollection");
			ICollectionFieldListManager stormEventsCollectionParentFieldLisManager = stormEventsCollectionParentField.GetEmptyCollectionFieldListManager();
			IField guidField = stormEventsCollectionParentFieldLisManager.Field("StormEventsCollection_StormIdentifier");
			ICrossElementFieldListManager stormEventsCollectionParentAndChildField = stormEventSet.CrossElementFieldListManager("StormEventsCollection", new SortContextCollection(), new FilterContextCollection());
			IUnitizedField returnFrequencyField = (IUnitizedField)stormEventsCollectionParentAndChildField.Field("StormEventsCollection_ReturnEvent");
			returnFrequencyField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Years;
			IField timingLabelField = stormEventsCollectionParentAndChildField.Field("StormEventsCollection_Label");
			NumericConversionHandler returnEventFreqHandler = new NumericConversionHandler(UnitConversionManager.Current.UnitAt(returnFrequencyField.WorkingUnitIndex), NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Feet)]);

			IUnitizedField endTimeField = (IUnitizedField)stormEventsCollectionParentAndChildField.Field("StormEvent_EndTime");
			endTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
			NumericConversionHandler endTimeHandler = new NumericConversionHandler(UnitConversionManager.Current.UnitAt(endTimeField.WorkingUnitIndex), NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)]);
			IField profileLibraryGuidField = stormEventsCollectionParentAndChildField.Field("StormEvent_DimensionlessCurveLibraryGUID");
			IField profileReferenceGuidField = stormEventsCollectionParentAndChildField.Field("StormEvent_DimensionlessCurveGUID");
			IField elementIDFieldForConversions = stormEventsCollectionParentAndChildField.Field("ElementID");

			foreach (int scenarioID in scenarioIDs)
			{
				IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioID);
				int rainfallAltID = scenario.AlternativeID("RainfallRunoff");

				string guid = (string)stormEventIdField.GetValue(rainfallAltID);

				if (!evtGuidToLabelMap.ContainsKey(guid))
				{
					FilterContextCollection stormEventFilters = new FilterContextCollection();
					stormEventFilters.Add(guidField, ComparisonOperator.EqualTo, guid);
					stormEventsCollectionParentAndChildField.Reload(new SortContextCollection(), stormEventFilters);

					object test = elementIDFieldForConversions.GetValue(0);
					if (test != DBNull.Value)
					{

						string returnPeriod = returnEventFreqHandler.ViewStringFromStorageDouble(returnFrequencyField.GetDoubleValue(0));
						string endTime = endTimeHandler.ViewStringFromStorageDouble(endTimeField.GetDoubleValue(0));
						string profileLabel = GetProfileLabel(profileLibraryGuidField, profileReferenceGuidField);
						// The profile name falls back in order: first the engineering library
						// profile label, then the event's own label, then generic depth or
						// intensity text chosen by the event group type. For any other group type
						// it stays empty.
						if (String.IsNullOrEmpty(profileLabel))
						{
							profileLabel = (string)timingLabelField.GetValue(0);
							if (String.IsNullOrEmpty(profileLabel))
							{
								StormEventGroupType eventType = (StormEventGroupType)stormEventsGroupTypeField.GetValue((int)elementIDFieldForConversions.GetValue(0));
								if (eventType == StormEventGroupType.Depth)
								{
									profileLabel = TextManager.Current["CriticalSummary_DepthProfile"];
								}
								else if (eventType == StormEventGroupType.Intensity)
								{
									profileLabel = TextManager.Current["CriticalSummary_IntensityProfile"];
								}
							}
						}

						// Combines the formatted return period and end time, each with its display
						// unit, and the profile name into the localized label template.
						string concantenatedProfileLabel = TextManager.Current["ReturnPeriodDurationProfileStormEventLabel", returnPeriod + " " + returnEventFreqHandler.Formatter.DisplayUnit.Label, endTime + " " + endTimeHandler.Formatter.DisplayUnit.Label, profileLabel];
						evtGuidToLabelMap.Add(guid, concantenatedProfileLabel);
					}
					else
					{
						evtGuidToLabelMap.Add(guid, string.Empty);
					}
				}

				scenarioToEventProfile.Add(scenarioID, evtGuidToLabelMap[guid]);

			}

			return scenarioToEventProfile;
		}

		/// <summary>
		/// Resolves the profile name through the engineering library, using two identifier strings
		/// read from row 0. It returns the referenced object's label when both identifiers parse
		/// and exist. It returns the unavailable text when the library or the reference is missing.
		/// It returns an empty string when either identifier is empty or does not parse.
		/// </summary>
		protected string GetProfileLabel(IField libraryGuidField, IField referenceGuidField)
		{
			string l_libraryGuid = (string)libraryGuidField.GetValue(0);

			if (!String.IsNullOrEmpty(l_libraryGuid))
			{

				Guid l_libraryGuidObj = Guid.Empty;

				try
				{
					// A string that is not a valid GUID throws here; the catch leaves Guid.Empty,
					// which the next check treats as no library.
					l_libraryGuidObj = new Guid(l_libraryGuid);
				}
				catch 
				{
					//just leave it as an empty guid
				}

				if (l_libraryGuidObj != Guid.Empty)
				{
					if (EngineeringLibraryService.Exists(l_libraryGuidObj, Product))
					{
						IEngineeringLibrary engineeringLibrary = EngineeringLibraryService.EngineeringLibrary(l_libraryGuidObj, Product);
						string l_referenceGuid = (string)referenceGuidField.GetValue(0);
						if (!String.IsNullOrEmpty(l_referenceGuid))
						{
							Guid l_referenceGuidObj = Guid.Empty;

							try
							{
								l_referenceGuidObj = new Guid(l_referenceGuid);
							}
							catch
							{
								//Leave it empty.
							}

							if (l_referenceGuidObj != Guid.Empty)
							{
								if (engineeringLibrary.Exists(l_referenceGuidObj))
								{
									IEngineeringReference libraryProfileReference = engineeringLibrary.GetEngineeringObject(l_referenceGuidObj);
									string libraryLabel = libraryProfileReference.Label;
									return libraryLabel;
								}
								else
								{
									return TextManager.Current["CriticalStormProfileUnavailable"];
								}
							}
						}
					}
					else
					{
						return TextManager.Current["CriticalStormProfileUnavailable"];
					}
				}
			}
			return string.Empty;
		}
		/// <summary>
		/// Copies every link flag into the node-flag dictionary already stored for this
		/// alternative, so one lookup serves both. That entry must exist before this call;
		/// OpenOutputFiles adds it just before calling.
		/// </summary>
		protected void AddLinkIsActive(IDictionary<int, IHmIDToObjectDictionary> activeTopologyMap, int activeTopologyAltID, IHmIDToObjectDictionary linkIsActive)
		{
			IHmIDToObjectDictionaryEnumerator linkIsActivenum = linkIsActive.GetEnumerator();
			while(linkIsActivenum.MoveNext())
			{
				activeTopologyMap[activeTopologyAltID].Add(linkIsActivenum.Int32Key,linkIsActivenum.Value);
			}
		}
		#endregion Methods 
	}
}
