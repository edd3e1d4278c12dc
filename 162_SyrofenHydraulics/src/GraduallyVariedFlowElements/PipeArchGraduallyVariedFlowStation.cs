using System;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	#region PipeArchGraduallyVariedFlowStation Class

	/// <summary>
	/// Summary description for PipeArchGraduallyVariedFlowStation.
	/// </summary>
    public class PipeArchGraduallyVariedFlowStation : GraduallyVariedFlowStationBase
	{
		#region Constructor - Public

		/// <summary>
		/// Constructs a PipeArchGraduallyVariedFlowStation.
		/// </summary>
		public PipeArchGraduallyVariedFlowStation()
		{
			// The base class works on m_UniformFlowSection; FlowArea and WettedPerimeter below use
			// m_PipeArchSection instead, so both are created here.
			m_UniformFlowSection = new Syrofen.Hydraulics.UniformFlowSections.PipeArchSection();
		    m_PipeArchSection = new Syrofen.Hydraulics.UniformFlowSections.PipeArchSection();
		}

		/// <summary>
		/// Creates a PipeArchGraduallyVariedFlowStation.
		/// </summary>
		/// <param name="profileCalculationType"></param>
		public PipeArchGraduallyVariedFlowStation(ProfileCalculationType profileCalculationType) : this() 
		{
			// Chains to the parameterless constructor first so both section objects exist before
			// the calculation type is stored.
			m_ProfileCalculationType = profileCalculationType;
		}

		#endregion

		#region Properties - Public

		/// <summary>
		/// Gets or sets the m_bottomRadiusInFeet of this PipeArchGraduallyVariedFlowStation.
		/// </summary>
		public double BottomRadius
		{
			get { return m_bottomRadiusInFeet; }
			set { m_bottomRadiusInFeet = value; }
		}

		/// <summary>
		/// Get or sets the m_FullAreaInSqFeet of this PipeArchGraduallyVariedFlowStation.
		/// </summary>
		public double FullArea
		{
			get { return m_FullAreaInSqFeet; }
			set { m_FullAreaInSqFeet = value; }
		}

		/// <summary>
		/// Gets or sets the m_topRadiusInFeet of this PipeArchGraduallyVariedFlowStation.
		/// </summary>
		public double TopRadius
		{
			get { return m_topRadiusInFeet; }
			set { m_topRadiusInFeet = value; }
		}

		/// <summary>
		/// Gets or sets the m_cornerRadiusInFeet of this PipeArchGraduallyVariedFlowStation.
		/// </summary>
		public double CornerRadius
		{
			get { return m_cornerRadiusInFeet; }
			set { m_cornerRadiusInFeet = value; }
		}

		/// <summary>
		/// Gets or sets the m_spanInInches of this PipeArchGraduallyVariedFlowStation.
		/// </summary>
		public double Span
		{
			get { return m_spanInInches; }
			set { m_spanInInches = value; }
		}

		/// <summary>
		/// Gets or sets the m_RiseInInches.
		/// </summary>
		public double Rise
		{
			get { return m_RiseInInches; }
			set { m_RiseInInches = value; }
		}

		/// <summary>
		/// Gets or sets the m_bottomDistanceInFeet of this PipeArchGraduallyVariedFlowStation.
		/// </summary>
		public double BottomDistance
		{
			get { return m_bottomDistanceInFeet; }
			set { m_bottomDistanceInFeet = value; }
		}

		#endregion

		#region Properties - Public Not User Settable

		/// <summary>
		/// Gets the Flow Area of the station in square feet.
		/// </summary>
		public override double FlowArea
		{
			// Rebuilds the section from the current dimensions on every read, so a changed Span,
			// Rise or radius takes effect without any extra call.
			get
			{
                m_PipeArchSection = new Syrofen.Hydraulics.UniformFlowSections.PipeArchSection(Span, Rise, FullArea, BottomDistance, BottomRadius, CornerRadius, TopRadius);
				double tempWettedPerimeter;
				double tempFullArea;
				double tempPartialArea;
                // Full area and wetted perimeter come back as well but only the partial area is
                // returned.
                m_PipeArchSection.CalculateAREAAndWPGivenDepth(Depth, out tempWettedPerimeter, out tempPartialArea, out tempFullArea);
				return tempPartialArea ;
			}
		}

		/// <summary>
		/// Gets the Wetted Perimeter of the station in feet.
		/// </summary>
		public override double WettedPerimeter
		{
			get
			{
                // Rebuilds the section the same way as FlowArea, so the two properties always
                // describe the same geometry.
                m_PipeArchSection = new Syrofen.Hydraulics.UniformFlowSections.PipeArchSection(Span, Rise, FullArea, BottomDistance, BottomRadius, CornerRadius, TopRadius);
				double tempPartialArea;
				double tempFullArea;
				double tempWettedPerimeter;
                m_PipeArchSection.CalculateAREAAndWPGivenDepth(Depth, out tempWettedPerimeter, out tempPartialArea, out tempFullArea);
				return tempWettedPerimeter ;
			}
		}

		#endregion

		#region Methods - Public

		/// <summary>
		/// Copies a PipeArchGraduallyVariedFlowStation from another.
		/// </summary>
		/// <param name="aStation"></param>
		public override void Copy(IGraduallyVariedFlowStation aStation)
		{
			// Throws InvalidCastException if aStation is not a PipeArchGraduallyVariedFlowStation.
			Span = ((PipeArchGraduallyVariedFlowStation) aStation).Span;
			Rise = ((PipeArchGraduallyVariedFlowStation) aStation).Rise;
			FullArea = ((PipeArchGraduallyVariedFlowStation) aStation).FullArea;
			BottomDistance = ((PipeArchGraduallyVariedFlowStation) aStation).BottomDistance;
			BottomRadius = ((PipeArchGraduallyVariedFlowStation) aStation).BottomRadius;
			TopRadius = ((PipeArchGraduallyVariedFlowStation) aStation).TopRadius;
			CornerRadius = ((PipeArchGraduallyVariedFlowStation) aStation).CornerRadius;
			// Shape fields are copied before the base copy, so the base sees this station with the
			// source's geometry already in place.
			base.Copy(aStation);
		}

		#endregion

		#region Private Variables

		private double m_bottomRadiusInFeet;
        private double m_topRadiusInFeet;
        private double m_cornerRadiusInFeet;
        
		/// <summary>
		/// Span and Rise are held in inches while the radii and bottom distance are in feet; all
		/// are passed unchanged to the section constructor.
		/// </summary>
		private double m_spanInInches;
		private double m_bottomDistanceInFeet;
		
		private double m_FullAreaInSqFeet;
		
		private double m_RiseInInches;

        private Syrofen.Hydraulics.UniformFlowSections.PipeArchSection m_PipeArchSection;
		
		#endregion
	}
	#endregion
}
