/*
 * Reads the section at the very start of the results file: the identifying number, the file
 * version and a table of section definitions. The constructor rejects a file whose first Int32
 * does not match. InitializeSection then parses the table into definition objects and sets
 * SectionSize so the next section can be found. The lookup methods search that list linearly and
 * return the first match.
 */
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
    public class HeaderFileSectionReader: FileSectionReaderBase, IHeaderFileSectionReader 
    {
        private const long MAGIC_NUMBER_OFFSET = 0;
        private const long FILE_VERSION_OFFSET = MAGIC_NUMBER_OFFSET + 4;
        private long m_sectionSize;

        public HeaderFileSectionReader (BinaryReader reader) :
                        base(OutputSectionType.Header, 0, reader)
        {
            // Runs after the base constructor has stored the reader, and reads from absolute
            // offset 0 because the header always starts the file.
            if (GetMagicNumber() != MAGIC_NUMBER)
                throw new InvalidHeaderException("Invalid file.");

            m_sectionSize = 0;
            SectionDefinitions = new List<IFileSectionDefinition>();
        }

        #region HeaderFileSectionReader Members
        
        /// <summary>
        /// Walks the binary file and populates metadata for quick lookup of 
        /// offsets of each element value in other sections.
        /// </summary>
        public override void InitializeSection ()
        {
            // Skip the magic number and file version.
            m_sectionSize = EMPTY_SECTION_SIZE;

            // Section-relative sizes are used as absolute positions, which holds because this
            // section starts at 0; the definition count sits right after the eight-byte prefix.
            int definitionCount = ReadInt32(SectionSize);
            m_sectionSize += sizeof(int);
            // Each definition is five Int32s, or 20 bytes, so three definitions give 8 + 4 + 60 =
            // 72; a count of zero or less leaves the size at 12.
            for (int i = 0; i < definitionCount; ++i)
            {
                // The Int32 is cast to the enum without a range check, so unknown numbers become
                // unnamed OutputSectionType values.
                OutputSectionType outputSectionType = (OutputSectionType)ReadInt32(m_sectionSize);
                m_sectionSize += sizeof(int);
                int sectionID = ReadInt32(m_sectionSize);
                m_sectionSize += sizeof(int);
                int indexSize = ReadInt32(m_sectionSize);
                m_sectionSize += sizeof(int);
                int indexOffset = ReadInt32(m_sectionSize);
                m_sectionSize += sizeof(int);
                int dataOffset = ReadInt32(m_sectionSize);
                m_sectionSize += sizeof(int);
                
                SectionDefinitions.Add(new FileSectionDefinition(outputSectionType, sectionID, indexSize, indexOffset, dataOffset));
            }
        }                                        

        #endregion
        #region IHeaderFileSectionReader Members

        public int GetMagicNumber ()
        {
            return ReadInt32(MAGIC_NUMBER_OFFSET);
        }

        public override int GetVersion ()
        {
            return ReadInt32(FILE_VERSION_OFFSET);
        }

        /// <summary>
        /// Skips TimeVariantResults definitions, so only ids in the other sections count.
        /// </summary>
        public bool ContainsElement(int id)
        {
            return SectionDefinitions.Find((IFileSectionDefinition d) => { return d.SectionType != OutputSectionType.TimeVariantResults && d.ID == id; }) != null;
        }

        public bool ContainsElement(OutputSectionType sectionType, int id)
        {
            // None means any section and is handled by the overload above.
            if (sectionType == OutputSectionType.None)
                return ContainsElement(id);

            return SectionDefinitions.Find((IFileSectionDefinition d) => { return d.SectionType == sectionType && d.ID == id; }) != null;
        }

        public IFileSectionDefinition FileSectionDefinitionFor (OutputSectionType sectionType,
                                                                int ownerID, 
                                                                int id)
        {
            // Returns null when no definition matches all three keys.
            return SectionDefinitions.Find((IFileSectionDefinition d) => { return d.SectionType == sectionType && d.OwnerID == ownerID && d.ID == id; });
        }

        public OutputSectionType GetSectionTypeFor (int id)
        {
            // Uses the id as its own owner id.
            return GetSectionTypeFor(id, id);
        }

        public OutputSectionType GetSectionTypeFor (int ownerID, int id)
        {
            // Only OwnerID is compared: the first definition with that owner decides the result,
            // and None comes back when there is none.
            IFileSectionDefinition definition = SectionDefinitions.Find((IFileSectionDefinition d) => { return d.OwnerID == ownerID; });
            if (definition != null)
                return definition.SectionType;

            return OutputSectionType.None;
        }

        #endregion

        #region FileSectionReaderBase Members

        public override long SectionSize {get {return m_sectionSize;}}

        #endregion

        #region TestProperties

        /// <summary>
        /// Filled by InitializeSection in file order, which is the order every Find searches.
        /// </summary>
        private List<IFileSectionDefinition> SectionDefinitions {get; set;}
        
        #endregion
    }
}
