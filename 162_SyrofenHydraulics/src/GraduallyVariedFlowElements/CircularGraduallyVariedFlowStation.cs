/*
 * Holds a station on a circular section. Flow area and wetted perimeter are derived through an
 * angle Theta, which the CircularSection computes from Diameter and Depth. Setting Diameter also
 * sets the base Height. Unlike the base class, this station supplies a standard-step depth by
 * handing its hydraulic inputs to the section's depth routine.
 */
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	public class CircularGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
	{
		private double m_Diameter;

		#region Constructors
		public CircularGraduallyVariedFlowStation()
		{
			m_UniformFlowSection = new CircularSection();
			// Diameter starts at 0 and must be set before geometry is read.
			m_Diameter = 0.0;
		}

		public CircularGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType) : this()
		{
			m_ProfileCalculationType = profileCalculationType;
		}
		#endregion

		#region Properties
		public override double FlowArea
		{
			get
			{
				return ((CircularSection) m_UniformFlowSection).CalculateFlowArea(Diameter,Theta) ;
			}
		}
     
		public double Diameter
		{
			get{return m_Diameter;}
			set
			{
				m_Diameter = value;
				Height = value;
			}
		}

		/// <summary>
		/// Theta is recomputed on each access, and both FlowArea and WettedPerimeter call it, so a
		/// depth change is reflected immediately.
		/// </summary>
		private double Theta
		{
			get{return ((CircularSection) m_UniformFlowSection).CalculateTheta(Diameter, Depth);}
		}

		public override double WettedPerimeter
		{
			get
			{
				return ((CircularSection) m_UniformFlowSection).CalculateWettedPerimeter( Theta, Diameter);
			}
		}
		#endregion

        #region Methods
		public override void Copy(IGraduallyVariedFlowStation aStation)
		{
			Diameter = ((CircularGraduallyVariedFlowStation) aStation).Diameter;
			base.Copy(aStation);
		}
        #endregion

        /// <summary>
        /// Replaces the base NaN result with the section's depth from roughness, slope, diameter,
        /// discharge, viscosity and friction method.
        /// </summary>
        protected override double ComputeStandardStepDepthImpl()
        {
            return((CircularSection)m_UniformFlowSection).CalculateDepth(Roughness,
                ChannelSlope,Diameter,Discharge ,KinematicViscosity,FrictionMethod);
        }
    }
}
