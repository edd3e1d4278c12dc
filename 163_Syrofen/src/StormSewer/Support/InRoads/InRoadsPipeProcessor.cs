using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.InRoads
{
    /// <summary>
    /// Maps conduit fields onto the topology, hydraulics-modeling and SWMM physical alternatives.
    /// </summary>
    public class InRoadsPipeProcessor : InRoadsElementProcessor
    {

        public InRoadsPipeProcessor(IDomainDataSet dataSet, InRoadsUnits units)
            : base(dataSet, units)
        {}

        protected override int DomainElementRefType()
        {
            return (int)DomainElementType.ConduitElementManager;
        }

        protected override void InitializeFields(bool useUdx)
        {
            int geoId, topologyId, physId;

            // Base fields come first. The fields below are added on top of them.
            base.InitializeFields(useUdx);

            // Each field must be registered with the id of the alternative it is listed under, so
            // topology and geometry ids are looked up separately.
            topologyId = GetAlternativeId(AlternativeType.HMIDataSetTopologyAlternative);
            geoId = GetAlternativeId(AlternativeType.HydraulicsModeling);

            AddAlternativeField("HMIGeometryScaledLength",
                AlternativeType.HydraulicsModeling,
                DomainElementType.ConduitElementManager,
                geoId,
                Units.LengthUnit);

            AddAlternativeField("HMITopologyStartNodeID",
                AlternativeType.HMIDataSetTopologyAlternative,
                DomainElementType.ConduitElementManager,
                topologyId);
                
            AddAlternativeField("HMITopologyStopNodeID",
                AlternativeType.HMIDataSetTopologyAlternative,
                DomainElementType.ConduitElementManager,
                topologyId);


            // Every physical field below shares this one alternative id, although the element
            // types vary: catalog element, nominally unitized field collection, or conduit.
            physId = GetAlternativeId(AlternativeType.SyrofenmethodsSWMMPhysical);

            AddAlternativeField("Physical_IsUserDefinedLength",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.StormSewerCatalogElement,
                physId);

            AddAlternativeField("ConduitShape",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.StormSewerCatalogElement,
                physId);
            
            // Diameter, rise and span take the dimension unit. Inverts and scaled length take the
            // length unit.
            AddAlternativeField("ConduitDiameter",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.StormSewerCatalogElement,
                physId,
                Units.DimensionUnit);
            
            AddAlternativeField("ConduitRise",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.StormSewerCatalogElement,
                physId,
                Units.DimensionUnit);
            
            AddAlternativeField("ConduitSpan",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.StormSewerCatalogElement,
                physId,
                Units.DimensionUnit);
            
            AddAlternativeField("Physical_IsDivertedLink",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.StormSewerCatalogElement,
                physId);
            
            AddAlternativeField("Physical_NumberOfBarrels",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.StormSewerCatalogElement,
                physId);

            AddAlternativeField("Physical_Material",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.StormSewerCatalogElement,
                physId);
            
            // The invert fields and their set-to flags are registered under the nominally unitized
            // field collection element type, not the catalog element.
            AddAlternativeField("Physical_DownstreamInvert",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.NominallyUnitizedFieldCollection,
                physId,
                Units.LengthUnit);

            AddAlternativeField("Physical_UpstreamInvert",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.NominallyUnitizedFieldCollection,
                physId,
                Units.LengthUnit);

            AddAlternativeField("Physical_SetInvertToUpstream",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.NominallyUnitizedFieldCollection,
                physId);

            AddAlternativeField("Physical_SetInvertToDownstream",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.NominallyUnitizedFieldCollection,
                physId);

            AddAlternativeField("Physical_UserDefinedLength",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.ConduitElementManager,
                physId,
                Units.DimensionUnit);

            AddAlternativeField("DiversionRatingCurve",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.StormSewerCatalogElement,
                physId);
                        
            AddAlternativeField("DiversionRatingCurve_SystemFlow",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.StormSewerCatalogElement,
                physId);
            
            AddAlternativeField("DiversionRatingCurve_DivertedFlow",
                AlternativeType.SyrofenmethodsSWMMPhysical,
                DomainElementType.StormSewerCatalogElement,
                physId);
            

            // Set last so the processor counts as initialized only once every field is in place.
            Initialized = true;
        }
    }
}
