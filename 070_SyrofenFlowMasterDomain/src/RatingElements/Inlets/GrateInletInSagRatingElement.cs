/*
 * Rates a grate inlet in a sag of a curbed gutter. Stored inputs describe the gutter and road
 * cross slopes, grate size and type, clogging and local depression, and derived values are
 * recomputed on each get through a GrateInletInSag calculator and a ConventionalGutterSection
 * calculator. Depth is found from discharge, open grate area, active weir length and a height
 * across the grate taken from the gutter geometry. WorksheetSolveFor selects whether Spread (built
 * from Depth) or GrateLength (built from Spread) is solved, and the other is read as its stored
 * input. Exceptions from the calculators are not caught in this class.
 */
using System;
using Syrofen.FlowMaster.Domain;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain.RatingElements.Inlets
{
	public class GrateInletInSagRatingElement : RatingElementBase
	{
		#region Private Attributes

		private double m_Discharge;
		private double m_Spread;
		private double m_GutterWidth;
		private double m_GutterCrossSlope;
		private double m_RoadCrossSlope;
		private double m_GrateWidth;
		private double m_GrateLength;
		private double m_LocalDepression;
		private double m_LocalDepressionWidth;
		private GrateType m_GrateType;
		private double m_Clogging;
		private WorksheetSolveFor m_WorksheetSolveFor;

		#endregion

		/// <summary>
		/// Created in the constructor and used by every derived getter.
		/// </summary>
		private GrateInletInSag m_GrateInletInSagCalculator;
		private ConventionalGutterSection m_GutterSectionCalculator;

		public GrateInletInSagRatingElement()
		{
			m_GrateInletInSagCalculator = new GrateInletInSag();
			m_GutterSectionCalculator   = new ConventionalGutterSection();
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
                // Solved only in Spread mode. A non-positive grate length or road cross slope
                // gives NaN; otherwise Depth is spread across the gutter and road slopes, taking
                // the local depression into account.
                if (WorksheetSolveFor == WorksheetSolveFor.Spread)
                {
                    if (Math.Round(GrateLength, 9) <= 0)
                        return Double.NaN;
                    if (Math.Round(RoadCrossSlope, 9) <= 0)
                        return Double.NaN;
                    
                    m_Spread = m_GutterSectionCalculator.CalculateSpreadUsingDepth
                                (
                                    Depth, 
                                    LocalDepression, 
                                    LocalDepressionWidth, 
                                    GutterCrossSlope, 
                                    RoadCrossSlope, 
                                    GutterWidth
                                );
                }

				return m_Spread;
			}
			set
			{
				m_Spread = value;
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
                // Solved only in GrateLength mode, from the stored Spread. Only a non-positive
                // road cross slope is rejected here, and Clogging is passed without any range
                // check.
                if (WorksheetSolveFor == WorksheetSolveFor.GrateLength)
                {
                    if (Math.Round(RoadCrossSlope, 9) <= 0)
                        return Double.NaN;

                    m_GrateLength = m_GrateInletInSagCalculator.CalculateLength
                        (
                            Spread, 
                            Discharge, 
                            LocalDepression, 
                            LocalDepressionWidth,
                            GutterWidth,
                            RoadCrossSlope,
                            GutterCrossSlope,
                            Clogging,
                            GrateWidth, 
                            (int)GrateType
                        );
                }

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
                // Reads OpenGrateArea, ActiveGrateWeirLength and GrateLength, so in GrateLength
                // mode the length is solved before the depth.
                return m_GrateInletInSagCalculator.CalculateDepth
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
			set{;}
		}

		/// <summary>
		/// Neither this value nor TotalDepression feeds Depth, Spread or GrateLength in this class.
		/// </summary>
		public double GutterDepression
		{
			get
			{
				return m_GutterSectionCalculator.CalculateGutterDepression(GutterCrossSlope, RoadCrossSlope, GutterWidth);
			}
			set
			{;}
		}

		public double TotalDepression
		{
			get
			{
				return m_GrateInletInSagCalculator.CalculateTotalDepression(LocalDepression, GutterDepression);
			}
			set
			{;}
		}
		
		public double OpenGrateArea
		{
			get
			{
				// The grate type is passed as its integer value.
				return m_GrateInletInSagCalculator.CalculateOpenGrateArea(GrateLength, GrateWidth, Clogging, (int)GrateType);
			}
			set
			{;}
		}
		
		public double ActiveGrateWeirLength
		{
			get
			{
				return m_GrateInletInSagCalculator.CalculateActiveGratePerimeter(Clogging, GrateLength, GrateWidth);
			}
			set
			{;}
		}

		/// <summary>
		/// Derived from the grate width, both cross slopes, the gutter width and the local
		/// depression, unlike the ditch sag element, where it is zero. It is not exposed publicly.
		/// </summary>
		private double HeightAcrossGrate
		{
			get
			{
				return m_GrateInletInSagCalculator.CalculateHeightAcrossGrate
					(
						GrateWidth,
						RoadCrossSlope,
						GutterCrossSlope,
						GutterWidth,
						LocalDepression,
						LocalDepressionWidth
					);
			}
		}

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
