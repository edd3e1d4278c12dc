/*
 * Raises section fields to eleven, giving 44-byte section records and accepted indices up to 10.
 * The count also moves the node and gutter block starts computed in the base constructor.
 */
using System.IO;
using System.Runtime.InteropServices;


namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class DWTimeStepBrokerV109 : DWTimeStepBrokerV108
    {
        private const int NUM_SECTION_FIELDS_v109 = 11;
        /// <summary>
        /// A field initializer, so it is set before any base constructor runs.
        /// </summary>
        private int m_sizeofFloat = Marshal.SizeOf(typeof(float));

        public DWTimeStepBrokerV109(System.IO.FileStream fileStream, DWOutputReader outputReader)
            : base(fileStream, outputReader)
        {               
        }

        protected override int SectionResultsSize { get { return NUM_SECTION_FIELDS_v109 * m_sizeofFloat; } }
        protected override int NumberofSectionResults { get { return NUM_SECTION_FIELDS_v109; } }
        protected override bool SupportsSectionResultField(int sectionFieldIndex)
        {
            if (sectionFieldIndex <= 10)
                return true;

            return false;
        }
    }
}
