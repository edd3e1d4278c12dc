using System;
using System.Linq;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Output.Network.Hydraulics.Reaches;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Network.Hydraulics.Reaches
{
    /// <summary>
    /// Routes each reach output to the writer for its reach method and keeps its own list of all
    /// reaches for the reference table written ahead of the three sub-sections.
    /// </summary>
    public class ReachesFileSectionWriter : FileSectionWriterBase
    {
        #region Constructors
        public ReachesFileSectionWriter()
            : base(OutputSectionType.Reaches)
        {
            // The three sub-writers are created once here and are written in a fixed order in
            // Write; a reader depends on that order.
            ModifiedPulsSection = new ModifiedPulsReachFileSectionWriter();
            MuskingumSection = new MuskingumReachFileSectionWriter();
            TranslationSection = new TranslationReachFileSectionWriter();
        }
	    #endregion

        #region Properties
        public override int Version
        {
            get { return 1; }
        }

        private ModifiedPulsReachFileSectionWriter ModifiedPulsSection
        {
            get; set;
        }

        private MuskingumReachFileSectionWriter MuskingumSection
        {
            get; set;
        }

        private TranslationReachFileSectionWriter TranslationSection
        {
            get; set;
        }
        #endregion

        #region Overridden methods
        /// <summary>
        /// Outputs that are not reach outputs are ignored. A reach type outside the three handled
        /// methods is still listed in the reference table, but none of the sub-sections gets its
        /// data.
        /// </summary>
        public override void AddOutput(IHHOutputElement output)
        {
            ReachOutputBase reachOutput = output as ReachOutputBase;
            if (reachOutput != null)
            {
                switch (reachOutput.ReachType)
                {
                    case ReachTypeEnum.ModifiedPuls:
                        ModifiedPulsSection.AddOutput(output);
                        break;
                    case ReachTypeEnum.Muskingum:
                        MuskingumSection.AddOutput(output);
                        break;
                    case ReachTypeEnum.Translation:
                        TranslationSection.AddOutput(output);
                        break;
                    default:
                        break;
                }
                // Every reach goes into this list whatever its method, so the count in the
                // reference table can be larger than the sum of the sub-section counts.
                this.Output.Add(output);
            }
        }

        /// <summary>
        /// Lookup checks Modified Puls, then Muskingum, then Translation, and returns the first
        /// match. It returns null when no sub-writer knows the key.
        /// </summary>
        public override IHHOutputElement GetOutput(object key)
        {
            IHHOutputElement output = ModifiedPulsSection.GetOutput(key);
            if (output == null)
            {
                output = MuskingumSection.GetOutput(key);
                if (output == null)
                {
                    output = TranslationSection.GetOutput(key);
                }
            }
            return output;
        }

        /// <summary>
        /// Layout: int version, long section size, int count, then (int ownerID, int reach type)
        /// pairs, then the three sub-sections. Only the size is patched, because the table needs no
        /// offsets.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            long beginSection = writer.BaseStream.Position;

            //write the section version
            writer.Write(this.Version);

            //set aside space for size of this section
            writer.Write((long)0);

            //write section count
            writer.Write(this.Output.Count);

            //write a reference table of the output's ownerID and reach method
            for (int i = 0; i < this.Output.Count; i++)
            {
                //write the output's ownerID
                writer.Write(this.Output[i].OwnerID);
                //determine the type of output it is
                ReachOutputBase reachOutput = this.Output[i] as ReachOutputBase;
                //write the reach method
                writer.Write((int)reachOutput.ReachType);
            }

            //Have the three inner classes write to the output (steam)
            //writer.BaseStream.Position is stored by the individual implementations
            ModifiedPulsSection.Write(writer);
            // Each sub-writer records offsets relative to its own start, so the sub-sections can
            // be moved without touching this header.
            MuskingumSection.Write(writer);
            TranslationSection.Write(writer);

            //Now fill in the section size. The Position is wher we need to return to so we can pick up flushing the remaining sections the the steam.
            long Position = writer.BaseStream.Position;
            //calculate the total data block size
            long DataSize = Position - beginSection;

            //move the stream position to the start of the section so we can overwrite the size data block
            writer.BaseStream.Seek(beginSection, SeekOrigin.Begin);
            //Update the fields so everything is consistent
            writer.Write(this.Version);
            // The size spans from the version field through the end of the Translation
            // sub-section. For example, a section starting at 100 and ending at 460 gets 360.
            writer.Write(DataSize);
            //return the stream back to its original position
            writer.BaseStream.Seek(Position, SeekOrigin.Begin);
        }
        #endregion
    }
}
