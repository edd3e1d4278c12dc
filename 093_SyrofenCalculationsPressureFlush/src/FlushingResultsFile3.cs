namespace Syrofen.Calculations.Pressure.FlushingResultsReader
{
    /// <summary>
    /// This class implements the method for reading
    /// .FlushingResults files of version 3.  This file is
    /// the same as the version two with the exception of the
    /// addition of new data values in the FlushingEvents
    /// and TargetPipes sections
    /// </summary>
    public class FlushingResultsFile3 : FlushingResultsFile2
    {
        public FlushingResultsFile3(string fileName) : base(fileName) { }

        /// <summary>
        /// Same section order as version two but with the 24-byte event records and the matching
        /// target-pipe section.
        /// </summary>
        protected override void InitializeSections()
        {
            m_headerFileSection = new HeaderFileSection(0, Reader);
            m_flushingEventFileSection = new FlushingEventFileSection2(m_headerFileSection.GetNumberOfFlushingEvents(),
                m_headerFileSection.SectionEnd, Reader);
            // Its offset depends on the event record size, so the event and target-pipe types must
            // be chosen for the same file version.
            m_targetPipeFileSection = new TargetPipeFileSection2(m_headerFileSection.GetNumberOfTargetPipes(),
                m_flushingEventFileSection.SectionEnd, Reader);
            m_footerFileSection = new FooterFileSection(m_targetPipeFileSection.SectionEnd, Reader);
        }
    }
}
