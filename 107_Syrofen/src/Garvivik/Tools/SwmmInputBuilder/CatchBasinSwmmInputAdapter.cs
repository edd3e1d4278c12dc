/*
 * Turns a catch basin element into SWMM input by choosing a configuration adapter from its inlet
 * type, its catalog inlet and the routing method, then letting that adapter write the node rows.
 * The constructor loads inlet attributes from the catch basin and from the global inlet library
 * into data chunks. It then reads the routing method and sets up water quality and headloss.
 * BuildSwmmInputSections picks the configuration, runs it, collects its notifications and
 * coordinates, then adds the water-quality row and defers to the base class. Basic catch basin
 * data is cached per element ID and added once to the shared network map, while configuration
 * adapters are created lazily and then reused.
 */
namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    using System;
    using System.Collections.Generic;
    using Syrofen.Calculations.GVFSolver;
    using Syrofen.Calculations.SWMM5.InputBuilder;
    using Syrofen.Calculations.SWMM5.InputBuilder.CatchBasinsAndInlets;
    using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
    using Syrofen.Calculations.StormSewer;
    using Syrofen.Domain;
    using Syrofen.Domain.ModelingObjects.Dynamic;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Units;
    using Syrofen.Support.User;
    using Syrofen.SwmmInputBuilder;    
    using static Syrofen.SwmmInputBuilder.SwmmDataHelper;
    using InputBuilder = Syrofen.Calculations.SWMM5.InputBuilder;


    public class CatchbasinSwmmInputAdapter : WaterQualityNodeSwmmInputAdapter2
    {
        /// <summary>
        /// Set by the last EstablishCurrentConfiguration call. It is null when a catalog inlet has
        /// no ID, or when an on-grade catalog inlet is a two-node dynamic sag inlet.
        /// </summary>
        private CatchBasinConfigurationInputAdapter _CurrentConfiguration;

        /// <summary>
        /// Each configuration is created on first use by its property below and then kept, so the
        /// same adapter instance serves every build that picks it.
        /// </summary>
        private CatchBasinConfigurationInputAdapter _OneNodeConfiguration;
        private CatchBasinConfigurationInputAdapter _DynamicConfiguration;
        private CatchBasinConfigurationInputAdapter _TwoNodeStorageConfiguration;
        private CatchBasinConfigurationInputAdapter _TwoNodeDividerConfiguration;
        private CatchBasinConfigurationInputAdapter _HydrologicTwoNodDividerConfiguration;
        private CatchBasinConfigurationInputAdapter _DepthFlowDividerConfiguration;

        /// <summary>
        /// Catch basin attributes keyed by element ID; the catalog chunk below holds the library
        /// inlet type keyed by catalog inlet ID.
        /// </summary>
        private DataChunk _InletData;
        private DataChunk _CatalogInletData;

        /// <summary>
        /// Caches basic data per element ID so the network map receives each node only once from
        /// this adapter.
        /// </summary>
        private Dictionary<int, SwmmCatchBasinData> _CatchBasinDataMap =
            new Dictionary<int, SwmmCatchBasinData>();

        /// <summary>
        /// Read once in the constructor and used by the catalog path and the basic node data;
        /// EstablishHydrologicConfiguration reads the option again itself.
        /// </summary>
        private CivilStormDynamicEngine_SwmmRoutingMethodEnum _SwmmRoutingMethod;


        public CatchbasinSwmmInputAdapter(IDomainElement el, DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
            : base(el, domainDataSet, file, hhRunner, builder)
        {
            // InitializeFields builds the inlet chunks that EstablishCurrentConfiguration and
            // GetNewCatchBasinData read.
            InitializeFields();
            InitializeRoutingMethod();
            InitializeHeadloss();
        }

        protected override int ElementType
        {
            get { return (int)DomainElementType.CatchBasinElementManager; }
        }

        private void InitializeRoutingMethod()
        {
            _SwmmRoutingMethod = (CivilStormDynamicEngine_SwmmRoutingMethodEnum)SwmmDataHelper.Instance.GetCalcOptionsValue("SwmmRoutingMethod");
        }

        /// <summary>
        /// Order: the configuration is chosen and built first, its notifications are appended to
        /// this adapter's list, and only then are its coordinates added. The water-quality row and
        /// base sections follow whether or not a configuration was found.
        /// </summary>
        public override void BuildSwmmInputSections()
        {
            EstablishCurrentConfiguration();

            // A null configuration means the catalog path rejected or could not resolve the inlet,
            // so no node rows or coordinates are written for this element.
            if (_CurrentConfiguration != null)
            {
                // The element's ID and SWMM label are passed in, so the shared configuration
                // instance writes rows for this element only.
                _CurrentConfiguration.BuildSwmmInputSection(IDomainElement.Id, GetSwmmElementLabel());

                Notifications.AddRange(_CurrentConfiguration.NotificationsGenerated);

                _CurrentConfiguration.SetGeometryCoordinate(CatchBasinElement.X, CatchBasinElement.Y);
            }

            MapBentleyNodeData(GetNewWaterQualityRow());

            base.BuildSwmmInputSections();
        }

        /// <summary>
        /// Inflows attach to the chosen configuration's surface node; this expects
        /// BuildSwmmInputSections to have chosen a configuration.
        /// </summary>
        protected override string GetInflowNodeLabel()
        {
            return _CurrentConfiguration.SurfaceNodeLabel;
        }


        /// <summary>
        /// Does nothing when no configuration was chosen.
        /// </summary>
        protected override void ApplyLoads()
        {
            if (_CurrentConfiguration != null)
            {
                _CurrentConfiguration.ApplyLoads();
            }
        }

        /// <summary>
        /// The three hydrologic inlet types depend on the routing method, full capture always uses
        /// the one-node configuration, catalog inlets go through the library lookup, and any other
        /// value throws.
        /// </summary>
        private void EstablishCurrentConfiguration()
        {

            InletTypeEnum inletType = (InletTypeEnum)_InletData.GetValue("InletType", IDomainElement.Id);

            switch (inletType)
            {
                case InletTypeEnum.MaximumCapacityType:
                case InletTypeEnum.HydrologicRatingCurveType:
                case InletTypeEnum.PercentCapture:

                    EstablishHydrologicConfiguration(inletType);

                    break;

                case InletTypeEnum.FullCaptureType:
                    _CurrentConfiguration = OneNodeConfiguration;

                    break;

                case InletTypeEnum.HEC22CatalogInletType:

                    EstablishConfigurationForCatalogInlet();

                    break;
                default:
                    throw new ArgumentOutOfRangeException("Invalid Inlet Type on Catch Basin");
            }
        } 

        /// <summary>
        /// Under kinematic wave routing, the validator runs with the inlet type and the inlet falls
        /// back to the one-node configuration. Under any other routing method it uses the
        /// hydrologic two-node divider.
        /// </summary>
        private void EstablishHydrologicConfiguration(InletTypeEnum inletType)
        {
            CivilStormDynamicEngine_SwmmRoutingMethodEnum routingMethod = (CivilStormDynamicEngine_SwmmRoutingMethodEnum)SwmmDataHelper.Instance.GetCalcOptionsValue("SwmmRoutingMethod");

            if (routingMethod == CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType)
            {
                SwmmValidatorLibrary.Instance[MessageKeys.HydrologicInletsKinematicWaveRoutingMethodIsNotAllowed]
                                     .Validate(-1, -1, inletType, "InletType");

                _CurrentConfiguration = OneNodeConfiguration;
               
            }
            else
            {
                _CurrentConfiguration = HydrologicTwoNodeDividerConfiguration;
            }
        }

        private void EstablishConfigurationForCatalogInlet()
        {
            // Cleared first so that a missing catalog ID does not leave behind the configuration
            // chosen for an earlier element.
            _CurrentConfiguration = null;

            // The ID is nullable; when it is null, none of the branches below run and the
            // configuration stays null.
            int? inletID = (int?)_InletData.GetValueAndValidate(
                "CatalogInletType_InletID", IDomainElement.Id, 2);

            if (inletID != null)
            {
                // The catalog inlet's own type comes from the global inlet library, looked up by
                // the catalog ID rather than by the element ID.
                InletType inletType = (InletType)_CatalogInletData.GetValue("InletType", inletID.Value);

                // A one-node dynamic sag inlet follows the hydrologic rule: one-node under
                // kinematic wave, otherwise the hydrologic two-node divider. The validator call
                // after the choice runs in both cases.
                if (inletType == InletType.OneNodeDynamicSagInlet)
                {
                    if (_SwmmRoutingMethod == CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType)
                    {
                        _CurrentConfiguration = OneNodeConfiguration;
                    }
                    else
                    {
                        _CurrentConfiguration = HydrologicTwoNodeDividerConfiguration;
                    }

                    SwmmValidatorLibrary.Instance[MessageKeys.HydrologicInletsKinematicWaveRoutingMethodIsNotAllowed]
                            .Validate(-1, -1, InletTypeEnum.MaximumCapacityType, "InletType");


                }
                else
                {
                    //Built in inlets only care about a couple of details

                    InletLocation location = (InletLocation)_InletData.GetValue("InletLocation", CurrentID);

                    // For on-grade catalog inlets, a two-node dynamic sag inlet gets no
                    // configuration and a user notification instead. Other types get the dynamic
                    // one-node configuration under kinematic wave, or the two-node divider
                    // otherwise.
                    if (location == InletLocation.OnGrade)
                    {
                        if (_SwmmRoutingMethod == CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType)
                        {
                            if (inletType == InletType.TwoNodeDynamicSagInlet)
                            {
                                _CurrentConfiguration = null;
                                SwmmValidatorLibrary.Instance[MessageKeys.CatchbasinInletLocationOptionSetToOnGradeWithDynamicInletIDUsed]
                                                     .ApplyUserNotificationWithoutValidating(new ValidatorArgs("InletLocation", this.IDomainElement.Id, (int)inletType, location));

                            }
                            else
                            {
                                // The configuration is assigned before the validator runs for the
                                // catalog inlet type.
                                _CurrentConfiguration = DynamicConfiguration;
                                SwmmValidatorLibrary.Instance[MessageKeys.HydrologicInletsKinematicWaveRoutingMethodIsNotAllowed]
                                                  .Validate(-1, -1, InletTypeEnum.HEC22CatalogInletType, "InletType");
                                  

                            }
                        }
                        else
                        {
                            if (inletType == InletType.TwoNodeDynamicSagInlet)
                            {
                                _CurrentConfiguration = null;
                                // Unlike the kinematic-wave branch, this notification carries the
                                // two-node flow splitter type instead of the catalog inlet's own
                                // type.
                                SwmmValidatorLibrary.Instance[MessageKeys.CatchbasinInletLocationOptionSetToOnGradeWithDynamicInletIDUsed]
                                                     .ApplyUserNotificationWithoutValidating(new ValidatorArgs("InletLocation", this.IDomainElement.Id, (int)InletType.TwoNodeFlowSplitter, location));

                            }
                            else
                            {
                                _CurrentConfiguration = TwoNodeDividerConfiguration;
                            }
                           
                        }
                    }
                    else
                    {
                        // For any location other than on grade, the two dynamic one-node types use
                        // the dynamic configuration. Every other catalog type uses the two-node
                        // storage configuration, whatever the routing method.
                        if (inletType == InletType.DynamicOneNodeFlowCapture || inletType == InletType.DynamicOneNodeDepthRatingCurve)
                        {
                            _CurrentConfiguration = DynamicConfiguration;
                        }
                        else
                        {
                            _CurrentConfiguration = TwoNodeStorageConfiguration;
                        }
                    }
                }
            }
        }

        private CatchBasinElement CatchBasinElement
        {
            get { return (CatchBasinElement)IDomainElement; }
        }

        /// <summary>
        /// Builds two chunks: catch basin attributes per element, and the global inlet library's
        /// inlet type per catalog inlet.
        /// </summary>
        private void InitializeFields()
        {
            //Inlet Data
            DataManager inletDataManager = new DataManager();
            inletDataManager.AddEntry("InletType",
                                        DomainElementType.CatchBasinElementManager,
                                        AlternativeType.PhysicalAlternative,
                                        true,
                                        DataChunkletType.Bulk);

            inletDataManager.AddEntry("Physical_InvertElevation",
                                        DomainElementType.CatchBasinElementManager,
                                        AlternativeType.PhysicalAlternative,
                                        true,
                                        DataChunkletType.Bulk);

            inletDataManager.AddEntry("Physical_RimElevation",
                                        DomainElementType.CatchBasinElementManager,
                                        AlternativeType.PhysicalAlternative,
                                        true,
                                        DataChunkletType.Bulk);

            inletDataManager.AddEntry("Physical_GroundElevation",
                                        DomainElementType.CatchBasinElementManager,
                                        AlternativeType.PhysicalAlternative,
                                        true,
                                        DataChunkletType.Bulk);

            inletDataManager.AddEntry("Physical_SetRimToGroundElevation",
                                        DomainElementType.CatchBasinElementManager,
                                        AlternativeType.PhysicalAlternative,
                                        true,
                                        DataChunkletType.Bulk);

            inletDataManager.AddEntry("InletLocation",
                                        DomainElementType.CatchBasinElementManager,
                                        AlternativeType.PhysicalAlternative,
                                        true,
                                        DataChunkletType.Individual);

            // Registered with the Ignore message key; both places that read it check for a null ID
            // themselves.
            inletDataManager.AddEntry("CatalogInletType_InletID",
                                        DomainElementType.CatchBasinElementManager,
                                        AlternativeType.PhysicalAlternative,
                                        true,
                                        DataChunkletType.Individual,
                                        MessageKeys.Ignore);

            _InletData = SwmmDataHelper.Instance.GetDataChunk(inletDataManager);

            DataManager inletLibraryDataManager = new DataManager();
            inletLibraryDataManager.AddEntry("InletType",
                                        SupportElementType.GlobalInletLibrary,
                                        true,
                                        DataChunkletType.Bulk);

            _CatalogInletData = SwmmDataHelper.Instance.GetDataChunk(inletLibraryDataManager);

            InitializeWaterQuality(DomainElementType.CatchBasinElementManager);
        }

        /// <summary>
        /// Returns cached data when present. Otherwise it builds the data, adds it to the shared
        /// network map and caches it, so AddNode runs once per element ID here.
        /// </summary>
        public SwmmCatchBasinData GetBasicCatchBasinData(int elementID)
        {
            SwmmCatchBasinData inletBasicData = null;

            if (!_CatchBasinDataMap.ContainsKey(elementID))
            {
                inletBasicData = GetNewCatchBasinData(elementID);

                SwmmDataHelper.Instance.NetworkMap.AddNode(inletBasicData);

                _CatchBasinDataMap.Add(elementID, inletBasicData);
            }
            else
            {
                inletBasicData = _CatchBasinDataMap[elementID];
            }

            return inletBasicData;
        }
           
        /// <summary>
        /// Collects what SwmmCatchBasinData needs. The catalog flag is computed only for HEC-22
        /// catalog inlets with a non-null catalog ID and stays false otherwise.
        /// </summary>
        private SwmmCatchBasinData GetNewCatchBasinData(int elementID)
        {
            InletTypeEnum inletType = (InletTypeEnum)_InletData.GetValue("InletType", elementID);
            string label = GetElementLabel(elementID, null);
            InletLocation location = (InletLocation)_InletData.GetValue("InletLocation", elementID);
            bool isCatalogDynamicOneNodeFlowCapture = false;

            if (inletType == InletTypeEnum.HEC22CatalogInletType)
            {
                int? inletID = (int?)_InletData.GetValue("CatalogInletType_InletID", elementID);

                if (inletID != null)
                {
                    int catalogInletType = (int)_CatalogInletData.GetValue("InletType", inletID.Value);

                    // True when the library type is the one-node dynamic sag inlet or its numeric
                    // value is 100 or more; a library value of 100 or 101, for example, sets the
                    // flag whatever the type's name.
                    isCatalogDynamicOneNodeFlowCapture = (catalogInletType == (int)InletType.OneNodeDynamicSagInlet || catalogInletType >= 100) ? true : false;
                    
                }
            }

            double invertElevation = (double)_InletData.GetValue("Physical_InvertElevation", elementID);

            bool _SetRimToGroundElevation = (bool)_InletData.GetValue("Physical_SetRimToGroundElevation", elementID);
            // Example: with the flag set and a ground elevation of 105.2, the rim is 105.2
            // whatever the stored rim elevation is; with the flag cleared, the stored rim is used.
            double rimElevation = (_SetRimToGroundElevation) ? (double)_InletData.GetValue("Physical_GroundElevation", elementID) : (double)_InletData.GetValue("Physical_RimElevation", elementID);

            return new SwmmCatchBasinData(elementID, label, rimElevation, invertElevation, _SwmmRoutingMethod, location, inletType, isCatalogDynamicOneNodeFlowCapture);
        }

        protected override void ApplyNodeSpecificData(DataChunk dataChunk) 
        {
        }

        /// <summary>
        /// The first access builds the adapter and later accesses return the same one; of the
        /// configurations here, only the one-node adapter also receives the routing method.
        /// </summary>
        private CatchBasinConfigurationInputAdapter OneNodeConfiguration
        {
            get
            {
                if (_OneNodeConfiguration == null)
                {
                    _OneNodeConfiguration = new CatchBasinOneNodeSwmmInputAdapter(InputFile, Builder, Calculator, _SwmmRoutingMethod, DynamicDomainDataSet);
                }

                return _OneNodeConfiguration;
            }
        }

        private CatchBasinConfigurationInputAdapter DynamicConfiguration
        {
            get
            {
                if (_DynamicConfiguration == null)
                {
                    _DynamicConfiguration = new CatchBasinDynamicOneNodeConfiguration(InputFile, Builder, Calculator, DynamicDomainDataSet);
                }

                return _DynamicConfiguration;
            }
        }

        private CatchBasinConfigurationInputAdapter TwoNodeStorageConfiguration
        {
            get
            {
                if (_TwoNodeStorageConfiguration == null)
                {
                    _TwoNodeStorageConfiguration = new CatchBasinStorageNodeConfiguration(InputFile, Builder, Calculator, DynamicDomainDataSet);
                }

                return _TwoNodeStorageConfiguration;
            }
        }

        private CatchBasinConfigurationInputAdapter TwoNodeDividerConfiguration
        {
            get
            {
                if (_TwoNodeDividerConfiguration == null)
                {
                    _TwoNodeDividerConfiguration = new CatchBasinDividerNodeConfiguration(InputFile, Builder, Calculator, DynamicDomainDataSet);
                }

                return _TwoNodeDividerConfiguration;
            }
        }

        private CatchBasinConfigurationInputAdapter HydrologicTwoNodeDividerConfiguration
        {
            get
            {
                if (_HydrologicTwoNodDividerConfiguration == null)
                {
                    _HydrologicTwoNodDividerConfiguration = new CatchBasinHydrologicDividerNodeConfiguration(InputFile, Builder, Calculator, DynamicDomainDataSet);
                }

                return _HydrologicTwoNodDividerConfiguration;
            }
        }

        private CatchBasinConfigurationInputAdapter DepthFlowDividerConfiguration
        {
            get
            {
                if (_DepthFlowDividerConfiguration == null)
                {
                    _DepthFlowDividerConfiguration = new CatchBasinDepthFlowDividerNodeConfiguration(InputFile, Builder, Calculator, DynamicDomainDataSet);
                }

                return _DepthFlowDividerConfiguration;
            }
        }


        /// <summary>
        /// Network-map node for one catch basin. The rim maps to the top elevation and the invert
        /// to the bottom, and the one-node decision made at construction decides the surface label.
        /// </summary>
        public class SwmmCatchBasinData : InputBuilder.SwmmTopology.NetworkNode
        {
            private bool _IsOneNode;
            private bool _IsCatalogDynamicOneNodeFlowCapture;

            private bool _IsNonDynamicFullFlowCapture;
                                                                                   
            public SwmmCatchBasinData (int catchBasinID, string label, double rimElevation, double invertElevation,
                CivilStormDynamicEngine_SwmmRoutingMethodEnum routingMethod,
                InletLocation inletLocation, InletTypeEnum inletType, bool isCatalogDynamicOneNodeFlowCapture)
                                                :
                base(catchBasinID, label, DomainElementType.CatchBasinElementManager)
            {
                this.TopElevation = rimElevation;
                this.BottomElevation = invertElevation;
                // Must be assigned before DetermineIsOneNode, which reads it.
                this._IsCatalogDynamicOneNodeFlowCapture = isCatalogDynamicOneNodeFlowCapture;

                DetermineIsOneNode(routingMethod, inletLocation, inletType);

                // True only for full capture inlets under any routing method other than kinematic
                // wave.
                this._IsNonDynamicFullFlowCapture = (inletType == InletTypeEnum.FullCaptureType && !(routingMethod == CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType)) ? true : false;

                // Starts false for every catch basin; only the public setter changes it.
                this.IsGutterConnected = false;
            }

            /// <summary>
            /// Kinematic wave with an in-sag HEC-22 catalog inlet not flagged dynamic one-node
            /// gives two nodes. Any non-kinematic method with an inlet type other than full capture
            /// also gives two nodes. Everything else gives one node, such as full capture under any
            /// method or a kinematic-wave on-grade catalog inlet.
            /// </summary>
            private void DetermineIsOneNode(CivilStormDynamicEngine_SwmmRoutingMethodEnum routingMethod, InletLocation location, InletTypeEnum inletType)
            {
                if (routingMethod == CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType &&
                    location == InletLocation.InSag &&
                    inletType == InletTypeEnum.HEC22CatalogInletType &&
                    !this._IsCatalogDynamicOneNodeFlowCapture)
                {
                    this._IsOneNode = false;
                }
                else if (routingMethod != CivilStormDynamicEngine_SwmmRoutingMethodEnum.KinematicWaveType &&
                        inletType != InletTypeEnum.FullCaptureType)
                {
                    _IsOneNode = false;
                }
                else
                {
                    _IsOneNode = true;
                }
            }

            public bool IsOneNode
            {
                get { return _IsOneNode; }
            }

            /// <summary>
            /// A one-node catch basin's surface and subsurface share one label; otherwise the
            /// surface gets a suffix, so CB-1 becomes CB-1_Surface while SubsurfaceLabel stays
            /// CB-1.
            /// </summary>
            public string SurfaceLabel
            {
                get
                {
                    if (_IsOneNode)
                    {
                        return Label;
                    }
                    else
                    {
                        return Label + "_Surface"; 
                    }
                        
                }
            }

            public string SubsurfaceLabel
            {
                get { return Label; }
            }

            public double InvertElevation
            {
                get { return BottomElevation; }
            }

            public bool IsNonDynamicFullFlowCapture
            {
                get { return _IsNonDynamicFullFlowCapture; }
            }

            public double RimElevation
            {
                 get { return TopElevation; }
            }

            public bool IsGutterConnected { get; set; }
        }
    }
}
