/*
 * Lets a root finder size a combo inlet whose curb opening and grate share one length. For each
 * trial length it derives active grate length, splash-over velocity and total interception length,
 * then runs the conventional-gutter interception. It returns how far the resulting efficiency
 * falls short of the target.
 */
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
	public class ComboInletOnGradeEqualOpeningLengthsFunction : IOneDimensionalFunction
	{
		#region Fields

		private ComboInletOnGrade m_ComboInletOnGrade;
		private GrateInletOnGrade m_GrateInletOnGrade;
		private CurbInletOnGrade m_CurbInletOnGrade;

		private double m_Efficiency;
		private double m_Discharge;
		private double m_Clogging;
		private double m_Slope;
		private double m_RoughnessCoefficient;
		private double m_EquivalentCrossSlope;
		private double m_GutterWidth;
		private double m_GutterCrossSlope;
		private double m_RoadCrossSlope; 
		private double m_DepressionWidth;
		private double m_GrateWidth;
		private GrateType m_GrateType;
		private GrateFlowOption m_GrateFlowOption;
		#endregion // Fields

		#region Constructors

		public ComboInletOnGradeEqualOpeningLengthsFunction(double efficiency, double discharge, double clogging, double slope, 
			double roughnessCoefficient, double equivalentCrossSlope, double gutterWidth, double gutterCrossSlope,
			double roadCrossSlope, double depressionWidth, double grateWidth, GrateType grateType, GrateFlowOption grateFlowOption)
		{
			// Targets above 0.9999 are lowered by 0.0001, so 1.0 becomes 0.9999 and 0.99995
			// becomes 0.99985. Targets at or below 0.9999 are kept as given.
			m_Efficiency = efficiency > 0.9999 ? efficiency - 0.0001 : efficiency;
			m_Discharge = discharge;
			m_Clogging = clogging;
			m_Slope = slope;
			m_RoughnessCoefficient = roughnessCoefficient;
			m_EquivalentCrossSlope = equivalentCrossSlope; 
			m_GutterWidth = gutterWidth;
			m_GutterCrossSlope = gutterCrossSlope;
			m_RoadCrossSlope = roadCrossSlope;
			m_DepressionWidth = depressionWidth;
			m_GrateWidth = grateWidth;
			m_GrateType = grateType;
			m_GrateFlowOption = grateFlowOption;
			m_ComboInletOnGrade = new ComboInletOnGrade();
			m_GrateInletOnGrade = new GrateInletOnGrade();
			m_CurbInletOnGrade = new CurbInletOnGrade();
		}



		#endregion // Constructors

		#region Members

		/// <summary>
		/// x fills both curbLength and grateLength. The grate's effective length comes from
		/// CalculateActiveGrateLength(x, clogging), and that active length also sets the
		/// splash-over velocity for the grate type.
		/// </summary>
		public double FGivenX(double x)
		{
			double activeGrateLength = m_GrateInletOnGrade.CalculateActiveGrateLength(x, m_Clogging);
			double splashOverVelocity = m_GrateInletOnGrade.CalculateSplashOverVelocity(m_GrateType, activeGrateLength);
			// This depends only on fixed fields, so it is the same for every trial x.
			double interceptionLength = m_CurbInletOnGrade.CalculateTotalInterceptionLength(m_Discharge, m_Slope, m_RoughnessCoefficient, m_EquivalentCrossSlope);

			double interceptedFlow = m_ComboInletOnGrade.CalculateInterceptedFlow(m_Discharge, m_Slope, m_GutterWidth,
				m_GutterCrossSlope, m_RoadCrossSlope, m_RoughnessCoefficient, m_DepressionWidth,
				x, x, m_GrateWidth, activeGrateLength, splashOverVelocity, interceptionLength, m_GrateFlowOption);

			double calculatedEfficiency = m_ComboInletOnGrade.CalculateEfficiency(interceptedFlow, m_Discharge);

			// Positive when the trial length captures less than the target fraction, negative when
			// it captures more.
			return m_Efficiency - calculatedEfficiency;
		}

		#endregion // Members
	}
}
