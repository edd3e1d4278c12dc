using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
using Syrofen.Calculations.HHSolver.Domain.Common.TimeOfConcentration;
using Syrofen.Calculations.HHSolver.Output.Hydrology.Rational.Modified;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Hydrology.Rational.Modified
{
    /// <summary>
    /// Writes modified rational catchment output. Each block starts with eight long sub-offsets,
    /// then fifteen scalar values, then eight variable-length tables.
    /// </summary>
    public class ModifiedRationalCatchmentFileSectionWriter : FileSectionWriterBase
    {
        #region Constructors
        public ModifiedRationalCatchmentFileSectionWriter()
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
        /// Layout: int version, long size, int count, count × (int ID, long offset), then the
        /// blocks. All offsets are relative to beginSection.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            //store this as the start of the stream position for the catchment output section
            long beginSection = writer.BaseStream.Position;

            //write the version
            writer.Write(this.Version);

            //skip the file size information, we'll come back and update it later
            writer.Write((long)0);

            //write the count of catchments
            writer.Write(this.Output.Count);

            //Write empty placeholders, these will be filled in later
            for (int i = 0; i < this.Output.Count; i++)
            {
                writer.Write(this.Output[i].ID);
                //skip the offset we'll write back to later so this is an empty block
                writer.Write((long)0);
            }

            long[] dataOffsets = new long[this.Output.Count];
            
            //write all of the data
            for (int i = 0; i < this.Output.Count; i++)
            {
                //get the current position of the stream
                long positionStart = writer.BaseStream.Position;
                //store this position for later  
                dataOffsets[i] = positionStart - beginSection;

                // These eight offsets match the eight placeholders below and must be patched in
                // this same order.
                long positionTOfC = 0;
                long positionCArea = 0;
                long positionRatPeakDis = 0;
                long positionPreTOfC = 0;
                long positionPreCArea = 0;
                long positionPrePeakDis = 0;
                long positionModRatStorm = 0;
                long positionTrapHydrograph = 0;

                //write 8 empty offset fields so we can come back and fill them in later
                writer.Write((long)0);
                // The placeholders hold, in order, the time of concentration, CArea, peak
                // discharge, pre time of concentration, pre CArea, pre peak discharge, storm
                // calculations and trapezoidal hydrograph.
                writer.Write((long)0);
                writer.Write((long)0);
                writer.Write((long)0);
                writer.Write((long)0);
                writer.Write((long)0);
                writer.Write((long)0);
                writer.Write((long)0);

                // The cast assumes every output implements IModifiedRationalCatchmentOutput.
                IModifiedRationalCatchmentOutput output = this.Output[i] as IModifiedRationalCatchmentOutput;

                // The scalar fields sit between the offset block and the first table. Their
                // combined width fixes where the time of concentration starts.
                writer.Write(output.Frequency);
                writer.Write(output.CAdjustment);
                writer.Write(output.AllowableOutflow);
                writer.Write(output.RequiredStorage);
                writer.Write(output.Td);
                writer.Write(output.Tc);
                writer.Write(output.Intensity);
                writer.Write(output.Flow);
                writer.Write(output.Area);
                writer.Write(output.WeightedC);
                writer.Write(output.AdjustedC);
                writer.Write(output.TotalTime);
                writer.Write(output.FirstOutflowBreakPoint);
                writer.Write(output.TdIntensity);
                writer.Write(output.TdFlow); 


                //write the time of conc
                positionTOfC = writer.BaseStream.Position - beginSection;
                WriteTimeOfConcentration(writer, output.TimeOfConcentration);

                //write the cArea
                positionCArea = writer.BaseStream.Position - beginSection;
                WriteCArea(writer, output.CArea);

                //write the rational peak discharge            
                positionRatPeakDis = writer.BaseStream.Position - beginSection;
                // There is no null check here, so both peak discharge lists must be non-null.
                WritePeakDischarges(writer, output.PeakDischarge);

                //write the pre toc
                positionPreTOfC = writer.BaseStream.Position - beginSection;
                WriteTimeOfConcentration(writer, output.PreTimeOfConcentration);

                //write the pre cArea
                positionPreCArea = writer.BaseStream.Position - beginSection;
                WriteCArea(writer, output.PreCArea);

                //write the pre rational peak discharge
                positionPrePeakDis = writer.BaseStream.Position - beginSection;
                WritePeakDischarges(writer, output.PrePeakDischarge);

                //write the modified rational method storm calculations
                positionModRatStorm = writer.BaseStream.Position - beginSection;
                // The storm calculations list must also be non-null.
                WriteModifiedRationalCalculations(writer, output.ModRatStormCalculations);

                positionTrapHydrograph = writer.BaseStream.Position - beginSection;
                // A null hydrograph is written as a count of zero, so its offset always points at
                // a valid count.
                if (output.TrapezoidalHydrograph == null)
                {
                    writer.Write(0);
                }
                else
                {
                    writer.Write(output.TrapezoidalHydrograph.Count);
                    for (int j = 0; j < output.TrapezoidalHydrograph.Count; j++)
                    {
                        writer.Write(output.TrapezoidalHydrograph[j].Time);
                        writer.Write(output.TrapezoidalHydrograph[j].Flow);
                    }
                }

                


                //get another new position, we'll use this to move the stream back around to where we can rewrite the data offset
                long LastPosition = writer.BaseStream.Position;
                //jump to where we stored the catchment record
                writer.BaseStream.Seek(positionStart, SeekOrigin.Begin);
                //write the data offset values
                writer.Write(positionTOfC);
                // Each offset is relative to the section start. Adding beginSection gives the
                // absolute file position.
                writer.Write(positionCArea);
                writer.Write(positionRatPeakDis);
                writer.Write(positionPreTOfC);
                writer.Write(positionPreCArea);
                writer.Write(positionPrePeakDis);
                writer.Write(positionModRatStorm);
                writer.Write(positionTrapHydrograph);
                //reset the position so we can conintue writing more output
                writer.BaseStream.Seek(LastPosition, SeekOrigin.Begin);
            }

            //Fill in the file block size that was skipped earlier
            long Position = writer.BaseStream.Position;
            // The size covers everything from the version field to the end of the last catchment
            // block.
            long DataSize = Position - beginSection;
            writer.BaseStream.Seek(beginSection, SeekOrigin.Begin);
            writer.Write(this.Version);
            writer.Write(DataSize);
            //write again the size so we can get back to where we were writing the info block
            writer.Write(this.Output.Count);


            //write the data offset for each catchment             
            for (int i = 0; i < this.Output.Count; i++)
            {
                // The index is rewritten in place with the same ID and offset widths as the
                // placeholders.
                writer.Write(this.Output[i].ID);
                writer.Write(dataOffsets[i]);
            }


            writer.BaseStream.Seek(Position, SeekOrigin.Begin);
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
            //if the toc is null create an empty toc and write it
            if (tOfC == null)
            {
                // A null time of concentration is written as an empty collection.
                TimeOfConcentrationCollection newTOfC = new TimeOfConcentrationCollection();
                newTOfC.Write(writer, writer.BaseStream.Position);
            }
            else
            {
                tOfC.Write(writer, writer.BaseStream.Position);
            }
        }

        private void WriteCArea(BinaryWriter writer, ICAreaDataCollection cArea)
        {
            //if the cArea is null create an empty cArea and write it
            if (cArea == null)
            {
                // A null CArea is written as an empty collection.
                CAreaDataCollection newCArea = new CAreaDataCollection();
                newCArea.Write(writer, writer.BaseStream.Position);
            }
            else
            {
                cArea.Write(writer, writer.BaseStream.Position);
            }
        }

        /// <summary>
        /// Writes the List array of peak discharges to the binary output file.
        /// </summary>
        /// <param name="writer">The binary file writer.</param>
        /// <param name="peakDischarges">The array of peak discharges for a catchment.</param>
        private void WritePeakDischarges(BinaryWriter writer, IList<IPeakDischarge> peakDischarges)
        {
            //write the count
            writer.Write(peakDischarges.Count);

            //iterate the collection and write the properties of each discharge
            for (int j = 0; j < peakDischarges.Count; j++)
            {
                // Each discharge is seven doubles.
                writer.Write((double)peakDischarges[j].Area);
                writer.Write((double)peakDischarges[j].C);
                writer.Write((double)peakDischarges[j].CAdjustment);
                writer.Write((double)peakDischarges[j].CFinal);
                writer.Write((double)peakDischarges[j].Frequency);
                writer.Write((double)peakDischarges[j].Intensity);
                writer.Write((double)peakDischarges[j].PeakFlow);
            }
        }

        /// <summary>
        /// Writes the List array of modified rational method storm calculations to the binary output file.
        /// </summary>
        /// <param name="writer">The binary file writer.</param>
        /// <param name="modRatCalcs">The array of modified rational method storm calculations for a catchment.</param>
        private void WriteModifiedRationalCalculations(BinaryWriter writer, IList<IModifiedRationalStormCalculation> modRatCalcs)
        {            
            //write the count
            writer.Write(modRatCalcs.Count);

            //iterate the collection and write the properties of each calculation
            for (int j = 0; j < modRatCalcs.Count; j++)
            {
                // Each calculation is eight doubles plus one bool. In the .NET BinaryWriter the
                // bool takes one byte, so a row is 65 bytes.
                writer.Write((double)modRatCalcs[j].AdjustedC);
                writer.Write((double)modRatCalcs[j].Area);
                writer.Write((double)modRatCalcs[j].Duration);
                writer.Write((double)modRatCalcs[j].InflowVolume);
                writer.Write((double)modRatCalcs[j].Intensity);
                writer.Write(modRatCalcs[j].IsMaximumStorage);
                writer.Write((double)modRatCalcs[j].PeakFlow);
                writer.Write((double)modRatCalcs[j].StorageVolume);
                writer.Write((double)modRatCalcs[j].WeightedC);
            }
        }
        #endregion

        

        
    }
}
