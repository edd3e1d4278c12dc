/*
 * Hands out one input object per support element kind, building each one lazily from the dynamic
 * domain data set the first time it is requested. Each public accessor checks its cached field
 * and, when the field is null, calls Initialize with the matching SupportElementType. Initialize
 * creates the input object, fetches that kind's per-id dictionaries from the corresponding manager
 * on DomainDataSet, passes them to the object's own Initialize, and stores the object in the field
 * that the accessor then returns. Later calls return the same instance without querying the data
 * set again. The data set given to the constructor must be a DynamicDomainDataSet, because every
 * build goes through that cast.
 */
#region Imports


using Syrofen.Support.Support;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain;

#endregion

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// SupportElementElement Input.
    /// </summary>
    public class SupportElementElementInput
    {
        #region Private Fields

        /// <summary>
        /// There is one cached input per kind; null means that kind has not been built yet.
        /// </summary>
        private AquifersElementInput aquiferselementinput;
        private CatalogConduitElementInput catalogconduitelementinput;
        private CompositeOutletStructureElementInput compositeoutletstructureelementinput;
        /// <summary>
        /// Held as the interface and cast to DynamicDomainDataSet only when an input is built.
        /// </summary>
        private IDomainDataSet dataset;
        private DimensionlessUnitHydrographElementInput dimensionlessunithydrographelementinput;
        private LandUseElementInput landuseelementinput;
        private PollutantElementInput pollutantelementinput;
        private PollutographElementInput pollutographelementinput;
        private ProfileElementInput profileelementinput;
        /// <summary>
        /// Unlike its siblings, this field's name does not end in elementinput, but it is used in
        /// the same lazy pattern.
        /// </summary>
        private IdahoPumpDefinitionElementInput idahopumpdefinitioninput;
        private RTKSetElementInput rtksetelementinput;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SupportElementElementInput"/> using the specified data set.
        /// </summary>
        public SupportElementElementInput(IDomainDataSet dataset)
        {
            // No manager is queried here, so a data set of the wrong type or a null data set only
            // fails when an accessor first builds an input.
            this.dataset = dataset;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The first call builds and caches the aquifer input. Every later call returns that same
        /// object, even if the data set has changed in the meantime.
        /// </summary>
        public AquifersElementInput AquifersElementInput()
        {
            if (aquiferselementinput == null)
            {
                Initialize(SupportElementType.AquifersElementManager);
            }
            return aquiferselementinput;
        }

        /// <summary>
        /// Uses the same lazy build-and-cache pattern, keyed by CatalogConduitElementManager.
        /// </summary>
        public CatalogConduitElementInput CatalogConduitElementInput()
        {
            if (catalogconduitelementinput == null)
            {
                Initialize(SupportElementType.CatalogConduitElementManager);
            }
            return catalogconduitelementinput;
        }

        /// <summary>
        /// Uses the same lazy pattern, keyed by CompositeOutletStructureElementManager.
        /// </summary>
        public CompositeOutletStructureElementInput CompositeOutletStructureElementInput()
        {
            if (compositeoutletstructureelementinput == null)
            {
                Initialize(SupportElementType.CompositeOutletStructureElementManager);
            }
            return compositeoutletstructureelementinput;
        }

        /// <summary>
        /// Uses the same lazy pattern, keyed by DimensionlessUnitHydrographElementManager.
        /// </summary>
        public DimensionlessUnitHydrographElementInput DimensionlessUnitHydrographElementInput()
        {
            if (dimensionlessunithydrographelementinput == null)
            {
                Initialize(SupportElementType.DimensionlessUnitHydrographElementManager);
            }
            return dimensionlessunithydrographelementinput;
        }

        /// <summary>
        /// Uses the same lazy pattern, keyed by LandUseElementManager.
        /// </summary>
        public LandUseElementInput LandUseElementInput()
        {
            if (landuseelementinput == null)
            {
                Initialize(SupportElementType.LandUseElementManager);
            }
            return landuseelementinput;
        }

        /// <summary>
        /// Uses the same lazy pattern, keyed by PollutantElementManager.
        /// </summary>
        public PollutantElementInput PollutantElementInput()
        {
            if (pollutantelementinput == null)
            {
                Initialize(SupportElementType.PollutantElementManager);
            }
            return pollutantelementinput;
        }

        /// <summary>
        /// Uses the same lazy pattern. The returned object is already initialized, so its lookups
        /// can be called straight away.
        /// </summary>
        public PollutographElementInput PollutographElementInput()
        {
            if (pollutographelementinput == null)
            {
                Initialize(SupportElementType.PollutographElementManager);
            }
            return pollutographelementinput;
        }

        /// <summary>
        /// Uses the same lazy pattern. The returned ProfileElementInput already holds its counts
        /// dictionary.
        /// </summary>
        public ProfileElementInput ProfileElementInput()
        {
            if (profileelementinput == null)
            {
                Initialize(SupportElementType.ProfileElementManager);
            }
            return profileelementinput;
        }

        /// <summary>
        /// Uses the same lazy pattern, caching into idahopumpdefinitioninput.
        /// </summary>
        public IdahoPumpDefinitionElementInput IdahoPumpDefinitionElementInput()
        {
            if (idahopumpdefinitioninput == null)
            {
                Initialize(SupportElementType.IdahoPumpDefinitionElementManager);
            }
            return idahopumpdefinitioninput;
        }

        /// <summary>
        /// Uses the same lazy pattern. The returned RTKSetElementInput has had its nine
        /// dictionaries supplied, so its getters can be called.
        /// </summary>
        public RTKSetElementInput RTKSetElementInput()
        {
            if (rtksetelementinput == null)
            {
                Initialize(SupportElementType.RTKSetElementManager);
            }
            return rtksetelementinput;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Each case creates a new input object, replacing any cached one, and loads it from the
        /// matching manager. A type with no case changes nothing, and the accessor then returns its
        /// field as it was. An override must assign the same field that the accessor returns, or
        /// that accessor gives back null.
        /// </summary>
        protected virtual void Initialize(SupportElementType supportElementType)
        {
            switch (supportElementType)
            {
                case SupportElementType.DimensionlessUnitHydrographElementManager:
                    dimensionlessunithydrographelementinput = new DimensionlessUnitHydrographElementInput();
                    // A single dictionary, the curve counts, is enough for this kind.
                    dimensionlessunithydrographelementinput.Initialize(DomainDataSet.DimensionlessUnitHydrographElementManager.DimensionlessUnitHydrographCurveCounts());                    
                    break;
                case SupportElementType.AquifersElementManager:
                    aquiferselementinput = new AquifersElementInput();
                    // Passes twelve aquifer queries. The input's Initialize binds them by
                    // position, so this sequence must match its parameter list.
                    aquiferselementinput.Initialize(DomainDataSet.AquifersElementManager.Aquifers_Porositys(), DomainDataSet.AquifersElementManager.Aquifers_WiltingPoints(), DomainDataSet.AquifersElementManager.Aquifers_FieldCapacitys(), DomainDataSet.AquifersElementManager.Aquifers_AquiferConductivitys(), DomainDataSet.AquifersElementManager.Aquifers_ConductivitySlopes(), DomainDataSet.AquifersElementManager.Aquifers_TensionSlopes(), DomainDataSet.AquifersElementManager.Aquifers_UpperEvaporationFractions(), DomainDataSet.AquifersElementManager.Aquifers_LowerEvaporationDepths(), DomainDataSet.AquifersElementManager.Aquifers_LowerGroundwaterLossRates(), DomainDataSet.AquifersElementManager.Aquifers_BottomElevations(), DomainDataSet.AquifersElementManager.Aquifers_WaterTableElevations(), DomainDataSet.AquifersElementManager.Aquifers_UnsaturatedZoneMoistures());                    
                    break;
                case SupportElementType.CompositeOutletStructureElementManager:
                    compositeoutletstructureelementinput = new CompositeOutletStructureElementInput();
                    // The fifteen CompositeOutletStructure settings come first and the outlet
                    // structure list counts come last; all are bound by position.
                    compositeoutletstructureelementinput.Initialize(DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_MinHeadwaterElevations(), DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_MaxHeadwaterElevations(), DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_HeadwaterSteps(), DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_MinTailwaterElevations(), DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_MaxTailwaterElevations(), DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_TailwaterSteps(), DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_MaxIterationss(), DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_MinTwTols(), DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_MaxTwTols(), DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_MinHwTols(), DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_MaxHwTols(), DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_MinQTols(), DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_MaxQTols(), DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_OverrideHwRanges(), DomainDataSet.CompositeOutletStructureElementManager.CompositeOutletStructure_OverrideTwRanges(), DomainDataSet.CompositeOutletStructureElementManager.OutletStructureListCounts());
                    break;
                case SupportElementType.ProfileElementManager:
                    profileelementinput = new ProfileElementInput();
                    // Passes only the profile element counts, which become the dictionary behind
                    // ProfileElementsCount.
                    profileelementinput.Initialize(DomainDataSet.ProfileElementManager.ProfileElementsCounts());
                    break;
                case SupportElementType.PollutantElementManager:
                    pollutantelementinput = new PollutantElementInput();
                    // Passes five pollutant queries, bound by position in this order.
                    pollutantelementinput.Initialize(DomainDataSet.PollutantElementManager.Pollutant_RainConcentrations(), DomainDataSet.PollutantElementManager.Pollutant_GroundWaterConcentrations(), DomainDataSet.PollutantElementManager.Pollutant_PollutantDecayCoefficients(), DomainDataSet.PollutantElementManager.Pollutant_CoPollutants(), DomainDataSet.PollutantElementManager.Pollutant_CoFractions());                    
                    break;
                case SupportElementType.IdahoPumpDefinitionElementManager:
                    idahopumpdefinitioninput = new IdahoPumpDefinitionElementInput();
                    // Passes eighteen pump definition queries, eight named with the
                    // IdahoPumpDefinition_ prefix followed by ten without it. Their order must
                    // match the input's parameter list.
                    idahopumpdefinitioninput.Initialize(DomainDataSet.IdahoPumpDefinitionElementManager.IdahoPumpDefinition_MotorEfficiencys(), DomainDataSet.IdahoPumpDefinitionElementManager.IdahoPumpDefinition_IsVariableSpeedDrives(), DomainDataSet.IdahoPumpDefinitionElementManager.IdahoPumpDefinition_HasUserDefinedBestEfficiencyMaxFlows(), DomainDataSet.IdahoPumpDefinitionElementManager.IdahoPumpDefinition_UserDefinedBestEfficiencyMaxFlows(), DomainDataSet.IdahoPumpDefinitionElementManager.IdahoPumpDefinition_PumpAndMotorInertias(), DomainDataSet.IdahoPumpDefinitionElementManager.IdahoPumpDefinition_FullSpeeds(), DomainDataSet.IdahoPumpDefinitionElementManager.IdahoPumpDefinition_ReverseSpinAlloweds(), DomainDataSet.IdahoPumpDefinitionElementManager.IdahoPumpDefinition_SpecificSpeeds(), DomainDataSet.IdahoPumpDefinitionElementManager.PumpDefinitionTypes(), DomainDataSet.IdahoPumpDefinitionElementManager.DesignDischarges(), DomainDataSet.IdahoPumpDefinitionElementManager.DesignHeads(), DomainDataSet.IdahoPumpDefinitionElementManager.ShutoffHeads(), DomainDataSet.IdahoPumpDefinitionElementManager.MaxOperatingDischarges(), DomainDataSet.IdahoPumpDefinitionElementManager.MaxOperatingHeads(), DomainDataSet.IdahoPumpDefinitionElementManager.PumpEfficiencyTypes(), DomainDataSet.IdahoPumpDefinitionElementManager.SpeedEfficiencyCurveCounts(), DomainDataSet.IdahoPumpDefinitionElementManager.PumpFlowDepthCurveCounts(), DomainDataSet.IdahoPumpDefinitionElementManager.PumpFlowVolumeCurveCounts());
                    break;
                case SupportElementType.LandUseElementManager:
                    landuseelementinput = new LandUseElementInput();
                    // The order is StreetCleaningIntervals, PollutantAvailabilitys and
                    // LastCleaneds, then the buildup and washoff collection counts.
                    landuseelementinput.Initialize(DomainDataSet.LandUseElementManager.LandUse_StreetCleaningIntervals(), DomainDataSet.LandUseElementManager.LandUse_PollutantAvailabilitys(), DomainDataSet.LandUseElementManager.LandUse_LastCleaneds(), DomainDataSet.LandUseElementManager.BuildupCollectionCounts(), DomainDataSet.LandUseElementManager.WashoffCollectionCounts());                    
                    break;
                case SupportElementType.CatalogConduitElementManager:
                    catalogconduitelementinput = new CatalogConduitElementInput();
                    // Passes twenty-one catalog conduit queries: the general conduit properties
                    // first, then the channel and pipe-arch shape values, then the roughness type
                    // and curve counts.
                    catalogconduitelementinput.Initialize(DomainDataSet.CatalogConduitElementManager.CatalogConduit_Materials(), DomainDataSet.CatalogConduitElementManager.CatalogConduit_AvailableForDesigns(), DomainDataSet.CatalogConduitElementManager.CatalogConduit_Manufacturers(), DomainDataSet.CatalogConduitElementManager.CatalogConduitShapes(), DomainDataSet.CatalogConduitElementManager.CatalogConduitRises(), DomainDataSet.CatalogConduitElementManager.CatalogConduitSpans(), DomainDataSet.CatalogConduitElementManager.CatalogConduitDiameters(), DomainDataSet.CatalogConduitElementManager.TrapezoidalChannelType_BottomWidths(), DomainDataSet.CatalogConduitElementManager.TrapezoidalChannelType_RightSideSlopes(), DomainDataSet.CatalogConduitElementManager.TrapezoidalChannelType_LeftSideSlopes(), DomainDataSet.CatalogConduitElementManager.RectRoundChannelType_RectBottomRadiuss(), DomainDataSet.CatalogConduitElementManager.RectTriangleChannelType_RectTriangleTriangleHeights(), DomainDataSet.CatalogConduitElementManager.PowerChannelType_PowerExponenets(), DomainDataSet.CatalogConduitElementManager.PipeArchType_FullAreas(), DomainDataSet.CatalogConduitElementManager.PipeArchType_BottomRadiuss(), DomainDataSet.CatalogConduitElementManager.PipeArchType_CornerRadiuss(), DomainDataSet.CatalogConduitElementManager.PipeArchType_TopRadiuss(), DomainDataSet.CatalogConduitElementManager.PipeArchType_BottomDistances(), DomainDataSet.CatalogConduitElementManager.CatalogConduitRoughnessTypes(), DomainDataSet.CatalogConduitElementManager.RoughnessDepthCurveCounts(), DomainDataSet.CatalogConduitElementManager.RoughnessFlowCurveCounts());
                    break;
                case SupportElementType.RTKSetElementManager:
                    rtksetelementinput = new RTKSetElementInput();
                    // This order matches RTKSetElementInput.Initialize: the R, T and K groups,
                    // each in RapidInflow, ModInfiltration, SlowInfiltration order.
                    rtksetelementinput.Initialize(DomainDataSet.RTKSetElementManager.RTKSet_RapidInflowRs(), DomainDataSet.RTKSetElementManager.RTKSet_ModInfiltrationRs(), DomainDataSet.RTKSetElementManager.RTKSet_SlowInfiltrationRs(), DomainDataSet.RTKSetElementManager.RTKSet_RapidInflowTs(), DomainDataSet.RTKSetElementManager.RTKSet_ModInfiltrationTs(), DomainDataSet.RTKSetElementManager.RTKSet_SlowInfiltrationTs(), DomainDataSet.RTKSetElementManager.RTKSet_RapidInflowKs(), DomainDataSet.RTKSetElementManager.RTKSet_ModInfiltrationKs(), DomainDataSet.RTKSetElementManager.RTKSet_SlowInfiltrationKs());                    
                    break;
                case SupportElementType.PollutographElementManager:
                    pollutographelementinput = new PollutographElementInput();
                    // Pollutant ids come first and inflow types second, matching
                    // PollutographElementInput.Initialize.
                    pollutographelementinput.Initialize(DomainDataSet.PollutographElementManager.Pollutograph_PollutantIDs(), DomainDataSet.PollutographElementManager.ConstituentInflowTypes());
                    break;
            }
        }

        #endregion

        #region  Inputs

        public DynamicDomainDataSet DomainDataSet
        {
            // The cast runs on every access. It throws InvalidCastException if the object was
            // built with another IDomainDataSet implementation, and it yields null for a null data
            // set, in which case the manager access that follows throws NullReferenceException.
            get { return ((DynamicDomainDataSet) dataset); }
        }

        #endregion

    }
}
