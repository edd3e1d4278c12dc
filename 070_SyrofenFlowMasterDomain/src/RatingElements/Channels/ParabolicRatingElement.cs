/*
 * Computes uniform-flow results for a channel of parabolic cross section by passing each formula
 * to one ParabolicSection instance. WorksheetSolveFor picks which one of roughness, channel slope,
 * depth or discharge is solved, and the other three return whatever was last assigned. Derived
 * values such as flow area, velocity, Froude number and critical slope are recomputed on every get
 * by calling other getters in a chain. Nothing is cached, so reading one property can set off many
 * section calls and can re-solve the target variable several times. The geometry comes from
 * ConstructedDepth and ConstructedTopWidth, and a key input that rounds to zero at nine decimals
 * gives NaN instead of a calculation.
 */
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using System;
using System.Xml.Serialization;

namespace Syrofen.FlowMaster.Domain.RatingElements.Channels
{
    public class ParabolicRatingElement : RatingElementBase
    {
        /// <summary>
        /// These fields hold inputs; for whichever of depth, discharge, roughness or slope is the
        /// solve target, the matching field is overwritten with the result on each get.
        /// </summary>
        private double m_Depth;
        private double m_ConstructedDepth;
        private double m_ConstructedTopWidth;
        private double m_Discharge;
        private double m_Roughness;
        private double m_ChannelSlope;
        private double m_KinematicViscosity;
        private SelectedFrictionMethod m_SelectedFrictionMethod;
        private WorksheetSolveFor m_WorksheetSolveFor;
        /// <summary>
        /// Performs every section formula; it is created once in the constructor and only read
        /// afterwards.
        /// </summary>
        private ParabolicSection m_ParabolicSection;

        public ParabolicRatingElement()
        {
            m_ParabolicSection = new ParabolicSection();
        }

        /// <summary>
        /// When roughness is the solve target, it is back-calculated from slope, velocity,
        /// hydraulic radius, viscosity and, for Darcy-Weisbach, the friction factor; otherwise the
        /// assigned value is returned.
        /// </summary>
        public double RoughnessCoefficient
        {
            get
            {
                if (this.WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient)
                {
                    // Math.Round(x, 9) treats tiny values as zero: a depth of 4e-10 rounds to 0
                    // and gives NaN, while 6e-10 rounds to 1e-9 and passes. A NaN value passes
                    // too, since any comparison with NaN is false.
                    if (Math.Round(this.Depth, 9) <= 0d)
                        return double.NaN;

                    if (Math.Round(this.Discharge, 9) <= 0d)
                        return double.NaN;

                    // The result is stored in m_Roughness, so if WorksheetSolveFor later changes,
                    // the last solved value becomes the input.
                    m_Roughness = m_ParabolicSection.CalculateRoughnessCoefficient(
                        this.ChannelSlope,
                        this.Velocity,
                        this.HydraulicRadius,
                        this.FrictionMethod,
                        this.FrictionFactor,
                        this.KinematicViscosity);
                }
                return m_Roughness;
            }
            set
            {
                m_Roughness = value;
            }
        }

        public double ChannelSlope
        {
            get
            {
                if (this.WorksheetSolveFor == WorksheetSolveFor.ChannelSlope)
                {
                    if (Math.Round(this.Discharge, 9) <= 0d)
                        return double.NaN;

                    if (Math.Round(this.Depth, 9) <= 0d)
                        return double.NaN;

                    // Slope is taken as the friction slope the section computes, and in this mode
                    // Velocity comes from the stored Discharge and FlowArea, so the two never call
                    // each other.
                    m_ChannelSlope = m_ParabolicSection.CalculateFrictionSlope(
                        this.Velocity,
                        this.RoughnessCoefficient,
                        this.HydraulicRadius,
                        this.FrictionMethod,
                        this.KinematicViscosity);
                }
                return m_ChannelSlope;
            }
            set
            {
                m_ChannelSlope = value;
            }
        }

        /// <summary>
        /// Both construction dimensions must round above zero before any depth is returned,
        /// assigned or solved, so every geometric property stays NaN until the parabola is sized.
        /// </summary>
        public double Depth
        {
            get
            {
                if (Math.Round(this.ConstructedDepth, 9) <= 0d)
                    return double.NaN;

                if (Math.Round(this.ConstructedTopWidth, 9) <= 0d)
                    return double.NaN;

                // Normal depth is solved from roughness, slope, discharge and viscosity, with the
                // constructed depth and top width given as the shape of the section.
                if (this.WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
                {
                    double calcDepth = m_ParabolicSection.CalculateDepth(
                       this.RoughnessCoefficient,
                       this.ChannelSlope,
                       this.Discharge,
                       this.KinematicViscosity,
                       this.FrictionMethod,
                       this.ConstructedDepth,
                       this.ConstructedTopWidth);
                    // Stored so that, after the solve target changes, this depth is what the
                    // geometry uses.
                    m_Depth = calcDepth;
                }
                return m_Depth;
            }
            set
            {
                m_Depth = value;
            }
        }

        public double ConstructedDepth
        {
            get
            {
                return m_ConstructedDepth;
            }
            set
            {
                m_ConstructedDepth = value;
            }
        }

        public double Discharge
        {
            get
            {
                if (this.WorksheetSolveFor == WorksheetSolveFor.Discharge)
                {
                    // if depth is zero don't calculate discharge (it will be error)...
                    if (Math.Round(this.Depth, 9) <= 0d)
                        return double.NaN;

                    // In this mode Velocity is found from slope, roughness and hydraulic radius
                    // rather than from Discharge, which keeps Discharge and Velocity from calling
                    // each other without end.
                    m_Discharge = m_ParabolicSection.CalculateDischarge(
                       this.Velocity,
                       this.FlowArea);
                }
                return m_Discharge;
            }
            set
            {
                m_Discharge = value;
            }
        }

        public double ConstructedTopWidth
        {
            get
            {
                return m_ConstructedTopWidth;
            }
            set
            {
                m_ConstructedTopWidth = value;
            }
        }

        /// <summary>
        /// Flow area, wetted perimeter and the private HydraulicRadius depend only on Depth and the
        /// two constructed dimensions, so in NormalDepth mode each read solves the depth again.
        /// </summary>
        public double FlowArea
        {
            get
            {
                return m_ParabolicSection.CalculateFlowArea(this.Depth, this.ConstructedDepth, this.ConstructedTopWidth);
            }
            // The empty setter throws away any assigned value; the getter always recomputes.
            set
            {
                // Readonly property
            }
        }

        public double WettedPerimeter
        {
            get
            {
                return m_ParabolicSection.CalculateWettedPerimeter(this.Depth, this.ConstructedDepth, this.ConstructedTopWidth);
            }
            set
            {
                // Readonly property
            }
        }

        public double TopWidth
        {
            get
            {
                // Calculate top width only when discharge > 0. 
                if (Math.Round(this.Discharge, 9) <= 0d)
                    return double.NaN;

                // When discharge rounds to zero and this returns NaN, CriticalDepth,
                // CriticalSlope, FroudeNumber and FlowType, which read TopWidth directly or
                // through one another, get a NaN as well.
                return m_ParabolicSection.CalculateTopWidth(this.Depth, this.ConstructedDepth, this.ConstructedTopWidth);
            }
            set
            {
                // Readonly property
            }
        }

        /// <summary>
        /// Depends only on the construction dimensions, not on depth or flow; unlike most derived
        /// values here it has no setter at all.
        /// </summary>
        public double AlphaConstant
        {
            get
            {
                if (Math.Round(this.ConstructedDepth, 9) <= 0d)
                    return double.NaN;

                if (Math.Round(this.ConstructedTopWidth, 9) <= 0d)
                    return double.NaN;

                return m_ParabolicSection.CalculateAlphaConstant(
                    this.ConstructedDepth,
                    this.ConstructedTopWidth);
            }
        }

        public double CriticalDepth
        {
            get
            {
                // Critical depth is given the current depth, top width and discharge together with
                // the construction dimensions.
                return m_ParabolicSection.CalculateCriticalDepth(
                    this.Depth,
                    this.ConstructedDepth,
                    this.ConstructedTopWidth,
                    this.TopWidth,
                    this.Discharge);
            }
            set
            {
                // Readonly property
            }
        }

        /// <summary>
        /// The most expensive read here: it pulls roughness, critical depth, depth, slope, area,
        /// top width and perimeter, and each of these may re-run the solve for the target variable.
        /// </summary>
        public double CriticalSlope
        {
            get
            {
                // Calculate critical slope ...
                return m_ParabolicSection.CalculateCriticalSlope(
                      this.RoughnessCoefficient,
                      this.CriticalDepth,
                      this.Depth,
                      this.ChannelSlope,
                      this.FrictionMethod,
                      this.FlowArea,
                      this.TopWidth,
                      this.WettedPerimeter,
                      this.KinematicViscosity);
            }
            set
            {
                // Readonly property
            }
        }

        public double Velocity
        {
            get
            {
                // when solve for discharge, calculate velocity by CalculateVelocityGivenHydraulicRadius method...
                if (this.WorksheetSolveFor == WorksheetSolveFor.Discharge)
                {
                    return m_ParabolicSection.CalculateVelocityGivenHydraulicRadius(
                       this.ChannelSlope,
                       this.RoughnessCoefficient,
                       this.HydraulicRadius,
                       this.KinematicViscosity,
                       this.FrictionMethod);
                }
                else
                {
                    // Outside Discharge mode, velocity follows from Discharge, stored or solved,
                    // and FlowArea.
                    return m_ParabolicSection.CalculateVelocityGivenDischarge(
                       this.Discharge,
                       this.FlowArea);
                }
            }
            set
            {
                // Readonly property
            }
        }

        public double VelocityHead
        {
            get
            {
                return m_ParabolicSection.CalculateVelocityHead(this.Velocity);
            }
            set
            {
                // Readonly property
            }
        }

        public double SpecificEnergy
        {
            get
            {
                // Adds the depth to the velocity head from the current velocity.
                return m_ParabolicSection.CalculateSpecificEnergy(this.Depth, this.VelocityHead);
            }
            set
            {
                // Readonly property
            }
        }

        public double FroudeNumber
        {
            get
            {
                // Needs depth, discharge, top width and area, so it is NaN whenever TopWidth is
                // NaN.
                return m_ParabolicSection.CalculateFroudeNumberGivenDepth(
                 this.Depth,
                 this.Discharge,
                 this.TopWidth,
                 this.FlowArea);
            }
            set
            {
                // Readonly property
            }
        }

        public FlowType FlowType
        {
            get
            {
                // Classifies the flow from the Froude number and also compares depth with critical
                // depth.
                return m_ParabolicSection.CalculateFlowTypeGivenFroudeNumber(
                   this.FroudeNumber,
                   this.Depth,
                   this.CriticalDepth);
            }
            set
            {
                // Readonly property
            }
        }

        /// <summary>
        /// [XmlElement] writes viscosity as an XML element when serialized; it is used by the
        /// Reynolds number and passed to each solve method.
        /// </summary>
        [XmlElement()]
        public double KinematicViscosity
        {
            get
            {
                return m_KinematicViscosity;
            }
            set
            {
                m_KinematicViscosity = value;
            }
        }

        /// <summary>
        /// Only Darcy-Weisbach has a friction factor; every other method gets 0, which the
        /// roughness solve then receives as is.
        /// </summary>
        public double FrictionFactor
        {
            get
            {
                if (this.FrictionMethod is DarcyWeisbach)
                {
                    return ((DarcyWeisbach)this.FrictionMethod).SolveForFrictionFactor(this.Velocity,
                    this.HydraulicRadius, this.ChannelSlope, this.ReynoldsNumber);
                }
                return 0d;
            }
        }

        /// <summary>
        /// Returns 0 unless Darcy-Weisbach is selected, and each read builds a new friction method
        /// through FrictionMethod.
        /// </summary>
        public double ReynoldsNumber
        {
            get
            {
                if (this.FrictionMethod is DarcyWeisbach)
                {
                    return ((DarcyWeisbach)this.FrictionMethod).SolveForReynoldsNumber(this.Velocity,
                        this.HydraulicRadius, this.KinematicViscosity);
                }
                return 0d;
            }
        }

        /// <summary>
        /// Maps the selected enum to a friction method on every read: Manning, Hazen-Williams and
        /// Kutter use shared singletons, while each Darcy-Weisbach read builds a new instance
        /// wrapping a Colebrook-White or Swamee-Jain solver.
        /// </summary>
        public IFrictionMethod FrictionMethod
        {
            get
            {
                IFrictionMethod frictionMethod = Mannings.Instance;

                switch (this.SelectedFrictionMethod)
                {
                    case SelectedFrictionMethod.Mannings:
                        frictionMethod = Mannings.Instance;
                        break;
                    case SelectedFrictionMethod.HazenWilliams:
                        frictionMethod = HazenWilliams.Instance;
                        break;
                    case SelectedFrictionMethod.Kutters:
                        frictionMethod = Kutters.Instance;
                        break;
                    case SelectedFrictionMethod.DarcyWeisbachColebrookWhite:
                        frictionMethod = new DarcyWeisbach(new ColeBrookWhite(false));
                        break;
                    case SelectedFrictionMethod.DarcyWeisbachSwameeJain:
                        frictionMethod = new DarcyWeisbach(new SwameeJain(false));
                        break;
                    // Any enum value not listed falls back to Manning.
                    default:
                        frictionMethod = Mannings.Instance;
                        break;
                }
                return frictionMethod;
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

        /// <summary>
        /// Kept private here and computed from FlowArea and WettedPerimeter on every read, so it
        /// repeats the geometry calls each time it is used.
        /// </summary>
        private double HydraulicRadius
        {
            get
            {
                return m_ParabolicSection.CalculateHydraulicRadiusGivenFlowArea(this.FlowArea,
                     this.WettedPerimeter);
            }
        }
    }
}
