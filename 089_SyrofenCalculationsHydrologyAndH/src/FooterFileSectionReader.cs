/*
 * Reads the fixed eight-byte trailing section of the results file, which holds a version Int32
 * followed by the identifying Int32; it needs no initialization and its size never changes.
 */
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
    public class FooterFileSectionReader : FileSectionReaderBase, IFooterFileSectionReader
    {
        private const long VERSION_OFFSET = 0;
        /// <summary>
        /// The identifying number comes after the version here, the reverse of the header's order.
        /// </summary>
        private const long MAGTIC_NUMBER_OFFSET = VERSION_OFFSET + 4;
        
        public FooterFileSectionReader (long sectionOffset, 
                                        BinaryReader reader) :
                                        base(OutputSectionType.Footer, 
                                        sectionOffset, 
                                        reader)
        {
                
        }

        #region FooterFileSectionReaderBase Members
        
        public override void InitializeSection ()
        {
            return;
        }
        
        public int GetMagicNumber ()
        {
            return ReadInt32(SectionOffset + MAGTIC_NUMBER_OFFSET);
        }

        public override int GetVersion ()
        {
            return ReadInt32(SectionOffset);
        }

        public override long SectionSize  
        {
            get {return EMPTY_SECTION_SIZE;}
        }
        #endregion
    }
}
