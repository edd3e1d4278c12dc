namespace Syrofen.Reporting
{
    /// <summary>
    /// A given number of empty lines between two sections.
    /// </summary>
    public class BlankLineSection : IBlankLineReportDefinitionSection
    {
        public BlankLineSection(int numberOfLines)
        {
            nBlankLines = numberOfLines;
        }

        public int nBlankLines { get; private set; }

        public string SectionTitle
        {
            get { return string.Empty; }
        }

        public SectionType SectionType
        {
            get { return SectionType.BlankLine; }
        }
    }
}
