/*
 * Rates an orifice of any shape, described only by its opening area. It solves whichever of
 * discharge, headwater elevation, centroid elevation, discharge coefficient or opening area
 * WorksheetSolveFor names. The solved getter calls the orifice calculator with the other values
 * read through their getters, which in that mode return stored inputs, and keeps the result in its
 * field. Tailwater is always an input. Velocity and the heights above the centroid are recomputed
 * on every read.
 */
using System;

using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Syrofen.Hydraulics.OrificeElements;

namespace Syrofen.FlowMaster.Domain.RatingElements.Orifices
{
    public class GenericOrificeRatingElement : RatingElementBase 
    {
        #region Interlaced Variables

        /// <summary>
        /// Unlike the circular element, these fields start at zero rather than NaN, so an unset
        /// input reads as 0.
        /// </summary>
        double m_Discharge;
        double m_HeadwaterElevation;
        double m_CentroidElevation;
        double m_TailwaterElevation;
        double m_DischargeCoefficient;
        double m_OpeningArea;

        WorksheetSolveFor m_WorksheetSolveFor;
        GenericOrificeElement m_GenericOrificeElement;
        #endregion

        #region Constructors

        public GenericOrificeRatingElement()
        {
            // The calculator is created once and shared by every getter.
            m_GenericOrificeElement = new GenericOrificeElement();
        }
        #endregion

        #region Properties

        public double Discharge
        {
            get
            {
                if (m_WorksheetSolveFor == WorksheetSolveFor.Discharge)
                {
                    // OpeningArea is a stored input in this mode, so the discharge needs the
                    // coefficient, the area and all three elevations to be set.
                    m_Discharge = m_GenericOrificeElement.CalculateDischarge(DischargeCoefficient,
                                                                             OpeningArea,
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
                    // Discharge, the coefficient and the area are stored inputs here, so the
                    // headwater solve does not call back into this getter.
                    m_HeadwaterElevation = m_GenericOrificeElement.CalculateHeadwaterElevation(Discharge,
                                                                                               DischargeCoefficient,
                                                                                               OpeningArea,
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

        public double CentroidElevation
        {
            get
            {
                if (m_WorksheetSolveFor == WorksheetSolveFor.CentroidElevation)
                {
                    // The headwater and tailwater read here are stored inputs in this mode, and
                    // the result replaces m_CentroidElevation on every read.
                    m_CentroidElevation = m_GenericOrificeElement.CalculateCentroidElevation(Discharge,
                                                                                             DischargeCoefficient,
                                                                                             OpeningArea,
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
                if (m_WorksheetSolveFor == WorksheetSolveFor.DischargeCoefficient)
                {
                    // No tailwater-against-headwater check is made before this solve; the
                    // calculator receives the values as they are.
                    m_DischargeCoefficient = m_GenericOrificeElement.CalculateDischargeCoefficient(Discharge,
                                                                                                    OpeningArea,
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

        public double OpeningArea
        {
            get
            {
                if (m_WorksheetSolveFor == WorksheetSolveFor.OpeningArea)
                {
                    // The computed area is written to m_OpeningArea, so after the mode changes the
                    // last computed area becomes the input.
                    m_OpeningArea = m_GenericOrificeElement.CalculateFlowArea(Discharge,
                                                                              DischargeCoefficient,
                                                                              HeadwaterElevation,
                                                                              TailwaterElevation,
                                                                              CentroidElevation);
                }
                return m_OpeningArea;
            }
            set
            {
                m_OpeningArea = value;
            }
        }

        public double HeadwaterHeightAboveCentroid
        {
            get
            {
                // Recomputed from the current elevations on every read, so it follows a solved
                // headwater or centroid.
                return m_GenericOrificeElement.CalculateHeadwaterHeightAboveCentroid(HeadwaterElevation, CentroidElevation);
            }
            set
            {
            }
        }

        public double TailwaterHeightAboveCentroid
        {
            get
            {
                return m_GenericOrificeElement.CalculateTailwaterHeightAboveCentroid(TailwaterElevation, CentroidElevation);
            }
            set
            {
            }
        }

        public double Velocity
        {
            get
            {
                // Only headwater and tailwater are compared, after rounding to 9 decimals; a
                // centroid above headwater goes to the calculator unchanged. For example,
                // headwater 4.0 and tailwater 4.0000000001 both round to 4.0, so the result is
                // NaN.
                if (Math.Round(HeadwaterElevation, 9) <= Math.Round(TailwaterElevation, 9))
                {
                    return Double.NaN;
                }
                // Reads OpeningArea through its getter, so in OpeningArea mode each read reruns
                // the area solve.
                return m_GenericOrificeElement.CalculateVelocity(Discharge, OpeningArea);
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
