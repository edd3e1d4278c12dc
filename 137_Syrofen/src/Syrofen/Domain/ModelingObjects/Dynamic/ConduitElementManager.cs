/*
 * Provides the conduit element type's field accessors and bulk value readers on top of
 * DomainElementManagerBase. Each [Name]Field property looks up its field object through the
 * inherited DomainElementField(name, group) call the first time it is read. The result is cached
 * in a private backing field, and later reads reuse it until a setter replaces it. Each plural
 * method such as ConduitDiameters() reads its property, which does the lookup if needed, and
 * returns the dictionary from that field's GetValues(). The constructor passes its three arguments
 * to the base class, and NewModelingElement creates ConduitElement objects tied to this manager.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    /// <summary>
    /// Holds one cached field reference per property. The name and group strings passed to
    /// DomainElementField are the only link between a property and its field object, and they are
    /// passed exactly as written. That includes the different casing of "HMIDataSetTopology" and
    /// "HmiDataSetGeometry", so a rename here changes which field is looked up.
    /// </summary>
    public class ConduitElementManager : DomainElementManagerBase
    {

        #region Public Interfaces

        #region Field Methods: Get[FieldName]s()

        /// <summary>
        /// Reading ArchDataTypeField does the lookup on the first call, so no setup is needed
        /// beyond construction. For example, the first call finds "ArchDataType" in group
        /// "Physical", caches it, then returns its values; a second call skips the lookup.
        /// </summary>
        public System.Collections.IDictionary ArchDataTypes()
        { return ArchDataTypeField.GetValues(); }

        /// <summary>
        /// Reads through ConduitDiameterField, so if a caller has assigned a different IEditField
        /// through that property's setter, this returns that object's values instead of the
        /// looked-up one.
        /// </summary>
        public System.Collections.IDictionary ConduitDiameters()
        { return ConduitDiameterField.GetValues(); }

        /// <summary>
        /// Values of the "ConduitRise" field from group "Physical"; the first call does the lookup
        /// and caches the result.
        /// </summary>
        public System.Collections.IDictionary ConduitRises()
        { return ConduitRiseField.GetValues(); }

        /// <summary>
        /// Values of "ConduitShape" from group "Physical". Whatever the property currently caches
        /// is what gets queried.
        /// </summary>
        public System.Collections.IDictionary ConduitShapes()
        { return ConduitShapeField.GetValues(); }

        /// <summary>
        /// Values of "ConduitSpan" from group "Physical"; a null lookup result would reach
        /// GetValues() as null and throw NullReferenceException here.
        /// </summary>
        public System.Collections.IDictionary ConduitSpans()
        { return ConduitSpanField.GetValues(); }

        /// <summary>
        /// Values of "ConduitType" from group "Physical", read through the lazily cached
        /// ConduitTypeField.
        /// </summary>
        public System.Collections.IDictionary ConduitTypes()
        { return ConduitTypeField.GetValues(); }

        /// <summary>
        /// Values of the "CulvertC" field; like every Culvert* reader here, the field comes from
        /// group "Physical".
        /// </summary>
        public System.Collections.IDictionary CulvertCs()
        { return CulvertCField.GetValues(); }

        /// <summary>
        /// Values of "CulvertEquationForm" from group "Physical", via the cached property.
        /// </summary>
        public System.Collections.IDictionary CulvertEquationForms()
        { return CulvertEquationFormField.GetValues(); }

        /// <summary>
        /// Reads through CulvertKField, whose backing field is culvertkfield, distinct from
        /// CulvertKeField and CulvertKrField despite the similar names.
        /// </summary>
        public System.Collections.IDictionary CulvertKs()
        { return CulvertKField.GetValues(); }

        /// <summary>
        /// Reads through CulvertKeField and its backing field culvertkefield; do not confuse it
        /// with the CulvertK reader just above.
        /// </summary>
        public System.Collections.IDictionary CulvertKes()
        { return CulvertKeField.GetValues(); }

        /// <summary>
        /// Values of "CulvertKr" from group "Physical", cached after the first read.
        /// </summary>
        public System.Collections.IDictionary CulvertKrs()
        { return CulvertKrField.GetValues(); }

        /// <summary>
        /// Values of "CulvertM" from group "Physical", through the lazily resolved property.
        /// </summary>
        public System.Collections.IDictionary CulvertMs()
        { return CulvertMField.GetValues(); }

        /// <summary>
        /// Values of "CulvertSlopeCorrection" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary CulvertSlopeCorrections()
        { return CulvertSlopeCorrectionField.GetValues(); }

        /// <summary>
        /// Values of "CulvertY" from group "Physical"; the lookup runs only while culvertyfield is
        /// still null.
        /// </summary>
        public System.Collections.IDictionary CulvertYs()
        { return CulvertYField.GetValues(); }

        /// <summary>
        /// The field is looked up in group "HMIActiveTopology", not "Physical", so it depends on a
        /// different group being available from the base lookup.
        /// </summary>
        public System.Collections.IDictionary HMIActiveTopologyIsActives()
        { return HMIActiveTopologyIsActiveField.GetValues(); }

        /// <summary>
        /// Reads through GeometryField, which has no setter. The dictionary therefore always comes
        /// from the object found by the "HMIGeometry" lookup, cast to IGeometryPolylineField.
        /// </summary>
        public System.Collections.IDictionary Geometrys()
        { return GeometryField.GetValues(); }

        /// <summary>
        /// Reads a get-only, uncast IField from group "HmiDataSetGeometry". Callers cannot replace
        /// it, and any object type the lookup returns is accepted.
        /// </summary>
        public System.Collections.IDictionary HMIGeometryOpenNumberModifieds()
        { return HMIGeometryOpenNumberModifiedField.GetValues(); }

        /// <summary>
        /// Like the reader above, this reads a get-only IField from group "HmiDataSetGeometry",
        /// cached after its first lookup.
        /// </summary>
        public System.Collections.IDictionary HMIGeometryScaledLengths()
        { return HMIGeometryScaledLengthField.GetValues(); }

        /// <summary>
        /// Values of "HMITopologyStartNodeID", looked up in group "HMIDataSetTopology".
        /// </summary>
        public System.Collections.IDictionary HMITopologyStartNodeIDs()
        { return HMITopologyStartNodeIDField.GetValues(); }

        /// <summary>
        /// Values of "HMITopologyStopNodeID", from the same "HMIDataSetTopology" group as the
        /// start-node reader.
        /// </summary>
        public System.Collections.IDictionary HMITopologyStopNodeIDs()
        { return HMITopologyStopNodeIDField.GetValues(); }

        /// <summary>
        /// Values of "InletDescription" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary InletDescriptions()
        { return InletDescriptionField.GetValues(); }

        /// <summary>
        /// Uses the lower-case-initial names isCulverts and isCulvertField as declared; the field
        /// string passed to the lookup is "isCulvert".
        /// </summary>
        public System.Collections.IDictionary isCulverts()
        { return isCulvertField.GetValues(); }

        /// <summary>
        /// The only reader whose field comes from group "Output".
        /// </summary>
        public System.Collections.IDictionary OutputOptionsTypes()
        { return OutputOptionsTypeField.GetValues(); }

        /// <summary>
        /// Values of "Physical_ConduitShapeLabel"; the "Physical_" prefix is part of the field name
        /// string, and the group is also "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_ConduitShapeLabels()
        { return Physical_ConduitShapeLabelField.GetValues(); }

        /// <summary>
        /// Headloss_* readers use group "Headloss", so their field names carry the same prefix as
        /// their group.
        /// </summary>
        public System.Collections.IDictionary Headloss_ContractionLossCoefficients()
        { return Headloss_ContractionLossCoefficientField.GetValues(); }

        /// <summary>
        /// Values of "Physical_CulvertDepthIncrement" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_CulvertDepthIncrements()
        { return Physical_CulvertDepthIncrementField.GetValues(); }

        /// <summary>
        /// Values of "Physical_DarcyWeisbachE" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_DarcyWeisbachEs()
        { return Physical_DarcyWeisbachEField.GetValues(); }

        /// <summary>
        /// Values of "Physical_DownstreamInvert" from group "Physical"; the upstream counterpart is
        /// Physical_UpstreamInverts.
        /// </summary>
        public System.Collections.IDictionary Physical_DownstreamInverts()
        { return Physical_DownstreamInvertField.GetValues(); }

        /// <summary>
        /// Values of "Headloss_EntranceLossCoefficient" from group "Headloss".
        /// </summary>
        public System.Collections.IDictionary Headloss_EntranceLossCoefficients()
        { return Headloss_EntranceLossCoefficientField.GetValues(); }

        /// <summary>
        /// Values of "Headloss_ExitLossCoefficient" from group "Headloss".
        /// </summary>
        public System.Collections.IDictionary Headloss_ExitLossCoefficients()
        { return Headloss_ExitLossCoefficientField.GetValues(); }

        /// <summary>
        /// Values of "Headloss_ExpansionLossCoefficient" from group "Headloss".
        /// </summary>
        public System.Collections.IDictionary Headloss_ExpansionLossCoefficients()
        { return Headloss_ExpansionLossCoefficientField.GetValues(); }

        /// <summary>
        /// Values of "Physical_HasFlapGate" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_HasFlapGates()
        { return Physical_HasFlapGateField.GetValues(); }

        /// <summary>
        /// Values of "Physical_HasOvertoppingWeir" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_HasOvertoppingWeirs()
        { return Physical_HasOvertoppingWeirField.GetValues(); }

        /// <summary>
        /// Values of "Physical_HasStartControlStructure"; the matching ID reader is
        /// Physical_StartControlStructureIDs.
        /// </summary>
        public System.Collections.IDictionary Physical_HasStartControlStructures()
        { return Physical_HasStartControlStructureField.GetValues(); }

        /// <summary>
        /// Values of "Physical_HasStopControlStructure"; its companion reader
        /// Physical_StopControlStructures reads a field whose name has no "ID" suffix.
        /// </summary>
        public System.Collections.IDictionary Physical_HasStopControlStructures()
        { return Physical_HasStopControlStructureField.GetValues(); }

        /// <summary>
        /// Values of "Physical_HazenWilliamsC" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_HazenWilliamsCs()
        { return Physical_HazenWilliamsCField.GetValues(); }

        /// <summary>
        /// Values of "Physical_IsUserDefinedLength"; the matching length values come from
        /// Physical_UserDefinedLengths.
        /// </summary>
        public System.Collections.IDictionary Physical_IsUserDefinedLengths()
        { return Physical_IsUserDefinedLengthField.GetValues(); }

        /// <summary>
        /// Values of "Physical_KuttersN" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_KuttersNs()
        { return Physical_KuttersNField.GetValues(); }

        /// <summary>
        /// Values of "Physical_ManningsN" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_ManningsNs()
        { return Physical_ManningsNField.GetValues(); }

        /// <summary>
        /// Values of "Physical_Material" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_Materials()
        { return Physical_MaterialField.GetValues(); }

        /// <summary>
        /// Values of "Physical_MaximumOvertoppingDepth" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_MaximumOvertoppingDepths()
        { return Physical_MaximumOvertoppingDepthField.GetValues(); }

        /// <summary>
        /// Values of "Physical_MaximumTailwaterElevation" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_MaximumTailwaterElevations()
        { return Physical_MaximumTailwaterElevationField.GetValues(); }

        /// <summary>
        /// The doubled "ss" in the method name comes from appending "s" to the field name
        /// "Physical_NumberOfBarrels"; callers must use the name as declared.
        /// </summary>
        public System.Collections.IDictionary Physical_NumberOfBarrelss()
        { return Physical_NumberOfBarrelsField.GetValues(); }

        /// <summary>
        /// Values of "Physical_RoadwayCrestElevation" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_RoadwayCrestElevations()
        { return Physical_RoadwayCrestElevationField.GetValues(); }

        /// <summary>
        /// Values of "Physical_RoadwayCrossSectionLength" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_RoadwayCrossSectionLengths()
        { return Physical_RoadwayCrossSectionLengthField.GetValues(); }

        /// <summary>
        /// Values of "Physical_RoadwayWeirCoefficient" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_RoadwayWeirCoefficients()
        { return Physical_RoadwayWeirCoefficientField.GetValues(); }

        /// <summary>
        /// Values of "Physical_SetInvertToDownstream" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_SetInvertToDownstreams()
        { return Physical_SetInvertToDownstreamField.GetValues(); }

        /// <summary>
        /// Values of "Physical_SetInvertToUpstream" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_SetInvertToUpstreams()
        { return Physical_SetInvertToUpstreamField.GetValues(); }

        /// <summary>
        /// Values of "Physical_StartControlStructureID" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_StartControlStructureIDs()
        { return Physical_StartControlStructureIDField.GetValues(); }

        /// <summary>
        /// Values of "Physical_StopControlStructure"; this name lacks the "ID" suffix that the
        /// start-side field has, and the lookup uses it exactly as written.
        /// </summary>
        public System.Collections.IDictionary Physical_StopControlStructures()
        { return Physical_StopControlStructureField.GetValues(); }

        /// <summary>
        /// Values of "Physical_UpstreamInvert" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_UpstreamInverts()
        { return Physical_UpstreamInvertField.GetValues(); }

        /// <summary>
        /// Values of "Physical_UseLocalConduitShapeLabel" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_UseLocalConduitShapeLabels()
        { return Physical_UseLocalConduitShapeLabelField.GetValues(); }

        /// <summary>
        /// Values of "Physical_UserDefinedLength" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_UserDefinedLengths()
        { return Physical_UserDefinedLengthField.GetValues(); }

        /// <summary>
        /// Values of "Physical_UserDefinedTailwater" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_UserDefinedTailwaters()
        { return Physical_UserDefinedTailwaterField.GetValues(); }

        /// <summary>
        /// Values of "Physical_UseWeirDepthTable" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary Physical_UseWeirDepthTables()
        { return Physical_UseWeirDepthTableField.GetValues(); }

        /// <summary>
        /// Values of "RoughnessType" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary RoughnessTypes()
        { return RoughnessTypeField.GetValues(); }

        /// <summary>
        /// Values of "StandardArchCodeType_ArchCode" from group "Physical".
        /// </summary>
        public System.Collections.IDictionary StandardArchCodeType_ArchCodes()
        { return StandardArchCodeType_ArchCodeField.GetValues(); }

        /// <summary>
        /// Reads a get-only, uncast IField, so no caller-assigned replacement can change what this
        /// returns.
        /// </summary>
        public System.Collections.IDictionary WeirCDepthTableCounts()
        { return WeirCDepthTableCountField.GetValues(); }

        #endregion

        #region Field Properties: [FieldName]Field

        /// <summary>
        /// Lazily resolved, replaceable field reference; every IEditField property below follows
        /// this same get/set pattern.
        /// </summary>
        public IEditField ArchDataTypeField
        {
            get
            {
                // Null means either not yet looked up or cleared through the setter. If the lookup
                // itself returns null, the backing field stays null and the next read repeats the
                // lookup.
                if (archdatatypefield == null)
                {
                    // The explicit cast throws InvalidCastException if the lookup returns an
                    // object that is not an IEditField. A null result passes through the cast as
                    // null.
                    archdatatypefield = (IEditField)DomainElementField("ArchDataType", "Physical");
                }
                return archdatatypefield;
            }
            set
            {
                // Assigning null clears the cache, so the next read looks up "ArchDataType" again.
                // Assigning an object makes it the one that later reads and ArchDataTypes() use.
                archdatatypefield = value;
            }
        }

        /// <summary>
        /// Same pattern for "ConduitDiameter" in group "Physical"; ConduitDiameters() reads through
        /// it.
        /// </summary>
        public IEditField ConduitDiameterField
        {
            get
            {
                if (conduitdiameterfield == null)
                {
                    conduitdiameterfield = (IEditField)DomainElementField("ConduitDiameter", "Physical");
                }
                return conduitdiameterfield;
            }
            set
            {
                conduitdiameterfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "ConduitRise" in group "Physical".
        /// </summary>
        public IEditField ConduitRiseField
        {
            get
            {
                if (conduitrisefield == null)
                {
                    conduitrisefield = (IEditField)DomainElementField("ConduitRise", "Physical");
                }
                return conduitrisefield;
            }
            set
            {
                conduitrisefield = value;
            }
        }

        /// <summary>
        /// Same pattern for "ConduitShape" in group "Physical".
        /// </summary>
        public IEditField ConduitShapeField
        {
            get
            {
                if (conduitshapefield == null)
                {
                    conduitshapefield = (IEditField)DomainElementField("ConduitShape", "Physical");
                }
                return conduitshapefield;
            }
            set
            {
                conduitshapefield = value;
            }
        }

        /// <summary>
        /// Same pattern for "ConduitSpan" in group "Physical".
        /// </summary>
        public IEditField ConduitSpanField
        {
            get
            {
                if (conduitspanfield == null)
                {
                    conduitspanfield = (IEditField)DomainElementField("ConduitSpan", "Physical");
                }
                return conduitspanfield;
            }
            set
            {
                conduitspanfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "ConduitType" in group "Physical".
        /// </summary>
        public IEditField ConduitTypeField
        {
            get
            {
                if (conduittypefield == null)
                {
                    conduittypefield = (IEditField)DomainElementField("ConduitType", "Physical");
                }
                return conduittypefield;
            }
            set
            {
                conduittypefield = value;
            }
        }

        /// <summary>
        /// Same pattern for "CulvertC" in group "Physical".
        /// </summary>
        public IEditField CulvertCField
        {
            get
            {
                if (culvertcfield == null)
                {
                    culvertcfield = (IEditField)DomainElementField("CulvertC", "Physical");
                }
                return culvertcfield;
            }
            set
            {
                culvertcfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "CulvertEquationForm" in group "Physical".
        /// </summary>
        public IEditField CulvertEquationFormField
        {
            get
            {
                if (culvertequationformfield == null)
                {
                    culvertequationformfield = (IEditField)DomainElementField("CulvertEquationForm", "Physical");
                }
                return culvertequationformfield;
            }
            set
            {
                culvertequationformfield = value;
            }
        }

        /// <summary>
        /// Backed by culvertkefield; the declaration order differs from the reader methods, where
        /// CulvertKs comes first.
        /// </summary>
        public IEditField CulvertKeField
        {
            get
            {
                if (culvertkefield == null)
                {
                    culvertkefield = (IEditField)DomainElementField("CulvertKe", "Physical");
                }
                return culvertkefield;
            }
            set
            {
                culvertkefield = value;
            }
        }

        /// <summary>
        /// Backed by culvertkfield, separate from the Ke and Kr caches.
        /// </summary>
        public IEditField CulvertKField
        {
            get
            {
                if (culvertkfield == null)
                {
                    culvertkfield = (IEditField)DomainElementField("CulvertK", "Physical");
                }
                return culvertkfield;
            }
            set
            {
                culvertkfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "CulvertKr" in group "Physical".
        /// </summary>
        public IEditField CulvertKrField
        {
            get
            {
                if (culvertkrfield == null)
                {
                    culvertkrfield = (IEditField)DomainElementField("CulvertKr", "Physical");
                }
                return culvertkrfield;
            }
            set
            {
                culvertkrfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "CulvertM" in group "Physical".
        /// </summary>
        public IEditField CulvertMField
        {
            get
            {
                if (culvertmfield == null)
                {
                    culvertmfield = (IEditField)DomainElementField("CulvertM", "Physical");
                }
                return culvertmfield;
            }
            set
            {
                culvertmfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "CulvertSlopeCorrection" in group "Physical".
        /// </summary>
        public IEditField CulvertSlopeCorrectionField
        {
            get
            {
                if (culvertslopecorrectionfield == null)
                {
                    culvertslopecorrectionfield = (IEditField)DomainElementField("CulvertSlopeCorrection", "Physical");
                }
                return culvertslopecorrectionfield;
            }
            set
            {
                culvertslopecorrectionfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "CulvertY" in group "Physical".
        /// </summary>
        public IEditField CulvertYField
        {
            get
            {
                if (culvertyfield == null)
                {
                    culvertyfield = (IEditField)DomainElementField("CulvertY", "Physical");
                }
                return culvertyfield;
            }
            set
            {
                culvertyfield = value;
            }
        }

        /// <summary>
        /// Same lazy get/set pattern for "ElevationWidthCurve"; this class has no plural reader for
        /// it, so callers reach its values through the property.
        /// </summary>
        public IEditField ElevationWidthCurveField
        {
            get
            {
                if (elevationwidthcurvefield == null)
                {
                    elevationwidthcurvefield = (IEditField)DomainElementField("ElevationWidthCurve", "Physical");
                }
                return elevationwidthcurvefield;
            }
            set
            {
                elevationwidthcurvefield = value;
            }
        }

        /// <summary>
        /// Get-only, so within this class the cache is filled only by the lookup. The cast requires
        /// that lookup to return an IGeometryPolylineField, which is the type GetValues() is then
        /// called on.
        /// </summary>
        public IGeometryPolylineField GeometryField
        {
            get
            {
                if (geometryfield == null)
                {
                    // The property name is GeometryField, but the field name passed to the lookup
                    // is "HMIGeometry".
                    geometryfield = (IGeometryPolylineField)DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                }
                return geometryfield;
            }
        }

        /// <summary>
        /// Same get/set pattern, but the field is looked up in group "HMIActiveTopology".
        /// </summary>
        public IEditField HMIActiveTopologyIsActiveField
        {
            get
            {
                if (hmiactivetopologyisactivefield == null)
                {
                    hmiactivetopologyisactivefield = (IEditField)DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                }
                return hmiactivetopologyisactivefield;
            }
            set
            {
                hmiactivetopologyisactivefield = value;
            }
        }

        /// <summary>
        /// Plain IField, with no cast and no setter, so any object the lookup returns is cached
        /// as-is and cannot be replaced from outside.
        /// </summary>
        public IField HMIGeometryOpenNumberModifiedField
        {
            get
            {
                if (hmigeometryopennumbermodifiedfield == null)
                {
                    hmigeometryopennumbermodifiedfield = DomainElementField("HMIGeometryOpenNumberModified", "HmiDataSetGeometry");
                }
                return hmigeometryopennumbermodifiedfield;
            }
        }

        /// <summary>
        /// Same read-only, uncast pattern as the previous property, for "HMIGeometryScaledLength".
        /// </summary>
        public IField HMIGeometryScaledLengthField
        {
            get
            {
                if (hmigeometryscaledlengthfield == null)
                {
                    hmigeometryscaledlengthfield = DomainElementField("HMIGeometryScaledLength", "HmiDataSetGeometry");
                }
                return hmigeometryscaledlengthfield;
            }
        }

        /// <summary>
        /// Looked up in group "HMIDataSetTopology"; a caller can replace it through the setter like
        /// the Physical fields.
        /// </summary>
        public IEditField HMITopologyStartNodeIDField
        {
            get
            {
                if (hmitopologystartnodeidfield == null)
                {
                    hmitopologystartnodeidfield = (IEditField)DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
                }
                return hmitopologystartnodeidfield;
            }
            set
            {
                hmitopologystartnodeidfield = value;
            }
        }

        /// <summary>
        /// Same pattern as the start-node property, in group "HMIDataSetTopology".
        /// </summary>
        public IEditField HMITopologyStopNodeIDField
        {
            get
            {
                if (hmitopologystopnodeidfield == null)
                {
                    hmitopologystopnodeidfield = (IEditField)DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
                }
                return hmitopologystopnodeidfield;
            }
            set
            {
                hmitopologystopnodeidfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "InletDescription" in group "Physical".
        /// </summary>
        public IEditField InletDescriptionField
        {
            get
            {
                if (inletdescriptionfield == null)
                {
                    inletdescriptionfield = (IEditField)DomainElementField("InletDescription", "Physical");
                }
                return inletdescriptionfield;
            }
            set
            {
                inletdescriptionfield = value;
            }
        }

        /// <summary>
        /// Same lazy get/set pattern for "IrregularChannelCollection"; this class has no plural
        /// reader for it.
        /// </summary>
        public IEditField IrregularChannelCollectionField
        {
            get
            {
                if (irregularchannelcollectionfield == null)
                {
                    irregularchannelcollectionfield = (IEditField)DomainElementField("IrregularChannelCollection", "Physical");
                }
                return irregularchannelcollectionfield;
            }
            set
            {
                irregularchannelcollectionfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "isCulvert" in group "Physical".
        /// </summary>
        public IEditField isCulvertField
        {
            get
            {
                if (isculvertfield == null)
                {
                    isculvertfield = (IEditField)DomainElementField("isCulvert", "Physical");
                }
                return isculvertfield;
            }
            set
            {
                isculvertfield = value;
            }
        }

        /// <summary>
        /// Looked up in group "Output", the only property here that uses that group.
        /// </summary>
        public IEditField OutputOptionsTypeField
        {
            get
            {
                if (outputoptionstypefield == null)
                {
                    outputoptionstypefield = (IEditField)DomainElementField("OutputOptionsType", "Output");
                }
                return outputoptionstypefield;
            }
            set
            {
                outputoptionstypefield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_ConduitShapeLabel" in group "Physical".
        /// </summary>
        public IEditField Physical_ConduitShapeLabelField
        {
            get
            {
                if (physical_conduitshapelabelfield == null)
                {
                    physical_conduitshapelabelfield = (IEditField)DomainElementField("Physical_ConduitShapeLabel", "Physical");
                }
                return physical_conduitshapelabelfield;
            }
            set
            {
                physical_conduitshapelabelfield = value;
            }
        }

        /// <summary>
        /// Group "Headloss"; the Headloss_* properties are interleaved with the Physical_* ones
        /// rather than kept together.
        /// </summary>
        public IEditField Headloss_ContractionLossCoefficientField
        {
            get
            {
                if (headloss_contractionlosscoefficientfield == null)
                {
                    headloss_contractionlosscoefficientfield = (IEditField)DomainElementField("Headloss_ContractionLossCoefficient", "Headloss");
                }
                return headloss_contractionlosscoefficientfield;
            }
            set
            {
                headloss_contractionlosscoefficientfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_CulvertDepthIncrement" in group "Physical".
        /// </summary>
        public IEditField Physical_CulvertDepthIncrementField
        {
            get
            {
                if (physical_culvertdepthincrementfield == null)
                {
                    physical_culvertdepthincrementfield = (IEditField)DomainElementField("Physical_CulvertDepthIncrement", "Physical");
                }
                return physical_culvertdepthincrementfield;
            }
            set
            {
                physical_culvertdepthincrementfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_DarcyWeisbachE" in group "Physical".
        /// </summary>
        public IEditField Physical_DarcyWeisbachEField
        {
            get
            {
                if (physical_darcyweisbachefield == null)
                {
                    physical_darcyweisbachefield = (IEditField)DomainElementField("Physical_DarcyWeisbachE", "Physical");
                }
                return physical_darcyweisbachefield;
            }
            set
            {
                physical_darcyweisbachefield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_DownstreamInvert" in group "Physical".
        /// </summary>
        public IEditField Physical_DownstreamInvertField
        {
            get
            {
                if (physical_downstreaminvertfield == null)
                {
                    physical_downstreaminvertfield = (IEditField)DomainElementField("Physical_DownstreamInvert", "Physical");
                }
                return physical_downstreaminvertfield;
            }
            set
            {
                physical_downstreaminvertfield = value;
            }
        }

        /// <summary>
        /// Group "Headloss", same lazy get/set pattern.
        /// </summary>
        public IEditField Headloss_EntranceLossCoefficientField
        {
            get
            {
                if (headloss_entrancelosscoefficientfield == null)
                {
                    headloss_entrancelosscoefficientfield = (IEditField)DomainElementField("Headloss_EntranceLossCoefficient", "Headloss");
                }
                return headloss_entrancelosscoefficientfield;
            }
            set
            {
                headloss_entrancelosscoefficientfield = value;
            }
        }

        /// <summary>
        /// Group "Headloss", same lazy get/set pattern.
        /// </summary>
        public IEditField Headloss_ExitLossCoefficientField
        {
            get
            {
                if (headloss_exitlosscoefficientfield == null)
                {
                    headloss_exitlosscoefficientfield = (IEditField)DomainElementField("Headloss_ExitLossCoefficient", "Headloss");
                }
                return headloss_exitlosscoefficientfield;
            }
            set
            {
                headloss_exitlosscoefficientfield = value;
            }
        }

        /// <summary>
        /// Group "Headloss", same lazy get/set pattern.
        /// </summary>
        public IEditField Headloss_ExpansionLossCoefficientField
        {
            get
            {
                if (headloss_expansionlosscoefficientfield == null)
                {
                    headloss_expansionlosscoefficientfield = (IEditField)DomainElementField("Headloss_ExpansionLossCoefficient", "Headloss");
                }
                return headloss_expansionlosscoefficientfield;
            }
            set
            {
                headloss_expansionlosscoefficientfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_HasFlapGate" in group "Physical".
        /// </summary>
        public IEditField Physical_HasFlapGateField
        {
            get
            {
                if (physical_hasflapgatefield == null)
                {
                    physical_hasflapgatefield = (IEditField)DomainElementField("Physical_HasFlapGate", "Physical");
                }
                return physical_hasflapgatefield;
            }
            set
            {
                physical_hasflapgatefield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_HasOvertoppingWeir" in group "Physical".
        /// </summary>
        public IEditField Physical_HasOvertoppingWeirField
        {
            get
            {
                if (physical_hasovertoppingweirfield == null)
                {
                    physical_hasovertoppingweirfield = (IEditField)DomainElementField("Physical_HasOvertoppingWeir", "Physical");
                }
                return physical_hasovertoppingweirfield;
            }
            set
            {
                physical_hasovertoppingweirfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_HasStartControlStructure" in group "Physical".
        /// </summary>
        public IEditField Physical_HasStartControlStructureField
        {
            get
            {
                if (physical_hasstartcontrolstructurefield == null)
                {
                    physical_hasstartcontrolstructurefield = (IEditField)DomainElementField("Physical_HasStartControlStructure", "Physical");
                }
                return physical_hasstartcontrolstructurefield;
            }
            set
            {
                physical_hasstartcontrolstructurefield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_HasStopControlStructure" in group "Physical".
        /// </summary>
        public IEditField Physical_HasStopControlStructureField
        {
            get
            {
                if (physical_hasstopcontrolstructurefield == null)
                {
                    physical_hasstopcontrolstructurefield = (IEditField)DomainElementField("Physical_HasStopControlStructure", "Physical");
                }
                return physical_hasstopcontrolstructurefield;
            }
            set
            {
                physical_hasstopcontrolstructurefield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_HazenWilliamsC" in group "Physical".
        /// </summary>
        public IEditField Physical_HazenWilliamsCField
        {
            get
            {
                if (physical_hazenwilliamscfield == null)
                {
                    physical_hazenwilliamscfield = (IEditField)DomainElementField("Physical_HazenWilliamsC", "Physical");
                }
                return physical_hazenwilliamscfield;
            }
            set
            {
                physical_hazenwilliamscfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_IsUserDefinedLength" in group "Physical".
        /// </summary>
        public IEditField Physical_IsUserDefinedLengthField
        {
            get
            {
                if (physical_isuserdefinedlengthfield == null)
                {
                    physical_isuserdefinedlengthfield = (IEditField)DomainElementField("Physical_IsUserDefinedLength", "Physical");
                }
                return physical_isuserdefinedlengthfield;
            }
            set
            {
                physical_isuserdefinedlengthfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_KuttersN" in group "Physical".
        /// </summary>
        public IEditField Physical_KuttersNField
        {
            get
            {
                if (physical_kuttersnfield == null)
                {
                    physical_kuttersnfield = (IEditField)DomainElementField("Physical_KuttersN", "Physical");
                }
                return physical_kuttersnfield;
            }
            set
            {
                physical_kuttersnfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_ManningsN" in group "Physical".
        /// </summary>
        public IEditField Physical_ManningsNField
        {
            get
            {
                if (physical_manningsnfield == null)
                {
                    physical_manningsnfield = (IEditField)DomainElementField("Physical_ManningsN", "Physical");
                }
                return physical_manningsnfield;
            }
            set
            {
                physical_manningsnfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_Material" in group "Physical".
        /// </summary>
        public IEditField Physical_MaterialField
        {
            get
            {
                if (physical_materialfield == null)
                {
                    physical_materialfield = (IEditField)DomainElementField("Physical_Material", "Physical");
                }
                return physical_materialfield;
            }
            set
            {
                physical_materialfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_MaximumOvertoppingDepth" in group "Physical".
        /// </summary>
        public IEditField Physical_MaximumOvertoppingDepthField
        {
            get
            {
                if (physical_maximumovertoppingdepthfield == null)
                {
                    physical_maximumovertoppingdepthfield = (IEditField)DomainElementField("Physical_MaximumOvertoppingDepth", "Physical");
                }
                return physical_maximumovertoppingdepthfield;
            }
            set
            {
                physical_maximumovertoppingdepthfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_MaximumTailwaterElevation" in group "Physical".
        /// </summary>
        public IEditField Physical_MaximumTailwaterElevationField
        {
            get
            {
                if (physical_maximumtailwaterelevationfield == null)
                {
                    physical_maximumtailwaterelevationfield = (IEditField)DomainElementField("Physical_MaximumTailwaterElevation", "Physical");
                }
                return physical_maximumtailwaterelevationfield;
            }
            set
            {
                physical_maximumtailwaterelevationfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_NumberOfBarrels" in group "Physical".
        /// </summary>
        public IEditField Physical_NumberOfBarrelsField
        {
            get
            {
                if (physical_numberofbarrelsfield == null)
                {
                    physical_numberofbarrelsfield = (IEditField)DomainElementField("Physical_NumberOfBarrels", "Physical");
                }
                return physical_numberofbarrelsfield;
            }
            set
            {
                physical_numberofbarrelsfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_RoadwayCrestElevation" in group "Physical".
        /// </summary>
        public IEditField Physical_RoadwayCrestElevationField
        {
            get
            {
                if (physical_roadwaycrestelevationfield == null)
                {
                    physical_roadwaycrestelevationfield = (IEditField)DomainElementField("Physical_RoadwayCrestElevation", "Physical");
                }
                return physical_roadwaycrestelevationfield;
            }
            set
            {
                physical_roadwaycrestelevationfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_RoadwayCrossSectionLength" in group "Physical".
        /// </summary>
        public IEditField Physical_RoadwayCrossSectionLengthField
        {
            get
            {
                if (physical_roadwaycrosssectionlengthfield == null)
                {
                    physical_roadwaycrosssectionlengthfield = (IEditField)DomainElementField("Physical_RoadwayCrossSectionLength", "Physical");
                }
                return physical_roadwaycrosssectionlengthfield;
            }
            set
            {
                physical_roadwaycrosssectionlengthfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_RoadwayWeirCoefficient" in group "Physical".
        /// </summary>
        public IEditField Physical_RoadwayWeirCoefficientField
        {
            get
            {
                if (physical_roadwayweircoefficientfield == null)
                {
                    physical_roadwayweircoefficientfield = (IEditField)DomainElementField("Physical_RoadwayWeirCoefficient", "Physical");
                }
                return physical_roadwayweircoefficientfield;
            }
            set
            {
                physical_roadwayweircoefficientfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_SetInvertToDownstream" in group "Physical".
        /// </summary>
        public IEditField Physical_SetInvertToDownstreamField
        {
            get
            {
                if (physical_setinverttodownstreamfield == null)
                {
                    physical_setinverttodownstreamfield = (IEditField)DomainElementField("Physical_SetInvertToDownstream", "Physical");
                }
                return physical_setinverttodownstreamfield;
            }
            set
            {
                physical_setinverttodownstreamfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_SetInvertToUpstream" in group "Physical".
        /// </summary>
        public IEditField Physical_SetInvertToUpstreamField
        {
            get
            {
                if (physical_setinverttoupstreamfield == null)
                {
                    physical_setinverttoupstreamfield = (IEditField)DomainElementField("Physical_SetInvertToUpstream", "Physical");
                }
                return physical_setinverttoupstreamfield;
            }
            set
            {
                physical_setinverttoupstreamfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_StartControlStructureID" in group "Physical".
        /// </summary>
        public IEditField Physical_StartControlStructureIDField
        {
            get
            {
                if (physical_startcontrolstructureidfield == null)
                {
                    physical_startcontrolstructureidfield = (IEditField)DomainElementField("Physical_StartControlStructureID", "Physical");
                }
                return physical_startcontrolstructureidfield;
            }
            set
            {
                physical_startcontrolstructureidfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_StopControlStructure" in group "Physical".
        /// </summary>
        public IEditField Physical_StopControlStructureField
        {
            get
            {
                if (physical_stopcontrolstructurefield == null)
                {
                    physical_stopcontrolstructurefield = (IEditField)DomainElementField("Physical_StopControlStructure", "Physical");
                }
                return physical_stopcontrolstructurefield;
            }
            set
            {
                physical_stopcontrolstructurefield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_UpstreamInvert" in group "Physical".
        /// </summary>
        public IEditField Physical_UpstreamInvertField
        {
            get
            {
                if (physical_upstreaminvertfield == null)
                {
                    physical_upstreaminvertfield = (IEditField)DomainElementField("Physical_UpstreamInvert", "Physical");
                }
                return physical_upstreaminvertfield;
            }
            set
            {
                physical_upstreaminvertfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_UseLocalConduitShapeLabel" in group "Physical".
        /// </summary>
        public IEditField Physical_UseLocalConduitShapeLabelField
        {
            get
            {
                if (physical_uselocalconduitshapelabelfield == null)
                {
                    physical_uselocalconduitshapelabelfield = (IEditField)DomainElementField("Physical_UseLocalConduitShapeLabel", "Physical");
                }
                return physical_uselocalconduitshapelabelfield;
            }
            set
            {
                physical_uselocalconduitshapelabelfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_UserDefinedLength" in group "Physical".
        /// </summary>
        public IEditField Physical_UserDefinedLengthField
        {
            get
            {
                if (physical_userdefinedlengthfield == null)
                {
                    physical_userdefinedlengthfield = (IEditField)DomainElementField("Physical_UserDefinedLength", "Physical");
                }
                return physical_userdefinedlengthfield;
            }
            set
            {
                physical_userdefinedlengthfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_UserDefinedTailwater" in group "Physical".
        /// </summary>
        public IEditField Physical_UserDefinedTailwaterField
        {
            get
            {
                if (physical_userdefinedtailwaterfield == null)
                {
                    physical_userdefinedtailwaterfield = (IEditField)DomainElementField("Physical_UserDefinedTailwater", "Physical");
                }
                return physical_userdefinedtailwaterfield;
            }
            set
            {
                physical_userdefinedtailwaterfield = value;
            }
        }

        /// <summary>
        /// Same pattern for "Physical_UseWeirDepthTable" in group "Physical".
        /// </summary>
        public IEditField Physical_UseWeirDepthTableField
        {
            get
            {
                if (physical_useweirdepthtablefield == null)
                {
                    physical_useweirdepthtablefield = (IEditField)DomainElementField("Physical_UseWeirDepthTable", "Physical");
                }
                return physical_useweirdepthtablefield;
            }
            set
            {
                physical_useweirdepthtablefield = value;
            }
        }

        /// <summary>
        /// Same lazy get/set pattern for "RoughnessDepthCurve"; this class has no plural reader for
        /// it.
        /// </summary>
        public IEditField RoughnessDepthCurveField
        {
            get
            {
                if (roughnessdepthcurvefield == null)
                {
                    roughnessdepthcurvefield = (IEditField)DomainElementField("RoughnessDepthCurve", "Physical");
                }
                return roughnessdepthcurvefield;
            }
            set
            {
                roughnessdepthcurvefield = value;
            }
        }

        /// <summary>
        /// Same lazy get/set pattern for "RoughnessFlowCurve"; this class has no plural reader for
        /// it.
        /// </summary>
        public IEditField RoughnessFlowCurveField
        {
            get
            {
                if (roughnessflowcurvefield == null)
                {
                    roughnessflowcurvefield = (IEditField)DomainElementField("RoughnessFlowCurve", "Physical");
                }
                return roughnessflowcurvefield;
            }
            set
            {
                roughnessflowcurvefield = value;
            }
        }

        /// <summary>
        /// Same pattern for "RoughnessType" in group "Physical".
        /// </summary>
        public IEditField RoughnessTypeField
        {
            get
            {
                if (roughnesstypefield == null)
                {
                    roughnesstypefield = (IEditField)DomainElementField("RoughnessType", "Physical");
                }
                return roughnesstypefield;
            }
            set
            {
                roughnesstypefield = value;
            }
        }

        /// <summary>
        /// Same pattern for "StandardArchCodeType_ArchCode" in group "Physical".
        /// </summary>
        public IEditField StandardArchCodeType_ArchCodeField
        {
            get
            {
                if (standardarchcodetype_archcodefield == null)
                {
                    standardarchcodetype_archcodefield = (IEditField)DomainElementField("StandardArchCodeType_ArchCode", "Physical");
                }
                return standardarchcodetype_archcodefield;
            }
            set
            {
                standardarchcodetype_archcodefield = value;
            }
        }

        /// <summary>
        /// Get-only plain IField with no cast, unlike the settable WeirCDepthTableField that
        /// follows.
        /// </summary>
        public IField WeirCDepthTableCountField
        {
            get
            {
                if (weircdepthtablecountfield == null)
                {
                    weircdepthtablecountfield = DomainElementField("WeirCDepthTableCount", "Physical");
                }
                return weircdepthtablecountfield;
            }
        }

        /// <summary>
        /// Settable IEditField for "WeirCDepthTable"; this class has no plural reader for it.
        /// </summary>
        public IEditField WeirCDepthTableField
        {
            get
            {
                if (weircdepthtablefield == null)
                {
                    weircdepthtablefield = (IEditField)DomainElementField("WeirCDepthTable", "Physical");
                }
                return weircdepthtablefield;
            }
            set
            {
                weircdepthtablefield = value;
            }
        }

        #endregion

        #endregion

        #region Private Fields

        #region Private Interface Fields

        /// <summary>
        /// Backing caches for the properties above. Each starts null and is filled on the first
        /// read of its property or by its setter.
        /// </summary>
        private IEditField archdatatypefield;
        private IEditField conduitdiameterfield;
        private IEditField conduitrisefield;
        private IEditField conduitshapefield;
        private IEditField conduitspanfield;
        private IEditField conduittypefield;
        private IEditField culvertcfield;
        private IEditField culvertequationformfield;
        private IEditField culvertkefield;
        private IEditField culvertkfield;
        private IEditField culvertkrfield;
        private IEditField culvertmfield;
        private IEditField culvertslopecorrectionfield;
        private IEditField culvertyfield;
        private IEditField elevationwidthcurvefield;
        /// <summary>
        /// The only cache typed IGeometryPolylineField, matching the cast in GeometryField.
        /// </summary>
        private IGeometryPolylineField geometryfield;
        private IEditField hmiactivetopologyisactivefield;
        /// <summary>
        /// Typed IField, like the next cache and weircdepthtablecountfield, because their
        /// properties do no IEditField cast.
        /// </summary>
        private IField hmigeometryopennumbermodifiedfield;
        private IField hmigeometryscaledlengthfield;
        private IEditField hmitopologystartnodeidfield;
        private IEditField hmitopologystopnodeidfield;
        private IEditField inletdescriptionfield;
        private IEditField irregularchannelcollectionfield;
        private IEditField isculvertfield;
        private IEditField outputoptionstypefield;
        private IEditField physical_conduitshapelabelfield;
        private IEditField headloss_contractionlosscoefficientfield;
        private IEditField physical_culvertdepthincrementfield;
        private IEditField physical_darcyweisbachefield;
        private IEditField physical_downstreaminvertfield;
        private IEditField headloss_entrancelosscoefficientfield;
        private IEditField headloss_exitlosscoefficientfield;
        private IEditField headloss_expansionlosscoefficientfield;
        private IEditField physical_hasflapgatefield;
        private IEditField physical_hasovertoppingweirfield;
        private IEditField physical_hasstartcontrolstructurefield;
        private IEditField physical_hasstopcontrolstructurefield;
        private IEditField physical_hazenwilliamscfield;
        private IEditField physical_isuserdefinedlengthfield;
        private IEditField physical_kuttersnfield;
        private IEditField physical_manningsnfield;
        private IEditField physical_materialfield;
        private IEditField physical_maximumovertoppingdepthfield;
        private IEditField physical_maximumtailwaterelevationfield;
        private IEditField physical_numberofbarrelsfield;
        private IEditField physical_roadwaycrestelevationfield;
        private IEditField physical_roadwaycrosssectionlengthfield;
        private IEditField physical_roadwayweircoefficientfield;
        private IEditField physical_setinverttodownstreamfield;
        private IEditField physical_setinverttoupstreamfield;
        private IEditField physical_startcontrolstructureidfield;
        private IEditField physical_stopcontrolstructurefield;
        private IEditField physical_upstreaminvertfield;
        private IEditField physical_uselocalconduitshapelabelfield;
        private IEditField physical_userdefinedlengthfield;
        private IEditField physical_userdefinedtailwaterfield;
        private IEditField physical_useweirdepthtablefield;
        private IEditField roughnessdepthcurvefield;
        private IEditField roughnessflowcurvefield;
        private IEditField roughnesstypefield;
        private IEditField standardarchcodetype_archcodefield;
        /// <summary>
        /// Typed IField to match the uncast, get-only WeirCDepthTableCountField.
        /// </summary>
        private IField weircdepthtablecountfield;
        private IEditField weircdepthtablefield;
        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ConduitElementManager"/> 
        /// class for the specified domain element type.
        /// </summary>
        /// <param name="domainDataSet">
        /// The parent <see cref="IDomainDataSet"/>.
        /// </param>
        /// <param name="domainElementTypeID">
        /// The ID of the domain element type.
        /// </param>
        /// <param name="domainElementManagerDataBroker">
        /// The <see cref="IDomainElementManagerDataBroker"/>.
        /// </param>
        public ConduitElementManager(
            IDomainDataSet domainDataSet,
            int domainElementTypeID,
            IDomainElementManagerDataBroker domainElementManagerDataBroker)
            :
            base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
        {
            // Runs after the base constructor. Because its body is empty, no cache is filled
            // during construction, and every property does its lookup on first read.
            AssignFields();
        }

        /// <summary>
        /// Creates a new <see cref="IModelingElement"/> with the supplied AID.
        /// </summary>
        /// <param name="aid">The AID of the new <see cref="IModelingElement"/>.</param>
        /// <returns>A new <see cref="IModelingElement"/> with the supplied AID.</returns>
        protected override IModelingElement NewModelingElement(int aid)
        {
            // Override of the base factory for one element. Each element gets the given AID, this
            // manager and the broker exposed by the base class.
            return new ConduitElement(aid, this, DomainElementManagerDataBroker);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called only from the constructor. Its body is empty, so all field references come from
        /// the lazy property getters.
        /// </summary>
        private void AssignFields()
        {
        }

        #endregion

    }

}
