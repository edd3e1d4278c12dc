/*
 * Writes one [INFLOWS] row for a node from the wet-weather loads gathered for it. ApplyLoadsImpl
 * first merges into LoadBuilder the reference inflows of catchments that feed the node and of
 * outfalls or headwalls mapped to it, each read through its own data chunk into a separate
 * _ReferenceLoadBuilder. It then picks one layout from the mix of fixed load, hydrograph and
 * pattern flows: a baseline with an optional time series, a baseline with a pattern, a merged time
 * series with a pattern, or one time series built from all flows. In reference-only mode the
 * node's own inflow lists are not read, GetNewLoadBuilder hands out a NullLoadBuilder and the data
 * chunks are null. A separate routine turns the selected storm's rainfall on a 2D mesh cell into a
 * flow series, shared through flags on the input file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.Domain.StormSewer.Library.DataLoaders;

namespace Syrofen.SwmmInputBuilder
{
    /// <summary>
    /// Populates a row in the pending [INFLOWS] section for a given node, based on the matching load.
    /// </summary>
    public class WetWeatherInflowAdapter2 : LoadAdapterBase2
    {

        #region Fields

        // Load builder used for the reference inflows of catchments and boundary elements.
        private WetWeatherLoadBuilder _ReferenceLoadBuilder;

        /// <summary>
        /// cache the input builder reference
        /// </summary>
        private Syrofen.Garvivik.Tools.SwmmInputBuilder.GarvivikSwmmInputBuilder _Builder;

        /// <summary>
        /// Field data for the three reference element types, read by ApplyReferenceInflows.
        /// ApplyCatchments uses the catchment chunk; GetDataChunkForElementType chooses between the
        /// outfall and headwall chunks. All three are null in reference-only mode.
        /// </summary>
        private SwmmDataHelper.DataChunk _CatchmentInflowDataChunk;
        private SwmmDataHelper.DataChunk _OutfallDataDataChunk;
        private SwmmDataHelper.DataChunk _HeadwallDataChunk;
        private SwmmInflowsInputSection _InflowsInputSection;
        /// <summary>
        /// Set by the constructor and read by BuildLoads, InitializeFieldData, HasLoads and
        /// GetNewLoadBuilder to switch off the node's own loads.
        /// </summary>
        private bool _IsReferenceOnly;
        /// <summary>
        /// Receive the out arrays of Calculate2DMeshNodeRunoffInflow, one time and one flow per
        /// intensity step. Both stay null when no storm is selected or matched.
        /// </summary>
        private double[] _MeshNodeInflowTimes;
        private double[] _MeshNodeInflowFlows;
        #endregion

        #region Ctor
        /// <summary>
        /// WetWeatherInflowAdapter2 ctor.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="domType"></param>
        /// <param name="builder"></param>
        /// <param name="domainDataSet"></param>
        public WetWeatherInflowAdapter2(SwmmInputFile file, DomainElementType domType, Syrofen.Garvivik.Tools.SwmmInputBuilder.GarvivikSwmmInputBuilder builder, IDomainDataSet domainDataSet)
            : this(file, domType, builder, false, domainDataSet)
        {
        }
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="file"></param>
        /// <param name="domType"></param>
        /// <param name="builder"></param>
        /// <param name="isReferenceOnly"></param>
        /// <param name="domainDataSet"></param>
        public WetWeatherInflowAdapter2(SwmmInputFile file, DomainElementType domType, Syrofen.Garvivik.Tools.SwmmInputBuilder.GarvivikSwmmInputBuilder builder, bool isReferenceOnly, IDomainDataSet domainDataSet)
            : base(file, domType, domainDataSet)
        {
            // Must be set before the InitializeFieldData calls below, since the override reads it
            // to decide whether to return null.
            _IsReferenceOnly = isReferenceOnly;

            // The cast fails with an InvalidCastException if the INFLOWS section is not a
            // SwmmInflowsInputSection.
            _InflowsInputSection = (SwmmInflowsInputSection)InputFile.GetSection("INFLOWS");
            // A builder kept apart from LoadBuilder so each reference element's lists can be built
            // on their own and then merged through ApplyAdditionalLoads.
            _ReferenceLoadBuilder = new WetWeatherLoadBuilder(domainDataSet);

            _CatchmentInflowDataChunk = InitializeFieldData(DomainElementType.CatchmentElementManager);
            _HeadwallDataChunk = InitializeFieldData(DomainElementType.Headwall);
            _OutfallDataDataChunk = InitializeFieldData(DomainElementType.OutfallElementManager);
            _Builder = builder;
            InitializeDomainElementFields();
        }



        #endregion

        #region Methods

        /// <summary>
        /// Builds loads for reference inflows as well if it's not reference only run.
        /// </summary>
        protected override void BuildLoads()
        {
            // In reference-only mode the builder is called with null lists instead of the node's
            // own inflow and hydrograph lists. Reference inflows are merged into it later, in
            // ApplyLoadsImpl.
            if (_IsReferenceOnly)
            {
                LoadBuilder.BuildLoads(null, null, CurrentElementID, DomType);
                return;
            }

            base.BuildLoads();
        }

        /// <summary>
        /// Only initializes datachunk if it's not reference only run.
        /// </summary>
        /// <param name="domType"></param>
        /// <returns></returns>
        protected override SwmmDataHelper.DataChunk InitializeFieldData(DomainElementType domType)
        {
            // Returning null here means no field data is loaded for the reference element types in
            // reference-only mode.
            if (_IsReferenceOnly)
            {
                return null;
            }

            return base.InitializeFieldData(domType);
        }


        /// <summary>
        /// Reference inflows are merged first so the four checks below see the combined loads. The
        /// checks run in order and the first match writes the row, then returns. Example: a fixed
        /// load plus a hydrograph with no pattern flows matches the first check, giving a
        /// BaselineValue and a TimeSeries. A node with no fixed load, hydrograph or pattern flow
        /// matches none of them, and no row is created.
        /// </summary>
        protected override void ApplyLoadsImpl()
        {
            bool hasValidPatterns = LoadBuilder.HasValidSwmmPatterns();

            //Apply Catchments if connected
            ApplyCatchments();

            //build dwf inflow timeseries data from reference flow
            ApplyBoundaryElements();

            //assumes Fixed and/or Hydrographs only          
            if (IsFixedLoadAndOrHydrographsOnly())
            {
                InitializeInflowRow();
                SetFixedLoadOnly();
                ApplyHydrographsIfAny();

                return;
            }

            //assumes only a single pattern was supplied
            if (IsSinglePatternOnly())
            {
                InitializeInflowRow();
                ApplySinglePattern();
                return;
            }

            //assume fixed load and pattern were applied
            //this mixed scenario works for Junctions since no time series concept exists
            //other elements would throw an exception
            if (IsFixedLoadOrHydrographAndSinglePattern())
            {
                InitializeInflowRow();
                ApplyConsolidatedFixedLoadAndHydrographs();
                ApplySinglePattern();

                return;
            }

            //at this stages with have all wetweather fixed load and/or hydrograph and/or pattern
            //flows to apply, so need to consolidate to one curve through TimeSeries mechanism
            if (HasNonStandardSwmmPatterns())
            {
                InitializeInflowRow();
                ConsolidateAllFlowsAndApplyAsTimeSeries();
                return;
            }
        }

        /// <summary>
        /// The mesh series is computed once per input file: AlreadyCalculateInflow is set after the
        /// first attempt even when no storm was found, so a failed lookup is not retried for later
        /// nodes. MeshTimeSeriesAdded is set only when TIMESERIES rows were written, and every node
        /// reaching this method afterwards gets an INFLOWS row that points at the shared
        /// MeshNodeInflowLabel.
        /// </summary>
        private void AddRainfallRunoffToMeshNode()
        {
            if (!InputFile.AlreadyCalculateInflow)
            {
                Calculate2DMeshNodeRunoffInflow(((IDomainDataSet2DModeling)DomainDataSet).MeshSize, out _MeshNodeInflowTimes, out _MeshNodeInflowFlows);
                InputFile.AlreadyCalculateInflow = true;

                if (_MeshNodeInflowTimes != null)
                {
                    for (int i = 0; i < _MeshNodeInflowTimes.Length; i++)
                    {
                        SwmmTimeSeriesInputSection timeSeries = (SwmmTimeSeriesInputSection)InputFile.GetSection("TIMESERIES");
                        SwmmInputRow row = timeSeries.NewInputRow();
                        row.SetValue("Name", InputFile.MeshNodeInflowLabel);
                        // Times are formatted with the invariant culture so the decimal separator
                        // is always a period, whatever the machine's locale.
                        row.SetValue("Time", _MeshNodeInflowTimes[i].ToString(System.Globalization.CultureInfo.InvariantCulture));

                        // Flows come out of the calculation in cfs and are converted to the input
                        // file's unit system here.
                        row.SetValue("Value", _MeshNodeInflowFlows[i], Unit.CFS, InputFile.UnitSystem);
                    }

                    InputFile.MeshTimeSeriesAdded = true;
                }
            }

            if (InputFile.MeshTimeSeriesAdded)
            {
                InitializeInflowRow();
                CurrentRow.SetValue("TimeSeries", InputFile.MeshNodeInflowLabel);
            }
        }

        /// <summary>
        /// Has loads for fixed loads as well as reference inflows.
        /// </summary>
        /// <param name="elementID"></param>
        /// <returns></returns>
        public override bool HasLoads(int elementID)
        {
            //check fixed load list and hydrograph list first
            bool hasLoad = (!_IsReferenceOnly) && base.HasLoads(elementID);
            // In reference-only mode the base lists are skipped, so the node counts as loaded only
            // when a catchment feeds it or the boundary inflow map contains it. These are the same
            // two sources ApplyCatchments and ApplyBoundaryElements draw on, so a change to one
            // side should be matched on the other.
            if (_Builder != null)
            {
                //Apply Catchments if connected
                hasLoad = hasLoad || _Builder.EpaCatchmentAdapter.CatchmentsWhichSupplyInflowToNode.ContainsKey(elementID);

                //build dwf inflow timeseries data from reference flow
                hasLoad = hasLoad || _Builder.BoundaryElementsInflowsMap.ContainsElement(elementID);
            }

            return hasLoad;
        }

        /// <summary>
        /// Apply the reference inflows of the catchments that supply inflow to the current element.
        /// </summary>
        private void ApplyCatchments()
        {
            // ContainsKey is checked before the indexer so a node with no feeding catchment is
            // skipped instead of throwing KeyNotFoundException.
            if (_Builder != null && _Builder.EpaCatchmentAdapter.CatchmentsWhichSupplyInflowToNode.ContainsKey(CurrentElementID))
            {
                List<int> catchmentIDs = _Builder.EpaCatchmentAdapter.CatchmentsWhichSupplyInflowToNode[CurrentElementID];

                foreach (int id in catchmentIDs)
                {
                    ApplyReferenceInflows(id, DomainElementType.CatchmentElementManager, _CatchmentInflowDataChunk);
                }
            }
        }

        /// <summary>
        /// Apply boundary node inflows on element with spatially matching geometry
        /// Example of boundary element include DWFCatchment, SwmmDWFOutfall, SwmmDWFHeadWall
        /// </summary>
        private void ApplyBoundaryElements()
        {
            if (_Builder != null)
            {
                // Each ID in the list is looked up for its element type, which decides the data
                // chunk; types other than outfall and headwall make GetDataChunkForElementType
                // throw.
                List<int> nodes = _Builder.BoundaryElementsInflowsMap.GetListsOfInflowNodesForBoundaryID(CurrentElementID);

                foreach (int id in nodes)
                {
                    DomainElementType domType = SwmmDataHelper.Instance.GetDomainElementTypeForID(id);
                    ApplyReferenceInflows(id, domType, GetDataChunkForElementType(domType));
                }
            }
        }


        /// <summary>
        /// Returns the datachunk based on the domain type.
        /// </summary>
        /// <param name="domType"></param>
        /// <returns></returns>
        private SwmmDataHelper.DataChunk GetDataChunkForElementType(DomainElementType domType)
        {
            // Only outfalls and headwalls are valid here; catchments are handled separately by
            // ApplyCatchments with their own chunk.
            switch (domType)
            {
                case DomainElementType.OutfallElementManager:
                    return _OutfallDataDataChunk;
                case DomainElementType.Headwall:
                    return _HeadwallDataChunk;
            }

            throw new ArgumentOutOfRangeException("Invalid inflow reference element");
        }

        /// <summary>
        /// Reads the reference element's inflow and hydrograph lists under the same field names
        /// this adapter uses for nodes (InflowList and InflowHydrographList), builds them with
        /// _ReferenceLoadBuilder, then adds the result to the node's LoadBuilder.
        /// </summary>
        private void ApplyReferenceInflows(int elementID, DomainElementType domType, SwmmDataHelper.DataChunk dataChunk)
        {
            ICollectionFieldListManager inflowList = (ICollectionFieldListManager)dataChunk.GetValue(LoadList, elementID);
            ICollectionFieldListManager inflowHydrographList = (ICollectionFieldListManager)dataChunk.GetValue(HydrographList, elementID);

            _ReferenceLoadBuilder.BuildLoads(inflowList, inflowHydrographList, elementID, domType);

            LoadBuilder.ApplyAdditionalLoads(_ReferenceLoadBuilder);
        }



        /// <summary>
        /// Pattern only: no fixed load, no hydrograph, and patterns SWMM can take directly.
        /// </summary>
        private bool IsSinglePatternOnly()
        {
            return !LoadBuilder.HasFixedLoad && !LoadBuilder.HasHydrograph && LoadBuilder.HasValidSwmmPatterns();
        }

        /// <summary>
        /// Fixed load, hydrograph or both, with no pattern flows at all.
        /// </summary>
        private bool IsFixedLoadAndOrHydrographsOnly()
        {
            return (LoadBuilder.HasFixedLoad || LoadBuilder.HasHydrograph) && !LoadBuilder.HasPatternFlows;
        }

        /// <summary>
        /// Fixed load or hydrograph together with directly usable patterns; this case is reached
        /// only when the first check failed, so pattern flows are present.
        /// </summary>
        private bool IsFixedLoadOrHydrographAndSinglePattern()
        {
            return (LoadBuilder.HasFixedLoad || LoadBuilder.HasHydrograph) && LoadBuilder.HasValidSwmmPatterns();
        }

        /// <summary>
        /// Pattern flows exist but cannot be written as SWMM patterns, so they have to be turned
        /// into a time series.
        /// </summary>
        private bool HasNonStandardSwmmPatterns()
        {
            return LoadBuilder.HasPatternFlows && !LoadBuilder.HasValidSwmmPatterns();
        }

        private void SetFixedLoadOnly()
        {
            //assumes in cfs since internal units are cfs
            this.CurrentRow.SetValue("BaselineValue", LoadBuilder.ConstFlow, Unit.CFS, InputFile.UnitSystem);
        }

        /// <summary>
        /// When the hydrograph is null or empty, nothing is set and the row keeps only its baseline
        /// value.
        /// </summary>
        private void ApplyHydrographsIfAny()
        {
            //only a Hydrograph                   
            if (LoadBuilder.Hydrograph != null && LoadBuilder.Hydrograph.Count > 0)
            {
                this.CurrentRow.SetValue("TimeSeries", TimeSeriesLabel);
                BuildTimeSeriesFromCurve(TimeSeriesLabel, LoadBuilder.Hydrograph);
            }
        }

        /// <summary>
        /// The fixed load is folded into the time series as a constant curve instead of being
        /// written as BaselineValue, because ApplySinglePattern, called right after, writes the
        /// pattern's flow into BaselineValue.
        /// </summary>
        private void ApplyConsolidatedFixedLoadAndHydrographs()
        {
            ICurve mergedCurve = new Curve(default(UnitConversionManager.UnitIndex), default(UnitConversionManager.UnitIndex));

            if (LoadBuilder.HasFixedLoad)
            {
                mergedCurve = AddCurveToSumCurve(mergedCurve, CreateFixedLoadHydrograph());
            }

            if (LoadBuilder.HasHydrograph)
            {
                mergedCurve = AddCurveToSumCurve(mergedCurve, LoadBuilder.Hydrograph);
            }

            this.CurrentRow.SetValue("TimeSeries", TimeSeriesLabel);
            BuildTimeSeriesFromCurve(TimeSeriesLabel, mergedCurve);
        }

        /// <summary>
        /// Fixed loads are analogous to a constant hydrograph that lasts for the whole simulation duration.
        /// </summary>
        protected ICurve CreateFixedLoadHydrograph()
        {
            // Two points at the same flow span the run. Example: a flow of 2.5 with
            // DurationInHours of 24 gives the points (0, 2.5) and (24, 2.5).
            double flow = LoadBuilder.ConstFlow;
            ICurve curve = new Curve(default(UnitConversionManager.UnitIndex), default(UnitConversionManager.UnitIndex));
            curve.AddPoint(0.0, flow);
            curve.AddPoint(DurationInHours, flow);
            return curve;
        }

        private void ApplySinglePattern()
        {
            // Only the first applied pattern is used; its flow becomes the baseline and its labels
            // the baseline pattern.
            int patternID = LoadBuilder.GetAppliedPatterns()[0];
            double flow = LoadBuilder.GetFlowForPatternID(patternID);
            CachedPattern patternData = PatternDataManager.Instance.GetPatternData(patternID);
            // Makes sure the pattern's definition is present in the file so the label set below
            // refers to something SWMM can read.
            PatternDataManager.Instance.WritePatternIfNeeded(patternID);

            //assumes in cfs since internal units are cfs
            this.CurrentRow.SetValue("BaselineValue", flow, Unit.CFS, InputFile.UnitSystem);

            // The three checks run in sequence and each overwrites BaselinePattern, so the last
            // one that applies wins. Example: a pattern with both hourly and monthly data ends
            // with the monthly label.
            if (patternData.HasHourly)
            {
                this.CurrentRow.SetValue("BaselinePattern", patternData.Pattern_Hourly_Label);
            }
            if (patternData.HasDaily)
            {
                this.CurrentRow.SetValue("BaselinePattern", patternData.Pattern_Daily_Label);
            }
            if (patternData.HasMonthly)
            {
                this.CurrentRow.SetValue("BaselinePattern", patternData.Pattern_Monthly_Label);
            }
        }


        /// <summary>
        /// Unlike ApplyConsolidatedFixedLoadAndHydrographs, the fixed load goes into BaselineValue
        /// here and stays out of the merged curve. The pattern curve replaces the empty starting
        /// curve, and the hydrograph is summed onto it.
        /// </summary>
        private void ConsolidateAllFlowsAndApplyAsTimeSeries()
        {
            ICurve mergedCurve = new Curve(default(UnitConversionManager.UnitIndex), default(UnitConversionManager.UnitIndex));

            if (LoadBuilder.HasPatternFlows)
            {
                mergedCurve = ConsolidatePatternFlowsToHydrograph();
            }

            if (LoadBuilder.HasHydrograph)
            {
                mergedCurve = AddCurveToSumCurve(mergedCurve, LoadBuilder.Hydrograph);
            }

            //apply the baseline separately if it exists
            if (LoadBuilder.HasFixedLoad)
            {
                CurrentRow.SetValue("BaselineValue", LoadBuilder.ConstFlow, Unit.CFS, InputFile.UnitSystem);
            }

            this.CurrentRow.SetValue("TimeSeries", TimeSeriesLabel);

            BuildTimeSeriesFromCurve(TimeSeriesLabel, mergedCurve);
        }

        /// <summary>
        /// Each branch of ApplyLoadsImpl calls this once before writing values, so CurrentRow
        /// always points at the row for the current node.
        /// </summary>
        private void InitializeInflowRow()
        {
            this.CurrentRow = _InflowsInputSection.NewInputRow();
            this.CurrentRow.SetValue("Node", this.ElementLabel);
            CurrentRow.SetValue("Parameter", "FLOW");
        }
        #endregion

        #region Properties

        /// <summary>
        /// Loads are read from the infiltration and inflow alternative.
        /// </summary>
        protected override AlternativeType AltType
        {
            get { return AlternativeType.InfiltrationAndInflowAlternative; }
        }

        /// <summary>
        /// These field names are used for the node's own lists and also by ApplyReferenceInflows on
        /// catchments, outfalls and headwalls, so those elements must expose the same names.
        /// </summary>
        protected override string LoadList
        {
            get { return "InflowList"; }
        }

        protected override string LoadListCount
        {
            get { return "InflowListCount"; }
        }

        protected override string HydrographList
        {
            get { return "InflowHydrographList"; }
        }

        protected override string HydrographListCount
        {
            get { return "InflowHydrographListCount"; }
        }

        #endregion
        #region Methods

        protected override LoadBuilderBase GetNewLoadBuilder()
        {
            // In reference-only mode a NullLoadBuilder stands in for the node's own loads.
            if (_IsReferenceOnly) return new NullLoadBuilder(DomainDataSet);
            return new WetWeatherLoadBuilder(DomainDataSet);
        }

        /// <summary>
        /// Finds the storm selected in the active scenario's rainfall-runoff alternative and
        /// converts its intensities into inflow for one square mesh cell. When no storm is
        /// selected, or none of the IdfCurve2 groups holds it, a warning notification is added and
        /// both outputs stay null.
        /// </summary>
        private void Calculate2DMeshNodeRunoffInflow(double meshSize, out double[] times, out double[] flows)
        {
            times = null;
            flows = null;

            // Registers the storm event group fields read below, so one data chunk serves every
            // group.
            SwmmDataHelper.DataManager dataManager = new SwmmDataHelper.DataManager();

            dataManager.AddEntry("StormEventGroupType", SupportElementType.StormEventGroup, true, DataChunkletType.Bulk, MessageKeys.MSG_INVALID_STORM_EVENT_GROUP_TYPE);
            dataManager.AddEntry("StormEventsCollectionCount", SupportElementType.StormEventGroup, true, DataChunkletType.Bulk);
            dataManager.AddEntry("StormEventsCollection", SupportElementType.StormEventGroup, true, DataChunkletType.Individual);
            dataManager.AddEntry("RainDataFileType_RainFile", SupportElementType.StormEventGroup, true, DataChunkletType.Bulk, MessageKeys.MSG_INVALID_RAIN_DATAFILE_TYPE);
            dataManager.AddEntry("RainDataFileType", SupportElementType.StormEventGroup, true, DataChunkletType.Bulk);
            dataManager.AddEntry("RainUnits", SupportElementType.StormEventGroup, true, DataChunkletType.Bulk);

            SwmmDataHelper.DataChunk stormSewerSupportElementCollectionDataChunk = SwmmDataHelper.Instance.GetDataChunk(dataManager);

            int activeScenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario activeScenario = (IScenario)DomainDataSet.ScenarioManager.Element(activeScenarioID);
            // The selected storm is stored per rainfall-runoff alternative, so the active
            // scenario's alternative ID is needed to read it.
            int alternativeID = activeScenario.AlternativeID((int)AlternativeType.RainfallRunoffAlternative);


            IField systemStormEventIDField = DomainDataSet.FieldManager.SystemRecordField("SystemStormEventID", (int)AlternativeType.RainfallRunoffAlternative);
            object systemStormEventID = systemStormEventIDField.GetValue(alternativeID);

            // A null ID means no storm group is selected, which leads to the warning in the else
            // branch.
            if (systemStormEventID != null)
            {
                string stormID = (string)systemStormEventID;

                //find the selected storm
                IModelingElementManager stormEventsManager = DomainDataSet.SupportElementManager((int)SupportElementType.StormEventGroup);
                ModelingElementCollection stormEvents = stormEventsManager.Elements();

                int count = stormEvents.Count;
                // The flag stays true while no matching storm has been found; it is still true
                // after the loop only when the search failed, which triggers the warning.
                bool hasValidStorm = true;
                for (int i = 0; i < count; i++)
                {
                    ISupportElement element = (ISupportElement)stormEvents[i];
                    StormEventGroupTypeEnum type = (StormEventGroupTypeEnum)stormSewerSupportElementCollectionDataChunk.GetValueAndValidate(
                        "StormEventGroupType", element.Id, (int)SupportElementType.StormEventGroup);

                    if (type == StormEventGroupTypeEnum.IDFCurve)
                    {
                        continue;
                    }

                    // Only groups of type IdfCurve2 are searched; every other type is skipped.
                    if (type != StormEventGroupTypeEnum.IdfCurve2)
                    {
                        continue;
                    }

                    int countStorm = (int)stormSewerSupportElementCollectionDataChunk.GetValue("StormEventsCollectionCount", element.Id);
                    ICollectionFieldListManager stormEventsContainer = (ICollectionFieldListManager)stormSewerSupportElementCollectionDataChunk.GetValue(
                        "StormEventsCollection", element.Id);

                    IField fieldStormIdentifier = stormEventsContainer.Field("StormEventsCollection_StormIdentifier");
                    for (int j = 0; j < countStorm; ++j)
                    {
                        string stormName = (string)fieldStormIdentifier.GetValue(j);
                        // Storms are matched by identifier with an ordinal, case-sensitive
                        // comparison.
                        if (stormID.Equals(stormName))
                        {
                            // Working units are set before the values are read so start time and
                            // increment come back in minutes.
                            IField fieldStartTime = stormEventsContainer.Field("StormEvent_StartTime");
                            ((IUnitizedField)fieldStartTime).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;
                            IField fieldEndTime = stormEventsContainer.Field("StormEvent_EndTime");
                            IField fieldIncrement = stormEventsContainer.Field("StormEvent_Increment");
                            ((IUnitizedField)fieldIncrement).WorkingUnitIndex = UnitConversionManager.UnitIndex.Minutes;

                            double startTime = (double)fieldStartTime.GetValue(j);
                            double increment = (double)fieldIncrement.GetValue(j);

                            IField field = stormEventsContainer.Field("StormEventIntensities");
                            ICollectionFieldListManager stormIntensities = (ICollectionFieldListManager)field.GetValue(j);
                            // Intensities are read in inches, to be converted to feet below.
                            IField fieldStormIntensity = stormIntensities.Field("StormEventIntensities_StormEventIntensity");
                            ((IUnitizedField)fieldStormIntensity).WorkingUnitIndex = UnitConversionManager.UnitIndex.Inches;
                            IDictionary valuesIntensity = fieldStormIntensity.GetValues();
                            int cnt = stormIntensities.Count;

                            times = new double[cnt];
                            flows = new double[cnt];

                            for(int k=0;k<cnt; ++k)
                            {
                                // Times step from the start by the increment in minutes. Example:
                                // start 0 and increment 5 give 0, 5, 10 and so on.
                                times[k] = startTime + k * increment;

                                // Flow is cell area times intensity in feet, divided by 3600.
                                // Example: a meshSize of 10 and an intensity of 1.2 inches give
                                // 100 times 0.1 divided by 3600, about 0.00278, which the caller
                                // writes as cfs.
                                double rainfallIntensityInches = (double)valuesIntensity[k];
                                flows[k] = (meshSize * meshSize)
                                    * Unit.Feet.ConvertFrom(rainfallIntensityInches, Unit.Inches) / 3600;
                            }
 

                            // The first matching storm ends the search; later groups are not
                            // examined.
                            hasValidStorm = false;
                            return;
                        }
                    }
                }

                if (hasValidStorm)
                {
                    IUserNotification notification = new CalculationUserNotification(
                        0, NotificationLevel.Warning, ((Syrofen.Support.User.MessageKeys)Syrofen.Garvivik.Tools.SwmmInputBuilder.GarvivikSwmmInputBuilder.RAIN_DATA_NOT_FOUND).ToString(),
                        "HydrologyValidationSource", 0);
                    Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmValidatorLibrary.Instance.AddNotification(notification);
                    return;
                }

            }
            else
            {
                IUserNotification notification = new CalculationUserNotification(
                    0, NotificationLevel.Warning, ((Syrofen.Support.User.MessageKeys)Syrofen.Garvivik.Tools.SwmmInputBuilder.GarvivikSwmmInputBuilder.RAIN_GROUP_NONE_SELECTED).ToString(),
                    "HydrologyValidationSource", 0);
                Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation.SwmmValidatorLibrary.Instance.AddNotification(notification);
            }
        }
        #endregion
    }
}
