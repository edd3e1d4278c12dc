/*
 * Computes spread, depth and flow area for a gutter whose section is a V between a sloped curb
 * face and a composite gutter-plus-road slope. The four geometry fields start as NaN and are set
 * through their properties, along with Roughness, LongitudinalSlope and FlowDischarge, before
 * ComputeGutterDepthGivenDischarge or ComputeSpreadGivenDepth is called. Going from discharge to
 * depth runs through CalculateVShapedSpread. It first estimates the spread from one combined slope
 * and, if the flow reaches past the gutter, iterates with a width-weighted slope until the spread
 * settles. That spread becomes a depth through the equivalent cross slope. Going from depth to
 * spread works in reverse through CalculateSpreadUsingDepthImpl.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.UniformFlowSections
{
	public class VShapedConventionalGutterSection : FreeSurfaceSection, IGutterSectionCalculator
	{
		/// <summary>
		/// These stay NaN until assigned, and the checks in CalculateVShapedSpread do not reject
		/// NaN, since every comparison with NaN is false.
		/// </summary>
		double m_gutterWidth = double.NaN;
		double m_curbCrossSlope = double.NaN;
		double m_roadCrossSlope = double.NaN;
		double m_gutterCrossSlope = double.NaN;

		/// <summary>
		/// Default constructor
		/// </summary>
		public VShapedConventionalGutterSection()
		{
			// no-op
		}

		public double ComputeGutterDepthGivenDischarge(double  discharge)
		{
			// The discharge is stored as section state, because the override below reads it from
			// FlowDischarge rather than from a parameter.
			FlowDischarge = discharge;
			return ComputeNormalDepthGivenDischarge();
		}

	
		public double ComputeSpreadGivenDepth(double gutterDepth)
		{
			// The depth is stored in m_FlowDepth, which ComputeTopWidthGivenDepth reads.
			FlowDepth = gutterDepth;
			return ComputeTopWidthGivenDepth();
		}
	
		public override double ComputeNormalDepthGivenDischarge()
		{			
			double spread = CalculateVShapedSpread(m_gutterWidth, m_curbCrossSlope, m_roadCrossSlope, m_gutterCrossSlope, Roughness, FlowDischarge, ChannelSlope);
			double returnDepth = CalculateDepthUsingSpread(spread, m_gutterWidth, m_curbCrossSlope, m_roadCrossSlope, m_gutterCrossSlope);
			return returnDepth;
		}

		public override double ComputeTopWidthGivenDepth()
		{
			// Zero local depression is passed, so the depression branch of
			// CalculateSpreadUsingDepth is skipped.
			return CalculateSpreadUsingDepth(m_FlowDepth, m_gutterWidth, m_curbCrossSlope, m_roadCrossSlope, m_gutterCrossSlope, 0, 0);
		}

		/// <summary>
		/// Combines the curb-face slope in series with a width-weighted road and gutter slope as
		/// Sc·S/(Sc+S). Example: curb 0.5, gutter 0.05 over width 2, road 0.02 and spread 10 give S
		/// = (0.02·8 + 0.05·2)/10 = 0.026, so the result is 0.5·0.026/0.526 ≈ 0.0247.
		/// </summary>
		public double CalculateEquivalentGutterCrossSlopeSx(double curbCrossSlopeVtoH, double gutterCrossSlopeVtoH, double roadCrossSlopeVtoH, double gutterWidth, double spread)
		{
			if (spread <= 0 || gutterWidth <= 0)
			{
				// With no spread or no gutter width, only the curb and gutter slopes are combined,
				// and the road slope is ignored.
				return (curbCrossSlopeVtoH * gutterCrossSlopeVtoH) / (curbCrossSlopeVtoH  + gutterCrossSlopeVtoH);
			}

			double tempCrossSlope = (roadCrossSlopeVtoH * (spread - gutterWidth)  + gutterCrossSlopeVtoH * gutterWidth) / spread;
			double returnSx = curbCrossSlopeVtoH * tempCrossSlope / (curbCrossSlopeVtoH  + tempCrossSlope);
			return returnSx;
		}

		public double CalculateVShapedSpread(double gutterWidth, double curbCrossSlope, double roadCrossSlope, double gutterCrossSlope, double roughnessCoefficient, double discharge, double channelSlope)
		{
			// Throws on non-positive roughness, slope, discharge or road slope, on a negative
			// gutter width, or on a gutter that has width but no positive slope; a zero-width
			// gutter may have any slope.
			if (roughnessCoefficient <= 0.0)
			{
				throw new Exception("Roughness Coefficient: " + roughnessCoefficient.ToString() + " is not a valid value.");		
			}

			if (channelSlope <= 0.0)
			{
				throw new Exception(TextManager.Current["fmChannelSlopeMustBeGreaterThanZero"]);
			}

			if (double.IsNaN(discharge) || discharge <= 0.0)
			{
				throw new Exception(TextManager.Current["fmDischargeMustBeGreaterThanZero"]);
			}

			if (roadCrossSlope <= 0.0)
			{
				throw new Exception(TextManager.Current["fmRoadCrossSlopeMustBeGreaterThanZero"]);
			}

			if (gutterWidth > 0.0 && gutterCrossSlope <= 0.0)
			{
				throw new Exception("Gutter Cross Slope must be greater than zero.");
			}

			if (gutterWidth < 0.0)
			{
				throw new Exception("Gutter Width must be greater than or equal zero.");
			}

			// The first estimate uses only the curb and gutter slopes: zero width and spread take
			// the early branch of the equivalent-slope method, so the third argument goes unused.
			double averageSx = CalculateEquivalentGutterCrossSlopeSx(curbCrossSlope, gutterCrossSlope, gutterCrossSlope, 0, 0);
			// This is the spread of a single-slope triangular section, (Q·n /
			// (0.56·Sx^1.67·√S))^0.375.
			double discriminant = Math.Pow(discharge * roughnessCoefficient / (0.56 * Math.Pow(averageSx, 1.67) * Math.Sqrt(channelSlope)), 0.375);
			
			//Local declarations for readability
			double gutterWidthInFeet = gutterWidth;
			double gutterDepth = gutterWidth * gutterCrossSlope;
			double gutterSpread = gutterDepth / curbCrossSlope;
			// This is the widest spread that stays within the gutter: the gutter width plus the
			// curb-face run at the gutter's outer depth. Example: width 2, gutter slope 0.05 and
			// curb slope 0.5 give depth 0.1, run 0.2 and a limit of 2.2.
			double maxGutterWidth = gutterSpread + gutterWidthInFeet;


			if (discriminant <= maxGutterWidth)
			{
				return discriminant;
			}
			
			// Turns the estimate into a starting trial past the gutter: the curb depth from the
			// combined slope, less the gutter drop, divided by the road slope, plus the gutter
			// width.
			double tempUniformHeight = discriminant * curbCrossSlope * gutterCrossSlope / (curbCrossSlope + gutterCrossSlope);
			double tempUniformDepth = tempUniformHeight - gutterWidth * gutterCrossSlope;
			double trialSpreadFlow = tempUniformDepth / roadCrossSlope;
			double trialSpreadFlowWidth = trialSpreadFlow + gutterWidth;

			bool convergedFlag = false;
			while (!convergedFlag)
			{
				double candidateSpread = CalculateVShapedSpreadImpl(trialSpreadFlowWidth, roadCrossSlope, gutterCrossSlope, gutterWidth, curbCrossSlope, roughnessCoefficient, discharge, channelSlope);
				// Stops when two successive spreads differ by at most 0.1% of the previous trial,
				// and the last candidate is the one returned.
				if (Math.Abs((candidateSpread - trialSpreadFlowWidth)) <= trialSpreadFlowWidth * 0.001)
				{
					trialSpreadFlowWidth = candidateSpread;
					convergedFlag = true;
				}
				else
				{
					trialSpreadFlowWidth = candidateSpread;
				}//endif
			} //WEND
			return trialSpreadFlowWidth;
		}

		public double CalculateDepthUsingSpread(double spread, double gutterWidth, double curbCrossSlope, double roadCrossSlope, double gutterCrossSlope)
		{
			double equivalantCrossSlope = CalculateEquivalentGutterCrossSlopeSx(curbCrossSlope, gutterCrossSlope, roadCrossSlope, gutterWidth, spread);
			// Example: with the slopes from the equivalent-slope example and a spread of 10, the
			// depth is 10 × 0.0247 ≈ 0.247.
			double returnDepth = spread * equivalantCrossSlope;			
			return returnDepth;
		}

		public double CalculateSpreadUsingDepth(double depth, double gutterWidth, double curbCrossSlope, double roadCrossSlope, double gutterCrossSlope, double localDepression, double localDepressionWidth)
		{
			double returnSpread = CalculateSpreadUsingDepthImpl(depth, gutterWidth, curbCrossSlope, roadCrossSlope, gutterCrossSlope);
			
			// With a local depression, the depth is raised by it and the gutter slope is steepened
			// by depression/width. That spread replaces the plain result only if it stays within
			// the depression width.
			if (localDepression != 0)
			{
				double depthForSpread = depth + localDepression;
				double tempGutterCrossSlope = localDepression / localDepressionWidth  + gutterCrossSlope;
				double tempSpread = CalculateSpreadUsingDepthImpl(depthForSpread, gutterWidth, curbCrossSlope, roadCrossSlope, tempGutterCrossSlope);
				if (tempSpread <= localDepressionWidth)
				{
					returnSpread = tempSpread;
				}
			}
			return returnSpread;
		}

		public double CalculateFlowArea(double depth, double spread, double gutterWidth, double curbSideCrossSlopeVtoH, double roadCrossSlope, double gutterCrossSlope )
		{
			ConventionalGutterSection tempGutter = new ConventionalGutterSection();

			// This is the horizontal run of the curb face at this depth. The triangle it forms is
			// added separately, and the rest of the spread goes to the conventional gutter area.
			double adjacent = depth / curbSideCrossSlopeVtoH;
			double gutterArea = tempGutter.CalculateFlowArea(depth, spread - adjacent, gutterWidth, roadCrossSlope, gutterCrossSlope);
			double triangularArea = 0.5 * adjacent * depth;

			return gutterArea + triangularArea;
		}

		public double CalculateVShapedSpreadImpl(double Tbd, double roadCrossSlope, double gutterCrossSlope, double gutterWidth, double curbCrossSlope, double roughnessCoeff, double discharge, double channelSlope)
		{
			// A width-weighted average of road and gutter slopes over the trial spread Tbd is
			// combined with the curb slope in series and fed to the same triangular formula as the
			// first estimate. CalculateVShapedSpread repeats this until the output matches Tbd.
			double Sscale = (roadCrossSlope * (Tbd - gutterWidth) + gutterCrossSlope * gutterWidth) / Tbd;
			double Ssup = curbCrossSlope * Sscale / (curbCrossSlope + Sscale);
			double returnSpread = Math.Pow(discharge * roughnessCoeff / (0.56 * Math.Pow(Ssup, 1.67) * Math.Pow(channelSlope, .5)), 0.375);
			return returnSpread;
		}

		private double CalculateSpreadUsingDepthImpl(double depthForSpread, double gutterWidth, double curbCrossSlope, double roadCrossSlope, double gutterCrossSlope)
		{
			double uniformDepth = gutterWidth * gutterCrossSlope;
			double trialFlow = depthForSpread - uniformDepth;

			// A depth below the gutter's outer-edge depth keeps the flow inside the gutter, so the
			// spread is the depth over the combined curb-gutter slope.
			if (trialFlow < 0)
			{
				double tempSx = curbCrossSlope * gutterCrossSlope / (curbCrossSlope + gutterCrossSlope);
				double returnSpread = depthForSpread / tempSx;
				return returnSpread;
			}

			// Example: width 2, gutter 0.05, road 0.02, curb 0.5 and depth 0.2 leave an excess of
			// 0.1. That gives a road spread of 5, a ratio of 5/7, an average slope ≈ 0.0286, a
			// combined slope ≈ 0.0270 and a spread ≈ 7.4.
			double tempSpread = trialFlow / roadCrossSlope;
			double matrixRatio  = tempSpread / (gutterWidth + tempSpread);
			double uniformCrossSlope = roadCrossSlope * matrixRatio + gutterCrossSlope * (1 - matrixRatio);
			double tempCrossSlope = curbCrossSlope * uniformCrossSlope / (curbCrossSlope + uniformCrossSlope);
			double finalReturn = depthForSpread / tempCrossSlope;
			return finalReturn;
		}

		public double LongitudinalSlope
		{
			get
			{
				// LongitudinalSlope is another name for ChannelSlope, the value
				// CalculateVShapedSpread receives as the channel slope.
				return ChannelSlope;
			}
			set
			{
				ChannelSlope = value;
			}
		}
 
		public double GutterWidth
		{
			get
			{
				return m_gutterWidth;
			}
			set
			{
				m_gutterWidth = value;
			}
		}

		public double CurbCrossSlope
		{
			get
			{
				return m_curbCrossSlope;
			}
			set
			{
				m_curbCrossSlope = value;
			}
		}

		public double RoadCrossSlope
		{
			get
			{
				return m_roadCrossSlope;
			}
			set
			{
				m_roadCrossSlope = value;
			}
		}

		public double GutterCrossSlope
		{
			get
			{
				return m_gutterCrossSlope;
			}
			set
			{
				m_gutterCrossSlope = value;
			}
		}
	}
}
