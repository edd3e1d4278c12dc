/*
 * Declares a composite string map plus the three domain-element string maps it adds. The composite
 * first takes the inherited entries, then adds three domain-element maps and two support-element
 * maps. Each element map reports the element type it applies to through an overridden property. It
 * fills its entries with Add calls that give two field labels and a group name. The pressure
 * junction entries also pass a fourth argument of true. The pressure pipe map calls its base
 * first, so the link-level entries are added before its own roughness and diameter pairs.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps;
using Syrofen.Domain.ModelingObjects.SchemaUpdateHelpers.StringMaps;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.StringMaps
{
    public class NanjingIxsalioSchemaStringMap : NanjingGarvivikSchemaStringMap
    {
        protected override void InitializeMap()
        {
            // Base entries go in first, and the maps below extend them.
            base.InitializeMap();

            // Domain-element and support-element maps go through separate methods. Each map is
            // identified by the element type its property returns.
            AddDomainElementSchemaStringMap(new JunctionChamberSchemaStringMap());
            AddDomainElementSchemaStringMap(new PressurePipeSchemaStringMap());
            AddDomainElementSchemaStringMap(new PressureJunctionSchemaStringMap());

            AddSupportElementSchemaStringMap(new IdahoPatternSchemaStringMap());
            // This support map adds no label pairs of its own, because its InitializeMap is empty.
            AddSupportElementSchemaStringMap(new UnitSanitaryLoadingSchemaStringMap());
        }
    }

    /// <summary>
    /// String map for junction chamber fields in two groups: Physical and Headloss.
    /// </summary>
    public class JunctionChamberSchemaStringMap : DomainElementSchemaStringMap
    {
        public override int DomElementType
        {
            get { return (int)DomainElementType.JunctionChamberElementManager; }
        }

        protected override void InitializeMap()
        {
            Add("Physical_JuncChamberBottomElevation",
                "Physical_InvertElevation",
                "Physical");

            // The chamber diameter label is paired with the transition length label, so a value
            // under one lands under the other.
            Add("Physical_JuncChamberDiameter",
                "Physical_TransitionLength",
                "Physical");

            Add("Physical_JuncChamberTopElevation",
                "Physical_TopElevation",
                "Physical");

            // The headloss method selector and its per-method coefficients all share the Headloss
            // group.
            Add("HeadlossMethodType",
                "HeadlossMethod",
                "Headloss");

            Add("AbsoluteHeadlossTypeType_AbsoluteHeadloss",
                "AbsoluteType_AbsoluteHeadloss",
                "Headloss");

            Add("GenericHeadlossTypeType_DownstreamCoefficient",
                "GenericType_DownstreamHeadlossCoefficient",
                "Headloss");

            Add("GenericHeadlossTypeType_UpstreamCoefficient",
                "GenericType_UpstreamHeadlossCoefficient",
                "Headloss");

            Add("StandardHeadlossType_HeadlossCoefficient",
                "StandardType_StandardHeadlossCoefficient",
                "Headloss");
        }
    }

    /// <summary>
    /// Extends the physical link string map, so pressure pipes get the base link entries plus the
    /// five added below.
    /// </summary>
    public class PressurePipeSchemaStringMap : PhysicalLinkSchemaStringMap
    {
        protected override void InitializeMap()
        {
            base.InitializeMap();

            // These pairs match the two-label mappings in PressurePipeMap's alternator, which
            // keeps both updaters on one naming.
            Add("Physical_PressurePipeDarcyWeisbachE", "Physical_DarcyWeisbachE", "Physical");
            Add("Physical_PressurePipeKuttersN", "Physical_KuttersN", "Physical");
            Add("Physical_PressurePipeManningsN", "Physical_ManningsN", "Physical");
            Add("Physical_PressurePipeHazenWilliamsC", "Physical_HazenWilliamsC", "Physical");
            Add("Physical_PressurePipeDiameter", "Physical_PipeDiameter", "Physical");
        }

        public override int DomElementType
        {
            get { return (int)DomainElementType.PressurePipeElementManager; }
        }
    }

    /// <summary>
    /// String map for pressure junction result fields.
    /// </summary>
    public class PressureJunctionSchemaStringMap : DomainElementSchemaStringMap
    {
        public override int DomElementType
        {
            get { return (int)DomainElementType.PressureJunctionElementManager; }
        }

        protected override void InitializeMap()
        {
            // Results fall into two groups, InflowNodeResults and FlowOutResults. The total
            // outflow pairs with a flow-out label, not an inflow one. Each entry passes true as
            // the fourth argument, whereas the Idaho pattern map passes false.
            Add("StandardInflowNodeResults_TotalInflowResult", "InflowNodeResults_TotalInflowResult", "InflowNodeResults", true);
            Add("StandardInflowNodeResults_TotalOutflowResult", "FlowOutResults_TotalFlowOut", "FlowOutResults", true);
            Add("StandardInflowNodeResults_TotalLocalInflowResult", "InflowNodeResults_TotalLocalInflowResult", "InflowNodeResults", true);
            Add("StandardInflowNodeResults_HasLocalInflow", "InflowNodeResults_HasLocalInflow", "InflowNodeResults", true);
        }
    }

}
