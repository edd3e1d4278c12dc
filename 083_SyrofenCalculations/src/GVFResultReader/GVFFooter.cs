/*
 * Locates the start of each result section in a GVF output file by reading 8-byte offsets stored
 * in a trailer at the end of the file. Each property seeks the shared FileStream to FileLength,
 * less a 4-byte tail, less a whole number of 8-byte slots. It reads one Int64 there through
 * BinaryReader and caches it in a field that starts at -1. The slot chosen depends on
 * OutputReader.Header.VersionNumber, so the header must be readable before any offset is
 * requested. Every uncached getter moves the shared stream position, so other readers of that
 * stream must seek again before they read.
 */
using System.IO;
using Syrofen.Calculations.StormSewer.OutputReader;


namespace Syrofen.Calculations.GVFResultReader
{
    /// <summary>
    /// Adds gutter, catchment and lateral offsets to the base footer and overrides the node and
    /// boundary node offsets for newer versions. For version 217 and later the slots, counted back
    /// from the 4-byte tail, are: 17 node, 16 extended node, 15 gutter, 14 extended gutter, 13
    /// boundary node, 12 extended boundary node, 11 catchment, 10 extended catchment and 9
    /// laterals. Versions 211 to 216 move each of the first eight one slot nearer the tail.
    /// </summary>
    public class GVFFooter : GravityOutputFooterReader
    {
        #region Members
        /// <summary>
        /// The offset position for the gutter dynamic results
        /// </summary>
        private long m_gutterDynamicOffset = -1;
        /// <summary>
        /// The offset position for the extended gutter results
        /// </summary>
        private long m_extendedGutterOffset = -1;
        /// <summary>
        /// The offset position for the Catchment Dynamic results
        /// </summary>
        private long m_catchmentDynamicOffset = -1;
        /// <summary>
        /// The offset position for Laterals
        /// </summary>
        private long m_LateralsDynamicOffset = -1;        
        /// <summary>
        /// The offset position for the extended catchment results
        /// </summary>
        private long m_extendedCatchmentOffset = -1;
        /// <summary>
        /// The offset position for the extended results
        /// </summary>
        private long m_extendedNodeDynamicOffset = -1;
        /// <summary>
        /// The offset position for the  results
        /// </summary>
        private long m_NodeDynamicOffset = -1;
        /// <summary>
        /// Cached boundary and extended boundary node offsets, where -1 means not yet read. For
        /// versions before 211 their getters return the base value without storing it here, so the
        /// base is asked again on every access.
        /// </summary>
        private long m_BoundaryNodeDynamicOffset = -1;
        private long m_ExtendedBoundaryNodeDynamicOffset = -1;

        #endregion

        #region Constructor
        /// <summary>
        /// The getters below rely on the FileStream, BinaryReader, FileLength and OutputReader
        /// members set up through this base constructor.
        /// </summary>
        public GVFFooter(FileStream fileStream, GVFOutputReader outputReader)
            : base(fileStream, outputReader) { }
        #endregion

        #region Overridde properties
        /// <summary>
        /// DynamicOffset is the offset number of the file for
        /// the dynamic output in the output file
        /// </summary>
        public override long NodeDynamicOffset
        {
            get
            {
                // -1 marks an unread value. A file that really stores -1 in this slot is therefore
                // read again on every access.
                if (m_NodeDynamicOffset == -1)
                {
                    if (OutputReader.Header.VersionNumber >= 217)
                    {
                        // Example: for a version 217 file of 10,000 bytes, this seeks to 10000 - 4
                        // - 17*8 = 9860 and reads the eight bytes there.
                        FileStream.Seek(FileLength - (FOURBYTES) - (17 * EIGHTBYTES), SeekOrigin.Begin);
                        m_NodeDynamicOffset = BinaryReader.ReadInt64();

                    }
                    else if (OutputReader.Header.VersionNumber >= 211)
                    {
                        FileStream.Seek(FileLength - (FOURBYTES) - (16 * EIGHTBYTES), SeekOrigin.Begin);
                        m_NodeDynamicOffset = BinaryReader.ReadInt64();

                    }
                    else if (OutputReader.Header.VersionNumber >= 208)
                    {
                        // Versions 208 to 210 keep the node offset 14 slots back, two slots nearer
                        // the tail than version 211 and later.
                        FileStream.Seek(FileLength - (FOURBYTES) - (14 * EIGHTBYTES), SeekOrigin.Begin);
                        m_NodeDynamicOffset = BinaryReader.ReadInt64();

                    }
                    else
                    {
                        // Versions before 208 take the base footer's value, which is then cached
                        // in the field like a value read from the file.
                        m_NodeDynamicOffset = base.NodeDynamicOffset;
                    }
                }
                return m_NodeDynamicOffset;
            }
        }


        /// <summary>
        /// Extended Result base offset number for extened dynamic results
        /// </summary>
        public override long ExtendedNodeDynamicOffset
        {
            get
            {
                if (m_extendedNodeDynamicOffset == -1)
                {
                    if (OutputReader.Header.VersionNumber >= 217)
                    {
                        // For each version, the extended node slot lies one slot nearer the tail
                        // than NodeDynamicOffset: 16 vs 17, 15 vs 16 and 13 vs 14.
                        FileStream.Seek(FileLength - (FOURBYTES) - (16 * EIGHTBYTES), SeekOrigin.Begin);
                        m_extendedNodeDynamicOffset = BinaryReader.ReadInt64();

                    }
                    else if (OutputReader.Header.VersionNumber >= 211)
                    {
                        FileStream.Seek(FileLength - (FOURBYTES) - (15 * EIGHTBYTES), SeekOrigin.Begin);
                        m_extendedNodeDynamicOffset = BinaryReader.ReadInt64();

                    }
                    else if (OutputReader.Header.VersionNumber >= 208)
                    {
                        FileStream.Seek(FileLength - (FOURBYTES) - (13 * EIGHTBYTES), SeekOrigin.Begin);
                        m_extendedNodeDynamicOffset = BinaryReader.ReadInt64();

                    }
                    else
                    {
                        m_extendedNodeDynamicOffset = base.ExtendedNodeDynamicOffset;
                    }
                }
                return m_extendedNodeDynamicOffset;
            }
        }

        public override long BoundaryNodeDynamicOffset
        {
            get
            {
                if (m_BoundaryNodeDynamicOffset == -1)
                {
                    long offSet = 0;
                    if (OutputReader.Header.VersionNumber >= 217)
                    {
                        // Version 217 reads slot 13, which is four slots nearer the tail than the
                        // node offset's slot 17.
                        offSet = FileLength - (FOURBYTES) - (13 * EIGHTBYTES);
                        FileStream.Seek(offSet, SeekOrigin.Begin);
                        m_BoundaryNodeDynamicOffset = BinaryReader.ReadInt64();

                    }
                    else if (OutputReader.Header.VersionNumber >= 211)
                    {
                        offSet = FileLength - (FOURBYTES) - (12 * EIGHTBYTES);
                        FileStream.Seek(offSet , SeekOrigin.Begin);
                        m_BoundaryNodeDynamicOffset = BinaryReader.ReadInt64();

                    }
                    else
                    {
                        // Below 211 the base value is returned at once and
                        // m_BoundaryNodeDynamicOffset stays -1, so this branch runs on every call.
                        return base.BoundaryNodeDynamicOffset;
                    }
                }
                return m_BoundaryNodeDynamicOffset;
            }
        }


        /// <summary>
        /// Extended Result base offset number for extened dynamic results
        /// </summary>
        public override long ExtendedBoundaryNodeDynamicOffset
        {
            get
            {
                if (m_ExtendedBoundaryNodeDynamicOffset == -1)
                {
                    long offSet = 0;
                    if (OutputReader.Header.VersionNumber >= 217)
                    {
                        // For each version, the extended boundary slot lies one slot nearer the
                        // tail than BoundaryNodeDynamicOffset: 12 vs 13 and 11 vs 12.
                        offSet = FileLength - (FOURBYTES) - (12 * EIGHTBYTES); 
                        FileStream.Seek(offSet, SeekOrigin.Begin);
                        m_ExtendedBoundaryNodeDynamicOffset = BinaryReader.ReadInt64();

                    }
                    else if (OutputReader.Header.VersionNumber >= 211)
                    {
                        offSet = FileLength - (FOURBYTES) - (11 * EIGHTBYTES);
                        FileStream.Seek(offSet, SeekOrigin.Begin);
                        m_ExtendedBoundaryNodeDynamicOffset = BinaryReader.ReadInt64();

                    }
                    else
                    {
                        // Like the boundary getter, this returns the base value without caching it
                        // for versions below 211.
                        return base.ExtendedBoundaryNodeDynamicOffset;
                    }
                }
                return m_ExtendedBoundaryNodeDynamicOffset;
            }
        }

        #endregion Overridde properties

        #region GVFEngine properties

        public long GutterDynamicOffset
        {
            get
            {
                if (m_gutterDynamicOffset == -1)
                {
                    // Unlike the node getters, this getter only picks the slot inside the branches
                    // and does a single seek and read afterwards.
                    long offSet = 0;
                    if (OutputReader.Header.VersionNumber >= 217)
                    {
                        offSet = FileLength - (FOURBYTES) - (15 * EIGHTBYTES);
                    }
                    else if (OutputReader.Header.VersionNumber >= 211)
                    {
                        offSet = FileLength - (FOURBYTES) - (14 * EIGHTBYTES);
                    }
                    else
                    {
                        // Any version below 211 lands here, so slot 12 is read even for files
                        // older than 208.
                        offSet = FileLength - (FOURBYTES) - (12 * EIGHTBYTES); 
                    }
                    FileStream.Seek(offSet, SeekOrigin.Begin);
                    m_gutterDynamicOffset = BinaryReader.ReadInt64();
                }
                return m_gutterDynamicOffset;
            }
        }

        /// <summary>
        /// Extended Result base offset number for extened dynamic results
        /// </summary>
        public long ExtendedGutterDynamicOffset
        {
            get
            {
                if (m_extendedGutterOffset == -1)
                {
                    long offSet = 0;
                    if (OutputReader.Header.VersionNumber >= 217)
                    {
                        offSet = FileLength - (FOURBYTES) - (14 * EIGHTBYTES);
                    }
                    else if (OutputReader.Header.VersionNumber >= 211)
                    {
                        offSet = FileLength - (FOURBYTES) - (13 * EIGHTBYTES);
                    }
                    else
                    {
                        // Versions below 211 read slot 11, one slot nearer the tail than the
                        // gutter slot 12.
                        offSet = FileLength - (FOURBYTES) - (11 * EIGHTBYTES);
                    }
                    FileStream.Seek(offSet, SeekOrigin.Begin);
                    m_extendedGutterOffset = BinaryReader.ReadInt64();
                }
                return m_extendedGutterOffset;
            }
        }

        public long LateralsDynamicOffset
        {
            get
            {
                if (m_LateralsDynamicOffset == -1)
                {
                    {
                        // The laterals slot is 9 whatever the file version, because no version
                        // check is made here.
                        FileStream.Seek(FileLength - (FOURBYTES) - (9 * EIGHTBYTES), SeekOrigin.Begin);
                        m_LateralsDynamicOffset = BinaryReader.ReadInt64();
                    }

                }
                return m_LateralsDynamicOffset;
            }
        }

        /// <summary>
        /// The Catchment Dynamic offset
        /// </summary>
        /// 
        public long CatchmentDynamicOffset
        {
            get
            {
                if (m_catchmentDynamicOffset == -1)
                {
                    long offSet = 0;
                    if (OutputReader.Header.VersionNumber >= 217)
                    {
                        offSet = FileLength - (FOURBYTES) - (11 * EIGHTBYTES);
                    }
                    else
                    {
                        // Every version below 217 reads slot 10.
                        offSet = FileLength - (FOURBYTES) - (10 * EIGHTBYTES);
                    }
                    FileStream.Seek(offSet, SeekOrigin.Begin);
                    m_catchmentDynamicOffset = BinaryReader.ReadInt64();
                }
                return m_catchmentDynamicOffset;
            }
        }

        /// <summary>
        /// Extended Result base offset number for extened Catchment results
        /// </summary>
        public long ExtendedCatchmentDynamicOffset
        {
            get
            {
                if (m_extendedCatchmentOffset == -1)
                {
                    long offSet = 0;
                    if (OutputReader.Header.VersionNumber >= 217)
                    {
                        // The extended catchment slot lies one slot nearer the tail than the
                        // catchment slot: 10 for 217 and later, 9 otherwise.
                        offSet = FileLength - (FOURBYTES) - (10 * EIGHTBYTES);
                    }
                    else
                    {
                        offSet = FileLength - (FOURBYTES) - (9 * EIGHTBYTES);
                    }
                    FileStream.Seek(offSet, SeekOrigin.Begin);
                    m_extendedCatchmentOffset = BinaryReader.ReadInt64();
                }
                return m_extendedCatchmentOffset;
            }
        }
        #endregion
    }
}
