/*
 * Sizes a kerb inlet in a sag by searching for the opening length whose ponded depth produces a
 * target spread. Depth comes from a weir relation applied to the longitudinal projection of the
 * kerb opening. KerbInletInSagLengthFunction turns a trial length into the target spread minus the
 * spread a ConventionalGutterSection gives at that depth. Brent's method, bracketed between 0 and
 * 100 m, drives that difference to zero.
 */
using System;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
	public class KerbInletInSag : InletInSagBase
	{
		public KerbInletInSag() : base(){}

		public double CalculateDepthInMeters(double gutterFlowInCMS, double kerbLengthInMeters, double kerbAngleAlphaInRadians, double kerbAngleBetaInRadians)
		{
			// Non-positive flow is rejected, and a flow below 0.00001 m³/s is treated as producing
			// no ponding.
			if (gutterFlowInCMS <= 0)
			{
				throw new Exception("Discharge must be greater than zero.");
			}

			if (gutterFlowInCMS < .00001)
				return 0.0;

			KerbInletOnGradient kerbInlet = new KerbInletOnGradient();
			// The kerb length is projected onto the gutter direction before the weir equation is
			// applied; when both angles are zero, the length passes through unchanged.
			double kerbOpeningLengthProjectionInMeters = KerbInletOnGradient.CalculateLongitudinalKerbOpeningLength(kerbLengthInMeters, kerbAngleAlphaInRadians, kerbAngleBetaInRadians);
			double depthInMeters = CalculateWeirDepth(kerbOpeningLengthProjectionInMeters, gutterFlowInCMS);

			return depthInMeters;
		}

		public double CalculateKerbLengthInMeters(double spread, double gutterFlowInCMS, double gutterCrossSlope, double roadCrossSlope, double gutterWidth, double kerbAngleAlphaInRadians, double kerbAngleBetaInRadians)
		{
			// All four checks run before any solving. Here both angles must be strictly positive,
			// whereas the projection on its own accepts two zero angles.
			if (spread <= 0)
			{
				throw new Exception("Spread must be greater than zero.");
			}
			if (gutterFlowInCMS <= 0)
			{
				throw new Exception("Discharge must be greater than zero.");
			}
			if (kerbAngleAlphaInRadians <= 0)
			{
				throw new Exception("Angle alpha must be greater than zero.");
			}
			if (kerbAngleBetaInRadians <= 0)
			{
				throw new Exception("Angle beta must be greater than zero.");
			}

			// The shared solver instance is used with a tolerance of 0.001 on the kerb length.
			RootFindBrent myBrentSolver = RootFindBrent.Instance;

			return myBrentSolver.Solve(BracketKerbLengthInMeters(spread, gutterFlowInCMS, gutterCrossSlope, roadCrossSlope, gutterWidth, kerbAngleAlphaInRadians, kerbAngleBetaInRadians), .001);
		}

		private double CalculateWeirDepth(double kerbLengthInMeters, double gutterFlowInCMS)
		{
			// This is the weir depth d = (Q / (1.6 L))^(2/3). For example, Q = 0.3 and L = 1 give
			// 0.1875^(2/3), which is about 0.328 m.
			double weirDepth = Math.Pow(gutterFlowInCMS / (1.6 * kerbLengthInMeters), 2 / (double)3);
			return weirDepth;
		}
		/// <summary>
		/// Builds the solver's search interval: the length function wrapped in a ZeroBracket with
		/// bounds of 0 and 100 m.
		/// </summary>
		private ZeroBracket BracketKerbLengthInMeters(double spread, double gutterFlowInCMS, double gutterCrossSlope, double roadCrossSlope, double gutterWidth, double kerbAngleAlphaInRadians, double kerbAngleBetaInRadians)
		{
			double minimumBracket;
			double maximumBracket;

			KerbInletInSagLengthFunction kerbInletLengthFunction = new KerbInletInSagLengthFunction(spread, gutterFlowInCMS, gutterCrossSlope, roadCrossSlope, gutterWidth, kerbAngleAlphaInRadians, kerbAngleBetaInRadians);
			ZeroBracket kerbLengthBracket = new ZeroBracket(kerbInletLengthFunction);

			minimumBracket = 0.0;
			maximumBracket = 100.0;

			kerbLengthBracket.AssignMinMax(minimumBracket, maximumBracket);

			return kerbLengthBracket;
		}
	}
	

	/// <summary>
	/// Exposes the kerb-sizing residual as a one-dimensional function of trial length for the root
	/// finder; all other inputs are fixed at construction.
	/// </summary>
	public class KerbInletInSagLengthFunction : IOneDimensionalFunction
	{
		private ConventionalGutterSection m_GutterSection;

		private KerbInletInSag m_KerbInletInSag;

		private double m_SpreadInMeters;
		private double m_GutterFlowInCMS;
		private double m_GutterCrossSlope;
		private double m_RoadCrossSlope;
		private double m_GutterWidthInMeters;
		private double m_KerbAngleAlphaInRadians;
		private double m_KerbAngleBetaInRadians;


		public KerbInletInSagLengthFunction(double spreadInMeters, double gutterFlowInCMS, double gutterCrossSlope, double roadCrossSlope, double gutterWidthInMeters, double kerbAngleAlphaInRadians, double kerbAngleBetaInRadians)
		{
			m_SpreadInMeters = spreadInMeters;
			m_GutterFlowInCMS = gutterFlowInCMS;
			m_GutterCrossSlope = gutterCrossSlope;
			m_RoadCrossSlope = roadCrossSlope;
			m_GutterWidthInMeters = gutterWidthInMeters;
			m_KerbAngleAlphaInRadians = kerbAngleAlphaInRadians;
			m_KerbAngleBetaInRadians = kerbAngleBetaInRadians;

			// Each function instance creates its own gutter section and calculator once, here, and
			// reuses them on every evaluation.
			m_GutterSection = new ConventionalGutterSection();
			m_KerbInletInSag = new KerbInletInSag();
		}

		#region IOneDimensionalFunction Members

		public double FGivenX(double aLengthTrialValueInMeters)
		{
			double depthInMeters = m_KerbInletInSag.CalculateDepthInMeters(m_GutterFlowInCMS, aLengthTrialValueInMeters, m_KerbAngleAlphaInRadians, m_KerbAngleBetaInRadians);

			// Spread at depth for gutter shape
			double spreadCalculatedAtDepthInMeters = m_GutterSection.CalculateSpreadUsingDepth(depthInMeters, 0.0, 0.0, m_GutterCrossSlope, m_RoadCrossSlope, m_GutterWidthInMeters);
			// The residual is positive when the computed spread is narrower than the target, and
			// the root finder seeks the length at which it is zero.
			double functionXError = m_SpreadInMeters - spreadCalculatedAtDepthInMeters;

			return functionXError;
		}

		#endregion
	}
}
