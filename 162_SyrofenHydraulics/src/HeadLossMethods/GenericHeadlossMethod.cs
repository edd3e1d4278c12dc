/*
 * Head loss is velocity head × downstream coefficient − upstream velocity head × upstream
 * coefficient, and it goes negative when the upstream term is larger.
 */
namespace Syrofen.Hydraulics.HeadLossMethods
{
	public static class GenericHeadlossMethod
	{
		public static double CalculateHeadloss(double velocityHead, double coefficientDownstream, double coefficientUpstream, double velocityHeadUpstreamAtHydraulicGrade)
		{
			return (velocityHead * coefficientDownstream) - (velocityHeadUpstreamAtHydraulicGrade * coefficientUpstream);
		}
	}
}
