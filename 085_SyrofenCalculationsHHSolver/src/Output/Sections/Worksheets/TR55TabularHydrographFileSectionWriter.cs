using System;
using System.IO;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Worksheets;
using Syrofen.Calculations.HHSolver.Support;


namespace Syrofen.Calculations.HHSolver.Output.Sections.Worksheets
{
    /// <summary>
    /// Writes one tabular hydrograph output: a patched length, a count, one offset per hydrograph
    /// relative to sectionStart, then each graph's points.
    /// </summary>
    public class TR55TabularHydrographFileSectionWriter : FileSectionWriterBase
    {
        #region Constructors

        public TR55TabularHydrographFileSectionWriter()
            : base(OutputSectionType.FileOutputWorksheets)
        {}
        #endregion

        #region Overrides

        public override void Write(BinaryWriter writer)
        {
            long sectionStart = writer.BaseStream.Position;

            // Write header info
            writer.Write(this.Version);
            writer.Write(Output.Count);

            // Write down offset to header info about the output.
            long dataOffset = writer.BaseStream.Position;
            writer.Write(0L);

            // Any count other than one writes only version, count and the section length.
            if(Output.Count == 1)
            {
                Tr55TabularHydrographOutput output = Output[0] as Tr55TabularHydrographOutput;

                //data count
                writer.Write(output.Tr55Hydrographs.Count);

                // Write dummy data, we'll rewind at the end to save file offsets to graph data.
                long headerDataStart = writer.BaseStream.Position;
                for(int i = 0; i < output.Tr55Hydrographs.Count; i++)
                {
                    writer.Write(0L);
                }
                #region Write Data

                long[] graphPositions = new long[output.Tr55Hydrographs.Count];

                // The hydrograph collection and its point values are indexed from 1, while
                // graphPositions is indexed from 0.
                for(int i = 1; i <= output.Tr55Hydrographs.Count; i++)
                {
                    var hydrographItem = output.Tr55Hydrographs[i];

                    // Save out position of the graph data.
                    graphPositions[i-1] = writer.BaseStream.Position - sectionStart;

                    writer.Write(hydrographItem.Key.nHYGpts);
                    writer.Write(hydrographItem.Key.tHYGstart);
                    writer.Write(hydrographItem.Key.tHYGstep);
                    writer.Write(hydrographItem.Key.tHYGend);

                    for(int j = 1; j <= hydrographItem.Key.nHYGpts; j++)
                    {
                        writer.Write(hydrographItem.Value[j]);
                    }
                }
                #endregion

                // Despite the name, this is the whole section length measured from sectionStart,
                // including the header.
                long dataLength = writer.BaseStream.Position - sectionStart;
                long reopenDataOffsetPosition = writer.BaseStream.Position;

                // write data offset for this plot title section.
                writer.BaseStream.Seek(dataOffset, SeekOrigin.Begin);
                writer.Write(dataLength);
                // This overwrites the zero placeholders with the offsets in the same order the
                // graphs were written.
                writer.BaseStream.Seek(headerDataStart, SeekOrigin.Begin);

                // write down offsets to each hydrograph.
                for(int i = 0; i < output.Tr55Hydrographs.Count; i++)
                {
                    // file offset to graph in file not from embedded resource.
                    writer.Write(graphPositions[i]);
                }
   

                // write the end offset position.
                writer.BaseStream.Seek(reopenDataOffsetPosition, SeekOrigin.Begin);
            }
            else
            {
                // Here the length is 16: the version and count ints plus this long.
                long markHere = writer.BaseStream.Position;

                long dataLength = writer.BaseStream.Position - sectionStart;

                writer.BaseStream.Seek(dataOffset, SeekOrigin.Begin);
                writer.Write(dataLength);
                writer.BaseStream.Seek(markHere, SeekOrigin.Begin);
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
