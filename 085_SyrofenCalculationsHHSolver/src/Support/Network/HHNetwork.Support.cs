/*
 * Defines the value types the network solver passes around: compute-network settings, per-channel
 * and per-link state, pond and infiltration state, pond volume table rows and channel section
 * records. Because they are structs, assigning one copies its fields, but array and header fields
 * still point at the same objects; the Clone methods give copies of their own where such fields
 * exist. ICPRlinkType nests four ICPRchanType values and one InfiltType, and its Initialize and
 * Clone work by calling theirs. The channel section records write and read a fixed sequence of
 * fields at an absolute stream offset, so each Read must keep its Write's order.
 */
using System;
using System.Diagnostics;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Network;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Support.Network
{
    /// <summary>
    /// The debugger view shows the time window, loop count and hydrograph step, in that order.
    /// </summary>
    [DebuggerDisplayAttribute("{ICPRtimeStart}; {ICPRtimeStep}; {ICPRtimeEnd}; {ICPRloops}; {tHYGstep}")]
    public struct ComputeNetType : ICloneable<ComputeNetType>
    {
        public IDataHeader Network;
        public IDataHeader FormHYGout;

        // Hydrograph Setup
        public Int32 ICPRloops;
        public double ICPRtimeEnd;
        public Double ICPRtimeStart;
        public Double ICPRtimeStep;
        public Double ICPRtolE;
        public Double ICPRtolQ;
        public Double ICPRtolQmax;
        /// <summary>
        /// ReadGlobalNetworkVariables in HHNetwork does not set this field or the two that follow,
        /// yet Clone copies all three.
        /// </summary>
        public Int32 ICPRtotalOrds;
        public Int32 NetStormsCustom;
        public Int32 NetStormsGlobal;
        public Double tHYGstep;
        public Boolean UseTruncation;
        public bool StoreHydrographs;       // true -> store the HG, false -> null HG
        public double MinimumTc;


        /// <summary>
        /// A null header stays null in the copy, while a non-null one is cloned so the copy does
        /// not share the header object; every other field is a value and is copied directly.
        /// </summary>
        public ComputeNetType Clone()
        {
            ComputeNetType c = new ComputeNetType();
            if (Network != null)
                c.Network = Network.Clone();

            if (FormHYGout != null)
                c.FormHYGout = FormHYGout.Clone();

            c.ICPRloops = ICPRloops;
            c.ICPRtimeEnd = ICPRtimeEnd;
            c.ICPRtimeStart = ICPRtimeStart;
            c.ICPRtimeStep = ICPRtimeStep;
            c.ICPRtolE = ICPRtolE;
            c.ICPRtolQ = ICPRtolQ;
            c.ICPRtolQmax = ICPRtolQmax;
            c.ICPRtotalOrds = ICPRtotalOrds;
            c.NetStormsCustom = NetStormsCustom;
            c.NetStormsGlobal = NetStormsGlobal;
            c.tHYGstep = tHYGstep;
            c.UseTruncation = UseTruncation;
            c.StoreHydrographs = StoreHydrographs;
            c.MinimumTc = MinimumTc;
            return c;
        }
    }

    /// <summary>
    /// A default instance, as made by new ICPRchanType(), has null arrays, so indexing them needs
    /// New() or Initialize() first.
    /// </summary>
    [DebuggerDisplay("{WSelev}; {Flow}; {Volume}")]
    public struct ICPRchanType : IInitializer, ICloneable<ICPRchanType>
    {
        public Double Flow;
        public Double Infiltration;
        public Double WSelev;
        public Double Volume;
        public Double VolumeChange;
        public Double ErrorQ;

        // ***  Link (Channel) Variables ***
        public Double[] Kcoeff;
        public Double[] Khead;
        public Double[] SegFlow;
        public Double[] Wp;
        public Double[] R;
        public Double[] Area;
        public Double[] Velocity;

        /// <summary>
        /// Returns an instance whose seven arrays are already allocated with four zeroed slots
        /// each.
        /// </summary>
        public static ICPRchanType New()
        {
            ICPRchanType c = new ICPRchanType();
            c.Initialize();
            return c;
        }

        /// <summary>
        /// Replaces all seven arrays with new zeroed four-element ones, discarding earlier values;
        /// as a struct method it changes only the variable it is called on, so calling it on a copy
        /// leaves the original untouched.
        /// </summary>
        public void Initialize()
        {
            Kcoeff = new Double[4];
            Khead = new Double[4];
            SegFlow = new Double[4];
            Wp = new Double[4];
            R = new Double[4];
            Area = new Double[4];
            Velocity = new Double[4];
        }

        public ICPRchanType Clone()
        {
            // New() allocates fresh four-element arrays, but the assignments below replace them
            // with copies of this instance's arrays.
            ICPRchanType c = New();
            c.Flow = Flow;
            c.Infiltration = Infiltration;
            c.WSelev = WSelev;
            c.Volume = Volume;
            c.VolumeChange = VolumeChange;
            c.ErrorQ = ErrorQ;
            // The channel arrays are copied, so the clone does not share them with this
            // instance and writes through either one stay separate.
            c.Kcoeff = CopyArray(Kcoeff);
            c.Khead = CopyArray(Khead);
            c.SegFlow = CopyArray(SegFlow);
            c.Wp = CopyArray(Wp);
            c.R = CopyArray(R);
            c.Area = CopyArray(Area);
            c.Velocity = CopyArray(Velocity);
            return c;
        }

        /// <summary>
        /// Array.Clone gives a new array of the same length; since the elements are doubles the
        /// values themselves are copied, e.g. a four-slot source yields a separate four-slot array
        /// with the same numbers.
        /// </summary>
        private static Double[] CopyArray(Double[] source)
        {
            // A null source stays null, so cloning an instance that was never initialized keeps
            // its arrays unallocated instead of throwing.
            return source == null ? null : (Double[])source.Clone();
        }

    }

    /// <summary>
    /// Bundles a link number, three hygNum values, the infiltration settings and four channel
    /// states, two named T1 and two T2.
    /// </summary>
    [DebuggerDisplay("{LinkNum}; {ICPRhygNumUS}; {ICPRhygNumDS}")]
    public struct ICPRlinkType : IInitializer, ICloneable<ICPRlinkType>
    {
        public Int32 LinkNum;
        public Int32 ICPRhygNumUS;
        public Int32 ICPRhygNumDS;
        public Int32 ICPRhygNumInf;
        public InfiltType INF;
        public ICPRchanType T1us;
        public ICPRchanType T1ds;	// Initial (Start) HY ds
        public ICPRchanType T2us;
        public ICPRchanType T2ds;	// Final HY ds

        /// <summary>
        /// The calls go straight to the fields, so the stored channel states are changed in place;
        /// INF and the number fields are left as they were.
        /// </summary>
        public void Initialize()
        {
            T1us.Initialize();
            T1ds.Initialize();
            T2us.Initialize();
            T2ds.Initialize();
        }

        /// <summary>
        /// Unlike ICPRchanType.Clone, nested values are cloned one by one, and each nested array is
        /// copied through ICPRchanType.Clone.
        /// </summary>
        public ICPRlinkType Clone()
        {
            // The number fields are plain copies; INF has only value fields, so its Clone gives
            // the same result as copying it.
            return new ICPRlinkType
            {
                LinkNum = LinkNum,
                ICPRhygNumUS = ICPRhygNumUS,
                ICPRhygNumDS = ICPRhygNumDS,
                ICPRhygNumInf = ICPRhygNumInf,
                INF = INF.Clone(),
                T1us = T1us.Clone(),
                T1ds = T1ds.Clone(),
                T2us = T2us.Clone(),
                T2ds = T2ds.Clone()
            };
        }

    }

    [DebuggerDisplay("{WSelev}; {Inflow}; {Outflow}")]
    public struct ICPRpondType : ICloneable<ICPRpondType>
    {
        public Double Inflow;
        public Double Infiltration;
        public Double Outflow;
        public Double WSelev;
        public Double Volume;
        public Double StPlusQ;
        public Double ErrorQ;

        /// <summary>
        /// Every field is a double, so Clone returns the same result as assigning the struct to
        /// another variable.
        /// </summary>
        public ICPRpondType Clone()
        {
            return new ICPRpondType
            {
                Inflow = Inflow,
                Infiltration = Infiltration,
                Outflow = Outflow,
                WSelev = WSelev,
                Volume = Volume,
                StPlusQ = StPlusQ,
                ErrorQ = ErrorQ
            };
        }
    }

    [DebuggerDisplay("{StartWSelev}")]
    public struct InfiltType : ICloneable<InfiltType>
    {
        public Int32 StartWStype;
        public Double StartWSelev;
        public Double PondStartVol;
        public Double PondStartFlow;
        public Double InfiltStartFlow;
        public Int32 InfiltHasAreas;
        public Int32 InfiltType_Renamed;
        public Double InfiltDepthTime;
        public Double InfiltVolTime;
        public Double InfiltK;
        public Double InfiltKexp;

        /// <summary>
        /// All eleven fields are numbers, so this field-by-field copy gives the same result as a
        /// plain struct assignment.
        /// </summary>
        public InfiltType Clone()
        {
            return new InfiltType
            {
                StartWStype = StartWStype,
                StartWSelev = StartWSelev,
                PondStartVol = PondStartVol,
                PondStartFlow = PondStartFlow,
                InfiltStartFlow = InfiltStartFlow,
                InfiltHasAreas = InfiltHasAreas,
                InfiltType_Renamed = InfiltType_Renamed,
                InfiltDepthTime = InfiltDepthTime,
                InfiltVolTime = InfiltVolTime,
                InfiltK = InfiltK,
                InfiltKexp = InfiltKexp
            };
        }
    }
}

namespace Syrofen.Calculations.HHSolver.Support.Hydraulics.Volumes
{
    // Pond volume types
    [DebuggerDisplay("Elevation: {Elev}; Volume:  {VolumeSum}")]
    public struct PondVolumeType : ICloneable<PondVolumeType>
    {
        public Double Elev;
        public Double Planimeter;
        public Double Area;
        public Double AreaAvg;
        public Double VolumeSum;
        public Double VolumeIncr;
        public Boolean Interp;
        public Double VoidSpace;

        /// <summary>
        /// Every field is a value type, so this copy equals a plain struct assignment.
        /// </summary>
        public PondVolumeType Clone()
        {
            return new PondVolumeType
            {
                Elev = Elev,
                Planimeter = Planimeter,
                Area = Area,
                AreaAvg = AreaAvg,
                VolumeSum = VolumeSum,
                VolumeIncr = VolumeIncr,
                Interp = Interp,
                VoidSpace = VoidSpace
            };
        }
    }
}

namespace Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels
{
    /// <summary>
    /// Channel Section types
    /// </summary>
    [DebuggerDisplay("X: {x}; Y: {y}")]
    public struct GroundType : IWriteable, IReadable
    {
        public Double x;         //  Station
        public Double y;         //  Elevation

        #region IWriteable Members
        /// <summary>
        /// Seeks to the absolute byte offset first, then writes x and y as two 8-byte doubles, e.g.
        /// location 32 fills bytes 32 through 47; Read below expects the same order.
        /// </summary>
        public void Write(System.IO.BinaryWriter writer, long location)
        {
            writer.BaseStream.Seek(location, System.IO.SeekOrigin.Begin);
            writer.Write(x);
            writer.Write(y);
        }
        #endregion

        #region IReadable Members
        public void Read(System.IO.BinaryReader reader, long location)
        {
            // Reads x before y to mirror Write; reading past the end of the stream throws
            // EndOfStreamException.
            reader.BaseStream.Seek(location, System.IO.SeekOrigin.Begin);
            x = reader.ReadDouble();
            y = reader.ReadDouble();
        }
        #endregion
    }

    /// <summary>
    /// Stored as three 8-byte doubles, 24 bytes per record, in the order Elevation, N, Zone for
    /// both Write and Read.
    /// </summary>
    public struct OthernType : IReadable, IWriteable
    {
        public double Elevation;
        public double N;
        public double Zone;

        #region IWriteable Members
        public void Write(System.IO.BinaryWriter writer, long location)
        {
            writer.BaseStream.Seek(location, System.IO.SeekOrigin.Begin);
            writer.Write(Elevation);
            writer.Write(N);
            writer.Write(Zone);
        }
        #endregion

        #region IReadable Members
        public void Read(System.IO.BinaryReader reader, long location)
        {
            reader.BaseStream.Seek(location, System.IO.SeekOrigin.Begin);
            Elevation = reader.ReadDouble();
            N = reader.ReadDouble();
            Zone = reader.ReadDouble();
        }
        #endregion
    }

    /// <summary>
    /// A record is 128 bytes: one 4-byte int, four doubles, three 4-byte ints and ten doubles, 4 +
    /// 32 + 12 + 80.
    /// </summary>
    public struct qType : IWriteable, IReadable
    {
        public int mChanType;
        public double mIE;
        public double mTblMin;
        public double mTblMax;
        public double mTblIncr;
        public int mnXY;
        public int mnSubSec;
        public int mnOthers;

        // Elliptical Box Trap Circular Triangle 
        public double mMinY;
        public double mMaxY;
        public double mBaseWidth;
        public double mRss;
        public double mLss;
        public double mN;
        public double mS;
        public double mDiam;
        public double mP;
        public double mTopChn;

        #region IWriteable Members


        public void Write(System.IO.BinaryWriter writer, long location)
        {
            writer.BaseStream.Seek(location, System.IO.SeekOrigin.Begin);
            writer.Write(mChanType);
            writer.Write(mIE);
            writer.Write(mTblMin);
            writer.Write(mTblMax);
            writer.Write(mTblIncr);
            writer.Write(mnXY);
            // mnOthers is written before mnSubSec, unlike the declaration order; Read takes them
            // in this same order, so both must change together.
            writer.Write(mnOthers);
            writer.Write(mnSubSec);
            writer.Write(mMinY);
            writer.Write(mMaxY);
            writer.Write(mBaseWidth);
            writer.Write(mRss);
            writer.Write(mLss);
            writer.Write(mN);
            writer.Write(mS);
            writer.Write(mDiam);
            writer.Write(mP);
            writer.Write(mTopChn);
        }
        #endregion

        #region IReadable Members
        public void Read(System.IO.BinaryReader reader, long location)
        {
            reader.BaseStream.Seek(location, System.IO.SeekOrigin.Begin);
            mChanType = reader.ReadInt32();
            mIE = reader.ReadDouble();
            mTblMin = reader.ReadDouble();
            mTblMax = reader.ReadDouble();
            mTblIncr = reader.ReadDouble();
            mnXY = reader.ReadInt32();
            mnOthers = reader.ReadInt32();
            mnSubSec = reader.ReadInt32();
            mMinY = reader.ReadDouble();
            mMaxY = reader.ReadDouble();
            mBaseWidth = reader.ReadDouble();
            mRss = reader.ReadDouble();
            mLss = reader.ReadDouble();
            mN = reader.ReadDouble();
            mS = reader.ReadDouble();
            mDiam = reader.ReadDouble();
            mP = reader.ReadDouble();
            mTopChn = reader.ReadDouble();
        }
        #endregion
    }

    /// <summary>
    /// Unlike the other section records, its size varies: BinaryWriter.Write(String) writes a
    /// length prefix followed by the string's UTF-8 bytes.
    /// </summary>
    [DebuggerDisplay("ID: {ID}; Descr: {Descr}; FromX: {FromX}; ThruX: {ThruX}; N: {N}")]
    public struct SubSectionType : IReadable, IWriteable
    {
        public Int32 ID;
        public String Descr;
        public Double FromX;
        public Double StartIndex;  // 1 to nXY
        public Double ThruX;
        public Double EndIndex;    // 1 to nXY
        public Double N;
        public Syrofen.Hydraulics.UniformFlowSections.Segment Segment;

        #region IWriteable Members
        public void Write(System.IO.BinaryWriter writer, long location)
        {
            writer.BaseStream.Seek(location, System.IO.SeekOrigin.Begin);
            writer.Write(ID);
            // A null Descr makes BinaryWriter.Write throw ArgumentNullException.
            writer.Write(Descr);
            writer.Write(FromX);
            writer.Write(StartIndex);
            writer.Write(ThruX);
            writer.Write(EndIndex);
            writer.Write(N);
        }
        #endregion

        #region IReadable Members
        /// <summary>
        /// Segment is neither written nor read, so after Read it keeps whatever value the variable
        /// already held.
        /// </summary>
        public void Read(System.IO.BinaryReader reader, long location)
        {
            reader.BaseStream.Seek(location, System.IO.SeekOrigin.Begin);
            ID = reader.ReadInt32();
            Descr = reader.ReadString();
            FromX = reader.ReadDouble();
            StartIndex = reader.ReadDouble();
            ThruX = reader.ReadDouble();
            EndIndex = reader.ReadDouble();
            N = reader.ReadDouble();
        }
        #endregion
    }
}
