/*
 * Holds a station on a rectangular section whose flow area and wetted perimeter are computed by a
 * RectangularSection from Depth and BottomWidth on every read. Height plays no part in either
 * value.
 */
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	public class RectangularGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
	{
		private double m_BottomWidth;

		#region Constructors
		public RectangularGraduallyVariedFlowStation() 
		{
			m_UniformFlowSection = new RectangularSection();
			// BottomWidth starts at 0, which gives zero area and makes Velocity divide by zero
			// until it is set.
			m_BottomWidth = 0.0;
		}

		public RectangularGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType) : this()
		{
			m_ProfileCalculationType = profileCalculationType;
		}
		#endregion

		#region Properties

		public override double FlowArea
		{
			get
			{
				return ((RectangularSection) m_UniformFlowSection).CalculateFlowArea(Depth,BottomWidth) ;
			}
		}
     
		public double BottomWidth
		{
			get{return m_BottomWidth;}
			set{m_BottomWidth = value;}
		}

		public override double WettedPerimeter
		{ 
			get{return ((RectangularSection) m_UniformFlowSection).CalculateWettedPerimeter(Depth,BottomWidth);}
		}
		#endregion

		#region Methods
		public override void Copy(IGraduallyVariedFlowStation aStation)
		{
			// The cast throws InvalidCastException unless aStation is a
			// RectangularGraduallyVariedFlowStation.
			BottomWidth = ((RectangularGraduallyVariedFlowStation)aStation).BottomWidth;
			base.Copy(aStation);
		}
		#endregion
	}
}
