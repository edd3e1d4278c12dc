/*
 * Reads the statistics layout of file versions 102 and 104 to 109. In this layout each section
 * record grows from 16 to 24 bytes to add the time steps of maximum and minimum velocity. The
 * class overrides the offset calculation with its own record sizes and base offsets. It also turns
 * on the two velocity queries, which return -1 in DWStatistics.
 */
using System.IO;

namespace Syrofen.Calculations.Dynamic.OutputReader
{
    public class DWStatisticsV102 : DWStatistics
    {
        /// <summary>
        /// There are six Int32 fields per section, and node and gutter records keep the base sizes.
        /// </summary>
        private const int SIZEOFSECTIONSTATISTICSRESULTS = 24;
        private const int SIZEOFNODESTATISTICSRESULTS = 32;
        private const int SIZEOFGUTTERSTATISTICSRESULTS = 16;

        #region Constructors
        public DWStatisticsV102(FileStream fileStream, DWOutputReader reader)
            : base(fileStream, reader)
        {
        }
        #endregion
        
        public override int GetTimeIndexOfSectionMaxVelocity(int sectionIndex)
        {
            long offset = GetFileOffset(StatisticsArea.Section, sectionIndex, StatisticsField.SectionMaxVelocity);
            return ReadAndCorrectTimeIndex(offset);
        }
        public override int GetTimeIndexOfSectionMinVelocity(int sectionIndex)
        {
            long offset = GetFileOffset(StatisticsArea.Section, sectionIndex, StatisticsField.SectionMinVelocity);
            return ReadAndCorrectTimeIndex(offset);
        }
        public override bool SupportsSectionVelocities()
        {
            return true;
        }

        protected override long GetFileOffset(StatisticsArea area, int index, StatisticsField field)
        {
            // PLEASE UPDATE COMMENTS IF YOU UPDATE THIS ARRAY
            //  SectionMaxFlow = 0,
            //  SectionMinFlow = 4,
            //  SectionMaxElevation = 8,
            //  SectionMinElevation = 12,
            //  NodeMaxFlow = 0,
            //  NodeMinFlow = 4,
            //  NodeMaxInletFlow = 8,
            //  NodeMinInletFlow = 12,
            //  NodeMaxCaptureFlow = 16,
            //  NodeMinCaptureFlow = 20,
            //  NodeMaxOverflowFlow = 24,
            //  NodeMinOverflowFlow = 28,
            //  GutterMaxFlow = 0,
            //  GutterMinFlow = 4,
            //  GutterMaxElevation = 8,
            //  GutterMinElevation = 12,
            //  SectionMaxVelocity = 16,
            //  SectionMinVelocity = 20
            int[] offsets = new int[] 
            { 
                0, 4, 8, 12, 0, 4, 8, 12, 16, 20, 24, 28, 0, 4, 8, 12, 
                /*Velocities*/ 
                16, 20
            };
            // With 10 sections, the node block starts 24*10 = 240 bytes after the statistics
            // start, not 160 as in the base layout. SectionMaxVelocity of section 3 lies at start
            // + 72 + 16.
            long areaBaseOffset;
            if (area == StatisticsArea.Section)
                areaBaseOffset = SectionBaseFileOffset + SIZEOFSECTIONSTATISTICSRESULTS * index;
            else if (area == StatisticsArea.Node)
                areaBaseOffset = NodeBaseFileOffset + SIZEOFNODESTATISTICSRESULTS * index;
            else
                areaBaseOffset = GutterBaseFileOffset + SIZEOFGUTTERSTATISTICSRESULTS * index;

            return areaBaseOffset + offsets[(int)field];
        }

        /// <summary>
        /// These are separate from the base class's private properties of the same names, which use
        /// the 16-byte section size. Node and gutter offsets rely on these to skip 24 bytes per
        /// section.
        /// </summary>
        private long SectionBaseFileOffset { get { return StatisticsSectionOffset; } }
        private long NodeBaseFileOffset { get { return SectionBaseFileOffset + SIZEOFSECTIONSTATISTICSRESULTS * OutputReader.Header.NumberOfSections; } }
        private long GutterBaseFileOffset { get { return NodeBaseFileOffset + SIZEOFNODESTATISTICSRESULTS * OutputReader.Header.NumberOfNodes; } }
    }
}
