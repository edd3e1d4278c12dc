using System;
using System.IO;
using Syrofen.Calculations.HHSolver.Output.Hydraulics.Volumes;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Hydraulics.Volumes
{
    /// <summary>
    /// Writes storage volume output: an elevation table per element, plus optional channel volume
    /// and pipe tables.
    /// </summary>
    public class VolumesFileSectionWriter : FileSectionWriterBase
    {
        public VolumesFileSectionWriter() : base(Domain.OutputSectionType.Volumes) {}

       #region Properties
        public override int Version
        {
	        get
	        {
		         return 1;
	        }
        }       
        #endregion

        #region Overridden methods
        /// <summary>
        /// Layout: int version, long size, int count, count × (int ID, long offset), then the
        /// element blocks.
        /// </summary>
        public override void Write(BinaryWriter writer)
        {
            // remember the beginning of section. 
            long startPos = writer.BaseStream.Position;

            // Write section version 
            writer.Write(Version);

            // Blank entry for the section size, will be updated at the end of writing. 
            writer.Write((long)0);

            //write the output count
            writer.Write(this.Output.Count);

            // Zero Out positon write to file, these will be updated later
            var offsets = new Int64[Output.Count];
            // The offsets array is still all zeros at this point, so these entries act as
            // placeholders.
            for (int i = 0; i < offsets.Length; i++)
            {
                writer.Write(this.Output[i].ID);
                writer.Write(offsets[i]);
            }

            //write the information
            for (int i = 0; i < this.Output.Count; i++)
            {
                // The cast assumes each output is a VolumeOutput.
                var output = this.Output[i] as VolumeOutput;

                // set the current position 
                offsets[i] = writer.BaseStream.Position - startPos;

                // skip the 3 volume and elevation blocks
                writer.Write((Int64)0);   //ElevTable
                // Three placeholder offsets, for the elevation table, channel volumes and pipe
                // rows, in that order.
                writer.Write((Int64)0);   //Volumes
                writer.Write((Int64)0);   //ElevPipe

                // to get total count values
                writer.Write(output.nElevTable);    
                // These flags tell a reader whether the optional tables exist. An offset left at
                // zero also means the table is absent.
                writer.Write(output.Volumes       != null); 
                writer.Write(output.ElevPipe      != null); 

                // These sub-offsets are measured from offsets[i], which is itself relative to
                // startPos, so they are not offsets within this block.
                var streamOffsets = new Int64[3];
                streamOffsets[0] = writer.BaseStream.Position - offsets[i];
                //write the ElevTable
                for (int j = 1; j <= output.nElevTable; j++)
                {
                    
                    // The tables are read from index 1 through nElevTable, so index 0 is never
                    // written.
                    writer.Write(output.ElevTable[j].Elev);            
                    writer.Write(output.ElevTable[j].Planimeter);      
                    writer.Write(output.ElevTable[j].Area);            
                    writer.Write(output.ElevTable[j].AreaAvg);         
                    // rounding is added so the values will be consistent between machines during the comparison tests
                    writer.Write((Double)Math.Round(output.ElevTable[j].VolumeIncr, 0, MidpointRounding.AwayFromZero));      
                    // Values are rounded to whole numbers with ties away from zero. For example,
                    // 12.5 becomes 13 and -12.5 becomes -13.
                    writer.Write((Double)Math.Round(output.ElevTable[j].VolumeSum, 0, MidpointRounding.AwayFromZero));       
                    writer.Write(output.ElevTable[j].Interp ? 1.0 : 0.0);          
                    writer.Write(output.ElevTable[j].VoidSpace);       
                }

                // write channel volume if exist
                if (output.Volumes != null)
                {
                    streamOffsets[1] = writer.BaseStream.Position - offsets[i];
                    // Each channel row holds the elevation, the channel volume and the rounded
                    // VolumeSum from the elevation table, with nElevTable rows.
                    for (int j = 1; j <= output.nElevTable; j++)
                    {
                        
                        writer.Write(output.ElevTable[j].Elev);                 
                        // rounding is added so the values will be consistent between machines during the comparison tests
                        writer.Write((Double)Math.Round(output.Volumes[j], 0, MidpointRounding.AwayFromZero));            
                        writer.Write((Double)Math.Round(output.ElevTable[j].VolumeSum, 0, MidpointRounding.AwayFromZero));       
                    }
                }

                // write the pipe output if exist
                if (output.ElevPipe != null)
                {
                    // Pipe rows use the same count as the elevation table.
                    streamOffsets[2] = writer.BaseStream.Position - offsets[i];
                    for (int j = 1; j <= output.nElevTable; j++)
                    {

                        writer.Write(output.ElevPipe[j].Elev);                  
                        writer.Write(output.ElevPipe[j].DepthDS);            
                        writer.Write(output.ElevPipe[j].AreaDS);             
                        writer.Write(output.ElevPipe[j].LengthS);            
                        writer.Write(output.ElevPipe[j].LengthW);            
                        writer.Write(output.ElevPipe[j].DepthUS);            
                        writer.Write(output.ElevPipe[j].AreaUS);             
                        // rounding is added so the values will be consistent between machines during the comparison tests
                        writer.Write((Double)Math.Round(output.ElevPipe[j].VolumeSum, 0, MidpointRounding.AwayFromZero));       
                        // Each pipe row is nine doubles.
                        writer.Write(output.ElevPipe[j].InfiltrationArea);   
                    }
                }

                // remember where we are
                long CurPos = writer.BaseStream.Position;
                // seek back the size 
                writer.BaseStream.Seek(startPos + offsets[i], SeekOrigin.Begin);
                // update the blocks
                for (int j = 0; j < streamOffsets.Length; j++)
                    writer.Write(streamOffsets[j]);
                // restore to current position 
                writer.BaseStream.Seek(CurPos, SeekOrigin.Begin);  

            }

            // update the size in the begining 
            long section_size = writer.BaseStream.Position - startPos;
            long endPos = writer.BaseStream.Position;
            // The offset 4 skips the int version, which was already written correctly.
            writer.BaseStream.Seek(startPos + 4, SeekOrigin.Begin);
            writer.Write(section_size);

            // skip the output count
            writer.BaseStream.Seek(writer.BaseStream.Position + 4, SeekOrigin.Begin);
            for (int i = 0; i < offsets.Length; i++)
            {
                // ID is written with no cast here, but as Int32 in the placeholder loop. The width
                // must match or the index entries shift.
                writer.Write(this.Output[i].ID);
                writer.Write(offsets[i]);
            }

            // restore the file pointer 
            writer.BaseStream.Seek(endPos, SeekOrigin.Begin);
            // The stream is left at the end of the section for the next writer.
            return;
        }
        #endregion
    }
}
