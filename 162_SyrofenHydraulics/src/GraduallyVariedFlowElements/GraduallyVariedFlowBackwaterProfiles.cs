/*
 * Defines the set of gradually varied flow profile descriptors. Each concrete class fixes, in its
 * constructor, its own profile type, the type that follows it, the kind of depth boundary at its
 * downstream and upstream ends, and whether depth rises going upstream. Apart from DepthGoal,
 * nothing changes after construction. Following NextProfileType leads either to an end that names
 * itself (EMPTY, PRESSURE, C3) or into a two-member cycle (M2_TYPE1 with M1CONJUGATE_TYPE1b,
 * M1CONJUGATE_TYPE2a with M1CONJUGATE_TYPE2b, S1 with S2). Backwater profiles share an abstract
 * base, and S2 alone uses the front water base.
 */
namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{

    #region abstract back water profile

    /// <summary>
    /// Shared base for every profile except S2. IsFrontWater is fixed false, and each subclass must
    /// state its own IsDepthIncreasingUpstream.
    /// </summary>
    public abstract class BackWaterProfile : IGraduallyVariedFlowProfile
    {

        /// <summary>
        /// The zero value of each enum is only a placeholder, because every concrete constructor in
        /// this file overwrites all four type and boundary fields.
        /// </summary>
        protected GraduallyVariedFlowProfileType m_ProfileType = 0;
        protected GraduallyVariedFlowProfileType m_NextProfileType = 0;
        protected GraduallyVariedFlowDepthBoundaryType m_DepthBoundaryTypeGivenDownstream = 0;
        protected GraduallyVariedFlowDepthBoundaryType m_DepthBoundaryTypeGivenUpstream = 0;
        /// <summary>
        /// DepthGoal starts at 0 and is the only value callers can change after construction.
        /// </summary>
        protected double m_DepthGoal = 0.0;

        // read only properties

        public abstract bool IsDepthIncreasingUpstream
        {
            get;
        }

        public bool IsFrontWater
        {
            get { return false; }
        }

        public GraduallyVariedFlowProfileType ProfileType
        {
            get { return m_ProfileType; }
        }

        public GraduallyVariedFlowProfileType NextProfileType
        {
            get { return m_NextProfileType; }
        }

        public GraduallyVariedFlowDepthBoundaryType BoundaryTypeGivenDownstream
        {
            get { return m_DepthBoundaryTypeGivenDownstream; }
        }

        public GraduallyVariedFlowDepthBoundaryType BoundaryTypeGivenUpstream
        {
            get { return m_DepthBoundaryTypeGivenUpstream; }
        }

        // public read/write properties
        public double DepthGoal
        {
            get { return m_DepthGoal; }
            set { m_DepthGoal = value; }
        }
    }

    #endregion

    #region front water profiles

    /// <summary>
    /// Concrete rather than abstract, so a bare FrontWaterProfile can be created and would keep the
    /// enum zero values; S2Profile is the only subclass that fills them in.
    /// </summary>
    public class FrontWaterProfile : IGraduallyVariedFlowProfile
    {
        protected GraduallyVariedFlowProfileType m_ProfileType = 0;
        protected GraduallyVariedFlowProfileType m_NextProfileType = 0;
        protected GraduallyVariedFlowDepthBoundaryType m_DepthBoundaryTypeGivenDownstream = 0;
        protected GraduallyVariedFlowDepthBoundaryType m_DepthBoundaryTypeGivenUpstream = 0;
        protected double m_DepthGoal = 0.0;

        /// <summary>
        /// Fixed false for every front water profile, so unlike BackWaterProfile no subclass picks
        /// a direction.
        /// </summary>
        public bool IsDepthIncreasingUpstream
        {
            get { return false; }
        }

        public bool IsFrontWater
        {
            get { return true; }
        }

        public GraduallyVariedFlowProfileType ProfileType
        {
            get { return m_ProfileType; }
        }

        public GraduallyVariedFlowProfileType NextProfileType
        {
            get { return m_NextProfileType; }
        }

        public GraduallyVariedFlowDepthBoundaryType BoundaryTypeGivenDownstream
        {
            get { return m_DepthBoundaryTypeGivenDownstream; }
        }

        public GraduallyVariedFlowDepthBoundaryType BoundaryTypeGivenUpstream
        {
            get { return m_DepthBoundaryTypeGivenUpstream; }
        }

        // public read/write properties
        public double DepthGoal
        {
            get { return m_DepthGoal; }
            set { m_DepthGoal = value; }
        }
    }

    #endregion

    #region type 1 back water profiles
    // M1 flow I
    public class M1Type1Profile : BackWaterProfile
    {
        /// <summary>
        /// Starts from normal depth at the downstream end and runs to a full section upstream, then
        /// hands over to PRESSURE. Depth is reported as not increasing upstream.
        /// </summary>
        public M1Type1Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.M1_TYPE1;
            m_NextProfileType = GraduallyVariedFlowProfileType.PRESSURE;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepth;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.Full;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return false; }
        }
    }

    // M1 conjugate flow Ia
    public class M1ConjugateType1aProfile : BackWaterProfile
    {
        /// <summary>
        /// Has the reverse boundaries of M1_TYPE1: full downstream and conjugate normal depth
        /// upstream. Depth increases upstream, and it is again followed by PRESSURE.
        /// </summary>
        public M1ConjugateType1aProfile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.M1CONJUGATE_TYPE1a;
            m_NextProfileType = GraduallyVariedFlowProfileType.PRESSURE;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.Full;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepthConjugate;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return true; }
        }
    }

    // M1 conjugate flow Ib
    public class M1ConjugateType1bProfile : BackWaterProfile
    {
        /// <summary>
        /// Bounded by normal depth downstream and conjugate normal depth upstream. Its next type is
        /// M2_TYPE1, whose own next type points back here, so following NextProfileType alone loops
        /// between the two.
        /// </summary>
        public M1ConjugateType1bProfile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.M1CONJUGATE_TYPE1b;
            m_NextProfileType = GraduallyVariedFlowProfileType.M2_TYPE1;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepth;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepthConjugate;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return false; }
        }
    }

    // M2 flow I
    public class M2Type1Profile : BackWaterProfile
    {
        /// <summary>
        /// Runs from normal depth downstream to critical depth upstream, with depth increasing
        /// upstream. Its successor is M1CONJUGATE_TYPE1b, which closes the two-step cycle.
        /// </summary>
        public M2Type1Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.M2_TYPE1;
            m_NextProfileType = GraduallyVariedFlowProfileType.M1CONJUGATE_TYPE1b;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepth;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.CriticalDepth;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return true; }
        }
    }

    // M3 flow I
    public class M3Type1Profile : BackWaterProfile
    {
        /// <summary>
        /// Has an Empty downstream boundary and critical depth upstream, and is followed by EMPTY,
        /// so a chain that reaches it ends in the EmptyProfile self-loop.
        /// </summary>
        public M3Type1Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.M3_TYPE1;
            m_NextProfileType = GraduallyVariedFlowProfileType.EMPTY;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.Empty;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.CriticalDepth;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return false; }
        }
    }
    #endregion

    #region type 2 back water profiles
    // M1 flow II
    public class M1Type2Profile : BackWaterProfile
    {
        /// <summary>
        /// Uses the same boundary pair as M2_TYPE1, normal depth downstream and critical depth
        /// upstream. It differs in reporting depth not increasing upstream and in leading to
        /// M2_TYPE2 rather than to a conjugate profile.
        /// </summary>
        public M1Type2Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.M1_TYPE2;
            m_NextProfileType = GraduallyVariedFlowProfileType.M2_TYPE2;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepth;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.CriticalDepth;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return false; }
        }
    }

    // M1 conjugate flow IIa
    public class M1ConjugateType2aProfile : BackWaterProfile
    {
        /// <summary>
        /// Goes from conjugate normal depth downstream to critical depth upstream. It is paired
        /// with M1CONJUGATE_TYPE2b: each names the other as next type, so the chain alternates
        /// between them.
        /// </summary>
        public M1ConjugateType2aProfile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.M1CONJUGATE_TYPE2a;
            m_NextProfileType = GraduallyVariedFlowProfileType.M1CONJUGATE_TYPE2b;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepthConjugate;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.CriticalDepth;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return false; }
        }
    }

    // M1 conjugate flow IIb
    public class M1ConjugateType2bProfile : BackWaterProfile
    {
        /// <summary>
        /// Partner of M1CONJUGATE_TYPE2a, bounded by conjugate normal depth downstream and normal
        /// depth upstream, with depth increasing upstream.
        /// </summary>
        public M1ConjugateType2bProfile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.M1CONJUGATE_TYPE2b;
            m_NextProfileType = GraduallyVariedFlowProfileType.M1CONJUGATE_TYPE2a;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepthConjugate;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepth;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return true; }
        }
    }

    // M2 flow II
    public class M2Type2Profile : BackWaterProfile
    {
        /// <summary>
        /// Reached from M1_TYPE2. It runs from a full section downstream to critical depth
        /// upstream, with depth increasing upstream, and is then followed by PRESSURE.
        /// </summary>
        public M2Type2Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.M2_TYPE2;
            m_NextProfileType = GraduallyVariedFlowProfileType.PRESSURE;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.Full;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.CriticalDepth;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return true; }
        }
    }

    // M3 flow II
    public class M3Type2Profile : BackWaterProfile
    {
        /// <summary>
        /// Unlike M3_TYPE1, its upstream boundary is normal depth rather than critical depth.
        /// Downstream is Empty and the successor is EMPTY.
        /// </summary>
        public M3Type2Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.M3_TYPE2;
            m_NextProfileType = GraduallyVariedFlowProfileType.EMPTY;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.Empty;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepth;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return false; }
        }
    }
    #endregion

    #region A back water profiles
    // A2 flow
    public class A2Profile : BackWaterProfile
    {
        /// <summary>
        /// Uses the same boundaries, direction and successor as M2_TYPE2 and H2: full downstream,
        /// critical depth upstream, increasing upstream, then PRESSURE.
        /// </summary>
        public A2Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.A2;
            m_NextProfileType = GraduallyVariedFlowProfileType.PRESSURE;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.Full;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.CriticalDepth;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return true; }
        }
    }

    // A3 flow
    public class A3Profile : BackWaterProfile
    {
        /// <summary>
        /// Has the same descriptor values as H3 and M3_TYPE1: Empty downstream, critical depth
        /// upstream, not increasing, and followed by EMPTY.
        /// </summary>
        public A3Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.A3;
            m_NextProfileType = GraduallyVariedFlowProfileType.EMPTY;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.Empty;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.CriticalDepth;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return false; }
        }
    }
    #endregion

    #region H back water profiles

    // H2 flow
    public class H2Profile : BackWaterProfile
    {
        /// <summary>
        /// Identical to A2 apart from ProfileType. Only the type tells them apart, for example in
        /// the composite pressure mapping, which gives each its own composite type.
        /// </summary>
        public H2Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.H2;
            m_NextProfileType = GraduallyVariedFlowProfileType.PRESSURE;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.Full;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.CriticalDepth;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return true; }
        }
    }

    // H3 flow
    public class H3Profile : BackWaterProfile
    {
        /// <summary>
        /// Differs from A3 only in ProfileType.
        /// </summary>
        public H3Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.H3;
            m_NextProfileType = GraduallyVariedFlowProfileType.EMPTY;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.Empty;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.CriticalDepth;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return false; }
        }
    }
    #endregion

    #region C back water profiles

    // C1 flow
    public class C1Profile : BackWaterProfile
    {
        /// <summary>
        /// Bounded by critical depth downstream and a full section upstream, not increasing
        /// upstream, and followed by EMPTY.
        /// </summary>
        public C1Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.C1;
            m_NextProfileType = GraduallyVariedFlowProfileType.EMPTY;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.CriticalDepth;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.Full;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return false; }
        }
    }

    // C3 flow
    public class C3Profile : BackWaterProfile
    {
        /// <summary>
        /// Names itself as next type, so a chain that reaches C3 stays on C3. The other profiles
        /// with an Empty downstream boundary move to EMPTY instead.
        /// </summary>
        public C3Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.C3;
            m_NextProfileType = GraduallyVariedFlowProfileType.C3;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.Empty;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.CriticalDepth;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return false; }
        }
    }
    #endregion

    #region special profiles

    // empty
    public class EmptyProfile : BackWaterProfile
    {
        /// <summary>
        /// Default placed in a new subreach's Profile and LastProfile. Both boundaries are Empty,
        /// its next type is itself, and it reports depth increasing upstream.
        /// </summary>
        public EmptyProfile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.EMPTY;
            m_NextProfileType = GraduallyVariedFlowProfileType.EMPTY;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.Empty;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.Empty;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return true; }
        }
    }

    // pressure
    public class PressureProfile : BackWaterProfile
    {
        /// <summary>
        /// End state for the profiles that finish at a full section. Both boundaries are Full and
        /// its next type is PRESSURE again, so the chain never leaves pressure flow.
        /// </summary>
        public PressureProfile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.PRESSURE;
            m_NextProfileType = GraduallyVariedFlowProfileType.PRESSURE;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.Full;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.Full;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return true; }
        }
    }

    // S1 conjugate
    public class S1ConjugateProfile : BackWaterProfile
    {
        /// <summary>
        /// Matches M1CONJUGATE_TYPE1a: full downstream, conjugate normal depth upstream, depth
        /// increasing upstream, then PRESSURE.
        /// </summary>
        public S1ConjugateProfile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.S1CONJUGATE;
            m_NextProfileType = GraduallyVariedFlowProfileType.PRESSURE;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.Full;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepthConjugate;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return true; }
        }
    }
    // S1 slug conjugate
    public class S1SlugConjugateProfile : BackWaterProfile
    {
        /// <summary>
        /// Runs from critical depth downstream to conjugate normal depth upstream, not increasing,
        /// and hands over to the S2 front water profile.
        /// </summary>
        public S1SlugConjugateProfile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.S1SLUGCONJUGATE;
            m_NextProfileType = GraduallyVariedFlowProfileType.S2;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.CriticalDepth;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepthConjugate;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return false; }
        }
    }

    // S1 flow
    public class S1Profile : BackWaterProfile
    {
        /// <summary>
        /// Has critical depth downstream and a full section upstream, like C1, but its successor is
        /// S2. S2 names S1 as its next type, so the two alternate.
        /// </summary>
        public S1Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.S1;
            m_NextProfileType = GraduallyVariedFlowProfileType.S2;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.CriticalDepth;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.Full;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return false; }
        }
    }
    // S2 front water profile
    public class S2Profile : FrontWaterProfile
    {
        /// <summary>
        /// The only front water profile, with normal depth at both ends. Through FrontWaterProfile
        /// it has IsFrontWater true and depth not increasing upstream, and S1 is its next type.
        /// </summary>
        public S2Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.S2;
            m_NextProfileType = GraduallyVariedFlowProfileType.S1;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepth;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepth;
        }
    }
    #endregion

    #region S3 back water profiles

    // S3 flow
    public class S3Profile : BackWaterProfile
    {
        /// <summary>
        /// Empty downstream, normal depth upstream, not increasing, and followed by EMPTY. Its
        /// values match M3_TYPE2 except for ProfileType.
        /// </summary>
        public S3Profile()
        {
            m_ProfileType = GraduallyVariedFlowProfileType.S3;
            m_NextProfileType = GraduallyVariedFlowProfileType.EMPTY;
            m_DepthBoundaryTypeGivenDownstream =
                GraduallyVariedFlowDepthBoundaryType.Empty;
            m_DepthBoundaryTypeGivenUpstream =
                GraduallyVariedFlowDepthBoundaryType.NormalDepth;
        }

        public override bool IsDepthIncreasingUpstream
        {
            get { return false; }
        }
    }
    #endregion
}
