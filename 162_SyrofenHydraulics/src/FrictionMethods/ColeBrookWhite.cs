using System;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.FrictionMethods
{

	#region ColeBrookWhite Class

	/// <summary>
	/// Summary description for ColeBrookWhite.
	/// </summary>
	public class ColeBrookWhite : IFrictionFactorSolver
	{
		#region ColeBrookWhite Constructor
		
		/// <summary>
		/// Constructs an ColeBrookWhite object.
		/// <param name="IsClosed">A value indicating whether flow is under pressure.</param>
		/// </summary>
		public ColeBrookWhite(bool IsClosed)
		{
			// The flow constant sets the divisor on roughness over hydraulic radius in the
			// Colebrook-White term: 14.8 when closed, 12.0 when open.
			if (IsClosed) 
			{
				m_IsClosed = true;
				m_FlowConstant = CLOSED_SURFACE_CONSTANT;
			}
			else 
			{
				m_IsClosed = false;
				m_FlowConstant = OPEN_SURFACE_CONSTANT;
			}
		}

		#endregion
		#region Methods - Public
		/// <summary>
		/// Solves the friction factor using the Colebrook White method using the numeric solvers available.
		/// </summary>
		/// <param name="roughnessCoefficient"> The roughness of the surface.</param>
		/// <param name="hydraulicRadius">The ratio of the area to wetted perimeter.</param>
		/// <param name="reynoldsNumber">The ratio of inertial forces to viscous forces.</param>
		/// <returns>Friction Factor.</returns>
		public virtual double SolveForFrictionFactor(double roughnessCoefficient, double hydraulicRadius, double reynoldsNumber) 
		{
			double tempFrictionFactor;
			// At Reynolds 2000 or below the laminar value 64/Re is used, e.g. Re = 1600 gives
			// 0.04; Re = 0 divides by zero and gives infinity.
			if (reynoldsNumber <= 2000.0) 
			{
				tempFrictionFactor = 64.0 / reynoldsNumber; 
			}
			else 
			{
				ZeroBracket tempZeroBracket = BracketFrictionFactor(roughnessCoefficient, hydraulicRadius, reynoldsNumber);
				RootFindBrent tempRootFinder = RootFindBrent.Instance;
				// Brent's method solves within 1e-6, starting from the bracket built below.
				tempFrictionFactor = tempRootFinder.Solve(tempZeroBracket, 1e-06);
			}
			
			return tempFrictionFactor;
		}


		private ZeroBracket BracketFrictionFactor(double roughnessCoefficient, double hydraulicRadius, double reynoldsNumber) 
		{
			// The starting guess is the fully rough value 1/(1.14 + 2 log10(4R/k))^2. Any input
			// giving a non-positive or NaN log term throws below.
			double tempNumerator = 4.0 * hydraulicRadius / Math.Abs(roughnessCoefficient);
			double tempMinZero = double.NaN ;
			if (tempNumerator > 0.0) 
			{
				tempNumerator = 1.14 + 2.0 * Math.Log10(tempNumerator);
				if (tempNumerator > 0.0) 
				{
					tempMinZero = Math.Pow(tempNumerator, -2.0);
				}
			}
			
			if (double.IsNaN(tempMinZero)) {
				throw new System.Exception("Non-converging variables. Please check your variables.");
			}
			
			IOneDimensionalFunction colebrookWhiteFrictionFactorFunction = new ColebrookWhiteFrictionFactorFunction(roughnessCoefficient, hydraulicRadius, reynoldsNumber,m_IsClosed);

			ZeroBracket zeroInterval = new ZeroBracket(colebrookWhiteFrictionFactorFunction);
			// The starting interval is the guess to 1% above it, e.g. 0.02 to 0.0202.
			zeroInterval.AssignMinMax(tempMinZero, (tempMinZero + tempMinZero / 100.0)) ;
			return zeroInterval;
		}

		/// <summary>
		/// Solves for the roughness coefficient using the ColeBrookWhite equation.
		/// </summary>
		/// <param name="frictionFactor"></param>
		/// <param name="hydraulicRadius"></param>
		/// <param name="reynoldsNumber"></param>
		/// <returns></returns>
		public double SolveForRoughnessCoefficient(double frictionFactor, double hydraulicRadius, double reynoldsNumber) 
		{
			// Colebrook-White rearranged for roughness: k = (10^(-1/(2 sqrt f)) - 2.51/(Re sqrt
			// f)) times the flow constant times R. It can come out negative.
			double tempRoughnessCoefficient = (Math.Pow(10.0, (-0.5 / Math.Sqrt(frictionFactor))) - 2.51 / reynoldsNumber / Math.Sqrt(frictionFactor)) * m_FlowConstant * hydraulicRadius;
			
			return tempRoughnessCoefficient;
		}

		/// <summary>
		/// Solves for the reynolds number of a flow channel using the provided parameters
		/// </summary>
		/// <param name="velocity">velocity in feet per second</param>
		/// <param name="hydraulicRadius"> hydraulic radius in feet</param>
		/// <param name="kinematicViscosity"> kinematic viscosity</param>
		/// <returns>The reynolds number.</returns>
		public double SolveForReynoldsNumber(double velocity, double hydraulicRadius, double kinematicViscosity) {
			// Uses 4R as the length, the hydraulic diameter of a full circular pipe.
			double tempReynoldsNumber = (4.0 * velocity * hydraulicRadius) / kinematicViscosity;
			return tempReynoldsNumber;
		}

		/// <summary>
		/// Returns the flow constant
		/// </summary>
		/// <returns></returns>
		public double FlowConstant() 
		{
			return m_FlowConstant;
		}
		#endregion

		#region Private Variables

		private bool m_IsClosed;
		private double m_FlowConstant;
		
		private const double CLOSED_SURFACE_CONSTANT = 14.8;
		private const double OPEN_SURFACE_CONSTANT = 12.0;
		
		#endregion
	}

	#endregion

}
