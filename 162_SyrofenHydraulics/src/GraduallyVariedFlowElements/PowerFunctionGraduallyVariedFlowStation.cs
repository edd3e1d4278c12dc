using System;
using Syrofen.Hydraulics.UniformFlowSections;


namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
   /// <summary>
   /// Power-function station. Area and top width depend on rise, span and the exponent together.
   /// </summary>
   public class PowerFunctionGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
   {
      private double m_Rise;
      private double m_Span;
      private double m_PowerExponent;

      public PowerFunctionGraduallyVariedFlowStation()
      {
         // Fields default to zero. A zero exponent or span passes straight through to the section
         // calculations.
         m_UniformFlowSection = new PowerFunctionSection();
      }

      public PowerFunctionGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType)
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
				// This uses the backing fields directly, so overriding the properties would not
				// change the result.
				return ((PowerFunctionSection) m_UniformFlowSection).CalculateFlowArea(Depth, m_Rise, m_Span, m_PowerExponent);
         }
      }

      /// <summary>
		/// Top width of the power function at the station.
      /// </summary>
      public double TopWidth
		{
			get
			{
				return ((PowerFunctionSection) m_UniformFlowSection).CalculateTopWidth(Depth, m_Rise, m_Span, m_PowerExponent);
			}
		}
      
      /// <summary>
		/// Turn this station into power function station and it is the power
		/// exponent of the power function.
      /// </summary>
      public double PowerExponent
		{
			get { return m_PowerExponent; }
			set { m_PowerExponent = value; }
		}

      /// <summary>
      /// The rise of this station
      /// </summary>
      public double Rise
		{
			get { return m_Rise; }
			set { m_Rise = value; }
		}

      /// <summary>
		/// The span of this station
      /// </summary>
      public double Span
		{
			get { return m_Span; }
			set { m_Span = value; }
		}

      /// <summary>
		/// Gets the total wetted perimeter of the stations
      /// </summary>
      public override double WettedPerimeter
      {
         get
         {
				return ((PowerFunctionSection) m_UniformFlowSection).CalculateWettedPerimeter(Depth, m_Rise, m_Span, m_PowerExponent);
         }
      }

      public override void Copy(IGraduallyVariedFlowStation aStation)
      {
         PowerExponent = ((PowerFunctionGraduallyVariedFlowStation)aStation).PowerExponent;
         Rise = ((PowerFunctionGraduallyVariedFlowStation)aStation).Rise;
         Span = ((PowerFunctionGraduallyVariedFlowStation)aStation).Span;
         // All three shape values are copied before the base copy runs.
         base.Copy(aStation);
      }
   }
}
