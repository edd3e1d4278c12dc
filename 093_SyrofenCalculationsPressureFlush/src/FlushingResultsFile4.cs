/*
 * Lays out the file with 36-byte event records and TargetPipeFileSection4. Each section still
 * starts at the previous section's SectionEnd.
 */
namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
    public class FlushingResultsFile4 : FlushingResultsFile3
    {
        public FlushingResultsFile4(string fileName) : base(fileName) { }

        protected override void InitializeSections()
        {
            m_headerFileSection = new HeaderFileSection(0, Reader);
            // The event section type sets the record size, so it determines where the target pipe
            // and footer sections start.
            m_flushingEventFileSection = new FlushingEventFileSection4(m_headerFileSection.GetNumberOfFlushingEvents(),
                m_headerFileSection.SectionEnd, Reader);
            m_targetPipeFileSection = new TargetPipeFileSection4(m_headerFileSection.GetNumberOfTargetPipes(),
                m_flushingEventFileSection.SectionEnd, Reader);
            m_footerFileSection = new FooterFileSection(m_targetPipeFileSection.SectionEnd, Reader);
        }
    }
}
