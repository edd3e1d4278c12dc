/*
 * Rates a curb-opening inlet on a continuous grade. Stored inputs describe the gutter, road and
 * depression geometry. Every derived value is recomputed on each get by chaining read-only
 * properties into a ConventionalGutterSection calculator and a CurbInletOnGrade calculator. Spread
 * comes from discharge and gutter geometry, Depth and FlowArea come from Spread, and
 * EquivalentCrossSlope feeds TotalInterceptionLength. WorksheetSolveFor picks whether Efficiency
 * or CurbOpeningLength is solved, and the other is read as its stored input, so the two getters
 * never call each other in a loop. Setters on derived properties discard the value.
 */
using System;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain.RatingElements.Inlets
{
	public class CurbInletOnGradeRatingElement : RatingElementBase
	{
		#region Private Attributes

		private double m_Discharge;
		private double m_Slope;
		private double m_GutterWidth;
		private double m_GutterCrossSlope;
		private double m_RoadCrossSlope;
		private double m_RoughnessCoefficient;
		private double m_Efficiency;
		private double m_CurbOpeningLength;
		private double m_LocalDepression;
		private double m_LocalDepressionWidth;
		private WorksheetSolveFor m_WorksheetSolveFor;
		#endregion

		/// <summary>
		/// Created once in the constructor and used by every derived getter; each call receives all
		/// of its inputs as arguments.
		/// </summary>
		private ConventionalGutterSection m_GutterCalculator;
		private CurbInletOnGrade m_CurbInletOnGradeCalculator;

		public CurbInletOnGradeRatingElement()
		{
			m_GutterCalculator            = new ConventionalGutterSection();
			m_CurbInletOnGradeCalculator  = new CurbInletOnGrade();
		}

		#region Public Attributes

		public double Discharge
		{
			get
			{
				return m_Discharge;
			}
			set
			{
				m_Discharge = value;
			}
		}

		public double Slope
		{
			get
			{
				return m_Slope;
			}
			set
			{
				m_Slope = value;
			}
		}

		public double GutterWidth
		{
			get
			{
				return m_GutterWidth;
			}
			set
			{
				m_GutterWidth = value;
			}
		}

		public double GutterCrossSlope
		{
			get
			{
				return m_GutterCrossSlope;
			}
			set
			{
				m_GutterCrossSlope = value;
			}
		}

		public double RoadCrossSlope
		{
			get
			{
				return m_RoadCrossSlope;
			}
			set
			{
				m_RoadCrossSlope = value;
			}
		}

		public double RoughnessCoefficient
		{
			get
			{
				return m_RoughnessCoefficient;
			}
			set
			{
				m_RoughnessCoefficient = value;
			}
		}

		public double Efficiency
		{
			get
			{
                // Only in Efficiency mode is the result computed; in other modes the last stored
                // value is returned. Rounding to 9 places makes tiny residues count as zero, so a
                // depression of 1e-10 with a width of 0 passes every check.
                if (WorksheetSolveFor == WorksheetSolveFor.Efficiency)
                {
                    if (Math.Round(CurbOpeningLength, 9) < 0)
                        return Double.NaN;
                    // A local depression needs a positive width. A negative depression with a
                    // nonzero width gives NaN, and so does any nonzero depression with a zero or
                    // negative width. A zero depression with a zero width passes as no depression.
                    if ((Math.Round(LocalDepression, 9) < 0) &&
                        (Math.Round(LocalDepressionWidth, 8) != 0))
                        return Double.NaN;
                    if ((Math.Round(LocalDepressionWidth, 9) <= 0) &&
                        (Math.Round(LocalDepression, 8) != 0))
                        return Double.NaN;

                    // LengthFactor reads CurbOpeningLength, which is the stored input in this
                    // mode, together with TotalInterceptionLength, and the calculator turns those
                    // two lengths into the efficiency.
                    m_Efficiency = m_CurbInletOnGradeCalculator.CalculateEfficiency(LengthFactor);
                }

				return m_Efficiency;
			}
			set
			{
				m_Efficiency = value;
			}
		}

		public double CurbOpeningLength
		{
			get
			{
                if (WorksheetSolveFor == WorksheetSolveFor.CurbOpeningLength)
                {
                    if (Math.Round(LocalDepression, 9) < 0)
                        return Double.NaN;
                    if ((Math.Round(LocalDepressionWidth, 9) <= 0) &&
                        (Math.Round(LocalDepression, 8) != 0))
                        return Double.NaN;

                    // Uses the stored Efficiency as its target, since Efficiency is only computed
                    // in its own mode. A negative local depression, or a depression without a
                    // positive width, gives NaN before this runs.
                    m_CurbOpeningLength = m_CurbInletOnGradeCalculator.CalculateLength(TotalInterceptionLength, Efficiency);
                }

				return m_CurbOpeningLength;
			}
			set
			{
				m_CurbOpeningLength = value;
			}
		}

		public double LocalDepression
		{
			get
			{
				return m_LocalDepression;
			}
			set
			{
				m_LocalDepression = value;
			}
		}

		public double LocalDepressionWidth
		{
			get
			{
				return m_LocalDepressionWidth;
			}
			set
			{
				m_LocalDepressionWidth = value;
			}
		}

		/// <summary>
		/// Reads Efficiency, so in CurbOpeningLength mode this uses the stored target. In
		/// Efficiency mode it triggers the full chain from Spread to length factor, and BypassFlow
		/// triggers it again through this property.
		/// </summary>
		public double InterceptedFlow
		{
			get
			{
				return m_CurbInletOnGradeCalculator.CalculateInterceptedFlow(Efficiency, Discharge);
			}
			set
			{;}
		}

		public double BypassFlow
		{
			get
			{
				return m_CurbInletOnGradeCalculator.CalculateBypassFlow(Discharge, InterceptedFlow);
			}
			set
			{;}
		}

		/// <summary>
		/// Root of the gutter chain: Depth, FlowArea, Velocity and EquivalentCrossSlope all
		/// recompute it, so a single read of Velocity calls CalculateSpread twice.
		/// </summary>
		public double Spread
		{
			get
			{
				return m_GutterCalculator.CalculateSpread
					(
					GutterWidth,
					RoadCrossSlope,
					GutterCrossSlope,
					RoughnessCoefficient,
					Discharge,
					Slope
					);
			}
			set
			{;}
		}

		public double Depth
		{
			get
			{
				return m_GutterCalculator.CalculateGutterDepth(Spread, GutterWidth, RoadCrossSlope, GutterCrossSlope);
			}
			set
			{;}
		}

		public double FlowArea
		{
			get
			{
				return m_GutterCalculator.CalculateFlowArea(Depth, Spread, GutterWidth, RoadCrossSlope, GutterCrossSlope);
			}
			set
			{;}
		}

		public double GutterDepression
		{
			get
			{
				return m_GutterCalculator.CalculateGutterDepression(GutterCrossSlope, RoadCrossSlope, GutterWidth);
			}
			set
			{;}
		}

		public double TotalDepression
		{
			get
			{
				return m_CurbInletOnGradeCalculator.CalculateTotalDepression(LocalDepression, GutterDepression);
			}
			set
			{;}
		}

		public double Velocity
		{
			get
			{
				return m_GutterCalculator.CalculateVelocityGivenDischarge(Discharge, FlowArea);
			}
			set
			{;}
		}

		/// <summary>
		/// Combines the gutter depression (from both cross slopes and the gutter width), the local
		/// depression and its width, and the current Spread into one slope used by
		/// TotalInterceptionLength.
		/// </summary>
		public double EquivalentCrossSlope
		{
			get
			{
				return m_CurbInletOnGradeCalculator.CalculateEquivalentCrossSlope
					(
					GutterWidth,
					RoadCrossSlope,
					GutterCrossSlope,
					GutterDepression,
					LocalDepression,
					LocalDepressionWidth,
					Spread
					);
			}
			set
			{;}
		}

		public double LengthFactor
		{
			get 
			{
				return m_CurbInletOnGradeCalculator.CalculateLengthFactor(CurbOpeningLength, TotalInterceptionLength);
			}
			set
			{;}
		}

		public double TotalInterceptionLength
		{
			get
			{
				return m_CurbInletOnGradeCalculator.CalculateTotalInterceptionLength
					(
					Discharge,
					Slope,
					RoughnessCoefficient,
					EquivalentCrossSlope
					);
			}
			set{;}
		}

		/// <summary>
		/// Always reports Manning's; the setter discards any value.
		/// </summary>
		public SelectedFrictionMethod SelectedFrictionMethod
		{
			get
			{
				return SelectedFrictionMethod.Mannings;
			}
			set{;}
		}

		public WorksheetSolveFor WorksheetSolveFor
		{
			get
			{
				return m_WorksheetSolveFor;
			}
			set
			{
				m_WorksheetSolveFor = value;
			}
		}		
		#endregion
	}
}
