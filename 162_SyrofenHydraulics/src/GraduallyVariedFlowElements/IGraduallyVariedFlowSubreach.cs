/*
 * Describes the stretch between Station1 and Station2, together with the channel properties,
 * derived slopes, depths and discharges used to classify and step a profile. Both stations are
 * typed as the concrete GraduallyVariedFlowStationBase, not as the station interface. Profile and
 * LastProfile are two separate profile objects, both settable by callers.
 */
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	public interface IGraduallyVariedFlowSubreach
	{
        FrontwaterCalculationType FrontwaterCalcType { get; set; }
        GraduallyVariedFlowStationBase Station1 { get; set; } 
        GraduallyVariedFlowStationBase Station2 { get; set; }
        double LengthGoal { get; set; }
        double Headloss { get; set; }
        double ChannelSlope { get; }
        double CriticalDepth { get; }
        double Height { get; }
        double CriticalSlope { get; }
        double NormalDepth { get; set; }
        double NormalDepthConjugate { get; }
        double MeanFrictionSlope { get; }
        double EnergySlope { get; }
        double DeltaEnergy { get; }
        double StationGoal { get; set; }
        double DeltaX { get; }
        bool HasConjugateDepth { get; }
        double Discharge { get; }
        double MaximumDischarge { get; }
        double FullDischarge { get; }
        double Roughness { get; }
        string ProfileDescription { get; }
        bool IsOpenChannel { get; }
        IGraduallyVariedFlowProfile Profile { get; set; }
        IGraduallyVariedFlowProfile LastProfile { get; set; }
	}
}
