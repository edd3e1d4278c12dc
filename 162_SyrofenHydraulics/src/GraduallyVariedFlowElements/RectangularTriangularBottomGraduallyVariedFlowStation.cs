using System;
using Syrofen.Hydraulics.UniformFlowSections;


namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
   /// <summary>
   /// Rectangle over a triangular bottom. Calculations use a separate section instance, not
   /// m_UniformFlowSection.
   /// </summary>
   public class RectangularTriangularBottomGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
   {
      private double m_rise;
      private double m_span;
      private double m_triangleHeight;
      private double m_topWidth;
      private RectangularTriangularBottomSection m_RectangularTriangularBottomSection;

      public RectangularTriangularBottomGraduallyVariedFlowStation()
      {
         m_UniformFlowSection = new RectangularTriangularBottomSection();
         // This second instance does the area and perimeter calculations. The base field holds its
         // own separate instance.
         m_RectangularTriangularBottomSection = new RectangularTriangularBottomSection();
         m_topWidth = 0;
      }

      public RectangularTriangularBottomGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
         : this()
      {
         m_ProfileCalculationType = profileCalculationType;
      }

      /// <summary>
      /// Gets or sets the top width of the section.
      /// </summary>
      public double TopWidth
		{
			get { return m_topWidth; }
			set { m_topWidth = value; }
		}

		/// <summary>
		/// Gets or sets the rise of the section
      /// </summary>
      public double Rise
		{
			get { return m_rise; }
			set { m_rise = value; }
		}
	
		/// <summary>
		/// Gets or sets the height of the triangle.
      /// </summary>
      public double TriangleHeight
		{
			get { return m_triangleHeight; }
			set { m_triangleHeight = value; }
		}

		/// <summary>
      /// Gets or sets the span of the section.
      /// </summary>
      public double Span
		{
			get { return m_span; }
			set { m_span = value; }
		}

      /// <summary>
      /// Gets the flow area of the station
      /// </summary>
      public override double FlowArea
      {
         get
         {
				// Depth is the last argument to the section calculation.
				return m_RectangularTriangularBottomSection.CalculateFlowArea(Rise, Span, TriangleHeight, Depth);
         }
      }

      public override double WettedPerimeter
      {
         get
         {
				return m_RectangularTriangularBottomSection.CalculateWettedPerimeter(Rise, Span, TriangleHeight, Depth);
         }
      }

      public override void Copy(IGraduallyVariedFlowStation aStation)
      {
         TopWidth = ((RectangularTriangularBottomGraduallyVariedFlowStation)aStation).TopWidth;
         Rise = ((RectangularTriangularBottomGraduallyVariedFlowStation)aStation).Rise;
         TriangleHeight = ((RectangularTriangularBottomGraduallyVariedFlowStation)aStation).TriangleHeight;
         Span = ((RectangularTriangularBottomGraduallyVariedFlowStation)aStation).Span;
         // TopWidth is copied even though no shown calculation reads it.
         base.Copy(aStation);
      }
   }
}
