/*
 * Models a sharp-crested Cipolletti weir for a rating worksheet using a
 * SharpCrestedCipollettiWeirElement. WorksheetSolveFor names one of Discharge, HeadwaterElevation,
 * CrestElevation, WeirCoefficient and CrestLength. That property is recomputed from the others on
 * each read and stored in its field. The rest, along with TailwaterElevation, return their
 * assigned values. HeadwaterHeightAboveCrest, FlowArea and Velocity are always derived from the
 * current values of those properties, so they reflect any solved unknown.
 */
using System;
using Syrofen.Framework;
using Syrofen.FlowMaster.Domain;
using Syrofen.Hydraulics.WeirElements;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain.RatingElements.Weirs
{
    public class CipollettiWeirRatingElement : RatingElementBase
    {
        private double m_Discharge;
        private double m_HeadwaterElevation;
        private double m_CrestElevation;
        private double m_TailwaterElevation;
        private double m_WeirCoefficient;
        private double m_CrestLength;
        private WorksheetSolveFor m_WorksheetSolveFor;

        private Syrofen.Hydraulics.WeirElements.SharpCrestedCipollettiWeirElement m_CipollettiWeirElement;

        public CipollettiWeirRatingElement()
        {
            m_CipollettiWeirElement = new Syrofen.Hydraulics.WeirElements.SharpCrestedCipollettiWeirElement();
        }

        #region "Properties"

        public double Discharge
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
                {
                    // The crest is checked first, then tailwater; either failure returns NaN and
                    // leaves m_Discharge unchanged. With elevations rounded to 9 decimals,
                    // headwater 2.5 on a crest at 2.5 counts as no head.
                    if(Math.Round(HeadwaterElevation,9) <= Math.Round(CrestElevation,9))
                    {
                        return double.NaN;
                    }

                    // Headwater not above tailwater also yields NaN; equal values fail because the
                    // test is <=.
                    if(Math.Round(HeadwaterElevation,9) <= Math.Round(TailwaterElevation,9))
                    {
                        return double.NaN;
                    }
                    m_Discharge = m_CipollettiWeirElement.CalculateDischarge(WeirCoefficient, CrestLength, HeadwaterElevation, CrestElevation, TailwaterElevation);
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
                    // Headwater is solved directly from discharge, coefficient, crest elevation,
                    // tailwater and crest length; unlike Discharge, no NaN guards run first.
                    m_HeadwaterElevation = m_CipollettiWeirElement.CalculateHeadwaterElevation(Discharge, WeirCoefficient, CrestElevation, TailwaterElevation, CrestLength);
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
                    m_CrestElevation = m_CipollettiWeirElement.CalculateCrestElevation(Discharge, WeirCoefficient, HeadwaterElevation, TailwaterElevation, CrestLength);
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
                    // The argument order differs from the other calls here: crest elevation and
                    // tailwater come before headwater.
                    m_WeirCoefficient = m_CipollettiWeirElement.CalculateWeirCoefficient(Discharge, CrestLength, CrestElevation, TailwaterElevation, HeadwaterElevation);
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
                    m_CrestLength = m_CipollettiWeirElement.CalculateCrestLength(Discharge, WeirCoefficient, HeadwaterElevation, TailwaterElevation, CrestElevation);
                }
                return m_CrestLength;
            }
            set
            {
                 m_CrestLength = value;
            }
        }

        /// <summary>
        /// Read-only; always derived from the current headwater and crest elevations.
        /// </summary>
        public double HeadwaterHeightAboveCrest
        {
            get
            {
                return m_CipollettiWeirElement.CalculateHeadwaterHeightAboveCrest(HeadwaterElevation, CrestElevation);
            }
        }

        public double Velocity
        {
            get
            {
                return m_CipollettiWeirElement.CalculateVelocity(FlowArea, Discharge);
            }
            set
            {
            }
        }

        /// <summary>
        /// Read-only; uses head over the crest and crest length, either of which may itself be
        /// solved.
        /// </summary>
        public double FlowArea
        {
            get
            {
                return m_CipollettiWeirElement.CalculateFlowArea(HeadwaterHeightAboveCrest,CrestLength);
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
