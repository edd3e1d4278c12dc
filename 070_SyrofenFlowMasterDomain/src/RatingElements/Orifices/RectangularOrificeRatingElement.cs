/*
 * Models a rectangular orifice for a rating worksheet, with all hydraulics delegated to the
 * wrapped RectangularOrificeElement. The property chosen by WorksheetSolveFor is recomputed on
 * every read, while every other input property returns the value last assigned. Getters read one
 * another, so one solve pulls the current stored inputs through the other properties. For example,
 * with OpeningHeight as the target, reading OpeningHeight reads FlowArea. FlowArea derives an area
 * from Discharge, DischargeCoefficient and the three elevations, and that area goes to the element
 * along with the stored OpeningWidth. A value computed under one target stays in its field and
 * becomes the stored input once the target changes.
 */
using System;
using Syrofen.Framework;
using Syrofen.Hydraulics.OrificeElements;
using Syrofen.FlowMaster.Domain;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain.RatingElements.Orifices
{
    public class RectangularOrificeRatingElement : RatingElementBase
    {
        /// <summary>
        /// Backing fields hold assigned inputs; the one matching the solve target is instead
        /// overwritten with the latest computed result each time it is read.
        /// </summary>
        private double m_Discharge;
        private double m_HeadwaterElevation;
        private double m_CentroidElevation;
        private double m_TailwaterElevation;
        private double m_DischargeCoefficient;
        private double m_OpeningWidth;
        private double m_OpeningHeight;
        private WorksheetSolveFor m_WorksheetSolveFor;

        /// <summary>
        /// Created once in the constructor and used by every calculation; the properties supply all
        /// of its arguments on each call.
        /// </summary>
        private Syrofen.Hydraulics.OrificeElements.RectangularOrificeElement m_RectangularOrificeElement;

        public RectangularOrificeRatingElement()
        {
            m_RectangularOrificeElement = new Syrofen.Hydraulics.OrificeElements.RectangularOrificeElement();
        }

        #region "Properties"

        public double Discharge
        {
            get
            {
                // Discharge is derived only when it is the unknown; FlowArea then comes from width
                // and height, because the target is not an opening dimension.
                if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
                {
                    m_Discharge = m_RectangularOrificeElement.CalculateDischarge(DischargeCoefficient, FlowArea, HeadwaterElevation, TailwaterElevation, CentroidElevation);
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
                // A headwater solve uses the stored Discharge and the area from OpeningWidth and
                // OpeningHeight.
                if (WorksheetSolveFor == WorksheetSolveFor.HeadwaterElevation)
                {
                    m_HeadwaterElevation = m_RectangularOrificeElement.CalculateHeadwaterElevation(Discharge, DischargeCoefficient, FlowArea, TailwaterElevation, CentroidElevation);
                }
                return m_HeadwaterElevation;
            }
            set
            {
                m_HeadwaterElevation = value;
            }
        }

        public double CentroidElevation
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.CentroidElevation)
                {
                    m_CentroidElevation = m_RectangularOrificeElement.CalculateCentroidElevation(Discharge, DischargeCoefficient, FlowArea, HeadwaterElevation, TailwaterElevation);
                }
                return m_CentroidElevation;
            }
            set
            {
                m_CentroidElevation = value;
            }
        }

        /// <summary>
        /// Tailwater is never a solve target here, so this always returns the assigned value.
        /// </summary>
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

        public double DischargeCoefficient
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.DischargeCoefficient)
                {
                    m_DischargeCoefficient = m_RectangularOrificeElement.CalculateDischargeCoefficient(Discharge, FlowArea, HeadwaterElevation, CentroidElevation, TailwaterElevation);
                }
                return m_DischargeCoefficient;
            }
            set
            {
                 m_DischargeCoefficient = value;
            }
        }

        public double OpeningWidth
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.OpeningWidth)
                {
                    // Since OpeningWidth is the target, FlowArea supplies the hydraulic area, and
                    // width follows from that area and the stored OpeningHeight.
                    m_OpeningWidth = m_RectangularOrificeElement.CalculateOpeningWidth(FlowArea, OpeningHeight);
                }
                return m_OpeningWidth;
            }
            set
            {
                 m_OpeningWidth = value;
            }
        }

        public double OpeningHeight
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.OpeningHeight)
                {
                    m_OpeningHeight = m_RectangularOrificeElement.CalculateOpeningHeight(FlowArea, OpeningWidth);
                }
                return m_OpeningHeight;
            }
            set
            {
                 m_OpeningHeight = value;
            }
        }

        /// <summary>
        /// Recomputed from the current headwater and centroid elevations, either of which may
        /// itself be solved; assigned values are discarded.
        /// </summary>
        public double HeadwaterHeightAboveCentroid
        {
            get
            {
                return m_RectangularOrificeElement.CalculateHeadwaterHeightAboveCentroid(HeadwaterElevation, CentroidElevation);
            }
            set
            {
            }
        }

        public double TailwaterHeightAboveCentroid
        {
            get
            {
                return m_RectangularOrificeElement.CalculateTailwaterHeightAboveCentroid(TailwaterElevation, CentroidElevation);
            }
            set
            {
            }
        }

        public double Velocity
        {
            get
            {
                // Rounding both elevations to 9 decimals makes near-equal heads equal: headwater
                // 100.0000000001 and tailwater 100.0 both round to 100.0, so there is no positive
                // head and NaN is returned instead of a velocity.
                if (Math.Round(HeadwaterElevation, 9) <= Math.Round(TailwaterElevation, 9))
                {
                    return double.NaN;
                }
                return m_RectangularOrificeElement.CalculateVelocity(Discharge, FlowArea);
            }
            set
            {
            }
        }

        public double FlowArea
        {
            get
            {
                // When an opening dimension is the unknown, the area must come from the flow
                // equation; using width and height would read the very property being solved.
                // Otherwise the area comes from the stored opening dimensions.
                if (WorksheetSolveFor == WorksheetSolveFor.OpeningHeight || WorksheetSolveFor == WorksheetSolveFor.OpeningWidth)
                {
                    return m_RectangularOrificeElement.CalculateFlowArea(Discharge, DischargeCoefficient, HeadwaterElevation, TailwaterElevation, CentroidElevation);
                }
                return m_RectangularOrificeElement.CalculateFlowArea(OpeningWidth, OpeningHeight);
            }
            set
            {
            }
        }

        /// <summary>
        /// Selects the single property that is computed; every other getter returns its stored
        /// input.
        /// </summary>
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
