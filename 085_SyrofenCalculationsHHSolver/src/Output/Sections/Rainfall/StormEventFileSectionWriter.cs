/*
 * Serializes storm-event rainfall output into one section: a header of version, record count and a
 * slot for the section length, then an index entry per element (owner ID, ID, record offset), then
 * one variable-length record per element. Record sizes depend on the curve kind and the label, so
 * Write lays down zero placeholders first and then seeks back to fill them, which needs a seekable
 * stream. Every stored offset and the length are measured from the position where the section
 * began. Fixed-step curves and IDF time series write different fields; any other curve kind gets
 * only the common fields and the label.
 */
using System.IO;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Rainfall;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Rainfall
{
    public class StormEventFileSectionWriter : FileSectionWriterBase
    {
        #region Constructors

        public StormEventFileSectionWriter()
            : base(OutputSectionType.StormEvents)
        { }
        #endregion
        #region Overrides

        public override void Write(BinaryWriter writer)
        {
            // Base for every offset and for the length patched in later; all of them are relative
            // to this position.
            long sectionStart = writer.BaseStream.Position;

            // Write header info
            writer.Write(Version);
            writer.Write(Output.Count);

            // Write down offset to header info about the output.
            long dataOffset = writer.BaseStream.Position;
            // Section length slot, patched after all records are written. The index follows
            // directly after it, and the patch loop at the end relies on that.
            writer.Write(0L);

            long[] recordHeaderIndexEntries = new long[Output.Count];

            for(int i = 0; i < recordHeaderIndexEntries.Length; i++)
            {
                writer.Write(Output[i].OwnerID);
                writer.Write(Output[i].ID);
                // The array still holds zeros at this point, so each index entry gets a
                // placeholder offset.
                writer.Write(recordHeaderIndexEntries[i]);
            }

            // Write output records with deferred labels.
            for(int i = 0; i < Output.Count; i++)
            {
                // Absolute start of record i. It is the seek target for the label-offset patch
                // below, and it is stored relative to sectionStart in the rewritten index.
                recordHeaderIndexEntries[i] = writer.BaseStream.Position;

                StormEventOutput stormEvent = Output[i] as StormEventOutput;

                // placeholder for the label offset
                writer.Write(0L);

                writer.Write(stormEvent.RainfallCurve.Guid.ToByteArray());
                writer.Write(stormEvent.RainfallCurve.ReturnPeriod);
                writer.Write((int)stormEvent.RainfallCurve.StormEventGroupType);
                writer.Write(stormEvent.IsLocalRainfall);

                // Fixed-step curves also store their depth type and the start, increment and end
                // range ahead of the points.
                if(stormEvent.RainfallCurve is IFixedStepRainfallCurve)
                {
                    IFixedStepRainfallCurve curve = stormEvent.RainfallCurve as IFixedStepRainfallCurve;
                    writer.Write((int)curve.StormEventDepthType);

                    writer.Write(curve.Start);
                    writer.Write(curve.Increment);
                    writer.Write(curve.End);
                    writer.Write((int)curve.XUnitIndex);
                    writer.Write((int)curve.YUnitIndex);
                    writer.Write(curve.Count);
                    for(int j = 0; j < curve.Count; j++)
                    {
                        writer.Write(curve[j].X);
                        writer.Write(curve[j].Y);
                    }
                }
                else if(stormEvent.RainfallCurve is IIDFRainfallTimeSeries)
                {
                    IIDFRainfallTimeSeries curve = stormEvent.RainfallCurve as IIDFRainfallTimeSeries;
                    writer.Write((int)curve.XUnitIndex);
                    writer.Write((int)curve.YUnitIndex);
                    writer.Write(curve.Count);
                    for(int j = 0; j < curve.Count; j++)
                    {
                        writer.Write(curve[j].X);
                        writer.Write(curve[j].Y);
                    }
                }

                // The label is written last, so its position is known only now. This position is
                // patched, relative to sectionStart, into the record's first eight bytes.
                long offset = writer.BaseStream.Position;
               
                //write out the label among the variable length data.
                writer.Write(stormEvent.RainfallCurve.Label);


                long labelRequiredDataEnd = writer.BaseStream.Position;

                // Writ ethe offset to the record.
                writer.BaseStream.Seek(recordHeaderIndexEntries[i], SeekOrigin.Begin);
                writer.Write(offset - sectionStart);

                // Returns past the label so the next record follows this one instead of
                // overwriting it.
                writer.BaseStream.Seek(labelRequiredDataEnd, SeekOrigin.Begin);
            }

            long markHere = writer.BaseStream.Position;
            // The length covers the header and the index; for example, an empty output gives 4 + 4
            // + 8 = 16 bytes.
            long dataLength = writer.BaseStream.Position - sectionStart;
            // Rewind, write length in header, jump forward again.
            writer.BaseStream.Seek(dataOffset, SeekOrigin.Begin);
            // Writing the length leaves the stream at the first index entry, so the loop below
            // rewrites the index in place with the real relative offsets.
            writer.Write(dataLength);

            for(int i = 0; i < recordHeaderIndexEntries.Length; i++)
            {
                writer.Write(Output[i].OwnerID);
                writer.Write(Output[i].ID);
                writer.Write(recordHeaderIndexEntries[i] - sectionStart);

            }
            // Leaves the stream at the section end for whatever is written next.
            writer.BaseStream.Seek(markHere, SeekOrigin.Begin);
        }
        #endregion

        #region Properties

        public override int Version
        {
            get { return 1; }
        }
        #endregion
    }
}
