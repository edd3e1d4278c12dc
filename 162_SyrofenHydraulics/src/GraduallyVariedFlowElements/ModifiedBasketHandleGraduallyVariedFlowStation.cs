using System;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	#region ModifiedBasketHandleGraduallyVariedFlowStation Class

	/// <summary>
	/// Summary description for ModifiedBasketHandleGraduallyVariedFlowStation.
	/// </summary>
    public class ModifiedBasketHandleGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
    {
        #region Constructor

        /// <summary>
        /// Constructs a ModifiedBasketHandleGraduallyVariedFlowStation.
        /// </summary>
        public ModifiedBasketHandleGraduallyVariedFlowStation()
        {
            // Unlike the other arch stations, Rise and Span here update this one section in place;
            // m_UniformFlowSection never receives them.
            m_UniformFlowSection = new Syrofen.Hydraulics.UniformFlowSections.ModifiedBasketHandleSection();
            m_ModifiedBasketHandleSection = new Syrofen.Hydraulics.UniformFlowSections.ModifiedBasketHandleSection();
            m_topWidth = 0.0;
        }

		/// <summary>
		/// Creates a ModifiedBasketHandleGraduallyVariedFlowStation.
		/// </summary>
		/// <param name="profileCalculationType"></param>
        public ModifiedBasketHandleGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType) : this()
		{
			m_ProfileCalculationType = profileCalculationType;
		}
		
		#endregion

		#region Properties - Public

		/// <summary>
		/// Gets or sets the Rise of this ModifiedBasketHandleGraduallyVariedFlowStation.
		/// </summary>
		public double Rise
		{
			get { return m_rise; }
			set 
			{
				m_rise = value;
				// Only m_ModifiedBasketHandleSection gets the rise; m_UniformFlowSection keeps the
				// value it was created with.
				m_ModifiedBasketHandleSection.Rise = value;
			}
		}

		/// <summary>
		/// Gets or sets the m_TopWidth of this ModifiedBasketHandleGraduallyVariedFlowStation.
		/// </summary>
		public double TopWidth
		{
			get { return m_topWidth; }
			set { m_topWidth = value; }
		}

		/// <summary>
		/// Gets or sets the Span of this ModifiedBasketHandleGraduallyVariedFlowStation.
		/// </summary>
		public double Span
		{
			get { return m_span; }
			set 
			{ 
				m_span = value;
				// As with Rise, only m_ModifiedBasketHandleSection gets the span.
				m_ModifiedBasketHandleSection.Span = value;
			}
		}
		#endregion

		#region Properties - Public Not User Settable

		/// <summary>
		/// Gets the flow area for this station.
		/// </summary>
		public override double FlowArea
		{
			// Argument order here is depth, rise, span, unlike the basket-handle and gothic
			// stations, which pass rise first.
			get { return m_ModifiedBasketHandleSection.CalculateFlowArea(Depth, Rise, Span); }
		}
		
		/// <summary>
		/// Gets the wetted perimeter for this station.
		/// </summary>
		public override double WettedPerimeter
		{
			get { return m_ModifiedBasketHandleSection.CalculateWettedPerimeter(Depth, Rise, Span); }
		}

		#endregion

		#region Methods - Public

		/// <summary>
		/// Copies the specified aStation.
		/// </summary>
		/// <param name="aStation"></param>
		public override void Copy (IGraduallyVariedFlowStation aStation) 
		{
			// Rise and Span go through their setters, so the section object is updated as well as
			// the fields.
			TopWidth = ((ModifiedBasketHandleGraduallyVariedFlowStation) aStation).TopWidth;
			Rise = ((ModifiedBasketHandleGraduallyVariedFlowStation) aStation).Rise;
			Span = ((ModifiedBasketHandleGraduallyVariedFlowStation) aStation).Span;
			base.Copy(aStation);
		}
		#endregion

		#region Private Variables
		
		private double m_span;
		private double m_rise;
		private double m_topWidth;
		
		private Syrofen.Hydraulics.UniformFlowSections.ModifiedBasketHandleSection m_ModifiedBasketHandleSection;

		#endregion
	}
	#endregion
}
