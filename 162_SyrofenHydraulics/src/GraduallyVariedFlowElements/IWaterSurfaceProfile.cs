/*
 * Holds the depths, energies, stations and classification flags of one water surface profile.
 * Every member is a settable property, so the interface carries state between the code that fills
 * it and the code that reads it. SlopeType and ProfilePoints are typed as double.
 */
namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	///<summary>
	///Interface for calculating and creating profiles.
	///</summary>
	public interface IWaterSurfaceProfile
	{
		double DepthDownstream { get; set; }

        double DepthUpstream { get; set; }

        double DownStreamEnergy { get; set; }

        double UpStreamEnergy { get; set; }
        
        double ProfilePoints { get; set; }

		double SlopeType { get; set; }

		double StartingDepth { get; set; }

        double CriticalEnergy { get; set; }

        double StationGoal { get; set; }

        double StationAttained { get; set; }

		double StartingPoint { get; set; }

        bool HasHydraulicJump { get; set; }

        bool IsAsymptotic { get; set; }

        bool IsInletSubmerged { get; set; }

        bool IsOutletSubmerged { get; set; }
        bool IsCritical { get; set; }

        bool IsSteep { get; set; }

        bool IsMild { get; set; }
        bool IsAdverse { get; set; }
	}
}
