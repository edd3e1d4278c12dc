namespace Syrofen.StormSewer.EditorModel.StormEvents
{
    /// <summary>
    /// The storm event fields the global storm event tables read, each member named as its field (read through
    /// ToString): the scenario's system record, the storm events collection and a storm's depths and intensities.
    /// </summary>
    public enum StormEventsFieldName
    {
        SystemStormEventID,
        SystemIDFDuration,
        StormEvent_StormEventDepth,
        StormEventMaximumIntensity,
        StormEventAverageIntensityField,
        ClimateAdjustmentType,
        ConstantClimateType_ClimateAdjustment,
        StormEventsCollection,
        StormEventsCollection_StormIdentifier,
        StormEventType,
        StormEventDepthType,
        StormEventDepths,
        StormEventDepths_StormEventDepth,
        StormEventIntensities,
        StormEventIntensities_StormEventIntensity,
        StormEvent_EndTime,
        StormEvent_Increment
    }
}
