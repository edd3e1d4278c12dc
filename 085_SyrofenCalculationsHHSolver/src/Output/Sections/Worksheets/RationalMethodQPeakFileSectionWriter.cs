using System.IO;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Worksheets;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Worksheets
{
    /// <summary>
    /// Writes the first rational-method worksheet added; a section with no output holds only the
    /// version and a zero ID.
    /// </summary>
    public class RationalMethodQPeakFileSectionWriter : FileSectionWriterBase
    {
        #region Constructors

        public RationalMethodQPeakFileSectionWriter()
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
                // A zero stands in for the ID so that the reader always finds an int after the
                // version.
                writer.Write(0);
                return;
            }
            writer.Write(this.Output[0].ID);
            RationalMethodQPeakOutput output = this.Output[0] as RationalMethodQPeakOutput;

            writer.Write(output.TimeOfConcentration);

            // Write storm list as strings, then all values for that storm.
            writer.Write(output.Storms.Count);
            // Each per-storm list is indexed by the storm index, so every list must hold at least
            // Storms.Count entries.
            for(int i = 0; i < output.Storms.Count; i++)
            {
                writer.Write(output.Frequencies[i]);
                writer.Write(output.CCoefficients[i]);
                writer.Write(output.CAdjustments[i]);
                writer.Write(output.CFinals[i]);
                writer.Write(output.Intensities[i]);
                writer.Write(output.Areas[i]);
                writer.Write(output.Flows[i]);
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
