/*
 * Registers the conduit fields the shared element processor handles. Scaled length comes from the
 * geometry alternative and the start and stop node ids from the topology alternative. A run of
 * physical fields follows: shape, size, material, barrels, inverts, user length and the diversion
 * curve. Base fields are added first, and Initialized is set only once every field is registered.
 * Each field is tied to its alternative's id and, where one is given, to a unit from InRoadsUnits;
 * fields without a unit take their values as they are.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.StormSewer.Support.InRoads
{
    public class InRoadsPipeProcessor : InRoadsElementProcessor
    {

        public InRoadsPipeProcessor(IDomainDataSet dataSet, InRoadsUnits units)
            : base(dataSet, units)
        {}

        /// <summary>
        /// Conduits are the element type this processor works on.
        /// </summary>
        protected override int DomainElementRefType()
        {
            return (int)DomainElementType.ConduitElementManager;
        }

        protected override void InitializeFields(bool useUdx)
        {
            int geoId, topologyId, physId;

            base.InitializeFields(useUdx);

            // Topology and geometry ids are fetched once and reused for each field of that
            // alternative.
            topologyId = GetAlternativeId(AlternativeType.HMIDataSetTopologyAlternative);
            geoId = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);

            AddAlternativeField("HMIGeometryScaledLength",
                AlternativeType.HmiDataSetGeometryAlternative,
                DomainElementType.ConduitElementManager,
                geoId,
                Units.LengthUnit);

            // Start and stop node ids have no unit, so node references pass through unchanged.
            AddAlternativeField("HMITopologyStartNodeID",
                AlternativeType.HMIDataSetTopologyAlternative,
                DomainElementType.ConduitElementManager,
                topologyId);
                
            AddAlternativeField("HMITopologyStopNodeID",
                AlternativeType.HMIDataSetTopologyAlternative,
                DomainElementType.ConduitElementManager,
                topologyId);


            physId = GetAlternativeId(AlternativeType.PhysicalAlternative);

            // Physical fields are registered against several element types. Catalog fields use
            // StormSewerCatalogElement, the inverts and their set-to flags use
            // NominallyUnitizedFieldCollection, and the user-defined length uses the conduit
            // manager itself.
            AddAlternativeField("Physical_IsUserDefinedLength",
                AlternativeType.PhysicalAlternative,
                DomainElementType.StormSewerCatalogElement,
                physId);

            AddAlternativeField("ConduitShape",
                AlternativeType.PhysicalAlternative,
                DomainElementType.StormSewerCatalogElement,
                physId);
            
            // Diameter, rise and span take the dimension unit, while the invert elevations below
            // take the length unit.
            AddAlternativeField("ConduitDiameter",
                AlternativeType.PhysicalAlternative,
                DomainElementType.StormSewerCatalogElement,
                physId,
                Units.DimensionUnit);
            
            AddAlternativeField("ConduitRise",
                AlternativeType.PhysicalAlternative,
                DomainElementType.StormSewerCatalogElement,
                physId,
                Units.DimensionUnit);
            
            AddAlternativeField("ConduitSpan",
                AlternativeType.PhysicalAlternative,
                DomainElementType.StormSewerCatalogElement,
                physId,
                Units.DimensionUnit);
            
            AddAlternativeField("Physical_IsDivertedLink",
                AlternativeType.PhysicalAlternative,
                DomainElementType.StormSewerCatalogElement,
                physId);
            
            AddAlternativeField("Physical_NumberOfBarrels",
                AlternativeType.PhysicalAlternative,
                DomainElementType.StormSewerCatalogElement,
                physId);

            AddAlternativeField("Physical_Material",
                AlternativeType.PhysicalAlternative,
                DomainElementType.StormSewerCatalogElement,
                physId);
            
            AddAlternativeField("Physical_DownstreamInvert",
                AlternativeType.PhysicalAlternative,
                DomainElementType.NominallyUnitizedFieldCollection,
                physId,
                Units.LengthUnit);

            AddAlternativeField("Physical_UpstreamInvert",
                AlternativeType.PhysicalAlternative,
                DomainElementType.NominallyUnitizedFieldCollection,
                physId,
                Units.LengthUnit);

            AddAlternativeField("Physical_SetInvertToUpstream",
                AlternativeType.PhysicalAlternative,
                DomainElementType.NominallyUnitizedFieldCollection,
                physId);

            AddAlternativeField("Physical_SetInvertToDownstream",
                AlternativeType.PhysicalAlternative,
                DomainElementType.NominallyUnitizedFieldCollection,
                physId);

            // The user-defined length is registered with the dimension unit, not the length unit
            // used for scaled length.
            AddAlternativeField("Physical_UserDefinedLength",
                AlternativeType.PhysicalAlternative,
                DomainElementType.ConduitElementManager,
                physId,
                Units.DimensionUnit);

            // The diversion rating curve and its two flow columns are registered without units.
            AddAlternativeField("DiversionRatingCurve",
                AlternativeType.PhysicalAlternative,
                DomainElementType.StormSewerCatalogElement,
                physId);
                        
            AddAlternativeField("DiversionRatingCurve_SystemFlow",
                AlternativeType.PhysicalAlternative,
                DomainElementType.StormSewerCatalogElement,
                physId);
            
            AddAlternativeField("DiversionRatingCurve_DivertedFlow",
                AlternativeType.PhysicalAlternative,
                DomainElementType.StormSewerCatalogElement,
                physId);
            

            // Set only after every field above is registered.
            Initialized = true;
        }
    }
}
