/*
 * Parabolic channel sections plug into the shared open-channel compute step. Loading sets section
 * type 2, the invert, the channel top and the span as top width. Parabolic formulas replace the
 * trapezoid geometry before the inherited flow solve runs.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Channels
{
    public class ParabolicChannelSectionCalculator : OpenChannelSectionCalculatorBase
    {
        public ParabolicChannelSectionCalculator(object uid, IChannel channel) : base(uid, channel)
        { }

        protected override void LoadChannelDataImpl(CalcDataType Qp)
        {
            Qp.mChanType = 2;
            Qp.mIE = Channel.Invert;
            // The channel top is the channel height measured at its invert.
            Qp.mTopChn = Channel.GetHeight(Channel.Invert);
            Qp.mTopWidth = ParabolicChannel.Span;
            Qp.mPtopWidth = Qp.mTopWidth;

            XsectionInputCalcs(Qp);
            // Cross-section constants and output data are stored only once per channel form.
            if (Engine.Current.CalcTableData.NotInCalcPointer(Qp.OTL.FormChan))
            {
                Engine.Current.CalcTableData.StoreXsectionConstants(Qp, xSection);
                ChannelOutput.StoreCrossSectionData(Channel.GetChannelCrossSection(), Qp, xSection,
                                                    new GroundType[0], new SubSectionType[0], new OthernType[0, 0]);
            }
        }

        protected override FreeSurfaceSection NewSection()
        {
            return new ParabolicSection(ParabolicChannel.Rise, ParabolicChannel.Span);
        }

        /// <summary>
        /// An empty override, so the base adjustments to the lowest table edge are not applied.
        /// </summary>
        protected override void CheckForHorizontalEdges(ref int nEdges, ref double[] Edge, int mChanType, int mSolve, double InvertElev, int nGrndPts, double TblMinQ, double TblMin)
        { }

        protected override void ComputeImpl(CalcDataType Qp)
        {
            CHANgetQparab(Qp);
        }

        private void CHANgetQparab(CalcDataType Qp)
        {
            CHANgetGeometryPARAB(Qp.mD, Qp.mP, out Qp.mA, out Qp.mTopWidth, out Qp.mWP, out Qp.mHd);
            SolveFlow(Qp);
        }

        /// <summary>
        /// With x = 4y/T, the formulas are T = 2√(y/p), A = 2/3·T·y, D = 2/3·y and P = T/2·(√(1+x²)
        /// + ln(x+√(1+x²))/x). For example, y = 1 and p = 1 give T = 2, A ≈ 1.33, x = 2 and P ≈
        /// 2.96.
        /// </summary>
        private void CHANgetGeometryPARAB(double Depth, double pFactor, out double Area, out double TopW, out double Wp, out double HydD)
        {
            double F;
            double ARG;

            TopW = 2.0*System.Math.Sqrt(Depth/pFactor);
            Area = 2.0/3.0*TopW*Depth;
            HydD = 2.0/3.0*Depth;
            ARG = 4.0*Depth/TopW;
            F = System.Math.Sqrt(1.0 + System.Math.Pow(ARG, 2.0)) + 1.0/ARG*
                System.Math.Log(ARG + System.Math.Sqrt(1.0 + System.Math.Pow(ARG, 2.0)));
            Wp = TopW/2.0*F;
        }

        /// <summary>
        /// Evaluates to null when the channel does not implement IChannelParabolic.
        /// </summary>
        private IChannelParabolic ParabolicChannel
        {
            get { return Channel as IChannelParabolic; }
        }
    }
}
