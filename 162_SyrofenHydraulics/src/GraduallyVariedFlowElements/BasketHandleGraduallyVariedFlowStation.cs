namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	#region BasketHandleGraduallyVariedFlowStation Class

	/// <summary>
	/// Summary description for BasketHandleGraduallyVariedFlowStation.
	/// </summary>
    public class BasketHandleGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
	{
        #region Constructor

		/// <summary>
		/// Constructs a BasketHandleGraduallyVariedFlowStation.
		/// </summary>
		public BasketHandleGraduallyVariedFlowStation ()
		{
			// Both sections start without a rise; Rise replaces them, so FlowArea before Rise is
			// set uses the default section.
			m_UniformFlowSection = new Syrofen.Hydraulics.UniformFlowSections.BasketHandleTableBasedSection();
            m_BasketHandleSection = new Syrofen.Hydraulics.UniformFlowSections.BasketHandleTableBasedSection();
		    m_topWidth = 0.0;
    	}

		/// <summary>
		/// Creates a BasketHandleGraduallyVariedFlowStation.
		/// </summary>
		/// <param name="profileCalculationType"></param>
        public BasketHandleGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType) : this() 
		{
			m_ProfileCalculationType = profileCalculationType;
		}
		
		#endregion

		#region Properties - Public

		/// <summary>
		/// Gets or sets the Rise of this BasketHandleGraduallyVariedFlowStation.
		/// </summary>
		public double Rise
		{
			get { return m_rise; }
			set 
			{
				m_rise = value;
                // Setting Rise replaces both sections, so anything held on the old section objects
                // is lost.
                m_UniformFlowSection = new Syrofen.Hydraulics.UniformFlowSections.BasketHandleTableBasedSection(value);
                m_BasketHandleSection = new Syrofen.Hydraulics.UniformFlowSections.BasketHandleTableBasedSection(value);
			}
		}

		/// <summary>
		/// Gets or sets the m_TopWidth of this BasketHandleGraduallyVariedFlowStation.
		/// </summary>
		public double TopWidth
		{
			get { return m_topWidth; }
			set { m_topWidth = value; }
		}

		#endregion

		#region Properties - Public Not User Settable

		/// <summary>
		/// Gets the flow area for this station.
		/// </summary>
		public override double FlowArea
		{
			// Rise is passed again on each call, alongside the rise already given to the section
			// constructor.
			get { return m_BasketHandleSection.CalculateFlowArea(Rise, Depth); }
		}
		
		/// <summary>
		/// Gets the wetted perimeter for this station.
		/// </summary>
		public override double WettedPerimeter
		{
			get { return m_BasketHandleSection.CalculateWettedPerimeter(Rise, Depth); }
		}

		#endregion

		#region Methods - Public

		/// <summary>
		/// Copies the specified aStation.
		/// </summary>
		/// <param name="aStation"></param>
		public override void Copy (IGraduallyVariedFlowStation aStation) 
		{
			// Rise is copied through its setter, so the copy gets freshly built sections rather
			// than sharing the source's.
			TopWidth =((BasketHandleGraduallyVariedFlowStation) aStation).TopWidth;
			Rise = ((BasketHandleGraduallyVariedFlowStation) aStation).Rise;
			base.Copy(aStation);
		}
		#endregion

		#region Private Variables
		
		private double m_rise;
		private double m_topWidth;
		
		private Syrofen.Hydraulics.UniformFlowSections.BasketHandleTableBasedSection m_BasketHandleSection;

		#endregion
	}
	#endregion
}
