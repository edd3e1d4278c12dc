/*
 * Describes one station along a reach: its position, invert, depth, flow and energy state, and the
 * friction method and roughness tied to its friction slope. Flow area, velocity and hydraulic
 * radius are read-only here, so callers cannot set them directly.
 */
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
    /// <summary>
    /// Chooses which stepping scheme a station's profile uses.
    /// </summary>
    public enum ProfileCalculationType { DirectStep, StandardStep };

	///<summary> Interface for Gradually Varied Flow Steps.</summary>
	public interface IGraduallyVariedFlowStation
	{
        ProfileCalculationType ProfileCalculationType { get; set; }
        double Distance { get; set; }
        double InvertElevation { get; set; }
        double Roughness { get; set; }
		double Depth { get; set; }
        double Height { get; set; }
        double Discharge { get; set; }
        double Energy { get; set; }
		double FlowArea { get; }
        double ChannelSlope { get; set; }
        double Velocity { get; }
        double HydraulicRadius { get; }
        double FrictionSlope { get; set; }
		double WettedPerimeter { get; set; }
		double KinematicViscosity { get; set; }
		double FrictionFactor { get; set; }
		IFrictionMethod FrictionMethod { get; set; }
        int Id { get; set; }

        void Copy(IGraduallyVariedFlowStation aStation);
	}
}
