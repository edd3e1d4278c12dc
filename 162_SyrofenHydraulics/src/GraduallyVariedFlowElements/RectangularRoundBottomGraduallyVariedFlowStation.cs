using System;
using Syrofen.Hydraulics.UniformFlowSections;


namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
   /// <summary>
   /// Rectangle on a circular-arc bottom, defined by rectangle height, span and bottom radius.
   /// </summary>
   public class RectangularRoundBottomGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
   {
      private double m_topWidth;
      private double m_rectangleHeight;
      private double m_span;
      private double m_bottomRadius;

      public RectangularRoundBottomGraduallyVariedFlowStation()

      {
         m_UniformFlowSection = new RectangularRoundBottomSection();
         // TopWidth is stored but not used by the area or perimeter.
         TopWidth = 0;
      }

      public RectangularRoundBottomGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
         : this()
      {
         m_ProfileCalculationType = profileCalculationType;
      }

      /// <summary>
      /// Flow area of the rectangular round bottom station.
      /// </summary>
      public override double FlowArea
      {
         get
         {
				// Depth is the last argument in this section's calculations, unlike most of the
				// other shapes.
				return ((RectangularRoundBottomSection) m_UniformFlowSection).CalculateFlowArea(RectangleHeight, Span, BottomRadius, Depth);
         }
      }

      /// <summary>
      /// Gets the total wetted perimeter of the statioin
      /// </summary>
      public override double WettedPerimeter
      {
         get
         {
				return ((RectangularRoundBottomSection) m_UniformFlowSection).CalculateWettedPerimeter(RectangleHeight, Span, BottomRadius, Depth);
         }
      }

      /// <summary>
		/// Gets or sets the top width of the rectangular round bottom section
      /// </summary>
      public double TopWidth
		{
			get { return m_topWidth; }
			set { m_topWidth = value; }
		}

		/// <summary>
		/// Gets or sets the bottom radius of the rectangular round bottom section
      /// </summary>
      public double BottomRadius
		{
			get { return m_bottomRadius; }
			set { m_bottomRadius = value; }
		}

		/// <summary>
		/// Gets or sets the rectangle height of the rectangular round bottom section.
      /// </summary>
      public double RectangleHeight
		{
			get { return m_rectangleHeight; }
			set { m_rectangleHeight = value; }
		}

		/// <summary>
		/// Gets or sets the span of the rectangular round bottom section
      /// </summary>
      public double Span
		{
			get { return m_span; }
			set { m_span = value; }
		}

      /// <summary>
      /// TopWidth is not copied, so the target keeps its own value.
      /// </summary>
      public override void Copy(IGraduallyVariedFlowStation aStation)
      {
         RectangleHeight = ((RectangularRoundBottomGraduallyVariedFlowStation)aStation).RectangleHeight;
         Span = ((RectangularRoundBottomGraduallyVariedFlowStation)aStation).Span;
         BottomRadius = ((RectangularRoundBottomGraduallyVariedFlowStation)aStation).BottomRadius;
         // The base copy runs after the geometry is set.
         base.Copy(aStation);
      }
   }
}
