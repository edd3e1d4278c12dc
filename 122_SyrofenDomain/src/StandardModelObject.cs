/*
 * Declares an enum of standard field kinds and a struct of string constants that name standard
 * result fields. The file holds no logic, and the constants are grouped by prefix.
 */
namespace Syrofen.Domain
{
    /// <summary>
    /// Members get default numbering, so Label is 0 and Notes is 1. Appending a member keeps these
    /// values, but inserting one shifts them.
    /// </summary>
    public enum StandardFieldType {
        Label,
        Notes,
    }

    /// <summary>
    /// This struct only holds const strings. Consts are inlined at compile time, so a changed value
    /// reaches other assemblies only after they are recompiled.
    /// </summary>
    public struct StandardResultFieldName {
        /// <summary>
        /// The Hmi constants drop their prefix in the value, so HmiTime maps to "Time".
        /// </summary>
        public const string HmiTime = "Time";
        public const string HmiLandaVioion = "LandaVioion";
        // The gravity engines' conduit result fields that the storm-sewer result brokers (104) serve.
        public const string GVFConduitProfileCollection = "GVFConduitProfileCollection";
        /// <summary>
        /// From here on, each GVF constant's value spells out its own name exactly.
        /// </summary>
        public const string GVFConduitProfileCollectionCount = "GVFConduitProfileCollectionCount";
        public const string GVFConduitProfileCollection_Length = "GVFConduitProfileCollection_Length";
        public const string GVFConduitResults_AverageEndDepthRise = "GVFConduitResults_AverageEndDepthRise";
        public const string GVFConduitResults_BranchID = "GVFConduitResults_BranchID";
        public const string GVFConduitResults_CalculatedBendAngle = "GVFConduitResults_CalculatedBendAngle";
        public const string GVFConduitResults_DepthIn = "GVFConduitResults_DepthIn";
        public const string GVFConduitResults_DepthOut = "GVFConduitResults_DepthOut";
        public const string GVFConduitResults_EnergyGradeLineIn = "GVFConduitResults_EnergyGradeLineIn";
        public const string GVFConduitResults_EnergyGradeLineOut = "GVFConduitResults_EnergyGradeLineOut";
        public const string GVFConduitResults_Flow = "GVFConduitResults_Flow";
        public const string GVFConduitResults_Headloss = "GVFConduitResults_Headloss";
        public const string GVFConduitResults_HydraulicGradeIn = "GVFConduitResults_HydraulicGradeIn";
        public const string GVFConduitResults_HydraulicGradeOut = "GVFConduitResults_HydraulicGradeOut";
        public const string GVFConduitResults_ProfileDescription = "GVFConduitResults_ProfileDescription";
        public const string GVFConduitResults_VelocityIn = "GVFConduitResults_VelocityIn";
        public const string GVFConduitResults_VelocityOut = "GVFConduitResults_VelocityOut";
        /// <summary>
        /// Both tractive stress names share the GVFTractiveStressResults_ prefix rather than
        /// GVFConduitResults_.
        /// </summary>
        public const string GVFTractiveStressResults_TractiveStressEverExceeded = "GVFTractiveStressResults_TractiveStressEverExceeded";
        public const string GVFTractiveStressResults_TractiveStressTargetExceeded = "GVFTractiveStressResults_TractiveStressTargetExceeded";
    }
}
