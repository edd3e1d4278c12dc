/*
 * Declares the three ways to solve a friction law for one unknown: velocity, roughness or friction
 * slope. Kutters and Mannings override methods with these signatures. Both ignore kinematic
 * viscosity, and in both a negative slope yields a negative velocity and a negative velocity
 * yields a negative slope.
 */
namespace Syrofen.Hydraulics.FrictionMethods
{
	///<summary>
	///Friction factor/head loss interface, includes Manning's, etc.
	///</summary>
	public interface IFrictionMethod
	{
        double SolveForVelocity(double FrictionSlope,
                                double RoughnessCoefficient,
                                double HydraulicRadius,
                                double KinematicViscosity);

        double SolveForRoughnessCoefficient(double FrictionSlope,
                                            double Velocity,
                                            double HydraulicRadius,
                                            double FrictionFactor,
                                            double KinematicViscosity);

        double SolveForFrictionSlope(double Velocity,
                                     double RoughnessCoefficient,
                                     double HydraulicRadius,
                                     double KinematicViscosity);
	}
}
