/*
 * Rates a circular orifice. Of the discharge, discharge coefficient, headwater elevation, centroid
 * elevation and diameter, it solves whichever one WorksheetSolveFor names and keeps the others as
 * stored inputs. FlowArea links the unknowns. Outside Diameter mode it is derived from the
 * diameter and feeds the discharge, headwater, centroid and coefficient solves. In Diameter mode
 * it is computed from the hydraulics, and the diameter is then derived from that area. Velocity
 * and the heights above the centroid are recomputed on every read.
 */
using System;

using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Hydraulics.OrificeElements;

namespace Syrofen.FlowMaster.Domain.RatingElements.Orifices
{
    public class CircularOrificeRatingElement : RatingElementBase 
    {
        #region Interlaced Variables
        //  Solution Options
        WorksheetSolveFor m_WorksheetSolveFor;

        //  Calc Option
        CircularOrificeElement m_CircularOrificeElement;

        //  Toggle variables
        double m_Discharge = Double.NaN;
        /// <summary>
        /// These inputs, like m_Discharge above, start as NaN, so any value never set reads as NaN
        /// rather than zero. Each field also keeps the solved result when it is the unknown.
        /// </summary>
        double m_DischargeCoefficient = Double.NaN;
        double m_HeadwaterElevation = Double.NaN;
        double m_TailwaterElevation = Double.NaN;
        double m_CentroidElevation = Double.NaN;
        double m_Diameter = Double.NaN;
        #endregion

        #region Constructors

        public CircularOrificeRatingElement()
        {
            // The calculator is created once and shared by every getter.
            m_CircularOrificeElement = new CircularOrificeElement();
        }
        #endregion

        #region Properties

        public double Discharge
        {
            get
            {
                if (m_WorksheetSolveFor == WorksheetSolveFor.Discharge)
                {
                    // In this mode FlowArea is derived from Diameter, so the discharge solve needs
                    // Diameter, DischargeCoefficient and all three elevations to be set.
                    m_Discharge = m_CircularOrificeElement.CalculateDischarge(DischargeCoefficient, 
                                                                              FlowArea, 
                                                                              HeadwaterElevation, 
                                                                              TailwaterElevation,
                                                                              CentroidElevation);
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
                if (m_WorksheetSolveFor == WorksheetSolveFor.HeadwaterElevation)
                {
                    // FlowArea reads Diameter in this mode, and Discharge is a stored input, so
                    // nothing here calls back into HeadwaterElevation.
                    m_HeadwaterElevation = m_CircularOrificeElement.CalculateHeadwaterElevation(Discharge,
                                                                                                DischargeCoefficient,
                                                                                                FlowArea,
                                                                                                TailwaterElevation,
                                                                                                CentroidElevation);
                }
                return m_HeadwaterElevation;
            }
            set
            {
                m_HeadwaterElevation = value;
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

        public double CentroidElevation
        {
            get
            {
                if (m_WorksheetSolveFor == WorksheetSolveFor.CentroidElevation)
                {
                    // The headwater, tailwater and FlowArea values read here are all stored or
                    // derived from stored inputs, so the centroid solve does not loop.
                    m_CentroidElevation = m_CircularOrificeElement.CalculateCentroidElevation(Discharge,
                                                                                              DischargeCoefficient,
                                                                                              FlowArea,
                                                                                              HeadwaterElevation,
                                                                                              TailwaterElevation);
                }
                return m_CentroidElevation;
            }
            set
            {
                m_CentroidElevation = value;
            }
        }

        public double DischargeCoefficient
        {
            get
            {
                if (m_WorksheetSolveFor == WorksheetSolveFor.DischargeCoefficient)
                {
                    // If tailwater is at or above headwater after rounding to 9 decimals, this
                    // throws a plain Exception with no message rather than returning NaN. For
                    // example, headwater 10.0 with tailwater 10.0 throws.
                    if (Math.Round(TailwaterElevation, 9) >= Math.Round(HeadwaterElevation, 9))
                    {
                        throw new Exception();
                    }

                    m_DischargeCoefficient = m_CircularOrificeElement.CalculateDischargeCoefficient(Discharge, 
                                                                                                    FlowArea, 
                                                                                                    HeadwaterElevation,
                                                                                                    CentroidElevation,
                                                                                                    TailwaterElevation);
                }
                return m_DischargeCoefficient;
            }
            set
            {
                m_DischargeCoefficient = value;
            }
        }

        public double Diameter
        {
            get
            {
                if (m_WorksheetSolveFor == WorksheetSolveFor.Diameter)
                {
                    // In this mode FlowArea takes its hydraulic branch, which reads the discharge,
                    // the coefficient and the elevations but never Diameter, so the solve does not
                    // loop.
                    m_Diameter = m_CircularOrificeElement.CalculateDiameter(FlowArea);
                }
                return m_Diameter;
            }
            set
            {
                m_Diameter = value;
            }
        }



        public double HeadwaterHeightAboveCentroid
        {
            get
            {
                // Recomputed from the current elevations on every read, so it follows a solved
                // headwater or centroid.
                return m_CircularOrificeElement.CalculateHeadwaterHeightAboveCentroid(HeadwaterElevation, CentroidElevation);
            }
            set
            {
            }
        }

        public double TailwaterHeightAboveCentroid
        {
            get
            {
                return m_CircularOrificeElement.CalculateTailwaterHeightAboveCentroid(TailwaterElevation, CentroidElevation);
            }
            set
            {
            }
        }

        public double Velocity
        {
            get
            {
                // Returns NaN when tailwater or the centroid is at or above headwater, compared
                // after rounding to 9 decimals. For example, headwater 5 with centroid 5 gives NaN
                // even when tailwater is lower.
                if (Math.Round(TailwaterElevation, 9) >= Math.Round(HeadwaterElevation, 9))
                {
                    return Double.NaN;
                }
                if (Math.Round(CentroidElevation, 9) >= Math.Round(HeadwaterElevation, 9))
                {
                    return Double.NaN;
                }
                return m_CircularOrificeElement.CalculateVelocity(Discharge, FlowArea);
            }
            set
            {
            }
        }


        public double FlowArea
        {
            get
            {
                // Diameter mode is the only case where the area is not derived from Diameter.
                // Diameter then reads this area, so swapping the branches would make the two
                // getters call each other.
                if (m_WorksheetSolveFor != WorksheetSolveFor.Diameter)
                {
                    return m_CircularOrificeElement.CalculateFlowArea(Diameter);
                }
                else
                {
                    return m_CircularOrificeElement.CalculateFlowArea(Discharge,
                                                                      DischargeCoefficient,
                                                                      HeadwaterElevation,
                                                                      TailwaterElevation,
                                                                      CentroidElevation);
                }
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
