/*
 * Rates a grate inlet on a grade in a trapezoidal ditch. From the stored channel, slope, roughness
 * and grate inputs, Depth is solved as the uniform-flow depth with Manning's method. Velocity,
 * FlowArea, the critical values, Froude number, flow type and specific energy all follow from that
 * depth. Efficiency combines a frontal flow factor (Velocity against the splash-over velocity), a
 * side flow factor and the grate flow ratio, as chosen by GrateFlowOption. WorksheetSolveFor
 * selects whether Efficiency or GrateLength is solved, and the other is read as its stored value.
 * Every derived property is recomputed on each get, and setters on derived properties discard the
 * value.
 */
using System;
using Syrofen.FlowMaster.Domain;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain.RatingElements.Inlets
{
	public class DitchInletOnGradeRatingElement : RatingElementBase
	{
		#region Private Attributes

		private double m_RoughnessCoefficient;
		private double m_Slope;
		private double m_LeftSideSlope;
		private double m_RightSideSlope;
		private double m_BottomWidth;
		private double m_Discharge;
		private double m_Efficiency;
		private double m_GrateWidth;
		private double m_GrateLength;
		private double m_Clogging;
		private GrateType m_GrateType;
		private GrateFlowOption m_GrateFlowOption;
		private WorksheetSolveFor m_WorksheetSolveFor;

		#endregion	

		private TrapezoidalChannelOnGrade m_DitchInletOnGradeCalculator 
			= new TrapezoidalChannelOnGrade();
		private TrapezoidalSection m_TrapezoidalSectionCalculator 
			= new TrapezoidalSection();

		public DitchInletOnGradeRatingElement()
		{
			m_DitchInletOnGradeCalculator = new TrapezoidalChannelOnGrade();
			m_TrapezoidalSectionCalculator = new TrapezoidalSection();
		}

		#region Public Attributes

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

		public double Efficiency
		{
			get
			{
                // Computed only in Efficiency mode; in other modes the stored value is returned.
                // NaN is returned for a non-positive discharge, grate length or grate width, for a
                // grate wider than the bottom, and when both side slopes are flat or negative.
                if (WorksheetSolveFor == WorksheetSolveFor.Efficiency)
                {
                    if (Math.Round(Discharge, 9) <= 0)
                        return Double.NaN;
                    if ((WorksheetSolveFor != WorksheetSolveFor.GrateLength) &&
                        (Math.Round(GrateLength, 9) <= 0))
                        return Double.NaN;
                    if (Math.Round(GrateWidth, 9) <= 0)
                        return Double.NaN;
                    if (Math.Round(GrateWidth, 9) > Math.Round(BottomWidth, 9))
                        return Double.NaN;
                    if ((Math.Round(LeftSideSlope, 9) <= 0) && 
                        (Math.Round(RightSideSlope, 9) <= 0))
                        return double.NaN;

                    // GrateLength is the stored input here and enters both the frontal and side
                    // flow factors through ActiveGrateLength.
                    m_Efficiency = m_DitchInletOnGradeCalculator.CalculateEfficiency
                                    (
                                        FrontalFlowFactor,
                                        SideFlowFactor,
                                        GrateFlowRatio,
                                        GrateFlowOption
                                    );
                }

				return m_Efficiency;
			}
			set
			{
				m_Efficiency = value;
			}
		}

		public double GrateWidth
		{
			get
			{
                // A grate wider than the channel bottom reads as NaN in every mode, so
                // RoadCrossSlope, GrateFlowRatio and the length solve receive NaN.
                if (Math.Round(m_GrateWidth, 9) > Math.Round(BottomWidth, 9))
                    return Double.NaN;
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
                // Solved only in GrateLength mode, from the stored target Efficiency. A zero or
                // negative target gives NaN, and so do the same discharge, width and side slope
                // checks used by Efficiency.
                if (WorksheetSolveFor == WorksheetSolveFor.GrateLength)
                {
                    if (Math.Round(Discharge, 9) <= 0)
                        return Double.NaN;
                    if ((WorksheetSolveFor != WorksheetSolveFor.Efficiency) &&
                        (Math.Round(Efficiency, 9) <= 0))
                        return Double.NaN;
                    if (Math.Round(GrateWidth, 9) <= 0)
                        return Double.NaN;
                    if (Math.Round(GrateWidth, 9) > Math.Round(BottomWidth, 9))
                        return Double.NaN;
                    if ((Math.Round(LeftSideSlope, 9) <= 0) &&
                        (Math.Round(RightSideSlope, 9) <= 0))
                        return double.NaN;

                    // The CALTRANS option is passed as a fixed flag. RoadCrossSlope is derived
                    // from the side slopes, bottom width and grate width. Velocity comes from the
                    // uniform-flow Depth, which does not read GrateLength, so no loop forms.
                    m_GrateLength = m_DitchInletOnGradeCalculator.CalculateLength
                                    (
                                        CalcOptions.CALTRANS_NeglectGutterCrossSlopeForSideFlow,
                                        Efficiency, 
                                        Clogging, 
                                        GrateFlowRatio, 
                                        RoadCrossSlope, 
                                        Velocity, 
                                        GrateType, 
                                        GrateFlowOption
                                    );
                }

				return m_GrateLength;
			}
			set
			{
				m_GrateLength = value;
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

		public GrateFlowOption GrateFlowOption
		{
			get
			{
				return m_GrateFlowOption;
			}
			set
			{
				m_GrateFlowOption = value;
			}
		}

		public double Clogging
		{
			get
			{
				// After rounding to 9 places the valid range is 0 up to but not including 1. For
				// example, 0.5 passes and 1 gives NaN, unlike the sag element, which accepts 1.
				if ((Math.Round(m_Clogging, 9) >= 1) || (Math.Round(m_Clogging, 9) < 0))
					return Double.NaN;
				return m_Clogging;
			}
			set
			{
				m_Clogging = value;
			}
		}

		/// <summary>
		/// Reads Efficiency, so in Efficiency mode each read reruns the whole chain, and BypassFlow
		/// runs it again through this property.
		/// </summary>
		public double InterceptedFlow
		{
			get
			{
				return m_DitchInletOnGradeCalculator.CalculateInterceptedFlow(Efficiency, Discharge);
			}
			set
			{;}
		}

		public double BypassFlow
		{
			get
			{
				return m_DitchInletOnGradeCalculator.CalculateBypassFlow(Discharge, InterceptedFlow);
			}
			set
			{;}
		}

		public double FlowArea
		{
			get
			{
				return m_TrapezoidalSectionCalculator.CalculateFlowArea(Depth, BottomWidth, LeftSideSlope, RightSideSlope);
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

		/// <summary>
		/// Not exposed publicly; it is derived from the side slopes, bottom width and grate width
		/// rather than entered, and it feeds SideFlowFactor and the length solve.
		/// </summary>
		private double RoadCrossSlope
		{
			get
			{
				return m_DitchInletOnGradeCalculator.CalculateRoadCrossSlope(LeftSideSlope, RightSideSlope, BottomWidth, GrateWidth);
			}
			set {;}
		}

		public double Velocity
		{
			get
			{
				return m_TrapezoidalSectionCalculator.CalculateVelocityGivenDischarge(Discharge, FlowArea);
			}
			set {;}
		}

		public double SplashOverVelocity
		{
			get
			{
				return m_DitchInletOnGradeCalculator.CalculateSplashOverVelocity(GrateType, ActiveGrateLength);
			}
			set {;}
		}

		public double FrontalFlowFactor
		{
			get
			{
				return m_DitchInletOnGradeCalculator.CalculateFrontalFlowRatio(Velocity, SplashOverVelocity);
			}
			set {;}
		}

		public double SideFlowFactor
		{
			get
			{
				return m_DitchInletOnGradeCalculator.CalculateSideFlowRatio(Velocity, RoadCrossSlope, ActiveGrateLength);
			}
			set {;}
		}

		/// <summary>
		/// Uses Depth together with the channel shape and grate width, so it changes with
		/// discharge, slope and roughness even though none of those is passed directly.
		/// </summary>
		public double GrateFlowRatio
		{
			get
			{
				return m_DitchInletOnGradeCalculator.CalculateGrateFlowRatio(GrateWidth, LeftSideSlope, RightSideSlope, Depth, BottomWidth);
			}
			set {;}
		}

		/// <summary>
		/// Reads GrateLength and Clogging, so in GrateLength mode the splash-over velocity and side
		/// flow factor use the newly solved length.
		/// </summary>
		public double ActiveGrateLength
		{
			get
			{
				return m_DitchInletOnGradeCalculator.CalculateActiveGrateLength(GrateLength, Clogging);
			}
			set {;}
		}

		public double CriticalDepth
		{
			get
			{
				// Passes the uniform Depth and TopWidth along with the discharge and channel
				// shape.
				return m_TrapezoidalSectionCalculator.CalculateCriticalDepth
					(
						Depth,
						Discharge,
						TopWidth,
						BottomWidth,
						LeftSideSlope,
						RightSideSlope
					);
			}
			set{;}
		}

		public double CriticalSlope
		{
			get
			{
				// Geometry is recomputed at CriticalDepth rather than reusing FlowArea and
				// TopWidth, which are taken at the uniform depth. As a result, CriticalDepth is
				// solved four times on each read.
				IFrictionMethod selectedFrictionMethod = Mannings.Instance;

				double wettedPerimeter = 
					m_TrapezoidalSectionCalculator.CalculateWettedPerimeter(CriticalDepth, BottomWidth, LeftSideSlope, RightSideSlope);
				double flowArea = 
					m_TrapezoidalSectionCalculator.CalculateFlowArea(CriticalDepth, BottomWidth, LeftSideSlope, RightSideSlope);
				double topWidth = 
					m_TrapezoidalSectionCalculator.CalculateTopWidth(CriticalDepth, BottomWidth, LeftSideSlope, RightSideSlope);

				return m_TrapezoidalSectionCalculator.CalculateCriticalSlope
						(
							RoughnessCoefficient,
							CriticalDepth,
							Depth,
							Slope,
							selectedFrictionMethod,
							flowArea,
							topWidth,
							wettedPerimeter,
							1.0804e-05
						);
			}
			set{;}
		}

		public double FroudeNumber
		{
			get
			{
                return m_TrapezoidalSectionCalculator.CalculateFroudeNumberGivenDepth
					(
						Depth, 
						Discharge,
						TopWidth,
						FlowArea
					);
			}
			set{;}
		}

		public FlowType FlowType
		{
			get
			{
				// Classifies the flow from the Froude number, with the uniform and critical depths
				// also supplied.
				return m_TrapezoidalSectionCalculator.CalculateFlowTypeGivenFroudeNumber
					(
						FroudeNumber, 
						Depth, 
						CriticalDepth
					);
			}
			set{;}
		}

		public double SpecificEnergy
		{
			get
			{
                // Built from Depth and VelocityHead, and VelocityHead in turn comes from Velocity
                // at that same depth.
                return m_TrapezoidalSectionCalculator.CalculateSpecificEnergy
					(
						Depth, 
						VelocityHead
					);
			}
			set{;}
		}

		public double VelocityHead
		{
			get
			{
                return m_TrapezoidalSectionCalculator.CalculateVelocityHead
					(
						Velocity
					);
			}
			set{;}
		}

		public double Depth
		{
			get
			{
				// Manning's method is fixed here. A percentDepth of 0 is passed along with the
				// roughness, slope, channel shape and discharge to solve the normal depth.
				IFrictionMethod selectedFrictionMethod = Mannings.Instance;

				double percentDepth = 0.0;

				return m_TrapezoidalSectionCalculator.CalculateDepth
					(
						RoughnessCoefficient, 
						Slope,
						BottomWidth,
						LeftSideSlope,
						RightSideSlope,
						Discharge,
						percentDepth,
						selectedFrictionMethod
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
