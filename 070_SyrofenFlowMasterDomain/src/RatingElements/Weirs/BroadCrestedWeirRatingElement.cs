/*
 * Models a broad-crested weir for a rating worksheet, delegating the hydraulics to a
 * BroadCrestedWeirElement. The property selected by WorksheetSolveFor (Discharge,
 * HeadwaterElevation, CrestElevation or CrestLength) is recomputed and cached in its field on each
 * read; the others return their assigned values. Discharge and CrestLength depend on a chain of
 * derived values. HeadwaterHeightAboveCrest feeds WeirCoefficient, which SubmergenceFactor adjusts
 * into AdjustedWeirCoefficient. The submergence term reads tailwater, headwater, crest elevation
 * and crest surface type. Several targets return NaN without calling the element when headwater is
 * not above tailwater or the crest, comparing elevations after rounding to 9 decimals.
 */
using System;
using Syrofen.Framework;
using Syrofen.FlowMaster.Domain;
using Syrofen.Hydraulics;
using Syrofen.Hydraulics.WeirElements;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain.RatingElements.Weirs
{
    public class BroadCrestedWeirRatingElement : RatingElementBase
    {
        private double m_Discharge;
        private double m_HeadwaterElevation;
        private double m_CrestElevation;
        private double m_TailwaterElevation;
        private CrestSurfaceType m_CrestSurfaceType;
        private double m_CrestBreadth;
        private double m_CrestLength;
        private WorksheetSolveFor m_WorksheetSolveFor;

        /// <summary>
        /// Created in the constructor and shared by every getter.
        /// </summary>
        private Syrofen.Hydraulics.WeirElements.BroadCrestedWeirElement m_BroadCrestedWeirElement;

        public BroadCrestedWeirRatingElement()
        {
            m_BroadCrestedWeirElement = new Syrofen.Hydraulics.WeirElements.BroadCrestedWeirElement();
        }

        #region "Properties"

        public double Discharge
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
                {
                    // These NaN guards run before the element is called. Headwater at or below
                    // tailwater after rounding gives no discharge; for example, headwater 10.0
                    // with tailwater 10.0 returns NaN. In that case m_Discharge is not updated and
                    // keeps its previous value.
                    if(Math.Round(HeadwaterElevation,9) <= Math.Round(TailwaterElevation,9))
                    {
                        return double.NaN;
                    }

                    // Headwater at or below the crest means there is no head over the weir;
                    // headwater 5.0 on a crest at 5.0 returns NaN.
                    if(Math.Round(HeadwaterElevation,9) <= Math.Round(CrestElevation,9))
                    {
                        return double.NaN;
                    }

                    // Uses the submergence-adjusted coefficient, so tailwater affects discharge
                    // only through AdjustedWeirCoefficient.
                    m_Discharge = m_BroadCrestedWeirElement.CalculateDischarge(AdjustedWeirCoefficient, CrestLength, HeadwaterHeightAboveCrest);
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
                    // The element receives the crest geometry and surface type instead of a
                    // coefficient, because WeirCoefficient reads head over the crest, which
                    // depends on the headwater being solved.
                    m_HeadwaterElevation = m_BroadCrestedWeirElement.CalculateHeadwaterElevation(Discharge, CrestElevation, CrestBreadth, CrestLength, CrestSurfaceType, TailwaterElevation);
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
                    // Only the tailwater guard applies here; the crest is the unknown, so
                    // headwater cannot yet be compared with it.
                    if(Math.Round(HeadwaterElevation,9) <= Math.Round(TailwaterElevation,9))
                    {
                        return double.NaN;
                    }
                    m_CrestElevation = m_BroadCrestedWeirElement.CalculateCrestElevation(Discharge, HeadwaterElevation, CrestBreadth, CrestLength, CrestSurfaceType, TailwaterElevation);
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

        /// <summary>
        /// Feeds both the weir coefficient and the submergence factor.
        /// </summary>
        public CrestSurfaceType CrestSurfaceType
        {
            get
            {
                return m_CrestSurfaceType;
            }
            set
            {
                m_CrestSurfaceType = value;
            }
        }

        public double CrestBreadth
        {
            get
            {
                return m_CrestBreadth;
            }
            set
            {
                m_CrestBreadth = value ;
            }
        }

        public double CrestLength
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.CrestLength)
                {
                    // The same two NaN guards as Discharge, applied before back-solving the
                    // length.
                    if(Math.Round(HeadwaterElevation,9) <= Math.Round(TailwaterElevation,9))
                    {
                        return double.NaN;
                    }

                    if(Math.Round(HeadwaterElevation,9) <= Math.Round(CrestElevation,9))
                    {
                        return double.NaN;
                    }
                    m_CrestLength = m_BroadCrestedWeirElement.CalculateCrestLength(Discharge, AdjustedWeirCoefficient, HeadwaterHeightAboveCrest);
                }
                return m_CrestLength;
            }
            set
            {
                m_CrestLength = value;
            }
        }

        /// <summary>
        /// Read-only and recomputed on each read from the current elevations, surface type and
        /// crest breadth.
        /// </summary>
        public double AdjustedWeirCoefficient
        {
            get
            {
                return m_BroadCrestedWeirElement.CalculateAdjustedWeirCoefficient(WeirCoefficient, SubmergenceFactor);
            }
        }

        /// <summary>
        /// Reads CrestElevation, so reading it while CrestElevation is the target triggers a crest
        /// solve.
        /// </summary>
        public double SubmergenceFactor
        {
            get
            {
                return m_BroadCrestedWeirElement.CalculateSubmergenceFactor(CrestSurfaceType, TailwaterElevation, HeadwaterElevation, CrestElevation);
            }
        }

        public double HeadwaterHeightAboveCrest
        {
            get
            {
                return m_BroadCrestedWeirElement.CalculateHeadwaterHeightAboveCrest(HeadwaterElevation, CrestElevation);
            }
            set
            {
            }
        }

        /// <summary>
        /// Computed from surface type, head over the crest and crest breadth; assigned values are
        /// discarded.
        /// </summary>
        public double WeirCoefficient
        {
            get
            {
                return m_BroadCrestedWeirElement.CalculateWeirCoefficient(CrestSurfaceType, HeadwaterHeightAboveCrest, CrestBreadth);
            }
            set
            {
            }
        }

        public double Velocity
        {
            get
            {
                return m_BroadCrestedWeirElement.CalculateVelocity(FlowArea, Discharge);
            }
            set
            {
            }
        }

        /// <summary>
        /// Area of flow over the crest, from head and crest length; Velocity passes this area with
        /// Discharge to the element.
        /// </summary>
        public double FlowArea
        {
            get
            {
                return m_BroadCrestedWeirElement.CalculateFlowArea(HeadwaterHeightAboveCrest, CrestLength);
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
