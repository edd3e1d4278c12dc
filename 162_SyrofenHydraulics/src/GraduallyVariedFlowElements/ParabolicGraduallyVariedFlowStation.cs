using System;
using Syrofen.Hydraulics.UniformFlowSections;



namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
   /// <summary>
   /// Parabolic station. Setting Rise or Span replaces the section object with one built from the
   /// current rise and span.
   /// </summary>
   public class ParabolicGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
   {
      private double m_Rise;
      private double m_Span;
      private double m_CurveSlope;

      public ParabolicGraduallyVariedFlowStation()
      {
         m_UniformFlowSection = new ParabolicSection();
      }

      public ParabolicGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
         : this()
      {
         m_ProfileCalculationType = profileCalculationType;
      }

      public override double FlowArea
      {
         get
         {
				return ((ParabolicSection) m_UniformFlowSection).CalculateFlowArea(Depth, Rise, Span);
         }
      }

      /// <summary>
		/// Top width of the parabolic section at the station.
      /// </summary>
      public double TopWidth
		{
			get
			{
				return ((ParabolicSection) m_UniformFlowSection).CalculateTopWidth(Depth, Rise, Span);
			}
		}
      
      /// <summary>
		/// The rise of the section
      /// </summary>
      public double Rise
		{
			set
			{
				m_Rise = value;
				// Span may still be the old value here. After both are set, the last setter has
				// built the section from both new values.
				m_UniformFlowSection = new ParabolicSection(value, Span);
			}
			get
			{
				return m_Rise;
			}
		}

      /// <summary>
		/// Gets or sets the span of the parabolic section.
      /// </summary>
      public double Span
		{
			get { return m_Span; }
			set
			{
				m_Span = value;
				m_UniformFlowSection = new ParabolicSection(Rise, value);
			}
		}

		/// <summary>
		/// Gets or sets the curve slope of the gradually varied flow station.
		/// </summary>
		public double CurveSlope
		{
			get { return m_CurveSlope; }
			set { m_CurveSlope = value; }
		}

      /// <summary>
		/// Gets the total wetted perimeter of the parabolic section
      /// </summary>
      public override double WettedPerimeter
      {
         get
         {
				return ((ParabolicSection) m_UniformFlowSection).CalculateWettedPerimeter(Depth, Rise, Span);
         }
      }

      public override void Copy(IGraduallyVariedFlowStation aStation)
      {
         // Rise is assigned before Span, so the section built by the Span setter sees the copied
         // rise. CurveSlope is not copied.
         Rise = ((ParabolicGraduallyVariedFlowStation)aStation).Rise;
         Span = ((ParabolicGraduallyVariedFlowStation)aStation).Span;
         base.Copy(aStation);
      }

   }


}
