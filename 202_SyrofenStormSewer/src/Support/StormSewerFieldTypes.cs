/*
 * String constants whose values repeat their own names exactly, one set under the
 * PondMakerWorksheetCollection_ prefix and one under PondMaker_; since lookups go by the string,
 * changing a value changes which field is found, while renaming a constant alone does not.
 */
namespace Syrofen.StormSewer.Support
{
    /// <summary>
    /// The names of the storm-sewer schema fields (139) that the pond maker's routing worksheet
    /// table looks its fields up by.
    /// </summary>
    public static class StormSewerFieldTypes
    {
        /// <summary>
        /// The Computed entries come first in alphabetical order, as do all entries within each
        /// prefix group.
        /// </summary>
        public const string PondMakerWorksheetCollection_ComputedFreeboard = "PondMakerWorksheetCollection_ComputedFreeboard";
        public const string PondMakerWorksheetCollection_ComputedMaxStorage = "PondMakerWorksheetCollection_ComputedMaxStorage";
        public const string PondMakerWorksheetCollection_ComputedMaxWaterElevation = "PondMakerWorksheetCollection_ComputedMaxWaterElevation";
        public const string PondMakerWorksheetCollection_ComputedPeakOutflow = "PondMakerWorksheetCollection_ComputedPeakOutflow";
        /// <summary>
        /// The two VsTarget names pair with TargetPeakOutflow and TargetOutflowVolume below.
        /// </summary>
        public const string PondMakerWorksheetCollection_ComputedPeakOutflowVsTarget = "PondMakerWorksheetCollection_ComputedPeakOutflowVsTarget";
        public const string PondMakerWorksheetCollection_ComputedVolumeOutflow = "PondMakerWorksheetCollection_ComputedVolumeOutflow";
        public const string PondMakerWorksheetCollection_ComputedVolumeOutflowVsTarget = "PondMakerWorksheetCollection_ComputedVolumeOutflowVsTarget";
        public const string PondMakerWorksheetCollection_DesignScenarioID = "PondMakerWorksheetCollection_DesignScenarioID";
        public const string PondMakerWorksheetCollection_OrderIndex = "PondMakerWorksheetCollection_OrderIndex";
        public const string PondMakerWorksheetCollection_OutletStructureUsedForRouting = "PondMakerWorksheetCollection_OutletStructureUsedForRouting";
        /// <summary>
        /// The Target names mirror the Computed peak outflow and outflow volume names above.
        /// </summary>
        public const string PondMakerWorksheetCollection_TargetOutflowVolume = "PondMakerWorksheetCollection_TargetOutflowVolume";
        public const string PondMakerWorksheetCollection_TargetPeakOutflow = "PondMakerWorksheetCollection_TargetPeakOutflow";
        public const string PondMakerWorksheetCollection_TargetSource = "PondMakerWorksheetCollection_TargetSource";
        /// <summary>
        /// Names without the worksheet collection part, such as this one and the tolerance names
        /// below, carry the PondMaker_ prefix only.
        /// </summary>
        public const string PondMaker_RequiredFreeboard = "PondMaker_RequiredFreeboard";
        /// <summary>
        /// Flow and volume each have an above and a below tolerance name, four in all.
        /// </summary>
        public const string PondMaker_RoutingFlowAboveTargetTolerance = "PondMaker_RoutingFlowAboveTargetTolerance";
        public const string PondMaker_RoutingFlowBelowTargetTolerance = "PondMaker_RoutingFlowBelowTargetTolerance";
        public const string PondMaker_RoutingVolumeAboveTargetTolerance = "PondMaker_RoutingVolumeAboveTargetTolerance";
        public const string PondMaker_RoutingVolumeBelowTargetTolerance = "PondMaker_RoutingVolumeBelowTargetTolerance";
        public const string PondMaker_ToleranceDisplay = "PondMaker_ToleranceDisplay";
    }
}
