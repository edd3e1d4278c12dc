/*
 * Expresses the sag curb inlet's length search as a function for the root finder. Each evaluation
 * turns a trial opening length into a ponded depth for the fixed bypass flow. It then turns that
 * depth into a spread across a conventional gutter, using the stored depression and slopes, and
 * compares it with the target spread.
 */
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
	public class CurbInletInSagLengthFunction : IOneDimensionalFunction
	{
		#region Fields

		private ConventionalGutterSection m_GutterSection;

		private CurbInletInSag m_CurbInletInSag;

		private double m_Spread;
		private double m_LocalDepression;
		private double m_BypassFlow;
		private double m_OpeningHeight;
		private double m_GutterDepression;
		private double m_DepressionWidth;
		private double m_GutterCrossSlope;
		private double m_RoadCrossSlope;
		private double m_GutterWidth;
		private double m_InclineAngle;
		#endregion // Fields

		#region Constructors

		public CurbInletInSagLengthFunction(double spread, double localDepression, double bypassFlow, double openingHeight, double gutterDepression,
			double depressionWidth, double gutterCrossSlope, double roadCrossSlope, double gutterWidth, double inclineAngle)
		{
			m_Spread = spread;
			m_LocalDepression = localDepression;
			m_BypassFlow = bypassFlow;
			m_OpeningHeight = openingHeight;
			m_GutterDepression = gutterDepression;
			m_DepressionWidth = depressionWidth;
			m_GutterCrossSlope = gutterCrossSlope;
			m_RoadCrossSlope = roadCrossSlope;
			m_GutterWidth = gutterWidth;
			m_InclineAngle = inclineAngle;

			m_GutterSection = new ConventionalGutterSection();

			m_CurbInletInSag = new CurbInletInSag();
		}

		#endregion // Constructors

		#region Members

		/// <summary>
		/// x is the trial opening length and the only input that changes between evaluations. The
		/// result is target spread minus computed spread, which is zero when the trial length is
		/// right.
		/// </summary>
		public double FGivenX(double x)
		{
			double depth = m_CurbInletInSag.CalculateDepth(m_LocalDepression, m_BypassFlow, x, m_OpeningHeight, m_GutterDepression, m_DepressionWidth, m_GutterWidth, m_InclineAngle);
			double spreadg1 = m_GutterSection.CalculateSpreadUsingDepth(depth, m_LocalDepression, m_DepressionWidth,
				m_GutterCrossSlope, m_RoadCrossSlope, m_GutterWidth);

			return m_Spread - spreadg1;
		}

		#endregion // Members
	}
}
