/*
 * Reads per-element volume result tables from a binary output file section. InitializeSection must
 * run first: it reads a directory of element ids with block offsets, then visits each block to
 * record three data offsets, one per table kind. Each Read method looks the element up by id and
 * reads the entry count stored after those three offsets. It then seeks to that table's data and
 * reads fixed-size records into a result table. An id not in the directory returns null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Support.Hydraulics.Volumes;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader.Sections.Hydraulics.Volumes
{
    public class VolumesFileSectionReader : FileSectionReaderBase, IVolumeFileSectionReader
    {
        #region Fields

        /// <summary>
        /// Section size from the header, returned by SectionSize.
        /// </summary>
        private long m_sectionSize;

        #endregion


        #region Constructor

        public VolumesFileSectionReader(long sectionOffset, BinaryReader reader)
            : base(OutputSectionType.Volumes, sectionOffset, reader)
        {
        }

        #endregion


        #region Methods

        /// <summary>
        /// Returns the element's main volume table, or null when the id is not in the directory.
        /// </summary>
        public IVolumeResultsTable ReadVolumeResultsTable(int id)
        {
            IVolumeResultsTable volumeResultsTable = null;
            if (ElementOffsets.ContainsKey(id))
            {
                long elementOffset = ElementOffsets[id];
                // The entry count sits 3 * 8 = 24 bytes into the element block, just past the
                // three data offsets, and all three table kinds use it.
                Seek(SectionOffset + elementOffset + 3 * sizeof(Int64));
                int entries = ReadInt32();

                Seek(elementOffset + ElementDataOffsets[id][0]);
                volumeResultsTable = new VolumeResultsTable(entries);
                for (int i = 0; i < entries; i++)
                {
                    // Each record is six doubles, a boolean and one more double. The last two are
                    // read so the stream is left at the start of the next record, but only the
                    // first six go into the table.
                    double y = ReadDouble();
                    double time = ReadDouble();
                    double volume = ReadDouble();
                    double top = ReadDouble();
                    double botttom = ReadDouble();
                    double invertoffset = ReadDouble();
                    bool isStructureSurcharge = ReadBool();
                    double actualStorage = ReadDouble();

                    volumeResultsTable.Add(y, time, volume, top, botttom, invertoffset);
                }
            }
            return volumeResultsTable;
        }

        /// <summary>
        /// Returns the adjusted table only when the element's second data offset is above zero;
        /// otherwise the result is null.
        /// </summary>
        public IVolumeResultsTable ReadAdjustedVolumeResultsTable(int id)
        {
            IVolumeResultsTable volumeResultsTable = null;
            if (ElementOffsets.ContainsKey(id) && ElementDataOffsets[id][1] > 0)
            {
                long elementOffset = ElementOffsets[id];
                Seek(SectionOffset + elementOffset + 3 * sizeof(Int64));
                int entries = ReadInt32();

                Seek(elementOffset + ElementDataOffsets[id][1]);
                volumeResultsTable = new VolumeResultsTable(entries);
                for (int i = 0; i < entries; i++)
                {
                    // These records are three doubles in the order y, volume, time; the NaN
                    // arguments fill the table columns this record kind does not carry.
                    double y = ReadDouble();
                    double volume = ReadDouble();
                    double time = ReadDouble();

                    volumeResultsTable.Add(y, double.NaN, double.NaN, double.NaN, volume, time);
                }
            }
            return volumeResultsTable;
        }

        /// <summary>
        /// Gated the same way on the third data offset: zero or less returns null.
        /// </summary>
        public IPipeVolumeResultsTable ReadPipeVolumeResultsTable(int id)
        {
            IPipeVolumeResultsTable volumeResultsTable = null;
            if (ElementOffsets.ContainsKey(id) && ElementDataOffsets[id][2] > 0)
            {
                long elementOffset = ElementOffsets[id];
                Seek(SectionOffset + elementOffset + 3 * sizeof(Int64));
                int entries = ReadInt32();

                Seek(elementOffset + ElementDataOffsets[id][2]);
                volumeResultsTable = new PipeVolumeResultsTable(entries);
                for (int i = 0; i < entries; i++)
                {
                    // Records are nine doubles (72 bytes); Add takes slope before bankfull, the
                    // reverse of the file order.
                    double y = ReadDouble();
                    double time = ReadDouble();
                    double diameter = ReadDouble();
                    double bankfull = ReadDouble();
                    double slope = ReadDouble();
                    double inlevToMaxStorage = ReadDouble();
                    double maxStorage = ReadDouble();
                    double volume = ReadDouble();
                    double invertoffset = ReadDouble();

                    volumeResultsTable.Add(y, time, diameter, slope, bankfull, inlevToMaxStorage, maxStorage, volume, invertoffset);
                }
            }
            return volumeResultsTable;
        }

        //1 elemnt = {elementid, 3 offsets}
        public override void InitializeSection()
        {
            int unknown1 = ReadInt32();
            m_sectionSize = ReadInt64();
            int elementCount = ReadInt32();
            ElementOffsets = new Dictionary<int, long>(elementCount);
            ElementDataOffsets = new Dictionary<int, long[]>();
            for (int i = 0; i < elementCount; i++)
            {
                int id = ReadInt32();
                Int64 offset = ReadInt64();
                ElementOffsets.Add(id, offset);
                ElementDataOffsets.Add(id, new long[3]);
            }

            // Second pass: each element block starts with three 8-byte data offsets, stored by id
            // at positions 0, 1 and 2.
            foreach (KeyValuePair<int, long> element in ElementOffsets)
            {
                int elementId = element.Key;
                long offset = element.Value;
                Seek(SectionOffset + offset);
                ElementDataOffsets[elementId][0] = ReadInt64();
                ElementDataOffsets[elementId][1] = ReadInt64();
                ElementDataOffsets[elementId][2] = ReadInt64();
            }
        }

        #endregion


        #region Properties

        public override long SectionSize
        {
            get
            {
                return m_sectionSize;
            }
        }

        /// <summary>
        /// Element id to block offset, relative to SectionOffset.
        /// </summary>
        private IDictionary<int, long> ElementOffsets
        {
            get;
            set;
        }

        /// <summary>
        /// Element id to its three data offsets: index 0 is the main table, 1 the adjusted table
        /// and 2 the pipe table.
        /// </summary>
        private IDictionary<int, long[]> ElementDataOffsets
        {
            get;
            set;
        }

        #endregion
    }
}
