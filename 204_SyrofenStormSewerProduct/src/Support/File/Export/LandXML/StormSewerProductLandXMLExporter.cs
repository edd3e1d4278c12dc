/*
 * Runs a complete LandXML export of a storm-sewer model. Export records the data set, unit system,
 * engine and result state, builds the project, application, units and pipe network sections,
 * creates shared loaders, exports every element type and writes the file. ExportNodes creates a
 * loader per node type and keeps it in a field. The NodeLoaders registry, which link exporters
 * receive for node lookups, is built from those fields on first access and then cached, so node
 * export has to come before it.
 */
namespace Syrofen.StormSewerProduct.Support.File.Export.LandXML
{
    using Syrofen.Domain;
    using Syrofen.Support.LandXML.Data;
    using Syrofen.Support.LandXML.Export;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Support.User;

    public class StormSewerProductLandXMLExporter : StormSewerLandXmlExporter
    {
        // Fields
        protected StormSewerProductNodeLoaders m_NodeLoaders;
        private CatchBasinDataLoader m_CatchBasinDataLoader;
        private StormSewerProductCrossSectionDataLoader m_CrossSectionDataLoader;
        private StormSewerProductWetWellDataLoader m_WetWellDataLoader;
        private StormSewerProductPondOutletDataLoader m_PondOutletDataLoader;
        private StormSewerProductPumpDataLoader m_PumpDataLoader;
        private StormSewerProductOutfallDataLoader m_OutfallDataLoader;
        private StormSewerProductJunctionChamberDataLoader m_JunctionChamberDataLoader;
        private PressureJunctionDataLoader m_PressureJunctionDataLoader;
        private AirValveDataLoader m_AirValveDataLoader;
        private HeadwallDataLoader m_HeadwallLoader;
        private TapNodeDataLoader m_TapNodeLoader;
        private PropertyConnectionDataLoader m_PropertyConnectionLoader;
        private StormSewerPondDataLoader m_PondDataLoader;

        // Methods
        public StormSewerProductLandXMLExporter()
        {
            this.m_NodeLoaders = null;
            this.m_CatchBasinDataLoader = null;
            this.m_CrossSectionDataLoader = null;
            this.m_WetWellDataLoader = null;
            this.m_PondOutletDataLoader = null;
            this.m_OutfallDataLoader = null;
            this.m_JunctionChamberDataLoader = null;
            this.m_PressureJunctionDataLoader = null;
            this.m_AirValveDataLoader = null;
            this.m_HeadwallLoader = null;
            this.m_TapNodeLoader = null;
            this.m_PropertyConnectionLoader = null;
            this.m_PondDataLoader = null;
        }

        /// <summary>
        /// Loaders are created only after BuildUnits and BuildPipeNetworkManager have run. The file
        /// is written by a new LandXmlExporter only once ExportDomainElements has filled
        /// m_LandXmlDataSet.
        /// </summary>
        public override void Export(IDomainDataSet domainDataSet, string fileName, UnitConversionManager.UnitSystemIndex systemIndex, Syrofen.StormSewer.Application.IStormSewerProject proj, string engine)
        {
            this.m_domainDataSet = domainDataSet;
            this.m_LandXmlDataSet = new LandXmlDataSet();
            this.m_UnitSystemIndex = systemIndex;
            this.m_calcEngine = engine;
            int activeScenarioId = this.m_domainDataSet.ScenarioManager.ActiveScenarioID;
            // Results are checked only for the active scenario, through the engine the caller
            // named, and this flag is passed to every loader and exporter built afterward.
            this.m_boolHasResults = this.m_domainDataSet.NumericalEngine(engine).ResultDataConnection.HasResults(activeScenarioId);
            this.BuildProject(proj);
            this.BuildApplication();
            this.BuildUnits();
            this.BuildPipeNetworkManager();
            this.m_NodeDataLoader = this.GetNewNodeDataLoader(this.m_domainDataSet, this.m_Units, this.m_boolHasResults);
            this.m_LinkDataLoader = new StormSewerProductLandXMLLinkDataLoader(this.m_domainDataSet, this.m_Units, this.m_boolHasResults, DomainElementType.BaseLinkElementManager, this.CalcEngine);
            this.ExportDomainElements();
            new LandXmlExporter().Export(this.m_LandXmlDataSet, fileName, this.m_UnitSystemIndex);
        }

        /// <summary>
        /// Catchments are exported after the base network; LID elements are only reported, never
        /// exported.
        /// </summary>
        protected override void ExportDomainElements()
        {
            base.ExportDomainElements();
            this.ExportCatchments();
            this.ExportLIDElements();
        }

        /// <summary>
        /// Conduits, channels and gutters use the fixed engine name "IxsalioProductEngine", while
        /// pressure pipes and laterals use CalcEngine. Conduit, channel, gutter and lateral
        /// exporters receive NodeLoaders, so its registry holds only the node loaders already
        /// assigned when it is first read.
        /// </summary>
        protected override void ExportLinks()
        {
            StormSewerProductConduitDataLoader conduitLoader = new StormSewerProductConduitDataLoader(this.DataSet, this.Units, this.HasResults, "IxsalioProductEngine");
            new StormSewerProductLandXMLConduitExporter(this.DataSet, this.Notifications, this.HasResults, this.NodeLoaders, conduitLoader, this.CurrentPipeNetworkManager, this.m_UnitSystemIndex, "IxsalioProductEngine").Export();
            StormSewerProductChannelDataLoader channelLoader = new StormSewerProductChannelDataLoader(this.DataSet, this.Units, this.HasResults, "IxsalioProductEngine");
            new StormSewerProductLandXMLChannelExporter(this.DataSet, this.HasResults, this.NodeLoaders, channelLoader, this.Notifications, this.CurrentPipeNetworkManager, this.m_UnitSystemIndex, "IxsalioProductEngine").Export();
            StormSewerProductGutterDataLoader gutterLoader = new StormSewerProductGutterDataLoader(this.DataSet, this.Units, this.HasResults, "IxsalioProductEngine");
            new StormSewerProductLandXMLGutterExporter(this.DataSet, this.Notifications, this.HasResults, this.NodeLoaders, gutterLoader, this.CurrentPipeNetworkManager, "IxsalioProductEngine").Export();
            PressurePipeDataLoader pressurePipeDataLoader = new PressurePipeDataLoader(this.DataSet, this.Units, this.HasResults, this.CalcEngine);
            new LandXmlPressurePipeExporter(this.DataSet, this.Notifications, this.HasResults, this.NodeDataLoader, this.LinkDataLoader, pressurePipeDataLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
            LateralDataLoader lateralLoader = new LateralDataLoader(this.DataSet, this.Units, this.HasResults, DomainElementType.LateralLinkElementManager, this.CalcEngine);
            new LandXMLLateralExporter(this.DataSet, this.Notifications, this.HasResults, this.NodeLoaders, lateralLoader, this.CurrentPipeNetworkManager, this.m_UnitSystemIndex, this.CalcEngine).Export();
        }

        /// <summary>
        /// Each node type gets a new loader stored in a field before its exporter runs. Those
        /// fields are what NodeLoaders registers, so link exporters can reach a loader created here
        /// only if NodeLoaders is first read after this method.
        /// </summary>
        protected override void ExportNodes()
        {
            this.m_PumpDataLoader = new StormSewerProductPumpDataLoader(this.DataSet, this.Units, this.HasResults, "IxsalioProductEngine");
            // The pump loader is passed twice, as both the general node loader and the
            // pump-specific loader.
            new StormSewerProductLandXMLPumpExporter(this.DataSet, this.Notifications, this.HasResults, this.m_PumpDataLoader, this.m_PumpDataLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
            this.m_WetWellDataLoader = new StormSewerProductWetWellDataLoader(this.DataSet, this.Units, this.HasResults, "IxsalioProductEngine");
            new StormSewerProductLandXMLWetWellExporter(this.DataSet, this.Notifications, this.HasResults, this.m_WetWellDataLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
            this.m_PondOutletDataLoader = new StormSewerProductPondOutletDataLoader(this.DataSet, this.Units, this.HasResults, "IxsalioProductEngine");
            new StormSewerProductLandXMLPondOutletExporter(this.DataSet, this.Notifications, this.HasResults, this.m_PondOutletDataLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
            this.m_OutfallDataLoader = new StormSewerProductOutfallDataLoader(this.DataSet, this.Units, this.HasResults, "IxsalioProductEngine");
            new StormSewerProductLandXMLOutfallExporter(this.DataSet, this.Notifications, this.HasResults, this.m_OutfallDataLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
            // The gravity structure loader is created before the manhole export and is reused
            // later by the catch basin exporter.
            this.m_GravityStructureDataLoader = new GravityStructureDataLoader(this.m_domainDataSet, this.m_Units, this.HasResults, this.m_calcEngine);
            // Manholes are read through the shared m_NodeDataLoader, which NodeLoaders also
            // registers for the manhole type.
            new LandXmlManholeExporter(this.m_domainDataSet, this.Notifications, this.HasResults, this.m_NodeDataLoader, this.m_GravityStructureDataLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
            this.m_CrossSectionDataLoader = new StormSewerProductCrossSectionDataLoader(this.DataSet, this.Units, this.HasResults, "IxsalioProductEngine");
            new StormSewerProductLandXMLCrossSectionExporter(this.DataSet, this.Notifications, this.HasResults, this.m_CrossSectionDataLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
            this.m_CatchBasinDataLoader = new CatchBasinDataLoader(this.DataSet, this.Units, this.HasResults, "IxsalioProductEngine");
            new LandXmlCatchBasinExporter(this.DataSet, this.Notifications, this.HasResults, this.m_CatchBasinDataLoader, this.GravityStructureDataLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
            this.m_JunctionChamberDataLoader = new StormSewerProductJunctionChamberDataLoader(this.DataSet, this.Units, this.HasResults, "IxsalioProductEngine");
            new StormSewerProductLandXMLJunctionChamberExporter(this.DataSet, this.Notifications, this.HasResults, this.m_JunctionChamberDataLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
            this.m_PressureJunctionDataLoader = new PressureJunctionDataLoader(this.DataSet, this.Units, this.HasResults, this.CalcEngine);
            new LandXmlPressureJunctionExporter(this.DataSet, this.Notifications, this.HasResults, this.NodeDataLoader, this.m_PressureJunctionDataLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
            this.m_AirValveDataLoader = new AirValveDataLoader(this.DataSet, this.Units, this.HasResults, this.CalcEngine);
            new LandXmlAirValveExporter(this.DataSet, this.Notifications, this.HasResults, this.NodeDataLoader, this.m_AirValveDataLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
            this.m_HeadwallLoader = new HeadwallDataLoader(this.DataSet, this.Units, this.HasResults, this.CalcEngine);
            new StormSewerProductLandXMLHeadwallExporter(this.DataSet, this.Notifications, this.HasResults, this.NodeDataLoader, this.m_HeadwallLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
            this.m_TapNodeLoader = new TapNodeDataLoader(this.DataSet, this.Units, this.HasResults, this.CalcEngine);
            new LandXMLTapExporter(this.DataSet, this.Notifications, this.HasResults, this.m_TapNodeLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
            this.m_PropertyConnectionLoader = new PropertyConnectionDataLoader(this.DataSet, this.Units, this.HasResults, this.CalcEngine);
            new LandXMLPropertyConnectionExporter(this.DataSet, this.Notifications, this.HasResults, this.m_PropertyConnectionLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
            this.m_PondDataLoader = new StormSewerPondDataLoader(this.DataSet, this.Units, this.HasResults, this.CalcEngine);
            new LandXMLPondExporter(this.DataSet, this.Notifications, this.HasResults, this.m_PondDataLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
        }

        private void ExportCatchments()
        {
            CatchmentDataLoader catchmentLoader = new CatchmentDataLoader(this.DataSet, this.Units, this.HasResults, "IxsalioProductEngine");
            new LandXmlCatchmentExporter(this.DataSet, this.Notifications, this.HasResults, this.NodeDataLoader, catchmentLoader, this.CurrentPipeNetworkManager, this.CalcEngine).Export();
        }

        /// <summary>
        /// If the model holds any LID elements, one information notification is added in place of
        /// exporting them; with none, nothing is added.
        /// </summary>
        private void ExportLIDElements()
        {
            if (this.m_domainDataSet.DomainElementManager((int)DomainElementType.LIDElementManager).Count > 0)
            {
                IUserNotification notification = new CalculationUserNotification(-1, NotificationLevel.Information, "LandXMLLIDNotSupported", "LandXmlExportInfo");
                this.Notifications.Add(notification);
            }
        }

        /// <summary>
        /// Reaches the result state through the active scenario's result manager for the engine it
        /// reports for HMIStandardResultRecord, a different route from the check in Export.
        /// </summary>
        private bool GetHasResults()
        {
            int scenarioID = this.m_domainDataSet.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (IScenario)this.m_domainDataSet.ScenarioManager.Element(scenarioID);
            IResultManager resultMgr = scenario.ResultManager(scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"));
            return resultMgr.HasResults;
        }

        protected override ConduitDataLoader GetNewConduitDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults)
        {
            return new ConduitDataLoader(dataSet, units, hasResults, this.CalcEngine);
        }

        /// <summary>
        /// Export uses this for m_NodeDataLoader, so the manhole entry in NodeLoaders is a
        /// StormSewerProductNodeDataLoader.
        /// </summary>
        protected override NodeDataLoader GetNewNodeDataLoader(IDomainDataSet dataSet, UnitsLandXmlElement units, bool hasResults)
        {
            return new StormSewerProductNodeDataLoader(dataSet, units, hasResults, this.CalcEngine);
        }

        // Properties
        protected override DomainElementType BaseLinkType
        {
            get
            {
                return DomainElementType.BaseLinkElementManager;
            }
        }

        /// <summary>
        /// These accessors return their fields as they stand, which is null until ExportNodes
        /// assigns them.
        /// </summary>
        protected StormSewerProductCrossSectionDataLoader CrossSectionDataLoader
        {
            get
            {
                return this.m_CrossSectionDataLoader;
            }
        }

        protected StormSewerProductWetWellDataLoader WetWellDataLoader
        {
            get
            {
                return this.m_WetWellDataLoader;
            }
        }

        protected StormSewerProductPondOutletDataLoader PondOutletDataLoader
        {
            get
            {
                return this.m_PondOutletDataLoader;
            }
        }

        protected StormSewerProductPumpDataLoader PumpDataLoader
        {
            get
            {
                return this.m_PumpDataLoader;
            }
        }

        protected StormSewerProductOutfallDataLoader OutfallDataLoader
        {
            get
            {
                return this.m_OutfallDataLoader;
            }
        }

        /// <summary>
        /// Each AddLoader call captures a field's value at the moment of first access, and the
        /// registry is then reused. A field still null at that time stays null in the registry for
        /// the rest of the export. Ponds map to the pond outlet loader and manholes to the shared
        /// node data loader.
        /// </summary>
        protected virtual StormSewerProductNodeLoaders NodeLoaders
        {
            get
            {
                if (this.m_NodeLoaders == null)
                {
                    this.m_NodeLoaders = new StormSewerProductNodeLoaders(this.DataSet);
                    this.m_NodeLoaders.AddLoader(DomainElementType.CatchBasinElementManager, this.m_CatchBasinDataLoader);
                    this.m_NodeLoaders.AddLoader(DomainElementType.ManholeElementManager, this.m_NodeDataLoader);
                    this.m_NodeLoaders.AddLoader(DomainElementType.CrossSectionNodeElementManager, this.CrossSectionDataLoader);
                    this.m_NodeLoaders.AddLoader(DomainElementType.OutfallElementManager, this.OutfallDataLoader);
                    this.m_NodeLoaders.AddLoader(DomainElementType.PondElementManager, this.PondOutletDataLoader);
                    this.m_NodeLoaders.AddLoader(DomainElementType.PumpElementManager, this.PumpDataLoader);
                    this.m_NodeLoaders.AddLoader(DomainElementType.WetWellElementManager, this.WetWellDataLoader);
                    this.m_NodeLoaders.AddLoader(DomainElementType.JunctionChamberElementManager, this.m_JunctionChamberDataLoader);
                    this.m_NodeLoaders.AddLoader(DomainElementType.PressureJunctionElementManager, this.m_PressureJunctionDataLoader);
                    this.m_NodeLoaders.AddLoader(DomainElementType.AirValveElementManager, this.m_AirValveDataLoader);
                    this.m_NodeLoaders.AddLoader(DomainElementType.Headwall, this.m_HeadwallLoader);
                    this.m_NodeLoaders.AddLoader(DomainElementType.TapNodeElementManager, this.m_TapNodeLoader);
                    this.m_NodeLoaders.AddLoader(DomainElementType.PropertyConnectionElementManager, this.m_PropertyConnectionLoader);
                }
                return this.m_NodeLoaders;
            }
        }
    }
}
