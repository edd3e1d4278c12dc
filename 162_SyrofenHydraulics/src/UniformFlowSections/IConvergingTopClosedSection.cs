/*
 * Adds conjugate normal depth and maximum-discharge depth and factor computations to a section.
 */
namespace Syrofen.Hydraulics.UniformFlowSections
{
    public interface IConvergingTopClosedSection
    {
		double ComputeNormalDepthConjGivenDischarge();
		double ComputeMaxDischargeDepth();
        double ComputeMaxDischargeDepthFactor();
    }

}
