using System;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.FrictionMethods
{
	#region ColebrookWhiteFrictionFactorFunction Class

	/// <summary>
	/// Summary description for ColebrookWhiteFrictionFactorFunction.
	/// </summary>
	public class ColebrookWhiteFrictionFactorFunction : IOneDimensionalFunction
	{
		#region ColebrookWhiteFrictionFactorFunction Constructor

		/// <summary>
		/// Constructs a Colebrook-White Friction Factor Function 
		/// </summary>
		/// <param name="roughnessCoefficient"></param>
		/// <param name="hydraulicRadius"></param>
		/// <param name="reynoldsNumber"></param>
		/// <param name="isClosed"></param>
		public ColebrookWhiteFrictionFactorFunction(double roughnessCoefficient, double hydraulicRadius, double reynoldsNumber, bool isClosed) 
		{
			m_ReynoldsNumber = reynoldsNumber;
            if (isClosed)
            {
                m_FlowConstant = 14.8;
            }
            else
            {

                m_FlowConstant = 12.0;
            }
            // Precomputes k/(C R) once, because FGivenX is called many times during root finding.
            m_PreCalculation = roughnessCoefficient / m_FlowConstant / hydraulicRadius;
		}
		#endregion

		#region Methods - Public
		/// <summary>
		/// Returns the functional result for a given independant value.
		/// </summary>
		/// <param name="frictionFactor">An independant value.</param>
		/// <returns>The functional result</returns>
		public double FGivenX(double frictionFactor) 
		{
			// Colebrook-White written as 1/sqrt(f) + 2 log10(k/(C R) + 2.51/(Re sqrt f)); it is
			// zero at the friction factor that solves it.
			double tempResult = ((1.0 / Math.Sqrt(frictionFactor)) + (2.0)*Math.Log10(m_PreCalculation + 2.51 / m_ReynoldsNumber / Math.Sqrt(frictionFactor)));
			return tempResult ;
		}
		#endregion

		#region Private Variables

		private double m_ReynoldsNumber;
		private double m_FlowConstant;
		private double m_PreCalculation;

		#endregion
	}
	#endregion
}
