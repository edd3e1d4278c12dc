/*
 * Computes the invert of the node at one end of a sewer conduit from the values of one chosen
 * alternative, not from the plain domain element fields used by ConduitPhysicalLinkInvertField.
 * ActiveAlternativeID selects that alternative. The node invert, the wet well tank base and the
 * set-invert-to-node field are all read through alternative fields created at call time with that
 * id. NewNodeIDField builds the node id field from the active scenario's topology alternative. For
 * base nodes, outfalls, manholes, junctions, inlets and culvert ends, the result is the invert
 * plus any desired sump depth from the Design alternative, in the working unit. Wet wells use the
 * tank base elevation, tap nodes give NaN, and any other type goes to the inherited logic.
 */
using System;
using System.Xml.Serialization;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer
{
    /////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Allows for unit conversions in the invert and offset fields for sewers.
    /// </summary>
    /////////////////////////////////////////////////////////////////////////////
    public class ConduitPhysicalLinkAlternativeInvertField : ConduitPhysicalLinkInvertField, IAlternativeField
    {
        /// <summary>
        /// Starts at 0 until it is set. Each alternative field this class builds reads it when the
        /// field is created, so set it before requesting values that should come from a particular
        /// alternative.
        /// </summary>
        private int m_intActiveAlternativeID;

        /////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Sets/gets the active alternative ID.
        /// </summary>
        /////////////////////////////////////////////////////////////////////////////
        public int ActiveAlternativeID
        {
            get
            {
                return m_intActiveAlternativeID;
            }

            set
            {
                m_intActiveAlternativeID = value;
            }
        }

        /////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Constructor
        /// </summary>
        /////////////////////////////////////////////////////////////////////////////
        public ConduitPhysicalLinkAlternativeInvertField(IDomainDataSet domainDataSet,
                                                         IFieldType fieldType,
                                                         IDomainElementType domainElementType,
                                                         IAlternativeRecordDataBroker alternativeRecordDataBroker,
                                                         string nodeIDFieldName,
                                                         string invertToNodeFieldName)
            : base(domainDataSet,
                   fieldType,
                   domainElementType,
                   alternativeRecordDataBroker,
                   nodeIDFieldName,
                   invertToNodeFieldName)
        { }

        protected override double GetNodeInvert(int elementID)
        {
            object o = NodeIDField.GetValue(elementID);

            // When no node id is stored for the element, DefaultValue is returned.
            if (o == null)
            {
                return (double)DefaultValue;
            }

            int domainElementId = (int)o;
            int typeId = DomainDataSet.DomainElementTypeID(domainElementId);

            IUnitizedField invertField = null;
            IUnitizedField sumpField = null;
            IDomainElementType nodeType = DomainDataSet.DomainDataSetType().DomainElementType(typeId);
            switch ((DomainElementType)typeId)
            {
                case Syrofen.Domain.DomainElementType.BaseNodeElementManager:
                case Syrofen.Domain.DomainElementType.OutfallElementManager:
                    // Base nodes and outfalls look up the invert by alternative type id and node
                    // type id, while the junction-like types below look it up by name. Both read
                    // ActiveAlternativeID.
                    invertField = DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation",
                                                                              AlternativeType.Id,
                                                                              typeId,
                                                                              ActiveAlternativeID) as IUnitizedField;

                    if (nodeType.FieldTypeExists("Design_DesiredSumpDepth"))
                    {
                        // The sump depth field is created with alternative 0. Its real alternative
                        // is assigned below, from the scenario's Design alternative, before any
                        // value is read.
                        sumpField = DomainDataSet.FieldManager.AlternativeField("Design_DesiredSumpDepth",
                                                                                    41,
                                                                                    typeId,
                                                                                    0) as IUnitizedField;
                    }

                    break;

                case Syrofen.Domain.DomainElementType.ManholeElementManager:
                case Syrofen.Domain.DomainElementType.IdahoJunctionElementManager:
                case Syrofen.Domain.DomainElementType.InletJunction:
                case Syrofen.Domain.DomainElementType.CulvertEndInlet:
                case Syrofen.Domain.DomainElementType.CulvertEndOutlet:
                    invertField = DomainDataSet.FieldManager.AlternativeField("Physical_InvertElevation",
                                                                              AlternativeType.Name,
                                                                              StandardDomainElementTypeName.GetStandardDomainElementTypeName(typeId),
                                                                              ActiveAlternativeID) as IUnitizedField;

                    if (nodeType.FieldTypeExists("Design_DesiredSumpDepth"))
                    {
                        sumpField = DomainDataSet.FieldManager.AlternativeField("Design_DesiredSumpDepth",
                                                                                    41,
                                                                                    typeId,
                                                                                    0) as IUnitizedField;
                    }
                    break;

                case Syrofen.Domain.DomainElementType.WetWellElementManager:
                    // GetWetWellInvert calls the virtual GetField, which this class overrides, so
                    // the tank base elevation also comes from ActiveAlternativeID.
                    return GetWetWellInvert(domainElementId);

                case Syrofen.Domain.DomainElementType.TapNodeElementManager:
                    // Tap nodes give NaN here, instead of the derived connection elevation that
                    // the base class reads.
                    return Double.NaN;

                default:
                    // The base class switch lists the same node types, so its own default case
                    // passes the element on to PhysicalLinkInvertField's GetNodeInvert.
                    return base.GetNodeInvert(elementID);
            }

            if (invertField != null)
            {
                // Both fields are set to this field's working unit so the sum is in one unit. For
                // example, an invert of 100.0 and a sump depth of 0.5 give 100.5.
                invertField.WorkingUnitIndex = WorkingUnitIndex;

                if (sumpField != null)
                {
                    // The Design alternative is taken from the currently active scenario, whatever
                    // ActiveAlternativeID is set to.
                    IScenario scenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;

                    // Find ID of the Design alternative - invert sump offsets are always based on design values
                    int designAltId = scenario.AlternativeID("Design");

                    ((IAlternativeField)sumpField).ActiveAlternativeID = designAltId;
                    sumpField.WorkingUnitIndex = WorkingUnitIndex;

                    return invertField.GetDoubleValue(domainElementId) + sumpField.GetDoubleValue(domainElementId);
                }
                else
                {
                    return invertField.GetDoubleValue(domainElementId);
                }
            }

            // Reached only when the invert field lookup gave null or did not return an
            // IUnitizedField.
            return (double)DefaultValue;
        }

        protected override IField GetField(string fieldName, DomainElementType domType, UnitConversionManager.UnitIndex workingUnit)
        {
            // This is the alternative-specific version of the base GetField. The working unit is
            // applied only when one is given, and in that case the cast requires the field to be
            // unitized.
            IField retval = DomainDataSet.FieldManager.AlternativeField(fieldName, 4, (int)domType, ActiveAlternativeID);

            if (workingUnit != UnitConversionManager.UnitIndex.None)
            {
                ((IUnitizedField)retval).WorkingUnitIndex = workingUnit;
            }

            return retval;
        }

        /// <summary>
        /// Subclasses may wish to override this to change how to create the set invert to node field. This can
        /// become useful when trying to read fields from a field table that are not part of a read field set.
        /// </summary>
        protected override IField NewSetInvertToNodeField()
        {
            // The set-invert-to-node field is read from the Physical alternative selected by
            // ActiveAlternativeID.
            return DomainDataSet.FieldManager.AlternativeField(SetInvertToNodeFieldName,
                                                                        "Physical",
                                                                        DomainElementType.Name,
                                                                        ActiveAlternativeID);
        }

        /// <summary>
        /// Subclasses may wish to overrde this to change how to create the node id field. This can 
        /// become useful when trying to read fields from a field table that are not part of a read field set.
        /// </summary>
        protected override IField NewNodeIDField()
        {
            // Connectivity comes from the active scenario's topology alternative, not from
            // ActiveAlternativeID, so node ids follow the active scenario.
            IScenario scenario = DomainDataSet.ScenarioManager.Element(DomainDataSet.ScenarioManager.ActiveScenarioID) as IScenario;
            int topoAlternativeId = scenario.AlternativeID("HMIDataSetTopology");

            return DomainDataSet.FieldManager.AlternativeField(NodeIDFieldName,
                                                                    "HMIDataSetTopology",
                                                                    DomainElementType.Name,
                                                                    topoAlternativeId);
        }
    }
}
