/*
 * Rates a grate inlet on a continuous grade. The caller sets gutter geometry, slope, roughness,
 * discharge, grate size, grate type and clogging, then uses WorksheetSolveFor to pick Efficiency
 * or GrateLength as the unknown and reads the results from getters. Each derived getter calls one
 * of two calculators and fetches its own inputs through other getters. On the gutter side values
 * flow Spread → Depth → FlowArea → Velocity; on the inlet side they flow GrateLength →
 * ActiveGrateLength → SplashOverVelocity and side factor → Efficiency → InterceptedFlow →
 * BypassFlow. Only the solved-for value is kept between reads, so every other read recomputes its
 * chain from the current inputs.
 */
using System;

using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.FlowMaster.Domain.RatingElements.Inlets
{
    public class GrateInletOnGradeRatingElement : RatingElementBase
    {
        #region Interlaced Variables

        //  Inputs
        double m_Discharge;
        double m_Slope;
        double m_GutterWidth;
        double m_GutterCrossSlope;
        double m_RoadCrossSlope;
        double m_RoughnessCoefficient;
        /// <summary>
        /// Holds the caller's efficiency when it is an input. In Efficiency mode it holds the value
        /// the getter computed on its last read, and that value stays as the input after the mode
        /// changes.
        /// </summary>
        double m_Efficiency;
        double m_GrateWidth;
        /// <summary>
        /// Plays the same two roles as m_Efficiency, but for the grate length in GrateLength mode.
        /// </summary>
        double m_GrateLength;

        GrateType m_GrateType;
        GrateFlowOption m_GrateFlowOption;

        /// <summary>
        /// Stored exactly as assigned; the Clogging getter does the range check.
        /// </summary>
        double m_Clogging;

        //  Optioned
        WorksheetSolveFor m_WorksheetSolveFor;

        //  Calculators
        GrateInletOnGrade m_GrateInletOnGradeCalculator;
        ConventionalGutterSection m_GutterSectionCalculator;

        #endregion

        #region Constructors

        public GrateInletOnGradeRatingElement()
        {
            // Both calculators are created once and shared by every getter. Apart from the input
            // fields, they are the only state that lasts between reads.
            m_GrateInletOnGradeCalculator = new GrateInletOnGrade();
            m_GutterSectionCalculator = new ConventionalGutterSection();
        }

        #endregion

        #region Properties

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
                if (WorksheetSolveFor == WorksheetSolveFor.Efficiency)
                {
                    // The frontal and side factors both depend on ActiveGrateLength, which reads
                    // GrateLength as a stored input in this mode, so the chain never loops back to
                    // Efficiency.
                    m_Efficiency = m_GrateInletOnGradeCalculator.CalculateEfficiency(FrontalFlowFactor, SideFlowFactor, GrateFlowRatio, GrateFlowOption);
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
                    // In this mode Efficiency is the stored input, and Velocity comes from the
                    // gutter chain, which never reads GrateLength, so the solve is not circular.
                    // SideFlowFactor passes the same CalcOptions flag, so both computations run
                    // under one setting.
                    m_GrateLength = m_GrateInletOnGradeCalculator.CalculateLength(CalcOptions.CALTRANS_NeglectGutterCrossSlopeForSideFlow, Efficiency, Clogging, GrateFlowRatio, RoadCrossSlope, GutterCrossSlope, Velocity, GrateType, GrateFlowOption, GrateWidth, GutterWidth);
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
                // Both bounds are checked after rounding to 9 decimals, so only 0 ≤ clogging < 1
                // passes. For example, 0.5 is returned as is, while 1.0, -0.1 and 0.9999999999
                // (which rounds to 1.0) all give NaN.
                if (Math.Round(m_Clogging, 9) >= 1.0 || Math.Round(m_Clogging, 9) < 0)
                {
                    return Double.NaN;
                }
                return m_Clogging;
            }
            set
            {
                m_Clogging = value;
            }
        }

        public double InterceptedFlow
        {
            get
            {
                // The setter discards values because intercepted flow is always recomputed from
                // Efficiency and Discharge. In Efficiency mode, each read therefore reruns the
                // whole inlet chain.
                return m_GrateInletOnGradeCalculator.CalculateInterceptedFlow(Efficiency, Discharge);
            }
            set
            {
            }
        }

        public double BypassFlow
        {
            get
            {
                // Reads InterceptedFlow, so it depends on Efficiency and the solve mode in the
                // same way.
                return m_GrateInletOnGradeCalculator.CalculateBypassFlow(Discharge, InterceptedFlow);
            }
            set
            {
            }
        }

        public double Spread
        {
            get
            {
                // Spread is computed from the gutter geometry, RoughnessCoefficient, Discharge and
                // Slope. Depth, FlowArea and Velocity all build on it, so changing any of these
                // inputs changes every value downstream.
                return m_GutterSectionCalculator.CalculateSpread(GutterWidth, RoadCrossSlope, GutterCrossSlope, RoughnessCoefficient, Discharge, Slope);
            }
            set
            {
            }
        }

        public double Depth
        {
            get
            {
                return m_GutterSectionCalculator.CalculateGutterDepth(Spread, GutterWidth, RoadCrossSlope, GutterCrossSlope);
            }
            set
            {
            }
        }

        public double FlowArea
        {
            get
            {
                return m_GutterSectionCalculator.CalculateFlowArea(Depth, Spread, GutterWidth, RoadCrossSlope, GutterCrossSlope);
            }
            set
            {
            }
        }

        public double GutterDepression
        {
            get
            {
                return m_GutterSectionCalculator.CalculateGutterDepression(GutterCrossSlope, RoadCrossSlope, GutterWidth);
            }
            set
            {
            }
        }

        public double TotalDepression
        {
            get
            {
                // The local depression argument is fixed at 0.0 because this element has no
                // local-depression input, so only GutterDepression can vary the result.
                return m_GrateInletOnGradeCalculator.CalculateTotalDepression(0.0, GutterDepression);
            }
            set
            {
            }
        }

        public double Velocity
        {
            get
            {
                return m_GutterSectionCalculator.CalculateVelocityGivenDischarge(Discharge, FlowArea);
            }
            set
            {
            }
        }

        public double SplashOverVelocity
        {
            get
            {
                return m_GrateInletOnGradeCalculator.CalculateSplashOverVelocity(GrateType, ActiveGrateLength);
            }
            set
            {
            }
        }

        public double FrontalFlowFactor
        {
            get
            {
                return m_GrateInletOnGradeCalculator.CalculateFrontalFlowRatio(Velocity, SplashOverVelocity);
            }
            set
            {
            }
        }

        public double SideFlowFactor
        {
            get
            {
                // Uses Velocity from the gutter chain and ActiveGrateLength, so both the grate
                // length and the clogging reach the efficiency through this factor.
                return m_GrateInletOnGradeCalculator.CalculateSideFlowRatio(CalcOptions.CALTRANS_NeglectGutterCrossSlopeForSideFlow, Velocity, RoadCrossSlope, GutterCrossSlope, ActiveGrateLength, GrateWidth, GutterWidth);
            }
            set
            {
            }
        }

        public double GrateFlowRatio
        {
            get
            {
                // Reads both Spread and Depth, and Depth reads Spread again, so one call evaluates
                // the spread calculation twice.
                return m_GrateInletOnGradeCalculator.CalculateGrateFlowRatio(GrateWidth, GutterWidth, 0, GutterCrossSlope, RoadCrossSlope, Spread, Depth);
            }
            set
            {
            }
        }

        public double ActiveGrateLength
        {
            get
            {
                // A grate length that is zero or below after rounding to 9 decimals returns NaN
                // before the calculator is called; for example, 1e-10 rounds to 0 and gives NaN.
                // SplashOverVelocity and SideFlowFactor both read this value.
                if (Math.Round(GrateLength, 9) <= 0.0)
                {
                    return Double.NaN;
                }
                return m_GrateInletOnGradeCalculator.CalculateActiveGrateLength(GrateLength, Clogging);
            }
            set
            {
            }
        }

        public SelectedFrictionMethod SelectedFrictionMethod
        {
            get
            {
                // The friction method is fixed for this element, and any assignment is ignored.
                return SelectedFrictionMethod.Mannings;
            }
            set
            {
            }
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
