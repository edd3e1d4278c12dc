/*
 * Holds the state of one cross-section station. The values that depend on shape, FlowArea and
 * WettedPerimeter, are virtual; the shape subclasses override their getters to compute from
 * geometry. Velocity, HydraulicRadius, FrictionSlope, Energy, InvertElevation and HydraulicGrade
 * are recomputed in their getters from the current inputs, so a value written to their setters is
 * replaced on the next read. Discharge, Depth and geometry must be set before these are read, and
 * FrictionMethod must be non-null for FrictionSlope.
 */
using System;

using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.Hydraulics.GraduallyVariedFlowElements
{
	public class GraduallyVariedFlowStationBase : IGraduallyVariedFlowStation
	{
		#region Object Variables
		/// <summary>
		/// Subclass constructors that take a ProfileCalculationType assign this field directly.
		/// </summary>
		protected ProfileCalculationType m_ProfileCalculationType;
		/// <summary>
		/// Backs Distance and is the multiplier in InvertElevation.
		/// </summary>
		protected double m_StationInFeet;
		protected double m_Discharge;
		protected IUniformFlowSection m_UniformFlowSection;
        /// <summary>
        /// Each station creates its own calculator in the constructor; only the Energy getter uses
        /// it.
        /// </summary>
        private GraduallyVariedFlowCalculator m_GVFCalculator;

		protected IFrictionMethod m_FrictionMethod;
		protected double m_FrictionFactor;
		protected double m_Roughness;
		protected double m_Depth;

		protected double m_FullDepth;
		protected double m_FlowArea;
		protected double m_FrictionSlope;

		protected double m_Velocity;
		protected double m_WettedPerimeter;
		protected double m_KinematicViscosity;
		protected double m_Energy;
		protected double m_InvertElevation;
		protected int m_Id;
		#endregion

		/// <summary>
		/// Height is separate from the shape properties; subclasses set it from Rise or Diameter,
		/// and subreaches set it directly.
		/// </summary>
		protected double m_Height;
		protected double m_ChannelSlope;

		#region Constructors
		public GraduallyVariedFlowStationBase()
		{
			m_GVFCalculator = new GraduallyVariedFlowCalculator();
		}
		#endregion

		#region Properties
		public ProfileCalculationType ProfileCalculationType
		{
			get { return m_ProfileCalculationType; }
			set { m_ProfileCalculationType = value; }
		}

		public int Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		public double Distance
		{
			get { return m_StationInFeet; }
			set { m_StationInFeet = value; }
		}

		public double ChannelSlope
		{
			get {return m_ChannelSlope;}
			set {m_ChannelSlope = value;}
		}

		public virtual double Roughness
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

		public virtual double Depth
		{
			get
			{
				return m_Depth;
			}
			set
			{
				m_Depth = value;
			}
		}

		public double Height
		{
			get {return m_Height;}
			set{m_Height = value;}
		}

		public IFrictionMethod FrictionMethod
		{
			get { return m_FrictionMethod; }
			set { m_FrictionMethod = value; }
		}

		public double FrictionFactor
		{
			get { return m_FrictionFactor; }
			set { m_FrictionFactor = value; }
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
		/// The getter passes Velocity, Roughness, HydraulicRadius and KinematicViscosity to
		/// FrictionMethod, so a null FrictionMethod throws NullReferenceException.
		/// </summary>
		public double FrictionSlope
		{
			get
			{
				m_FrictionSlope = FrictionMethod.SolveForFrictionSlope(Velocity, Roughness,
                                HydraulicRadius, KinematicViscosity);
				return m_FrictionSlope;
			}
			set
			{
				m_FrictionSlope = value;
			}
		}

		public double Energy
		{
			get
			{
				// Energy is recomputed from Depth, FlowArea and Discharge on every read.
				m_Energy = m_GVFCalculator.CalculateStationEnergy(Depth, FlowArea, Discharge);
				return m_Energy;
			}
			set
			{
				m_Energy = value;
			}
		}

		public double InvertElevation
		{
			get
			{
                // For example, ChannelSlope 0.01 and Distance 200 give an invert of 2.0, so
                // Distance 0 always has invert 0.
                return m_InvertElevation = ChannelSlope * Distance;
			}
			set
			{
				m_InvertElevation = value;
			}
		}

		public double HydraulicGrade
		{
			get
			{
				// Continuing the example, invert 2.0 plus Depth 1.5 gives 3.5.
				return InvertElevation + Depth;
			}
		}

		public double Discharge
		{
			get
			{
				return m_Discharge;
			}
			set
			{
				m_Discharge = value;
			}
		}

		public virtual double FlowArea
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

		public virtual double WettedPerimeter
		{
			get
			{
				return m_WettedPerimeter;
			}
			set
			{
				m_WettedPerimeter = value;
			}
		}

		public double HydraulicRadius
		{
			// For example, area 6 over perimeter 8 gives 0.75. A zero perimeter gives Infinity, or
			// NaN when the area is also zero.
			get{return FlowArea/WettedPerimeter;}
		}
	
		public double Velocity
		{
			get
			{
				// For example, Discharge 12 over FlowArea 6 gives 2. A zero FlowArea gives
				// Infinity, or NaN if Discharge is also zero.
				m_Velocity = Discharge/FlowArea;
				return m_Velocity;
			}
			set
			{
				m_Velocity = value;
			}
		}
		#endregion


		#region Methods
		/// <summary>
		/// Reading aStation.FrictionSlope runs the source's getter, so the source needs a non-null
		/// FrictionMethod. Id is not copied. In subclasses whose FlowArea and WettedPerimeter
		/// getters compute from geometry, the copied values go into base fields that those getters
		/// do not read.
		/// </summary>
		public virtual void Copy(IGraduallyVariedFlowStation aStation)
		{
			this.ProfileCalculationType = aStation.ProfileCalculationType;
			Depth = aStation.Depth;
			Discharge = aStation.Discharge;
			Distance = aStation.Distance;
			Roughness = aStation.Roughness;
			FrictionSlope = aStation.FrictionSlope;
			FlowArea = aStation.FlowArea;
			FrictionFactor = aStation.FrictionFactor;
			FrictionMethod = aStation.FrictionMethod;
			KinematicViscosity = aStation.KinematicViscosity;
			WettedPerimeter = aStation.WettedPerimeter;
			Height = aStation.Height;
			ChannelSlope = aStation.ChannelSlope;
		}
		#endregion

		protected virtual double ComputeStandardStepDepthImpl()
		{
		    // NaN tells callers that this shape has no standard-step depth routine.
		    // CircularGraduallyVariedFlowStation overrides this.
		    return double.NaN;
		}
	}
}
