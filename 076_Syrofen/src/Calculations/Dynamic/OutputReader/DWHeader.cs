/*
 * Reads the fixed header of a dynamic output file and the branch and section tables that follow
 * it. The version and counts sit at fixed 4-byte offsets. Starting at BranchStartOffset come one
 * section count per branch, then a position for every section, then a bottom elevation for every
 * section, all as 4-byte values. Branch-level methods compute byte offsets by summing the section
 * counts of earlier branches, while the all-section arrays and most counts are read once and
 * cached. Every read seeks the shared FileStream first, so no call depends on where a previous one
 * left it.
 */
using System;
using System.IO;

using Syrofen.Support.Library;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public sealed class DWHeader : DWOutputReaderItemBase
    {
        #region Constructors

        internal DWHeader(FileStream fileStream, DWOutputReader outputReader)
            : base(fileStream, outputReader)
        {
            // An unknown version is only traced at debug level. Construction still succeeds, and
            // IsValidVersion reports false.
            if (false == IsValidVersion)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug, this, "DWHeader.ctr", "File version " + Version + " unknown");           
            }
        }

        #endregion //Constructors

        #region Fields

        /// <summary>
        /// These are the byte offsets of the leading Int32 fields. The pump count is read only for
        /// version 106 and later.
        /// </summary>
        const long HEADER_MAGIC_NUMBER_OFFSET = 0; // Int32
        const long VERSION_OFFSET = 4; // Int32
        const long NUMBER_OF_BRANCHES_OFFSET = 8; // Int32
        const long NUMBER_OF_SECTIONS_OFFSET = 12; // Int32
        const long NUMBER_OF_NODES_OFFSET = 16; // Int32
        const long NUMBER_OF_GUTTERS_OFFSET = 20; // Int32
        const long NUMBER_OF_PUMPS_OFFSET = 24; // Int32


        const int FOURBYTES = 4;

        double[] sectionPositions = null;
        double[] sectionBottomElevations = null;

        /// <summary>
        /// A value of -1 marks a count that has not been read yet.
        /// </summary>
        int m_NumberOfSections = -1;
        int m_NumberOfNodes = -1;
        int m_NumberOfGutters = -1;
        int m_NumberOfPumps = -1;
        int m_Version = -1;

        #endregion //Fields

        #region Methods

        #endregion //Methods

        #region Properties

        public int HeaderMagicNumber
        {
            get
            {
                FileStream.Seek(HEADER_MAGIC_NUMBER_OFFSET, SeekOrigin.Begin);
                return BinaryReader.ReadInt32();
            }
        }

        public int Version
        {
            get
            {
                // The version is cached once read. If there is no FileStream, the value stays -1
                // and is looked up again on the next access.
                if (m_Version < 0)
                {
                    if (FileStream != null)
                    {
                        FileStream.Seek(VERSION_OFFSET, SeekOrigin.Begin);
                        m_Version = BinaryReader.ReadInt32();
                    }
                }
                return m_Version;
            }
        }

        public int NumberOfBranches
        {
            get
            {
                // This count is not cached, so each call seeks and reads again.
                FileStream.Seek(NUMBER_OF_BRANCHES_OFFSET, SeekOrigin.Begin);
                return BinaryReader.ReadInt32();
            }            
        }

        public int NumberOfSections
        {
            get
            {
                if (m_NumberOfSections < 0)
                {
                    FileStream.Seek(NUMBER_OF_SECTIONS_OFFSET, SeekOrigin.Begin);
                    m_NumberOfSections = BinaryReader.ReadInt32();                    
                }
                return m_NumberOfSections;
            }
        }

        public int NumberOfNodes
        {
            get
            {
                if (m_NumberOfNodes < 0)
                {
                    FileStream.Seek(NUMBER_OF_NODES_OFFSET, SeekOrigin.Begin);
                    m_NumberOfNodes = BinaryReader.ReadInt32();
                }
                return m_NumberOfNodes;
            }
        }

        public int NumberOfGutters
        {
            get
            {
                if (m_NumberOfGutters < 0)
                {
                    FileStream.Seek(NUMBER_OF_GUTTERS_OFFSET, SeekOrigin.Begin);
                    m_NumberOfGutters = BinaryReader.ReadInt32();
                }
                return m_NumberOfGutters;
            }
        }

        public int NumberOfPumps
        {
            get
            {
                if (m_NumberOfPumps < 0)
                {
                    // Files before version 106 are treated as having no pump count, so 0 is cached
                    // without reading.
                    if (Version >= 106)
                    {
                        FileStream.Seek(NUMBER_OF_PUMPS_OFFSET, SeekOrigin.Begin);
                        m_NumberOfPumps = BinaryReader.ReadInt32();
                    }
                    else
                        m_NumberOfPumps = 0;
                }
                return m_NumberOfPumps;
            }
        }

        /// <summary>
        /// get all section postions
        /// </summary>
        public double[] SectionPositionsOfAllSections
        {
            get
            {
                if (null == sectionPositions)
                {
                    // Positions start right after the per-branch count table. For example, with 3
                    // branches the first position is at BranchStartOffset + 12, and section i is 4
                    // * i bytes beyond that.
                    long currentOffset = BranchStartOffset + NumberOfBranches * FOURBYTES;

                    int numSections = NumberOfSections;
                    sectionPositions = new double[numSections];

                    for (int i = 0; i < numSections; i++)
                    {
                        if (i > 0)
                            currentOffset += FOURBYTES;

                        FileStream.Seek(currentOffset, SeekOrigin.Begin);
                        sectionPositions[i] = BinaryReader.ReadSingle();
                    }
                }

                return sectionPositions;
            }
        }

        /// <summary>
        /// get all bottom elevations
        /// </summary>
        public double[] SectionBottomElevationOfAllSections
        {
            get
            {
                if (null == sectionBottomElevations)
                {
                    // Bottom elevations follow the whole positions list, so they start at
                    // BranchStartOffset + 4 * (branches + sections).
                    long currentOffset = BranchStartOffset + NumberOfBranches * FOURBYTES + NumberOfSections * FOURBYTES;
                    int numSections = NumberOfSections;
                    sectionBottomElevations = new double[numSections];

                    for (int i = 0; i < numSections; i++)
                    {
                        if (i > 0)
                            currentOffset += FOURBYTES;

                        FileStream.Seek(currentOffset, SeekOrigin.Begin);
                        sectionBottomElevations[i] = BinaryReader.ReadSingle();
                    }
                }

                return sectionBottomElevations;
            }
        }

        public bool IsValidVersion
        {
            get
            {
                // Known versions are the values of the DWFileVersions enum. This result is
                // recomputed on each access, though Version itself is cached.
                int version = Version;
                bool retVal = false;
                foreach (int fileVersionInt in Enum.GetValues(typeof(DWFileVersions)))
                {
                    if (version == fileVersionInt)
                    {
                        retVal = true;
                        break;
                    }
                }
                return retVal;
            }
        }
        #endregion //Properties

        #region Util methods

        /// <summary>
        /// Branch numbers are 1-based, so branch 1 reads its count at BranchStartOffset and branch
        /// 3 at BranchStartOffset + 8. Numbers above NumberOfBranches throw
        /// IndexOutOfRangeException through CheckBranchNumber.
        /// </summary>
        public int GetNumberOfSectionsInBranch(int branchNum)
        {
            CheckBranchNumber(branchNum);
            long offset = BranchStartOffset + (branchNum - 1) * FOURBYTES;
            FileStream.Seek(offset, SeekOrigin.Begin);
            return BinaryReader.ReadInt32();
        }

        public double[] GetPositionsInBranch(int branchNum)
        {
            CheckBranchNumber(branchNum);
            long offset = BranchStartOffset + NumberOfBranches * FOURBYTES;

            // Skips the positions of all earlier branches with one header read per branch, so the
            // cost grows with branchNum. For example, counts of 2 and 3 for branches 1 and 2 put
            // branch 3's positions 20 bytes past the start of the list.
            for (int i = 1; i < branchNum; i++)
                offset += FOURBYTES * GetNumberOfSectionsInBranch(i);

            int numSections = GetNumberOfSectionsInBranch(branchNum);
            double[] positionsInBranch = new double[numSections];

            for (int i = 0; i < numSections; i++)
            {
                FileStream.Seek(offset, SeekOrigin.Begin);
                positionsInBranch[i] = BinaryReader.ReadSingle();
                offset += FOURBYTES;
            }

            return positionsInBranch;
        }

        /// <summary>
        /// get positions in branch
        /// </summary>
        public double[] GetPositionsInBranchWithNumberOfSectionsSearched(int branchNum, ref int numOfSectionsSearched)
        {
            // Avoids re-summing earlier branches by having the caller pass the number of sections
            // already read. The caller starts it at 0 and calls branch by branch in order, and the
            // method advances it by this branch's count.
            long offset = BranchStartOffset + NumberOfBranches * FOURBYTES;
            offset += numOfSectionsSearched * FOURBYTES;

            int numSections = GetNumberOfSectionsInBranch(branchNum);
            double[] positionsInBranch = new double[numSections];

            for (int i = 0; i < numSections; i++)
            {
                FileStream.Seek(offset, SeekOrigin.Begin);
                positionsInBranch[i] = BinaryReader.ReadSingle();
                offset += FOURBYTES;
            }

            numOfSectionsSearched += numSections;

            return positionsInBranch;
        }

        /// <summary>
        /// get section index
        /// </summary>
        public int GetSectionIndexForSectionNumber(int branchNum, int sectionNum)
        {
            // Converts 1-based branch and section numbers into a 0-based index across all
            // sections. For example, if branch 1 holds 2 sections, branch 2 section 3 gives 2 + 2
            // = 4.
            int branchIndex = branchNum - 1;
            int sectionIndex = sectionNum - 1;

            int appropriateSectionIndex = 0;

            for (int i = 0; i < branchIndex; i++)
                appropriateSectionIndex += GetNumberOfSectionsInBranch(i + 1);

            return appropriateSectionIndex + sectionIndex;
        }

        /// <summary>
        /// get bottom elevation
        /// </summary>
        public double[] GetBottomElevationsInBranch(int branchNum)
        {
            CheckBranchNumber(branchNum);
            long offset = BranchStartOffset;
            int numberOfBranches = NumberOfBranches;

            // the beginning of positions list
            offset += FOURBYTES * numberOfBranches;

            // the beginning of the bottom elevation list
            for (int i = 1; i < numberOfBranches + 1; i++)
            {
                // Earlier branches add both their position and elevation entries (8 bytes per
                // section), while this and later branches add only their positions. The sum lands
                // on this branch's first elevation. For example, with counts 2, 3 and 4 and
                // branchNum 2, the offset is 16 + 12 + 16 = 44 bytes after the count table.
                if (i < branchNum)
                    offset += 2 * FOURBYTES * GetNumberOfSectionsInBranch(i);
                else
                    offset += FOURBYTES * GetNumberOfSectionsInBranch(i);
            }

            int numSections = GetNumberOfSectionsInBranch(branchNum);
            double[] positionsInBranch = new double[numSections];

            for (int i = 0; i < numSections; i++)
            {
                FileStream.Seek(offset, SeekOrigin.Begin);
                positionsInBranch[i] = BinaryReader.ReadSingle();
                offset += FOURBYTES;
            }

            return positionsInBranch;
        }

        private void CheckBranchNumber(int branchNum)
        {
            if (branchNum > NumberOfBranches)
                throw new IndexOutOfRangeException("Branch number is larger than the numbeer of branches.");
        }
        #endregion //Util methods
    
        #region Private Properties

        /// <summary>
        /// From version 106 the pump count occupies offset 24, so the branch table starts at 28.
        /// Older files start the branch table at 24, where the pump count would otherwise be.
        /// </summary>
        private long BranchStartOffset
        {
            get
            {
                if (Version >= 106)
                    return 7 * FOURBYTES;
                else
                    return NUMBER_OF_PUMPS_OFFSET;
            }
        }

        #endregion //Private Properties
    }
}
