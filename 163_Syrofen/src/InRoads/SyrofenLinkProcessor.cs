/*
 * Declares which link columns are synced between the domain data set and the InRoads database.
 * Each field is registered with the alternative it lives in, the element manager type that owns it
 * and the ID of that alternative, plus a unit for lengths and dimensions. Field setup runs the
 * base setup and looks up four alternative IDs. It then adds geometry, topology, conduit, catalog
 * pipe, physical link, invert, material, diversion and design fields, followed by two computed
 * result fields and seven catalog conduit support fields, and finally sets the initialized flag.
 * Subclasses such as the gutter processor call this setup and then append their own fields.
 */
using Syrofen.Domain;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.Support.User;

namespace Syrofen.InRoads
{
    /// <summary>
    /// Class set up alternative and columns to sync to/from Inroads DB
    /// </summary>
    public class SyrofenLinkProcessor : InRoadsElementProcessor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SyrofenLinkProcessor"/> class.
        /// </summary>
        /// <param name="dataSet">The data set.</param>
        /// <param name="units">The units.</param>
        public SyrofenLinkProcessor(IDomainDataSet dataSet, InRoadsUnits units)
            : base(dataSet, units)
        { }

        /// <summary>
        /// Tells the base class which domain element type this processor handles, as the int value
        /// of the base link manager; the gutter subclass overrides it.
        /// </summary>
        protected override int DomainElementRefType()
        {
            return (int)DomainElementType.BaseLinkElementManager;
        }

        /// <summary>
        /// set up data model
        /// </summary>
        /// <param name="useUdx">if set to <c>true</c> [use UDX].</param>
        protected override void InitializeFields(bool useUdx)
        {
            // Runs the inherited field setup before any link field is added.
            base.InitializeFields(useUdx);

            // Topology fields are created within the Topology Alt
            int topologyElementID = GetAlternativeId(AlternativeType.HMIDataSetTopologyAlternative);

            // link is created within "Physical" Alt
            int elementID = GetAlternativeId(AlternativeType.PhysicalAlternative);

            // Geometry fields are created within the Geometry Alt
            int geometryElementID = GetAlternativeId(AlternativeType.HmiDataSetGeometryAlternative);

            // User Defined geometry is created within Design Alternative
            int designElementID = GetAlternativeId(AlternativeType.DesignAlternative);

            // Geometry and Topology

            AddAlternativeField(
                "HMIGeometryScaledLength", AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.BaseLinkElementManager,
                geometryElementID, Units.LengthUnit);
            // The link importers write each link's plan geometry through this processor
            // (InRoadsLinkImporter.SetData), which did not take the field.
            AddAlternativeField(
                "HMIGeometry", AlternativeType.HmiDataSetGeometryAlternative, DomainElementType.BaseLinkElementManager,
                geometryElementID, Units.LengthUnit);
            // Start and stop node IDs take the topology alternative ID, while the two geometry
            // fields above take the geometry alternative ID, so each field's ID must match its
            // alternative type argument.
            AddAlternativeField(
                "HMITopologyStartNodeID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.BaseLinkElementManager,
                topologyElementID);
            AddAlternativeField(
                "HMITopologyStopNodeID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.BaseLinkElementManager,
                topologyElementID);

            // Physical_CatalogConduit
            AddAlternativeField(
                "ConduitType", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager,
                elementID);
            // Conduit fields sit in the Physical alternative but are owned by the conduit manager
            // rather than the base link manager.
            AddAlternativeField(
                "ConduitShape", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager,
                elementID);
            // Diameter, rise and span use the dimension unit, not the length unit used for lengths
            // and inverts, so cross-section sizes and along-link distances have separate units.
            AddAlternativeField(
                "ConduitDiameter", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager,
                elementID, Units.DimensionUnit);
            AddAlternativeField(
                "ConduitRise", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager,
                elementID, Units.DimensionUnit);
            AddAlternativeField(
                "ConduitSpan", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager,
                elementID, Units.DimensionUnit);

            // Physical_CatalogPipeType
            AddAlternativeField(
                "CatalogPipeType_CatalogPipeID", AlternativeType.PhysicalAlternative,
                DomainElementType.ConduitElementManager, elementID);
            // Catalog pipe ID and size are registered on the conduit manager without a unit
            // argument, unlike the conduit diameter.
            AddAlternativeField(
                "CatalogPipeType_CatalogPipeSize", AlternativeType.PhysicalAlternative,
                DomainElementType.ConduitElementManager, elementID);

            // Physical Link
            AddAlternativeField("Physical_IsDivertedLink", AlternativeType.PhysicalAlternative, DomainElementType.BaseLinkElementManager, elementID);

            // Physical_IsUserDefinedLength
            AddAlternativeField(
                "Physical_IsUserDefinedLength", AlternativeType.PhysicalAlternative,
                DomainElementType.BaseLinkElementManager, elementID);
            // The user-defined length pairs with the flag above; only the length carries the
            // length unit.
            AddAlternativeField(
                "Physical_UserDefinedLength", AlternativeType.PhysicalAlternative,
                DomainElementType.BaseLinkElementManager, elementID, Units.LengthUnit);

            // Pysical_LinkInverts
            AddAlternativeField(
                "Physical_DownstreamInvert", AlternativeType.PhysicalAlternative,
                DomainElementType.GravityLinkElementManager, elementID, Units.LengthUnit);
            // Both inverts belong to the gravity link manager and take the length unit; the two
            // set-invert flags that follow take none.
            AddAlternativeField(
                "Physical_UpstreamInvert", AlternativeType.PhysicalAlternative,
                DomainElementType.GravityLinkElementManager, elementID, Units.LengthUnit);
            AddAlternativeField(
                "Physical_SetInvertToUpstream", AlternativeType.PhysicalAlternative,
                DomainElementType.GravityLinkElementManager, elementID);
            AddAlternativeField(
                "Physical_SetInvertToDownstream", AlternativeType.PhysicalAlternative,
                DomainElementType.GravityLinkElementManager, elementID);

            // Physical_Material
            AddAlternativeField(
                "Physical_Material", AlternativeType.PhysicalAlternative,
                DomainElementType.Material, elementID);

            // Physical_DiversionLink
            AddAlternativeField(
                "DiversionRatingCurve", AlternativeType.PhysicalAlternative,
                DomainElementType.ConduitElementManager, elementID);
            // The diversion rating curve and its system and diverted flow columns are registered
            // with no unit argument.
            AddAlternativeField(
                "DiversionRatingCurve_SystemFlow", AlternativeType.PhysicalAlternative,
                DomainElementType.ConduitElementManager, elementID);
            AddAlternativeField(
                "DiversionRatingCurve_DivertedFlow", AlternativeType.PhysicalAlternative,
                DomainElementType.ConduitElementManager, elementID);

            // Design
            AddAlternativeField(
                "Design_DesignConduit", AlternativeType.DesignAlternative,
                DomainElementType.ConduitElementManager, designElementID);

            // Begin Results fields
            AddResultField("DerivedLinkResults_Slope",
                "DerivedLinkResults", "GravityDerivedEngine");

            // Result fields take a field name, a result group and an engine name instead of an
            // alternative and an ID; the headwall boundary type comes from a node result group
            // under the same engine.
            AddResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults",
                "GravityDerivedEngine");

            // End Results Fields

            // STYPE_CATALOGPIPETYPE from PIPESIZE CatalogPipeID
            AddSupportElementField(
                "CatalogConduit_AvailableForDesign", SupportElementType.CatalogConduitElementManager);
            // Support element fields name only the support manager and an optional unit, with no
            // alternative or element ID; all seven here belong to the catalog conduit manager.
            AddSupportElementField(
                "CatalogConduit_Material", SupportElementType.CatalogConduitElementManager);
            AddSupportElementField(
                "ConstantRoughnessType_ManningsN", SupportElementType.CatalogConduitElementManager);
            // Catalog diameter, rise and span use the dimension unit to match the conduit fields
            // above.
            AddSupportElementField("CatalogConduitDiameter", SupportElementType.CatalogConduitElementManager, Units.DimensionUnit);
            AddSupportElementField("CatalogConduitShape", SupportElementType.CatalogConduitElementManager);
            AddSupportElementField("CatalogConduitRise", SupportElementType.CatalogConduitElementManager, Units.DimensionUnit);
            AddSupportElementField("CatalogConduitSpan", SupportElementType.CatalogConduitElementManager, Units.DimensionUnit);

            // Set only after every field above has been added.
            Initialized = true;
        }
    }
}
