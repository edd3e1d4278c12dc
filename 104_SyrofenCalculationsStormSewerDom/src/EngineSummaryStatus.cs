/*
 * Four engine summary outcomes, valued 0 to 3: no problem, warnings, errors, or no results.
 */
namespace Syrofen.Calculations.StormSewer.Domain
{
    #region EngineSummaryStatus

    public enum EngineSummaryStatus
    {
        SummaryNoProblem = 0,
        SummaryWarningsGenerated = 1,
        SummaryErrorsGenerated = 2,
        NoResults = 3
    }

    #endregion
}
