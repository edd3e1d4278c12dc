using Syrofen.Hydraulics.UniformFlowSections;


namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
   /// <summary>
   /// Gradually Varied flow element for semi circular stations.
   /// </summary>
   public class SemiCircularGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
   {
      /// <summary>
      /// Semi-circular station. Each Rise assignment rebuilds both table-based section instances.
      /// </summary>
      private double m_rise;
      private double m_topWidth;
      private SemiCircularTableBasedSection m_SemiCircularSection;

		/// <summary>
		/// Gradually varied flow element for semi circular stations.
		/// </summary>
      public SemiCircularGraduallyVariedFlowStation()
			{
				m_UniformFlowSection = new SemiCircularTableBasedSection();
				m_SemiCircularSection = new SemiCircularTableBasedSection();
				// Before Rise is set, calculations use a default-built section with a rise of
				// zero.
				m_topWidth = 0;
			}

      public SemiCircularGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
         : this()
      {
         m_ProfileCalculationType = profileCalculationType;
      }

      /// <summary>
		/// Semi Circular top width of the station.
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
				m_UniformFlowSection = new SemiCircularTableBasedSection(value);
				// The private instance, not the base field, serves FlowArea and WettedPerimeter.
				m_SemiCircularSection = new SemiCircularTableBasedSection(value);
			}
		}

      /// <summary>
      /// Calculate the flow area of the section based on the semi circular area table
      /// </summary>
      public override double FlowArea
      {
			get { return m_SemiCircularSection.CalculateFlowArea(Rise, Depth); }
      }

      /// <summary>
		/// wetted perimeter of the semi circular section.
      /// </summary>
      public override double WettedPerimeter
      {
         get
         {
				return m_SemiCircularSection.CalculateWettedPerimeter(Rise, Depth); 
         }
      }

      public override void Copy(IGraduallyVariedFlowStation aStation)
      {
         TopWidth = ((SemiCircularGraduallyVariedFlowStation)aStation).TopWidth;
         // Assigning Rise triggers the section rebuild, and the base copy follows.
         Rise = ((SemiCircularGraduallyVariedFlowStation)aStation).Rise;
         base.Copy(aStation);
      }


   }
}
