namespace Syrofen.Calculations.Melrevik
{
    // Enumerations the storm manhole and conduit readers, their only callers, name, with only the members they
    // use.

    /// <summary>
    /// How a wet well's operating range is entered: Dynamic gives levels above the base elevation (the stored value
    /// of 091's OperatingRangeType.Levels, 1), any other value elevations.
    /// </summary>
    public enum EOperatingRangeType
    {
        Dynamic = 1
    }

    /// <summary>
    /// Whether a culvert takes its entrance loss from the headwall's catalog reference (the engine's own values)
    /// or from its own; its value matches no known stored value, so the culvert's own reference is read.
    /// </summary>
    public enum CulvertHeadwallDefinitionType
    {
        UseEngineComputedValues = 100201
    }

    /// <summary>
    /// The pipe profile method option that the conduit reader refuses for closed sections; its value matches no
    /// known stored value.
    /// </summary>
    public enum PipeProfileSolverMethod
    {
        NormalGVFExactSolution = 100201
    }

    /// <summary>
    /// The slots of the manhole reader's result (CreateManholeDataList), which the engine data reader hands on as
    /// its slots 0 (the nodes) and 1 (the inlets); CatchBasin is the last slot and sizes the array.
    /// </summary>
    public enum StormDrainElementTypes
    {
        GravityStructure = 0,
        StormCatchment = 1,
        CatchBasin = 2
    }
}
