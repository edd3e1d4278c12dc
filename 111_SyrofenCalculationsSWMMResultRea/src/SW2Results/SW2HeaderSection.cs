/*
 * Reads the opening block of an SW2 result file once the shared stream is handed in, and exposes
 * each value as a read-only property. It first compares the magic number at offset 0 with the one
 * in the last four bytes of the file. Only when they match does it read the counts, flags,
 * methods, times and element counts that follow the version. The stream's position is left
 * wherever the last read stops, so other sections must seek before they read. EndOfHeaderOffset
 * tells where the block ends.
 */
using System.IO;

namespace Syrofen.Calculations.SWMMResultReader.SW2Results
{
    /// <summary>
    /// The opening block of an SW2 result file, each value 4 bytes unless said otherwise: the magic
    /// number, the version, the numbers of nodes, links and catchments; eight run flags (rainfall
    /// runoff, RDII, snow melt, groundwater, flow routing, water quality, ponding, variable time
    /// step; non-zero is true); the pollutant count, infiltration method, flow routing method,
    /// maximum trials and thread count; ten 8-byte numbers (start date and time, stop date and
    /// time, antecedent dry days, report, wet, dry and routing steps, head tolerance); then the
    /// numbers of pumps, conduits, orifices, weirs and outlets and of junctions, outfalls, storage
    /// units and dividers. Like SWMM's own output the file also ends with the magic number.
    /// </summary>
    public class SW2HeaderSection : ResultReaderBase, ISW2HeaderSection
    {
        public SW2HeaderSection()
            : base(0)
        {
        }

        /// <summary>
        /// The reads happen here rather than in the constructor because the stream is only
        /// available once it is handed in. The base call creates the BinaryReader that every read
        /// below uses.
        /// </summary>
        public override void SetStream(Stream fileStream)
        {
            base.SetStream(fileStream);

            // The start is sought explicitly, since the stream is shared and another section may
            // have moved it.
            Seek(0);
            _MagicNumber = m_BinaryReader.ReadInt32();
            _Version = m_BinaryReader.ReadInt32();
            // Jumping to the last four bytes moves the stream, so the reads after the check have
            // to seek back.
            m_BinaryReader.BaseStream.Seek(-4, SeekOrigin.End);
            _MagicNumberFooter = m_BinaryReader.ReadInt32();
            // What follows the version of a file of another kind means nothing.
            if (_MagicNumber != _MagicNumberFooter)
            {
                // On a mismatch the method returns with only the two magic numbers and the version
                // set. Every other property keeps its default of zero or false.
                return;
            }

            // Offset 8 is just past the magic number and the version, two 4-byte integers.
            Seek(8);
            _NumberOfNodes = m_BinaryReader.ReadInt32();
            _NumberOfLinks = m_BinaryReader.ReadInt32();
            _NumberOfCatchments = m_BinaryReader.ReadInt32();

            // Each flag takes a whole 4-byte integer, so the eight flags span 32 bytes.
            _HasRainfallRunoff = ReadFlag();
            _HasRDII = ReadFlag();
            _HasSnowMelt = ReadFlag();
            _HasGroundWater = ReadFlag();
            _HasFlowRouting = ReadFlag();
            _HasWQ = ReadFlag();
            _AllowsPonding = ReadFlag();
            _HasVarTimeStep = ReadFlag();

            // The pollutant count and the method codes are kept as plain integers; nothing here
            // maps them to names.
            _PollutantCount = m_BinaryReader.ReadInt32();
            _InfiltrationMethod = m_BinaryReader.ReadInt32();
            _FlowRouteMethod = m_BinaryReader.ReadInt32();
            _MaxTrials = m_BinaryReader.ReadInt32();
            _ThreadCount = m_BinaryReader.ReadInt32();

            // These ten values are read as raw 8-byte doubles; no conversion to dates or times is
            // done here.
            _StartDate = m_BinaryReader.ReadDouble();
            _StartTime = m_BinaryReader.ReadDouble();
            _StopDate = m_BinaryReader.ReadDouble();
            _StopTime = m_BinaryReader.ReadDouble();
            _StartDryDays = m_BinaryReader.ReadDouble();
            _ReportStep = m_BinaryReader.ReadDouble();
            _WetStep = m_BinaryReader.ReadDouble();
            _DryStep = m_BinaryReader.ReadDouble();
            _RouteStep = m_BinaryReader.ReadDouble();
            _HeadTol = m_BinaryReader.ReadDouble();

            // The link counts by kind come before the node counts by kind, and reading them in
            // another order would swap the values.
            _PumpCount = m_BinaryReader.ReadInt32();
            _ConduitCount = m_BinaryReader.ReadInt32();
            _OrificeCount = m_BinaryReader.ReadInt32();
            _WeirCount = m_BinaryReader.ReadInt32();
            _OutletCount = m_BinaryReader.ReadInt32();

            _JunctionCount = m_BinaryReader.ReadInt32();
            _OutfallCount = m_BinaryReader.ReadInt32();
            _StorageCount = m_BinaryReader.ReadInt32();
            _DividerCount = m_BinaryReader.ReadInt32();
        }

        /// <summary>
        /// Any non-zero integer counts as true, so 1 and -1 both give true and only 0 gives false.
        /// </summary>
        private bool ReadFlag()
        {
            return m_BinaryReader.ReadInt32() != 0;
        }

        /// <summary>
        /// The size is fixed, and it is the same whether or not the early return was taken.
        /// </summary>
        public override long ByteSize
        {
            get { return BYTE_SIZE; }
        }

        /// <summary>
        /// With a begin offset of 0 this is 188, the first byte after the block.
        /// </summary>
        public long EndOfHeaderOffset
        {
            get { return ByteEndOffSet; }
        }

        public int MagicNumber { get { return _MagicNumber; } }
        public int MagicNumberFooter { get { return _MagicNumberFooter; } }
        public int Version { get { return _Version; } }
        public int NumberOfNodes { get { return _NumberOfNodes; } }
        public int NumberOfLinks { get { return _NumberOfLinks; } }
        public int NumberOfCatchments { get { return _NumberOfCatchments; } }

        /// <summary>
        /// These properties only pass on what SetStream read. They hold their defaults until it has
        /// run, or when the magic numbers differ.
        /// </summary>
        public bool HAS_RAINFALL_RUNOFF { get { return _HasRainfallRunoff; } }
        public bool HAS_RDII { get { return _HasRDII; } }
        public bool HAS_SNOW_MELT { get { return _HasSnowMelt; } }
        public bool HAS_GROUND_WATER { get { return _HasGroundWater; } }
        public bool HAS_FLOW_ROUTING { get { return _HasFlowRouting; } }
        public bool HAS_WQ { get { return _HasWQ; } }
        public bool ALLOWS_PONDING { get { return _AllowsPonding; } }
        public bool HAS_VAR_TIME_STEP { get { return _HasVarTimeStep; } }
        public int POLLUTANT_COUNT { get { return _PollutantCount; } }
        public int INFILTRATION_METHOD { get { return _InfiltrationMethod; } }
        public int FLOW_ROUTE_METHOD { get { return _FlowRouteMethod; } }
        public int MAX_TRIALS { get { return _MaxTrials; } }
        public int THREAD_COUNT { get { return _ThreadCount; } }

        public double START_DATE { get { return _StartDate; } }
        public double START_TIME { get { return _StartTime; } }
        public double STOP_DATE { get { return _StopDate; } }
        public double STOP_TIME { get { return _StopTime; } }
        public double START_DRY_DAYS { get { return _StartDryDays; } }
        public double REPORT_STEP { get { return _ReportStep; } }
        public double WET_STEP { get { return _WetStep; } }
        public double DRY_STEP { get { return _DryStep; } }
        public double ROUTE_STEP { get { return _RouteStep; } }
        public double HEAD_TOL { get { return _HeadTol; } }

        public int PumpCount { get { return _PumpCount; } }
        public int ConduitCount { get { return _ConduitCount; } }
        public int OrificeCount { get { return _OrificeCount; } }
        public int WeirCount { get { return _WeirCount; } }
        public int OutletCount { get { return _OutletCount; } }

        public int JunctionCount { get { return _JunctionCount; } }
        public int OutfallCount { get { return _OutfallCount; } }
        public int StorageCount { get { return _StorageCount; } }
        public int DividerCount { get { return _DividerCount; } }

        int _MagicNumber;
        int _MagicNumberFooter;
        int _Version;
        int _NumberOfNodes;
        int _NumberOfLinks;
        int _NumberOfCatchments;
        bool _HasRainfallRunoff;
        bool _HasRDII;
        bool _HasSnowMelt;
        bool _HasGroundWater;
        bool _HasFlowRouting;
        bool _HasWQ;
        bool _AllowsPonding;
        bool _HasVarTimeStep;
        int _PollutantCount;
        int _InfiltrationMethod;
        int _FlowRouteMethod;
        int _MaxTrials;
        int _ThreadCount;
        double _StartDate;
        double _StartTime;
        double _StopDate;
        double _StopTime;
        double _StartDryDays;
        double _ReportStep;
        double _WetStep;
        double _DryStep;
        double _RouteStep;
        double _HeadTol;
        int _PumpCount;
        int _ConduitCount;
        int _OrificeCount;
        int _WeirCount;
        int _OutletCount;
        int _JunctionCount;
        int _OutfallCount;
        int _StorageCount;
        int _DividerCount;

        /// <summary>
        /// 18 four-byte values, ten eight-byte values and 9 four-byte counts.
        /// </summary>
        const int BYTE_SIZE = 18 * 4 + 10 * 8 + 9 * 4;
    }
}
