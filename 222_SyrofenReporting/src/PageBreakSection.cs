namespace Syrofen.Reporting
{
    /// <summary>
    /// Starts a new page after the section before it.
    /// </summary>
    public class PageBreakSection : IReportDefinitionSection
    {
        public string SectionTitle
        {
            get { return string.Empty; }
        }

        public SectionType SectionType
        {
            get { return SectionType.PageBreak; }
        }
    }
}
