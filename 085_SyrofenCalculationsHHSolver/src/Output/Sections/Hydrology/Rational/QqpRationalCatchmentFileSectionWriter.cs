using System;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Hydrology.Rational
{
    /// <summary>
    /// Writes rational-method catchment output. Each block holds two long offsets, pointing at the
    /// time of concentration and the CArea data, patched after both are written.
    /// </summary>
    public class QqpRationalCatchmentFileSectionWriter : FileSectionWriterBase
    {
        #region Constructors
        public QqpRationalCatchmentFileSectionWriter()
            : base(OutputSectionType.Catchments)
        {
        }
        #endregion

        #region Properties
        public override int Version
        {
            get { return 1; }
        }
        #endregion

        #region Overridden methods
        /// <summary>
        /// Layout: int version, long size, int count, count × (int ID, long offset), then the
        /// per-catchment blocks. The index is keyed by ID rather than OwnerID.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            //store this as the start of the stream position for the catchment output section
            long beginSection = writer.BaseStream.Position;

            //write the version
            writer.Write(this.Version);

            //skip the size will writer later
            writer.Write((long)0);

            //write the output count
            writer.Write(this.Output.Count);

            // Zero Out positon write to file, these will be filled in later
            for (int i = 0; i < this.Output.Count; i++)
            {
                // The index uses ID here, while the reach and unit hydrograph writers use OwnerID.
                writer.Write(this.Output[i].ID);
                writer.Write((long)0);
            }

            // Offsets are relative to beginSection, which is the same convention as the other
            // section writers.
            long[] dataOffsets = new long[this.Output.Count];

            //write the information
            for (int i = 0; i < this.Output.Count; i++)
            {
                //get a new position
                long positionStart = writer.BaseStream.Position;
                //store this for writing back
                dataOffsets[i] = positionStart - beginSection;

                long positionTOfC = 0;
                long positionCArea = 0;
                //write the empty block for time of conc offset and area offset, we'll go back and fill it in later
                writer.Write((long)0);
                // Two placeholders, one each for the time of concentration and CArea offsets, in
                // that order.
                writer.Write((long)0);

                // The cast assumes every output implements IRationalMethodCatchmentOutput.
                IRationalMethodCatchmentOutput output = this.Output[i] as IRationalMethodCatchmentOutput;

                //write the time of conc
                positionTOfC = writer.BaseStream.Position - beginSection;
                // There is no null fallback here, unlike the modified rational writer, so the time
                // of concentration must be set.
                WriteTimeOfConcentration(writer, output.TimeOfConcentration);

                //write the cArea
                positionCArea = writer.BaseStream.Position - beginSection;
                // The CArea must also be non-null, because it is written without a fallback.
                WriteCArea(writer, output.CArea);

                //get another new position and go back and fill in the time of conc offset and area offset 
                long LastPosition = writer.BaseStream.Position;
                // The seek goes to the absolute block start, so both placeholders are overwritten
                // in place.
                writer.BaseStream.Seek(positionStart, SeekOrigin.Begin);
                writer.Write(positionTOfC);
                writer.Write(positionCArea);

                //reset the position so we can conintue writing more output
                writer.BaseStream.Seek(LastPosition, SeekOrigin.Begin);
            }

            //Fill in the file block size that was skipped earlier
            long Position = writer.BaseStream.Position;
            // The size covers everything from the version field to the end of the last block.
            long DataSize = Position - beginSection;
            writer.BaseStream.Seek(beginSection, SeekOrigin.Begin);
            writer.Write(this.Version);
            writer.Write(DataSize);
            //write again the size so we can get back to where we were writing the info block
            writer.Write(this.Output.Count);

            //write the data offset for each catchment
            for (int i = 0; i < this.Output.Count; i++)
            {
                writer.Write(this.Output[i].ID);
                writer.Write(dataOffsets[i]);
            }

            // The stream is returned to the end of the section for the next writer.
            writer.BaseStream.Seek(Position, SeekOrigin.Begin);
        }

        private void WriteTimeOfConcentration(BinaryWriter writer, ITimeOfConcentrationCollection tOfC)
        {
            // The current absolute position is passed so the collection can record where it
            // begins.
            tOfC.Write(writer, writer.BaseStream.Position);
        }

        private void WriteCArea(BinaryWriter writer, ICAreaDataCollection cArea)
        {
            cArea.Write(writer, writer.BaseStream.Position);
        }
        #endregion
    }
}
