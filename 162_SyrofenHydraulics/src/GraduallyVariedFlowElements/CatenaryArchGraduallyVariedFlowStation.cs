namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	#region CatenaryArchGraduallyVariedFlowStation Class

	/// <summary>
	/// Summary description for CatenaryArchGraduallyVariedFlowStation.
	/// </summary>
    public class CatenaryArchGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
	{
        #region Constructor

		/// <summary>
		/// Constructs a CatenaryArchGraduallyVariedFlowStation.
		/// </summary>
		public CatenaryArchGraduallyVariedFlowStation ()
		{
			// Both sections start without a rise; setting Rise replaces them.
			m_UniformFlowSection = new Syrofen.Hydraulics.UniformFlowSections.CatenaryArchTableBasedSection();
            m_CatenaryArchSection = new Syrofen.Hydraulics.UniformFlowSections.CatenaryArchTableBasedSection();
		    m_topWidth = 0.0;
    	}

		/// <summary>
		/// Creates a CatenaryArchGraduallyVariedFlowStation.
		/// </summary>
		/// <param name="profileCalculationType"></param>
        public CatenaryArchGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType) : this() 
		{
			m_ProfileCalculationType = profileCalculationType;
		}
		
		#endregion

		#region Properties - Public

		/// <summary>
		/// Gets or sets the Rise of this CatenaryArchGraduallyVariedFlowStation.
		/// </summary>
		public double Rise
		{
			get { return m_rise; }
			set 
			{
				m_rise = value;
				// Both sections are rebuilt so the base-class section and the one used below
				// always share the same rise.
				m_UniformFlowSection = new Syrofen.Hydraulics.UniformFlowSections.CatenaryArchTableBasedSection(value);
                m_CatenaryArchSection = new Syrofen.Hydraulics.UniformFlowSections.CatenaryArchTableBasedSection(value);
			}
		}

		/// <summary>
		/// Gets or sets the m_TopWidth of this CatenaryArchGraduallyVariedFlowStation.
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
			get 
			{
				// Reading this property writes Depth into the shared section, so each read changes
				// that section's state.
				m_CatenaryArchSection.FlowDepth = Depth;
				return m_CatenaryArchSection.ComputeFlowAreaGivenDepth();
			}
		}
		
		/// <summary>
		/// Gets the wetted perimeter for this station.
		/// </summary>
		public override double WettedPerimeter
		{
			get 
			{
				// The depth is written again because FlowArea may not have run first.
				m_CatenaryArchSection.FlowDepth = Depth;
				return m_CatenaryArchSection.ComputeWettedPerimeterGivenDepth();
			}
		}

		#endregion

		#region Methods - Public

		/// <summary>
		/// Copies the specified aStation.
		/// </summary>
		/// <param name="aStation"></param>
		public override void Copy (IGraduallyVariedFlowStation aStation) 
		{
			TopWidth = ((CatenaryArchGraduallyVariedFlowStation) aStation).TopWidth;
			// Copying Rise through the setter rebuilds the sections instead of sharing the
			// source's objects.
			Rise = ((CatenaryArchGraduallyVariedFlowStation) aStation).Rise;
			base.Copy(aStation);
		}
		#endregion

		#region Private Variables

		private double m_rise;
		private double m_topWidth;
		
		private Syrofen.Hydraulics.UniformFlowSections.CatenaryArchTableBasedSection m_CatenaryArchSection;

		#endregion
	}
	#endregion
}
