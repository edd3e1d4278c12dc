namespace Syrofen.Reporting
{
    /// <summary>
    /// Header content of a report; the definitions read from XML have none (the project's
    /// report options lay out the header).
    /// </summary>
    public interface IReportHeader
    {
    }
}
