namespace Syrofen.Domain.StormSewer
{
    // The pond maker's stored choices that 202's pond maker worksheets, calculators and field
    // definitions read and write (members are the names 202 uses).

    /// <summary>How the pond maker generates a pond's dimensions: an elevation-area table from
    /// slopes, areas or barrels, or a single pipe whose length or diameter is calculated.</summary>
    public enum PondMakerPondDimensionType
    {
        None = 0,
        SlopeAndTopSurfaceArea = 1,
        SlopeTopSurfaceAreaAndDepth = 2,
        DiameterSlopeNumberOfBarrels = 3,
        IncrementSlopeNumberOfBarrels = 4,
        kCalculatePipeLength = 5,
        kCalculatePipeDiameter = 6,
        InlineStructure = 7,
        ProxyPipe = 8,
        // The elevation dimension type 204's pond maker engine wrapper sets for its curve run.
        ElevationType = 20401
    }

    /// <summary>Where a pond maker design target (peak flow and volume) comes from.</summary>
    public enum PondMakerTargetSourceEnum
    {
        TargetScenario = 0,
        ModifiedRational = 1,
        TargetHydrograph = 2,
        UserDefinedFlowValue = 3,
        StormlessScenario = 4,
        StormEvent = 5,
        Hydrograph = 6,
        Unsteady1DRoutedScenario = 7,
        EstimatedInflowScenario = 8,
        DefinedWithinPondMaker = 9
    }

    /// <summary>How a pond maker worksheet shows a result against its tolerance.</summary>
    public enum PondMakerToleranceDisplayTypeEnum
    {
        PassFail = 0,
        Absolute = 1,
        Percentage = 2,
        ShowByPercentage = 3,
        VelocityElevation = 4
    }
}
