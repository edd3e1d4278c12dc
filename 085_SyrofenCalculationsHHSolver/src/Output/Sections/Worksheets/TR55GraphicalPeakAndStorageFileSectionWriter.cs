/*
 * Writes the TR-55 graphical peak and storage worksheet. The header is version, output count and a
 * long that starts as 16, and a body follows only for two or three outputs. The first output is
 * always storm 1; the second is storm 2 only when there are three, and the last output supplies
 * the estimated-storage and summary tables. Storm blocks come from WriteGraphicalPeakOutput, which
 * patches its own sub-offsets and returns its block offset. Write then rewinds to replace the 16
 * with the section length and fill a 33-byte offset table. Every stored offset is relative to the
 * section start.
 */
using System.IO;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Worksheets;
using Syrofen.Calculations.HHSolver.Output.Worksheets;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Worksheets
{
    public class TR55GraphicalPeakAndStorageFileSectionWriter : FileSectionWriterBase
    {
        #region Constructors

        public TR55GraphicalPeakAndStorageFileSectionWriter()
            : base(OutputSectionType.Worksheets)
        {}

        #endregion

        #region Overrides

        public override void Write(BinaryWriter writer)
        {
            // Origin of every offset and of the length written in this section.
            long sectionStart = writer.BaseStream.Position;

            // Write header info
            writer.Write(Version);
            writer.Write(Output.Count);

            // File offstet to output data.
            writer.Write(16L);

            // For the moment, only process if the 2-3 events exist.
            if(this.Output.Count > 1 && this.Output.Count < 4)
            {
                // Placeholder table of four longs and a bool (33 bytes), rewritten in the same
                // order once the offsets are known. Together with the 16-byte header, this puts
                // storm 1 at 49 bytes into the section.
                long offsetStomr1 = 0;
                bool hasStorm2 = false;
                long offsetStomr2 = 0;
                long offsetStormEval = 0;
                long offsetStormSummaries = 0;

                writer.Write(offsetStomr1);
                writer.Write(hasStorm2);
                writer.Write(offsetStomr2);
                writer.Write(offsetStormEval);
                writer.Write(offsetStormSummaries);

                // Event 1.
                offsetStomr1 = WriteGraphicalPeakOutput(writer, sectionStart, this.Output[0] as Tr55GraphicalPeakAndStorageOutput);

                // Event 2.
                if(this.Output.Count == 3)
                {
                    // Only with three outputs is the middle one a second storm. With two outputs,
                    // Output[1] is used for the storage tables instead.
                    hasStorm2 = true;
                    offsetStomr2 = WriteGraphicalPeakOutput(writer, sectionStart, this.Output[1] as Tr55GraphicalPeakAndStorageOutput);
                }

                Tr55GraphicalPeakAndStorageOutput estimatedStorageOutput = null;
                
                // The last output always carries the estimated-storage results, whatever the
                // count.
                if(this.Output.Count == 2)
                    estimatedStorageOutput = this.Output[1] as Tr55GraphicalPeakAndStorageOutput;
                else if(this.Output.Count == 3)
                    estimatedStorageOutput = this.Output[2] as Tr55GraphicalPeakAndStorageOutput;

                // 3rd graphic.
                offsetStormEval = writer.BaseStream.Position - sectionStart;

                // Each result row stores ten values in a fixed order, and changing that order
                // shifts every later field.
                writer.Write(estimatedStorageOutput.EstimatedStorageResults.Count);

                for(int i = 0; i < estimatedStorageOutput.EstimatedStorageResults.Count; i++)
                {
                    Tr55GraphicalPeakEstimatedStorageResult tr55EstimatedStorageResult
                        = estimatedStorageOutput.EstimatedStorageResults[i];

                    writer.Write(tr55EstimatedStorageResult.StormNumber);
                    writer.Write(tr55EstimatedStorageResult.Frequency);
                    writer.Write(tr55EstimatedStorageResult.RainfallDepth);
                    writer.Write(tr55EstimatedStorageResult.InflowRunoff);
                    writer.Write(tr55EstimatedStorageResult.Inflow);
                    writer.Write(tr55EstimatedStorageResult.Outflow);
                    writer.Write(tr55EstimatedStorageResult.QoQiRatio);
                    writer.Write(tr55EstimatedStorageResult.VsVrRatio);
                    writer.Write(tr55EstimatedStorageResult.InflowVolume);
                    writer.Write(tr55EstimatedStorageResult.StorageVolume);
                }

                // Results, storm summaries table.
                offsetStormSummaries = writer.BaseStream.Position - sectionStart;

                writer.Write(estimatedStorageOutput.EstimatedStorageSummaryResults.Count);
                for(int i = 0; i < estimatedStorageOutput.EstimatedStorageSummaryResults.Count; i++)
                {
                    Tr55GraphicalPeakEstimatedStorageSummaryResult summaryResults
                        = estimatedStorageOutput.EstimatedStorageSummaryResults[i];

                    writer.Write(summaryResults.C0);
                    writer.Write(summaryResults.C1);
                    writer.Write(summaryResults.C2);
                    writer.Write(summaryResults.VsVrRatio);
                }

                // need correct secion length;
                long sectionEnd = writer.BaseStream.Position;

                // Covers everything from the header through the summaries table.
                long sectionLength = (sectionEnd - sectionStart);

                // Skips version and count (4 + 4 bytes), so the 16 from the header is overwritten
                // by the length, followed directly by the offset table in its placeholder order.
                writer.BaseStream.Seek(sectionStart + 4 + 4, SeekOrigin.Begin);
                writer.Write(sectionLength);
                writer.Write(offsetStomr1);
                writer.Write(hasStorm2);
                writer.Write(offsetStomr2);
                writer.Write(offsetStormEval);
                writer.Write(offsetStormSummaries);
                // Back to the section end so that later sections do not write over the patched
                // header.
                writer.BaseStream.Seek(sectionEnd, SeekOrigin.Begin);
                
            }
        }
        #endregion

        #region Properties

        public override int Version
        {
            get { return 1; }
        }
        #endregion

        #region WriteFullOutput

        /// <summary>
        /// Writes one storm block: three offset slots, the storm's site data, its evaluation rows
        /// and its summary rows. The site data includes strings, so sizes vary; the slots are
        /// written as zeros and patched after the rows, each with an offset relative to
        /// sectionStart. The stream is left at the block end, and the block's own relative start is
        /// returned. For storm 1 that start is 49, with the site data at 49 + 24 = 73.
        /// </summary>
        private long WriteGraphicalPeakOutput(BinaryWriter writer, long sectionStart, 
            Tr55GraphicalPeakAndStorageOutput output)
        {
            long offsetHeaderData = 0;
            long offsetStormResults = 0;
            long offsetTr55Summary = 0;

            // Absolute start of this block, used both for the patch seek and for the returned
            // offset.
            long storm1Start = writer.BaseStream.Position;
            writer.Write(offsetHeaderData);
            writer.Write(offsetStormResults);
            writer.Write(offsetTr55Summary);

            // Save positions of file offsets.
            offsetHeaderData = writer.BaseStream.Position - sectionStart;
                

            // Write storm event data
            writer.Write(output.DrainageArea);
            writer.Write(output.RunoffCurveNumber);
            writer.Write(output.TimeOfConcentration);
            writer.Write(output.PondSwampPercent);
            writer.Write(output.PondSwampArea);
            writer.Write(output.PondSwampMessage);
            writer.Write(output.DistributionCurve);

            // Evaluation rows follow the site data, nine values each.
            offsetStormResults = writer.BaseStream.Position - sectionStart;

            // Storm results containing data for one row of output from the evaluation table.
            writer.Write(output.StormResults.Count);
            for(int i = 0; i < output.StormResults.Count; i++)
            {
                writer.Write(output.StormResults[i].StormNumber);
                writer.Write(output.StormResults[i].Frequency);
                writer.Write(output.StormResults[i].RainfallDepth);
                writer.Write(output.StormResults[i].InitialAbstraction);
                writer.Write(output.StormResults[i].IapRatio);
                writer.Write(output.StormResults[i].UnitDischarge);
                writer.Write(output.StormResults[i].RunoffQ);
                writer.Write(output.StormResults[i].PondSwampAdjustmentFactor);
                writer.Write(output.StormResults[i].PeakDischarge);
            }

            // Results, storm summaries table.
            offsetTr55Summary = writer.BaseStream.Position - sectionStart;
            writer.Write(output.SummaryResults.Count);
            for(int i = 0; i < output.SummaryResults.Count; i++)
            {
                writer.Write(output.SummaryResults[i].StormNumber);
                writer.Write(output.SummaryResults[i].Iap1);
                writer.Write(output.SummaryResults[i].C01);
                writer.Write(output.SummaryResults[i].C21);
                writer.Write(output.SummaryResults[i].Qu1);
                writer.Write(output.SummaryResults[i].Iap2);
                writer.Write(output.SummaryResults[i].C02);
                writer.Write(output.SummaryResults[i].C11);
                writer.Write(output.SummaryResults[i].C12);
                writer.Write(output.SummaryResults[i].C22);
                writer.Write(output.SummaryResults[i].Qu2);
                writer.Write(output.SummaryResults[i].Qu);
            }

            // Rewinds to fill the three slots, then returns to the block end so the caller keeps
            // appending.
            long endOfStorm1 = writer.BaseStream.Position;
            writer.BaseStream.Seek(storm1Start, SeekOrigin.Begin);
            writer.Write(offsetHeaderData);
            writer.Write(offsetStormResults);
            writer.Write(offsetTr55Summary);
            writer.BaseStream.Seek(endOfStorm1, SeekOrigin.Begin);

            // relative offset to this section.
            return storm1Start - sectionStart;
        }
        #endregion

    }



}
