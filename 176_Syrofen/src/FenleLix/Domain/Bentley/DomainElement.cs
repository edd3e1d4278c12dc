/*
 * Defines the concrete network elements: catchments, conduits and composite outlet structures,
 * plus the DomainElement base that the first two share. Each element lists its fields in
 * InitializeFields, which BentleyElement calls during construction. The AddXxxFieldDef helpers
 * wrap the definition types from the field-definition classes. Links between elements go through
 * reference fields. A conduit's start and stop node setters store the node in the topology fields
 * and register the conduit with that node. Catchment reads its outflow node back the same way.
 * Conduit geometry is never stored: it is computed from the two end nodes' geometry each time it
 * is read.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using System;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;
namespace Syrofen.FenleLix.Domain.Bentley {
    /// <summary>
    /// A drainage area. Its fields cover hydrologic area, outflow node, runoff method,
    /// imperviousness and time of concentration.
    /// </summary>
    public class Catchment : DomainElement {
        public override DomainElementType DomElType {
            get {
                return DomainElementType.CatchmentElementManager;
            }
        }

        public override string ItemType {
            get {
                return "Catchment";
            }
        }

        /// <summary>
        /// Calls the base first, so the active-topology flag comes before the catchment's own
        /// fields. HMIGeometry starts as null.
        /// </summary>
        protected override void InitializeFields() {
            base.InitializeFields();
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("HMIGeometry", null, FieldDataType.Real, AlternativeType.HmiDataSetGeometryAlternative, UnitIndex.Feet));
            Fields.AddChoiceFieldDefinition(new ChoiceListFieldDefinition("AreaDefinitionType", AlternativeType.HydrologicAlternative, 0));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("Hydrologic_Area", 0.0, FieldDataType.Real, AlternativeType.HydrologicAlternative, UnitIndex.Hectares));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("Hydrologic_UseScaledArea", true, FieldDataType.Boolean, AlternativeType.HydrologicAlternative));
            AddReferenceFieldDef("Hydrologic_OutflowNode", AlternativeType.HydrologicAlternative);
            Fields.AddChoiceFieldDefinition(new ChoiceListFieldDefinition("RunoffMethodType", AlternativeType.HydrologicAlternative, 1005));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("EpaSwmmRunoffMethodType_PercentImpervious", 0.0, FieldDataType.Real, AlternativeType.HydrologicAlternative, UnitIndex.PercentPercent));
            Fields.AddChoiceFieldDefinition(new ChoiceListFieldDefinition("TcComputeType", AlternativeType.HydrologicAlternative, 0));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("Hydrologic_TimeOfConcentration", 0.0, FieldDataType.Real, AlternativeType.HydrologicAlternative, UnitIndex.Minutes));
            Fields.AddPrimitiveFieldDefinition(new FieldDefinition("Hydrologic_Cv", 0.0, FieldDataType.Real, AlternativeType.HydrologicAlternative));
        }

        /// <summary>
        /// The cast to ReferenceFieldDefinition matches the field registered with
        /// AddReferenceFieldDef. The result is null when the outflow field holds no element, for
        /// example when only an ID was stored.
        /// </summary>
        public BentleyElement GetOutflowNode() {
            ReferenceFieldDefinition field = FieldDefinitionNamed("Hydrologic_OutflowNode") as ReferenceFieldDefinition;
            return field.GetReferencedElement();
        }
    }

    /// <summary>
    /// An outlet structure definition. Its main field is a list of outlets, where each row holds an
    /// elevation, a text ID and a type choice with type-specific sub-fields.
    /// </summary>
    public class CompositeOutletStructure : SupportElement {
        public override string ItemType {
            get {
                return "CompositeOutletStructure";
            }
        }

        public override SupportElementType SupportElementType {
            get {
                return SupportElementType.CompositeOutletStructureElementManager;
            }
        }

        /// <summary>
        /// Builds the row template for "OutletStructureList". Choice 0 carries the orifice fields,
        /// choice 2 the weir fields, and choice 3 an elevation–flow curve collection. Any other
        /// choice has no sub-fields. Every AddRow copies the whole choice field, including all of
        /// its per-choice sub-fields, so each outlet row can pick its type independently.
        /// </summary>
        protected override void InitializeFields() {
            this.Fields.AddChoiceFieldDefinition(new ChoiceListFieldDefinition("HeadwaterType", 1));
            this.Fields.AddPrimitiveFieldDefinition(new ReferenceFieldDefinition("UsePondType_Pond"));
            // The scoped blocks below each build one choice's field array. fieldWith0 is shared by
            // all of them and then becomes part of the row template.
            ChoiceListFieldDefinition fieldWith0 = new ChoiceListFieldDefinition("OutletStructureType", 0);
            {
                FieldDefinition[] def = new FieldDefinition[]{
                    new ChoiceListFieldDefinition("OrificeType", 0),
                    new FieldDefinition("OrificeType_OrificeCoefficient", 0.6, FieldDataType.Real),
                    new FieldDefinition("CircularOrificeType_OrificeDiameter", 0.0, FieldDataType.Real, UnitIndex.Meters),
                    new FieldDefinition("AreaOrificeType_OrificeArea", 0.0, FieldDataType.Real, UnitIndex.SquareMeters),
                    new FieldDefinition("PerpendicularOrificeType_DatumElevation", 0.0, FieldDataType.Real, UnitIndex.Meters),
                    new FieldDefinition("PerpendicularOrificeType_TopElevation", 0.0, FieldDataType.Real, UnitIndex.Meters),
                    new ChoiceListFieldDefinition("OrificeOrientation", 1)
                };
                fieldWith0.AddFieldDefinitionForChoice(0, def);
            }
            {
                FieldDefinition[] def = new FieldDefinition[]{
                    new ChoiceListFieldDefinition("WeirType", 2),
                    new FieldDefinition("RectangularWeirType_WeirLength", FieldDataType.Real, 0, UnitIndex.Meters),
                    new FieldDefinition("WeirType_WeirCoefficient", FieldDataType.Real, 0, UnitIndex.WeirCoefficientSi),
                    new FieldDefinition("WeirType_DischargeCoefficient", FieldDataType.Real, 0, UnitIndex.None),
                    new FieldDefinition("VNotchWeirType_VNotchAngle", FieldDataType.Real, 0, UnitIndex.None)
                };
                fieldWith0.AddFieldDefinitionForChoice(2, def);
            };
            {
                FieldDefinition[] def = new FieldDefinition[]{
                    new CollectionFieldDefinition("ElevationFlowCurve",
                        new FieldDefinition("ElevationFlowCurve_OutletElevation", 0.0, FieldDataType.Real, UnitIndex.Meters),
                        new FieldDefinition("ElevationFlowCurve_OutletDischarge", 0.0, FieldDataType.Real, UnitIndex.LitersPerSecond))
                };
                fieldWith0.AddFieldDefinitionForChoice(3, def);
            };
            // The row template: an elevation, an outlet ID defaulting to "NOT_SET", and the type
            // choice built above.
            CollectionFieldDefinition fieldWith1 = new CollectionFieldDefinition("OutletStructureList",
                new FieldDefinition("OutletStructureList_Elevation", 0.0, FieldDataType.Real, UnitIndex.Meters),
                new FieldDefinition("OutletStructureList_OutletID", "NOT_SET", FieldDataType.Text),
                fieldWith0);
            this.Fields.AddCollectionFieldDefinition(fieldWith1);
        }
    }

    /// <summary>
    /// A pipe between two nodes. It has physical, topology, roughness, geometry and entrance-loss
    /// fields.
    /// </summary>
    public class Conduit : DomainElement {
        public override DomainElementType DomElType {
            get {
                return DomainElementType.ConduitElementManager;
            }
        }

        public override string ItemType {
            get {
                return "Conduit";
            }
        }

        /// <summary>
        /// Topology is stored as references to the start and stop nodes. HMIGeometry is a function
        /// field backed by GetPipeGeometry, so it tracks the current end nodes.
        /// </summary>
        protected override void InitializeFields() {
            base.InitializeFields();
            AddFieldDef("Physical_UserDefinedLength", FieldDataType.Real, AlternativeType.PhysicalAlternative, 0.0, UnitIndex.Meters);
            AddFieldDef("Physical_IsUserDefinedLength", FieldDataType.Real, AlternativeType.PhysicalAlternative, true);
            Fields.AddChoiceFieldDefinition(new ChoiceListFieldDefinition("ConduitType", AlternativeType.PhysicalAlternative, 0));
            Fields.AddChoiceFieldDefinition(new ChoiceListFieldDefinition("ConduitShape", AlternativeType.PhysicalAlternative, 2));
            AddFieldDef("Physical_SetInvertToUpstream", FieldDataType.Boolean, AlternativeType.PhysicalAlternative, false);
            AddFieldDef("Physical_UpstreamInvert", FieldDataType.Real, AlternativeType.PhysicalAlternative, 0.0, UnitIndex.Meters);
            AddFieldDef("Physical_SetInvertToDownstream", FieldDataType.Boolean, AlternativeType.PhysicalAlternative, false);
            AddFieldDef("Physical_DownstreamInvert", FieldDataType.Real, AlternativeType.PhysicalAlternative, 0.0, UnitIndex.Meters);
            AddFieldDef("ConduitDiameter", FieldDataType.Real, AlternativeType.PhysicalAlternative, 0.0, UnitIndex.Millimeters);
            AddFieldDef("Physical_NumberOfBarrels", FieldDataType.Integer, AlternativeType.PhysicalAlternative, 1);
            AddReferenceFieldDef("HMITopologyStartNodeID", AlternativeType.HMIDataSetTopologyAlternative);
            AddReferenceFieldDef("HMITopologyStopNodeID", AlternativeType.HMIDataSetTopologyAlternative);
            AddFieldDef("Physical_ManningsN", FieldDataType.Real, AlternativeType.PhysicalAlternative, 0.0);
            AddFieldDef("Physical_DarcyWeisbachE", FieldDataType.Real, AlternativeType.PhysicalAlternative, 0.0, UnitIndex.Millimeters);
            AddFunctionFieldDef("HMIGeometry", FieldDataType.Real, AlternativeType.HmiDataSetGeometryAlternative, GetPipeGeometry, UnitIndex.Feet);
            AddFieldDef("Headloss_EntranceLossCoefficient", FieldDataType.Real, AlternativeType.HeadlossAlternative, 0.0);
        }

        /// <summary>
        /// Returns a two-point line, start first, each point converted with ToFeet. Both nodes must
        /// be assigned and must hold a GeometryPoint in "HMIGeometry". Otherwise reading the field
        /// throws a NullReferenceException or an InvalidCastException.
        /// </summary>
        private GeometryPoint[] GetPipeGeometry() {
            GeometryPoint[] geoPoints = new GeometryPoint[2];
            geoPoints[0] = MDXDataHelpers.ToFeet((GeometryPoint)StartNode.GetValue("HMIGeometry"));
            geoPoints[1] = MDXDataHelpers.ToFeet((GeometryPoint)StopNode.GetValue("HMIGeometry"));
            return geoPoints;
        }
        private Node _StartNode;
        private Node _StopNode;
        /// <summary>
        /// Setting this has three effects: it stores the node, calls Add on the node's
        /// OutgoingConduits, and stores the node in the start-topology field. Reads of that field
        /// then return the node's ID. Each assignment calls Add again, and assigning null throws
        /// NullReferenceException.
        /// </summary>
        public Node StartNode {
            get {
                return _StartNode;
            }
            set {
                _StartNode = value;
                _StartNode.OutgoingConduits.Add(this);
                this["HMITopologyStartNodeID"] = _StartNode;
            }
        }

        /// <summary>
        /// Works like StartNode, but the conduit is added to the node's IncomingConduits and the
        /// node is stored in the stop-topology field.
        /// </summary>
        public Node StopNode {
            get {
                return _StopNode;
            }
            set {
                _StopNode = value;
                _StopNode.IncomingConduits.Add(this);
                this["HMITopologyStopNodeID"] = _StopNode;
            }
        }
    }

    /// <summary>
    /// Base for network elements. It adds the element-manager type and the shared active-topology
    /// field, plus helpers that wrap each field-definition kind.
    /// </summary>
    public abstract class DomainElement : BentleyElement {
        public abstract DomainElementType DomElType {
            get;
        }

        /// <summary>
        /// Returns the element's ID, or -1 when the object is null or not a DomainElement.
        /// </summary>
        protected int DomainElementToID(Object elementObject) {
            DomainElement straw = elementObject as DomainElement;
            if (straw != null) {
                return straw.ID;
            }
            return -1;
        }

        /// <summary>
        /// Derived overrides call this first, so every domain element starts with
        /// "HMIActiveTopologyIsActive" set to true.
        /// </summary>
        protected override void InitializeFields() {
            AddFieldDef("HMIActiveTopologyIsActive", FieldDataType.Boolean, AlternativeType.HMIActiveTopologyAlternative, true, UnitIndex.None);
        }

        protected void AddFieldDef(string fieldLabel, FieldDataType dataType, 
            AlternativeType altType, object defaultValue, UnitIndex displayUnit = UnitIndex.None) {
            this.Fields.AddPrimitiveFieldDefinition(new FieldDefinition(fieldLabel, defaultValue, dataType, altType, displayUnit));
        }

        /// <summary>
        /// The reference field starts as null. Assign the element through the indexer, so that
        /// later reads through GetValue return its ID.
        /// </summary>
        protected void AddReferenceFieldDef(string fieldLabel, AlternativeType altType) {
            this.Fields.AddPrimitiveFieldDefinition(new ReferenceFieldDefinition(fieldLabel, altType));
        }

        protected void AddCollectionFieldDefintion(string fieldLabel, AlternativeType altType,
            params FieldDefinition[] definitions) {
            this.Fields.AddCollectionFieldDefinition(new CollectionFieldDefinition(fieldLabel, altType, definitions));
        }

        /// <summary>
        /// valueCreator runs on every read of the field, not once here, so it may depend on state
        /// that is set after construction, such as a conduit's end nodes.
        /// </summary>
        protected void AddFunctionFieldDef(string fieldLabel, FieldDataType dataType, AlternativeType altType,
                Func<object> valueCreator, UnitIndex displayUnit = UnitIndex.None) {
            this.Fields.AddPrimitiveFieldDefinition(new FunctionFieldDefinition(fieldLabel,
                dataType, altType, valueCreator, displayUnit));
        }
    }
}
