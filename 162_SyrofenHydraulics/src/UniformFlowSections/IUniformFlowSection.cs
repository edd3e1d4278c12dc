using Syrofen.Support.Support;
using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    ///<summary>
	///Interface for all types of uniform flow channel geometries.
    ///</summary>
	///<remarks>
	///All uniform flow sections are derived from the abstract class UniformFlowSectionBase.
	///</remarks>
	public interface IUniformFlowSection
	{
		///<summary>
		///Computes the channel...stuff.
		///</summary>
		///<returns>flow</returns>
		double CalculateDischarge(double velocity, double flowArea);


		///<summary>
		///Computes the channel...stuff.
		///</summary>
		///<returns>friction slope</returns>
		double CalculateFrictionSlope(double velocity, double roughness,
			                          double hydraulicRadius, IFrictionMethod frictionMethod,
                                      double kinematicViscosity);


		///<summary>
		///Computes the channel...stuff.
		///</summary>
		///<returns>roughness coefficient</returns>
		double CalculateRoughnessCoefficient(double frictionSlope, double velocity,
			                                 double hydraulicRadius, IFrictionMethod frictionMethod,
                                             double frictionfactor, double kinematicViscosity);

		///<summary>
		///Computes the channel...stuff.
		///</summary>
		///<returns>velocity</returns>
		double CalculateVelocityGivenDischarge(double discharge, double flowArea);

		///<summary>
		///Computes the channel...stuff.
		///</summary>
		///<returns>top width</returns>
		double ComputeTopWidthGivenDepth();
	}
}
