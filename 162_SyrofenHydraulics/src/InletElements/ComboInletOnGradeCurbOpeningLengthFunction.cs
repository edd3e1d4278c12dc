/*
 * Wraps the combo-inlet interception calculation as a one-variable function of curb opening
 * length, so a root finder can search for the length that yields a target efficiency. All other
 * inputs are captured once in the constructor and stay fixed across evaluations.
 */
using Syrofen.Support.NumericalMethods.RootFinding;


namespace Syrofen.Hydraulics.InletElements
{

	public class ComboInletOnGradeCurbOpeningLengthFunction : IOneDimensionalFunction
	{
		#region Fields
		/// <summary>
		/// A calculator created and owned by this function; only its CalculateInterceptedFlow and
		/// CalculateEfficiency methods are used.
		/// </summary>
		private ComboInletOnGrade m_ComboInletOnGradeCalculator = new ComboInletOnGrade();

		private double m_Efficiency;
		private double m_Discharge;
		private double m_Slope;
		private double m_GutterWidth;
		private double m_GutterCrossSlope;
		private double m_RoadCrossSlope;
		private double m_Roughness;
		private double m_DepressionWidth;
		private double m_GrateLength;
		private double m_GrateWidth;
		private double m_ActiveGrateLength;
		private double m_SplashOverVelocity;
		private double m_TotalInterceptionLength;
		private GrateFlowOption m_GrateFlowOption;
		#endregion // Fields

		#region Constructors

		public ComboInletOnGradeCurbOpeningLengthFunction(double efficiency, double discharge, double slope, double gutterWidth,
			double gutterCrossSlope, double roadCrossSlope, double roughness, double depressionWidth,
			double grateLength, double grateWidth, double activeGrateLength, double splashOverVelocity, double totalInterceptionLength, GrateFlowOption grateFlowOption)
		{
			m_Efficiency = efficiency;
			m_Discharge = discharge;
			m_Slope = slope;
			m_GutterWidth = gutterWidth;
			m_GutterCrossSlope = gutterCrossSlope;
			m_RoadCrossSlope = roadCrossSlope;
			m_Roughness = roughness;
			m_DepressionWidth = depressionWidth;
			m_GrateLength = grateLength;
			m_GrateWidth = grateWidth;
			m_ActiveGrateLength = activeGrateLength;
			m_SplashOverVelocity = splashOverVelocity;
			m_TotalInterceptionLength = totalInterceptionLength;
			m_GrateFlowOption = grateFlowOption;
		}

		#endregion // Constructors

		#region Members

		/// <summary>
		/// x is the trial curb opening length and fills the curbLength slot. The result is target
		/// minus computed efficiency: zero at the solution and positive while the trial length
		/// captures too little. For example, a target of 0.8 against a computed 0.86 gives −0.06.
		/// </summary>
		public double FGivenX(double x)
		{
			double interceptedFlow = m_ComboInletOnGradeCalculator.CalculateInterceptedFlow(m_Discharge, 
				m_Slope, m_GutterWidth, m_GutterCrossSlope, m_RoadCrossSlope, m_Roughness, m_DepressionWidth,
				x, m_GrateLength, m_GrateWidth, m_ActiveGrateLength, m_SplashOverVelocity, m_TotalInterceptionLength, m_GrateFlowOption);

			double calculatedEfficiency = m_ComboInletOnGradeCalculator.CalculateEfficiency(interceptedFlow, m_Discharge);

			return m_Efficiency - calculatedEfficiency;
		}

		#endregion // Members
	}
}
