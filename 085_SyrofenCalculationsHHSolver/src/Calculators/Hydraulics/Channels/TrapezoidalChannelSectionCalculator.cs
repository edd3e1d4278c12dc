/*
 * Trapezoidal channel sections feed bottom width and left and right side slopes into the inherited
 * trapezoid geometry. Loading sets type 4 and the channel top, then stores cross-section constants
 * and output once per channel form. A matching uniform-flow section is built from the same four
 * dimensions.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Channels
{
    public class TrapezoidalChannelSectionCalculator : OpenChannelSectionCalculatorBase
    {
        public TrapezoidalChannelSectionCalculator(object uid, IChannel channel) : base(uid, channel)
        { }

        protected override void LoadChannelDataImpl(CalcDataType Qp)
        {
            Qp.mChanType = 4;
            Qp.mTopChn = Channel.GetHeight(Channel.Invert);
            Qp.mBaseWidth = TrapezoidalChannel.BottomWidth;
            // These slopes are read by the base geometry as horizontal run per unit of depth on
            // each side.
            Qp.mLss = TrapezoidalChannel.LeftSideSlope;
            Qp.mRss = TrapezoidalChannel.RightSideSlope;

            XsectionInputCalcs(Qp);
            // Constants are stored only when this channel form is not yet in the calculation
            // table.
            if (Engine.Current.CalcTableData.NotInCalcPointer(Qp.OTL.FormChan))
            {
                Engine.Current.CalcTableData.StoreXsectionConstants(Qp, xSection);
                ChannelOutput.StoreCrossSectionData(Channel.GetChannelCrossSection(), Qp, xSection,
                                                    new GroundType[0], new SubSectionType[0], new OthernType[0, 0]);
            }
        }

        protected override FreeSurfaceSection NewSection()
        {
            // Argument order: bottom width, left slope, right slope, rise.
            return new TrapezoidalSection(TrapezoidalChannel.BottomWidth, TrapezoidalChannel.LeftSideSlope,
                                          TrapezoidalChannel.RightSideSlope, TrapezoidalChannel.Rise);
        }

        /// <summary>
        /// Evaluates to null when the channel does not implement IChannelTrapezoidal.
        /// </summary>
        private IChannelTrapezoidal TrapezoidalChannel
        {
            get { return Channel as IChannelTrapezoidal; }
        }
    }
}
