/*
 * Holds, as compile-time constants, the names the AASHTO headloss report uses to look up result
 * fields, result record types, the engine and the element category, plus the element field names
 * and the modeling element kind it reads. Field constants are grouped by the record type they
 * belong to, so a report column pairs a record name from ElementTypes with a field name from
 * Fields. Nothing here is computed, and each value must be changed only together with the stored
 * name it mirrors.
 */
using Syrofen.Domain;

namespace Syrofen.StormSewerProduct.EditorModel.Domain.Polylines
{
    /// <summary>
    /// The field, result record and engine names the AASHTO headloss report reads its columns by
    /// (AASTHOHeadlossReportTableEditorModel); each name is the stored one.
    /// </summary>
    public static class GlobalNames
    {
        /// <summary>
        /// Every name here has the form "&lt;record type&gt;_&lt;field&gt;", with one of the
        /// ElementTypes constants as the prefix, and each value spells its own identifier. For
        /// example, GVFAashtoHeadlossResults_BendLoss is the BendLoss field of the
        /// GVFAashtoHeadlossResults record.
        /// </summary>
        public static class Fields
        {
            /// <summary>
            /// The In and Out suffixes separate the inlet value from the outlet value of the same
            /// bounding grade line.
            /// </summary>
            public const string BoundingEnergyGradeLineResults_EnergyGradeLineIn = "BoundingEnergyGradeLineResults_EnergyGradeLineIn";
            public const string BoundingEnergyGradeLineResults_EnergyGradeLineOut = "BoundingEnergyGradeLineResults_EnergyGradeLineOut";
            public const string BoundingHydraulicGradeResults_HydraulicGradeLineIn = "BoundingHydraulicGradeResults_HydraulicGradeLineIn";
            public const string BoundingHydraulicGradeResults_HydraulicGradeLineOut = "BoundingHydraulicGradeResults_HydraulicGradeLineOut";
            /// <summary>
            /// The AASHTO headloss record holds the adjusted and unadjusted headloss and its parts:
            /// bend, contraction and expansion losses, each with its coefficient. For bend and
            /// expansion it also holds the controlling pipe and that pipe's flow, velocity and
            /// velocity head.
            /// </summary>
            public const string GVFAashtoHeadlossResults_AdjustedHeadloss = "GVFAashtoHeadlossResults_AdjustedHeadloss";
            public const string GVFAashtoHeadlossResults_BendLoss = "GVFAashtoHeadlossResults_BendLoss";
            public const string GVFAashtoHeadlossResults_BendLossCoefficient = "GVFAashtoHeadlossResults_BendLossCoefficient";
            public const string GVFAashtoHeadlossResults_BendLossConduitFlow = "GVFAashtoHeadlossResults_BendLossConduitFlow";
            public const string GVFAashtoHeadlossResults_BendLossControllingPipe = "GVFAashtoHeadlossResults_BendLossControllingPipe";
            /// <summary>
            /// Only the bend loss carries a pipe angle.
            /// </summary>
            public const string GVFAashtoHeadlossResults_BendLossPipeAngle = "GVFAashtoHeadlossResults_BendLossPipeAngle";
            public const string GVFAashtoHeadlossResults_BendLossPipeVelocity = "GVFAashtoHeadlossResults_BendLossPipeVelocity";
            public const string GVFAashtoHeadlossResults_BendLossPipeVelocityHead = "GVFAashtoHeadlossResults_BendLossPipeVelocityHead";
            public const string GVFAashtoHeadlossResults_ContractionLoss = "GVFAashtoHeadlossResults_ContractionLoss";
            public const string GVFAashtoHeadlossResults_ContractionLossCoefficient = "GVFAashtoHeadlossResults_ContractionLossCoefficient";
            public const string GVFAashtoHeadlossResults_ExpansionLoss = "GVFAashtoHeadlossResults_ExpansionLoss";
            public const string GVFAashtoHeadlossResults_ExpansionLossCoefficient = "GVFAashtoHeadlossResults_ExpansionLossCoefficient";
            public const string GVFAashtoHeadlossResults_ExpansionLossControllingPipe = "GVFAashtoHeadlossResults_ExpansionLossControllingPipe";
            public const string GVFAashtoHeadlossResults_ExpansionLossPipeFlow = "GVFAashtoHeadlossResults_ExpansionLossPipeFlow";
            public const string GVFAashtoHeadlossResults_ExpansionLossPipeVelocity = "GVFAashtoHeadlossResults_ExpansionLossPipeVelocity";
            public const string GVFAashtoHeadlossResults_ExpansionLossPipeVelocityHead = "GVFAashtoHeadlossResults_ExpansionLossPipeVelocityHead";
            /// <summary>
            /// The non-piped flow flag sits beside the non-piped flow and structure shaping
            /// correction factors.
            /// </summary>
            public const string GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant = "GVFAashtoHeadlossResults_IsNonPipedFlowSignifiant";
            public const string GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor = "GVFAashtoHeadlossResults_NonPipedFlowCorrectionFactor";
            public const string GVFAashtoHeadlossResults_StructureShapingCorrectionFactor = "GVFAashtoHeadlossResults_StructureShapingCorrectionFactor";
            public const string GVFAashtoHeadlossResults_UnadjustedHeadloss = "GVFAashtoHeadlossResults_UnadjustedHeadloss";
            /// <summary>
            /// The downstream record describes one downstream conduit: which conduit it is, plus
            /// its flow, velocity and velocity head.
            /// </summary>
            public const string GVFGravityStructureDownstreamResults_DownstreamConduit = "GVFGravityStructureDownstreamResults_DownstreamConduit";
            public const string GVFGravityStructureDownstreamResults_DownstreamConduitFlow = "GVFGravityStructureDownstreamResults_DownstreamConduitFlow";
            public const string GVFGravityStructureDownstreamResults_DownstreamConduitVelocity = "GVFGravityStructureDownstreamResults_DownstreamConduitVelocity";
            public const string GVFGravityStructureDownstreamResults_DownstreamConduitVelocityHead = "GVFGravityStructureDownstreamResults_DownstreamConduitVelocityHead";
        }

        /// <summary>
        /// The names of the four result record types that the Fields entries belong to.
        /// </summary>
        public static class ElementTypes
        {
            public const string BoundingEnergyGradeLineResults = "BoundingEnergyGradeLineResults";
            public const string BoundingHydraulicGradeResults = "BoundingHydraulicGradeResults";
            public const string GVFAashtoHeadlossResults = "GVFAashtoHeadlossResults";
            public const string GVFGravityStructureDownstreamResults = "GVFGravityStructureDownstreamResults";
        }

        public static class EngineName
        {
            // The engine the HEC-22 headloss report reads its results from too.
            public const string IxsalioProductEngine = "GVFEngine";
        }

        /// <summary>
        /// Being const, ForEditor is fixed at compile time from the enum member, so it follows that
        /// member's numeric value.
        /// </summary>
        public static class Categories
        {
            // The gravity structure element type whose headloss records the report reads (the
            // HEC-22 report's DomainElementManager(100)).
            public const int ForEditor = (int)DomainElementType.GravitySurfaceStructureElementManager;
        }
    }

    /// <summary>
    /// The element field names the AASHTO headloss report reads.
    /// </summary>
    public static class FieldCs
    {
        /// <summary>
        /// These are element fields rather than result fields, so they carry no record prefix;
        /// Label supplies the structure name shown on each row.
        /// </summary>
        public const string Label = "Label";
        public const string HeadlossMethod = "HeadlossMethod";
        public const string AashtoShapingMethod = "AashtoShapingMethod";
    }

    /// <summary>
    /// The modeling element kind of the report's structure label.
    /// </summary>
    public static class ModelingElementTypeCs
    {
        /// <summary>
        /// SewerNode is simply ModelingElementType.DomainElement under another name, not a separate
        /// kind.
        /// </summary>
        public const ModelingElementType SewerNode = ModelingElementType.DomainElement;
    }
}
