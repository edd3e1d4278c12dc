/*
 * Reads the results of a dynamic hydraulic run for each scenario from the run's binary output
 * file, and builds result record brokers by name so the rest of the program can query those
 * results. One DWOutputReader per scenario is kept in a table and created on first request; Open
 * attaches it to the result file, and Close or Dispose close it. Beside the readers, several
 * per-scenario caches are kept: time steps, network parsers, link start nodes, virtual links
 * attached to pumps, and gutter section loader factories. Close clears all of them, and a failed
 * Open rolls back the reader entries it may have added. Flow direction and user notifications are
 * derived from the reader's flow values and its status bit masks.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Syrofen.CivilStorm.Calculations;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain.StormSewer.Library.Gutters;
using Syrofen.Calculations.StormSewer.Hydraulics.Gutters;
using Syrofen.Calculations.StormSewer.Hydraulics.Gutters.SectionSolvers;
using Syrofen.Calculations.Dynamic.OutputReader;
using Vector = System.Collections.Generic.List<double>;
using Syrofen.Calculations.HandH.Domain;
using ComparisonOperator = Syrofen.Support.Support.ComparisonOperator;

namespace Syrofen.Calculations.Dynamic.Domain
{
	public sealed class FLDResultDataConnection : CSDResultDataConnectionBase, IDisposable
	{
	    /// <summary>
	    /// Half-width of the band around zero that GetLandaVioion treats as no flow: 0.0003 gives
	    /// NoFlow, -0.001 gives Negative and 0.0006 gives Positive; exactly ±0.0005 still counts as
	    /// NoFlow because the comparisons are strict.
	    /// </summary>
	    private const double FuzzyFlow = 0.0005;
	    /// <summary>
	    /// Dataset type id passed to AlternativeType when listing element types and when building
	    /// the active-topology filter in GetElementIds.
	    /// </summary>
	    private const int AllOutputDataSetTypeID = 3;
	    /// <summary>
	    /// Dataset type id used to pick a scenario's physical alternative and its fields when
	    /// deciding whether a link attached to a pump is virtual.
	    /// </summary>
	    private const int PhysicalDataSetTypeID = 4;

        /// <summary>
        /// Field holding the upstream node of a conduit, looked up once on first use and reused.
        /// The channel and gutter fields below work the same way and differ only in the element
        /// type passed to the lookup.
        /// </summary>
        IField conduitStartNodeIDField;
        IField ConduitStartNodeIDField
        {
            get
            {
                if (conduitStartNodeIDField == null)
                {
                    conduitStartNodeIDField = DomainDataSet.FieldManager.DomainElementField(
                        "HMITopologyStartNodeID",
                        DomainDataSet.DomainDataSetType().AlternativeType("HMIDataSetTopology").Id,
                        (int)DomainElementType.ConduitElementManager);
                }
                return conduitStartNodeIDField;
            }
        }
        /// <summary>
        /// Same lazy lookup as the conduit field, for channel elements.
        /// </summary>
        IField channelStartNodeIDField;
        IField ChannelStartNodeIDField
        {
            get
            {
                if (channelStartNodeIDField == null)
                {
                    channelStartNodeIDField = DomainDataSet.FieldManager.DomainElementField(
                        "HMITopologyStartNodeID",
                        DomainDataSet.DomainDataSetType().AlternativeType("HMIDataSetTopology").Id,
                        (int)DomainElementType.ChannelElementManager);
                }
                return channelStartNodeIDField;
            }
        }

        /// <summary>
        /// Same lazy lookup as the conduit field, for gutter link elements.
        /// </summary>
        IField gutterStartNodeIDField;
        IField GutterStartNodeIDField
        {
            get
            {
                if (gutterStartNodeIDField == null)
                {
                    gutterStartNodeIDField = DomainDataSet.FieldManager.DomainElementField(
                        "HMITopologyStartNodeID",
                        DomainDataSet.DomainDataSetType().AlternativeType("HMIDataSetTopology").Id,
                        (int)DomainElementType.GutterLinkElementManager);
                }
                return gutterStartNodeIDField;
            }
        }

        /// <summary>
        /// Maps scenario id to its DWOutputReader. A Hashtable indexer returns null for a missing
        /// key, and OutputReader relies on that to create readers on demand.
        /// </summary>
        IDictionary outputReaders;
		IDictionary OutputReaders
		{
			get
			{
				if ( outputReaders == null )
				{
					outputReaders = new Hashtable();
				}

				return outputReaders;
			}
		}

        #region Hydrograph Output Readers

        /// <summary>
        /// Keeps one catchment output reader per scenario, built on first request and reused until
        /// the entry is removed; a failed Open removes it.
        /// </summary>
        public override ICatchmentOutputReader DMWHydrographOutputReader( int scenarioID )
        {
            if(!base.DMWHydrographOutputReaders.ContainsKey(scenarioID))
                base.DMWHydrographOutputReaders.Add(scenarioID, new Calculations.HandH.OutputReader.Hydrology.CatchmentOutputReader(DomainDataSet));

            return base.DMWHydrographOutputReaders[scenarioID];
        }

        #endregion Hydrograph Output Readers
        
        #region EQT Output Reader
        /// <summary>
        /// Same create-once-per-scenario pattern as the hydrograph reader, for composite structure
        /// EQT output.
        /// </summary>
        public override IEqtOutputReader DMWEQTOutputReader(int scenarioID)
        {
            if(!base.DMWEQTOutputReaders.ContainsKey(scenarioID))
                base.DMWEQTOutputReaders.Add(scenarioID, new Calculations.HandH.OutputReader.Hydraulics.OutletStructures.CompositeStructureEqtOutputReader(DomainDataSet));

            return base.DMWEQTOutputReaders[scenarioID];
        }

        /// <summary>
        /// Same create-once-per-scenario pattern, for culvert EQT output.
        /// </summary>
        public override IEqtOutputReader CulvertEQTOutputReader(int scenarioID)
        {
            if(!base.CulvertEQTOutputReaders.ContainsKey(scenarioID))
                base.CulvertEQTOutputReaders.Add(scenarioID, new Calculations.HandH.OutputReader.Hydraulics.OutletStructures.CulvertEqtOutputReader(DomainDataSet));

            return base.CulvertEQTOutputReaders[scenarioID];
        }

        #endregion

        /// <summary>
        /// Gives the flow direction of a link at a time step. Links the open reader knows use the
        /// standard link broker's flow. Other links count only if they are virtual links attached
        /// to a pump, and then use the sectional broker's middle-section discharge. In both cases
        /// the value is compared against FuzzyFlow, and a closed reader or an unrelated element
        /// falls through to NoFlow.
        /// </summary>
        public override LandaVioion GetLandaVioion(int elementID, int scenarioID, int timeStep)
        {
            // OutputReader creates an unopened reader if the scenario has none, so the IsOpen test
            // below is needed before any result is read.
            DWOutputReader reader = OutputReader(scenarioID);
            if (reader.IsOpen() && reader.IsLinkValid(elementID))
            {
                double flow = ((StandardLinkRecordDataBroker)ResultRecordDataBroker("StandardLinkResults")).GetLinkResult(reader, elementID, scenarioID, timeStep, GutterResultFields.Flow, SectionResultFields.Flow);
                if (flow < -FuzzyFlow)
                    return LandaVioion.Negative;

                if (flow > FuzzyFlow)
                    return LandaVioion.Positive;
            }
            else if (IsLinkVirtualAndConnectedToPump(elementID, scenarioID))
            {
                ResultRecordDataBrokerBase sectionalLinkBroker = (SectionalLinkRecordDataBroker)ResultRecordDataBroker("SectionalLinkResults");
                // GetValue returns an object, and the unboxing cast succeeds only if the broker
                // stored this field as a double.
                double discharge = (double)sectionalLinkBroker.GetValue(elementID, scenarioID, "SectionalLinkResults_MiddleSection_Discharge", timeStep);
                if (discharge < -FuzzyFlow)
                    return LandaVioion.Negative;

                if (discharge > FuzzyFlow)
                    return LandaVioion.Positive;
            }

            return LandaVioion.NoFlow;
        }

		/// <summary>
		/// Table of parser objects keyed by scenario id; Close drops a scenario's entry.
		/// </summary>
		IDictionary networkParsers;
		IDictionary NetworkParsers
		{
			get
			{
				if ( networkParsers == null )
				{
					networkParsers = new Hashtable();
				}

				return networkParsers;
			}
		}
		
        /// <summary>
        /// Two-level cache: scenario id, then link element id, then resolved start node id. Both
        /// levels are created on demand, so a caller always gets a table back, possibly an empty
        /// one.
        /// </summary>
        IDictionary startNodeCache;
        IDictionary StartNodeCache(int scenarioID)
        {
            if (startNodeCache == null)
            {
                startNodeCache = new Hashtable();
            }

            if (startNodeCache[scenarioID] == null)
            {
                startNodeCache[scenarioID] = new Hashtable();
            }

            return (IDictionary)startNodeCache[scenarioID];
        }

        /// <summary>
        /// Unlike StartNodeCache, this returns null when the scenario's set has not been built yet;
        /// IsLinkVirtualAndConnectedToPump treats null as the cue to build it. The call also
        /// ensures the outer table exists before that method adds to it.
        /// </summary>
        IDictionary virtualLinksConnectedToPumps;
        IDictionary VirtualLinksConnectedToPumps(int scenarioID)
        {
            if (virtualLinksConnectedToPumps == null)
            {
                virtualLinksConnectedToPumps = new Hashtable();
            }
            if (virtualLinksConnectedToPumps[scenarioID] != null)
            {
                return (IDictionary)virtualLinksConnectedToPumps[scenarioID];
            }
            return null;
        }      

		/// <summary>
		/// Each of these helpers asks OutputFileLibrary for the scenario's file with a fixed
		/// extension. The gutter results name alone comes from GetFileName instead of
		/// GetAnsiFileName.
		/// </summary>
		public static string InputFileName( IDomainDataSet domainDataSet, int scenarioID )
		{
            return OutputFileLibrary.GetAnsiFileName(domainDataSet, scenarioID, "fld");
		}
		
		public static string ResultFileName( IDomainDataSet domainDataSet, int scenarioID )
		{
            return OutputFileLibrary.GetAnsiFileName(domainDataSet, scenarioID, "out");
		}

		public static string NetworkParserFileName( IDomainDataSet domainDataSet, int scenarioID )
		{
            return OutputFileLibrary.GetAnsiFileName(domainDataSet, scenarioID, "bin");
		}		

        public static string GutterResultsFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return OutputFileLibrary.GetFileName(domainDataSet, scenarioID, "gut");
        }

        public static string OutputTextFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return OutputFileLibrary.GetAnsiFileName(domainDataSet, scenarioID, "txt");
        }

        /// <summary>
        /// Holds one GutterSectionDataLoaderFactory per scenario; the lambda builds a factory for a
        /// scenario id the first time it is indexed. Close and a failed Open close the scenario's
        /// entry.
        /// </summary>
        internal StormSewerOutputCachedDataManager<GutterSectionDataLoaderFactory> _GutterFactoryManager;
        StormSewerOutputCachedDataManager<GutterSectionDataLoaderFactory> GutterFactoryManager
        {
            get
            {
                if (_GutterFactoryManager == null)
                {
                    _GutterFactoryManager =
                        new StormSewerOutputCachedDataManager<GutterSectionDataLoaderFactory>(
                            scenID => new GutterSectionDataLoaderFactory(DomainDataSet, scenID)
                        );
                }
                return _GutterFactoryManager;
            }
        }

        /// <summary>
        /// One solver factory is shared by all scenarios. It is created on first access and never
        /// reset by Close.
        /// </summary>
        IGutterSectionCalculatorFactory _GutterSectionCalcFactory;
        public IGutterSectionCalculatorFactory GutterSectionCalculatorFactory
        {
            get
            {
                if (_GutterSectionCalcFactory == null)
                {
                    _GutterSectionCalcFactory = new GutterSectionSolverFactory();
                }
                return _GutterSectionCalcFactory;
            }
        }
        
        /// <summary>
        /// Returns the scenario's loader factory, creating it through the manager's lambda if
        /// needed.
        /// </summary>
        public GutterSectionDataLoaderFactory GutterSectionFactory(int scenarioID)
        {
            return GutterFactoryManager[scenarioID];
        }

        /// <summary>
        /// Output interval in seconds. With at least two time steps it is the gap between the first
        /// two; for [0, 300, 600] that is 300. With zero or one steps it falls back to the
        /// scenario's OutputIncrement calculation option.
        /// </summary>
        public double TimeStepOutputIncrementInSeconds(int scenarioId)
        {
            double[] timeSteps = TimeStepsInSeconds(scenarioId);
            
            if (timeSteps.Length > 1)
                return timeSteps[1] - timeSteps[0];

            var scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
            int calcOptionsID = scenario.CalculationOptionsID(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet));

            var outputIncrementField = (IUnitizedField)DomainDataSet.ScenarioManager.CalculationOptionsManager(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet)).CalculationOptionsField("CivilStormDynamicEngine_OutputIncrement");
            // The working unit is set to seconds before reading, so the returned double is in
            // seconds whatever unit the option is stored in.
            outputIncrementField.WorkingUnitIndex =  Syrofen.Support.Units.UnitConversionManager.UnitIndex.Seconds;
            return outputIncrementField.GetDoubleValue(calcOptionsID);
        }

        /// <summary>
        /// Time step times in seconds, cached per scenario. Times are read from the reader only if
        /// one already exists and is open; otherwise the base class supplies them. Contains is
        /// checked first so that this method does not create a reader as a side effect.
        /// </summary>
        public override double[] TimeStepsInSeconds(int scenarioID)
        {
            if (TimeStepCache[scenarioID] == null)
            {
                double[] timeSteps;
                if (OutputReaders.Contains(scenarioID) && OutputReader(scenarioID).IsOpen())
                {
                    DWOutputReader reader = OutputReader(scenarioID);
                    int numberOfTimeSteps = reader.Footer.NumberOfTimeSteps;
                    timeSteps = new double[numberOfTimeSteps];
                    for (int i = 0; i < timeSteps.Length; i++)
                    {
                        // InvariantCulture keeps the conversion independent of the user's regional
                        // number format.
                        timeSteps[i] = Convert.ToDouble(reader.DynamicResults.TimeStepBroker.CalculationTimeInSeconds(i), CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    timeSteps = base.TimeStepsInSeconds(scenarioID);
                }

                // An empty result is not cached, so a later call, for example after Open, tries
                // again instead of keeping an empty list.
                if (timeSteps.Length != 0)
                {
                    TimeStepCache[scenarioID] = timeSteps;
                }
            }

            double[] cachedTimeSteps = (double[])TimeStepCache[scenarioID];
            if (cachedTimeSteps != null)
            {
                // A copy is returned so callers cannot change the cached array in place.
                double[] copy = new double[cachedTimeSteps.Length];
                cachedTimeSteps.CopyTo(copy, 0);
                return copy;
            }
            return new double[0];
        }

        public FLDResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine)
            : base(domainDataSet, numericalEngine)
        {
            // Starts the surcharge summary timestamp one hour in the past.
            lastTimeSurchargedSummary = DateTime.Now - new TimeSpan(1, 0, 0);
        }

	    /// <summary>
	    /// Maps a result record type name to the broker that serves it. Unknown names go to the
	    /// base class. A few names share one broker class, as the grouped cases below show.
	    /// </summary>
	    protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
	    {
	        IResultRecordDataBroker recordDataBroker;
	        switch (resultRecordTypeName)
	        {
	            case "StandardNodeResults":
	                recordDataBroker = new StandardNodeRecordDataBroker(this);
	                break;

                case "GutterSectionalLinkResults":
                    recordDataBroker = new FLDGutterSectionalLinkRecordDataBroker(this);
                    break;

                // Both names use one broker class, and the name is passed in so that class can
                // tell which record it serves.
                case "GutterFlowResults":
	            case "BasicFlowResults":
	                recordDataBroker = new FLDBasicFlowResultsRecordDataBroker(this, resultRecordTypeName);
	                break;

	            case "BasicHydraulicGradeResults":
	                recordDataBroker = new FLDBasicHydraulicGradeResultsRecordDataBroker(this);
	                break;

	            case "BoundingHydraulicGradeResults":
	                recordDataBroker = new FLDBoundingHydraulicGradeResultsRecordDataBroker(this);
	                break;

	            case "BoundingDepthResults":
	                recordDataBroker = new FLDBoundingDepthResultsRecordDataBroker(this);
	                break;                

	            case "PressureJunctionResults":
	                recordDataBroker = new FLDPressureJunctionResultsRecordDataBroker(this);
	                break;

	            case "BasicVolumeResults":
	                recordDataBroker = new FLDBasicVolumeResultsRecordDataBroker(this);
	                break;

	            case "FlowStatisticsResults":
	                recordDataBroker = new FLDFlowStatisticsResultsRecordDataBroker(this);
	                break;

	            case "BoundingVelocityResults":
	                recordDataBroker = new FLDBoundingVelocityResultsRecordDataBroker(this);
	                break;

	            case "BasicVelocityResults":
	                recordDataBroker = new FLDBasicVelocityResultsRecordDataBroker(this);
	                break;

	            case "BasicHeadlossResults":
	                recordDataBroker = new FLDBasicHeadlossResultsRecordDataBroker(this);
	                break;

	            case "CatchBasinGutterResults":
	                recordDataBroker = new FLDCatchbasinGutterResultsRecordDataBroker(this);
	                break;

                case "BoundingTopWidthResults":
	                recordDataBroker = new FLDBoundingTopWidthResultsRecordDataBroker(this);
	                break;

	            case "VelocityStatistics":
	                recordDataBroker = new FLDVelocityStatisticsResultsRecordDataBroker(this);
	                break;

	            case "FlowInResults":
	                recordDataBroker = new FLDFlowInResultsRecordDataBroker(this);
	                break;

	            case "FlowOutResults":
	                recordDataBroker = new FLDFlowOutResultsRecordDataBroker(this);
	                break;

	            case "FlowSummaryResults":
	                recordDataBroker = new FLDFlowSummaryResultsRecordDataBroker(this);
	                break;

	            case "MiddleVelocityResults":
	                recordDataBroker = new FLDMiddleVelocityResultsRecordDataBroker(this);
	                break;

	            case "BasicOverflowingResults":
	                recordDataBroker = new FLDBasicOverflowingResultsRecordDataBroker(this);
	                break;

	            case "MiddleDepthResults":
	                recordDataBroker = new FLDMiddleDepthResultsRecordDataBroker(this);
	                break;

	            case "MiddleEnergyGradeResults":
	                recordDataBroker = new FLDMiddleEnergyGradeResultsRecordDataBroker(this);
	                break;

	            case "MiddleHydraulicGradeResults":
	                recordDataBroker = new FLDMiddleHydraulicGradeResultsRecordDataBroker(this);
	                break;

	            case "MiddleFroudeNumberResults":
	                recordDataBroker = new FLDMiddleFroudeNumberResultsRecordDataBroker(this);
	                break;

	            case "BasicSurchargedResults":
	                recordDataBroker = new FLDBasicSurchargeResultsRecordDataBroker(this);
	                break;

	            case "BoundingEnergyGradeLineResults":
	                recordDataBroker = new FLDBoundingEnergyGradeResultsRecordDataBroker(this);
	                break;

	            case "FloodwaveElementResults":
	                recordDataBroker = new FloodwaveElementDataBroker(this);
	                break;

                case "StorageNodeResults":
                    recordDataBroker = new StorageNodeRecordDataBroker(this);
                    break;

	            case "CatchbasinNodeResults":
	                recordDataBroker = new CatchBasinRecordDataBroker(this);
	                break;

	            case "StandardLinkResults":
	                recordDataBroker = new StandardLinkRecordDataBroker(this);
	                break;

	            case "StandardLinkDepthResults":
	                recordDataBroker = new StandardLinkDepthRecordDataBroker(this);
	                break;

	            case "SectionalLinkResults":
	                recordDataBroker = new SectionalLinkRecordDataBroker(this);
	                break;

	            case "StandardConduitResults":
	                recordDataBroker = new StandardConduitRecordDataBroker(this);
	                break;

	            case "InflowNodeResults":
	                recordDataBroker = new StandardInflowNodeRecordDataBroker(this);
	                break;

                case "SurfaceInflowNodeResult":
	                recordDataBroker = new SurfaceInflowNodeRecordDataBroker(this);
	                break;

	            case "StandardCatchmentResults":
	                recordDataBroker = new Syrofen.Calculations.HandH.Domain.StandardCatchmentRecordDataBroker(this);
	                break;

                case "LostFlowResults":
	                recordDataBroker = new LostFlowRecordDataBroker(this);
	                break;

	            case "WaterQualityResults":
	                recordDataBroker = new WaterQualityDataBroker(this);
	                break;

                case "HmiScenarioResultRecord":
	                recordDataBroker = new ScenarioResultRecordDataBroker(this);
	                break;

                case "StandardStatistics":
	                recordDataBroker = new StandardStatisticsRecordDataBroker(this);
	                break;

	            case "DepthRatioResults":
	                recordDataBroker = new MaxDepthRatioResultsRecordDataBroker(this);
	                break;

                case "StandardLinkStatistics":
	                recordDataBroker = new StandardLinkStatisticsRecordDataBroker(this);
	                break;

	            // Both statistics names share one broker class, which receives the name to tell
	            // them apart.
	            case "StandardNodeStatistics":
	            case "OverflowStatistics":
                    recordDataBroker = new StandardNodeStatisticsRecordDataBroker(this, resultRecordTypeName);
	                break;

                case "StandardCatchbasinStatistics":
	                recordDataBroker = new StandardCatchbasinStatisticsRecordDataBroker(this);
	                break;

                case "StandardStorageNodeStatistics":
	                recordDataBroker = new StandardStorageNodeStatisticsRecordDataBroker(this);
	                break;

                case "PumpResults":
	                recordDataBroker = new PumpRecordDataBroker(this);
	                break;

                case "PressureNodeResults":
	                recordDataBroker = new PressureNodeRecordDataBroker(this);
	                break;

                case "JunctionChamberResults":
	                recordDataBroker = new JunctionChamberRecordDataBroker(this);
	                break;

                case "StandardCxNodeResults":
	                recordDataBroker = new CrossSectionRecordDataBroker(this);
	                break;

                case "PondInfiltrationResults":
                    recordDataBroker = new PondInfiltrationResultRecordDataBroker(this);
	                break;

                case "BaseLinkResults":
	                recordDataBroker = new BaseLinkResultDataBroker(this);
	                break;

                case "FroudeNumberResults":
	                recordDataBroker = new FroudeNumberResultsDataBroker(this);
	                break;

                // This record name gets a broker of the Null type, built with the name.
                case "StandardInflowNodeResults":
	                recordDataBroker = new NullRecordDataBroker(this, resultRecordTypeName);
	                break;

                // Depth results use the same broker class as StandardNodeResults.
                case "BasicDepthResults":
	                recordDataBroker = new StandardNodeRecordDataBroker(this);
	                break;

                case "NodeInflowResults":
	                recordDataBroker = new LocalInflowRecordDataBroker(this);
	                break;

	            case "BoundingFroudeResults":
	                recordDataBroker = new FLDBoundingFroudeResultsDataBroker(this);
	                break;

	            case "LateralInflowResults":
	                recordDataBroker = new FLDLateralInflowResultRecordDataBroker(this);
	                break;

	            case "GVFTractiveStressResults":
	                recordDataBroker = new FLDTractiveStressResultsRecordDataBroker(this);
	                break;

                case "IdahoPumpResults":
	                recordDataBroker = new FLDIdahoPumpResultsRecordDataBroker(this);
	                break;

	            case "LIDResults":
	                recordDataBroker = new CSDLIDResultsRecordDataBroker(this);
	                break;


				// Any name not listed falls back to the base connection's brokers.
				default:
					recordDataBroker = base.NewResultRecordDataBroker(resultRecordTypeName);
					break;
			}
			return recordDataBroker;
		}

		/// <summary>
		/// Readers are closed before the base disposes, so every per-scenario file handle and cache
		/// is released first.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			CloseAllReaders();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Finds the upstream node of a conduit, channel or gutter link and caches it per scenario;
		/// any other element type throws IndexOutOfRangeException. When the stored start node is a
		/// pond, the pond's Physical_UpstreamPondID is used instead. When it is a boundary
		/// condition of the BoundaryElementType kind, the element it references is used. Only one
		/// such replacement step is made.
		/// </summary>
		internal int GetStartNodeID( int elementID, int scenarioID )
        {
            IDictionary startNodeCache = StartNodeCache(scenarioID);

            if (startNodeCache[elementID] == null)
            {
                int startNodeID;

                switch ((DomainElementType)DomainDataSet.DomainElementTypeID(elementID))
                {
                    case DomainElementType.ConduitElementManager:
                        startNodeID = (int)ConduitStartNodeIDField.GetValue(elementID);
                        break;

                    case DomainElementType.ChannelElementManager:
                        startNodeID = (int)ChannelStartNodeIDField.GetValue(elementID);
                        break;

                    case DomainElementType.GutterLinkElementManager:
                        startNodeID = (int)GutterStartNodeIDField.GetValue(elementID);
                        break;

                    default:
                        throw new IndexOutOfRangeException();
                }
                if (DomainDataSet.DomainElementTypeID(startNodeID) == (int)DomainElementType.PondElementManager)
                {
                    IField pond = DomainDataSet.DomainElementManager((int)DomainElementType.PondElementManager).DomainElementField("Physical_UpstreamPondID", "Physical");
                    startNodeID = (int)pond.GetValue(startNodeID);
                }
                else if (DomainDataSet.DomainElementTypeID(startNodeID) == (int)DomainElementType.BoundaryCondition)
                {
                    IField boundaryCondition = DomainDataSet.DomainElementManager((int)DomainElementType.BoundaryCondition).DomainElementField("BoundaryConditionType", "BoundaryCondition");
                    BoundaryConditionTypeEnum boundaryType = (BoundaryConditionTypeEnum)boundaryCondition.GetValue(startNodeID);
                    if (boundaryType == BoundaryConditionTypeEnum.BoundaryElementType)
                    {
                        IField pond = DomainDataSet.DomainElementManager((int)DomainElementType.BoundaryCondition).DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
                        startNodeID = (int)pond.GetValue(startNodeID);
                    }
                }

                // The cache is filled only after a successful lookup, so an element that threw is
                // looked up again on the next call.
                startNodeCache[elementID] = startNodeID;
            }
            
            return (int)startNodeCache[elementID];
        }

        
        /// <summary>
        /// Says whether a link is a virtual link attached to a pump in this scenario. The first
        /// call for a scenario collects every incoming and outgoing link of every pump. It keeps
        /// conduits whose ConduitShape is Virtual and weirs whose Physical_IsVirtual is true, read
        /// from the scenario's physical alternative. The result is stored as a set, using Hashtable
        /// keys with null values, until Close removes it.
        /// </summary>
        internal bool IsLinkVirtualAndConnectedToPump(int elementId, int scenarioId)
        {
            IDictionary virtualLinksConnectedToPumps = VirtualLinksConnectedToPumps(scenarioId);
            if (virtualLinksConnectedToPumps == null)
            {
                virtualLinksConnectedToPumps = new Hashtable();
                IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);

                int alternativeId = scenario.AlternativeID(PhysicalDataSetTypeID);
                HmIDCollection pumpCollection = DomainDataSet.DomainElementManager((int)DomainElementType.PumpElementManager).ElementIDs();
                for (int i = 0; i < pumpCollection.Count; i++)
                {
                    HmIDCollection pumpLinks = ((IDomainDataSetSearch)DomainDataSet).GetIncomingLinkIDsToNode(pumpCollection[i]);
                    pumpLinks.AddRange(((IDomainDataSetSearch)DomainDataSet).GetOutcomingLinkIDsFromNode(pumpCollection[i]));
                    for (int j = 0; j < pumpLinks.Count; j++)
                    {
                        // A link can appear twice, for example between two pumps; Hashtable.Add
                        // throws on a duplicate key, so repeats are skipped.
                        if (!virtualLinksConnectedToPumps.Contains(pumpLinks[j]))
                        {                            
                            int linkId = pumpLinks[j];
                            int domainElementTypeId = DomainDataSet.DomainElementTypeID(linkId);
                            if (domainElementTypeId == (int)DomainElementType.ConduitElementManager)
                            {                                
                                IField conduitShapeField = DomainDataSet.FieldManager.AlternativeField("ConduitShape", PhysicalDataSetTypeID, domainElementTypeId, alternativeId);
                                ConduitShapeEnum shape = (ConduitShapeEnum)conduitShapeField.GetValue(linkId);
                                if (shape == ConduitShapeEnum.Virtual)
                                {
                                    virtualLinksConnectedToPumps.Add(linkId, null);
                                }
                            } 
                            else if (domainElementTypeId == (int)DomainElementType.Weir)
                            {
                                IField orificeIsVirtualField = DomainDataSet.FieldManager.AlternativeField("Physical_IsVirtual", PhysicalDataSetTypeID, domainElementTypeId, alternativeId);
                                if ((bool)orificeIsVirtualField.GetValue(linkId))
                                {
                                    virtualLinksConnectedToPumps.Add(linkId, null);
                                }
                            }
                        }
                    }
                }

                // "this." reaches the field hidden by the local of the same name; the outer table
                // is known to exist because VirtualLinksConnectedToPumps created it above.
                this.virtualLinksConnectedToPumps.Add(scenarioId, virtualLinksConnectedToPumps);
            }

            if (virtualLinksConnectedToPumps.Contains(elementId))
            {
                return true;
            }

            return false;
        }

		/// <summary>
		/// The scenario ids are copied first because Close removes entries from OutputReaders, and
		/// changing a Hashtable while enumerating it makes the enumerator throw.
		/// </summary>
		void CloseAllReaders()
		{
			IDictionaryEnumerator enumerator = OutputReaders.GetEnumerator();
			int[] scenarioIDs = new int[OutputReaders.Count];
			int i = 0;

			while ( enumerator.MoveNext() )
			{
				scenarioIDs[i++] = (int)enumerator.Key;				
			}

			for ( i = 0; i < scenarioIDs.Length; i ++ )
			{
				this.Close( scenarioIDs[i] );
			}
		}

        public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
        {
            throw new NotImplementedException("ResultPathAndFileNamesFor (FDLResultDataConnection) is not yet implemented.");
        }


		/// <summary>
		/// Runs the base close and then drops every per-scenario item this class holds. The reader
		/// is closed before its entry is removed. The two lazily created caches are null-checked
		/// because they may never have been built.
		/// </summary>
		public override void Close( int scenarioID )
		{
			base.Close( scenarioID );

			if ( TimeStepCache.Contains( scenarioID ) )
			{
                TimeStepCache.Remove(scenarioID);
			}

			if ( NetworkParsers.Contains( scenarioID ) )
			{
				NetworkParsers.Remove( scenarioID );
			}

			if ( OutputReaders.Contains( scenarioID ) )
			{
				OutputReader( scenarioID ).Close();
				OutputReaders.Remove( scenarioID );
			}

            if ( ( startNodeCache != null ) && ( startNodeCache.Contains( scenarioID ) ) )
            {
                startNodeCache.Remove( scenarioID );
            }

            if ((virtualLinksConnectedToPumps != null) && (virtualLinksConnectedToPumps.Contains(scenarioID)))
            {
                virtualLinksConnectedToPumps.Remove(scenarioID);
            }

            GutterFactoryManager.Close(scenarioID);
		}

        /// <summary>
        /// Returns false while the engine is running for the scenario. Otherwise the scenario has
        /// results if any of these holds, tested in order: an open reader, a valid result file,
        /// base class results, or an existing SWMM result file. The validity check can delete the
        /// result file and leaves no reader entry behind.
        /// </summary>
        public override bool HasResults(int scenarioID)
        {
            string resultFileName = ResultFileName(DomainDataSet, scenarioID);
            if (!NumericalEngine.IsRunning(scenarioID))
            {
                if (!OutputReaders.Contains(scenarioID) || !OutputReader(scenarioID).IsOpen())
                {
                    if (!File.Exists(resultFileName) || !IsValidResultFile(scenarioID, resultFileName))
                    {
                        if (!base.HasResults(scenarioID))
                        {
                            return File.Exists(Syrofen.CivilStorm.Calculations.SWMM5.Domain.SWMMResultDataConnection.ResultFileName(DomainDataSet, scenarioID));
                        }                        
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Ignores the element id; results exist when the engine is idle and there is either an
        /// open reader or a valid result file. No base or SWMM fallback is tried here.
        /// </summary>
        public override bool HasHydraulicResults(int elementId, int scenarioID)
        {
            string resultFileName = ResultFileName(DomainDataSet, scenarioID);
            if (!NumericalEngine.IsRunning(scenarioID))
            {
                if (OutputReaders.Contains(scenarioID) && OutputReader(scenarioID).IsOpen())
                    return true;

                if(File.Exists(resultFileName) && IsValidResultFile(scenarioID, resultFileName))
                    return true;
            }
            return false;
        }

	    /// <summary>
	    /// Opens the result file with the scenario's reader to test IsResultValid. An invalid file
	    /// is closed, its read-only attribute is cleared and it is deleted. In every case the
	    /// finally block closes the reader and removes it from OutputReaders, so after this call
	    /// Open must run before results can be read.
	    /// </summary>
	    bool IsValidResultFile(int scenarioID, string resultFileName)
	    {
            DWOutputReader outputReader = OutputReader(scenarioID);
            outputReader.Open(resultFileName);
	        try
	        {
	            bool valid = outputReader.IsResultValid;
	            if (!valid)
	            {
	                outputReader.Close();
	                FileAttributes fileAttributes = File.GetAttributes(resultFileName);
	                if ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
	                {
	                    // Subtracting the flag clears it only because the test above proved the
	                    // ReadOnly bit is set.
	                    fileAttributes -= FileAttributes.ReadOnly;
	                    File.SetAttributes(resultFileName, fileAttributes);
	                }
	                File.Delete(resultFileName);
	            }
	            return valid;
	        }
	        finally
	        {
	            if (outputReader.IsOpen())
	            {
	                outputReader.Close();
	            }
                OutputReaders.Remove(scenarioID);
	        }
	    }

        /// <summary>
        /// Runs the base open and then attaches the reader to the result file if the file exists
        /// and the reader is not already open. On any failure, the reader, hydrograph and composite
        /// EQT entries for the scenario are removed and its gutter factory is closed before the
        /// exception is rethrown, so the next call starts fresh.
        /// </summary>
        public override void Open( int scenarioID )
        {
            try
            {
                base.Open(scenarioID);

                var resultFileName = ResultFileName( DomainDataSet, scenarioID );

                if ( File.Exists( resultFileName ) && !OutputReader( scenarioID ).IsOpen() )
                {
                    OutputReader( scenarioID ).Open( resultFileName );
                }
            }
            catch (Exception e)
            {
                if (OutputReaders.Contains(scenarioID))
                {
                    OutputReaders.Remove(scenarioID);
                }

                if (DMWHydrographOutputReaders.ContainsKey(scenarioID))
                {
                    DMWHydrographOutputReaders.Remove(scenarioID);
                }

                if (DMWEQTOutputReaders.ContainsKey(scenarioID))
                {
                    DMWEQTOutputReaders.Remove(scenarioID);
                }

                GutterFactoryManager.Close(scenarioID);
                throw e;
            }
        }

		/// <summary>
		/// Closes the scenario and, unless the engine is still running, deletes its hydrograph
		/// file. Any error from the deletion is ignored.
		/// </summary>
		public override void Deactivate( int scenarioID )
		{
            Close( scenarioID );

			if ( TimeStepCache.Contains( scenarioID ) )
			{
                TimeStepCache.Remove(scenarioID);
			}

			string resultFileName = ResultFileName( DomainDataSet, scenarioID );
			string hydrographFilename = HydrographFileName( DomainDataSet, scenarioID );

			if ( !NumericalEngine.IsRunning( scenarioID ) && File.Exists( hydrographFilename ) )
			{
				try
				{
					File.Delete( hydrographFilename );
				}
                catch { }
			}
        }

        DateTime lastTimeSurchargedSummary;

		/// <summary>
		/// Contains is checked first so that asking about an unknown scenario does not create a
		/// reader.
		/// </summary>
		public override bool IsActive( int scenarioID )
		{
			return OutputReaders.Contains( scenarioID ) && OutputReader( scenarioID ).IsOpen();
		}
		
		/// <summary>
		/// File extensions that belong to a scenario's results, given without the leading dot.
		/// </summary>
		public string[] ResultFileExtensions()
		{
            return new[] { "out", "bin", "gut", "eqt", "hyg", "cul", "fld", "txt", "lid", "prt", "pmk", "vol" };
        }

		/// <summary>
		/// Returns the scenario's reader, creating an unopened one on first request, so every
		/// caller must check IsOpen before reading.
		/// </summary>
		internal DWOutputReader OutputReader( int scenarioID )
		{
			if ( OutputReaders[scenarioID] == null )
			{
                OutputReaders[scenarioID] = new DWOutputReader();
			}
			return (DWOutputReader)OutputReaders[scenarioID];
		}

        /// <summary>
        /// Run summary: checks six statuses against the reader's accumulated section status mask,
        /// with no element (-1) and no time step (-1), and appends "RunSummary" to each message
        /// key.
        /// </summary>
        public override IUserNotification[] GetRunUserNotificationsSummary(int scenarioID)
        {
            return GetUserNotifications(reader => reader.Summary.AccumulatedSectionSystemStatus, scenarioID, -1, -1, "RunSummary", ElementStatus.IsDry, ElementStatus.IsFlooded, ElementStatus.IsNotConverging, ElementStatus.IsPossibleHydraulicJump, ElementStatus.IsSuperCritical, ElementStatus.IsSurcharged);
        }
        /// <summary>
        /// Same as the run summary, but uses the section status mask for one time step and appends
        /// "TimeStepSummary".
        /// </summary>
        public override IUserNotification[] GetTimeStepUserNotificationsSummary(int scenarioID, int timeStepIndex)
        {
            return GetUserNotifications(reader => reader.DynamicResults.TimeStepBroker.DynamicSectionStatus(timeStepIndex), scenarioID, timeStepIndex, -1, "TimeStepSummary", ElementStatus.IsDry, ElementStatus.IsFlooded, ElementStatus.IsNotConverging, ElementStatus.IsPossibleHydraulicJump, ElementStatus.IsSuperCritical, ElementStatus.IsSurcharged);
        }

        /// <summary>
        /// Combines the DynamicStatus bits of every section of a link, first to last inclusive,
        /// with bitwise OR, so a status present in any section is reported. Sections with 0b001 and
        /// 0b100 give 0b101. The index maps are unboxed directly, so the link must be known to the
        /// reader.
        /// </summary>
        int GetConsolidatedLinkBitMask(DWOutputReader reader, int elementID, int timeStepIndex)
        {
            int firstSectionIndex = (int)reader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[elementID];
            int lastSectionIndex = (int)reader.ElementIDIndexMap.LinkIdLastSectionIndexMap[elementID];
            int bitMask = 0;

            for (var sectionIndex = firstSectionIndex; sectionIndex <= lastSectionIndex; sectionIndex++)
            {
                bitMask |= reader.DynamicResults.GetInt32SectionResult(timeStepIndex, sectionIndex, SectionResultFields.DynamicStatus);
            }
            return bitMask;

        }

        /// <summary>
        /// Notifications for one element at one time step, chosen by kind. Gutter links use their
        /// gutter status and four statuses. Links the reader knows use the combined section mask
        /// and five statuses. Nodes use their mapped section and three statuses. A closed reader or
        /// an element in none of the maps gives an empty array.
        /// </summary>
        public override IUserNotification[] GetUserNotifications(int scenarioID, int elementID, int timeStepIndex)
        {
            var reader = OutputReader(scenarioID);
            if (reader.IsOpen())
            {
                if (DomainDataSet.DomainElementTypeID(elementID) == (int) DomainElementType.GutterLinkElementManager)
                {
                    var gutterIndex = (int) reader.ElementIDIndexMap.GutterIdGutterIndexMap[elementID];
                    // The lambda ignores its parameter and uses the captured reader; both are the
                    // same object, since OutputReader returns the stored instance.
                    return GetUserNotifications(reader1 => reader.DynamicResults.GetInt32GutterResult(timeStepIndex, gutterIndex, GutterResultFields.DynamicStatus), scenarioID, timeStepIndex, elementID, "", ElementStatus.IsDry, ElementStatus.IsNotConverging, ElementStatus.IsPossibleHydraulicJump, ElementStatus.IsSuperCritical);
                }

                if (reader.IsLinkValid(elementID))
                {
                    return GetUserNotifications(reader1 => GetConsolidatedLinkBitMask(reader, elementID, timeStepIndex), scenarioID, timeStepIndex, elementID, "", ElementStatus.IsDry, ElementStatus.IsNotConverging, ElementStatus.IsPossibleHydraulicJump, ElementStatus.IsSuperCritical, ElementStatus.IsSurcharged);
                }

                // The nullable cast turns a missing key, which the Hashtable returns as null, into
                // a null value instead of an exception.
                var sectionIndex = (int?)reader.ElementIDIndexMap.NodeIdSectionIndexMap[elementID];
                if (sectionIndex.HasValue)
                {
                        
                    return GetUserNotifications(reader1 => reader.DynamicResults.GetInt32SectionResult(timeStepIndex, sectionIndex.Value, SectionResultFields.DynamicStatus), scenarioID, timeStepIndex, elementID, "", ElementStatus.IsDry, ElementStatus.IsFlooded, ElementStatus.IsNotConverging);
                    
                }
            }

            return new IUserNotification[] { };
        }

        /// <summary>
        /// Evaluates the mask only when the scenario's reader is open; otherwise the list stays
        /// empty.
        /// </summary>
        IUserNotification[] GetUserNotifications(Func<DWOutputReader, int> maskGetter, int scenarioID, int timeStepIndex, int elementID, string suffix, params ElementStatus[] statuses)
        {
            var notifications = new List<IUserNotification>(10);
            DWOutputReader reader = OutputReader(scenarioID);
            if (reader.IsOpen())
            {
                notifications.AddRange(GetNotifsIfExists(maskGetter(reader), scenarioID, timeStepIndex, elementID, suffix, statuses));
            }

            return notifications.ToArray();
        }

	    /// <summary>
	    /// A status is reported only when all of its bits are set in the mask: with mask 0b0110, a
	    /// status of 0b0100 is reported and one of 0b1000 is not. The query is lazy and runs when
	    /// the caller copies it.
	    /// </summary>
	    IEnumerable<IUserNotification> GetNotifsIfExists(int bitMask, int scenarioID, int timeStep, int elementID, string suffix, params ElementStatus[] statuses)
        {
            return statuses.Where(status => ((bitMask & (int) status) == (int) status)).Select(status => NewUserNotification(scenarioID, elementID, timeStep, GetMessageKeyForStatus(status), suffix, GetMessageKeyHasSubNotifs(status)));
        }

	    /// <summary>
	    /// Every listed status except IsNotConverging has sub-notifications; statuses not listed
	    /// also default to true.
	    /// </summary>
	    bool GetMessageKeyHasSubNotifs(ElementStatus status)
	    {
	        switch (status)
	        {
                case ElementStatus.IsDry:
                    return true;
                    
                case ElementStatus.IsFlooded:
	                return true;

                case ElementStatus.IsNotConverging:
                    return false;

	            case ElementStatus.IsPossibleHydraulicJump:
	                return true;
                    
                case ElementStatus.IsOverflowing:
	                return true;

                case ElementStatus.IsSuperCritical:
	                return true;

                case ElementStatus.IsSurcharged:
                    return true;
            }
	        return true;
	    }

	    /// <summary>
	    /// Base message key for each status; a status outside these seven throws, so callers must
	    /// pass only these.
	    /// </summary>
	    string GetMessageKeyForStatus(ElementStatus status)
        {
            switch (status)
            {
                case ElementStatus.IsDry:
                    return "DWEngineIsDry";
                case ElementStatus.IsFlooded:
                    return "DWEngineIsFlooded";
                case ElementStatus.IsNotConverging:
                    return "DWEngineIsNotConverging";
                case ElementStatus.IsOverflowing:
                    return "DWEngineIsOverflowing";
                case ElementStatus.IsPossibleHydraulicJump:
                    return "DWEngineIsPossibleHydraulicJump";
                case ElementStatus.IsSuperCritical:
                    return "DWEngineIsSuperCritical";
                case ElementStatus.IsSurcharged:
                    return "DWEngineIsSurcharged";
            }
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Builds an error-level hydraulic results notification whose key is the status key plus
        /// the suffix, for example "DWEngineIsDry" + "RunSummary" gives "DWEngineIsDryRunSummary",
        /// and which carries no arguments, units or extra strings.
        /// </summary>
        IUserNotification NewUserNotification(int scenarioID, int elementID, int timeStep, string enumMemberName, string messageKeySuffix, bool hasSubNotifs)
        {
            var userNotification = new CalculationUserNotification(
                (int)CalculationTypesEnum.HydraulicResults, NotificationLevel.Error, enumMemberName + messageKeySuffix,
                "HydraulicResults", elementID, String.Empty, scenarioID, new object[0],
                new Syrofen.Support.Units.Unit[0],
                new string[0],
                timeStep);
            userNotification.HasSubUserNotifications = hasSubNotifs;
            return userNotification;
        }

        /// <summary>
        /// Collects the ids of active elements of every element type supported by the output
        /// dataset type, except manholes. Each type's query uses the active-topology filter and an
        /// empty sort. Its ids are added to the combined collection inside the using block, before
        /// the query result is disposed.
        /// </summary>
        private HmIDCollection GetElementIds(IDomainDataSet adataset)
        {
            HmIDCollection domainElementTypes = adataset.DomainDataSetType().AlternativeType(AllOutputDataSetTypeID).SupportedDomainElementTypeIDs();
            int totalCount = domainElementTypes.Count;
            int eComputeIDCounter = 0;

            HmIDCollection elementIds = new HmIDCollection(1000);
            for (int i = 0; i < domainElementTypes.Count; i++)
            {
                IDomainElementType domainElementType = adataset.DomainDataSetType().DomainElementType(domainElementTypes[i]);

                if (domainElementType.Id != (int)DomainElementType.ManholeElementManager)
                {
                    IDomainElementManager elementManager = adataset.DomainElementManager(domainElementType.Id);

                    using (IHmIDDelayedCollection queryResult = elementManager.SelectElementIDs(new SortContextCollection(), GetFilterContextCollection(adataset, domainElementType.Id)))
                    {
                        elementIds.AddRange((HmIDCollection)queryResult);
                    }
                }

                eComputeIDCounter++;
            }

            return elementIds;
        }

        /// <summary>
        /// A single filter that keeps elements whose HMIActiveTopologyIsActive field equals true.
        /// </summary>
        private FilterContextCollection GetFilterContextCollection(IDomainDataSet adataset, int aintDomainElementTypeId)
        {
            IField activeField =
            adataset.FieldManager.DomainElementField("HMIActiveTopologyIsActive", AllOutputDataSetTypeID, aintDomainElementTypeId);

            FilterContextCollection filterContexts = new FilterContextCollection();

            FilterContext fcActive = new FilterContext(activeField, ComparisonOperator.EqualTo, true);

            filterContexts.Add(fcActive);

            return filterContexts;
        }
    }
}
