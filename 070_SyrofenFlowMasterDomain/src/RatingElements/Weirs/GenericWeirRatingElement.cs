/*
 * Models a generic weir with no tailwater input, wrapping a GenericWeirElement. Discharge,
 * HeadwaterElevation, CrestElevation, WeirCoefficient and CrestLength are each recomputed only
 * when WorksheetSolveFor names them; otherwise they return the stored input.
 * HeadwaterHeightAboveCrest, FlowArea and Velocity are recomputed on every read whatever the
 * target, and their fields only hold the latest result. Discharge, WeirCoefficient and CrestLength
 * work through the head over the crest rather than the raw elevations. A solve for any of them
 * therefore reads HeadwaterElevation and CrestElevation indirectly.
 */
using Syrofen.Framework;
using Syrofen.FlowMaster.Domain;
using Syrofen.Hydraulics.WeirElements;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain.RatingElements.Weirs
{
    public class GenericWeirRatingElement : RatingElementBase
    {
        private double m_Discharge;
        private double m_HeadwaterElevation;
        private double m_CrestElevation;
        private double m_WeirCoefficient;
        private double m_CrestLength;
        /// <summary>
        /// These three fields are overwritten on every getter call, so a value assigned through
        /// their setters is replaced on the next read.
        /// </summary>
        private double m_HeadwaterHeightAboveCrest;
        private double m_FlowArea;
        private double m_Velocity;
        private WorksheetSolveFor m_WorksheetSolveFor;

        private Syrofen.Hydraulics.WeirElements.GenericWeirElement m_GenericWeirElement;

        public GenericWeirRatingElement()
        {
            m_GenericWeirElement = new Syrofen.Hydraulics.WeirElements.GenericWeirElement();
        }

        #region "Properties"

        public double Discharge
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
                {
                    // Uses the derived head over the crest, so a change to either elevation
                    // changes the result.
                    m_Discharge = m_GenericWeirElement.CalculateDischarge(WeirCoefficient, CrestLength, HeadwaterHeightAboveCrest);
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
                    // Crest elevation comes first in this call, unlike CalculateCrestElevation,
                    // which takes headwater first.
                    m_HeadwaterElevation = m_GenericWeirElement.CalculateHeadwaterElevation(CrestElevation, Discharge, WeirCoefficient, CrestLength);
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
                    m_CrestElevation = m_GenericWeirElement.CalculateCrestElevation(HeadwaterElevation, Discharge, WeirCoefficient, CrestLength);
                }
                return m_CrestElevation;
            }
            set
            {
                m_CrestElevation = value;
            }
        }

        public double WeirCoefficient
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.WeirCoefficient)
                {
                    // Back-solves the coefficient from the current discharge, crest length and
                    // head over the crest.
                    m_WeirCoefficient = m_GenericWeirElement.CalculateWeirCoefficient(Discharge, CrestLength, HeadwaterHeightAboveCrest);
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
                    m_CrestLength = m_GenericWeirElement.CalculateCrestLength(Discharge, WeirCoefficient, HeadwaterHeightAboveCrest);
                }
                return m_CrestLength;
            }
            set
            {
                m_CrestLength = value;
            }
        }

        public double HeadwaterHeightAboveCrest
        {
            get
            {
                // Reads both elevations, so if either is the solve target, that solve runs first.
                m_HeadwaterHeightAboveCrest = m_GenericWeirElement.CalculateHeadwaterHeightAboveCrest(HeadwaterElevation, CrestElevation);
                return m_HeadwaterHeightAboveCrest;
            }
            set
            {
                m_HeadwaterHeightAboveCrest = value;
            }
        }

        public double Velocity
        {
            get
            {
                // FlowArea is read before Discharge, and both may trigger solves through their own
                // getters.
                m_Velocity = m_GenericWeirElement.CalculateVelocity(FlowArea, Discharge);
                return m_Velocity;
            }
            set
            {
                m_Velocity = value;
            }
        }

        public double FlowArea
        {
            get
            {
                // Uses head over the crest and crest length, each possibly solved, to size the
                // flow section.
                m_FlowArea = m_GenericWeirElement.CalculateFlowArea(HeadwaterHeightAboveCrest,CrestLength);
                return m_FlowArea;
            }
            set
            {
                m_FlowArea = value;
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
