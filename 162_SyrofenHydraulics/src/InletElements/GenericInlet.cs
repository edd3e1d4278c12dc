/*
 * Computes depth, spread and intercepted or bypassed flow for an inlet described only by an
 * efficiency. When aInSag is true, every method short-circuits: the whole discharge counts as
 * intercepted, and depth, spread and bypass are zero. On grade, intercepted flow is efficiency
 * times discharge, and depth and spread are delegated to a new ConventionalGutterSection on each
 * call.
 */
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Hydraulics.InletElements
{
    public class GenericInlet : IInletElement
    {
        public GenericInlet()
        {
        }

        #region IInletElement Members

        public double CalculateDepth(bool aInSag, double aSpread, double aGutterWidth, double aRoadCrossSlope, double aGutterCrossSlope)
        {
            if (aInSag)
            {
                return 0;
            }

            ConventionalGutterSection calc = new ConventionalGutterSection();
            return calc.CalculateGutterDepth(aSpread, aGutterWidth, aRoadCrossSlope, aGutterCrossSlope);
        }

        public double TotalInterceptedFlow(bool aInSag, double aDischarge, double aEfficiency)
        {
            if (aInSag)
            {
                return aDischarge;
            }
            return aEfficiency * aDischarge;
        }
        public double CalculateByPassedFlow(bool aInSag, double aDischarge, double aEfficiency)
        {
            if (aInSag)
            {
                return 0;
            }
            // Discharge minus the intercepted share; e.g. 10 with efficiency 0.8 gives 10 - 8 = 2,
            // so this always sums with TotalInterceptedFlow to the discharge.
            return aDischarge - aEfficiency * aDischarge;
        }
        public double CalculateSpread(bool aInSag, double aGutterWidth, double aRoadCrossSlope, double aGutterCrossSlope, double aRoughness, double aDischarge, double aChannelSlope)
        {
            if (aInSag)
            {
                return 0;
            }
            ConventionalGutterSection calc = new ConventionalGutterSection();
            return calc.CalculateSpread(aGutterWidth, aRoadCrossSlope, aGutterCrossSlope, aRoughness, aDischarge, aChannelSlope);
       }

        #endregion

    }
}
