using System.IO;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Worksheets;
using Syrofen.Calculations.HHSolver.Output.Sections.Common;
using Syrofen.Calculations.HHSolver.Support.Worksheets;
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Worksheets
{
    /// <summary>
    /// Writes one curve-number worksheet: ID, the curve-number table, then the cumulative and
    /// weighted runoff volumes, each volume block prefixed by its own length.
    /// </summary>
    public class SCSCNVolumeFileSectionWriter : FileSectionWriterBase
    {

        #region Constructors

        public SCSCNVolumeFileSectionWriter()
            : base(OutputSectionType.FileOutputWorksheets)
        { }

        #endregion

        #region Overrides

        /// <summary>
        /// Only the first output is kept; later ones are ignored.
        /// </summary>
        public override void AddOutput(IHHOutputElement output)
        {
            if(this.Output.Count == 0)
            {
                this.Output.Add(output);
            }
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Version);
            if(this.Output.Count == 0)
            {
                // A zero ID marks an empty section so that the reader can stop after it.
                writer.Write(0);
                return;
            }
            ScsCnVolumeOutput output = this.Output[0] as ScsCnVolumeOutput;
            writer.Write(output.ID);
            WriteScsCnCollection(writer, output.ScsCnCollection);
            WriteRunoffVolume(writer, output.CumulativeScsCnRunoffResults);
            WriteRunoffVolume(writer, output.WeightedScsCnRunoffResults);
        }
        #endregion

        #region Properties

        public override int Version
        {
            get { return 1; }
        }

        #endregion

        #region Implementations

        private void WriteScsCnCollection(BinaryWriter writer, IScsCnCollection scsCnDataCollection)
        {
            ScsCnDataCollectionSectionWriter fileWriter = new ScsCnDataCollectionSectionWriter(scsCnDataCollection);
            fileWriter.Write(writer);
        }

        /// <summary>
        /// The leading long is back-patched with the block length, counted from and including
        /// itself; an empty list gives 8 + 4 = 12.
        /// </summary>
        private void WriteRunoffVolume(BinaryWriter writer, IList<ScsCnRunoffVolume> runoff)
        {
            long startPosition = writer.BaseStream.Position;
            writer.Write(0L);
            writer.Write(runoff.Count);
            for(int i = 0; i < runoff.Count; i++)
            {
                ScsCnRunoffVolume seat = runoff[i];
                writer.Write(seat.Frequency);
                writer.Write(seat.Depth);
                writer.Write(seat.ScsCnRunoffResults.TotalVolume);
                writer.Write(seat.ScsCnRunoffResults.Count);

                for(int j = 0; j < seat.ScsCnRunoffResults.Count; j++)
                {
                    writer.Write(seat.ScsCnRunoffResults[j].AdjustedCN);
                    writer.Write(seat.ScsCnRunoffResults[j].Runoff);
                    writer.Write(seat.ScsCnRunoffResults[j].Area);
                    writer.Write(seat.ScsCnRunoffResults[j].Volume);
                }
            }
            long sectionLength = writer.BaseStream.Position - startPosition;
            long returnPosition = writer.BaseStream.Position;

            writer.BaseStream.Seek(startPosition, SeekOrigin.Begin);
            writer.Write(sectionLength);
            writer.BaseStream.Seek(returnPosition, SeekOrigin.Begin);
            
        }
        #endregion
    }
}
