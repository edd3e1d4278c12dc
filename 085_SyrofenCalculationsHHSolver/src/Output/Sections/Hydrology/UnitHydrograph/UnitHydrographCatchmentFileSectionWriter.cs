using System;
using System.Linq;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Calculations.HHSolver.Output.Hydrology.UnitHydrograph;
using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Hydrology.UnitHydrograph
{
    /// <summary>
    /// Writes the SCS unit hydrograph catchment output. Each catchment block starts with five long
    /// sub-offsets that are patched once that block's variable-length tables are written.
    /// </summary>
    public class UnitHydrographCatchmentFileSectionWriter : FileSectionWriterBase
    {
        #region Constructors
        public UnitHydrographCatchmentFileSectionWriter()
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
        /// Writes the SCS unit hydrograph output to the binary file.
        /// </summary>
        /// <param name="writer">The binary file writer.</param>
        public override void Write(BinaryWriter writer)
        {
            // All offsets in this section, both the index entries and the per-block sub-offsets,
            // are relative to this position.
            long beginSection = writer.BaseStream.Position;

            //write version
            writer.Write(this.Version);

            //skip the size will writer later
            writer.Write((long)0);

            //write output count
            writer.Write(this.Output.Count);

            //write placeholders for the catchment ownerID and the data offset in the binary file
            long firstUnitHydrographCatchmentOwnerBinaryPosition = writer.BaseStream.Position;
            // OwnerID is written without a cast here, so its width in the index is whatever type
            // OwnerID has. The patch loop below must write it the same way or the offsets will
            // shift.
            for (int i = 0; i < this.Output.Count; i++)
            {
                //for each catchment output write the ownerID
                writer.Write(this.Output[i].OwnerID);

                //skip the size will writer later
                writer.Write((long)0);
            }

            //create an index to store the data offsets
            long[] dataOffsets = new long[this.Output.Count];

            //Write all of the data
            for (int i = 0; i < this.Output.Count; i++)
            {
                // The same value is used later to seek back to this block's five placeholder
                // longs, by adding beginSection to it.
                long dataoffset = writer.BaseStream.Position - beginSection;
                dataOffsets[i] = dataoffset;

                //Write 5 empty long values to fill in later
                for (int j = 0; j < 5; j++)
                {
                    // The five slots are for the coordinates, adjusted coordinates, calculation
                    // results, time of concentration and CN collection, in that order. The patch
                    // writes them in the same order.
                    writer.Write((long)0);
                }

                //Cast the output as a scs unit hydrograph for accessing
                IScsUnitHydrographCatchmentOutput output = this.Output[i] as IScsUnitHydrographCatchmentOutput;
                                
                //write the scs unit hydrograph value            
                writer.Write(output.ComputationalTimeIncrement);
                // These scalar fields are written straight from their declared types with no
                // casts, so changing a property type changes the file layout.
                writer.Write(output.ComputedPeakTime);
                writer.Write(output.ComputedPeakRunoff);
                writer.Write(output.PeakPlusBaseFlow);
                writer.Write(output.Vp);
                writer.Write(output.Vri);
                writer.Write(output.Vrp);
                writer.Write(output.Vi);

                writer.Write(output.ShapeFactor);
                writer.Write(output.PercentUnderRisingLimb);
                writer.Write(output.Kfactor);
                writer.Write(output.TrTp);

                writer.Write(output.UnitPeak);
                writer.Write(output.UnitPeakTime);
                writer.Write(output.UnitRecedingLimb);
                writer.Write(output.TotalUnitTime);

                //Write the unit hydrograph coordinates
                long startPosition = writer.BaseStream.Position - beginSection;
                // Each table is written as a count followed by that many rows, so a reader can
                // walk it from its stored offset.
                writer.Write(output.UnitHydrographCoordinates.Count);
                for (int x = 0; x < output.UnitHydrographCoordinates.Count; x++)
                {
                    writer.Write(output.UnitHydrographCoordinates[x].TimeRatio);
                    writer.Write(output.UnitHydrographCoordinates[x].Time);
                    writer.Write(output.UnitHydrographCoordinates[x].MassCurveRatio);
                    writer.Write(output.UnitHydrographCoordinates[x].Discharge);
                    writer.Write(output.UnitHydrographCoordinates[x].DischargeRatio);
                }

                //write adjusted unit hydrograph coordinates
                long startPositionAdjusted = writer.BaseStream.Position - beginSection;
                writer.Write(output.AdjustedUnitHydrographCoordinates.Count);
                for (int x = 0; x < output.AdjustedUnitHydrographCoordinates.Count; x++)
                {
                    writer.Write(output.AdjustedUnitHydrographCoordinates[x].Time);
                    writer.Write(output.AdjustedUnitHydrographCoordinates[x].OriginalQ);
                    writer.Write(output.AdjustedUnitHydrographCoordinates[x].AdjustedQ);
                }

                //write unit hydrograph calculation results
                long startPositionResults = writer.BaseStream.Position - beginSection;
                writer.Write(output.UnitHydrographCalculationResults.Count);
                
                for (int x = 0; x < output.UnitHydrographCalculationResults.Count; x++)
                {
                    writer.Write(output.UnitHydrographCalculationResults[x].StormT);
                    writer.Write(output.UnitHydrographCalculationResults[x].Pfract);
                    writer.Write(output.UnitHydrographCalculationResults[x].Pi);
                    writer.Write(output.UnitHydrographCalculationResults[x].Pa);
                    writer.Write(output.UnitHydrographCalculationResults[x].Rap);
                    writer.Write(output.UnitHydrographCalculationResults[x].Rip);
                    writer.Write(output.UnitHydrographCalculationResults[x].Rai);
                    writer.Write(output.UnitHydrographCalculationResults[x].Rii);
                    writer.Write(output.UnitHydrographCalculationResults[x].Rwt);
                    writer.Write(output.UnitHydrographCalculationResults[x].Qqi);
                }

                //write the time of concentration collection
                long timeOfConcentrationStartPosition = writer.BaseStream.Position - beginSection;
                // A null time of concentration is written as an empty collection, so the offset
                // always points at a readable record.
                WriteTimeOfConcentration(writer, output.TimeOfConcentration);

                //write the rebuilt scs cn collection 
                long scsCNStartPosition = writer.BaseStream.Position - beginSection;
                // A null CN collection is written as a count of zero.
                WriteScsCnCollection(writer, output.ScsCn);

                //get a reference to the end of the catchment block so we know where to start the next one
                long catchmentDataBlockEndPosition = writer.BaseStream.Position;

                //move the postion of the stream
                writer.BaseStream.Seek(dataoffset + beginSection, SeekOrigin.Begin);

                //go back and write in the offsets for the data
                writer.Write(startPosition);
                // All five sub-offsets are relative to beginSection. For example, a block at 40
                // whose coordinates start at 208 stores 208, not 168.
                writer.Write(startPositionAdjusted);
                writer.Write(startPositionResults);
                writer.Write(timeOfConcentrationStartPosition);
                writer.Write(scsCNStartPosition);

                //move the postion of the stream back to the position we started with
                writer.BaseStream.Seek(catchmentDataBlockEndPosition, SeekOrigin.Begin);
            }

            //Now fill in the section size
            long Position = writer.BaseStream.Position - beginSection;
            // This is the absolute end of the data, saved so writing can resume here after the
            // header and index are patched.
            long currentPosition = writer.BaseStream.Position;

            writer.BaseStream.Seek(beginSection, SeekOrigin.Begin);
            writer.Write(this.Version);
            // Here Position holds the section size, not a stream position.
            writer.Write(Position);

            //skip back to the first owner entry so that we can go back and write the offsets for the individual blocks
            writer.BaseStream.Seek(firstUnitHydrographCatchmentOwnerBinaryPosition, SeekOrigin.Begin);
            // Seeking to the first index entry skips the version, size and count, which are
            // already correct.
            for (int i = 0; i < this.Output.Count; i++)
            {
                writer.Write(this.Output[i].OwnerID);
                writer.Write(dataOffsets[i]);
            }

            // The stream is left at the end of the section so the next section writer starts
            // there.
            writer.BaseStream.Seek(currentPosition, SeekOrigin.Begin);
        }

        #endregion

        #region Catchment specific writing methods
        /// <summary>
        /// Writes the TOC collection to the binary output file.
        /// </summary>
        /// <param name="writer">The binary file writer.</param>
        /// <param name="tOfC">The TOC collection associated with this catchment.</param>
        private void WriteTimeOfConcentration(BinaryWriter writer, ITimeOfConcentrationCollection tOfC)
        {
            //If our current toc is null create one without any reaches and then write it
            if (tOfC == null)
            {
                // The empty collection is written at the current position, so a reader sees the
                // same shape as a non-null one.
                TimeOfConcentrationCollection newTOfC = new TimeOfConcentrationCollection();
                newTOfC.Write(writer, writer.BaseStream.Position);
            }
            else
            {
                tOfC.Write(writer, writer.BaseStream.Position);
            }
        }

        /// <summary>
        /// Writes the rebuilt CN collection to the binary output file.
        /// </summary>
        /// <param name="writer">The binary file writer</param>
        /// <param name="scsCnCollection">The rebuilt CN collection.</param>
        private void WriteScsCnCollection(BinaryWriter writer, IScsCnCollection scsCnCollection)
        {
            //Get a reference to the collection
            IScsCnCollection theCollection = scsCnCollection;

            //if the collection is null create an empty one
            if (theCollection == null)
            {
                // ScsCnCollection is built with the argument 0, and only its Count is written.
                theCollection = new ScsCnCollection(0);
            }

            //write the count of the items
            writer.Write(theCollection.Count);

            //for each scscn write its properties
            for (int i = 0; i < theCollection.Count; i++)
            {
                // Description goes through BinaryWriter.Write(string), which adds a length prefix
                // before the characters.
                writer.Write(theCollection[i].Description);
                writer.Write(theCollection[i].Area);
                writer.Write(theCollection[i].CN);
                writer.Write(theCollection[i].PercentConnected);
                writer.Write(theCollection[i].PercentUnconnected);
            }
        }     
	    #endregion
         
    }
}
