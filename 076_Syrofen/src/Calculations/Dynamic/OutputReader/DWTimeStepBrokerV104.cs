/*
 * Describes a layout with 7 section fields, 5 node fields and 4 gutter fields of 4 bytes each,
 * passing the counts up so the node and gutter block starts fit them. The constructor stores the
 * byte size of one record of each kind, and the size overrides return those sizes to the base
 * step-size computation, which multiplies them by the header counts. Field checks allow section
 * indices up to 6 and node indices up to 4, while gutters keep the inherited bound of 3.
 */
using System.Runtime.InteropServices;


namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class DWTimeStepBrokerV104 : DWTimeStepBrokerV102
    {      
        private const int NUM_SECTION_FIELDS_v104 = 7;
        private const int NUM_NODE_FIELDS_v104 = 5;
        private const int NUM_GUTTER_FIELDS_v104 = 4;

        private int m_SectionResultsSizeBytes;
        private int m_NodeResultsSizeBytes;
        private int m_GutterResultsSizeBytes;      

        public DWTimeStepBrokerV104(System.IO.FileStream fileStream, DWOutputReader outputReader)
            : base(fileStream, outputReader, NUM_SECTION_FIELDS_v104, NUM_NODE_FIELDS_v104)
        {
            int sizeOfFloat = Marshal.SizeOf(typeof(float));
            m_SectionResultsSizeBytes = NUM_SECTION_FIELDS_v104 * sizeOfFloat;
            // Uses the virtual count rather than the constant, so a subclass with more node fields
            // gets a larger node record here.
            m_NodeResultsSizeBytes = NumberofNodeResults * sizeOfFloat;
            m_GutterResultsSizeBytes = NUM_GUTTER_FIELDS_v104 * sizeOfFloat;     
        }

        protected override int NumberofSectionResults { get { return NUM_SECTION_FIELDS_v104; } }

        protected override bool SupportsSectionResultField(int sectionFieldIndex)
        {
            if (sectionFieldIndex <= 6)
                return true;

            return false;
        }

        protected override bool SupportsNodeResultField(int nodeFieldIndex)
        {
            if (nodeFieldIndex <= 4)
                return true;

            return false;
        }

        protected override int NumberofNodeResults { get { return NUM_NODE_FIELDS_v104; } }

        protected override int SectionResultsSize { get { return m_SectionResultsSizeBytes; } }
        protected override int NodeResultsSize { get { return m_NodeResultsSizeBytes; } }
        protected override int GutterResultsSize { get { return m_GutterResultsSizeBytes; } }
    }
}
