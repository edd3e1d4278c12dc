/*
 * Rates a slotted drain inlet on grade. WorksheetSolveFor chooses whether Efficiency or SlotLength
 * is solved. Gutter flow is computed first: the spread comes from gutter geometry, roughness,
 * discharge and slope, and it feeds EquivalentCrossSlope together with the gutter and local
 * depressions. TotalInterceptionLength is then computed from discharge, slope, roughness and that
 * cross slope, and both solves depend on it. Efficiency comes from LengthFactor, which combines
 * slot length with the interception length; slot length comes from the interception length and a
 * given efficiency. Intercepted and bypass flows follow from the efficiency in either mode.
 */
using System;

using Syrofen.Framework;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods;


namespace Syrofen.FlowMaster.Domain.RatingElements.Inlets
{
    public class SlotInletOnGradeRatingElement : RatingElementBase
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
        /// An input in SlotLength mode. In Efficiency mode it holds the last value computed by the
        /// getter, which stays as the input after the mode changes.
        /// </summary>
        double m_Efficiency;
        /// <summary>
        /// Plays the same two roles as m_Efficiency, but for the slot length in SlotLength mode.
        /// </summary>
        double m_SlotLength;

        double m_LocalDepression;
        double m_LocalDepressionWidth;

        //  Optioned
        WorksheetSolveFor m_WorksheetSolveFor;

        //  Calculators
        SlottedDrainInletOnGrade m_SlotInletOnGradeCalculator;
        ConventionalGutterSection m_GutterCalculator;

        #endregion

        #region Constructors

        public SlotInletOnGradeRatingElement()
        {
            // Both calculators are created once and shared by every getter; no derived value is
            // cached.
            m_SlotInletOnGradeCalculator = new SlottedDrainInletOnGrade();
            m_GutterCalculator = new ConventionalGutterSection();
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
                    // After rounding to 9 decimals, a local depression above zero with a
                    // depression width of zero or below returns NaN and leaves m_Efficiency
                    // unchanged. A zero depression passes whatever the width, so depression 0 with
                    // width 0 is accepted.
                    if (Math.Round(LocalDepression, 9) > 0.0 && Math.Round(LocalDepressionWidth, 9) <= 0.0)
                    {
                        return double.NaN;
                    }
                    // LengthFactor reads SlotLength, which is a stored input in this mode, so the
                    // chain ends there.
                    m_Efficiency = m_SlotInletOnGradeCalculator.CalculateEfficiency(LengthFactor);
                }
                return m_Efficiency;
            }
            set
            {
                m_Efficiency = value;
            }
        }

        public double SlotLength
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.SlotLength)
                {
                    // This is the same depression and width check as in Efficiency mode, and it
                    // likewise leaves the stored length unchanged when it fails.
                    if (Math.Round(LocalDepression, 9) > 0.0 && Math.Round(LocalDepressionWidth, 9) <= 0.0)
                    {
                        return double.NaN;
                    }

                    // Efficiency is a stored input here, which keeps this call from reaching back
                    // into SlotLength.
                    m_SlotLength = m_SlotInletOnGradeCalculator.CalculateLength(TotalInterceptionLength, Efficiency);
                }
                return m_SlotLength;
            }
            set
            {
                m_SlotLength = value;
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

        public double InterceptedFlow
        {
            get
            {
                // The setter discards values; the flow is always recomputed from the current
                // Efficiency and Discharge.
                return m_SlotInletOnGradeCalculator.CalculateInterceptedFlow(Efficiency, Discharge);
            }
            set
            {
            }
        }

        public double BypassFlow
        {
            get
            {
                // Reads InterceptedFlow, so in Efficiency mode each read reruns the whole
                // interception chain.
                return m_SlotInletOnGradeCalculator.CalculateBypassFlow(Discharge, InterceptedFlow);
            }
            set
            {
            }
        }

        public double Spread
        {
            get
            {
                // Spread is always derived here and its setter ignores values, so unlike the sag
                // element it cannot be an input.
                return m_GutterCalculator.CalculateSpread(GutterWidth, RoadCrossSlope, GutterCrossSlope, RoughnessCoefficient, Discharge, Slope);
            }
            set
            {
            }
        }

        public double Depth
        {
            get
            {
                return m_GutterCalculator.CalculateGutterDepth(Spread, GutterWidth, RoadCrossSlope, GutterCrossSlope);
            }
            set
            {
            }
        }

        public double FlowArea
        {
            get
            {
                return m_GutterCalculator.CalculateFlowArea(Depth, Spread, GutterWidth, RoadCrossSlope, GutterCrossSlope);
            }
            set
            {
            }
        }

        public double GutterDepression
        {
            get
            {
                return m_GutterCalculator.CalculateGutterDepression(GutterCrossSlope, RoadCrossSlope, GutterWidth);
            }
            set
            {
            }
        }

        public double TotalDepression
        {
            get
            {
                return m_SlotInletOnGradeCalculator.CalculateTotalDepression(LocalDepression, GutterDepression);
            }
            set
            {
            }
        }

        public double Velocity
        {
            get
            {
                return m_GutterCalculator.CalculateVelocityGivenDischarge(Discharge, FlowArea);
            }
            set
            {
            }
        }

        public double EquivalentCrossSlope
        {
            get
            {
                // Takes Spread and both depressions, so LocalDepression and its width reach the
                // interception length only through this value.
                return m_SlotInletOnGradeCalculator.CalculateEquivalentCrossSlope(GutterWidth, RoadCrossSlope, GutterCrossSlope, GutterDepression, LocalDepression, LocalDepressionWidth, Spread);
            }
            set
            {
            }
        }

        public double LengthFactor
        {
            get
            {
                return m_SlotInletOnGradeCalculator.CalculateLengthFactor(SlotLength, TotalInterceptionLength);
            }
            set
            {
            }
        }

        public double TotalInterceptionLength
        {
            get
            {
                // Both solve modes depend on this value, so a change to Discharge, Slope,
                // RoughnessCoefficient or the cross-slope inputs changes whichever unknown is
                // being solved.
                return m_SlotInletOnGradeCalculator.CalculateTotalInterceptionLength(Discharge, Slope, RoughnessCoefficient, EquivalentCrossSlope);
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

        #endregion
    }
}
