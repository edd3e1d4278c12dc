/*
 * Adds a footer section that starts at the end of the target pipe section. Header, event and
 * target pipe sections are laid out as in the base file.
 */
namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
    public class FlushingResultsFile2 : FlushingResultsFile
    {
        protected FooterFileSection m_footerFileSection;

        public FlushingResultsFile2(string fileName) : base(fileName) { }

        protected override void InitializeSections()
        {
            m_headerFileSection = new HeaderFileSection(0, Reader);
            m_flushingEventFileSection = new FlushingEventFileSection(m_headerFileSection.GetNumberOfFlushingEvents(),
                m_headerFileSection.SectionEnd, Reader);
            m_targetPipeFileSection = new TargetPipeFileSection(m_headerFileSection.GetNumberOfTargetPipes(),
                m_flushingEventFileSection.SectionEnd, Reader);
            // The footer's offset depends on the target pipe section's size, so it must be created
            // last.
            m_footerFileSection = new FooterFileSection(m_targetPipeFileSection.SectionEnd, Reader);
        }

        public FooterFileSection FooterFileSection
        {
            get { return m_footerFileSection; }
        }
    }
}
