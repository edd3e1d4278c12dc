using System;
using System.Linq;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Network.Hydraulics.Reaches;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Network.Hydraulics.Reaches
{
    /// <summary>
    /// Writes one fixed-length record of sixteen doubles per translation reach, with an index of
    /// (ownerID, offset) pairs patched in after the data is written.
    /// </summary>
    public class TranslationReachFileSectionWriter : FileSectionWriterBase
    {
        #region Constructors
        public TranslationReachFileSectionWriter()
            : base(OutputSectionType.Reaches)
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
        /// Layout: int version, long size, int count, count × (int ownerID, long offset), then the
        /// records. Each index entry takes 12 bytes.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            //store this as the start of the stream position for the Reaches output section
            long beginSection = writer.BaseStream.Position;

            //write the version
            writer.Write(this.Version);

            //skip the size will writer later
            writer.Write((long)0);

            //write the count
            writer.Write(this.Output.Count);

            //Write placeholders
            for (int i = 0; i < this.Output.Count; i++)
            {
                //write the ownerID
                writer.Write(this.Output[i].OwnerID);

                //skip the offset until we know it
                writer.Write((long)0);

            }

            // Offsets are held here until the data is written, then the placeholder index is
            // rewritten in one pass.
            long[] dataOffsets = new long[this.Output.Count];

            //write all the data
            for (int i = 0; i < this.Output.Count; i++)
            {
                // The offset is relative to the section start, not the file. For example, with one
                // output the first record begins at 4+8+4+12 = 28.
                dataOffsets[i] = writer.BaseStream.Position - beginSection;

                // The cast assumes every output in this writer is a TranslationReachOutput. Any
                // other type gives null and fails on the first property read.
                TranslationReachOutput output = this.Output[i] as TranslationReachOutput;
                //write the values from the output interface
                writer.Write((Double)output.InflowStartTime);
                writer.Write((Double)output.InflowIncrement);
                writer.Write((Double)output.InflowEndTime);
                writer.Write((Double)output.InflowTpH);
                writer.Write((Double)output.InflowQp);

                writer.Write((Double)output.OutflowStartTime);
                writer.Write((Double)output.OutflowIncrement);
                writer.Write((Double)output.OutflowEndTime);
                writer.Write((Double)output.OutflowTpH);
                writer.Write((Double)output.OutflowQp);

                writer.Write((Double)output.InflowVh);
                writer.Write((Double)output.UnroutedVh);
                writer.Write((Double)output.BaseFlowVh);
                writer.Write((Double)output.InfiltrationVh);
                writer.Write((Double)output.OutflowVh);

                // A reader expects exactly these sixteen doubles in this order. Reordering or
                // adding one changes the record length and breaks the format.
                writer.Write((Double)output.ReachTranslate);
            }

            //Now fill in the section size. The Position is where we need to return to so we can pick up flushing the remaining sections the the steam.
            long Position = writer.BaseStream.Position;
            //calculate the total data block size
            long DataSize = Position - beginSection;

            //move the stream position to the start of the section so we can overwrite the size data block
            writer.BaseStream.Seek(beginSection, SeekOrigin.Begin);
            //Update the fields so everything is consistent
            writer.Write(this.Version);
            // The size runs from the version field to the end of the last record.
            writer.Write(DataSize);
            //write the count
            writer.Write(this.Output.Count);
            for (int i = 0; i < this.Output.Count; i++)
            {
                //write the ownerID
                writer.Write(this.Output[i].OwnerID);
                // The index is rewritten in the same order and with the same widths as the
                // placeholders, so the bytes line up exactly over them.
                writer.Write(dataOffsets[i]);
            }
            //return the stream back to its original position
            writer.BaseStream.Seek(Position, SeekOrigin.Begin);
        }
        #endregion
    }
}
