using Syrofen.Hydraulics.UniformFlowSections;


namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
   /// <summary>
   /// Egg-shaped station using a table-based section that is rebuilt whenever Rise is set.
   /// </summary>
   public class EggGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
   {
      private double m_rise;

      public EggGraduallyVariedFlowStation()
      {
         m_UniformFlowSection = new EggTableBasedSection();
      }

      public EggGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
         : this()
      {
         m_ProfileCalculationType = profileCalculationType;
      }

      /// <summary>
		/// Gets the top width of the station.
      /// </summary>
      public double TopWidth
		{
         get
         {
				// This returns the section's flow area, the same value as FlowArea, not a separate
				// width calculation.
				return ((EggTableBasedSection) m_UniformFlowSection).CalculateFlowArea(Rise, Depth);
         }
      }

		/// <summary>
		/// Rise of this station.
		/// </summary>
      public double Rise
		{
			set
			{
				m_rise = value;
				// The section is rebuilt with the new rise, so it always matches the last rise
				// assigned.
				m_UniformFlowSection = new EggTableBasedSection(value);
			}
			get
			{
				return m_rise;
			}
		}

      /// <summary>
		/// Gets the flow area of this station
      /// </summary>
      public override double FlowArea
      {
         get
         {
				return ((EggTableBasedSection) m_UniformFlowSection).CalculateFlowArea(Rise, Depth);
         }
      }

      /// <summary>
		/// Gets the wetted perimeter of this station
      /// </summary>
      public override double WettedPerimeter
      {
         get
         {
				return ((EggTableBasedSection) m_UniformFlowSection).CalculateWettedPerimeter(Rise, Depth);
         }
      }

      public override void Copy(IGraduallyVariedFlowStation aStation)
      {
         // Setting Rise rebuilds the table-based section for the target station.
         Rise = ((EggGraduallyVariedFlowStation)aStation).Rise;
         base.Copy(aStation);
      }
   }
}
