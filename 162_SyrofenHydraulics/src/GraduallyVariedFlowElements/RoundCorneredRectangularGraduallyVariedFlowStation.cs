using System;
using Syrofen.Hydraulics.UniformFlowSections;


namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
   /// <summary>
   /// Rectangular station with rounded corners. Area and perimeter use only span and corner radius.
   /// </summary>
   public class RoundCorneredRectangularGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
   {
      private double m_topWidth;
      private double m_span;
      private double m_cornerRadius;

      public RoundCorneredRectangularGraduallyVariedFlowStation()

      {
         m_UniformFlowSection = new RoundCorneredRectangleSection();
         // TopWidth is stored and copied but not used in any shown calculation.
         TopWidth = 0;

      }

      public RoundCorneredRectangularGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
         : this()
      {
         m_ProfileCalculationType = profileCalculationType;
      }

      /// <summary>
      /// Gets the flow area of this station
      /// </summary>
      public override double FlowArea
      {
         get
         {
				// This is a static call, so the m_UniformFlowSection instance is not used for it.
				return RoundCorneredRectangleSection.CalculateFlowArea(Depth, Span, CornerRadius);
         }
      }

      /// <summary>
      /// Round Cornered Rectangular section's top width.
      /// </summary>
      public double TopWidth
		{
			get { return m_topWidth; }
			set { m_topWidth = value; }
		}

		/// <summary>
		/// Gets or sets the Round Cornered Rectangular section's span.
      /// </summary>
      public double Span
		{
			get { return m_span; }
			set { m_span = value; }
		}

      /// <summary>
      /// Gets or sets the Round Cornered Rectangular section's corner radius.
      /// </summary>
      public double CornerRadius
      {
         get { return m_cornerRadius; }
         set { m_cornerRadius = value; }
      }

      public override double WettedPerimeter
      {
         get
         {
				return RoundCorneredRectangleSection.CalculateWettedPerimeter(Depth, Span, CornerRadius);
         }
      }

      public override void Copy(IGraduallyVariedFlowStation aStation)
      {
         TopWidth = ((RoundCorneredRectangularGraduallyVariedFlowStation)aStation).TopWidth;
         Span = ((RoundCorneredRectangularGraduallyVariedFlowStation)aStation).Span;
         CornerRadius = ((RoundCorneredRectangularGraduallyVariedFlowStation)aStation).CornerRadius;
         // Top width, span and radius are copied before the base copy runs.
         base.Copy(aStation);
      }

   }
}
