using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Support
{
    /// <summary>
    /// HYDRAULIC GRADE LINE - structure containing x-section data
    /// </summary>
    /// <remarks></remarks>
    public struct HGLtype : ICloneable<HGLtype>
    {
        #region Fields

        /// <summary>
        /// Working state for one hydraulic grade line run, holding two cross sections, Xsec1 and
        /// Xsec2.
        /// </summary>
        public int InitialRENDATIA;
        public int Message;
        public int OverTop; //flag that tells that upstream downstream pipes
        public int Hjump;
        public int MaxLoops;  // max # of iterations to compute a downstream WSelev
        public int CalcLoop;  //total number of times loops through the compute WSelev calculation
        public int MaxSections;
        public int nXsections;
        public int DefaultXsections;  //flag to indicate if autocalculated 20 sub x-sections
        public int xSecN;

        public double StepLength;
        public double WSeps;  // water surface trigger
        public double HWelev;                // elevation of HW (top of riser or top of pipe, whichever is higher
        public double IEunsubmrg;             // unsubmerged portion elevation
        public double Lunsubmrg;              // length of pipe not entirely submerged
        public double Lwtd;                   // submerged distance of x-section (outside edges of top chord for example
        public double Lfull;                  // total length of channel that is full - may be less than Lwtd for a closed channel
        public double Efull;                  // elevation of water surface for the simple specific energy equation in the form E1 = elevs(0) + v^2/2/G
        public double Hfull;                  // section has ls:ws slope so we need to know the WSelev so we don't double compute any corners
        public double Hbackwtr;               // terms used to print hglx.csv with results
        public double Vcoeff;                 // vel coefficient from the local loss matrix
        public int Sfmethod;                 // channel roughness solution to be used in an xsection S or V
        public double Sfavg;                  // average friction slope
        public double SfLoss;
        public double oLossCoeff;
        public double oLoss;
        public double He;
        public double Kratio;                 // change in conveyance from one xsection to the next
        public double KratioMin;
        public double KratioMax;
        public int UsrDefSecs;
        public int DefnXsecs;
        public int CritDerror;     // critical depth flag
        public double GloCritD;     // critical depth - global
        public double WSelev0;
        public HGLxSection Xsec1;
        public HGLxSection Xsec2;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Use this instead of the default constructor, because it allocates both cross sections
        /// with their Chan arrays. A default struct leaves those arrays null.
        /// </summary>
        public static HGLtype New()
        {
            HGLtype obj = new HGLtype();
            obj.Initialize();

            return obj;
        }

        public void Initialize()
        {
            Xsec1 = HGLxSection.New();
            Xsec2 = HGLxSection.New();
        }

        /// <summary>
        /// Clears only the per-step loss and energy accumulators. Iteration limits, flags and the
        /// cross sections are left as they are.
        /// </summary>
        public void InitializeRENDATIA()
        {
            IEunsubmrg = 0.0;
            Lwtd = 0.0;
            Lfull = 0.0;
            Efull = 0.0;
            Sfavg = 0.0;
            SfLoss = 0.0;
            oLossCoeff = 0.0;
            oLoss = 0.0;
            He = 0.0;
            Kratio = 0.0;
        }

        /// <summary>
        /// The cross sections are cloned explicitly. A plain struct copy would leave both copies
        /// pointing at the same Chan arrays.
        /// </summary>
        public HGLtype Clone()
        {
            HGLtype clone = HGLtype.New();

            clone.InitialRENDATIA = InitialRENDATIA;
            clone.Message = Message;
            clone.OverTop = OverTop;
            clone.Hjump = Hjump;
            clone.MaxLoops = MaxLoops;
            clone.CalcLoop = CalcLoop;
            clone.MaxSections = MaxSections;
            clone.nXsections = nXsections;
            clone.DefaultXsections = DefaultXsections;
            clone.xSecN = xSecN;
            clone.StepLength = StepLength;
            clone.WSeps = WSeps;
            clone.HWelev = HWelev;
            clone.IEunsubmrg = IEunsubmrg;
            clone.Lunsubmrg = Lunsubmrg;
            clone.Lwtd = Lwtd;
            clone.Lfull = Lfull;
            clone.Efull = Efull;
            clone.Hfull = Hfull;
            clone.Hbackwtr = Hbackwtr;
            clone.Vcoeff = Vcoeff;
            clone.Sfmethod = Sfmethod;
            clone.Sfavg = Sfavg;
            clone.SfLoss = SfLoss;
            clone.oLossCoeff = oLossCoeff;
            clone.oLoss = oLoss;
            clone.He = He;
            clone.Kratio = Kratio;
            clone.KratioMin = KratioMin;
            clone.KratioMax = KratioMax;
            clone.UsrDefSecs = UsrDefSecs;
            clone.DefnXsecs = DefnXsecs;
            clone.CritDerror = CritDerror;
            clone.GloCritD = GloCritD;
            clone.WSelev0 = WSelev0;
            // Clone gives each section its own Chan array.
            clone.Xsec1 = Xsec1.Clone();
            clone.Xsec2 = Xsec2.Clone();

            return clone;
        }
        #endregion Methods
    }
}
