/*
 * Holds a station on a box section whose flow area and wetted perimeter are computed by a
 * BoxSection from Depth, Height and BottomWidth on every read. BottomWidth starts at 0 and Height
 * is the base property, so callers must set both before reading geometry.
 */
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	public class BoxGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
	{
		private double m_BottomWidth;

		#region Constructors
		public BoxGraduallyVariedFlowStation()
		{
			m_UniformFlowSection = new BoxSection();
			m_BottomWidth = 0.0;
		}

        public BoxGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
            : this()
        {
            m_ProfileCalculationType = profileCalculationType;
        }
		#endregion

		#region Properties

		public override double FlowArea
		{
			get
			{
				// The argument order is Depth, Height, BottomWidth here but Depth, BottomWidth,
				// Height for the perimeter below, so the two calls must not be aligned blindly.
				return ((BoxSection) m_UniformFlowSection).CalculateFlowAreaGivenDepthGivenBottomWidth(Depth,Height,BottomWidth) ;
			}
		}
     
		public double BottomWidth
		{
			get{return m_BottomWidth;}
			set{m_BottomWidth = value;}
		}

		public override double WettedPerimeter
		{ 
			get{return ((BoxSection) m_UniformFlowSection).CalculateWettedPerimeterGivenDepthGivenBottomWidth(Depth,BottomWidth,Height);}
		}
		#endregion

		#region Methods
		public override void Copy(IGraduallyVariedFlowStation aStation)
		{
			// The cast throws InvalidCastException for any station that is not a
			// BoxGraduallyVariedFlowStation.
			BottomWidth = ((BoxGraduallyVariedFlowStation)aStation).BottomWidth;
			base.Copy(aStation);
		}
		#endregion
	}
}
