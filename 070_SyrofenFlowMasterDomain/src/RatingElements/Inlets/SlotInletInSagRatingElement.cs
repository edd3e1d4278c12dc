/*
 * Rates a slotted drain inlet in a sag. WorksheetSolveFor chooses whether Spread or SlotLength is
 * solved, and the remaining values are stored inputs. Depth comes from the slot calculator using
 * discharge, local depression, slot length and open slot area. In Spread mode the gutter
 * calculator turns that depth into a spread; in SlotLength mode the slot calculator derives the
 * length from a given spread. Each solve reads the other unknown as a stored input, so neither
 * chain loops back on itself.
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
    public class SlotInletInSagRatingElement : RatingElementBase
    {
        #region Interlaced Variables

        //  Inputs
        double m_Discharge;
        double m_Spread;

        double m_GutterWidth;
        double m_GutterCrossSlope;
        double m_RoadCrossSlope;
        double m_SlotWidth;
        double m_SlotLength;

        double m_LocalDepression;
        double m_LocalDepressionWidth;

        //  Optioned
        WorksheetSolveFor m_WorksheetSolveFor;
        /// <summary>
        /// Unlike the on-grade elements, this element stores the friction method and returns it as
        /// set.
        /// </summary>
        SelectedFrictionMethod m_SelectedFrictionMethod;

        //  Calculators
        SlottedDrainInletInSag m_SlotInletInSagCalculator = new SlottedDrainInletInSag();
        ConventionalGutterSection m_GutterCalculator = new ConventionalGutterSection();

        #endregion

        #region Constructors

        public SlotInletInSagRatingElement()
        {
            m_SlotInletInSagCalculator = new SlottedDrainInletInSag();
            m_GutterCalculator = new ConventionalGutterSection();
        }

        #endregion

        #region Properties

        public double Discharge
        {
            get { return m_Discharge; }
            set { m_Discharge = value; }
        }

        public double Spread
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.Spread)
                {
                    // Each guard rounds its input to 9 decimals, and a value of zero or below
                    // gives NaN. That NaN is also written to m_Spread and stays there until Spread
                    // is assigned again, even after the mode changes.
                    if (Math.Round(Discharge, 9) <= 0.0) { return m_Spread = Double.NaN; }
                    if (Math.Round(GutterWidth, 9) <= 0.0) { return m_Spread = Double.NaN; }
                    if (Math.Round(RoadCrossSlope, 9) <= 0.0) { return m_Spread = Double.NaN; }
                    if (Math.Round(SlotWidth, 9) <= 0.0) { return m_Spread = Double.NaN; }
                    if (Math.Round(SlotLength, 9) <= 0.0) { return m_Spread = Double.NaN; }

                    // Depth reads SlotLength, which is a stored input in this mode, so this call
                    // never reaches back into Spread.
                    m_Spread = m_GutterCalculator.CalculateSpreadUsingDepth(Depth, LocalDepression, LocalDepressionWidth, GutterCrossSlope, RoadCrossSlope, GutterWidth);
                }
                return m_Spread;
            }
            set { m_Spread = value; }
        }

        public double GutterWidth
        {
            get { return m_GutterWidth; }
            set { m_GutterWidth = value; }
        }

        public double GutterCrossSlope
        {
            get { return m_GutterCrossSlope; }
            set { m_GutterCrossSlope = value; }
        }

        public double RoadCrossSlope
        {
            get { return m_RoadCrossSlope; }
            set { m_RoadCrossSlope = value; }
        }

        public double SlotWidth
        {
            get
            {
                // A slot wider than the gutter, compared after rounding to 9 decimals, reads as
                // NaN. The stored width is kept, so it is returned again once GutterWidth is large
                // enough.
                if (Math.Round(m_SlotWidth, 9) > Math.Round(GutterWidth, 9))
                {
                    return Double.NaN;
                }
                return m_SlotWidth;
            }
            set { m_SlotWidth = value; }
        }

        public double SlotLength
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.SlotLength)
                {
                    // Unlike the Spread guards, these early returns leave m_SlotLength unchanged.
                    // SlotWidth and LocalDepression are passed to the calculator without being
                    // checked.
                    if (Math.Round(Discharge, 9) <= 0.0) { return Double.NaN; }
                    if (Math.Round(GutterWidth, 9) <= 0.0) { return Double.NaN; }
                    if (Math.Round(RoadCrossSlope, 9) <= 0.0) { return Double.NaN; }

                    // Spread is the stored input in this mode, so the length comes from a given
                    // spread together with the depression and gutter geometry.
                    m_SlotLength = m_SlotInletInSagCalculator.CalculateLength(Spread, Discharge, LocalDepression, LocalDepressionWidth, GutterWidth, RoadCrossSlope, GutterCrossSlope, SlotWidth);
                }
                return m_SlotLength;
            }
            set { m_SlotLength = value; }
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

        public double Depth
        {
            get
            {
                // This depth comes from the slot, not from gutter flow. It reads SlotLength
                // directly and again through OpenSlotArea, so in SlotLength mode one read runs the
                // length solve twice.
                return m_SlotInletInSagCalculator.CalculateDepth(Discharge, LocalDepression, SlotLength, OpenSlotArea);
            }
            set
            {
            }
        }


        public double GutterDepression
        {
            get
            {
                return m_SlotInletInSagCalculator.CalculateGutterDepression(GutterCrossSlope, RoadCrossSlope, GutterWidth);
            }
            set
            {
            }
        }

        public double TotalDepression
        {
            get
            {
                // Unlike the grate element, which passes zero, this total includes the local
                // depression.
                return m_SlotInletInSagCalculator.CalculateTotalDepression(LocalDepression, GutterDepression);
            }
            set
            {
            }
        }

        public double OpenSlotArea
        {
            get
            {
                // Recomputed from the current gutter width, slot length and slot width on every
                // read; the setter discards values.
                return m_SlotInletInSagCalculator.CalculateOpenSlotArea(GutterWidth, SlotLength, SlotWidth);
            }
            set
            {
            }
        }

        public SelectedFrictionMethod SelectedFrictionMethod
        {
            get
            {
                return m_SelectedFrictionMethod;
            }
            set
            {
                m_SelectedFrictionMethod = value;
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
