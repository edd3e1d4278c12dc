/*
 * Models a sharp-crested rectangular weir with end contractions, using a
 * SharpCrestedRectangularWeirElement. WorksheetSolveFor names one of Discharge,
 * HeadwaterElevation, CrestElevation, WeirCoefficient and CrestLength, which is recomputed from
 * the others on each read and cached. NumberOfContractions and TailwaterElevation are always plain
 * inputs. Every solver call receives the contraction count, so changing it alters every solved
 * result. Only Discharge checks its inputs before calling the element. It returns NaN when
 * headwater is below the crest or tailwater, or when the head is too large for the crest length
 * and number of contractions.
 */
using System;
using Syrofen.Framework;
using Syrofen.FlowMaster.Domain;
using Syrofen.Hydraulics.WeirElements;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain.RatingElements.Weirs
{
    public class RectangularWeirRatingElement : RatingElementBase
    {
        private double m_Discharge;
        private double m_HeadwaterElevation;
        private double m_CrestElevation;
        private double m_TailwaterElevation;
        private double m_WeirCoefficient;
        private double m_CrestLength;
        /// <summary>
        /// Number of end contractions; zero disables the head-to-length limit in Discharge.
        /// </summary>
        private int m_NumberOfContractions;
        private WorksheetSolveFor m_WorksheetSolveFor;
        private Syrofen.Hydraulics.WeirElements.SharpCrestedRectangularWeirElement m_RectangularWeirElement;

        public RectangularWeirRatingElement()
        {
            m_RectangularWeirElement = new Syrofen.Hydraulics.WeirElements.SharpCrestedRectangularWeirElement();
        }

        #region "Properties"

        public double Discharge
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
                {
                    // The test is a strict <, unlike the other weirs: headwater equal to the crest
                    // after rounding to 9 decimals goes on to the element instead of returning
                    // NaN.
                    if(Math.Round(HeadwaterElevation,9) < Math.Round(CrestElevation,9))
                    {
                        return double.NaN;
                    }
 
                    // Likewise, headwater level with tailwater is allowed; only headwater below
                    // tailwater gives NaN.
                    if(Math.Round(HeadwaterElevation,9) < Math.Round(TailwaterElevation,9))
                    {
                        return double.NaN;
                    }

                    // Limits the head to six times the crest length divided by the number of
                    // contractions. For example, crest length 3 with 2 contractions allows a head
                    // up to 9, so a head of 9.5 returns NaN. Zero contractions skip this check.
                    if ((NumberOfContractions != 0) && Math.Round(HeadwaterHeightAboveCrest,9) > (6 * Math.Round(CrestLength,9)/NumberOfContractions))
                    {
                        return double.NaN;
                    }
                    // Passes raw elevations rather than the head over the crest.
                    m_Discharge = m_RectangularWeirElement.CalculateDischarge(WeirCoefficient, CrestLength, NumberOfContractions, TailwaterElevation, HeadwaterElevation, CrestElevation);
                }
                return m_Discharge;
            }
            set
            {
                m_Discharge = value;
            }
        }

        public double HeadwaterElevation
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.HeadwaterElevation)
                {
                    m_HeadwaterElevation = m_RectangularWeirElement.CalculateHeadwaterElevation(Discharge, WeirCoefficient, CrestLength, NumberOfContractions, CrestElevation, TailwaterElevation);
                }
                return m_HeadwaterElevation;
            }
            set
            {
                m_HeadwaterElevation = value;
            }
        }

        public double CrestElevation
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.CrestElevation)
                {
                    m_CrestElevation = m_RectangularWeirElement.CalculateCrestElevation(Discharge, WeirCoefficient, CrestLength, NumberOfContractions, HeadwaterElevation, TailwaterElevation);
                }
                return m_CrestElevation;
            }
            set
            {
                m_CrestElevation = value;
            }
        }

        public double TailwaterElevation
        {
            get
            {
                return m_TailwaterElevation;
            }
            set
            {
                m_TailwaterElevation = value;
            }
        }

        public double WeirCoefficient
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.WeirCoefficient)
                {
                    m_WeirCoefficient = m_RectangularWeirElement.CalculateWeirCoefficient(Discharge, CrestLength, HeadwaterElevation, CrestElevation, TailwaterElevation, NumberOfContractions);
                }
                return m_WeirCoefficient;
            }
            set
            {
                 m_WeirCoefficient = value;
            }
        }

        public double CrestLength
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.CrestLength)
                {
                    m_CrestLength = m_RectangularWeirElement.CalculateCrestLength(Discharge, WeirCoefficient, HeadwaterElevation, CrestElevation, TailwaterElevation, NumberOfContractions);
                }
                return m_CrestLength;
            }
            set
            {
                 m_CrestLength = value;
            }
        }

        /// <summary>
        /// An integer count that is never solved for.
        /// </summary>
        public int NumberOfContractions
        {
            get
            {
                return m_NumberOfContractions;
            }
            set
            {
                 m_NumberOfContractions = value;
            }
        }

        /// <summary>
        /// Derived on each read; assigned values are discarded.
        /// </summary>
        public double HeadwaterHeightAboveCrest
        {
            get
            {
                return m_RectangularWeirElement.CalculateHeadwaterHeightAboveCrest(HeadwaterElevation, CrestElevation);
            }
            set
            {
            }
        }

        public double Velocity
        {
            get
            {
                return m_RectangularWeirElement.CalculateVelocity(FlowArea, Discharge);
            }
            set
            {
            }
        }

        /// <summary>
        /// Uses head over the crest and crest length; the contraction count does not enter the
        /// area.
        /// </summary>
        public double FlowArea
        {
            get
            {
                return m_RectangularWeirElement.CalculateFlowArea(HeadwaterHeightAboveCrest,CrestLength);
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
