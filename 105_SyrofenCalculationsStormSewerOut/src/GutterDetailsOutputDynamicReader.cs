/*
 * Reads time-varying gutter link and gutter section results from a gutter details file, where each
 * time step's data starts at a position the footer gives. Within one step, gutter links are stored
 * in index order, each as 16 bytes of link values followed by its sections' values. A link's
 * position is found by adding up the sizes of all links before it, using section counts from the
 * header. Values are 4-byte floats read through the owning reader's BinaryReader and widened to
 * double.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.StormSewer.OutputReader
{
    /// <summary>
    /// Keeps no cached state; every read seeks before reading, so it does not depend on the
    /// stream's current position.
    /// </summary>
    public class GutterDetailsOutputDynamicReader
    {
        #region Constructors

        public GutterDetailsOutputDynamicReader(FileStream fileStream, GutterDetailsOutputReader outputReader)
        {
            m_FileStream = fileStream;
            m_OutputReader = outputReader;
        }

        #endregion

        #region Constants

        private const int FOURBYTES = 4;
        /// <summary>
        /// Four link values of four bytes each make the 16-byte link record that the offset methods
        /// add as a literal.
        /// </summary>
        private const int NumberOfGutterLinkResults = 4;

        #endregion

        #region Fields

        private FileStream m_FileStream;
        private GutterDetailsOutputReader m_OutputReader;

        #endregion

        #region Reading Gutter Link Results

        public double ReadLinkResultAtTime(int timeStepIndex, int gutterLinkIndex, int linkResultIndex)
        {
            long offset = GetOffsetOfTimeVariantLinkResult(timeStepIndex, gutterLinkIndex, linkResultIndex);
            BinaryReader.BaseStream.Seek(offset, SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }
        /// <summary>
        /// Covers every time step the owning reader reports and recomputes the preceding-link size
        /// at each step, so cost grows with both the step count and the link index.
        /// </summary>
        public double [] ReadLinkResultsOverTime(int gutterLinkIndex, int linkResultIndex)
        {
            double [] results = new double[this.OutputReader.NumberOfTimeSteps];
            for (int timeStepIndex = 0; timeStepIndex < this.OutputReader.NumberOfTimeSteps; timeStepIndex++)
            {
                long offset = GetOffsetOfTimeVariantLinkResult(timeStepIndex, gutterLinkIndex, linkResultIndex);
                BinaryReader.BaseStream.Seek(offset, SeekOrigin.Begin);
                double result = Convert.ToDouble(BinaryReader.ReadSingle());
                results[timeStepIndex] = result;
            }
            return results;
        }
        #endregion

        #region Read Gutter Section Results
        /// <summary>
        /// The section index is local to the link: 0 is that link's first section.
        /// </summary>
        public double ReadSectionResultAtTime(int timeStepIndex, int gutterLinkIndex, int gutterSectionIndex, int sectionResultIndex)
        {
            long offset = GetOffsetOfTimeVariantSectionResult(timeStepIndex, gutterLinkIndex, gutterSectionIndex, sectionResultIndex);
            BinaryReader.BaseStream.Seek(offset, SeekOrigin.Begin);
            return Convert.ToDouble(BinaryReader.ReadSingle());
        }
        public double[] ReadSectionResultsOverTime(int gutterLinkIndex, int gutterSectionIndex, int sectionResultIndex)
        {
            double[] results = new double[this.OutputReader.NumberOfTimeSteps];
            for (int timeStepIndex = 0; timeStepIndex < this.OutputReader.NumberOfTimeSteps; timeStepIndex++)
            {
                long offset = GetOffsetOfTimeVariantSectionResult(timeStepIndex, gutterLinkIndex, gutterSectionIndex, sectionResultIndex);
                BinaryReader.BaseStream.Seek(offset, SeekOrigin.Begin);
                double result = Convert.ToDouble(BinaryReader.ReadSingle());
                results [timeStepIndex] = result;
            }
            return results;
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Taken from the owning reader rather than from the stream passed to the constructor;
        /// seeks go through its BaseStream.
        /// </summary>
        protected BinaryReader BinaryReader
        {
            get
            {
                return this.OutputReader.BinaryReader;
            }
        }
        protected FileStream FileStream
        {
            get
            {
                return m_FileStream;
            }
        }
        public GutterDetailsOutputReader OutputReader
        {
            get
            {
                return m_OutputReader;
            }
        }
        #endregion

        #region Internal Offset Calculations
        protected long GetOffsetForResultsStartingAtTime(int timeStepIndex)
        {

            return OutputReader.FooterSection.GetOffsetsForTimeStep(timeStepIndex);
        }
        protected long GetOffsetOfTimeVariantLinkResult(int timeStepIndex, int gutterLinkIndex, int gutterLinkResultIndex)
        {
            long timeOffset = GetOffsetForResultsStartingAtTime(timeStepIndex);
            return timeOffset + GetSizeOfDyanmicResultsAtTimePreceedingThisGutterLink(timeStepIndex, gutterLinkIndex)
                + (gutterLinkResultIndex * FOURBYTES);
        }
        /// <summary>
        /// Example with version 2 (six section values) and link 1, whose only preceding link 0 has
        /// 2 sections: link 0 takes 16 + 2*6*4 = 64 bytes, so section 1, value 3 of link 1 is at
        /// start + 64 + 16 + 24 + 12 = start + 116.
        /// </summary>
        protected long GetOffsetOfTimeVariantSectionResult(int timeStepIndex, int gutterLinkIndex,
            int gutterSectionIndex, int gutterSectionResultIndex)
        {
            long timeOffset = GetOffsetForResultsStartingAtTime(timeStepIndex);
            return timeOffset + 
                GetSizeOfDyanmicResultsAtTimePreceedingThisGutterLink(timeStepIndex, gutterLinkIndex) +
                    16 +
                (gutterSectionIndex * NumberOfGutterSectionResults * FOURBYTES) +
                (gutterSectionResultIndex * FOURBYTES);
        }
        /// <summary>
        /// Sums whole link records for indexes 0 to gutterLinkIndex - 1; index 0 gives 0.
        /// </summary>
        protected int GetSizeOfDyanmicResultsAtTimePreceedingThisGutterLink(int timeStepIndex, int gutterLinkIndex)
        {
            int sizeOfDynamicResults = 0;
            for (int indx = 0; indx < gutterLinkIndex; indx++)
            {
                sizeOfDynamicResults += GetSizeOfLinkAndItsSectionResultsAtTime(timeStepIndex, indx);
            }
            return sizeOfDynamicResults;
        }
        protected int GetSizeOfLinkAndItsSectionResultsAtTime(int timeStepIndex, int gutterLinkIndex)
        {
            return 16 + GetSizeOfGutterSectionResultsForLinkAtTime(timeStepIndex, gutterLinkIndex);
        }
        /// <summary>
        /// Maps the link index to its ID and the ID to a section count through the header, so
        /// record sizes are the same at every time step.
        /// </summary>
        protected int GetSizeOfGutterSectionResultsForLinkAtTime(int timeStepIndex, int gutterLinkIndex)
        {
            int gutterLinkId = OutputReader.HeaderSection.GutterIndexToIDMap[gutterLinkIndex];
            int gutterLinkSectionCount = OutputReader.HeaderSection.GutterIDToSectionsMap[gutterLinkId];
            return gutterLinkSectionCount * NumberOfGutterSectionResults * FOURBYTES;
        }
        protected long GetOffsetOfGutterSectionTimeVariantResult(int timeStepIndex, int gutterLinkIndex, int resultIndex)
        {
            return
                GetOffsetForResultsStartingAtTime(timeStepIndex) +
                (FOURBYTES * OutputReader.NumberOfGutterLinks * FOURBYTES) +
                (gutterLinkIndex * FOURBYTES);

        }
        /// <summary>
        /// Version numbers above 1 store six values per section and older files four; version 1,
        /// for example, gives 4*4 = 16 bytes per section.
        /// </summary>
        protected int NumberOfGutterSectionResults
        {
            get
            {
                if (OutputReader.HeaderSection.VersionNumber > 1)
                    return 6;
                else
                    return 4;
            }
        }
        #endregion
    }
}
