using System;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.FrictionMethods
{
	#region DarcyWeisbach Class

	/// <summary>
	/// Summary description for DarcyWeisbach.
	/// </summary>
	public class DarcyWeisbach : FrictionMethodBase
	{
		#region DarcyWeisbach Constructor
		
		/// <summary>
		/// Constructs an DarcyWeisbach object with the given friction factor solver.
		/// </summary>
		public DarcyWeisbach(IFrictionFactorSolver frictionFactorSolver)
		{
			// The solver sets both the friction-factor equation and the flow constant used in
			// bracketing.
			m_FrictionFactorSolver = frictionFactorSolver;
		}
		#endregion

		#region Methods - Public

		/// <summary>
		/// Solves for the velocity in feet per second using Darcy-Weisbach.
		/// </summary>
		/// <param name="frictionSlope">The friction slope in feet per foot.</param>
		/// <param name="roughnessCoefficient">A roughness coefficient.</param>
		/// <param name="hydraulicRadius">The hydraulic radius in feet.</param>
		/// <param name="kinematicViscosity">(Undocumented)</param>
		/// <returns>A velocity in feet per second.</returns>
		public override double SolveForVelocity(double frictionSlope, double roughnessCoefficient, double hydraulicRadius, double kinematicViscosity)
		{
			if (!IsValidRoughness(roughnessCoefficient)) 
			{
				throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
			}
			
			if (kinematicViscosity <= 0.0) 
			{
				throw new Exception(TextManager.Current["fmKinematicViscosityMustBeGreaterThanZero"]);
			}

			// A zero, negative or NaN hydraulic radius returns zero velocity without an exception.
			if((hydraulicRadius <= 0.0) || (double.IsNaN(hydraulicRadius)))
			{
				return 0.0;
			}
			// Below a 0.05 ft radius, Manning's equation is used with an n derived from the
			// roughness, and Brent's method is skipped.
			if (hydraulicRadius < 0.05)
			{
				double roughnessNValue = BestEstimateOfManningsNGivenRoughness(roughnessCoefficient);
				double myVelocity = 0.0;
				// A zero slope is replaced by 1.0, so the result is a velocity per unit square
				// root of slope and not zero.
				if (Math.Abs(frictionSlope) > 0.0)
				{
					myVelocity = (1.485919 * Math.Pow(hydraulicRadius, 2.0 / 3.0) * Math.Sqrt(frictionSlope) / roughnessNValue);
				}
				else
				{
					myVelocity = (1.485919 * Math.Pow(hydraulicRadius, 2.0 / 3.0) * Math.Sqrt(1.0) / roughnessNValue);
				}
				return myVelocity;
			}
			try
			{
				ZeroBracket tempZeroBracket = BracketVelocity(roughnessCoefficient,hydraulicRadius,frictionSlope,kinematicViscosity);
				RootFindBrent tempRootFinder = RootFindBrent.Instance;
				// The bracket uses the absolute slope, so the root is positive; the sign of the
				// slope is applied afterwards.
				double tempVelocity = tempRootFinder.Solve(tempZeroBracket,0.0001);
				if(frictionSlope < 0)
				{
					tempVelocity = -tempVelocity;
				}
				if (double.IsNaN(tempVelocity)) 
				{
					tempVelocity = 0.0;
				}
				return tempVelocity;
			}
			catch(Exception ex)
			{
				throw new Exception(TextManager.Current["fmModelNotConverging"], ex);
			}
		}
		

		/// <summary>
		/// Solves for the Roughness Coefficient using the Darcy-Weisbach method.
		/// </summary>
		/// <param name="frictionSlope">The friction slope in feet per foot.</param>
		/// <param name="velocity">Velocity in feet per second.</param>
		/// <param name="hydraulicRadius">The hydraulic radius in feet.</param>
		/// <param name="frictionFactor"></param>
		/// <param name="kinematicViscosity">(Undocumented)</param>
		/// <returns></returns>
		public override double SolveForRoughnessCoefficient(double frictionSlope, double velocity, double hydraulicRadius, double frictionFactor, double kinematicViscosity)
		{
			if(kinematicViscosity <= 0.0)
			{
				throw new Exception(TextManager.Current["fmKinematicViscosityMustBeGreaterThanZero"]);
			}		
			double tempRoughnessCoefficient = m_FrictionFactorSolver.SolveForRoughnessCoefficient(frictionFactor, hydraulicRadius, SolveForReynoldsNumber(velocity, hydraulicRadius, kinematicViscosity));
			// A non-positive result means the inputs fall outside what the equation supports, so
			// this throws instead of returning it.
			if (tempRoughnessCoefficient <= 0) 
			{
				throw new Exception(TextManager.Current["fmModelNotConverging"]);
			}
			
			return tempRoughnessCoefficient;
		}
		
		
		/// <summary>
		/// Solves for the friction slope in feet per foot using Darcy-Weisbach.
		/// </summary>
		/// <param name="velocity">Velocity in feet per second.</param>
		/// <param name="roughnessCoefficient">A roughness coefficient.</param>
		/// <param name="hydraulicRadius">The hydraulic radius in feet.</param>
		/// <param name="kinematicViscosity">(Undocumented)</param>
		/// <returns>The friction slope in feet per foot.</returns>
		public override double SolveForFrictionSlope(double velocity, double roughnessCoefficient, double hydraulicRadius, double kinematicViscosity)
		{
			if (!IsValidRoughness(roughnessCoefficient)) 
			{
				throw new Exception(TextManager.Current["fmRoughnessMustBeGreaterThanZero"]);
			}
			
			if (kinematicViscosity <= 0.0) 
			{
				throw new Exception(TextManager.Current["fmKinematicViscosityMustBeGreaterThanZero"]);
			}
			
			double tempFrictionFactor = m_FrictionFactorSolver.SolveForFrictionFactor(roughnessCoefficient, hydraulicRadius, SolveForReynoldsNumber(velocity, hydraulicRadius, kinematicViscosity));

			//if velocity is negative, the friction slope must be negative
			double tempFrictionSlope = (Math.Pow(velocity,2.0) * tempFrictionFactor / 8.0 / 32.174 / hydraulicRadius);

			if (velocity < 0.0) 
			{
				return -tempFrictionSlope;
			}
			else
			{
				return tempFrictionSlope;
			}
		}
		
		public double SolveForReynoldsNumber(double velocity, double hydraulicRadius, double kinematicViscosity) 
		{
			if(kinematicViscosity <= 0.0)
			{
				throw new Exception(TextManager.Current["fmKinematicViscosityMustBeGreaterThanZero"]);
			}

			// The absolute value keeps the Reynolds number positive when velocity is negative.
			double tempReynoldsNumber = Math.Abs((4.0*velocity*hydraulicRadius)/kinematicViscosity);
			
			return tempReynoldsNumber;
		}

		public double SolveForFrictionFactor(double velocity, double hydraulicRadius,double slope, double reynoldsNumber) 
		{
			if (reynoldsNumber <= 2000) 
			{
				return 64.0 / reynoldsNumber;
			}

			// Darcy-Weisbach solved for f: 8 g R S / V^2. A zero velocity divides by zero.
			double tempFrictionFactor = Math.Abs((8.0 * hydraulicRadius * 32.174 * slope) / Math.Pow(velocity, 2.0));
			
			return tempFrictionFactor;
		}

		private double BestEstimateOfManningsNGivenRoughness(double RoughnessCoefficient)
		{
			if (IsValidRoughness(RoughnessCoefficient)) 
			{
				// Strickler-type estimate n = 0.0389 k^(1/6); e.g. k = 0.001 ft gives n of about
				// 0.0123.
				return 0.0389*Math.Pow(RoughnessCoefficient, 1.0/6.0);
			}
			return double.NaN;
		}


		/// <summary>
		/// Brackets the Velocity for the Darcy-Weisbach method.
		/// </summary>
		/// <param name="roughnessCoefficient">A roughness value.</param>
		/// <param name="hydraulicRadius">The hydraulic radius in feet.</param>
		/// <param name="slope">The friction slope.</param>
		/// <param name="kinematicViscosity"></param>
		/// <returns></returns>
		private ZeroBracket BracketVelocity(double roughnessCoefficient, double hydraulicRadius, double slope, double kinematicViscosity) 
		{


			double constant = m_FrictionFactorSolver.FlowConstant();
			
			double roughnessNValue = 0.0;
			// The slope's sign is removed here, and SolveForVelocity puts it back on the result.
			slope = Math.Abs(slope); 
			if(roughnessCoefficient > 0)
			{
				roughnessNValue = 0.0389*Math.Pow(roughnessCoefficient, 1.0/6.0);
			}

			double minZero = 0.0;
			if (Math.Abs(slope) > 0.0)
			{
				// The Manning velocity is used as a starting guess, and the interval is that value
				// to 1% above it. A zero roughness leaves n at 0 and makes the guess infinite.
				minZero = (1.485919 * Math.Pow(hydraulicRadius, 2.0 / 3.0) * Math.Sqrt(slope) / roughnessNValue);
			}
			else 
			{
				minZero = (1.485919 * Math.Pow(hydraulicRadius, 2.0 / 3.0) * Math.Sqrt(1.0) / roughnessNValue);
			}

			IOneDimensionalFunction function = new DarcyWeisbachVelocityFunction(roughnessCoefficient, hydraulicRadius, slope, kinematicViscosity, m_FrictionFactorSolver);
			ZeroBracket zeroInterval = new ZeroBracket(function);
			zeroInterval.AssignMinMax(minZero, (minZero + minZero / 100.0));
			return zeroInterval;
		}

		#endregion
		
		#region Private Variables

		private IFrictionFactorSolver m_FrictionFactorSolver;


		#endregion
	}
	#endregion
	#region DarcyWeisbachVelocityFunction Class

	/// <summary>
	/// Summary description for DarcyWeisbachVelocityFunction.
	/// </summary>
	public class DarcyWeisbachVelocityFunction : IOneDimensionalFunction
	{
		#region DarcyWeisbachVelocityFunction Constructor

		/// <summary>
		/// Constructs a Darcy-Weisbach Velocity Function
		/// </summary>
		/// <param name="aRoughnessCoefficient"></param>
		/// <param name="aHydraulicRadius"></param>
		/// <param name="slope"></param>
		/// <param name="aKinematicViscosity"></param>
		/// <param name="aFrictionFactorSolver"></param>
		public DarcyWeisbachVelocityFunction(double aRoughnessCoefficient, double aHydraulicRadius,double slope, double aKinematicViscosity, IFrictionFactorSolver aFrictionFactorSolver)
		{
			m_RoughesCoefficient = aRoughnessCoefficient;
			m_HydraulicRadius = aHydraulicRadius;
			m_Slope = slope;
			m_KinematicViscosity = aKinematicViscosity;
			m_FrictionFactorSolver = aFrictionFactorSolver;
		}
		#endregion
		#region Methods - Public
		/// <summary>
		/// Returns the functional result for a given independant value.
		/// </summary>
		/// <param name="velocity">An independant value.</param>
		/// <returns>The functional result</returns>
		public double FGivenX(double velocity) 
		{

			double reynoldsNumber = Math.Abs((4.0*velocity*m_HydraulicRadius)/m_KinematicViscosity);
			double frictionFactor = m_FrictionFactorSolver.SolveForFrictionFactor(m_RoughesCoefficient,m_HydraulicRadius, reynoldsNumber);

			double myZeroFunctionUsingSlope = 0.0;
			if (Math.Abs(m_Slope) > 0.0)
			{
				// Zero when V^2 = 8 g R S / f, the Darcy-Weisbach velocity for this slope.
				myZeroFunctionUsingSlope = (8.0 * 32.174 * m_HydraulicRadius * m_Slope) / frictionFactor - (velocity * velocity);
			}
			else
			{
				// A zero slope is treated as a slope of 1, matching the bracket in DarcyWeisbach.
				myZeroFunctionUsingSlope = (8.0 * 32.174 * m_HydraulicRadius) / frictionFactor - (velocity * velocity);
			}


			return myZeroFunctionUsingSlope;
		}
		#endregion
		#region Private Variables
		private double m_RoughesCoefficient;
		private double m_HydraulicRadius;
		private double m_Slope;
		private double m_KinematicViscosity;
		private IFrictionFactorSolver m_FrictionFactorSolver;
		#endregion
	}
	#endregion
}
