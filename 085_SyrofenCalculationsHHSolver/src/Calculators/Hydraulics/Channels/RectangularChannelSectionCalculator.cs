/*
 * Rectangular channel sections set type 3, the channel top and a base width taken from the span.
 * There is no geometry override, so flow comes from the inherited trapezoid formulas. Those
 * formulas reduce to a rectangle when the side slopes on Qp are zero.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Support;
using Syrofen.Calculations.HHSolver.Support.Hydraulics.Channels;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.HHSolver.Calculators.Hydraulics.Channels
{
    public class RectangularChannelSectionCalculator : OpenChannelSectionCalculatorBase
    {
        public RectangularChannelSectionCalculator(object uid, IChannel channel) : base(uid, channel)
        { }

        protected override void LoadChannelDataImpl(CalcDataType Qp)
        {
            Qp.mChanType = 3;
            Qp.mTopChn = Channel.GetHeight(Channel.Invert);
            Qp.mBaseWidth = RectangularChannel.Span;

            XsectionInputCalcs(Qp);
            // Constants are stored only if this channel form is not yet in the calculation table.
            if (Engine.Current.CalcTableData.NotInCalcPointer(Qp.OTL.FormChan))
            {
                Engine.Current.CalcTableData.StoreXsectionConstants(Qp, xSection);
                ChannelOutput.StoreCrossSectionData(Channel.GetChannelCrossSection(), Qp, xSection,
                                                    new GroundType[0], new SubSectionType[0], new OthernType[0, 0]);
            }
        }

        protected override FreeSurfaceSection NewSection()
        {
            // The uniform-flow section object is built from the rise and span of the same channel.
            var section = new RectangularSection {Rise = RectangularChannel.Rise, Span = RectangularChannel.Span};
            return section;
        }

        /// <summary>
        /// Evaluates to null when the channel does not implement IChannelRectangular.
        /// </summary>
        private IChannelRectangular RectangularChannel
        {
            get { return Channel as IChannelRectangular; }
        }
    }
}
