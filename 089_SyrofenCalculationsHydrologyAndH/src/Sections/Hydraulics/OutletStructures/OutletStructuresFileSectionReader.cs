/*
 * Reads the outlet-structure section of a binary output file. Composite structures are keyed by
 * id, and each has tailwater rating tables, connectivity records, a small data block and a list of
 * individual structure sections. InitializeSection reads a table of id/offset pairs and visits
 * each composite's header, storing its counts and sub-offsets in a
 * CompositeOutletStructureSectionInfo. It also creates one OutletStructureFileSectionReader per
 * contained structure. Per-structure queries pick a nested reader by id and zero-based row, while
 * composite queries seek using the recorded offsets. All readers share one BinaryReader, so
 * InitializeSection must run before any query.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.OutletStructures;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydraulics.OutletStructures
{
    public class OutletStructuresFileSectionReader : FileSectionReaderBase, IOutletStructureFileSectionReader
    {
        /// <summary>
        /// Taken from the header as stored, not computed from what is parsed.
        /// </summary>
        long m_sectionSize;
        
        /// <summary>
        /// Byte offsets inside each composite's data block: the convergence error at 0, the flow
        /// path elevation at 8 and the flow path string at 16.
        /// </summary>
        const long OFFSET_HGLCONVERGENCEERROR = 0;
        const long OFFSET_FLOWPATHELEVATION = sizeof(double);
        const long OFFSET_FLOWPATH = OFFSET_FLOWPATHELEVATION + sizeof(double);

        private IDictionary<int, CompositeOutletStructureSectionInfo> SectionInfo { get; set; }
        /// <summary>
        /// Created in the constructor so the ContainsKey guards work even for ids with no
        /// structures. Each list holds nested readers in file order, so the list index is the
        /// structure row.
        /// </summary>
        private IDictionary<int, IList<OutletStructureFileSectionReader>> OutletStructureSections { get; set; }

        public OutletStructuresFileSectionReader(long sectionOffset, BinaryReader reader)
            : base(OutputSectionType.OutletStructures, sectionOffset, reader)
        {
            OutletStructureSections = new Dictionary<int, IList<OutletStructureFileSectionReader>>();
        }

        /// <summary>
        /// Orifice forms return SingleStructure without reading. Otherwise the row must lie within
        /// that id's list or the list indexer throws, and unknown ids give Unknown.
        /// </summary>
        public OutletOutputType ReadOutletOutputType(int id, int outletStructureRow, DataType formType)
        {
            if (formType == DataType.STRUCT_ORIFICE)
            {
                return OutletOutputType.SingleStructure;
            }

            if (OutletStructureSections.ContainsKey(id))
            {
                OutletStructureFileSectionReader reader = OutletStructureSections[id][outletStructureRow];
                return reader.OutletOutputType;
            }

            return OutletOutputType.Unknown;
        }

        /// <summary>
        /// Like the other per-row getters, this returns a fixed fallback (here an empty string)
        /// when the id has no structures.
        /// </summary>
        public string GetStructureID(int id, int outletStructureRow)
        {
            if (OutletStructureSections.ContainsKey(id))
            {
                OutletStructureFileSectionReader reader = OutletStructureSections[id][outletStructureRow];
                return reader.GetStructureID();
            }
            return string.Empty;
        }

        public int GetStructureType(int id, int outletStructureRow)
        {
            if (OutletStructureSections.ContainsKey(id))
            {
                OutletStructureFileSectionReader reader = OutletStructureSections[id][outletStructureRow];
                return reader.GetStructureType();
            }
            return -1;
        }

        /// <summary>
        /// NaN when the id has no structures; otherwise the value comes from the nested reader for
        /// that row.
        /// </summary>
        public double GetMaximumCapacity(int id, int outletStructureRow)
        {
            if (OutletStructureSections.ContainsKey(id))
            {
                OutletStructureFileSectionReader reader = OutletStructureSections[id][outletStructureRow];
                return reader.GetMaximumCapacity();
            }
            return double.NaN;
        }

        public string GetUpstreamIDs(int id, int outletStructureRow)
        {
            if (OutletStructureSections.ContainsKey(id))
            {
                OutletStructureFileSectionReader reader = OutletStructureSections[id][outletStructureRow];
                return reader.GetUpstreamIDs();
            }
            return string.Empty;
        }

        public string GetDownstramIDs(int id, int outletStructureRow)
        {
            if (OutletStructureSections.ContainsKey(id))
            {
                OutletStructureFileSectionReader reader = OutletStructureSections[id][outletStructureRow];
                return reader.GetDownstramIDs();
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns an empty list when FindIndex gives -1. Each record is an Int32 type, an upstream
        /// string, an Int32 upstream structure, a downstream string and two inverts, read
        /// nConnectivity times.
        /// </summary>
        public IList<IOutletStructureConnectivity> GetOutletConnectivity(int id)
        {
            IList<IOutletStructureConnectivity> connectivityList = new List<IOutletStructureConnectivity>();

            int offsetIndex = Offsets.FindIndex(k => k.Key == id);
            if (offsetIndex > -1)
            {
                CompositeOutletStructureSectionInfo info = SectionInfo[id];
                // Position is the composite's connectivity offset plus the id's entry in Offsets.
                long position = info.Offsets[info.ConnectivityOffsetIndex] + Offsets[offsetIndex].Value;
                Seek(position);

                for (int i = 0; i < info.nConnectivity; i++)
                {
                    DataType type = (DataType)Reader.ReadInt32();
                    string upstreamID = Reader.ReadString();
                    int upstreamStructure = Reader.ReadInt32();
                    string downstreamID = Reader.ReadString();
                    double upstreamInvert = Reader.ReadDouble();
                    double downstreamInvert = Reader.ReadDouble();

                    IOutletStructureConnectivity connectivity = new OutletStructureConnectivity(type, upstreamID, upstreamStructure, downstreamID, upstreamInvert, downstreamInvert);
                    connectivityList.Add(connectivity);
                }
            }

            return connectivityList;
        }

        /// <summary>
        /// Reads one double at OFFSET_HGLCONVERGENCEERROR in the data block; NaN when the id is not
        /// in Offsets.
        /// </summary>
        public double GetRENDATIAConvergenceError(int id)
        {
            double error = double.NaN;

            int offsetIndex = Offsets.FindIndex(k => k.Key == id);
            if (offsetIndex > -1)
            {
                CompositeOutletStructureSectionInfo info = SectionInfo[id];
                // Position is the data-block offset plus SectionOffset plus the field constant.
                long position = info.Offsets[info.DataOffsetIndex] + SectionOffset;
                position += OFFSET_HGLCONVERGENCEERROR;
                Seek(position);

                error = Reader.ReadDouble();
            }

            return error;
        }

        public double GetFlowPathElevation(int id)
        {
            double elevation = double.NaN;

            int offsetIndex = Offsets.FindIndex(k => k.Key == id);
            if (offsetIndex > -1)
            {
                CompositeOutletStructureSectionInfo info = SectionInfo[id];
                long position = info.Offsets[info.DataOffsetIndex] + SectionOffset;
                position += OFFSET_FLOWPATHELEVATION;
                Seek(position);

                elevation = Reader.ReadDouble();
            }

            return elevation;
        }

        /// <summary>
        /// Reads the flow path string at byte 16 of the data block; an empty string when the id is
        /// unknown.
        /// </summary>
        public string GetFlowPath(int id)
        {
            string flowpath = string.Empty;

            int offsetIndex = Offsets.FindIndex(k => k.Key == id);
            if (offsetIndex > -1)
            {
                CompositeOutletStructureSectionInfo info = SectionInfo[id];
                long position = info.Offsets[info.DataOffsetIndex] + SectionOffset;
                position += OFFSET_FLOWPATH;
                Seek(position);

                flowpath = Reader.ReadString();
            }

            return flowpath;
        }

        /// <summary>
        /// An unknown id yields a new SingleStructure table built with the fixed tailwater value
        /// -88888 rather than null.
        /// </summary>
        public IOutletStructureRatingTable ReadStructureRatingTableForTW(int id, int outletStructureRow, int tailwaterIndex)
        {
            if (OutletStructureSections.ContainsKey(id))
            {
                OutletStructureFileSectionReader reader = OutletStructureSections[id][outletStructureRow];
                return reader.ReadRatingTableFor(tailwaterIndex);
            }
            return new OutletStructureRatingTable(OutletOutputType.SingleStructure, -88888);
        }

        /// <summary>
        /// Returns all rating tables of the chosen structure row, or a new empty list for an
        /// unknown id.
        /// </summary>
        public IList<IOutletStructureRatingTable> ReadStructureRatingTable(int id, int outletStructureRow)
        {
            if (OutletStructureSections.ContainsKey(id))
            {
                OutletStructureFileSectionReader reader = OutletStructureSections[id][outletStructureRow];
                return reader.ReadRatingTable();
            }
            return new List<IOutletStructureRatingTable>();
        }
        
        /// <summary>
        /// Reads nTailwater tables one after another from the first rating-table offset, so the
        /// later per-tailwater offsets are not consulted. The id must be present, since
        /// SectionInfo[id] throws KeyNotFoundException otherwise.
        /// </summary>
        public IList<IOutletStructureRatingTable> ReadCompositeRatingTable(int id)
        {
            int index = Offsets.FindIndex(k => k.Key == id);
            CompositeOutletStructureSectionInfo compositeInfo = SectionInfo[id];
            long position = compositeInfo.Offsets[compositeInfo.StartRatingTableOffsetIndex] + Offsets[index].Value;
            Seek(position);
            
            IList<IOutletStructureRatingTable> tables = new List<IOutletStructureRatingTable>();
            for (int t = 0; t < compositeInfo.nTailwater; t++)
            {
                double tailwater = Reader.ReadDouble();
                OutletOutputType type = (OutletOutputType)Reader.ReadInt32();
                IOutletStructureRatingTable table = new OutletStructureRatingTable(type, tailwater);
                // A single StringCollection at index 0 receives one contributing structure id per
                // row, keeping it parallel to RatingCurve.
                table.ContributingStructures.Add(new System.Collections.Specialized.StringCollection());

                for (int r = 0; r < compositeInfo.nHeadwater; r++)
                {
                    double headwater = Reader.ReadDouble();
                    double flow = Reader.ReadDouble();
                    double velocity = Reader.ReadDouble();
                    double energyHeadElevation = Reader.ReadDouble();
                    double energyHead = Reader.ReadDouble();
                    double headwaterFVElevation = Reader.ReadDouble();
                    double hw_weir_minus_hw_FV = Reader.ReadDouble();
                    double hw_orifice_minus_hw_weir = Reader.ReadDouble();
                    double criticalFlowRatio = Reader.ReadDouble();
                    string contributingStructureID = Reader.ReadString();

                    table.RatingCurve.Add(new OutletStructureRatingTableRow(headwater, flow, velocity, energyHeadElevation, energyHead, headwaterFVElevation, hw_weir_minus_hw_FV, hw_orifice_minus_hw_weir, criticalFlowRatio));
                    table.ContributingStructures[0].Add(contributingStructureID);
                }

                tables.Add(table);
            }
            return tables;
        }

        /// <summary>
        /// Header: an Int32 offset count, an Int64 section size, an Int32 entry count, then per
        /// entry an Int32 id and an Int64 offset relative to the section.
        /// </summary>
        public override void InitializeSection()
        {
            int offsetCount = Reader.ReadInt32();
            m_sectionSize = Reader.ReadInt64();
            int count = Reader.ReadInt32();
            Offsets = new List<KeyValuePair<int, long>>(count);
            for (int x = 0; x < count; x++)
            {
                int typeID = Reader.ReadInt32();
                long offset = Reader.ReadInt64();
                Offsets.Add(new KeyValuePair<int, long>(typeID, offset));
            }

            SectionInfo = new Dictionary<int, CompositeOutletStructureSectionInfo>(Offsets.Count);
            for (int i = 0; i < Offsets.Count; i++)
            {
                long offset = Offsets[i].Value + SectionOffset;
                Reader.BaseStream.Seek(offset, SeekOrigin.Begin);

                // Each composite header holds four Int32 counts followed by 2 + nTW + nStructures
                // Int64 offsets.
                int nTW = Reader.ReadInt32();
                int nHW = Reader.ReadInt32();
                int nStructures = Reader.ReadInt32();
                int nConnectivity = Reader.ReadInt32();

                CompositeOutletStructureSectionInfo info = new CompositeOutletStructureSectionInfo();
                info.nTailwater = nTW;
                info.nHeadwater = nHW;
                info.nStructures = nStructures;
                info.nConnectivity = nConnectivity;
                for (int o = 0; o < (2 + nTW + nStructures); o++)
                {
                    info.Offsets.Add(Reader.ReadInt64());
                }
                // Offset index layout: 0 is the data block, 1 is connectivity, then nTW rating
                // tables, then nStructures structures. Example: nTW 3 and nStructures 2 give seven
                // offsets, with rating tables at 2–4 and structures at 5–6.
                info.DataOffsetIndex = 0;
                info.ConnectivityOffsetIndex = info.DataOffsetIndex + 1;
                info.StartRatingTableOffsetIndex = info.ConnectivityOffsetIndex + 1;
                info.StartStructureOffsetIndex = info.StartRatingTableOffsetIndex + nTW;
                // Dictionary.Add throws if two entries share an id.
                SectionInfo.Add(Offsets[i].Key, info);

                Seek(Offsets[i].Value + info.Offsets[info.StartStructureOffsetIndex]);
                for (int s = 0; s < info.nStructures; s++)
                {
                    // The nested reader starts at the current stream position, and its
                    // InitializeSection advances the shared reader.
                    OutletStructureFileSectionReader readerSection = new OutletStructureFileSectionReader(Reader.BaseStream.Position, Reader);
                    readerSection.InitializeSection();

                    if (!OutletStructureSections.ContainsKey(Offsets[i].Key))
                    {
                        OutletStructureSections.Add(Offsets[i].Key, new List<OutletStructureFileSectionReader>());
                    }
                    OutletStructureSections[Offsets[i].Key].Add(readerSection);

                    // Moves the shared reader to the end of structure s (its start offset plus its
                    // reported size), where the next nested reader begins.
                    Seek(Offsets[i].Value + info.Offsets[info.StartStructureOffsetIndex + s] + readerSection.SectionSize);
                }
            }
        }

        public override long SectionSize
        {
            get { return m_sectionSize; }
        }
    }
}
