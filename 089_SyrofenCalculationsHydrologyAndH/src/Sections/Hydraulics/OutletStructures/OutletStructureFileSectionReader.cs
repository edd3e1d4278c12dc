using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures;
using System.Collections.Specialized;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydraulics.OutletStructures
{
    /// <summary>
    /// The section header holds the size, the output type, the count of rating tables with one
    /// Int64 offset each, and then seven offsets to structure attributes indexed by the INDEX_
    /// constants. All offsets are relative to SectionOffset.
    /// </summary>
    public class OutletStructureFileSectionReader : FileSectionReaderBase
    {
        #region Fields

        private long m_sectionSize;

        private const long OFFSET_SECTIONSIZE = 0;
        private const long OFFSET_OUTLETOUTPUTTYPE = OFFSET_SECTIONSIZE + sizeof(long);
        /// <summary>
        /// The header offsets are 0 for the size, 8 for the output type, 12 for the count and 16
        /// for the first table offset.
        /// </summary>
        private const long OFFSET_RATINGTABLECOUNT = OFFSET_OUTLETOUTPUTTYPE + sizeof(int);
        private const long OFFSET_OFFSETS = OFFSET_RATINGTABLECOUNT + sizeof(int); 

        private const int INDEX_STRUCTUREID = 0;
        private const int INDEX_STRUCTURETYPE = 1;
        private const int INDEX_MAXIMUMCAPACITY = 2;
        private const int INDEX_UPSTREAMIDS = 3;
        private const int INDEX_UPSTREAMSTRUCTURETYPE = 4;
        private const int INDEX_DOWNSTREAMIDS = 5;
        private const int INDEX_DOWNSTREAMSTRUCTURETYPE = 6;


        #endregion


        #region Constructor

        public OutletStructureFileSectionReader(long sectionOffset, BinaryReader reader)
            : base(OutputSectionType.HydraulicsOutletStructureFileSection, sectionOffset, reader)
        {
        }

        #endregion


        #region Methods

        public IList<IOutletStructureRatingTable> ReadRatingTable()
        {
            // This expects the tables to be stored back to back starting at the first table's
            // offset, so it reads them in sequence without seeking to each one.
            IList<IOutletStructureRatingTable> boundable = new List<IOutletStructureRatingTable>(nTailwater);
            Seek(SectionOffset + Offsets[0].Value);
            for (int i = 0; i < nTailwater; i++)
            {
                OutletOutputType outletOutputType = (OutletOutputType)Reader.ReadInt32();
                double maximumOutput = Reader.ReadDouble();
                int nRows = Reader.ReadInt32();
                IOutletStructureRatingTable table = new OutletStructureRatingTable(outletOutputType, maximumOutput);
                table.ContributingStructures.Add(new StringCollection());
                for (int j = 0; j < nRows; j++)
                {
                    double headWater = Reader.ReadDouble();
                    double tailWater = Reader.ReadDouble();
                    double totalFlowDischarged = Reader.ReadDouble();
                    double freeFlowDischarged = Reader.ReadDouble();
                    double submergedFlowDischarged = Reader.ReadDouble();
                    double freeAccuracy = Reader.ReadDouble();
                    double submergedAccuracy = Reader.ReadDouble();
                    double warnings = Reader.ReadDouble();
                    // The ninth double of each row is passed to the row constructor here as the
                    // tailwater index; the contributing structure's id follows it, as in
                    // ReadRatingTableFor.
                    double tailwaterIndex = Reader.ReadDouble();
                    table.ContributingStructures[0].Add(Reader.ReadString());
                    table.RatingCurve.Add(new OutletStructureRatingTableRow(headWater, tailWater, totalFlowDischarged, freeFlowDischarged, submergedFlowDischarged, freeAccuracy, submergedAccuracy, warnings, tailwaterIndex));
                }
                boundable.Add(table);
            }
            return boundable;
        }

        /// <summary>
        /// The index must be in the range 0 to nTailwater - 1, or the list indexer throws.
        /// </summary>
        public IOutletStructureRatingTable ReadRatingTableFor(int tailwaterIndex)
        {
            Seek(SectionOffset + Offsets[tailwaterIndex].Value);

            OutletOutputType outletOutputType = (OutletOutputType)Reader.ReadInt32();
            double maximumOutput = Reader.ReadDouble();
            int nRows = Reader.ReadInt32();
            IOutletStructureRatingTable table = new OutletStructureRatingTable(outletOutputType, maximumOutput);

            // contribution
            table.ContributingStructures.Add(new StringCollection());
            for (int j = 0; j < nRows; j++)
            {
                double headWater = Reader.ReadDouble();
                double tailWater = Reader.ReadDouble();
                double totalFlowDischarged = Reader.ReadDouble();
                double freeFlowDischarged = Reader.ReadDouble();
                double submergedFlowDischarged = Reader.ReadDouble();
                double freeAccuracy = Reader.ReadDouble();
                double submergedAccuracy = Reader.ReadDouble();
                double warnings = Reader.ReadDouble();
                // In this layout the ninth double is a water surface area. It takes the ninth row
                // argument, and each row then has a length-prefixed string.
                double wsArea = Reader.ReadDouble();
                string contributorID = Reader.ReadString();
                table.ContributingStructures[0].Add(contributorID);
                table.RatingCurve.Add(new OutletStructureRatingTableRow(headWater, tailWater, totalFlowDischarged, freeFlowDischarged, submergedFlowDischarged, freeAccuracy, submergedAccuracy, warnings, wsArea));
            }

            return table;
        }
        
        public override void InitializeSection()
        {
            // The size is read at the section start, and the reads after it continue sequentially
            // from there.
            m_sectionSize = ReadInt64(SectionOffset);
            OutletOutputType = (OutletOutputType) ReadInt32();

            //number of rating tables
            nTailwater = ReadInt32();

            Offsets = new List<KeyValuePair<int, long>>(nTailwater);
            for (int i = 0; i < nTailwater; i++)
            {
                Int64 offset = ReadInt64();
                Offsets.Add(new KeyValuePair<int, long>(i, offset));
            }

            // The seven attribute offsets directly follow the table offsets. Their order is
            // defined by the INDEX_ constants.
            AdditionalOffsets = new long[7];
            for (int i = 0; i < AdditionalOffsets.Length; i++)
            {
                AdditionalOffsets[i] = Reader.ReadInt64();
            }
        }
        #endregion


        #region Properties

        public string GetStructureID()
        {
            Seek(SectionOffset + AdditionalOffsets[INDEX_STRUCTUREID]);
            string id = Reader.ReadString();

            Seek(SectionOffset + AdditionalOffsets[INDEX_STRUCTURETYPE]);
            DataType dataType = (DataType)Reader.ReadInt32();

            // The type name is looked up in TextManager and shown in parentheses after the id.
            return id + "  (" + TextManager.Current[dataType.ToString()] + ")";
        }

        public int GetStructureType()
        {
            Seek(SectionOffset + AdditionalOffsets[INDEX_STRUCTURETYPE]);
            return Reader.ReadInt32();
        }

        public double GetMaximumCapacity()
        {
            Seek(SectionOffset + AdditionalOffsets[INDEX_MAXIMUMCAPACITY]);
            return Reader.ReadDouble();
        }

        public string GetUpstreamIDs()
        {
            Seek(SectionOffset + AdditionalOffsets[INDEX_UPSTREAMIDS]);
            int count = Reader.ReadInt32();

            string ids = string.Empty;
            if (count > 0)
            {
                string id = string.Empty;

                // Every id except the last is read here with a trailing separator. Reading stops
                // at the first repeat, which leaves any remaining ids unread. The final ReadString
                // then reads the next string in the stream, not necessarily the last id.
                for (int i = 0; i < count - 1; i++)
                {
                    id = Reader.ReadString();
                    // The check is a substring match, so an id contained in an earlier one is
                    // treated as a duplicate.
                    if (ids.Contains(id))
                        break;

                    ids += id + ", ";
                }

                id = Reader.ReadString();
                if (!ids.Contains(id))
                    ids += id;

                // The type is read from its own offset. Reading the ids leaves the stream
                // elsewhere, so the seek is required.
                Seek(SectionOffset + AdditionalOffsets[INDEX_UPSTREAMSTRUCTURETYPE]);
                string dataType = Reader.ReadString();
                if (!string.IsNullOrEmpty(dataType))
                    ids += " (" + dataType + ")";
            }

            return ids;
        }

        public string GetDownstramIDs()
        {
            Seek(SectionOffset + AdditionalOffsets[INDEX_DOWNSTREAMIDS]);
            int count = Reader.ReadInt32();

            string ids = string.Empty;
            if (count > 0)
            {
                string id = string.Empty;

                // This uses the same de-duplicating join as the upstream ids.
                for (int i = 0; i < count - 1; i++)
                {
                    id = Reader.ReadString();
                    if (ids.Contains(id))
                        break;

                    ids += id + ", ";
                }

                id = Reader.ReadString();
                if (!ids.Contains(id))
                    ids += id;

                Seek(SectionOffset + AdditionalOffsets[INDEX_DOWNSTREAMSTRUCTURETYPE]);
                string dataType = Reader.ReadString();
                if (!string.IsNullOrEmpty(dataType))
                    ids += " (" + dataType + ")";
            }

            return ids;
        }

        public override long SectionSize
        {
            get
            {
                return m_sectionSize;
            }
        }


        public OutletOutputType OutletOutputType
        {
            get;
            private set;
        }

        private int nTailwater
        {
            get;
            set;
        }

        private long[] AdditionalOffsets
        {
            get;
            set;
        }

        #endregion

    }
}
