using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Support
{
    /// <summary>
    /// HYDRAULIC GRADE LINE - local x-section data
    /// </summary>
    /// <remarks></remarks>
    public struct HGLxSection : ICloneable<HGLxSection>
    {
        #region Fields

        public int NoConverge;                // no convergence for hyd grade line
        public double WSelev;                 // water surface elevation presumed
        public double WScrit;                 // water surface elevation required (Req E = Ereq)
        public double CritD;                  // critical depth: Fr=1.0: F=1 sqare root term = Rand((Summ(Q**2/gA)/Summ(Bc)))
        public double EGelev;                 // energy grade line elevation WSelev + V2/2G (Equation 19)
        public double QTotal;                 // total flow = sum of subchannels
        public double Qcapacity;              // channel capacity
        public double MaxCritQ;               // Qc of all pipe cells + Qc of all all open channel cells
        public double Atotal;                 // total area = sum of subchannels
        public double kTotal;                 // total conveyance = sum of subchannels
        public double VHavg;                 // conveyance averaged velocity head
        public double Sf;                     // mannings equation channel segment friction slope
        public double ALPHA;                 // energy correction factor equation 16
        public int OpenClose;                // temporary flag used by subroutine
        public int SecHjump;                 // RENDATIA subroutine hjump calculated within subroutine
        public int nSubChan;                 // number of subchannels in x-section
        public HGLseg[] Chan;                  // channel segments within x-section
        #endregion Fields

        #region Methods

        /// <summary>
        /// Use this instead of the default constructor, because it guarantees Chan exists with a
        /// segment at index 1.
        /// </summary>
        public static HGLxSection New()
        {
            HGLxSection obj = new HGLxSection();
            obj.Initialize();
            return obj;
        }

        public void Initialize()
        {
            // Two slots with 1-based use, so only Chan[1] holds a segment and slot 0 stays unused.
            Chan = new HGLseg[1 + 1];
            Chan[1] = new HGLseg();
        }

        /// <summary>
        /// Only Chan[1] is deep-copied, into the fresh array allocated by New.
        /// </summary>
        public HGLxSection Clone()
        {
            HGLxSection clone = HGLxSection.New();

            clone.NoConverge = this.NoConverge;
            clone.WSelev = this.WSelev;
            clone.WScrit = this.WScrit;
            clone.CritD = this.CritD;
            clone.EGelev = this.EGelev;
            clone.QTotal = this.QTotal;
            clone.Qcapacity = this.Qcapacity;
            clone.MaxCritQ = this.MaxCritQ;
            clone.Atotal = this.Atotal;
            clone.kTotal = this.kTotal;
            clone.VHavg = this.VHavg;
            clone.Sf = this.Sf;
            clone.ALPHA = this.ALPHA;
            clone.OpenClose = this.OpenClose;
            clone.SecHjump = this.SecHjump;
            clone.nSubChan = this.nSubChan;

            clone.Chan[1] = Chan[1].Clone();

            return clone;
        }
        #endregion Methods
    }
}
