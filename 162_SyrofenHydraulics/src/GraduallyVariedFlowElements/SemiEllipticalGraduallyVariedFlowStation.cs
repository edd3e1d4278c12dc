using Syrofen.Hydraulics.UniformFlowSections;


namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
   /// <summary>
   /// Gradually Varied flow element for semi elliptical stations.
   /// </summary>
   public class SemiEllipticalGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
   {
      /// <summary>
      /// Semi-elliptical station. Rise rebuilds both section instances, and the calculations use
      /// the private one.
      /// </summary>
      private double m_rise;
      private double m_topWidth;
      private SemiEllipticalTableBasedSection m_SemiEllipticalSection;

		/// <summary>
		/// Gradually varied flow element for semi elliptical stations.
		/// </summary>
      public SemiEllipticalGraduallyVariedFlowStation()
			{
				m_UniformFlowSection = new SemiEllipticalTableBasedSection();
				m_SemiEllipticalSection = new SemiEllipticalTableBasedSection();
				m_topWidth = 0;
			}

      public SemiEllipticalGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
         : this()
      {
         m_ProfileCalculationType = profileCalculationType;
      }

      /// <summary>
		/// Semi Elliptical top width of the station.
      /// </summary>
      public double TopWidth
		{
			get { return m_topWidth; }
			set { m_topWidth = value; }
		}

      /// <summary>
		/// Rise of the station.
      /// </summary>
      public double Rise
		{
			get
			{
				return m_rise;
			}
			set
			{
				m_rise = value;
				m_UniformFlowSection = new SemiEllipticalTableBasedSection(value);
				// Both instances are rebuilt so the base field and the private field agree on the
				// rise.
				m_SemiEllipticalSection = new SemiEllipticalTableBasedSection(value);
			}
		}

      /// <summary>
      /// Calculate the flow area of the section based on the semi elliptical area table
      /// </summary>
      public override double FlowArea
      {
			// Rise is passed again even though the section was already built with it.
			get { return m_SemiEllipticalSection.CalculateFlowArea(Rise, Depth); }
      }

      
      public override double WettedPerimeter
      {
         get
         {
				return m_SemiEllipticalSection.CalculateWettedPerimeter(Rise, Depth); 
         }
      }

      public override void Copy(IGraduallyVariedFlowStation aStation)
      {
         TopWidth = ((SemiEllipticalGraduallyVariedFlowStation)aStation).TopWidth;
         // Setting Rise rebuilds the sections. TopWidth is copied but not used by any shown
         // calculation.
         Rise = ((SemiEllipticalGraduallyVariedFlowStation)aStation).Rise;
         base.Copy(aStation);
      }
   }
}
