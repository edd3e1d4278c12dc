namespace Syrofen.Reporting
{
    /// <summary>
    /// A title that starts a new group of sections in the report.
    /// </summary>
    public class SectionTitleSection : IReportDefinitionSection
    {
        public SectionTitleSection(string title)
        {
            SectionTitle = title;
        }

        public string SectionTitle { get; private set; }

        public SectionType SectionType
        {
            get { return SectionType.SectionTitle; }
        }
    }
}
