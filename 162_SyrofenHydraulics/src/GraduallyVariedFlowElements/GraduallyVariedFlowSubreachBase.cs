/*
 * Holds the state of one subreach between Station1 and Station2, together with reach-wide values:
 * critical and normal depths, conjugate normal depth, full and maximum discharge, and the current
 * and last profile. Several properties read straight from the stations. Discharge, ChannelSlope
 * and Height come from Station1, Roughness and MeanFrictionSlope are averages of both, and DeltaX
 * comes from their energies. The stations must therefore be assigned before these are read. No
 * constructor here creates stations; the derived circular and rectangular subreaches do that and
 * copy the shared values onto them.
 */
using System;

using Syrofen.Hydraulics.FrictionMethods;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
    public class GraduallyVariedFlowSubreachBase : IGraduallyVariedFlowSubreach
    {
        /// <summary>
        /// Both stations stay null until a derived class or caller assigns them, so reading
        /// Discharge, Height or DeltaX before that throws a NullReferenceException.
        /// </summary>
        protected GraduallyVariedFlowStationBase m_Station1;
        protected GraduallyVariedFlowStationBase m_Station2;
        private double m_Headloss;
        private double m_StationGoal;
        private double m_LengthGoal;
        private IGraduallyVariedFlowProfile m_Profile;
        private IGraduallyVariedFlowProfile m_LastProfile;

        private double m_FullDischarge;
        private double m_MaximumDischarge;
        private double m_NormalDepth;
        private double m_NormalDepthConjugate;
        private double m_CriticalDepth;
        private double m_CriticalSlope;
        private string m_ProfileDescription;
        protected FrontwaterCalculationType m_FrontwaterCalculationMode = 0;
        private double m_Height = 0.0;

        public GraduallyVariedFlowSubreachBase()
        {
            m_Profile = new EmptyProfile();
            m_LastProfile = new EmptyProfile();
        }

        /// <summary>
        /// Chains to the parameterless constructor so both profiles start as EmptyProfile before
        /// the mode is set. The long constructor leaves the mode at the enum's zero value.
        /// </summary>
        public GraduallyVariedFlowSubreachBase(FrontwaterCalculationType frontwaterCalculationMode)
            : this()
        {
            m_FrontwaterCalculationMode = frontwaterCalculationMode;
        }

        /// <summary>
        /// Stores only the reach-wide values. The channel slope, discharge, roughness, friction and
        /// viscosity arguments are not kept here; the derived constructors copy them onto the
        /// stations.
        /// </summary>
        public GraduallyVariedFlowSubreachBase(
            double lengthGoal,
            double channelSlope,
            double criticalSlope,
            double criticalDepth,
            double normalDepth,
            double height,
            double conjugateNormalDepth,
            double fullDischarge,
            double maximumDischarge,
            double discharge,
            double roughnessCoefficient,
            double frictionFactor,
            IFrictionMethod frictionMethod,
            double kinematicViscosity)
        {
            m_LengthGoal = lengthGoal;
            m_CriticalSlope = criticalSlope;
            m_CriticalDepth = criticalDepth;
            m_NormalDepth = normalDepth;
            m_NormalDepthConjugate = conjugateNormalDepth;
            m_FullDischarge = fullDischarge;
            m_MaximumDischarge = maximumDischarge;
            m_Profile = new EmptyProfile();
            m_LastProfile = new EmptyProfile();
            m_ProfileDescription = "";
            m_Height= height;
        }



        public FrontwaterCalculationType FrontwaterCalcType
        {
            get { return m_FrontwaterCalculationMode; }
            set { m_FrontwaterCalculationMode = value; }
        }

        public GraduallyVariedFlowStationBase Station1
        {
            get { return m_Station1; }
            set { m_Station1 = value; }
        }

        public GraduallyVariedFlowStationBase Station2
        {
            get { return m_Station2; }
            set { m_Station2 = value; }
        }
        public double LengthGoal
        {
            get { return m_LengthGoal; }
            set { m_LengthGoal = value; }
        }
        public double ChannelSlope
        {
            get { return Station1.ChannelSlope; }
        }
 
        /// <summary>
        /// Open exactly when full discharge is zero, since an absolute value can be at most 0 only
        /// when it equals 0. Both derived subreaches override this.
        /// </summary>
        public virtual bool IsOpenChannel
        {
            get { return ((Math.Abs(FullDischarge) <= 0) ? true : false); }
        }
        /// <summary>
        /// Taken from Station1, so it reflects whatever height that station reports.
        /// </summary>
        public double Height
        {
            get { return Station1.Height; }
        }
        public double Headloss
        {
            get { return m_Headloss; }
            set { m_Headloss = value; }
        }
        public double CriticalDepth
        {
            get { return m_CriticalDepth; }
        }
        public double CriticalSlope
        {
            get { return m_CriticalSlope; }
        }
        public double NormalDepth
        {
            get { return m_NormalDepth; }
            set { m_NormalDepth = value; }
        }
        public double NormalDepthConjugate
        {
            get { return m_NormalDepthConjugate; }
        }
        public double MeanFrictionSlope
        {
            get { return (Station1.FrictionSlope + Station2.FrictionSlope) / 2; }
        }
        public double EnergySlope
        {
            get { return ChannelSlope - MeanFrictionSlope; }
        }
        public double DeltaEnergy
        {
            get { return Station1.Energy - Station2.Energy; }
        }
        public double StationGoal
        {
            get { return m_StationGoal; }
            set { m_StationGoal = value; }
        }
        /// <summary>
        /// Distance implied by the energy difference: (E1 - E2) / (S0 - mean Sf). For example, E1
        /// 5.0, E2 4.8, S0 0.010 and mean Sf 0.006 give 0.2/0.004 = 50. Only an exactly zero
        /// denominator returns 0; a tiny one gives a very large step.
        /// </summary>
        public double DeltaX
        {
            get
            {
                if (EnergySlope == 0)
                {
                    return 0;
                }
                return DeltaEnergy / EnergySlope;
            }
        }
        /// <summary>
        /// True only for a discharge strictly above full and at most maximum, with both limits
        /// positive. With Qfull 10 and Qmax 10.8, a discharge of 10.5 gives true, while 10.0 or 11
        /// give false.
        /// </summary>
        public bool HasConjugateDepth
        {
            get
            {
                if (FullDischarge <= 0 || MaximumDischarge <= 0)
                    return false;
                if (Discharge > FullDischarge && Discharge <= MaximumDischarge)
                    return true;
                return false;
            }
        }
        public double Discharge
        {
            get { return Station1.Discharge; }
        }
        public double MaximumDischarge
        {
            get { return m_MaximumDischarge; }
        }
        public double FullDischarge
        {
            get { return m_FullDischarge; }
        }
        /// <summary>
        /// Average of both stations' roughness. The derived constructors give both stations the
        /// same value, so it equals that value until one station is changed.
        /// </summary>
        public double Roughness
        {
            get { return (Station1.Roughness + Station2.Roughness) / 2; }
        }
        public string ProfileDescription
        {
            get { return m_ProfileDescription; }
        }

        /// <summary>
        /// Never null after any constructor here, since each starts Profile and LastProfile as
        /// EmptyProfile; the setters accept any value.
        /// </summary>
        public IGraduallyVariedFlowProfile Profile
        {
            get { return m_Profile; }
            set { m_Profile = value; }
        }

        public IGraduallyVariedFlowProfile LastProfile
        {
            get { return m_LastProfile; }
            set { m_LastProfile = value; }
        }
    }
}
