/*
 * Rates a grate inlet in the sag of a trapezoidal ditch. Stored inputs give the channel shape,
 * grate size and type, clogging and local depression, and derived values are recomputed on every
 * get through a TrapezoidalChannelInSag calculator and a TrapezoidalSection calculator. Depth is
 * found from discharge, the grate's open area and its active weir length, and WettedPerimeter and
 * TopWidth follow from Depth. WorksheetSolveFor selects whether Spread or GrateLength is solved,
 * and the other is read as a stored input. Exceptions from the calculator in Depth and Spread
 * become NaN instead of reaching the caller.
 */
using System;
using Syrofen.FlowMaster.Domain;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain.RatingElements.Inlets
{
	public class DitchInletInSagRatingElement : RatingElementBase
	{
		#region Private Attributes

		private double m_Discharge;
		private double m_Spread;
		private double m_LeftSideSlope;
		private double m_RightSideSlope;
		private double m_BottomWidth;
		private double m_GrateWidth;
		private double m_GrateLength;
		private double m_LocalDepression;
		private double m_LocalDepressionWidth;
		private GrateType m_GrateType;
		private double m_Clogging;
		private WorksheetSolveFor m_WorksheetSolveFor;
		#endregion		

		private TrapezoidalSection m_TrapezoidalSectionCalculator 
			= new TrapezoidalSection();
		private TrapezoidalChannelInSag m_DitchInletInSagCalculator = new TrapezoidalChannelInSag();
		public DitchInletInSagRatingElement()
		{
			m_TrapezoidalSectionCalculator = new TrapezoidalSection();
			m_DitchInletInSagCalculator = new TrapezoidalChannelInSag();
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

		public double Spread
		{
			get
			{
                // The checks run in order, so a zero discharge returns a spread of 0 even when
                // GrateWidth is not positive, but only after the grate length and depression
                // checks have passed. A negative discharge, a positive depression without a
                // positive width, a negative depression or a non-positive grate length all give
                // NaN.
                if (WorksheetSolveFor == WorksheetSolveFor.Spread)
                {
                    if (Math.Round(GrateLength, 9) <= 0)
                        return Double.NaN;
                    if ((Math.Round(LocalDepression, 9) > 0) &&
                        (Math.Round(LocalDepressionWidth, 9) <= 0))
                        return Double.NaN;
                    if (Math.Round(LocalDepression, 9) < 0)
                        return Double.NaN;
                    if (Math.Round(Discharge, 9) < 0)
                        return Double.NaN;
                    if (Math.Round(Discharge, 9) == 0)
                        return 0;
                    if (Math.Round(GrateWidth, 9) <= 0)
                        return Double.NaN;

                    try
                    {
                        // Reads Depth, which uses GrateLength as a stored input in this mode. The
                        // spread is then found from that depth across the bottom width and side
                        // slopes, with the local depression.
                        m_Spread = m_DitchInletInSagCalculator.CalculateSpread
                            (
                                LocalDepression,
                                LocalDepressionWidth,
                                Depth,
                                BottomWidth,
                                RightSideSlope,
                                LeftSideSlope
                            );
                    }
                    catch
                    {
                        // The NaN is stored, so if WorksheetSolveFor later changes, Spread keeps
                        // returning NaN until it is set again.
                        m_Spread = Double.NaN;
                    }
                }

				return m_Spread;
			}
			set
			{
				m_Spread = value;
			}
		}

		public double LeftSideSlope
		{
			get
			{
				return m_LeftSideSlope;
			}
			set
			{
				m_LeftSideSlope = value;
			}
		}

		public double RightSideSlope
		{
			get
			{
				return m_RightSideSlope;
			}
			set
			{
				m_RightSideSlope = value;
			}
		}

		public double BottomWidth
		{
			get
			{
				return m_BottomWidth;
			}
			set
			{
				m_BottomWidth = value;
			}
		}

		public double GrateWidth
		{
			get
			{
				return m_GrateWidth;
			}
			set
			{
				m_GrateWidth = value;
			}
		}

		public double GrateLength
		{
			get
			{
                if (WorksheetSolveFor == WorksheetSolveFor.GrateLength)
                {
                    if ((Math.Round(LocalDepression, 9) > 0) &&
                        (Math.Round(LocalDepressionWidth, 9) <= 0))
                        return Double.NaN;
                    if (Math.Round(LocalDepression, 9) < 0)
                        return Double.NaN;
                    if (Math.Round(Discharge, 9) <= 0)
                        return Double.NaN;
                    if (Math.Round(GrateWidth, 9) <= 0)
                        return Double.NaN;
                    // A clogging of exactly 1 is rejected here, although the Clogging getter
                    // accepts the range 0 to 1 inclusive.
                    if (Math.Round(Clogging, 9) == 1)
                        return double.NaN;
                    
                    // Spread is the stored input in this mode, so the length is solved from the
                    // given spread and discharge with the channel, depression and grate inputs.
                    m_GrateLength = m_DitchInletInSagCalculator.CalculateLength
                        (
                            Spread, 
                            Discharge, 
                            LocalDepression, 
                            LocalDepressionWidth,
                            Clogging,
                            GrateWidth, 
                            BottomWidth, 
                            RightSideSlope, 
                            LeftSideSlope,
                            GrateType
                        );
                }

                // Applied in every mode, so a stored GrateLength also reads as NaN while the grate
                // is wider than the bottom. Depth, OpenGrateArea and ActiveGrateWeirLength then
                // receive that NaN.
                if (Math.Round(GrateWidth, 9) > Math.Round(BottomWidth, 9))
                    return Double.NaN;
				return m_GrateLength;
			}
			set
			{
				m_GrateLength = value;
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

		public GrateType GrateType
		{
			get
			{
				return m_GrateType;
			}
			set
			{
				m_GrateType = value;
			}
		}

		public double Clogging
		{
			get
			{
                // Values outside 0 to 1 after rounding read as NaN. For example, 1.0000000001
                // rounds to 1 and passes, while 1.01 gives NaN.
                if ((Math.Round(m_Clogging, 9) > 1) || (Math.Round(m_Clogging, 9) < 0))
                    return Double.NaN;
				return m_Clogging;
			}
			set
			{
				m_Clogging = value;
			}
		}

		public double Depth
		{
			get
			{
			    double depth = 0.0;

                try
                {
                    // OpenGrateArea and ActiveGrateWeirLength both read GrateLength and Clogging,
                    // so in GrateLength mode the length is solved before the depth.
                    depth = m_DitchInletInSagCalculator.CalculateDepth
                        (
                            Discharge,
                            OpenGrateArea,
                            LocalDepression,
                            GrateWidth,
                            HeightAcrossGrate,
                            ActiveGrateWeirLength,
                            GrateLength
                        );
                }
                catch
                {
                    depth = Double.NaN;
                }
                
                return depth;
			}
			set
			{;}
		}

		public double WettedPerimeter
		{
			get
			{
				return m_TrapezoidalSectionCalculator.CalculateWettedPerimeter(Depth, BottomWidth, LeftSideSlope, RightSideSlope);
			}
			set
			{;}
		}
		
		public double TopWidth
		{
			get
			{
				return m_TrapezoidalSectionCalculator.CalculateTopWidth(Depth, BottomWidth, LeftSideSlope, RightSideSlope);
			}
			set
			{;}
		}

		public double OpenGrateArea
		{
			get
			{
				// The grate type is passed as its integer value.
				return m_DitchInletInSagCalculator.CalculateOpenGrateArea(GrateLength, GrateWidth, Clogging, (int)GrateType);
			}
			set
			{;}
		}
		
		public double ActiveGrateWeirLength
		{
			get
			{
				return m_DitchInletInSagCalculator.CalculateActiveGratePerimeter(Clogging, GrateLength, GrateWidth);
			}
			set
			{;}
		}

		/// <summary>
		/// Always zero here, so Depth is computed with no height across the grate, unlike the
		/// gutter grate in sag.
		/// </summary>
		private double HeightAcrossGrate
		{
			get {return 0;}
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
