/*
 * Residual functions that a bracketing root finder drives to locate normal depth, the depth at
 * which uniform flow at a given slope carries a given discharge. The abstract base holds
 * discharge, slope, roughness, viscosity and a friction method, and each subclass supplies flow
 * area and wetted perimeter for one cross-section shape. An evaluation first stores the trial
 * depth in m_Depth, then reads area and perimeter, gets a velocity from the friction method
 * through hydraulic radius, and in every subclass here returns computed discharge minus target, so
 * the root is the normal depth. Non-positive trial depths return minus the discharge without
 * touching the geometry.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    /// <summary>
    /// m_Depth is per-evaluation state, so one instance holds only the latest trial depth, and
    /// every derived property reflects that depth.
    /// </summary>
    public abstract class NormalDepthFunction : IOneDimensionalFunction
    {
        protected IFrictionMethod m_FrictionMethod;
        protected double m_Discharge;
        protected double m_FrictionSlope;
        protected double m_RoughnessCoefficient;
        protected double m_KinematicViscosity;

        /// <summary>
        /// Written by FGivenX before any geometry property is read. Reading FlowArea or
        /// WettedPerimeter before the first evaluation uses the field's default of 0.
        /// </summary>
        protected double m_Depth;

        public NormalDepthFunction(IFrictionMethod frictionMethod, double discharge, double frictionSlope, double roughness,
                                   double kinematicViscosity)
        {
            m_FrictionMethod = frictionMethod;
            m_Discharge = discharge;
            m_FrictionSlope = frictionSlope;
            m_RoughnessCoefficient = roughness;
            m_KinematicViscosity = kinematicViscosity;
        }

        /// <summary>
        /// Recomputed from both geometry properties on every read. At depth 0 this is 0/0, which
        /// FGivenX never reaches because it returns early for x ≤ 0.
        /// </summary>
        protected double HydraulicRadius
        {
            get { return FlowArea / WettedPerimeter; }
        }

        /// <summary>
        /// Continuity velocity Q/A at the current depth.
        /// </summary>
        protected double Velocity1
        {
            get { return m_Discharge / FlowArea; }
        }

        /// <summary>
        /// The velocity that slope and roughness sustain at the current hydraulic radius; the base
        /// residual compares it with Velocity1.
        /// </summary>
        protected double Velocity2
        {
            get
            {
                return m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius,
                                                         m_KinematicViscosity);
            }
        }

        #region IOneDimensionalFunction Members

        protected abstract double FlowArea { get; }

        protected abstract double WettedPerimeter { get; }

        /// <summary>
        /// Continuity velocity minus friction velocity, which is zero when the target discharge
        /// flows uniformly at this depth. Every subclass in this file overrides this with a
        /// discharge difference. For x ≤ 0 the result is −Q, for example −5 for a target of 5.
        /// </summary>
        public virtual double FGivenX(double x)
        {
            if (x <= 0)
            {
                return -m_Discharge;
            }

            m_Depth = x;

            return Velocity1-Velocity2;
        }

        #endregion
    }


    /// <summary>
    /// Open rectangle of fixed bottom width; its geometry comes from one RectangularSection created
    /// in the constructor.
    /// </summary>
    public class RectangularDepthFunction : NormalDepthFunction
    {

        private RectangularSection m_RectangularSection;

        private double m_BottomWidth;

        public RectangularDepthFunction(
            double bottomWidth,
            IFrictionMethod frictionMethod,
            double discharge, double frictionSlope,
            double roughness, double kinematicViscosity)
            : base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
        {
            m_BottomWidth = bottomWidth;
            m_RectangularSection = new RectangularSection();
        }

        /// <summary>
        /// Returns |V·A| − Q, where Math.Abs turns a negative friction velocity into a flow
        /// magnitude. The result is negative where the depth carries too little and positive where
        /// it carries too much, which gives a bracketing solver its sign change.
        /// </summary>
        public override double FGivenX(double x)
        {
            if (x <= 0)
            {
                return -m_Discharge;
            }

            // Must come before the property reads below, all of which derive from m_Depth.
            m_Depth = x;

            return
                Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) *
                         FlowArea) - m_Discharge;
        }

        protected override double FlowArea
        {
            get { return m_RectangularSection.CalculateFlowArea(m_Depth, m_BottomWidth); }
        }

        protected override double WettedPerimeter
        {
            get { return m_RectangularSection.CalculateWettedPerimeter(m_Depth, m_BottomWidth); }
        }
    }


    /// <summary>
    /// Same residual as the rectangle, with independent left and right side slopes passed to
    /// TrapezoidalSection on each read.
    /// </summary>
    public class TrapezoidalDepthFunction : NormalDepthFunction
    {

        private TrapezoidalSection m_TrapezoidalSection;

        private double m_BottomWidth;
        private double m_LeftSideSlope;
        private double m_RightSideSlope;

        public TrapezoidalDepthFunction(
            double bottomWidth, double leftSideSlope, double rightSideSlope,
            IFrictionMethod frictionMethod,
            double discharge, double frictionSlope,
            double roughness, double kinematicViscosity)
            : base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
        {
            m_BottomWidth = bottomWidth;
            m_LeftSideSlope = leftSideSlope;
            m_RightSideSlope = rightSideSlope;
            m_TrapezoidalSection = new TrapezoidalSection();
        }

        public override double FGivenX(double x)
        {
            if (x <= 0)
            {
                return -m_Discharge;
            }

            m_Depth = x;

            return
                Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) *
                         FlowArea) - m_Discharge;
        }

        protected override double FlowArea
        {
            get { return m_TrapezoidalSection.CalculateFlowArea(m_Depth, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope); }
        }

        protected override double WettedPerimeter
        {
            get
            {
                return m_TrapezoidalSection.CalculateWettedPerimeter(m_Depth, m_BottomWidth, m_LeftSideSlope,
                                                                     m_RightSideSlope);
            }
        }
    }

    /// <summary>
    /// The constructor's channelSlope is stored as the base friction slope. Roughness is kept in
    /// the base and is also set on the TriangularSection instance.
    /// </summary>
    public class TriangularDepthFunction : NormalDepthFunction
    {

        private TriangularSection m_TriangularSection;

        private double m_LeftSideSlope;
        private double m_RightSideSlope;

        public TriangularDepthFunction(
            double leftSideSlope, double rightSideSlope,
            IFrictionMethod frictionMethod,
            double discharge, double channelSlope,
            double roughness, double kinematicViscosity)
            : base(frictionMethod, discharge, channelSlope, roughness, kinematicViscosity)
        {
            m_LeftSideSlope = leftSideSlope;
            m_RightSideSlope = rightSideSlope;
            m_TriangularSection = new TriangularSection();
            m_TriangularSection.Roughness = roughness;
        }

        public override double FGivenX(double x)
        {
            if (x <= 0)
            {
                return -m_Discharge;
            }

            m_Depth = x;

            return
                Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) *
                         FlowArea) - m_Discharge;
        }

        protected override double FlowArea
        {
            get { return m_TriangularSection.CalculateFlowArea(m_Depth, m_LeftSideSlope, m_RightSideSlope); }
        }

        protected override double WettedPerimeter
        {
            get { return m_TriangularSection.CalculateWettedPerimeter(m_Depth, m_LeftSideSlope, m_RightSideSlope); }
        }

    }

    /// <summary>
    /// Area and perimeter both go through the angle Theta, which is recomputed from diameter and
    /// depth on every read. One evaluation reads Theta three times: twice through HydraulicRadius
    /// and once for the final FlowArea.
    /// </summary>
    public class CircularDepthFunction : NormalDepthFunction
    {
        private CircularSection m_CircularSection;

        private double m_Diameter;

        public CircularDepthFunction(
            double diameter,
            IFrictionMethod frictionMethod,
            double discharge, double frictionSlope,
            double roughness, double kinematicViscosity)
            : base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
        {
            m_Diameter = diameter;
            m_CircularSection = new CircularSection();
        }

        public override double FGivenX(double x)
        {
            if (x <= 0)
            {
                return -m_Discharge;
            }

            m_Depth = x;

            return
                Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) *
                         FlowArea) - m_Discharge;
        }

        private double Theta
        {
            get { return m_CircularSection.CalculateTheta(m_Diameter, m_Depth); }
        }

        protected override double FlowArea
        {
            get { return m_CircularSection.CalculateFlowArea(m_Diameter, Theta); }
        }

        protected override double WettedPerimeter
        {
            get { return m_CircularSection.CalculateWettedPerimeter(Theta, m_Diameter); }
        }

    }

    /// <summary>
    /// Area uses depth and both axes, with the vertical axis passed before the horizontal.
    /// Perimeter hands the threshold and three coefficient arrays to EllipseSection. The arrays are
    /// stored by reference, so later changes by the caller show up here.
    /// </summary>
    public class EllipseDepthFunction : NormalDepthFunction
    {
        private EllipseSection m_EllipseSection;

        private double m_HorizontalAxis;
        private double m_VerticalAxis;
        private double m_UpperLowerThreshold;

        private double[] m_LowerCoefficients;
        private double[] m_MiddleCoefficients;
        private double[] m_UpperCoefficients;

        public EllipseDepthFunction(
            double horizontalAxis, double verticalAxis,
            IFrictionMethod frictionMethod,
            double discharge, double frictionSlope,
            double roughness, double kinematicViscosity,
            double upperLowerThreshold,
            double[] lowerCoefficients,
            double[] middleCoefficients,
            double[] upperCoefficients)
            : base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
        {
            m_HorizontalAxis = horizontalAxis;
            m_VerticalAxis = verticalAxis;
            m_UpperLowerThreshold = upperLowerThreshold;
            m_LowerCoefficients = lowerCoefficients;
            m_MiddleCoefficients = middleCoefficients;
            m_UpperCoefficients = upperCoefficients;
            m_EllipseSection = new EllipseSection();
        }

        public override double FGivenX(double x)
        {
            if (x <= 0)
            {
                return -m_Discharge;
            }

            m_Depth = x;
            return
                Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) *
                         FlowArea) - m_Discharge;
        }

        protected override double FlowArea
        {
            get { return m_EllipseSection.CalculateFlowAreaGivenDepth(m_Depth, m_VerticalAxis, m_HorizontalAxis); }
        }

        protected override double WettedPerimeter
        {
            get
            {
                return m_EllipseSection.CalculateWettedPerimeterGivenCoefficients(m_Depth, m_VerticalAxis,
                                                                                  m_UpperLowerThreshold,
                                                                                  m_LowerCoefficients,
                                                                                  m_MiddleCoefficients,
                                                                                  m_UpperCoefficients);
            }
        }

    }

    /// <summary>
    /// Surveyed cross-section given as x/y points with roughness by station. The base roughness is
    /// fixed at 0 because FGivenX reads the Roughness property instead.
    /// </summary>
    public class IrregularDepthFunction : NormalDepthFunction
    {

        private IrregularSection m_IrregularSection;

        private IWeightedRoughnessMethod m_weightedRoughnessMethod;
        private Support.Support.DoubleCollection m_roughnessCoefficients;
        private Support.Support.DoubleCollection m_xValues;
        private Support.Support.DoubleCollection m_yValues;
        private Support.Support.DoubleCollection m_startingStations;
        private Support.Support.DoubleCollection m_endingStations;

        private double m_minElevation;
        private Support.Support.DoubleCollection m_elevationRange;

        public IrregularDepthFunction(
            IFrictionMethod frictionMethod,
            double discharge, double frictionSlope, IWeightedRoughnessMethod weightedRoughnessMethod,
            double kinematicViscosity,
            Support.Support.DoubleCollection roughnessCoefficients,
            Support.Support.DoubleCollection xValues,
            Support.Support.DoubleCollection yValues,
            Support.Support.DoubleCollection startingStations,
            Support.Support.DoubleCollection endingStations
            )
            : base(frictionMethod, discharge, frictionSlope, 0, kinematicViscosity)
        {
            m_IrregularSection = new IrregularSection();

            m_roughnessCoefficients = roughnessCoefficients;
            m_xValues = xValues;
            m_yValues = yValues;
            m_startingStations = startingStations;
            m_endingStations = endingStations;

            m_weightedRoughnessMethod = weightedRoughnessMethod;

            // The first entry of the elevation range is kept as the lowest elevation, and trial
            // depths are measured from it.
            m_elevationRange = m_IrregularSection.CalculateElevationRange(yValues);
            m_minElevation = m_elevationRange[0];
        }

        public override double FGivenX(double x)
        {
            if (x <= 0)
            {
                return -m_Discharge;
            }

            m_Depth = x;

            // Roughness is re-weighted for each trial depth rather than taken from
            // m_RoughnessCoefficient.
            return
                Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, Roughness, HydraulicRadius, m_KinematicViscosity) *
                         FlowArea) - m_Discharge;
        }

        protected override double FlowArea
        {
            get
            {
                return m_IrregularSection.CalculateFlowArea(m_Depth, m_roughnessCoefficients, m_xValues, m_yValues,
                                                            m_startingStations, m_endingStations);
            }
        }

        protected override double WettedPerimeter
        {
            get
            {
                return m_IrregularSection.CalculateWettedPerimeter(m_Depth, m_roughnessCoefficients, m_xValues, m_yValues,
                                                                   m_startingStations, m_endingStations);
            }
        }

        /// <summary>
        /// Weighted roughness is requested at the water-surface elevation m_minElevation + m_Depth,
        /// for example 101.5 for a lowest point of 100 and a depth of 1.5. Area and perimeter
        /// receive the depth itself.
        /// </summary>
        private double Roughness
        {
            get
            {
                return
                    m_weightedRoughnessMethod.SolveForWeightedRoughness(m_minElevation + m_Depth, m_roughnessCoefficients,
                                                                        m_xValues, m_yValues, m_startingStations,
                                                                        m_endingStations);
            }
        }

    }

    /// <summary>
    /// The ParabolicSection is built with rise and span and is still passed both on every geometry
    /// call.
    /// </summary>
    public class ParabolicDepthFunction : NormalDepthFunction
    {

        private ParabolicSection m_ParabolicSection;

        private double m_Rise;
        private double m_Span;

        public ParabolicDepthFunction(
            IFrictionMethod frictionMethod,
            double discharge, double frictionSlope,
            double roughness, double kinematicViscosity,
            double rise, double span)
            : base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
        {
            m_ParabolicSection = new ParabolicSection(rise, span);
            m_Rise = rise;
            m_Span = span;

        }

        public override double FGivenX(double x)
        {
            if (x <= 0)
            {
                return -m_Discharge;
            }

            m_Depth = x;

            return
                Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) *
                         FlowArea) - m_Discharge;
        }

        protected override double FlowArea
        {
            get { return m_ParabolicSection.CalculateFlowArea(m_Depth, m_Rise, m_Span); }
        }

        protected override double WettedPerimeter
        {
            get { return m_ParabolicSection.CalculateWettedPerimeter(m_Depth, m_Rise, m_Span); }
        }

        /// <summary>
        /// Follows m_Depth like the other geometry properties and is available to derived classes.
        /// </summary>
        protected double TopWidth
        {
            get { return m_ParabolicSection.CalculateTopWidth(m_Depth, m_Rise, m_Span); }
        }

    }

    /// <summary>
    /// BasketHandleSection takes rise before depth, and only rise is stored, with no span.
    /// </summary>
    public class BasketHandleDepthFunction : NormalDepthFunction
    {

        private BasketHandleSection m_BasketHandleSection;

        private double m_Rise;

        public BasketHandleDepthFunction(
            double rise,
            IFrictionMethod frictionMethod,
            double discharge, double frictionSlope,
            double roughness, double kinematicViscosity)
            : base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
        {
            m_Rise = rise;
            m_BasketHandleSection = new BasketHandleSection();
        }

        public override double FGivenX(double x)
        {
            if (x <= 0)
            {
                return -m_Discharge;
            }

            m_Depth = x;

            return
                Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) *
                         FlowArea) - m_Discharge;
        }

        protected override double FlowArea
        {
            get { return m_BasketHandleSection.CalculateFlowArea(m_Rise, m_Depth); }
        }

        protected override double WettedPerimeter
        {
            get { return m_BasketHandleSection.CalculateWettedPerimeter(m_Rise, m_Depth); }
        }

    }


    /// <summary>
    /// Geometry comes from static CatenaryArchSection methods, so no section instance is kept, and
    /// rise alone fixes the shape.
    /// </summary>
    public class CatenaryArchDepthFunction : NormalDepthFunction
    {

        private double m_Rise;

        public CatenaryArchDepthFunction(
            double rise,
            IFrictionMethod frictionMethod,
            double discharge, double frictionSlope,
            double roughness, double kinematicViscosity)
            : base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
        {
            m_Rise = rise;
        }

        public override double FGivenX(double x)
        {
            if (x <= 0)
            {
                return -m_Discharge;
            }

            m_Depth = x;

            return
                Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) *
                         FlowArea) - m_Discharge;
        }

        protected override double FlowArea
        {
            get { return CatenaryArchSection.CalculateFlowArea(m_Rise, m_Depth); }
        }

        protected override double WettedPerimeter
        {
            get { return CatenaryArchSection.CalculateWettedPerimeter(m_Rise, m_Depth); }
        }

    }

    /// <summary>
    /// Same static pattern as the catenary arch, calling EggSection with rise and then depth.
    /// </summary>
    public class EggDepthFunction : NormalDepthFunction
    {

        private double m_Rise;

        public EggDepthFunction(
            double rise,
            IFrictionMethod frictionMethod,
            double discharge, double frictionSlope,
            double roughness, double kinematicViscosity)
            : base(frictionMethod, discharge, frictionSlope, roughness, kinematicViscosity)
        {
            m_Rise = rise;
        }

        public override double FGivenX(double x)
        {
            if (x <= 0)
            {
                return -m_Discharge;
            }

            m_Depth = x;

            return
                Math.Abs(m_FrictionMethod.SolveForVelocity(m_FrictionSlope, m_RoughnessCoefficient, HydraulicRadius, m_KinematicViscosity) *
                         FlowArea) - m_Discharge;
        }

        protected override double FlowArea
        {
            get { return EggSection.CalculateFlowArea(m_Rise, m_Depth); }
        }

        protected override double WettedPerimeter
        {
            get { return EggSection.CalculateWettedPerimeter(m_Rise, m_Depth); }
        }
    }
}
