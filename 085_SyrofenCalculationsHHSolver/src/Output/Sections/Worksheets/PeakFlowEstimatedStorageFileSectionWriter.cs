/*
 * Serializes a single pond estimated-storage result into a worksheet section: a header, three
 * offset slots, then the storage variables, the per-storm pond estimates and the storage graphs.
 * Only an output count of exactly one produces a body; otherwise the section is just version,
 * count and the value 16. With one output the header is rewritten at the end. Its third field then
 * holds the section length, and the three slots hold offsets relative to the section start. The
 * stream must be seekable.
 */
using System.IO;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets;
using Syrofen.Calculations.HHSolver.Output.Worksheets.EstimatedStorage;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Worksheets
{
    public class PeakFlowEstimatedStorageFileSectionWriter : FileSectionWriterBase
    {
        #region Constructors

        public PeakFlowEstimatedStorageFileSectionWriter()
            : base(OutputSectionType.Worksheets)
        { }
        #endregion

        #region Overrides

        public override void Write(BinaryWriter writer)
        {
            long sectionStart = writer.BaseStream.Position;

            // Write header info
            writer.Write(this.Version);
            writer.Write(this.Output.Count);

            // Save position of data section start, referenced from position of section start.
            long dataOffset = writer.BaseStream.Position - sectionStart + 8L;
            writer.Write(dataOffset);

            // Any other count leaves the section as the 16-byte header alone.
            if(this.Output.Count == 1)
            {
                EstimatedStorageOutputBase output = this.Output[0] as EstimatedStorageOutputBase;

                writer.Write(0L);   // file offset byte offset to estimated storage results
                writer.Write(0L);   // file offset byte offset to pond estimates
                writer.Write(0L);   // file offset byte offset to storage graphs

                // Relative offset just past the 16-byte header and the three 8-byte slots, so it
                // is 16 + 24 = 40.
                long estimatedStorageVarsStart = writer.BaseStream.Position - sectionStart;

                writer.Write(output.MaximumComputedStorage);
                writer.Write(output.EstimatedLength);
                writer.Write(output.EstimatedDiameter);
                writer.Write(output.VolumeBelowFreeboard);
                writer.Write(output.VolumeAboveFreeboard);
                writer.Write(output.TotalPondVolume);
                writer.Write(output.PondDepth);
                writer.Write(output.TotalPondDepth);
                writer.Write(output.TopPondElevation);
                writer.Write(output.FreeboardElevation);
                writer.Write(output.BottomElevation);
                writer.Write(output.TopSurfaceArea);
                writer.Write(output.FreeboardSurfaceArea);
                writer.Write(output.BottomSurfaceArea);

                long pondEstimatesStart = writer.BaseStream.Position - sectionStart;
                writer.Write(output.PondEstimates.Count);

                for(int i = 0; i < output.PondEstimates.Count; i++)
                {
                    PondEstimate estimate = output.PondEstimates[i];

                    // BinaryWriter.Write(string) throws on null, so a missing storm name is stored
                    // as an empty string. This also changes the estimate object itself.
                    if(string.IsNullOrEmpty(estimate.Storm))
                        estimate.Storm = string.Empty;

                    writer.Write(estimate.Storm);
                    writer.Write(estimate.PeakInflow);
                    writer.Write(estimate.PeakOutflow);

                    // The pond hydrograph writes its own block inline and is passed the current
                    // position. The fields that follow assume the stream is left at the end of
                    // that block.
                    estimate.HYGdata.Write(writer, writer.BaseStream.Position);

                    // Write PondStorageType data.
                    writer.Write(estimate.PondEst.Count);
                    for(int j = 0; j < estimate.PondEst.Count; j++)
                    {
                        PondStorageType ps = estimate.PondEst[j];
                        writer.Write(ps.Active);
                        writer.Write(ps.FirstFlow);
                        writer.Write(ps.Label);
                        writer.Write(ps.PeakQout);
                        // Both times are held in seconds and stored converted to hours.
                        writer.Write(Syrofen.Support.Units.Unit.Hours.ConvertFrom(ps.TimeFrom, Syrofen.Support.Units.Unit.Seconds));
                        writer.Write(Syrofen.Support.Units.Unit.Hours.ConvertFrom(ps.TimeTo, Syrofen.Support.Units.Unit.Seconds));
                        writer.Write(ps.VolEst);
                    }
                }

                long pondStorageGraphsStart = writer.BaseStream.Position - sectionStart;

                // Write graph count.
                int graphCount = output.Graphs.Count;
                writer.Write(graphCount);

                for(int i = 0; i < output.Graphs.Count; i++)
                {
                    PeakFlowEstimatedStorageGraph graph = output.Graphs[i];
                    writer.Write(graph.ID);
                    writer.Write(graph.Label);
                    writer.Write(graph.Tag);
                    writer.Write((int)graph.PeakEstimateType);

                    // The graph's hydrograph block is written inline, passing -1 as its position
                    // argument.
                    graph.Hydrograph.Write(writer, -1);

                    writer.Write(graph.IDs.Length);
                    for(int j = 0; j < graph.IDs.Length; j++)
                    {
                        writer.Write(graph.IDs[j]);
                    }
                }
                long sectionLength = writer.BaseStream.Position - sectionStart;
                long returnPosition = writer.BaseStream.Position;

                // Rewinds to rewrite the whole header. Version and count are rewritten unchanged,
                // the 16 is replaced by the section length, and the three zero slots get the real
                // relative offsets in the order the placeholders were laid down.
                writer.BaseStream.Seek(sectionStart, SeekOrigin.Begin);

                writer.Write(this.Version);
                writer.Write(this.Output.Count);
                writer.Write(sectionLength);
                writer.Write(estimatedStorageVarsStart);
                writer.Write(pondEstimatesStart);
                writer.Write(pondStorageGraphsStart);

                // Returns to the end so the following sections are appended after this one.
                writer.BaseStream.Seek(returnPosition, SeekOrigin.Begin);
            }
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
