/*
 * Models one elliptical station in a gradually varied flow profile and hands its geometry to the
 * EllipseSection created in the constructor. Flow area comes from depth, rise and span. Wetted
 * perimeter comes from depth, rise, the upper/lower threshold and three coefficient arrays, so all
 * of these must be set before either property is read. Setting Rise also writes the base Height,
 * which keeps the two in step. Copy takes every shape value from another station of this type and
 * then lets the base class copy its own state.
 */
using System;

using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.Support;



namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	public class EllipseGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
	{
      private double m_Span;
      private double m_Rise;
      private double[] m_LowerCoefficients;
      private double[] m_MiddleCoefficients;
      private double[] m_UpperCoefficients;
      /// <summary>
      /// Starts as NaN, so a station whose threshold is never set passes NaN into the wetted
      /// perimeter calculation.
      /// </summary>
      private double m_UpperLowerThreshold = double.NaN;
      public EllipseGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
         : this()
      {
         m_ProfileCalculationType = profileCalculationType;
      }


      public EllipseGraduallyVariedFlowStation()
      {
         m_UniformFlowSection = new EllipseSection();
         m_Span = 0;
         m_Rise = 0;
      }




      public override double FlowArea
      {
         get
         {
				return ((EllipseSection) m_UniformFlowSection).CalculateFlowAreaGivenDepth(Depth, Rise, Span);
         }
      }

      public double Span
		{
			get { return m_Span; }
			set { m_Span = value; }
		}


      public double Rise
      {
         get
         {
            return m_Rise;
         }
         set
         {
            m_Rise = value;
            // Height belongs to the base class, so this makes Height follow Rise on every
            // assignment, including the one made by Copy.
            Height = value;
         }
      }


      public double UpperLowerThreshold
      {
         get
         {
            return m_UpperLowerThreshold;
         }
         set
         {
            m_UpperLowerThreshold = value;
         }
      }


      public double[] LowerCoefficients
      {
         get
         {
            return m_LowerCoefficients;
         }
         set
         {
            m_LowerCoefficients = value;
         }
      }




      public double[] MiddleCoefficients
      {
         get
         {
            return m_MiddleCoefficients;
         }
         set
         {
            m_MiddleCoefficients = value;
         }
      }


      public double[] UpperCoefficients
      {
         get
         {
            return m_UpperCoefficients;
         }
         set
         {
            m_UpperCoefficients = value;
         }
      }

      public override double WettedPerimeter
      {
         get
         {
				// Span is not passed here; the perimeter is worked out from the three coefficient
				// sets, with the threshold passed alongside them.
				return ((EllipseSection) m_UniformFlowSection).CalculateWettedPerimeterGivenCoefficients(Depth, Rise, UpperLowerThreshold,
               LowerCoefficients, MiddleCoefficients, UpperCoefficients);
         }
      }

      

      


      /// <summary>
      /// Each cast throws InvalidCastException if aStation is not an
      /// EllipseGraduallyVariedFlowStation. Arrays are reference types, so after this both stations
      /// share the same coefficient arrays.
      /// </summary>
      public override void Copy(IGraduallyVariedFlowStation aStation)
      {
         Span = ((EllipseGraduallyVariedFlowStation)aStation).Span;
         Rise = ((EllipseGraduallyVariedFlowStation)aStation).Rise;
         UpperLowerThreshold = ((EllipseGraduallyVariedFlowStation)aStation).UpperLowerThreshold;
         LowerCoefficients = ((EllipseGraduallyVariedFlowStation)aStation).LowerCoefficients;
         MiddleCoefficients = ((EllipseGraduallyVariedFlowStation)aStation).MiddleCoefficients;
         UpperCoefficients = ((EllipseGraduallyVariedFlowStation)aStation).UpperCoefficients;
         

         base.Copy(aStation);
      }



	}

}
