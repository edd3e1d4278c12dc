namespace Syrofen.Reporting
{
    /// <summary>
    /// Horizontal placement of map views and graphs within the page width.
    /// </summary>
    public enum ReportingAlignment
    {
        Left,
        Center,
        Right,

        // Another name the custom report editor (223) uses.
        Near = Left
    }
}
