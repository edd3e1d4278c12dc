/*
 * Holds only string constants naming storm-sewer result records and their fields. Each field name
 * is its record name, an underscore and the field, so BoundingVelocityResults_VelocityIn is field
 * VelocityIn of record BoundingVelocityResults. CatchBasinGutterResults is the only bare record
 * name, listed beside its two fields.
 */
namespace Syrofen.Calculations.Melrevik.Domain
{
    /// <summary>
    /// Result record and field names of the storm-sewer output that the brokers read (the names the
    /// GVF output reader knows them by).
    /// </summary>
    public static class StormSewerOutputConstants
    {
        public const string BasicEnergyGradeLineResults_EnergyGradeLine = "BasicEnergyGradeLineResults_EnergyGradeLine";
        public const string BasicHeadlossResults_Headloss = "BasicHeadlossResults_Headloss";
        public const string BasicHydraulicGradeResults_HydraulicGrade = "BasicHydraulicGradeResults_HydraulicGrade";
        /// <summary>
        /// The Bounding records each give an In and an Out field: depth, energy grade line,
        /// hydraulic grade line, specific energy and velocity, five pairs in all.
        /// </summary>
        public const string BoundingDepthResults_DepthIn = "BoundingDepthResults_DepthIn";
        public const string BoundingDepthResults_DepthOut = "BoundingDepthResults_DepthOut";
        public const string BoundingEnergyGradeLineResults_EnergyGradeLineIn = "BoundingEnergyGradeLineResults_EnergyGradeLineIn";
        public const string BoundingEnergyGradeLineResults_EnergyGradeLineOut = "BoundingEnergyGradeLineResults_EnergyGradeLineOut";
        public const string BoundingHydraulicGradeResults_HydraulicGradeLineIn = "BoundingHydraulicGradeResults_HydraulicGradeLineIn";
        public const string BoundingHydraulicGradeResults_HydraulicGradeLineOut = "BoundingHydraulicGradeResults_HydraulicGradeLineOut";
        public const string BoundingSpecificEnergyResults_SpecificEnergyIn = "BoundingSpecificEnergyResults_SpecificEnergyIn";
        public const string BoundingSpecificEnergyResults_SpecificEnergyOut = "BoundingSpecificEnergyResults_SpecificEnergyOut";
        public const string BoundingVelocityResults_VelocityIn = "BoundingVelocityResults_VelocityIn";
        public const string BoundingVelocityResults_VelocityOut = "BoundingVelocityResults_VelocityOut";
        /// <summary>
        /// A record name, while the two lines after it are its Depth and Spread fields in the usual
        /// record_field form.
        /// </summary>
        public const string CatchBasinGutterResults = "CatchBasinGutterResults";
        public const string CatchBasinGutterResults_Depth = "CatchBasinGutterResults_Depth";
        public const string CatchBasinGutterResults_Spread = "CatchBasinGutterResults_Spread";
    }
}
