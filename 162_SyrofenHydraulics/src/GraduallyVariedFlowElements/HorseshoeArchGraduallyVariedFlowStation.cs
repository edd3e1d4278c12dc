using Syrofen.Hydraulics.UniformFlowSections;


namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
   /// <summary>
   /// Gradually Varied flow element for horseshoe arch stations.
   /// </summary>
   public class HorseshoeArchGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
   {
      /// <summary>
      /// Horseshoe arch station. Rise rebuilds both table-based sections, and the calculations use
      /// the private one.
      /// </summary>
      private double m_rise;
      private double m_topWidth;
      private HorseshoeTableBasedSection m_HorseshoeArchSection;

		/// <summary>
		/// Gradually varied flow element for horseshoe arch stations.
		/// </summary>
      public HorseshoeArchGraduallyVariedFlowStation()
			{
				m_UniformFlowSection = new HorseshoeTableBasedSection();
				m_HorseshoeArchSection = new HorseshoeTableBasedSection();
				m_topWidth = 0;
			}

      public HorseshoeArchGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
         : this()
      {
         m_ProfileCalculationType = profileCalculationType;
      }

      /// <summary>
      /// Horseshoe Arch top width of the station.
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
				m_UniformFlowSection = new HorseshoeTableBasedSection(value);
				// Keeps the private calculation section in step with the base section field.
				m_HorseshoeArchSection = new HorseshoeTableBasedSection(value);
			}
		}

      /// <summary>
      /// Calculate the flow area of the section based on the horseshoe area table
      /// </summary>
      public override double FlowArea
      {
			// Area is taken from the horseshoe table, scaled by the rise, at the current depth.
			get { return m_HorseshoeArchSection.CalculateFlowArea(Rise, Depth); }
      }

      
      public override double WettedPerimeter
      {
         get
         {
				return m_HorseshoeArchSection.CalculateWettedPerimeter(Rise, Depth); 
         }
      }

      public override void Copy(IGraduallyVariedFlowStation aStation)
      {
         TopWidth = ((HorseshoeArchGraduallyVariedFlowStation)aStation).TopWidth;
         // Copying Rise rebuilds both sections, and TopWidth is carried over unchanged.
         Rise = ((HorseshoeArchGraduallyVariedFlowStation)aStation).Rise;
         base.Copy(aStation);
      }


   }
}
