/*
 * Holds the curb-opening-on-grade relations: total interception length from flow, slope, roughness
 * and cross slope, and efficiency from the fraction of that length supplied. It also computes
 * equivalent cross slopes for depressed conventional and parabolic gutters. CalculateLength
 * inverts the efficiency curve with RootFindBrent, using CurbInletOnGradeLengthFunction over a
 * bracket from zero to the total interception length.
 */
using System;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
	public class CurbInletOnGradeBase : InletOnGradeBase 
	{
		#region Constructors

		public CurbInletOnGradeBase()
		{
		}

		#endregion // Constructors

		#region Members

		/// <summary>
		/// Efficiency is 1 − (1 − factor)^1.8, capped at 1 once the factor exceeds 1. A factor of
		/// 0.5 gives about 0.713, and a factor of 0 gives 0.
		/// </summary>
		public double CalculateEfficiency(double lengthFactor)
		{
			if (lengthFactor > 1.0)
			{
				return 1.0;
			}
			else
			{
				return 1 - Math.Pow(1.0 - lengthFactor, 1.8);
			}
		}

		public double CalculateLengthFactor(double length, double totalInterceptionLength)
		{
			return length / totalInterceptionLength;
		}

		public double CalculateTotalInterceptionLength(double discharge, double slope, double roughness, double equivalentCrossSlope)
		{
			// A zero roughness or zero cross slope makes the last term infinite.
			return 0.6 * Math.Pow(discharge, 0.42) * Math.Pow(slope, 0.3) * Math.Pow(1.0 / roughness / equivalentCrossSlope, 0.6);
		}

		/// <summary>
		/// Without gutter or local depression, the road cross slope is returned unchanged.
		/// Otherwise the combined depression is divided by an effective width and weighted by a
		/// flow ratio. For example, road slope 0.02, ratio 0.5 and gutter depression 0.1 over width
		/// 2 give 0.045. With no gutter width and no depression width the result is 0.
		/// </summary>
		public double CalculateEquivalentCrossSlope(double gutterWidth, double roadCrossSlope, double gutterCrossSlope, double gutterDepression, 
			double localDepression, double depressionWidth, double spread)
		{
			if (localDepression == 0 && gutterDepression == 0)
			{
				return roadCrossSlope;
			}
			else
			{
				double effectiveWidth;
				double gutterFlowRatio;

				if (gutterWidth > 0.0)
				{
					if (gutterDepression > 0.0 && localDepression > 0.0)
					{
						effectiveWidth = Math.Max(depressionWidth, gutterWidth);
					}
					else if (localDepression > 0.0)
					{
						effectiveWidth = depressionWidth;
					}
					else
					{
						effectiveWidth = gutterWidth;
					}

					gutterFlowRatio = CalculateFlowRatio(gutterWidth, roadCrossSlope, spread, gutterCrossSlope);
					return roadCrossSlope + gutterFlowRatio * (gutterDepression + localDepression) / (effectiveWidth);
				}
				else
				{
					if (depressionWidth == 0.0)
					{
						return 0.0;
					}

					gutterFlowRatio = CalculateFlowRatio(depressionWidth, roadCrossSlope, spread, roadCrossSlope);


					return roadCrossSlope + gutterFlowRatio * (localDepression) / (depressionWidth);
				}
			}
		}


		/// <summary>
		/// With no depression width, the parabola's own slope terms are used with a fixed
		/// depression of 0.1: height 0.5 and width 20 give 0.05 − 2 × 0.00125 × 0.1 = 0.04975. With
		/// a depression width, height and width are first enlarged by the depression.
		/// </summary>
		public double CalculateParabolicEquivalentCrossSlope(double parabolicHeight, double parabolicWidth, double localDepression, double localDepressionWidth, double spread)
		{
			
			if (localDepressionWidth <= 0.0)
			{
				const double DefaultLocalDepression = 0.1;
				double parabolicA = parabolicHeight;
				double parabolicB = parabolicWidth;

				double f_prime = 2.0 * parabolicA / parabolicB;
				double f_double_prime = parabolicA / (parabolicB * parabolicB);
				return f_prime - 2.0 * f_double_prime * DefaultLocalDepression;

			}
			
			double parabolicFullHeight = parabolicHeight + localDepression;
			double parabolicFullWidth = parabolicWidth + localDepressionWidth;

			double full_f_prime = 2.0 * parabolicFullHeight / (parabolicFullWidth);
			double full_f_double_prime = parabolicFullHeight / (parabolicFullWidth * parabolicFullWidth);

			return full_f_prime - 2.0 * full_f_double_prime * localDepressionWidth;
		}
		public double CalculateLength(double totalInterceptionLength, double efficiency)
		{
			RootFindBrent root = RootFindBrent.Instance;
			const double MinimumInterval = 0.001;
			return root.Solve(BracketLength(totalInterceptionLength, efficiency), MinimumInterval);
		}

		#endregion // Members

		#region Helpers

		ZeroBracket BracketLength(double totalInterceptionLength, double efficiency)
		{
			const double LowerBracket = 0.0;
			// Efficiency is 0 at length 0 and 1 at the total interception length, so any target
			// between 0 and 1 changes sign inside this bracket.
			double upperBracket = totalInterceptionLength;
			CurbInletOnGradeLengthFunction func = new CurbInletOnGradeLengthFunction(totalInterceptionLength, efficiency);
			ZeroBracket zb = new ZeroBracket(func);
			zb.AssignMinMax(LowerBracket, upperBracket);

			return zb;
		}

		#endregion // Helpers
	}
}
