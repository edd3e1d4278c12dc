/*
 * Root functions for critical depth. FGivenX returns 1 minus Q²·T/(g·A³), with g taken as 32.174.
 * The result is zero where the Froude number is one, positive at depths above critical and
 * negative below. The abstract base holds the discharge and the depth being tried. Each shape
 * subclass reads that depth in its FlowArea and TopWidth overrides, mostly by delegating to a
 * section object of the matching shape. FGivenX must store the depth before either property is
 * read, because the overrides have no other way to learn it.
 */
using System;
using Syrofen.Support.NumericalMethods.RootFinding;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;

namespace Syrofen.Hydraulics.UniformFlowSections
{
    public abstract class CriticalDepthFunction : IOneDimensionalFunction
    {
        /// <summary>
        /// Depth from the latest FGivenX call. Every FlowArea and TopWidth override reads it, so
        /// their values describe whichever depth was tried last.
        /// </summary>
        protected double m_Depth;
        protected double m_Discharge;
        protected double m_FrictionSlope;
        protected double m_FrictionFactor;

        protected abstract double TopWidth { get; }
        protected abstract double FlowArea { get; }     
        
        public CriticalDepthFunction(double discharge)
        {
            m_Discharge = discharge;
        }

        public double FGivenX(double x)
        {
            m_Depth = x;
            // Zero depth would give a zero area and divide by zero. A fixed large negative value
            // takes its place, matching the sign the function approaches as depth shrinks toward
            // zero.
            if (x == 0)
            {
                return -2.31584178e+77;
            }
                
           // Example for a rectangle 2 wide at depth 1 carrying 8: A = 2 and T = 2, so
           // 64·2/(32.174·8) ≈ 0.497 and the result is ≈ 0.503. Depth 1 therefore lies above
           // critical depth.
           return 1 - (Discharge * Discharge * TopWidth) / (32.174 * Math.Pow(FlowArea, 3.0));
        }

        /// <summary>
        /// Virtual so a subclass can change how discharge is supplied; the base reads and writes
        /// m_Discharge.
        /// </summary>
        protected virtual double Discharge
        {
            get
            {
                return m_Discharge;
            }
            set
            {
                m_Discharge = value;
            }
        }
    }

    public class RectangularCriticalDepthFunction : CriticalDepthFunction
    {

        RectangularSection m_RectangularSection;

        private double m_BottomWidth;

        public RectangularCriticalDepthFunction(double discharge, double bottomWidth)
            : base(discharge)
        {
            m_RectangularSection = new RectangularSection();
            m_BottomWidth = bottomWidth;
        }

        protected override double FlowArea
        {
            get { return m_RectangularSection.CalculateFlowArea(m_Depth, m_BottomWidth); }
        }
        /// <summary>
        /// A rectangle's top width is its bottom width at every depth, so only the area changes as
        /// the root finder moves.
        /// </summary>
        protected override double TopWidth
        {
            get { return m_RectangularSection.CalculateTopWidth(m_BottomWidth); }
        }
    }

    public class BoxCriticalDepthFunction : CriticalDepthFunction
    {
        BoxSection m_BoxSection;

        private double m_BottomWidth;
        private double m_Height;


        public BoxCriticalDepthFunction(double discharge, double bottomWidth, double height)
            : base(discharge)
        {
            m_BoxSection = new BoxSection();
            m_BottomWidth = bottomWidth;
            m_Height = height;
        }
        protected override double FlowArea
        {
            get 
            {
                // Above the box height, the area stays at height times width and the top width
                // drops to zero. The quotient then vanishes and FGivenX returns exactly 1, so any
                // sign change lies at or below the height. With height 2, width 3 and depth 2.5,
                // the area is 6.
                if (m_Depth > m_Height)
                    return m_Height * m_BottomWidth;
                else
                    return m_Depth * m_BottomWidth;
            }
        }
        protected override double TopWidth
        {
            get 
            {
                if (m_Depth > m_Height)
                    return 0.0;
                else
                    return m_BottomWidth;
            }
        }
    }

    /// <summary>
    /// Area and top width both depend on depth and on the two side slopes, and both are delegated
    /// to TrapezoidalSection with the stored dimensions.
    /// </summary>
    public class TrapezoidalCriticalDepthFunction : CriticalDepthFunction
    {
        TrapezoidalSection m_TrapezoidalSection;

        private double m_LeftSideSlope;
        private double m_RightSideSlope;
        private double m_BottomWidth;

        public TrapezoidalCriticalDepthFunction(double discharge, double bottomWidth, double leftSideSlope, double rightSideSlope)
            : base(discharge)
        {
            m_BottomWidth = bottomWidth;
            m_LeftSideSlope = leftSideSlope;
            m_RightSideSlope = rightSideSlope;
            m_TrapezoidalSection = new TrapezoidalSection();
        }

        protected override double FlowArea
        {
            get { return m_TrapezoidalSection.CalculateFlowArea(m_Depth, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope); }
        }
        protected override double TopWidth
        {
            get { return m_TrapezoidalSection.CalculateTopWidth(m_Depth, m_BottomWidth, m_LeftSideSlope, m_RightSideSlope); }
        }
    }

    public class TriangularCriticalDepthFunction : CriticalDepthFunction
    {

        TriangularSection m_TriangularSection;

        private double m_LeftSideSlope;
        private double m_RightSideSlope;

        public TriangularCriticalDepthFunction(double discharge, double leftSideSlope, double rightSideSlope)
            : base(discharge)
        {
            m_LeftSideSlope = leftSideSlope;
            m_RightSideSlope = rightSideSlope;
            m_TriangularSection = new TriangularSection();
        }

        protected override double FlowArea
        {
            get { return m_TriangularSection.CalculateFlowArea(m_Depth, m_LeftSideSlope, m_RightSideSlope); }
        }
        protected override double TopWidth
        {
            get { return m_TriangularSection.CalculateTopWidth(m_Depth, m_LeftSideSlope, m_RightSideSlope); }
        }
    }

    public class CircularCriticalDepthFunction : CriticalDepthFunction
    {

        CircularSection m_CircularSection;

        private double m_Diameter;
        private double m_Theta;

        public CircularCriticalDepthFunction(double discharge, double diameter)
            : base(discharge)
        {
            m_Discharge = discharge;
            m_Diameter = diameter;
            m_CircularSection = new CircularSection();
            m_Theta = 0;
        }

        protected override double FlowArea
        {
            get 
            {
                // The angle is recomputed from the diameter and the current depth on every area
                // read and kept in m_Theta; TopWidth does not use it.
                m_Theta = m_CircularSection.CalculateTheta(m_Diameter, m_Depth);
                return m_CircularSection.CalculateFlowArea(m_Diameter, m_Theta);
            }
        }
        protected override double TopWidth
        {
            get { return m_CircularSection.CalculateTopWidth(m_Depth, m_Diameter); }
        }
    }

    public class IrregularCriticalDepthFunction : CriticalDepthFunction
    {
        IrregularSection m_IrregularSection;

        DoubleCollection m_RoughnessCoefficients;
        DoubleCollection m_xValues;
        DoubleCollection m_yValues;
        DoubleCollection m_startingStations;
        DoubleCollection m_endingStations;
        
        public IrregularCriticalDepthFunction(double discharge,
                                              DoubleCollection roughnessCoefficients,
                                              DoubleCollection xValues,
                                              DoubleCollection yValues,
                                              DoubleCollection startingStations,
                                              DoubleCollection endingStations)
            : base(discharge)
        {
            m_RoughnessCoefficients = roughnessCoefficients;
            m_xValues = xValues;
            m_yValues = yValues;
            m_startingStations = startingStations;
            m_endingStations = endingStations;
            m_IrregularSection = new IrregularSection();
        }

        protected override double FlowArea
        {
            get
            {
                // The whole station, elevation and roughness data is passed on every evaluation.
                // The section object was built without arguments and receives its geometry only
                // through these calls.
                return m_IrregularSection.CalculateFlowArea(m_Depth,
                                                     m_RoughnessCoefficients,
                                                     m_xValues,
                                                     m_yValues,
                                                     m_startingStations,
                                                     m_endingStations);
            }
        }
        protected override double TopWidth
        {
            get
            {
                return m_IrregularSection.CalculateTopWidth(m_Depth,
                                                    m_RoughnessCoefficients,
                                                     m_xValues,
                                                     m_yValues,
                                                     m_startingStations,
                                                     m_endingStations);
            }
        }
    }

     public class ParabolicCriticalDepthFunction : CriticalDepthFunction
     {
         private double m_Rise;
         private double m_Span;
         private ParabolicSection m_ParabolicSection=new ParabolicSection();

         public ParabolicCriticalDepthFunction(double discharge,double rise,double span)
             : base(discharge)
         {
             // The instance from the field initializer is replaced here by one built from rise and
             // span. Rise and span are also passed again on every area and top-width call.
             m_ParabolicSection = new ParabolicSection(rise, span);
             m_Rise = rise;
             m_Span = span;
         }

         protected override double FlowArea
         {
             get
             {
                 return m_ParabolicSection.CalculateFlowArea(m_Depth, m_Rise, m_Span);
             }
         }
         protected override double TopWidth
         {
             get { return m_ParabolicSection.CalculateTopWidth(m_Depth, m_Rise, m_Span); }
         }
     }

    public class IrregularClosedCriticalDepthFunction : CriticalDepthFunction
         {
             double[] m_widths;
             double[] m_elevations;

             IrregularClosedSection m_Section;

             public IrregularClosedCriticalDepthFunction(double discharge,
                                                         double[] widths,
                                                         double[] elevations)
                 : base(discharge)
             {
                 m_Discharge = discharge;
                 // Widths and elevations go both to the section constructor and to each area and
                 // top-width call. The fields hold references to the caller's arrays, so later
                 // changes to those arrays reach these calls.
                 m_Section = new IrregularClosedSection(widths, elevations);
                 m_widths = widths;
                 m_elevations = elevations;
             }

             protected override double FlowArea
             {
                 get
                 {
                     return m_Section.CalculateFlowArea(m_widths,m_elevations,m_Depth);
                 }
             }

             protected override double TopWidth
             {
                 get
                 {
                     return m_Section.CalculateTopWidth(m_widths, m_elevations, m_Depth);
                 }
             }
         }
}
