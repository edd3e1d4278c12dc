namespace Syrofen.Calculations.StormDerivedEngine.Support.StormEvents
{
    /// <summary>
    /// How the intensities of a Chicago storm are given: by the IDF equation's coefficients, or
    /// by IDF times and intensities whose blocks are alternated about the peak.
    /// </summary>
    public enum ChicagoStormDataFormatType
    {
        Equation,
        IDFCurve_AltBlocks
    }
}
