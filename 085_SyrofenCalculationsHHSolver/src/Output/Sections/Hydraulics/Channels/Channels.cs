using System;
using System.Collections.Generic;
using System.IO;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydraulics.Channels;
using Syrofen.Calculations.HHSolver.Output.Hydraulics.Channels;

namespace Syrofen.Calculations.HHSolver.Output.Sections.Hydraulics.Channels
{
    /// <summary>
    /// File section writer for storing irregular channel output in a binary file format.
    /// </summary>
    public class IrregularChannelFileSectionWriter : FileSectionWriterBase
    {
        #region Class Constructors & Destructor

        /// <summary>
        /// Initializes a new instance of the IrregularChannelFileSectionWriter class.
        /// </summary>
        public IrregularChannelFileSectionWriter()
            : base(OutputSectionType.Channels)
        {
        }

        #endregion Class Constructors & Destructor

        #region Instance Methods

        /// <summary>
        /// Stores the element's output data using the provided writer object.
        /// </summary>
        /// <param name="writer">Binary writer for the file.</param>
        /// <remarks>
        /// Ensures the stream remains at its current position once call completes.
        /// </remarks>
        public override void Write(BinaryWriter writer)
        {
            // Store position for writing length
            long sectionStartPosition = writer.BaseStream.Position;

            // Write Section Name
            writer.Write((long) OutputSectionType.Channels);

            // Write Section Version
            writer.Write(Version);
            // Write Number of Channels
            writer.Write(Output.Count);

            // With no channels, only the section type, version and zero count are written. No
            // length is patched in.
            if (Output.Count > 0)
            {
                long offsetTable = writer.BaseStream.Position;
                // Write ID and Offsets
                for (int i = 0; i < Output.Count; i++)
                {
                    // Each entry is the owner ID plus four offset slots, matching loc41 to loc44
                    // below.
                    writer.Write(Output[i].OwnerID);
                    writer.Write((long) 0);
                    writer.Write((long) 0);
                    writer.Write((long) 0);
                    writer.Write((long) 0);
                }

                // Offsets are keyed by OwnerID, so two outputs with the same OwnerID make Add
                // throw.
                Dictionary<int, long[]> channelOffsets = new Dictionary<int, long[]>(Output.Count);
                for (int i = 0; i < Output.Count; i++)
                {
                    // Get downstream output object
                    ChannelOutput output = Output[i] as ChannelOutput;

                    //WRITE FLOW ANALYSIS RESULT DATA
                    long loc41 = writer.BaseStream.Position - sectionStartPosition;

                    writer.Write(output.Qp.mMinY);
                    long loc42 = writer.BaseStream.Position - sectionStartPosition;

                    // Write ground information
                    writer.Write((int) output.GRND[0].x);
                    for (int p = 1; p <= (int) output.GRND[0].x; p++)
                    {
                        writer.Write(output.GRND[p].x);
                        writer.Write(output.GRND[p].y);
                    }

                    long loc43 = writer.BaseStream.Position - sectionStartPosition;

                    // Write subsection information
                    writer.Write(output.Qp.mnSubSec);
                    // The subsection arrays are 1-based, running from 1 to mnSubSec inclusive.
                    for (int p = 1; p <= output.Qp.mnSubSec; p++)
                    {
                        writer.Write(output.SubSec[p].ID);
                        writer.Write(output.SubSec[p].FromX);
                        writer.Write(output.SubSec[p].ThruX);
                        writer.Write(output.SubSec[p].N);
                        writer.Write(output.SubSec[p].Descr);
                    }

                    long loc44 = writer.BaseStream.Position - sectionStartPosition;

                    // Write extended x-section information
                    writer.Write(output.Qp.mnSubSec);
                    writer.Write(output.xSection.mnOthers);
                    for (int p = 1; p <= output.Qp.mnSubSec; p++)
                    {
                        for (int q = 1; q <= output.xSection.mnOthers; q++)
                        {
                            writer.Write(output.Othern[p, q].Elevation);
                            writer.Write(output.Othern[p, q].N);
                            writer.Write(output.Othern[p, q].Zone);
                        }
                    }

                    channelOffsets.Add(output.OwnerID, new long[] { loc41, loc42, loc43, loc44 });
                }

                // Save location and update length
                long end = writer.BaseStream.Position;
                long length = end - sectionStartPosition;
                writer.BaseStream.Seek(sectionStartPosition, SeekOrigin.Begin);
                // The length is written over the first eight bytes at the section start.
                writer.Write(length);

                // Rewrite offset table
                writer.BaseStream.Seek(offsetTable, SeekOrigin.Begin);
                // The rewrite follows Output order, so each ID is paired with its own offsets from
                // the dictionary.
                for (int i = 0; i < Output.Count; i++)
                {
                    writer.Write(Output[i].OwnerID);
                    long[] offsets = channelOffsets[Output[i].OwnerID];
                    for (int j = 0; j < offsets.Length; j++)
                    {
                        writer.Write(offsets[j]);
                    }
                }

                //Write stream pointer to end of scenaio result block
                writer.BaseStream.Seek(end, SeekOrigin.Begin);
            }
        }

        #endregion Instance Methods

        #region Instance Properties

        /// <summary>
        /// Gets the section version's identifier.
        /// </summary>
        public override int Version
        {
            get { return 1; }
        }

        #endregion Instance Properties
    }

    /// <summary>
    /// File section writer for storing standard channel output in a binary file format.
    /// </summary>
    public class StandardChannelFileSectionWriter : FileSectionWriterBase
    {
        #region Class Constructors & Destructor

        /// <summary>
        /// Initializes a new instance of the StandardChannelFileSectionWriter class.
        /// </summary>
        public StandardChannelFileSectionWriter()
            : base(OutputSectionType.Channels)
        {
        }

        #endregion Class Constructors & Destructor

        #region Instance Methods

        /// <summary>
        /// Stores the element's output data using the provided writer object.
        /// </summary>
        /// <param name="writer">Binary writer for the file.</param>
        /// <remarks>
        /// Ensures the stream remains at its current position once call completes.
        /// </remarks>
        public override void Write(BinaryWriter writer)
        {
            // Store position for writing length
            long sectionStartPosition = writer.BaseStream.Position;

            // Store where to move to for length
            writer.Write((long) 0);

            // Write Section Version
            writer.Write(Version);
            // Write Number of Channels
            writer.Write(Output.Count);

            // Each entry is an ID plus two offset slots, matching loc31 and loc32 below. The first
            // write stores ID, while the rewrite stores OwnerID.
            long offsetTable = writer.BaseStream.Position;
            // Write ID and Offsets
            for (int i = 0; i < Output.Count; i++)
            {
                writer.Write(Output[i].ID);
                writer.Write((long) 0);
                writer.Write((long) 0);
            }

            Dictionary<int, long[]> channelOffsets = new Dictionary<int, long[]>(Output.Count);
            for (int i = 0; i < Output.Count; i++)
            {
                // Get downstream output object
                ChannelOutput output = Output[i] as ChannelOutput;

                long loc31 = writer.BaseStream.Position - sectionStartPosition;

                // Elevations.Count sets the row count. Every other parallel list must hold at
                // least that many entries.
                int iFirstDimension = output.Elevations.Count;
                writer.Write(iFirstDimension);
                for (int j = 0; j < iFirstDimension; j++)
                {
                    writer.Write(output.Segments[j]);
                    writer.Write(output.TotalFlows[j]);
                    writer.Write(output.Elevations[j]);
                    writer.Write(output.ManningsDepths[j]);
                    writer.Write(output.SegmentNs[j]);
                    writer.Write(output.Flows[j]);
                    writer.Write(output.AverageVelocitys[j]);
                    writer.Write(output.Velocitys[j]);
                    writer.Write(output.Areas[j]);
                    writer.Write(output.TopWidths[j]);
                    writer.Write(output.WettedPerimeters[j]);
                    writer.Write(output.HydraulicDepths[j]);
                    writer.Write(output.FroudeNumbers[j]);
                }

                long loc32 = writer.BaseStream.Position - sectionStartPosition;

                //WRITE DEPTH/CROSSECTION RESULT DATA
                if (output.CrossSection != null)
                {
                    writer.Write(output.CrossSection.Count);
                    for (int j = 0; j < output.CrossSection.Count; j++)
                    {
                        writer.Write(output.CrossSection[j].Station);
                        writer.Write(output.CrossSection[j].Y);
                    }
                }
                else
                {
                    // A missing cross-section is stored as a zero count, so the reader sees an
                    // empty point list.
                    writer.Write(0);
                }

                // Keyed by OwnerID, so duplicate owners make Add throw.
                channelOffsets.Add(Output[i].OwnerID, new[] { loc31, loc32 });
            }

            // Save location and update length
            long end = writer.BaseStream.Position;
            long length = end - sectionStartPosition;
            writer.BaseStream.Seek(sectionStartPosition, SeekOrigin.Begin);
            // The length includes the 8-byte length field at the section start.
            writer.Write(length);

            // Rewrite offset table
            writer.BaseStream.Seek(offsetTable, SeekOrigin.Begin);
            for (int i = 0; i < Output.Count; i++)
            {
                writer.Write(Output[i].OwnerID);

                long[] offsets = channelOffsets[Output[i].OwnerID];
                for (int j = 0; j < offsets.Length; j++)
                {
                    writer.Write(offsets[j]);
                }
            }

            //Write stream pointer to end of scenaio result block
            writer.BaseStream.Seek(end, SeekOrigin.Begin);
        }

        #endregion Instance Methods

        #region Instance Properties

        /// <summary>
        /// Gets the section version's identifier.
        /// </summary>
        public override int Version
        {
            get { return 1; }
        }

        #endregion Instance Properties
    }

    public class ChannelsFileSectionWriter : FileSectionWriterBase
    {
        #region Private Properties

        private StandardChannelFileSectionWriter StandardChannelSectionWriter
        {
            get;
            set;
        }

        private IrregularChannelFileSectionWriter IrregularChannelSectionWriter
        {
            get;
            set;
        }

        #endregion

        #region Class Constructors & Destructor

        public ChannelsFileSectionWriter()
            : base(OutputSectionType.Channels)

        {
            StandardChannelSectionWriter = new StandardChannelFileSectionWriter();
            IrregularChannelSectionWriter = new IrregularChannelFileSectionWriter();

        }

        #endregion Class Constructors & Destructor

        #region Instance Methods

        public override void AddOutput(IHHOutputElement output)
        {
            ChannelOutput channelOutput = output as ChannelOutput;

            StandardChannelSectionWriter.AddOutput(output);
            // Every channel goes to the standard writer. Only channels of type 5 also go to the
            // irregular writer.
            if (channelOutput.Qp != null && channelOutput.Qp.mChanType == 5)
            {
                this.IrregularChannelSectionWriter.AddOutput(output);
            }

            base.AddOutput(output);
        }

      /// <summary>
      /// Stores the element's output data using the provided writer object.
      /// </summary>
      /// <param name="writer">Binary writer for the file.</param>
      /// <remarks>
      /// Ensures the stream remains at its current position once call completes.
      /// </remarks>
      public override void Write(BinaryWriter writer)
      {
         // Store position for writing length
         long sectionStartPosition = writer.BaseStream.Position;

         // Write Section Version
         writer.Write(Version);

         // Write Number of Channel Sections
         writer.Write(Output.Count);

         if (Output.Count > 0)
         {
            long offsetTable = writer.BaseStream.Position;

            // Write ID and Offsets
            writer.Write(0L);
            // These two slots receive the offsets of the standard and irregular sub-sections,
            // relative to this section's start.
            writer.Write(0L);

            List<IChannelSectionDefinition> channelSectionDefinitions = new List<IChannelSectionDefinition>(Output.Count);

            for (int i = 0; i < Output.Count; i++)
            {
               // Get downstream output object
               ChannelOutput output = Output[i] as ChannelOutput;

               int chanType = 0;

               if (output.Qp != null)
                  chanType = output.Qp.mChanType;

               IChannelSectionDefinition channelSectionDefinition = new ChannelSectionDefinition(chanType, 
                                                                                                 output.FileSectionDefinition.ModelingElementType, 
                                                                                                 output.FileSectionDefinition.ElementTypeID,
                                                                                                 output.FileSectionDefinition.OwnerID, 
                                                                                                 output.FileSectionDefinition.ID);

               channelSectionDefinitions.Add(channelSectionDefinition);

               // A definition record is written per channel, so a reader can see each channel's
               // type and identity before seeking into the sub-sections.
               writer.Write(channelSectionDefinition.mChanType);
               writer.Write(channelSectionDefinition.ModelingElementType);
               writer.Write(channelSectionDefinition.ElementTypeID);
               writer.Write(channelSectionDefinition.OwnerID);
               writer.Write(channelSectionDefinition.ID);
            }

            long loc1 = writer.BaseStream.Position - sectionStartPosition;
            // Both sub-writers leave the stream at their own end, so the second sub-section
            // follows the first directly.
            StandardChannelSectionWriter.Write(writer);

            long loc2 = writer.BaseStream.Position - sectionStartPosition;
            IrregularChannelSectionWriter.Write(writer);

            // Save location
            long end = writer.BaseStream.Position;

            // The slots are patched only after both sub-sections are written, because their start
            // positions are unknown until then.
            writer.BaseStream.Seek(offsetTable, SeekOrigin.Begin);
            writer.Write(loc1);
            writer.Write(loc2);


            //Write stream pointer to end of scenaio result block
            writer.BaseStream.Seek(end, SeekOrigin.Begin);
         }
      }

        #endregion Instance Methods

        #region Instance Properties

        /// <summary>
        /// Gets the section version's identifier.
        /// </summary>
        public override int Version
        {
            get { return 1; }
        }

        #endregion Instance Properties
    }
}
