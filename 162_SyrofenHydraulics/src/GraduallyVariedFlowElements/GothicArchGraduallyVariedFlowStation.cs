namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	#region GothicArchGraduallyVariedFlowStation Class

	/// <summary>
	/// Summary description for GothicArchGraduallyVariedFlowStation.
	/// </summary>
    public class GothicArchGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
	{
        #region Constructor

		/// <summary>
		/// Constructs a GothicArchGraduallyVariedFlowStation.
		/// </summary>
		public GothicArchGraduallyVariedFlowStation ()
		{
			// Both sections start without a rise; setting Rise replaces them.
			m_UniformFlowSection = new Syrofen.Hydraulics.UniformFlowSections.GothicTableBasedSection();
            m_GothicArchSection = new Syrofen.Hydraulics.UniformFlowSections.GothicTableBasedSection();
		    m_topWidth = 0.0;
    	}

		/// <summary>
		/// Creates a GothicArchGraduallyVariedFlowStation.
		/// </summary>
		/// <param name="profileCalculationType"></param>
        public GothicArchGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType) : this() 
		{
			m_ProfileCalculationType = profileCalculationType;
		}
		
		#endregion

		#region Properties - Public

		/// <summary>
		/// Gets or sets the Rise of this GothicArchGraduallyVariedFlowStation.
		/// </summary>
		public double Rise
		{
			get { return m_rise; }
			set 
			{
				m_rise = value;
				// Both sections are rebuilt so the base-class section and the one used for area
				// and perimeter always share the same rise.
				m_UniformFlowSection = new Syrofen.Hydraulics.UniformFlowSections.GothicTableBasedSection(value);
                m_GothicArchSection = new Syrofen.Hydraulics.UniformFlowSections.GothicTableBasedSection(value);
			}
		}

		/// <summary>
		/// Gets or sets the m_TopWidth of this GothicArchGraduallyVariedFlowStation.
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
			// Rise comes first, then depth.
			get { return m_GothicArchSection.CalculateFlowArea(Rise, Depth); }
		}
		
		/// <summary>
		/// Gets the wetted perimeter for this station.
		/// </summary>
		public override double WettedPerimeter
		{
			get { return m_GothicArchSection.CalculateWettedPerimeter(Rise, Depth); }
		}

		#endregion

		#region Methods - Public

		/// <summary>
		/// Copies the specified aStation.
		/// </summary>
		/// <param name="aStation"></param>
		public override void Copy (IGraduallyVariedFlowStation aStation) 
		{
			TopWidth = ((GothicArchGraduallyVariedFlowStation) aStation).TopWidth;
			// Copying Rise through the setter rebuilds the sections instead of sharing the
			// source's objects.
			Rise = ((GothicArchGraduallyVariedFlowStation) aStation).Rise;
			base.Copy(aStation);
		}
		#endregion

		#region Private Variables

		private double m_rise;
		private double m_topWidth;
		
		private Syrofen.Hydraulics.UniformFlowSections.GothicTableBasedSection m_GothicArchSection;

		#endregion
	}
	#endregion
}
