using Syrofen.Hydraulics.UniformFlowSections;


namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
   /// <summary>
   /// Station with a triangular cross-section, a zero-width bottom with independent left and right
   /// side slopes.
   /// </summary>
   public class TriangularGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
   {
      private double m_LeftSideSlope;
		private double m_RightSideSlope;


      public TriangularGraduallyVariedFlowStation()
			{
				m_UniformFlowSection = new TriangularSection();
				// Zero slopes give zero area and perimeter until real values are set.
				m_LeftSideSlope = 0;
				m_RightSideSlope = 0;
			}

      public TriangularGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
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
				return ((TriangularSection) m_UniformFlowSection).CalculateFlowArea(Depth, LeftSideSlope, RightSideSlope);
         }
      }
      
      /// <summary>
		/// Gets or sets the left side slope of the triangular section.
      /// </summary>
      public double LeftSideSlope
		{
			get { return m_LeftSideSlope; }
			set { m_LeftSideSlope = value; }
		}

      /// <summary>
		/// Gets or sets the right side slope of the triangular section.
      /// </summary>
      public double RightSideSlope
		{
			get { return m_RightSideSlope; }
			set { m_RightSideSlope = value; }
		}








      public override double WettedPerimeter
      {
         get
         {
				return ((TriangularSection) m_UniformFlowSection).CalculateWettedPerimeter(Depth, LeftSideSlope, RightSideSlope);
         }
      }

      public override void Copy(IGraduallyVariedFlowStation aStation)
      {
         LeftSideSlope = ((TriangularGraduallyVariedFlowStation)aStation).LeftSideSlope;
         RightSideSlope = ((TriangularGraduallyVariedFlowStation)aStation).RightSideSlope;
         // The slopes are copied before the base copy runs.
         base.Copy(aStation);         
      }

   }
}
