/*
 * Holds one station on an arch-shaped section whose flow area and wetted perimeter come from a
 * GenericArchTableBasedSection, not from the stored base fields. Both getters first write the
 * station's current Rise and Span into that shared section object. They then ask it for a value at
 * the current Depth, so a change to Rise or Span shows up on the next read.
 */
using System;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	public class ArchGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
	{
		private double m_Span;
		private double m_Rise;

		#region Constructors
		public ArchGraduallyVariedFlowStation()
			: this(0.0,0.0)
		{
		}

		/// <summary>
		/// Parameters come rise first, then span. The section is built with the same values, though
		/// the getters overwrite them on every read anyway.
		/// </summary>
		public ArchGraduallyVariedFlowStation(double rise, double span)
		{
			m_UniformFlowSection = new GenericArchTableBasedSection(rise, span);
			m_Span = span;
			m_Rise = rise;
		}

		public ArchGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
			: this(0.0,0.0)
		{
			m_ProfileCalculationType = profileCalculationType;
		}
		#endregion

		#region Properties
		
		public override double FlowArea
		{
			get
			{
				((GenericArchTableBasedSection) m_UniformFlowSection).Rise = Rise;
				((GenericArchTableBasedSection) m_UniformFlowSection).Span = Span;
				return ((GenericArchTableBasedSection) m_UniformFlowSection).CalculateFlowArea(Rise,Depth) ;
			}
		}
     
		public double Span
		{
			get{return m_Span;}
			set{m_Span = value;}
		}

		public double Rise
		{
			get{return m_Rise;}
			set
			{
				m_Rise = value;
				// Setting Rise also sets the base Height, so the two stay equal unless Height is
				// assigned directly.
				Height = value;
			}
		}

		public override double WettedPerimeter
		{ 
			get
			{
				((GenericArchTableBasedSection) m_UniformFlowSection).Rise = Rise;
				((GenericArchTableBasedSection) m_UniformFlowSection).Span = Span;
				return ((GenericArchTableBasedSection) m_UniformFlowSection).CalculateWettedPerimeter(Rise,Depth);
			}
		}
		#endregion

		#region Methods
		public override void Copy(IGraduallyVariedFlowStation aStation)
		{
			// The casts throw InvalidCastException unless aStation is an
			// ArchGraduallyVariedFlowStation. base.Copy then copies Height from the source, after
			// Rise has already set it.
			Span = ((ArchGraduallyVariedFlowStation) aStation).Span;
			Rise = ((ArchGraduallyVariedFlowStation) aStation).Rise;
			base.Copy(aStation);
		}
		#endregion
	}
}
