using System;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.FrictionMethods
{
	#region HazenWilliams Class

	/// <summary>
	/// Summary description for HazenWilliams.
	/// </summary>
	public class HazenWilliams : FrictionMethodBase
	{
		#region Constructor - Private

		/// <summary>
		/// Constructs the single HazenWilliams instance.
		/// </summary>
		private HazenWilliams() 
		{
		}
		#endregion
		#region Properties - Public Static

		/// <summary>
		/// Gets the instance of this HazenWilliams class.
		/// </summary>
		public static HazenWilliams Instance 
		{
			get
			{
				return m_instance;
			}
		}

		#endregion 
		
		#region HazenWilliams Member Overrides

		/// <summary>
		/// Solves the velocity using the Hazen Williams method.
		/// </summary>
		/// <param name="frictionSlope">The friction slope in feet per foot.</param>
		/// <param name="roughnessCoefficient">A roughness coefficient.</param>
		/// <param name="hydraulicRadius">The hydraulic radius in feet.</param>
		/// <param name="kinematicViscosity"></param>
		/// <returns>Velocity in feet per second.</returns>
		public override double SolveForVelocity(double frictionSlope, double roughnessCoefficient, double hydraulicRadius, double kinematicViscosity)
		{
			if (!IsValidRoughness(roughnessCoefficient)) 
			{
				throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
			}
			
			double tempVelocity = 0.0;
			if (Math.Abs(frictionSlope) > 0.0)
			{
				// V = 1.318 C R^0.63 S^0.54 in US units; e.g. C = 120, R = 0.25, S = 0.01 gives
				// about 6.9 ft/s.
				tempVelocity = (HAZEN_CONSTANT * roughnessCoefficient * Math.Pow(hydraulicRadius, RADIUS_EXPONENT) * Math.Pow(Math.Abs(frictionSlope), SLOPE_EXPONENT));
			}
			else
			{
				// A zero slope is treated as a slope of 1.
				tempVelocity = (HAZEN_CONSTANT * roughnessCoefficient * Math.Pow(hydraulicRadius, RADIUS_EXPONENT));
			}
			// The magnitude comes from the absolute slope and the sign of the slope is applied
			// here.
			if(frictionSlope < 0.0) 
			{
				tempVelocity = -tempVelocity;
			}
			if (double.IsNaN(tempVelocity)) 
			{
				tempVelocity = 0.0;
			}
			return tempVelocity;
		}

		/// <summary>
		/// Solves for the Roughness Coefficient using the Hazen Williams method.
		/// </summary>
		/// <param name="frictionSlope">The friction slope in feet per foot.</param>
		/// <param name="velocity">Velocity in feet per second.</param>
		/// <param name="hydraulicRadius">The hydraulic radius in feet.</param>
		/// <param name="frictionFactor">unused</param>
		/// <param name="kinematicViscosity">unused</param>
		/// <returns></returns>
		public override double SolveForRoughnessCoefficient(double frictionSlope, double velocity,double hydraulicRadius, double frictionFactor, double kinematicViscosity)
		{
			// A zero slope or radius divides by zero and returns infinity, because no check is
			// made here.
			return Math.Abs(velocity) / (HAZEN_CONSTANT * Math.Pow(hydraulicRadius, RADIUS_EXPONENT) * Math.Pow(Math.Abs(frictionSlope), SLOPE_EXPONENT));
		}

		/// <summary>
		/// Solves the friction slope using the Hazen Williams method.
		/// </summary>
		/// <param name="velocity">Velocity in feet per second.</param>
		/// <param name="roughnessCoefficient">A roughness coefficient.</param>
		/// <param name="hydraulicRadius">The hydraulic radius in feet.</param>
		/// <param name="kinematicViscosity"> Unused.</param>
		/// <returns>The friction slope in feet per foot.</returns>
		public override double SolveForFrictionSlope(double velocity, double roughnessCoefficient, double hydraulicRadius, double kinematicViscosity)
		{
			if (!IsValidRoughness(roughnessCoefficient)) 
			{
				throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
			}
			
			double tempRadiusPowerConstant = Math.Pow(hydraulicRadius, RADIUS_EXPONENT);
			// The velocity equation inverted: S = (|V| / (1.318 C R^0.63))^(1/0.54).
			double tempFrictionSlope = Math.Pow(((Math.Abs(velocity) / (HAZEN_CONSTANT * roughnessCoefficient * tempRadiusPowerConstant))), (1.0 / SLOPE_EXPONENT));

			if (velocity < 0.0) 
			{
				return -tempFrictionSlope;
			}
			else 
			{
				return tempFrictionSlope;
			}
		}
		#endregion

		#region Private variables
		/// <summary>
		/// Created once when the type is first used; the private constructor leaves this as the
		/// only instance.
		/// </summary>
		private static HazenWilliams m_instance = new HazenWilliams( );
		
		private const double UNIT_CONVERSION_FACTOR = 4.73;
		private const double HAZEN_CONSTANT = 1.318;
		private const double RADIUS_EXPONENT = 0.63;
		private const double SLOPE_EXPONENT = 0.54;
		#endregion
	}

	#endregion
}
