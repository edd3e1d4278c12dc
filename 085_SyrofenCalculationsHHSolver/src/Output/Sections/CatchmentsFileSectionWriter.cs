/*
 * Writes the catchments section of the binary results file and spreads the catchments over three
 * kind-specific sub-section writers. AddOutput sends each catchment to its sub-writer, and the
 * base keeps every catchment as well. Write first lays down a header listing every catchment and
 * reserves room for a size and three offsets. It then lets the sub-writers write in a fixed order
 * and seeks back to fill the reserved places, so the stream must be seekable and positioned at the
 * section start.
 */
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Sections.Hydrology.Rational;
using Syrofen.Calculations.HHSolver.Output.Sections.Hydrology.Rational.Modified;
using Syrofen.Calculations.HHSolver.Output.Sections.Hydrology.UnitHydrograph;

namespace Syrofen.Calculations.HHSolver.Output.Sections
{
    /// <summary>
    /// The catchments section: version, section size, the catchments (form type, modeling element
    /// type, element type id, owner id, id), the offsets from the section start of the unit
    /// hydrograph, modified rational and Q/Qp rational sub-sections, and those three sub-sections
    /// one after the other; each catchment goes to the sub-section of its kind.
    /// </summary>
    public class CatchmentsFileSectionWriter : FileSectionWriterBase
    {
        public CatchmentsFileSectionWriter()
            : base(OutputSectionType.Catchments)
        {
            UnitHydrographSection = new UnitHydrographCatchmentFileSectionWriter();
            ModifiedRationalSection = new ModifiedRationalCatchmentFileSectionWriter();
            QqpRationalSection = new QqpRationalCatchmentFileSectionWriter();
        }

        public override void AddOutput(IHHOutputElement output)
        {
            // The checks run in this order, so an output that implements more than one of these
            // interfaces goes only to the first matching sub-section. One that matches none gets
            // no sub-section but is still passed to the base below.
            if (output is IScsUnitHydrographCatchmentOutput)
                UnitHydrographSection.AddOutput(output);
            else if (output is IModifiedRationalCatchmentOutput)
                ModifiedRationalSection.AddOutput(output);
            else if (output is IRationalMethodCatchmentOutput)
                QqpRationalSection.AddOutput(output);
            base.AddOutput(output);
        }

        public override void Write(BinaryWriter writer)
        {
            long start = writer.BaseStream.Position;
            writer.Write(Version);
            // This placeholder for the section size sits at start + 4, right after the 4-byte int
            // version, and is filled in once the end is known.
            writer.Write(0L);
            writer.Write(Output.Count);
            for (int i = 0; i < Output.Count; i++)
            {
                IFileSectionDefinition definition = Output[i].FileSectionDefinition;
                writer.Write((int)Output[i].FormType);
                writer.Write(definition.ModelingElementType);
                writer.Write(definition.ElementTypeID);
                writer.Write(Output[i].OwnerID);
                writer.Write(Output[i].ID);
            }

            // Offsets are counted from the section start. With two catchments the header is 4 + 8
            // + 4 + 2 × 20 = 56 bytes and these three longs take 24 more, so the unit hydrograph
            // sub-section starts at offset 80.
            long locations = writer.BaseStream.Position;
            writer.Write(0L);
            writer.Write(0L);
            writer.Write(0L);

            long[] offsets = new long[3];
            offsets[0] = writer.BaseStream.Position - start;
            UnitHydrographSection.Write(writer);
            offsets[1] = writer.BaseStream.Position - start;
            ModifiedRationalSection.Write(writer);
            offsets[2] = writer.BaseStream.Position - start;
            QqpRationalSection.Write(writer);

            long end = writer.BaseStream.Position;
            writer.BaseStream.Seek(start + 4, SeekOrigin.Begin);
            writer.Write(end - start);
            writer.BaseStream.Seek(locations, SeekOrigin.Begin);
            for (int i = 0; i < offsets.Length; i++)
                writer.Write(offsets[i]);
            // Returning to the end makes the next section append after this one instead of
            // overwriting the patched header.
            writer.BaseStream.Seek(end, SeekOrigin.Begin);
        }

        public override int Version
        {
            get { return 1; }
        }

        private UnitHydrographCatchmentFileSectionWriter UnitHydrographSection { get; set; }
        private ModifiedRationalCatchmentFileSectionWriter ModifiedRationalSection { get; set; }
        private QqpRationalCatchmentFileSectionWriter QqpRationalSection { get; set; }
    }
}
