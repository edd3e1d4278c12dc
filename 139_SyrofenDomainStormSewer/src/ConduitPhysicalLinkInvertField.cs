/*
 * Computes the invert elevation of the node at one end of a sewer conduit, in this field's working
 * unit, from domain element fields. GetNodeInvert reads the connected node id and picks the node's
 * invert field by node type. It adds the node's desired sump depth where that node type defines
 * one. Wet wells use the tank base elevation, tap nodes use a derived connection elevation result,
 * and other types fall back to PhysicalLinkInvertField. GetWetWellInvert goes through the virtual
 * GetField, so a subclass can change where field values are read from.
 */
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
    public class ConduitPhysicalLinkInvertField : PhysicalLinkInvertField
    {
        /////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Constructor
        /// </summary>
        /////////////////////////////////////////////////////////////////////////////
        public ConduitPhysicalLinkInvertField(IDomainDataSet domainDataSet,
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

            if (o == null)
            {
                // When no node id is stored for the element, DefaultValue is returned.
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
                    // type id, while the junction-like types below use names. Neither lookup is
                    // tied to a particular alternative.
                    invertField = DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation",
                                                                                AlternativeType.Id,
                                                                                typeId) as IUnitizedField;

                    nodeType = DomainDataSet.DomainDataSetType().DomainElementType(typeId);
                    if (nodeType.FieldTypeExists("Design_DesiredSumpDepth"))
                    {
                        // Sump depth is added only when the node type defines
                        // Design_DesiredSumpDepth. Otherwise the bare invert is returned.
                        sumpField = DomainDataSet.FieldManager.DomainElementField("Design_DesiredSumpDepth",
                                                                                  41,
                                                                                  typeId) as IUnitizedField;
                    }

                    break;

                case Syrofen.Domain.DomainElementType.ManholeElementManager:
                case Syrofen.Domain.DomainElementType.IdahoJunctionElementManager:
                case Syrofen.Domain.DomainElementType.InletJunction:
                case Syrofen.Domain.DomainElementType.CulvertEndInlet:
                case Syrofen.Domain.DomainElementType.CulvertEndOutlet:
                    invertField = DomainDataSet.FieldManager.DomainElementField("Physical_InvertElevation",
                                                                                AlternativeType.Name,
                                                                                StandardDomainElementTypeName.GetStandardDomainElementTypeName(typeId)) as IUnitizedField;

                    nodeType = DomainDataSet.DomainDataSetType().DomainElementType(typeId);
                    if (nodeType.FieldTypeExists("Design_DesiredSumpDepth"))
                    {
                        sumpField = DomainDataSet.FieldManager.DomainElementField("Design_DesiredSumpDepth",
                                                                                  41,
                                                                                  typeId) as IUnitizedField;
                    }

                    break;

                case Syrofen.Domain.DomainElementType.WetWellElementManager:
                    return GetWetWellInvert(domainElementId);

                case Syrofen.Domain.DomainElementType.TapNodeElementManager:
                    // The tap invert comes from a derived result field rather than a physical
                    // field, converted to the working unit.
                    return GetTapInvert(domainElementId, WorkingUnitIndex);

                default:
                    // Node types not listed here are handled by PhysicalLinkInvertField.
                    return base.GetNodeInvert(elementID);
            }

            if (invertField != null)
            {
                invertField.WorkingUnitIndex = WorkingUnitIndex;

                if (sumpField != null)
                {
                    sumpField.WorkingUnitIndex = WorkingUnitIndex;

                    // Both fields use the same working unit before they are summed. For example,
                    // an invert of 2.00 plus a sump of 0.30 gives 2.30.
                    return invertField.GetDoubleValue(domainElementId) + sumpField.GetDoubleValue(domainElementId);
                }
                else
                {
                    return invertField.GetDoubleValue(domainElementId);
                }
            }

            // Reached only when the invert field could not be obtained as an IUnitizedField.
            return (double)DefaultValue;
        }

        #region Private Methods

        protected double GetWetWellInvert(int wetWellID)
        {
            // Resolved through the virtual GetField, so the alternative subclass reads the tank
            // base from its own alternative.
            var tankBaseElevation = GetField("Physical_TankBaseElevation", Syrofen.Domain.DomainElementType.WetWellElementManager, WorkingUnitIndex);

            // The tank base elevation must hold a double, because the unboxing cast throws for
            // null or for any other type.
            double retval = (double)tankBaseElevation.GetValue(wetWellID);
            return retval;
        }

        private double GetTapInvert(int tapID, UnitConversionManager.UnitIndex workUnit)
        {
            // The result field is looked up from GravityDerivedEngine results on each call. The
            // working unit is set before the read so the returned value is converted.
            IUnitizedField connectionElevationField = (IUnitizedField)DomainDataSet.FieldManager.ResultField("TapNodeDerivedResults_ConnectionElevation", "GravityDerivedEngine", "TapNodeDerivedResults");
            connectionElevationField.WorkingUnitIndex = workUnit;
            return (double)connectionElevationField.GetValue(tapID);
        }
        #endregion

        protected virtual IField GetField(string fieldName, DomainElementType domType, UnitConversionManager.UnitIndex workingUnit)
        {
            // Reads the domain element field without any alternative. The working unit is applied
            // only when one is given, and the cast then requires a unitized field.
            IField retval = DomainDataSet.FieldManager.DomainElementField(fieldName, 4, (int)domType);

            if (workingUnit != UnitConversionManager.UnitIndex.None)
            {
                ((IUnitizedField)retval).WorkingUnitIndex = workingUnit;
            }

            return retval;
        }
    }
}
