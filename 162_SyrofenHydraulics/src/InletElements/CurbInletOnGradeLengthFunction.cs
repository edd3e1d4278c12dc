/*
 * Turns curb-inlet efficiency into a root-finding residual: target efficiency minus the efficiency
 * at trial length x. The residual equals the target at x = 0 and target − 1 at the total
 * interception length.
 */
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
	public class CurbInletOnGradeLengthFunction : IOneDimensionalFunction
	{
		#region Fields

		CurbInletOnGradeBase m_CurbInletOnGrade;
		private double m_TotalInterceptionLength;
		private double m_Efficiency;

		#endregion // Fields

		#region Constructors

		public CurbInletOnGradeLengthFunction(double totalInterceptionLength, double efficiency)
		{
			m_TotalInterceptionLength = totalInterceptionLength;
			m_Efficiency = efficiency;
			m_CurbInletOnGrade = new CurbInletOnGradeBase();
		}

		#endregion // Constructors

		#region Members

		public double FGivenX(double x)
		{
			double effeciency = m_CurbInletOnGrade.CalculateEfficiency(m_CurbInletOnGrade.CalculateLengthFactor(x, m_TotalInterceptionLength));
			return m_Efficiency - effeciency;
		}

		#endregion // Members
	}
}
