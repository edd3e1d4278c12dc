/*
 * Builds the SWMM input for one node element, leaving node-specific parts to derived classes.
 * Construction fetches the junction and coordinate sections. Node, water-quality and headloss data
 * come from cached data chunks, which the Map methods copy into a row supplied by the caller.
 * BuildSwmmInputSections only applies loads, through a consolidated load adapter created on first
 * use. The network node and load adapter live until ResetState clears them. The data chunks and
 * sections are kept across resets.
 */
#region APPLICABLE NAMESPACES...

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.SwmmInputBuilder;
using DataChunk = Syrofen.SwmmInputBuilder.SwmmDataHelper.DataChunk;
using DataManager = Syrofen.SwmmInputBuilder.SwmmDataHelper.DataManager;
using scs = Syrofen.Calculations.StormSewer;

using Syrofen.Calculations.SWMM5.InputBuilder;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
#endregion

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    /// <summary>
    /// Node Swmm Input Adapter.
    /// </summary>
    public abstract class NodeSwmmInputAdapter2 : GarvivikElementSwmmInputAdapter
    {
        #region fields...
        /// <summary>
        /// Fetched on first read of H2SSection, not in InitializeSections, unlike the junction and
        /// coordinate sections.
        /// </summary>
        Syrofen.SwmmInputBuilder.H2SNodeSwmmInputSection _H2SSwmmInputSection;
        Syrofen.SwmmInputBuilder.SwmmCoordinateInputSection _CoordinateSection;
        Syrofen.SwmmInputBuilder.SwmmJunctionInputSection _JunctionSection;
        /// <summary>
        /// Assigned from outside through the public InfiltrationConsolidater property.
        /// </summary>
        private ConduitInfiltrationConsolidater _ConduitInfiltrationConsolidater;
        private Syrofen.SwmmInputBuilder.ConsolidatedLoadAdapter2 _ConsolidatedLoadAdapter;
        DataChunk _WaterQualityDataChunk;
        DataChunk _NodeDataChunk;
        /// <summary>
        /// Set only by InitializeHeadloss, so MapBentleyHeadlossData reads this field unset unless
        /// that method ran first.
        /// </summary>
        private DataChunk _HeadlossDataChunk;
        /// <summary>
        /// Created and registered on the first read of CurrentNodeCache after construction or after
        /// ResetState.
        /// </summary>
        private Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology.NetworkNode _NetworkNode;        
        private const double SMALLVALUE = .01;
        private const string FIXEDPATTERN = "FixedPattern";
        #endregion

        #region constructors...
        /// <summary>
        /// Both constructors fetch the junction and coordinate sections once the base constructor
        /// has stored the input file.
        /// </summary>
        public NodeSwmmInputAdapter2(IDomainElement el, DynamicDomainDataSet domainDataSet, Syrofen.SwmmInputBuilder.SwmmInputFile file,
            Syrofen.Calculations.StormSewer.IHydrologyHydraulicsRunner hhRunner,
            GarvivikSwmmInputBuilder builder)
            : base(el, domainDataSet, file, hhRunner, builder)
        {
            InitializeSections();
        }

        public NodeSwmmInputAdapter2(DynamicDomainDataSet domainDataSet, SwmmInputFile file,
            Syrofen.Calculations.StormSewer.IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
            : base(domainDataSet, file, hhRunner, builder)
        {
            InitializeSections();
        }
        #endregion

        #region Private Methods...
        /// <summary>
        /// Direct casts throw if the section stored under either name is of another type.
        /// </summary>
        private void InitializeSections()
        {
            this._JunctionSection = (SwmmJunctionInputSection)InputFile.GetSection("JUNCTIONS");
            this._CoordinateSection = (SwmmCoordinateInputSection)InputFile.GetSection("COORDINATES");
        }
        #endregion

        #region Protected Methods...
        /// <summary>
        /// Called once per adapter, from InitializeNodeData, with the freshly built node chunk.
        /// </summary>
        protected abstract void ApplyNodeSpecificData(DataChunk dataChunk);

        /// <summary>
        /// Clears only per-element objects; the next read of CurrentNodeCache or LoadAdapter builds
        /// new ones.
        /// </summary>
        protected virtual void ResetState()
        {
            _ConsolidatedLoadAdapter = null;            
            _NetworkNode = null;
        }

        /// <summary>
        /// Loads are the only output here; rows, coordinates and headloss are left to derived
        /// classes.
        /// </summary>
        public override void BuildSwmmInputSections()
        {            
            ApplyLoads();
        }                

        protected Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology.NetworkNode CurrentNodeCache
        {
            get
            {
                // The node is added to the shared network map only when created, so repeated reads
                // return the same object without adding it twice.
                if(_NetworkNode == null)
                {
                    _NetworkNode = GetNewNetworkNode();
                    SwmmDataHelper.Instance.NetworkMap.AddNode(_NetworkNode);
                }

                return _NetworkNode;
            }
        }

        protected virtual Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology.NetworkNode GetNewNetworkNode()
        {            
            // The element type is cast from ElementType and the last constructor argument is
            // passed as null.
            return new Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology.NetworkNode(CurrentID, this.GetSwmmElementLabel(), (DomainElementType)this.ElementType, null);
        }

        protected void InitializeWaterQuality(DomainElementType domType)
        {
            // Both entries are optional and per element, and report MissingData when a value is
            // absent.
            DataManager dataManager = new DataManager();
            dataManager.AddEntry("WaterQuality_BOD", domType, AlternativeType.WaterQualityAlternative, false, DataChunkletType.Individual, MessageKeys.MissingData);
            dataManager.AddEntry("WaterQuality_H2S", domType, AlternativeType.WaterQualityAlternative, false, DataChunkletType.Individual, MessageKeys.MissingData);
            _WaterQualityDataChunk = SwmmDataHelper.Instance.GetDataChunk(dataManager);
        }

        protected void InitializeHeadloss()
        {
            DataManager dataManager = new DataManager();
            // All four entries are read from the gravity structure manager whatever the node's own
            // type. The method is bulk-loaded and required, and the benching method has no message
            // key.
            dataManager.AddEntry("HeadlossMethod", DomainElementType.GravityStructureElementManager, AlternativeType.HeadlossAlternative, true, DataChunkletType.Bulk, MessageKeys.MissingRequiredData);
            dataManager.AddEntry("AbsoluteType_AbsoluteHeadloss", DomainElementType.GravityStructureElementManager, AlternativeType.HeadlossAlternative, true, DataChunkletType.Individual, MessageKeys.MissingData);
            dataManager.AddEntry("StandardType_StandardHeadlossCoefficient", DomainElementType.GravityStructureElementManager, AlternativeType.HeadlossAlternative, true, DataChunkletType.Individual, MessageKeys.MissingData);
            dataManager.AddEntry("Hec22BenchingMethod", DomainElementType.GravityStructureElementManager, AlternativeType.HeadlossAlternative, true, DataChunkletType.Individual);
            _HeadlossDataChunk = SwmmDataHelper.Instance.GetDataChunk(dataManager);
        }


        /// <summary>
        /// Rows come from the H2S node section, which the H2SSection property fetches on first use.
        /// </summary>
        protected SwmmInputRow GetNewWaterQualityRow(){
            return H2SSection.NewInputRow();
        }
        

        /// <summary>
        /// The name is written first, then water quality, then headloss, all into the same row.
        /// </summary>
        protected virtual void MapBentleyNodeData(SwmmInputRow row)
        {
            row.SetValue("Name", GetSwmmElementLabel());
            MapBentleyWaterQualityData(row);
            MapBentleyHeadlossData(row);
        }

        protected virtual void MapBentleyHeadlossData(SwmmInputRow row)
        {
            bool lossesOK;
            // The mapped method picks what goes into LoseData1. Any method type other than the
            // three cases leaves LoseData1 unmapped and raises no notification.
            HeadlossMethodType lossType = (HeadlossMethodType) MapValueToSection(_HeadlossDataChunk, row, "HeadlossMethod", "LoseType");
            switch(lossType)
            {
                case HeadlossMethodType.Absolute:
                    double xValue = MapUnitizedValueToSection(_HeadlossDataChunk, row, "AbsoluteType_AbsoluteHeadloss", "LoseData1", Unit.UnitlessUnit);
                    // For example, a value of 0.5 triggers the validation notification, while 0 or
                    // a negative value raises nothing.
                    lossesOK = xValue > 0;
                    if(lossesOK)
                        ApplyHeadlossValidation();
                    break;
                case HeadlossMethodType.Standard:
                    double xValue1 = MapUnitizedValueToSection(_HeadlossDataChunk, row, "StandardType_StandardHeadlossCoefficient", "LoseData1", Unit.UnitlessUnit);
                    lossesOK = xValue1 > 0;
                    if(lossesOK)
                        ApplyHeadlossValidation();
                    break;
                case HeadlossMethodType.Manhole_HEC22:
                    // HEC-22 maps the benching method unchanged and always triggers the
                    // notification, with no value check.
                    MapValueToSection(_HeadlossDataChunk, row, "Hec22BenchingMethod", "LoseData1");
                    ApplyHeadlossValidation();
                    break;
            }
        }

        private void ApplyHeadlossValidation()
        {
            // The notification is raised only when the input file lacks extended-data support. It
            // is applied directly with -1 positions and no message arguments, without running the
            // validator.
            if(!this.InputFile.SupportsExtendedData)
            {
                SwmmValidatorLibrary.Instance[MessageKeys.SWMM_AllElementsMustPointToValidLink].ApplyUserNotificationWithoutValidating(-1, -1, new string[0]);
            }
        }

        protected virtual void MapBentleyWaterQualityData(SwmmInputRow row)
        {            
            // H2S and BOD are both written in milligrams per liter.
            MapUnitizedValueToSection(_WaterQualityDataChunk, row, "WaterQuality_H2S", "H2S", Unit.MilligramsPerLiter);
            MapUnitizedValueToSection(_WaterQualityDataChunk, row, "WaterQuality_BOD", "BOD", Unit.MilligramsPerLiter);
        }             
        
        protected virtual void ApplyLoads()
        {
            // The domain element id picks the loads and the label names the SWMM node they attach
            // to.
            LoadAdapter.ApplyLoads(this.IDomainElement.Id, this.GetSwmmElementLabel());
        }
        #endregion

        #region Properties...

        private Syrofen.SwmmInputBuilder.ConsolidatedLoadAdapter2 LoadAdapter
        {
            get
            {

                if(_ConsolidatedLoadAdapter == null)
                {

                    // Without a builder, the catchment map, calculator and builder are all passed
                    // as null, and only the input file, element type and data set are supplied.
                    if(this.Builder != null)
                        _ConsolidatedLoadAdapter = new ConsolidatedLoadAdapter2(this.InputFile, (DomainElementType)this.IDomainElement.DomainElementTypeID, Builder.NodeIDCatchmentMap, this.Calculator, Builder, base.DynamicDomainDataSet);
                    else
                        _ConsolidatedLoadAdapter = new ConsolidatedLoadAdapter2(this.InputFile, (DomainElementType)this.IDomainElement.DomainElementTypeID, null, null, null, base.DynamicDomainDataSet);
                }
                return _ConsolidatedLoadAdapter;
            }
        }

        protected UnitConversionManager.UnitIndex FlowUnit
        {
            get
            {
                // Any unit system other than US customary yields cubic meters per second.
                if(InputFile.UnitSystem == UnitConversionManager.UnitSystemIndex.UsCustomary)
                    return UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                else
                    return UnitConversionManager.UnitIndex.CubicMetersPerSecond;
            }
        }

        SwmmCoordinateInputSection CoordinateSection
        {
            get
            {
                return _CoordinateSection;
            }
        }

        protected SwmmJunctionInputSection JunctionSection
        {
            get
            {
                return _JunctionSection;
            }
        }

        H2SNodeSwmmInputSection H2SSection
        {
            get
            {
                if (_H2SSwmmInputSection == null)
                {
                    _H2SSwmmInputSection = (H2SNodeSwmmInputSection)InputFile.GetSection("H2S_Node");
                   
                }
                return _H2SSwmmInputSection;
            }
        }

        protected void SetCoordinatesForNode()
        {
            // The first read of NodeDataChunk builds it and runs ApplyNodeSpecificData. The stored
            // value must be a GeometryPoint, or the cast throws.
            GeometryPoint geometryPoint = (GeometryPoint)NodeDataChunk.GetValue("HMIGeometry", CurrentID);
            SetCoordinatesForNode(geometryPoint);
        }

        protected void SetCoordinatesForNode(GeometryPoint point)
        {
            SwmmInputRow newCoordRow = CoordinateSection.NewInputRow();
            newCoordRow.SetValue("Node", GetSwmmElementLabel());
            // Coordinates are treated as feet and converted to the input file's unit system.
            newCoordRow.SetValue("X-Coord", point.X, Unit.Feet, InputFile.UnitSystem);
            newCoordRow.SetValue("Y-Coord", point.Y, Unit.Feet, InputFile.UnitSystem);
        }

        /// <summary>
        /// By default inflows attach to the node's own label.
        /// </summary>
        protected virtual string GetInflowNodeLabel()
        {
            return this.GetSwmmElementLabel();
        }

        public ConduitInfiltrationConsolidater InfiltrationConsolidater
        {
            get
            {
                return _ConduitInfiltrationConsolidater;
            }
            set
            {
                _ConduitInfiltrationConsolidater = value;
            }
        }
        
        /// <summary>
        /// Built on first read, which also runs ApplyNodeSpecificData. ResetState does not clear
        /// it.
        /// </summary>
        protected DataChunk NodeDataChunk
        {
            get
            {
                if (_NodeDataChunk == null)
                    InitializeNodeData();                
                
                return _NodeDataChunk;
            }
        }

        void InitializeNodeData()
        {
            DataManager dataManager = new DataManager();
            // All three entries are required and bulk-loaded from the base node manager: geometry,
            // ground elevation and active-topology flag.
            dataManager.AddEntry("HMIGeometry", DomainElementType.BaseNodeElementManager, AlternativeType.HmiDataSetGeometryAlternative, true, DataChunkletType.Bulk);
            dataManager.AddEntry("Physical_GroundElevation", DomainElementType.BaseNodeElementManager, AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk);
            dataManager.AddEntry("HMIActiveTopologyIsActive", DomainElementType.BaseNodeElementManager, AlternativeType.HMIActiveTopologyAlternative, true, DataChunkletType.Bulk);
            _NodeDataChunk = SwmmDataHelper.Instance.GetDataChunk(dataManager);

            // Runs after the field is assigned, so a derived class that reads NodeDataChunk here
            // gets this chunk instead of starting the initialization again.
            ApplyNodeSpecificData(_NodeDataChunk);
        }
        #endregion
    }
}
