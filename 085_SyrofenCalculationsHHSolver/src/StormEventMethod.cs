namespace Syrofen.Calculations.HHSolver
{
    /// <summary>
    /// How the network's storm is built (StormEventBuilder.BuildStormEvent's RatQue): 0 loads and
    /// tabulates the rainfall of a hydrologic storm, 1 only reports a design-frequency storm.
    /// </summary>
    public static class StormEventMethod
    {
        public const int HydrologicStorm = 0;
        public const int DesignFrequency = 1;
    }
}
