using System;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.Support.Support;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Calculations.Support.CapacityResults
{
	/// <summary>
	/// This class determines the capacity of the pipe when it is flowing open-channel fully.
	/// </summary>
	public abstract class CapacityResult {
        #region Variables
		/// <summary>
		/// The Mannings equation object for evaluating pipes at full capacity.
		/// </summary>
        Mannings m_Mannings;
		
		/// <summary>
		/// The flow area
		/// </summary>
		private double m_dblArea = 0.0;

		/// <summary>
		/// The current dataset
		/// </summary>
		private IDomainDataSet m_DomainDataSet;
				
		/// <summary>
		/// The current scenario
		/// </summary>
		private IScenario m_Scenario;

		/// <summary>
		/// The ID of the conduit
		/// </summary>
		private int m_intConduitID;
		
		/// <summary>
		/// The current physical alternative
		/// </summary>
		private int m_intPhysAltID = 0;

		/// <summary>
		/// The field cache that has the fields we need for this class
		/// </summary>
		private FieldCache m_FieldCache;

		// ** Cached Fields **

		private readonly int DESIGN_CAPACITY_FLD;
		/// <summary>
		/// These are indexes into the field cache, assigned once in the constructor and used to
		/// look fields up per conduit.
		/// </summary>
		private readonly int ROUGHNESS_FLD;
		private readonly int ROUGHNESS_TYPE_FLD;
		
		#endregion Variables
		
		#region Constructors
		/// <summary>
		/// The default constructor
		/// </summary>
		/// <param name="domainDataSet"></param>
		public CapacityResult(IDomainDataSet domainDataSet)
		{
            // Base class for the shape-specific capacity solvers; subclasses supply flow area,
            // wetted perimeter and the dimensions they read.
            m_Mannings = Mannings.Instance;
			m_DomainDataSet = domainDataSet;
			m_FieldCache = new FieldCache(domainDataSet.FieldManager);
		    // Field registration happens in the base constructor, so subclass fields are added to
		    // the same cache afterwards.
		    DESIGN_CAPACITY_FLD = m_FieldCache.AddField("Design_LocalDesignPercentFull", AlternativeType.DesignAlternative, DomainElementType.ConduitElementManager);
		    ROUGHNESS_TYPE_FLD = m_FieldCache.AddField("RoughnessType", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
            ROUGHNESS_FLD = m_FieldCache.AddField("Physical_ManningsN", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
		}
		#endregion Constructors
		
		#region Main Methods
		/// <summary>
		/// Solving the full capacity of a conduit for a for a scenario and return the result.
		/// </summary>
		/// <param name="conduitID">The id of the conduit.</param>
		/// <param name="scenarioID">The scenario id.</param>
		/// <param name="linkSlope">The conduit's slope.</param>
		/// <returns></returns>
		public double SolveFullCapacity(int conduitID, int scenarioID, double linkSlope)
        {
			// The scenario and its physical alternative must be resolved before InitializeFields,
			// which points the cache at that alternative.
			m_Scenario = (IScenario)m_DomainDataSet.ScenarioManager.Element(scenarioID);
			m_intPhysAltID = m_Scenario.AlternativeID((int) AlternativeType.PhysicalAlternative);

            InitializeFields();
            // 100 means the conduit flowing full; the slope is made positive so a reversed conduit
            // still gets a positive capacity.
            return SolveCapacity(100, conduitID, scenarioID, Math.Abs(linkSlope));           
		}
		
        /// <summary>
		/// Solves the design capacity of a conduit for a scenario and return the result.
		/// </summary>
		/// <param name="conduitID">The id of the conduit.</param>
		/// <param name="scenarioID">The scenario id.</param>
		/// <param name="linkSlope">The conduit's slope.</param>
		/// <returns></returns>
		public double SolveDesignCapacity(
			int conduitID, 
			int scenarioID, 
			double linkSlope)
		{
			m_Scenario = (IScenario)m_DomainDataSet.ScenarioManager.Element(scenarioID);
			m_intPhysAltID = m_Scenario.AlternativeID((int) AlternativeType.PhysicalAlternative);

            InitializeFields();
			
			// Check that this value is set.
			double designCapacity = (double)FieldCache[DESIGN_CAPACITY_FLD].GetValue(conduitID);
            // A design percent of zero would give zero depth and a zero wetted perimeter in
            // several shapes, so it returns zero capacity straight away.
            if(designCapacity == 0)
            {
                return 0;
            }
			
			// The design percent is passed as is, e.g. 80 means a depth of 80 percent of the rise
			// or diameter.
			return SolveCapacity(designCapacity, conduitID, scenarioID, Math.Abs(linkSlope));
		}

		/// <summary>
		/// This helper function calculates the capacity of the conduit using the Mannings Equation.  Once you have the flow area and wetted perimeter
		/// for the conduit element, it calculates the H.R. and plugs it back into the Mannings Equation.
		/// </summary>
		/// <param name="designCapacity">The design capacity not as a percent, but as the raw value.</param>
		/// <param name="conduitID">The conduit ID.</param>
		/// <param name="scenarioID">The scenario ID</param>
		/// <param name="linkSlope">The conduit's slope.</param>
		/// <returns></returns>
		protected double SolveCapacity(double designCapacity, int conduitID, int scenarioID, double linkSlope)
		{
            // ConduitID must be set before SetValues, which reads the dimensions of this conduit.
            ConduitID = conduitID;
			
            // Get any info
			SetValues();

            double roughness = GetRoughness(designCapacity);
			// SolveHydraulicRadius also stores FlowArea as a side effect, and the return line
			// below depends on that.
			double hydraulicRadius = SolveHydraulicRadius(designCapacity);
			
            // Capacity is Q = A * V, with V from Manning's equation using slope, roughness and
            // hydraulic radius R = A / P.
            double velocity = m_Mannings.SolveForVelocity(linkSlope, roughness, hydraulicRadius, 1.0804e-05);
			return FlowArea * velocity;
		}

		protected virtual double GetRoughness(double designCapacity) {
			// Only a constant n value is read from the data; any other roughness type yields NaN
			// here unless a subclass overrides this.
			RoughnessTypeEnum roughnessType = (RoughnessTypeEnum)FieldCache[ROUGHNESS_TYPE_FLD].GetValue(ConduitID);
			if (roughnessType == RoughnessTypeEnum.Single_RoughnessType) {
				return (double)(FieldCache[ROUGHNESS_FLD].GetValue(ConduitID));
			}
			else {
				return double.NaN;
			}
		}

		#endregion Main Methods

        #region Helper Methods
		/// <summary>
		/// Initializes the necessary fields.
		/// </summary>
		protected virtual void InitializeFields()
        {
			// All field reads after this point use the physical and design alternatives of the
			// current scenario.
			FieldCache.SetCurrentAlternativeID(AlternativeType.PhysicalAlternative, m_intPhysAltID);
			FieldCache.SetCurrentAlternativeID(AlternativeType.DesignAlternative, m_Scenario.AlternativeID((int) AlternativeType.DesignAlternative));
        }

        /// <summary>
		/// This function uses the conduit information to calculate the full flow area.
		/// </summary>
		/// <returns></returns>
		protected virtual double SolveFullFlowArea()
		{
            // Subclasses may override this with a closed form; by default full means a design
            // percent of 100.
            return SolveFlowArea(100);
		}

		/// <summary>
		/// This function uses the conduit information to calculate the full wetted perimeter.
		/// </summary>
		/// <returns></returns>
		protected virtual double SolveFullWettedPerimeter()
		{
            return SolveWettedPerimeter(100);
		}

		/// <summary>
		/// This is a helper function to initialized fields.
		/// </summary>
		/// <param name="attribute">The field label.</param>
		/// <param name="alternativeType">The alternative type enum for the coorisponding field.</param>
		/// <param name="domainElementType">The domain element type enum for the coorisponding field.</param>
		/// <param name="alternativeID">The alternative id for the coorisponding field.</param>
		/// <returns></returns>
		protected IAlternativeField InitializeField(string attribute, int alternativeType, int domainElementType, int alternativeID)
		{
			return (IAlternativeField)m_DomainDataSet.FieldManager.AlternativeField(attribute, alternativeType, domainElementType, alternativeID);
		}

		/// <summary>
		/// This is a helper function to initialized fields.
		/// </summary>
		/// <param name="attribute">The field label.</param>
		/// <param name="alternativeType">The alternative type enum for the coorisponding field.</param>
		/// <param name="domainElementType">The domain element type enum for the coorisponding field.</param>
		/// <param name="alternativeID">The alternative id for the coorisponding field.</param>
		/// <param name="unit">The unit index given the field a unit.</param>
		/// <returns></returns>
		protected IAlternativeField InitializeField(string attribute, int alternativeType, int domainElementType, int alternativeID, Syrofen.Support.Units.UnitConversionManager.UnitIndex unit)
		{
			// The working unit is set on the returned field, so later reads from it come back in
			// that unit.
			IAlternativeField field = InitializeField(attribute, alternativeType, domainElementType, alternativeID);
			((IUnitizedField)field).WorkingUnitIndex = unit;
			return field;
		}

		/// <summary>
		/// This function will solve the hydraulic radius for a node. If the design capacity is 100 then it will calculate
		/// the full wetted perimeter and full flow area.
		/// </summary>
		/// <param name="designCapacity"></param>
		/// <returns></returns>
		protected virtual double SolveHydraulicRadius(double designCapacity)
		{
			double area;
			double wettedPerimeter;
			// An exact 100 takes the full-section path, which circular conduits override with
			// closed forms.
			if(designCapacity == 100)
			{
				area = SolveFullFlowArea();
				wettedPerimeter = SolveFullWettedPerimeter();
			}
			else
			{
				area = SolveFlowArea(designCapacity);
				wettedPerimeter = SolveWettedPerimeter(designCapacity);
			}
			// FlowArea is kept for SolveCapacity, which multiplies it by the velocity.
			FlowArea = area;
			// For a circle flowing full, R = (pi D^2 / 4) / (pi D) = D / 4, e.g. 0.25 for a
			// diameter of 1.
			return area / wettedPerimeter;
		}

		/// <summary>
		/// This function will calculate a flow area for a design capacity.
		/// </summary>
		/// <param name="designCapacity">Design Capacity</param>
		/// <returns>Flow Area</returns>
		protected abstract double SolveFlowArea(double designCapacity);

		/// <summary>
		/// This function will calculate a wetted perimeter for a design capacity.
		/// </summary>
		/// <param name="designCapacity">Design Capacity</param>
		/// <returns>Wetted Perimeter</returns>
		protected abstract double SolveWettedPerimeter(double designCapacity);

		/// <summary>
		/// This method sets any internal values
		/// </summary>
		protected abstract void SetValues();

        #endregion Helper Methods
		
        #region Properties
		/// <summary>
		/// The Conduit ID.
		/// </summary>
		protected int ConduitID
		{
            get
            {
                return m_intConduitID;
            }
            set
            {
                m_intConduitID = value;
            }
        }

		/// <summary>
		/// Sets or gets the physical alternative id.
		/// </summary>
		protected int PhysAltID
		{
			get
			{
				return m_intPhysAltID;
			}
			set
			{
				m_intPhysAltID = value;
			}
		}

		/// <summary>
		/// Sets or gets the flow area.
		/// </summary>
		protected double FlowArea
		{
			get
			{
				return m_dblArea;
			}
			set
			{
				m_dblArea = value;
			}
		}

		/// <summary>
		/// Gets the current scenario object
		/// </summary>
		protected IScenario CurrentScenario
		{
			get
			{
				return m_Scenario;
			}
		}

		/// <summary>
		/// Gets the field cache.
		/// </summary>
		protected FieldCache FieldCache
		{
			get
			{
				return m_FieldCache;
			}
		}

		#endregion Properties
	}
	
	/// <summary>
	/// This class is used when a conduit is round.  It derives the conduit capacity for a design of other capacity.
	/// </summary>
	public class CircularCapacityResult : CapacityResult {
		#region Variables
		
		private readonly int DIAMETER_FLD;

		private double m_diameter;
		
		private CircularSection m_Section;
		#endregion Variables
		
		#region Constructors
		/// <summary>
		/// The default constructor
		/// </summary>
		/// <param name="domainDataSet">The data set that we are working within.</param>
		public CircularCapacityResult(IDomainDataSet domainDataSet) : base(domainDataSet)
		{
			m_Section = new CircularSection();
			DIAMETER_FLD = FieldCache.AddField("ConduitDiameter", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
		}
		#endregion Constructors
		
		#region Capacity Methods
		/// <summary>
		/// This function will solve for the flow area at a design capacity.
		/// </summary>
		/// <param name="designCapacity">The design capacity.</param>
		/// <returns>Flow Area</returns>
		protected override double SolveFlowArea(double designCapacity)
		{
			// Depth is the design percent of the diameter, e.g. 80 percent of 1.2 gives 0.96.
			double depth = (designCapacity * m_diameter) / 100;
			// The section works from the central angle of the wetted arc, so theta is derived from
			// the depth first.
			double theta = m_Section.CalculateTheta(m_diameter, depth);
			return m_Section.CalculateFlowArea(m_diameter, theta);
		}
		
		/// <summary>
		/// This function will solve for the wetted peremeter at a design capacity.
		/// </summary>
		/// <param name="designCapacity">The design capacity.</param>
		/// <returns>Wetted Perimeter.</returns>
		protected override double SolveWettedPerimeter(double designCapacity)
		{
			double depth = (designCapacity * m_diameter) / 100;
			double theta = m_Section.CalculateTheta(m_diameter, depth);
			return m_Section.CalculateWettedPerimeter(theta, m_diameter);
		}

		/// <summary>
		/// This function will solve the full flow area.
		/// </summary>
		/// <returns>The full flow area.</returns>
		protected override double SolveFullFlowArea()
		{
			// Full area is pi r^2, e.g. a diameter of 2 gives pi.
			double r = (m_diameter / 2);
			return Math.PI * r * r;
		}

		/// <summary>
		/// This function will solve the full wetted perimeter.
		/// </summary>
		/// <returns>The full wetted perimeter.</returns>
		protected override double SolveFullWettedPerimeter()
		{
			// Full wetted perimeter is the whole circumference, pi D.
			return Math.PI * m_diameter;
		}
		#endregion Capacity Methods

		#region Helper Methods

		protected override void SetValues()
		{
			// An unset or missing conduit leaves the diameter at zero instead of reading a field
			// for an absent element.
			if (ConduitID > 0) {
				// It doesn't have to have a value to be used.
				if(CurrentScenario != null && CurrentScenario.Manager.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Exists(ConduitID))
					m_diameter = (double)FieldCache[DIAMETER_FLD].GetValue(ConduitID);
				else
					m_diameter = 0;
			} else {
				m_diameter = 0;
			}
		}
		#endregion Helper Methods
	}
	
	/// <summary>
	/// This class is used when a conduit is rectangular-closed.  It derives the conduit capacity for a design of other capacity.
	/// </summary>
	public class ClosedRectangularCapacityResult : CapacityResult {
		#region Variables
		
		private double m_rise;
		private double m_span;
		
		private readonly int RISE_FLD;
		private readonly int SPAN_FLD;
		#endregion Variables
		
		#region Constructors
		/// <summary>
		/// The default constructor
		/// </summary>
		/// <param name="domainDataSet">The data set that we are working within.</param>
		public ClosedRectangularCapacityResult(IDomainDataSet domainDataSet) : base(domainDataSet)
		{
			SPAN_FLD = FieldCache.AddField("ConduitSpan", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			RISE_FLD = FieldCache.AddField("ConduitRise", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
		}
		#endregion Constructors
		
		#region Capacity Methods
		/// <summary>
		/// This function will solve for the flow area at a design capacity.
		/// </summary>
		/// <param name="designCapacity">The design capacity.</param>
		/// <returns></returns>
		protected override double SolveFlowArea(double designCapacity)
		{
			// Depth is the design percent of the rise; the area is that depth times the span.
			double depth = (designCapacity * m_rise) / 100;
			return depth * m_span;
		}

		/// <summary>
		/// This method will return the wetted perimeter based on the depth and the conduit's parameters.
		/// </summary>
		/// <param name="designCapacity">Depth of flow percentage (design capacity)</param>
		/// <returns></returns>
		protected override double SolveWettedPerimeter(double designCapacity)
		{
			double depth = (designCapacity * m_rise) / 100;
			// Only the two walls up to the depth and the floor are wetted while the section is not
			// full.
			return (2 * depth ) + m_span;
		}

		/// <summary>
		/// This method will return the full wetted perimeter based on the conduit's parameters.
		/// </summary>
		/// <returns>The full wetted perimeter.</returns>
		protected override double SolveFullWettedPerimeter()
		{
			// Full-flow wetted perimeter includes the roof span, e.g. rise 1 and span 2 give 6,
			// while the area at 100 percent is 2.
			return (2 * m_rise) + (2 * m_span);
		}
		#endregion Capacity Methods
				
		#region Helper Methods
		protected override void SetValues()
		{
			m_rise = (double)FieldCache[RISE_FLD].GetValue(ConduitID);
			m_span = (double)FieldCache[SPAN_FLD].GetValue(ConduitID);
		}
		#endregion Helper Methods
	}
	
	/// <summary>
	/// This class is used when a conduit is an elliptical.  It derives the conduit capacity for a design of other capacity.
	/// </summary>
	public class EllipticalConduitCapacityResult : CapacityResult {
		#region Variables
		
		private double m_riseInFeet;
		private double m_spanInFeet;
		
		private EllipseSection m_Section;
		private readonly int RISE_FLD;
		private readonly int SPAN_FLD;
		#endregion Variables

		#region Constructors
		/// <summary>
		/// The default constructor
		/// </summary>
		/// <param name="domainDataSet">The data set that we are working within.</param>
		public EllipticalConduitCapacityResult(IDomainDataSet domainDataSet) : base(domainDataSet)
		{
			m_Section = new EllipseSection();
			RISE_FLD = FieldCache.AddField("ConduitRise", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			SPAN_FLD = FieldCache.AddField("ConduitSpan", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
		}
		#endregion Constructors

		#region Helper Methods
		protected override void SetValues()
		{
			// Dimensions reset first, so an unset or missing conduit leaves the section with zero
			// rise and span.
			m_riseInFeet = 0;
			m_spanInFeet = 0;
			
			if (ConduitID > 0)
			{
				// It doesn't have to have a value to be used.
				if(CurrentScenario != null && CurrentScenario.Manager.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).Exists(ConduitID))
				{
					m_riseInFeet = (double)FieldCache[RISE_FLD].GetValue(ConduitID);
					m_spanInFeet = (double)FieldCache[SPAN_FLD].GetValue(ConduitID);
				}
			}
		}
		#endregion Helper Methods

		#region Capacity Methods
		/// <summary>
		/// This method will return the flow area based on the depth and the conduit's parameters.
		/// </summary>
		/// <param name="designCapacity">Depth of flow percentage (design capacity)</param>
		/// <returns>Flow Area</returns>
		protected override double SolveFlowArea(double designCapacity)
		{
			// Depth of flow is the design percent of the rise, e.g. 50 percent of a 4 rise gives
			// 2.
			double depthOfFlow = (designCapacity * m_riseInFeet) / 100;
			return m_Section.CalculateFlowAreaGivenDepth(depthOfFlow, m_riseInFeet, m_spanInFeet);
		}

		/// <summary>
		/// This method will return the wetted perimeter based on the depth and the conduit's parameters.
		/// </summary>
		/// <param name="designCapacity">Depth of flow percentage (design capacity)</param>
		/// <returns>Wetted Perimeter</returns>
		protected override double SolveWettedPerimeter(double designCapacity)
		{
			double depthOfFlow = (designCapacity * m_riseInFeet) / 100;
			return m_Section.CalculateWettedPerimeterGivenDepth(depthOfFlow, m_riseInFeet, m_spanInFeet);			
		}
		#endregion Capacity Methods
	}
	
	/// <summary>
	/// This class is used when a conduit is rectangular(channel).  It derives the conduit capacity for a design of other capacity.
	/// </summary>
	public class RectangularChannelCapacityResult : CapacityResult {
		#region Variables
		
		private double m_rise;
		private double m_span;
		
		private readonly int RISE_FLD;
		private readonly int SPAN_FLD;
		#endregion Varibles
		
		#region Constructors
		/// <summary>
		/// The default constructor
		/// </summary>
		/// <param name="domainDataSet">Current data set.</param>
		public RectangularChannelCapacityResult(IDomainDataSet domainDataSet) : base(domainDataSet)
		{
			RISE_FLD = FieldCache.AddField("ConduitRise", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			SPAN_FLD = FieldCache.AddField("ConduitSpan", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
		}
		#endregion Constructors
		
		#region Helper Methods
		/// <summary>
		/// Calculate the Flow Area from rectangular channel capacity conduit properties.
		/// </summary>
		/// <param name="designCapacity">The design capacity.</param>
		/// <returns>Flow Area</returns>
		protected override double SolveFlowArea(double designCapacity)
		{
			// An open channel: area is depth times the span, with no roof.
			double depthOfFlow = (designCapacity * m_rise) / 100;
			return depthOfFlow * m_span;
		}

		/// <summary>
		/// Calculate the Wetted Perimeter from rectangular channel capacity conduit properties.
		/// </summary>
		/// <param name="designCapacity">The design capacity.</param>
		/// <returns>Wetted Perimeter</returns>
		protected override double SolveWettedPerimeter(double designCapacity)
		{
			double depthOfFlow = (designCapacity * m_rise) / 100;
			// Only walls and floor are wetted, even at 100 percent, e.g. rise 1 and span 2 give 4.
			return (2 * depthOfFlow ) + m_span;
		}
		
		/// <summary>
		/// Gets the rise and span of the conduit from the field cache.
		/// </summary>
		protected override void SetValues()
		{
			m_rise = (double)FieldCache[RISE_FLD].GetValue(ConduitID);
			m_span = (double)FieldCache[SPAN_FLD].GetValue(ConduitID);
		}
		#endregion Helper Methods
	}

	/// <summary>
	/// This class is used when a conduit is trapezoidal(channel).  It derives the conduit capacity for a design of other capacity.
	/// </summary>
	public class TrapezoidalChannelCapacityResult : CapacityResult {
		#region Variables
		
		private double m_bottomWidth;
		private double m_height;
		private double m_leftSideSlope;
		private double m_rightSideSlope;
		
		private TrapezoidalSection m_Section;
		
		private readonly int BOTTOM_WIDTH_FLD;
		private readonly int HEIGHT_FLD;
		private readonly int LSS_FLD;
		private readonly int RSS_FLD;
		#endregion Variables
		
		#region Constructors
		/// <summary>
		/// The default constructor
		/// </summary>
		/// <param name="domainDataSet">The data set that we are working within.</param>
		public TrapezoidalChannelCapacityResult(IDomainDataSet domainDataSet) : base(domainDataSet)
		{
			m_Section = new TrapezoidalSection();
			
			BOTTOM_WIDTH_FLD = FieldCache.AddField("TrapezoidalChannelType_BaseWidth", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			HEIGHT_FLD = FieldCache.AddField("ConduitRise", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			LSS_FLD = FieldCache.AddField("TrapezoidalChannelType_LeftSideSlope", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			RSS_FLD = FieldCache.AddField("TrapezoidalChannelType_RightSideSlope", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
		}
		#endregion Constructors
		
		#region Helper Methods
		/// <summary>
		/// Solves for the flow area of the trapezoidal channel.
		/// </summary>
		/// <param name="designCapacity">The design capacity.</param>
		/// <returns>Flow Area of the trapezoid.</returns>
		protected override double SolveFlowArea(double designCapacity)
		{
			// The rise field serves as the channel height; depth is the design percent of it.
			double depth = m_height * designCapacity / 100;
			return m_Section.CalculateFlowArea(depth, m_bottomWidth, m_leftSideSlope, m_rightSideSlope);
		}

		/// <summary>
		/// Solves for the wetted perimeter of the trapezoidal channel.
		/// </summary>
		/// <param name="designCapacity">The design capacity.</param>
		/// <returns>Wetted Perimeter of the trapezoidal channel.</returns>
		protected override double SolveWettedPerimeter(double designCapacity)
		{
			double depth = m_height * designCapacity / 100;
			return m_Section.CalculateWettedPerimeter(depth,m_bottomWidth,m_leftSideSlope,m_rightSideSlope);
		}		
		
		/// <summary>
		/// Sets the necessary properties for solving the flow area and wetted perimeter of the trapezoidal channel.
		/// </summary>
		protected override void SetValues()
		{
			m_bottomWidth = (double)FieldCache[BOTTOM_WIDTH_FLD].GetValue(ConduitID);
			m_height = (double)FieldCache[HEIGHT_FLD].GetValue(ConduitID);
			m_leftSideSlope = (double)FieldCache[LSS_FLD].GetValue(ConduitID);
			m_rightSideSlope = (double)FieldCache[RSS_FLD].GetValue(ConduitID);
		}
		#endregion Helper Methods
	}
	
	/// <summary>
	/// This class is used when a conduit is triangular.  It derives the conduit capacity for a design of other capacity.
	/// </summary>
	public class TriangularChannelCapacityResult : CapacityResult {
		#region Variables
		
		private double m_width;
		private double m_height;

		private readonly int WIDTH_FLD;
		private readonly int HEIGHT_FLD;
		#endregion Variables
		
		#region Constructors
		/// <summary>
		/// The default constructor
		/// </summary>
		/// <param name="domainDataSet">The data set that we are working within.</param>
		public TriangularChannelCapacityResult(IDomainDataSet domainDataSet) : base(domainDataSet)
		{
			WIDTH_FLD = FieldCache.AddField("ConduitSpan", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
			HEIGHT_FLD = FieldCache.AddField("ConduitRise", AlternativeType.PhysicalAlternative, DomainElementType.ConduitElementManager);
		}
		#endregion Constructors
		
		#region Capacity Methods
		/// <summary>
		/// Calculates the flow area of a triangular cross section give the depth(ex. height).
		/// </summary>
		/// <param name="designCapacity">The design capacity to have flow depth percentages.</param>
		/// <returns></returns>
		protected override double SolveFlowArea(double designCapacity)
		{
			//get the actual depth we want to use.
			double depth = (m_height * designCapacity) / 100;
			// The span is the top width at full depth; at a lower depth it narrows in proportion.
			return 0.5 * (m_width * designCapacity / 100) * depth;
		}

		/// <summary>
		/// Calculates the wetted perimeter of a triangular cross section give the depth(ex. height).
		/// </summary>
		/// <param name="designCapacity">The design capacity to have flow depth percentages.</param>
		/// <returns>Wetted Perimeter for a triangular cross section based on a flow depth percentage.</returns>
		protected override double SolveWettedPerimeter(double designCapacity)
		{
			//get the actual depth we want to use.
			double depth = (m_height * designCapacity) / 100;
			
			// Each side runs from the bottom to one end of the top width at this depth.
			double halfTopWidth = (m_width * designCapacity) / 200;
			double w = (depth * depth) + (halfTopWidth * halfTopWidth);
			return 2 * Math.Sqrt(w);
		}

		/// <summary>
		/// Set the values for the properties on this triangular cross section object.
		/// </summary>
		protected override void SetValues()
		{
			m_width = (double)FieldCache[WIDTH_FLD].GetValue(ConduitID);
			m_height = (double)FieldCache[HEIGHT_FLD].GetValue(ConduitID);
		}
		#endregion Capacity Methods
	}
}
