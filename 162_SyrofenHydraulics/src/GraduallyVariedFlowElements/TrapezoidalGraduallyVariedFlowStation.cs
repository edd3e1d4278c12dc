/*
 * Models a trapezoidal station defined by a bottom width and left and right side slopes, and
 * passes these with Depth to a TrapezoidalSection for flow area and wetted perimeter. It also
 * overrides the standard step depth computation, so the section solves for depth directly from
 * roughness, channel slope, discharge, friction factor and friction method. All three shape values
 * start at zero and keep that value until they are set directly or through Copy.
 */
using Syrofen.Hydraulics.UniformFlowSections;


namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
   public class TrapezoidalGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
   {
      private double m_BottomWidth;
      private double m_LeftSideSlope;
		private double m_RightSideSlope;


      public TrapezoidalGraduallyVariedFlowStation()
      {
         m_UniformFlowSection = new TrapezoidalSection();
         m_BottomWidth = 0;
			m_LeftSideSlope = 0;
			m_RightSideSlope = 0;
      }

      public TrapezoidalGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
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
				return ((TrapezoidalSection) m_UniformFlowSection).CalculateFlowArea(Depth, BottomWidth, LeftSideSlope, RightSideSlope);
         }
      }
      
      /// <summary>
		/// Gets or sets the bottom width of the trapezoidal section.
      /// </summary>
      public double BottomWidth
		{
			get { return m_BottomWidth; }
			set { m_BottomWidth = value; }
		}

      /// <summary>
		/// Gets or sets the left side slope of the trapezoidal section.
      /// </summary>
      public double LeftSideSlope
		{
			get { return m_LeftSideSlope; }
			set { m_LeftSideSlope = value; }
		}

      /// <summary>
		/// Gets or sets the right side slope of the trapezoidal section.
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
				return ((TrapezoidalSection) m_UniformFlowSection).CalculateWettedPerimeter(Depth, BottomWidth, LeftSideSlope, RightSideSlope);
         }
      }

      /// <summary>
      /// Overrides the base depth hook. Depth is not an input here: the section solves for it from
      /// the flow, friction and shape values, so each of these must already be set when this runs.
      /// </summary>
      protected override double ComputeStandardStepDepthImpl()
      {
         return ((TrapezoidalSection) m_UniformFlowSection).CalculateDepth(Roughness, ChannelSlope, BottomWidth,
				                                                              LeftSideSlope, RightSideSlope, Discharge, FrictionFactor, FrictionMethod);
      }

      /// <summary>
      /// The casts throw if aStation is another station type. The three shape values are copied
      /// first, and base.Copy then handles the state held by the base class.
      /// </summary>
      public override void Copy(IGraduallyVariedFlowStation aStation)
      {
         BottomWidth = ((TrapezoidalGraduallyVariedFlowStation)aStation).BottomWidth;
         LeftSideSlope = ((TrapezoidalGraduallyVariedFlowStation)aStation).LeftSideSlope;
         RightSideSlope = ((TrapezoidalGraduallyVariedFlowStation)aStation).RightSideSlope;
         base.Copy(aStation);         
      }
   }
}
