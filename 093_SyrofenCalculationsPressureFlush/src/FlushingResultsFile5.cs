/*
 * Uses 44-byte event records from FlushingEventFileSection5 while keeping TargetPipeFileSection4.
 * Sections remain chained from header to footer.
 */
namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
    public class FlushingResultsFile5 : FlushingResultsFile4
    {
        public FlushingResultsFile5(string fileName) : base(fileName) { }

        protected override void InitializeSections()
        {
            m_headerFileSection = new HeaderFileSection(0, Reader);
            m_flushingEventFileSection = new FlushingEventFileSection5(m_headerFileSection.GetNumberOfFlushingEvents(),
                m_headerFileSection.SectionEnd, Reader);
            // Only the event section changes from the previous layout. The target pipe offset
            // moves by 8 bytes per event.
            m_targetPipeFileSection = new TargetPipeFileSection4(m_headerFileSection.GetNumberOfTargetPipes(),
                m_flushingEventFileSection.SectionEnd, Reader);
            m_footerFileSection = new FooterFileSection(m_targetPipeFileSection.SectionEnd, Reader);
        }
    }
}
