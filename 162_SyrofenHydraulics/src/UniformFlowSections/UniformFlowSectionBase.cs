/*
 * Base for uniform-flow cross sections. It holds a section's hydraulic state (depths, area,
 * perimeter, radius, discharges, slopes, roughness) in protected fields, exposed as read-write
 * properties, and supplies shared helpers. The friction helpers forward to whichever
 * IFrictionMethod is passed in, not to the stored one, so callers choose the method per call. The
 * geometry and solver methods are virtual and return 0.0 here. Derived sections override them and
 * read their inputs from the stored fields, as the V-shaped gutter section does, so callers set
 * state such as FlowDepth, FlowDischarge, ChannelSlope and Roughness first.
 */
using System.Collections;

#region Namespaces

using Syrofen.Hydraulics.FrictionMethods;

#endregion

namespace Syrofen.Hydraulics.UniformFlowSections
{
	/// <summary>
	/// Nothing is computed on construction: every numeric field starts at zero except the viscosity
	/// default and the NaN-free rise and span of 0.0.
	/// </summary>
	public abstract class UniformFlowSectionBase : IUniformFlowSection
	{
		#region Data members
		
		protected double m_CriticalDepth;				//units: L
		protected double m_CriticalSlope;				//units: L/L
		protected double m_FlowDepth;					//units: L
		protected double m_FlowArea;					//units: L^2
		protected double m_FlowWettedPerimeter;			//units: L
		protected double m_FlowRadius;					//units: L
		protected double m_FlowTopWidth;				//units: L
		protected double m_FlowDischarge;				//units: Volume/Time
		protected double m_FullDischarge;				//units: Volume/Time
		protected double m_MaxDischarge;				//units: Volume/Time
		protected double m_FlowVelocity;				//units: L/Time
		/// <summary>
		/// Default kinematic viscosity, kept until KinematicViscosity is assigned.
		/// </summary>
		protected double m_KinematicViscosity = .00015;	//units: L^2/Time
		protected double m_ChannelSlope;				//units: L/L
		protected double m_FrictionSlope;				//units: L/L
		protected double m_InvertElevation;				//units: L
		protected double m_LocationX;					//units: L
		protected double m_Roughness;					//units: same as ManningsN	
		protected double m_FrictionFactor;				//units: Beta
		protected double m_Rise = 0.0;					//units: L
		protected double m_Span = 0.0;					//units: L
		/// <summary>
		/// Manning's is the default until FrictionMethod is set; the Calculate helpers below take
		/// their method as a parameter and do not read this field.
		/// </summary>
		protected IFrictionMethod m_FrictionMethod = Mannings.Instance;
		/// <summary>
		/// Each instance gets its own empty list; the getter hands out that same list, and the
		/// setter replaces the reference.
		/// </summary>
		protected ArrayList m_SizeData = new ArrayList();
		protected SectionType m_SectionType;

		#endregion

		#region Friction methods
		public double CalculateDischarge(double velocity, double flowArea)
		{
			return velocity * flowArea;
		}

		public double CalculateVelocityGivenDischarge(double discharge, double flowArea)
		{
			// A zero or negative area returns a velocity of zero instead of dividing; otherwise,
			// for example, 30 over 12 gives 2.5.
			if (flowArea <= 0.0)
			{
				return 0.0;
			}
			return discharge / flowArea;
		}

		public double CalculateRoughnessCoefficient(double frictionSlope, double velocity, double hydraulicRadius, IFrictionMethod frictionMethod, double frictionfactor, double kinematicViscosity)
		{
			return frictionMethod.SolveForRoughnessCoefficient(frictionSlope, velocity, hydraulicRadius, frictionfactor, kinematicViscosity);
		}

		public double CalculateVelocityGivenHydraulicRadius(double frictionSlope, double roughness, double hydraulicRadius, double kinematicViscosity, IFrictionMethod frictionMethod)
		{
			return frictionMethod.SolveForVelocity(frictionSlope, roughness, hydraulicRadius, kinematicViscosity);
		}

		public double CalculateFrictionSlope(double velocity, double roughness, double hydraulicRadius, IFrictionMethod frictionMethod, double kinematicViscosity)
		{
			return frictionMethod.SolveForFrictionSlope(velocity, roughness, hydraulicRadius, kinematicViscosity);
		}

		public double CalculateVelocityHead(double velocity)
		{
			// The constant is 2 × 32.174; for example, a velocity of 10 gives 100 / 64.348 ≈
			// 1.554.
			const double CFactor = 64.348; //2*g
			return velocity * velocity / CFactor;
		}
		#endregion

		#region Hydraulic Geometry methods

		public double CalculateHydraulicRadiusGivenFlowArea(double flowArea, double wettedPerimeter)
		{
			// Example: an area of 12 over a perimeter of 10 gives a radius of 1.2.
			return flowArea / wettedPerimeter;
		}

		protected double MaximumSafeDepthBracket(double depth, double delta)
		{
			// Together with MinimumSafeDepthBracket this forms a search interval around a depth;
			// only the lower end is clamped.
			return depth + delta;
		}

		protected double MinimumSafeDepthBracket(double depth, double delta)
		{
			// The lower bound never goes below zero: depth 0.3 with delta 0.5 gives 0, not −0.2.
			if ( 0.0 > depth - delta ) 
			{
				return 0.0;
			}

			return depth - delta;
		}

		public virtual double ComputeSlopeGivenVelocity(double velocity)
		{
			return 0.0;
		}

		public virtual double ComputeNormalDischargeGivenDepth()
		{
			// This returns 0.0, as do the other Compute defaults below, so a section that does not
			// override one yields zero for that quantity.
			double returnDischarge = 0.0;

			return returnDischarge;
		}

		public virtual double ComputeNormalDepthGivenDischarge()
		{
			double returnDepth = 0.0;

			return returnDepth;
		}

		public virtual double ComputeCriticalDepth()
		{
			double returnSlope = 0.0;
			return returnSlope;
		}

		public virtual double ComputeEquivalentDiameter()
		{
			// This is the diameter of the circle with the full section's area, 2√(A/π); for
			// example, A = π gives 2. It relies on ComputeFullArea, so with the base default it
			// returns 0.
			return 2.0 * System.Math.Sqrt(ComputeFullArea()/System.Math.PI);
		}

		public virtual double ComputeCriticalSlope()
		{
			double returnSlope = 0.0;
			return returnSlope;
		}

		public virtual double ComputeFullDischarge()
		{
			double returnQ = 0.0;
			return returnQ;
		}
		
		public virtual double ComputeHydraulicRadiusGivenDepth(double depth)
		{
			double returnRadius = 0.0;
			return returnRadius;
		}

		public virtual double ComputeMaxDischarge()
		{
			double returnQ = 0.0;
			return returnQ;
		}

		/// <summary>
		/// Used to enforce virtual function behavior where the ComputeMaxDischarge() 
		/// derivation is not virtual
		/// </summary>
		public virtual double ComputeMaxDischargeImpl()
		{
			// Dispatches through ComputeMaxDischarge, so a call here reaches whichever version the
			// runtime type supplies.
			return ComputeMaxDischarge();
		}

		public virtual double ComputeFlowAreaGivenDepth()
		{
			double returnFlowArea = 0.0;
			return returnFlowArea;
		}

		public virtual double ComputeWettedPerimeterGivenDepth()
		{
			double returnPerim = 0.0;
			return returnPerim;
		}

		public virtual double ComputeTopWidthGivenDepth()
		{
			double returnTopwidth = 0.0;
			return returnTopwidth;
		}

		public virtual double ComputeSlopeFull()
		{
			double returnSlope = 0.0;
			return returnSlope;
		}
		
		public virtual double ComputeFullArea()
		{
			double returnArea = 0.0;
			return returnArea;
		}
		
		public virtual double ComputeWeightedManing()
		{
			double returnManning = 0.0;
			return returnManning;
		}

		#endregion

		#region Public Accessor Methods

		/// <summary>
		/// The accessors below store and return their fields with no checks or unit conversion.
		/// </summary>
		public double CriticalDepth
		{
			get
			{
				return m_CriticalDepth;
			}
			set
			{
				m_CriticalDepth = value;
			}
		}

		public double CriticalSlope
		{
			get
			{
				return m_CriticalSlope;
			}
			set
			{
				m_CriticalSlope = value;
			}
		}

		public double FlowDepth
		{
			get
			{
				return m_FlowDepth;
			}
			set
			{
				m_FlowDepth = value;
			}
		}

		public double FrictionFactor
		{
			get
			{
				return m_FrictionFactor;
			}
			set
			{
				m_FrictionFactor = value;
			}
		}

		public double FlowArea
		{
			get
			{
				return m_FlowArea;
			}
			set
			{
				m_FlowArea = value;
			}
		}

		public double FlowWettedPerimeter
		{
			get
			{
				return m_FlowWettedPerimeter;
			}
			set
			{
				m_FlowWettedPerimeter = value;
			}
		}

		public double FlowRadius
		{
			get
			{
				return m_FlowRadius;
			}
			set
			{
				m_FlowRadius = value;
			}
		}

		public double FlowTopWidth
		{
			get
			{
				return m_FlowTopWidth;
			}
			set
			{
				m_FlowTopWidth = value;
			}
		}

		public double FlowDischarge
		{
			get
			{
				return m_FlowDischarge;
			}
			set
			{
				m_FlowDischarge = value;
			}
		}

		public double FullDischarge
		{
			get
			{
				return m_FullDischarge;
			}
			set
			{
				m_FullDischarge = value;
			}
		}

		public double MaxDischarge
		{
			get
			{
				return m_MaxDischarge;
			}
			set
			{
				m_MaxDischarge = value;
			}
		}

		public double FlowVelocity
		{
			get
			{
				return m_FlowVelocity;
			}
			set
			{
				m_FlowVelocity = value;
			}
		}

		public double ChannelSlope
		{
			get
			{
				return m_ChannelSlope;
			}
			set
			{
				m_ChannelSlope = value;
			}
		}

		public double FrictionSlope
		{
			get
			{
				return m_FrictionSlope;
			}
			set
			{
				m_FrictionSlope = value;
			}
		}

		public double InvertElevation
		{
			get
			{
				return m_InvertElevation;
			}
			set
			{
				m_InvertElevation = value;
			}
		}

		public double LocationX
		{
			get
			{
				return m_LocationX;
			}
			set
			{
				m_LocationX = value;
			}
		}

		public double Roughness
		{
			get
			{
				return m_Roughness;
			}
			set
			{
				m_Roughness = value;
			}
		}

		public double KinematicViscosity
		{
			get
			{
				return m_KinematicViscosity;
			}
			set
			{
				m_KinematicViscosity = value;
			}
		}

		/// <summary>
		/// Rise is virtual, unlike the other accessors, so a derived section can compute it instead
		/// of storing it.
		/// </summary>
		public virtual double Rise
		{
			get
			{
				return m_Rise;
			}
			set
			{
				m_Rise = value;
			}
		}

		public double Span
		{
			get
			{
				return m_Span;
			}
			set
			{
				m_Span = value;
			}
		}

		/// <summary>
		/// Nothing in this class reads this field; the Calculate helpers use their own
		/// friction-method argument.
		/// </summary>
		public IFrictionMethod FrictionMethod
		{
			get
			{
				return m_FrictionMethod;
			}
			set
			{
				m_FrictionMethod = value;
			}
		}

		public ArrayList SizeData
		{
			get
			{
				return m_SizeData;
			}
			set
			{
				m_SizeData = value;
			}
		}

		public SectionType SectionType
		{
			get
			{
				return m_SectionType;
			}
			set
			{
				m_SectionType = value;
			}
		}
		#endregion
	}
}
