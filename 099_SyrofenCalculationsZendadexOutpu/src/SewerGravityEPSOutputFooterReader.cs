/*
 * Reads the footer of an extended-period results file to locate each time step. At the footer
 * offset, one Int64 gives the hydrologic section offset and the next gives the hydraulic section
 * offset. One Int64 per hydraulic time step then gives that step's position. Hydrologic step
 * positions are not stored but computed from the section offset and the hydrologic reader's result
 * counts. Each value is read on first access and cached, and the step counts come from the header.
 */
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.OutputReader;

namespace Syrofen.Calculations.Zendadex.OutputReader
{
    public class SewerGravityEPSOutputFooterReader : GravityOutputFooterReader
    {
        /// <summary>
        /// Both arrays stay null until their property is first read and are then fixed for the
        /// reader's lifetime.
        /// </summary>
        private long[] m_DynamicOffsetsForEachHydraulicTimeStep = null;
        private long[] m_DynamicOffsetsForEachHydrologicTimeStep = null;
        # region constructors
        public SewerGravityEPSOutputFooterReader(System.IO.FileStream fileStream, IGravityOutputReader outputReader)
            : base(fileStream, outputReader)
        {
        }
        #endregion

        #region public properties

        public int NumberOfHydraulicTimeSteps
        {
            get
            {
                return ((SewerGravityEPSOutputHeaderReader)OutputReader.Header).NumberOfHydraulicTimeSteps;
            }
        }

        public int NumberOfHydrologicTimeSteps
        {
            get
            {
                return ((SewerGravityEPSOutputHeaderReader)OutputReader.Header).NumberOfHydrologicTimeSteps;
            }
        }

        /// <summary>
        /// Always reported as converged, with -1 as the worst convergence pipe.
        /// </summary>
        public override bool IsConverged
        {
            get { return true; }
        }

        public override int WorstConvergencePipeID
        {
            get { return -1; }
        }

        public long[] DynamicOffsetsForEachHydraulicTimeStep
        {
            get
            {
                if (m_DynamicOffsetsForEachHydraulicTimeStep == null)
                {
                    m_DynamicOffsetsForEachHydraulicTimeStep = new long[NumberOfHydraulicTimeSteps];

                    // Skips the two Int64 section offsets at the start of the footer.
                    long encodedOffset = FooterOffset + EIGHTBYTES + EIGHTBYTES;
                    // Entry i sits 8*i bytes past the table start, so step 3's offset is read 24
                    // bytes in.
                    for (int i = 0; i < NumberOfHydraulicTimeSteps; i++)
                    {
                        long newOffset = encodedOffset + i * EIGHTBYTES;
                        FileStream.Seek(newOffset, System.IO.SeekOrigin.Begin);
                        m_DynamicOffsetsForEachHydraulicTimeStep[i] = BinaryReader.ReadInt64();
                    }
                }

                return m_DynamicOffsetsForEachHydraulicTimeStep;
            }
        }

        public long[] DynamicOffsetsForEachHydrologlicTimeStep
        {
            get
            {
                if (m_DynamicOffsetsForEachHydrologicTimeStep == null)
                {
                    m_DynamicOffsetsForEachHydrologicTimeStep = new long[NumberOfHydrologicTimeSteps];

                    // Each step has a fixed stride of 4 bytes for the time value plus result count
                    // times element count times 4 for the gravity node, boundary, conduit and
                    // diversion link blocks. For example, 4 + 7*10*4 + 3*2*4 + 2*12*4 + 1*0*4 =
                    // 404, so step i starts 404*i bytes past the section start.
                    for (int i = 0; i < NumberOfHydrologicTimeSteps; i++)
                    {
                        m_DynamicOffsetsForEachHydrologicTimeStep[i] = DynamicHydrologicSectionOffset + i * FOURBYTES +
                           i * ((SewerGravityEPSOutputReader)OutputReader).DynamicHydrologic.NumberOfGravityNodeResults *
                           OutputReader.Header.NumberOfGravityNodes * FOURBYTES +
                           i * ((SewerGravityEPSOutputReader)OutputReader).DynamicHydrologic.NumberOfBoundaryNodeResults *
                           OutputReader.Header.NumberOfBoundaryNodes * FOURBYTES +
                           i * ((SewerGravityEPSOutputReader)OutputReader).DynamicHydrologic.NumberOfConduitResults *
                           OutputReader.Header.NumberOfConduits * FOURBYTES +
                           i * ((SewerGravityEPSOutputReader)OutputReader).DynamicHydrologic.NumberOfDiversionLinkResults *
                           OutputReader.Header.NumberOfDiversionLinks * FOURBYTES;
                    }
                }

                return m_DynamicOffsetsForEachHydrologicTimeStep;
            }
        }

        /// <summary>
        /// -1 marks the offset as not yet read.
        /// </summary>
        private long m_DynamicHydrologicSectionOffset = -1L;
        public long DynamicHydrologicSectionOffset
        {
            get
            {
                if (m_DynamicHydrologicSectionOffset == -1L)
                {
                    // The hydrologic section offset is the footer's first Int64.
                    long encodedOffset = FooterOffset;

                    FileStream.Seek(encodedOffset, System.IO.SeekOrigin.Begin);
                    m_DynamicHydrologicSectionOffset = BinaryReader.ReadInt64();
                }

                return m_DynamicHydrologicSectionOffset;
            }
        }

        private long m_DynamicHydraulicSectionOffset = -1L;
        public long DynamicHydraulicSectionOffset
        {
            get
            {
                if (m_DynamicHydraulicSectionOffset == -1L)
                {
                    // The hydraulic section offset is the second Int64, eight bytes into the
                    // footer.
                    long encodedOffset = FooterOffset + EIGHTBYTES;

                    FileStream.Seek(encodedOffset, System.IO.SeekOrigin.Begin);
                    m_DynamicHydraulicSectionOffset = BinaryReader.ReadInt64();
                }

                return m_DynamicHydraulicSectionOffset;
            }
        }

        #endregion
    }
}
