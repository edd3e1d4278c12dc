/*
 * Models a sharp-crested V-notch weir through a SharpCrestedVNotchWeirElement. WorksheetSolveFor
 * names one of Discharge, HeadwaterElevation, CrestElevation, VNotchWeirCoefficient and Angle,
 * which is recomputed on each read and stored; the coefficient is solved when the target is
 * VNotchWeirRoughness. HeadwaterHeightAboveCrest comes from Discharge, the coefficient and the
 * notch angle instead of the two elevations, and FlowArea and Velocity build on it. No NaN guards
 * appear in this class, so every case goes to the element.
 */
using Syrofen.Framework;
using Syrofen.FlowMaster.Domain;
using Syrofen.Hydraulics.WeirElements;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain.RatingElements.Weirs
{
    public class VNotchWeirRatingElement : RatingElementBase
    {
        private double m_Discharge;
        private double m_HeadwaterElevation;
        private double m_CrestElevation;
        private double m_TailwaterElevation;
        private double m_VNotchWeirCoefficient;
        private double m_Angle;
        private WorksheetSolveFor m_WorksheetSolveFor;

        private Syrofen.Hydraulics.WeirElements.SharpCrestedVNotchWeirElement m_VNotchWeirElement;

        public VNotchWeirRatingElement()
        {
            m_VNotchWeirElement = new Syrofen.Hydraulics.WeirElements.SharpCrestedVNotchWeirElement();
        }

        #region "Properties"

        public double Discharge
        {
            get
            {
                if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
                {
                    // Passes headwater, crest and tailwater elevations directly; how heads at or
                    // below the crest are handled is left to the element.
                    m_Discharge = m_VNotchWeirElement.CalculateDischarge(VNotchWeirCoefficient, HeadwaterElevation, CrestElevation, TailwaterElevation, Angle);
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
                    m_HeadwaterElevation = m_VNotchWeirElement.CalculateHeadwaterElevation(Discharge, VNotchWeirCoefficient, Angle, CrestElevation, TailwaterElevation);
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
                    m_CrestElevation = m_VNotchWeirElement.CalculateCrestElevation(Discharge, VNotchWeirCoefficient, Angle, HeadwaterElevation, TailwaterElevation);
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

        public double VNotchWeirCoefficient
        {
            get
            {
                // The coefficient is solved under the VNotchWeirRoughness target.
                if (WorksheetSolveFor == WorksheetSolveFor.VNotchWeirRoughness)
                {
                    m_VNotchWeirCoefficient = m_VNotchWeirElement.CalculateVNotchWeirCoefficient(Discharge, HeadwaterElevation, CrestElevation, TailwaterElevation, Angle);
                }
                return m_VNotchWeirCoefficient;
            }
            set
            {
                 m_VNotchWeirCoefficient = value;
            }
        }

        public double Angle
        {
            get
            {
                // Domain.WorksheetSolveFor resolves to the same enum as the unqualified name used
                // in the other getters.
                if (WorksheetSolveFor == Domain.WorksheetSolveFor.Angle )
                {
                    m_Angle = m_VNotchWeirElement.CalculateNotchAngle(Discharge, VNotchWeirCoefficient, HeadwaterElevation, TailwaterElevation, CrestElevation);
                }
                return m_Angle;
            }
            set
            {
                m_Angle = value;
            }
        }

        public double HeadwaterHeightAboveCrest
        {
            get
            {
                // Worked back from flow, coefficient and angle rather than by subtracting the
                // crest from headwater, so it does not read the elevations directly.
                return m_VNotchWeirElement.CalculateHeadwaterHeightAboveCrest(Discharge, VNotchWeirCoefficient, Angle);
            }
            set
            {
            }
        }

        public double Velocity
        {
            get
            {
                return m_VNotchWeirElement.CalculateVelocity(FlowArea, Discharge);
            }
            set
            {
            }
        }

        public double FlowArea
        {
            get
            {
                // Combines the flow-derived head with the notch angle; Velocity then uses this
                // area with Discharge.
                return m_VNotchWeirElement.CalculateFlowArea(HeadwaterHeightAboveCrest,Angle);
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
