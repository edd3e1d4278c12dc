/*
 * Computes uniform-flow results for a rectangular channel by passing each formula to one
 * RectangularSection instance, with WorksheetSolveFor choosing which of roughness, channel slope,
 * normal depth, bottom width or discharge is solved. Each derived getter stores its result in a
 * field and sets a NonSerialized flag, so a value is worked out at most once per instance. Later
 * reads, including those reached through other getters, return the stored number. Every
 * calculation runs inside try/catch, and any exception, input that rounds to zero, or NaN input is
 * recorded as NaN. Nothing in this class clears the flags, so a value read once keeps its value
 * when inputs or the solve target change later.
 */
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;
using System;
using System.Xml.Serialization;

namespace Syrofen.FlowMaster.Domain.RatingElements.Channels
{
    public class RectangularRatingElement : RatingElementBase
    {
        /// <summary>
        /// These fields hold inputs or solved results; each of the five solvable values is
        /// overwritten by its getter when it is the target.
        /// </summary>
        private double m_Roughness;
        private double m_ChannelSlope;
        private double m_Depth;
        private double m_BottomWidth;
        private double m_Discharge;
        private double m_KinematicViscosity;
        /// <summary>
        /// Stores for derived values, filled on first read and returned unchanged afterwards.
        /// </summary>
        private double m_Velocity;
        private double m_FlowArea;
        private double m_WettedPerimeter;
        private double m_TopWidth;
        private double m_HydraulicRadius;
        private SelectedFrictionMethod m_SelectedFrictionMethod;
        private WorksheetSolveFor m_WorksheetSolveFor;

        /// <summary>
        /// [NonSerialized] keeps the section object and every cache flag out of field-based
        /// serialization.
        /// </summary>
        [NonSerialized]
        private RectangularSection m_RectangularSection;

        /// <summary>
        /// Each flag is set before its calculation starts. A getter reached again through its own
        /// dependencies then returns the current field instead of recursing, and a NaN from an
        /// early exit is kept like any other result.
        /// </summary>
        [NonSerialized]
        private bool m_RoughnessCalculated;
        [NonSerialized]
        private bool m_ChannelSlopeCalculated;
        [NonSerialized]
        private bool m_DepthCalculated;
        [NonSerialized]
        private bool m_BottomWidthCalculated;
        [NonSerialized]
        private bool m_DischargeCalculated;
        [NonSerialized]
        private bool m_VelocityCalculated;
        [NonSerialized]
        private bool m_FlowAreaCalculated;
        [NonSerialized]
        private bool m_WettedPerimeterCalculated;
        [NonSerialized]
        private bool m_HydraulicRadiusCalculated;
        [NonSerialized]
        private bool m_TopWidthCalculated;

        public RectangularRatingElement()
        {
            m_RectangularSection = new RectangularSection();
        }

        public double RoughnessCoefficient
        {
            get
            {
                // The flag is only set inside the solve-target branch, so outside that mode each
                // read skips the work and returns the assigned m_Roughness.
                if (!m_RoughnessCalculated)
                {
                    try
                    {
                        if (this.WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient)
                        {
                            m_RoughnessCalculated = true;

                            // Discharge, depth and slope must each round above zero at nine
                            // decimals; a slope of 4e-10 rounds to 0 and the roughness is recorded
                            // as NaN.
                            if (Math.Round(this.Discharge, 9) <= 0d)
                                return m_Roughness = double.NaN;

                            if (Math.Round(this.NormalDepth, 9) <= 0d)
                                return m_Roughness = double.NaN;

                            if (Math.Round(this.ChannelSlope, 9) <= 0d)
                                return m_Roughness = double.NaN;

                            // NaN passes the rounding checks above, so it is caught here.
                            // FrictionFactor is 0 rather than NaN for methods other than
                            // Darcy-Weisbach, so that term can only stop the calculation under
                            // Darcy-Weisbach.
                            if (double.IsNaN(this.ChannelSlope) ||
                                double.IsNaN(this.Velocity) ||
                                double.IsNaN(this.HydraulicRadius) ||
                                double.IsNaN(this.FrictionFactor) ||
                                double.IsNaN(this.KinematicViscosity))
                                return m_Roughness = double.NaN;


                            m_Roughness = m_RectangularSection.CalculateRoughnessCoefficient(
                                this.ChannelSlope,
                                this.Velocity,
                                this.HydraulicRadius,
                                this.FrictionMethod,
                                this.FrictionFactor,
                                this.KinematicViscosity);
                        }
                    }
                    catch
                    {
                        // Any exception from the section or friction method becomes NaN, and since
                        // the flag is already set, that NaN is returned from then on.
                        m_Roughness = double.NaN;
                    }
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
                if (!m_ChannelSlopeCalculated)
                {
                    try
                    {
                        if (this.WorksheetSolveFor == WorksheetSolveFor.ChannelSlope)
                        {
                            m_ChannelSlopeCalculated = true;

                            if (Math.Round(this.Discharge, 9) <= 0d)
                                return m_ChannelSlope = double.NaN;


                            if (Math.Round(this.NormalDepth, 9) <= 0d)
                                return m_ChannelSlope = double.NaN;


                            // Roughness is read here as an input; its own solve branch is skipped
                            // in this mode, so the two getters do not loop.
                            if (double.IsNaN(this.Velocity) ||
                                double.IsNaN(this.RoughnessCoefficient) ||
                                double.IsNaN(this.HydraulicRadius) ||
                                double.IsNaN(this.KinematicViscosity))
                                return m_ChannelSlope = double.NaN;


                            // Slope is taken as the friction slope the section computes for the
                            // cached velocity, roughness and hydraulic radius.
                            m_ChannelSlope = m_RectangularSection.CalculateFrictionSlope(
                                this.Velocity,
                                this.RoughnessCoefficient,
                                this.HydraulicRadius,
                                this.FrictionMethod,
                                this.KinematicViscosity);
                        }
                    }
                    catch
                    {
                        m_ChannelSlope = double.NaN;
                    }
                }
                return m_ChannelSlope;
            }
            set
            {
                m_ChannelSlope = value;
            }
        }

        /// <summary>
        /// Serves as both the solved normal depth and the depth that area, perimeter and hydraulic
        /// radius are built from.
        /// </summary>
        public double NormalDepth
        {
            get
            {
                if (!m_DepthCalculated)
                {
                    try
                    {
                        if (this.WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
                        {
                            m_DepthCalculated = true;

                            // Only discharge is range-checked here; bottom width and the other
                            // inputs are checked just for NaN. A zero width therefore reaches
                            // CalculateDepth, and any exception it throws becomes NaN.
                            if (Math.Round(this.Discharge, 9) <= 0d)
                                return m_Depth = double.NaN;


                            if (double.IsNaN(this.RoughnessCoefficient) ||
                                double.IsNaN(this.ChannelSlope) ||
                                double.IsNaN(this.BottomWidth) ||
                                double.IsNaN(this.Discharge) ||
                                double.IsNaN(this.KinematicViscosity))
                                return m_Depth = double.NaN;


                            m_Depth = m_RectangularSection.CalculateDepth(
                                this.RoughnessCoefficient,
                                this.ChannelSlope,
                                this.BottomWidth,
                                Math.Abs(this.Discharge),
                                this.KinematicViscosity,
                                this.FrictionMethod);
                        }
                    }
                    catch
                    {
                        m_Depth = double.NaN;
                    }
                }
                return m_Depth;
            }
            set
            {
                m_Depth = value;
            }
        }


        public double BottomWidth
        {
            get
            {
                if (!m_BottomWidthCalculated)
                {
                    try
                    {
                        // Bottom width is solved from discharge, depth, slope, roughness and
                        // viscosity, and both discharge and depth must round above zero first.
                        if (this.WorksheetSolveFor == WorksheetSolveFor.BottomWidth)
                        {
                            m_BottomWidthCalculated = true;

                            if (Math.Round(this.Discharge, 9) <= 0d)
                                return m_BottomWidth = double.NaN;


                            if (Math.Round(this.NormalDepth, 9) <= 0d)
                                return m_BottomWidth = double.NaN;


                            if (double.IsNaN(this.Discharge) || double.IsNaN(this.NormalDepth) || double.IsNaN(this.ChannelSlope) ||
                                double.IsNaN(this.RoughnessCoefficient) || double.IsNaN(this.KinematicViscosity))
                                return m_BottomWidth = double.NaN;


                            m_BottomWidth = m_RectangularSection.CalculateBottomWidth(
                                this.Discharge,
                                this.NormalDepth,
                                this.ChannelSlope,
                                this.RoughnessCoefficient,
                                this.KinematicViscosity,
                                this.FrictionMethod);
                        }
                    }
                    catch
                    {
                        m_BottomWidth = double.NaN;
                    }
                }
                return m_BottomWidth;
            }
            set
            {
                m_BottomWidth = value;
            }
        }

        public double Discharge
        {
            get
            {
                if (!m_DischargeCalculated)
                {
                    try
                    {
                        if (this.WorksheetSolveFor == WorksheetSolveFor.Discharge)
                        {
                            m_DischargeCalculated = true;

                            // In this mode Velocity uses hydraulic radius instead of Discharge,
                            // which keeps these two getters from depending on each other.
                            if (Math.Round(this.NormalDepth, 9) <= 0d)
                                return m_Discharge = double.NaN;


                            if (double.IsNaN(this.Velocity) || double.IsNaN(this.FlowArea))
                                return m_Discharge = double.NaN;


                            // Discharge is computed from the cached Velocity and FlowArea.
                            m_Discharge = m_RectangularSection.CalculateDischarge(
                                this.Velocity,
                                this.FlowArea);
                        }
                    }
                    catch
                    {
                        m_Discharge = double.NaN;
                    }
                }
                return m_Discharge;
            }
            set
            {
                m_Discharge = value;
            }
        }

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

        public double Velocity
        {
            get
            {
                if (!m_VelocityCalculated)
                {
                    try
                    {
                        // Unlike the solvable values, this flag is set in every mode, so velocity
                        // is computed in whatever mode is current at the first read and kept even
                        // if WorksheetSolveFor changes.
                        m_VelocityCalculated = true;

                        // In Discharge mode velocity comes from slope, roughness, hydraulic radius
                        // and viscosity; in any other mode it comes from Discharge and FlowArea.
                        if (this.WorksheetSolveFor == WorksheetSolveFor.Discharge)
                        {
                            if (double.IsNaN(this.ChannelSlope) || double.IsNaN(this.RoughnessCoefficient) ||
                                double.IsNaN(this.HydraulicRadius) || double.IsNaN(this.KinematicViscosity))
                                return m_Velocity = double.NaN;

                            m_Velocity = m_RectangularSection.CalculateVelocityGivenHydraulicRadius(this.ChannelSlope,
                                this.RoughnessCoefficient, this.HydraulicRadius, this.KinematicViscosity, this.FrictionMethod);
                        }
                        else
                        {
                            if (double.IsNaN(this.Discharge) || double.IsNaN(this.FlowArea))
                                return m_Velocity = double.NaN;

                            m_Velocity = m_RectangularSection.CalculateVelocityGivenDischarge(this.Discharge, this.FlowArea);
                        }
                    }
                    catch
                    {
                        m_Velocity = double.NaN;
                    }
                }
                return m_Velocity;
            }
            // Assigned values are dropped; only the first computed velocity is ever returned.
            set
            {
                // Property Readonly
            }
        }

        public double FlowArea
        {
            get
            {
                if (!m_FlowAreaCalculated)
                {
                    try
                    {
                        // Area, perimeter and hydraulic radius depend only on NormalDepth and
                        // BottomWidth, so whichever of them is read first may start the depth or
                        // width solve.
                        m_FlowAreaCalculated = true;

                        if (double.IsNaN(this.NormalDepth) || double.IsNaN(this.BottomWidth))
                            return m_FlowArea = double.NaN;


                        m_FlowArea = m_RectangularSection.CalculateFlowArea(this.NormalDepth, this.BottomWidth);
                    }
                    catch
                    {
                        m_FlowArea = double.NaN;
                    }
                }
                return m_FlowArea;
            }
            set
            {
                // Property Readonly
            }
        }
        public double WettedPerimeter
        {
            get
            {
                if (!m_WettedPerimeterCalculated)
                {
                    try
                    {
                        m_WettedPerimeterCalculated = true;

                        if (double.IsNaN(this.NormalDepth) || double.IsNaN(this.BottomWidth))
                            return m_WettedPerimeter = double.NaN;

                        // Uses the same depth and width as FlowArea, so the two stay consistent
                        // once both are cached.
                        m_WettedPerimeter = m_RectangularSection.CalculateWettedPerimeter(this.NormalDepth, this.BottomWidth);
                    }
                    catch
                    {
                        m_WettedPerimeter = double.NaN;
                    }
                }
                return m_WettedPerimeter;
            }
            set
            {
                // Property Readonly
            }
        }


        public double TopWidth
        {
            get
            {
                if (!m_TopWidthCalculated)
                {
                    try
                    {
                        // Top width needs only BottomWidth; depth is not read, so it has a value
                        // even when the depth is NaN.
                        m_TopWidthCalculated = true;

                        if (double.IsNaN(this.BottomWidth))
                            return m_TopWidth = double.NaN;


                        m_TopWidth = m_RectangularSection.CalculateTopWidth(this.BottomWidth);
                    }
                    catch
                    {
                        m_TopWidth = double.NaN;
                    }
                }
                return m_TopWidth;
            }
            set
            {
                // Property Readonly
            }
        }

        /// <summary>
        /// Not cached: it is recomputed on each read, and FrictionMethod is read twice per call,
        /// each time building a new DarcyWeisbach when that method is selected.
        /// </summary>
        public double FrictionFactor
        {
            get
            {
                if (this.FrictionMethod is DarcyWeisbach)
                {
                    double channelSlope = ChannelSlope;
                    // A slope that rounds to zero at nine decimals gives NaN before the
                    // Darcy-Weisbach solve; other methods return 0 without looking at the slope.
                    if (Math.Round(channelSlope, 9) <= 0d)
                        return double.NaN;
                    
                    return ((DarcyWeisbach)this.FrictionMethod).SolveForFrictionFactor(this.Velocity,
                        this.HydraulicRadius, channelSlope, this.ReynoldsNumber);
                    
                }
                return 0d;
            }
        }

        /// <summary>
        /// Also not cached; it uses the cached velocity and hydraulic radius with the viscosity,
        /// and returns 0 for any method other than Darcy-Weisbach.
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
        /// Public here and cached; built from the cached FlowArea and WettedPerimeter.
        /// </summary>
        public double HydraulicRadius
        {
            get
            {
                if (!m_HydraulicRadiusCalculated)
                {
                    try
                    {
                        m_HydraulicRadiusCalculated = true;

                        if (double.IsNaN(this.FlowArea) || double.IsNaN(this.WettedPerimeter))
                            return m_HydraulicRadius = double.NaN;


                        m_HydraulicRadius = m_RectangularSection.CalculateHydraulicRadiusGivenFlowArea(this.FlowArea,
                            this.WettedPerimeter);
                    }
                    catch
                    {
                        m_HydraulicRadius = double.NaN;
                    }
                }
                return m_HydraulicRadius;
            }
        }

        /// <summary>
        /// Changing the target resets no flag, so values already computed under the old target stay
        /// as they were.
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

        /// <summary>
        /// Manning, Hazen-Williams and Kutter use shared singletons, Darcy-Weisbach gets a new
        /// wrapper around Colebrook-White or Swamee-Jain on each read, and any unlisted value falls
        /// back to Manning.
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
                    default:
                        frictionMethod = Mannings.Instance;
                        break;
                }
                return frictionMethod;
            }
        }

        /// <summary>
        /// Only the enum is stored; the matching friction method object is built from it on each
        /// read of FrictionMethod.
        /// </summary>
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
    }
}
