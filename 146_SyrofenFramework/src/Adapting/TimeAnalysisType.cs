namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Values of the pressure engines' "TimeAnalysisType" calculation option as it is stored, as
    /// the editor models compare them: 0 is a steady-state (snapshot) run.
    /// </summary>
    public enum TimeAnalysisType
    {
        Snapshot = 0
    }
}
