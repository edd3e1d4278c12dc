/*
 * Models uniform flow in a trapezoidal channel as a worksheet: WorksheetSolveFor picks one
 * unknown, and every other input is taken as set. Each input getter returns its stored field
 * unless it is the unknown. In that case it asks a TrapezoidalSection to solve for it from the
 * other properties and stores the result. Nothing is cached, so every read recomputes, and flow
 * area, perimeter, velocity and friction values are always derived on read. Most solves return NaN
 * when discharge or depth rounds to zero or below. Because solving reads other getters, set
 * WorksheetSolveFor and the inputs before reading any result.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Hydraulics;

namespace Syrofen.FlowMaster.Domain.RatingElements.Channels
{
	public class TrapezoidalRatingElement : RatingElementBase
	{
		#region Private Members

		#region Fields

		/// <summary>
		/// Each input field holds the user's value or, when WorksheetSolveFor names that input, the
		/// last value its getter solved for.
		/// </summary>
		private double m_Roughness;
		private double m_ChannelSlope;
		private double m_Depth ;
		
		private double m_LeftSideSlope;
		private double m_RightSideSlope;
		private double m_BottomWidth;
		private double m_Discharge;
		private double m_KinematicViscosity;
		private SelectedFrictionMethod m_SelectedFrictionMethod;

		private WorksheetSolveFor m_WorksheetSolveFor;

		/// <summary>
		/// Every calculation call on this section passes all inputs as arguments; the values
		/// themselves live in this element's fields.
		/// </summary>
		private TrapezoidalSection m_TrapezoidalSection;

		#endregion

		#endregion

		#region Constructors

		public TrapezoidalRatingElement()
			: base()
		{
			m_TrapezoidalSection = new TrapezoidalSection();
		}

		#endregion

		#region Public Properties

		public double RoughnessCoefficient
		{
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient)
				{
					// Rounding to nine places treats tiny values as zero: a discharge of 4e-10
					// rounds to 0 and gives NaN. A NaN discharge is not caught, since NaN <= 0 is
					// false.
					if(Math.Round(Discharge,9) <= 0.0d)
					{
						return Double.NaN;
					}

					if(Math.Round(NormalDepth,9) <= 0.0d)
					{
						return Double.NaN;
					}

					// Velocity here is Discharge over FlowArea, and FrictionFactor is 0 unless the
					// method is Darcy-Weisbach. The result overwrites the stored field, so it is
					// still returned after the mode changes.
					m_Roughness = m_TrapezoidalSection.CalculateRoughnessCoefficient(ChannelSlope, Velocity, HydraulicRadius, FrictionMethod, FrictionFactor, KinematicViscosity);
				}

				return m_Roughness;
			}
			set
			{
				m_Roughness = value;
			}
		}

		public double ChannelSlope
		{	
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.ChannelSlope)
				{
					if(Math.Round(Discharge,9) <= 0.0d)
					{
						return Double.NaN;
					}

					if(Math.Round(NormalDepth,9) <= 0.0d)
					{
						return Double.NaN;
					}

					m_ChannelSlope = m_TrapezoidalSection.CalculateFrictionSlope(Velocity,RoughnessCoefficient,HydraulicRadius,FrictionMethod,KinematicViscosity);
				}
				return m_ChannelSlope;
			}
			set
			{
				m_ChannelSlope = value;
			}
		}
		
		public double NormalDepth
		{
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
				{
					if(Math.Round(Discharge,9) <= 0.0d)
					{
						return Double.NaN;
					}

					// In this mode each input read by this call returns its stored field, so the
					// solve does not loop back into NormalDepth.
					m_Depth = m_TrapezoidalSection.CalculateDepth(RoughnessCoefficient,ChannelSlope,BottomWidth,LeftSideSlope,RightSideSlope,Discharge,KinematicViscosity,FrictionMethod);
				}
				return m_Depth;
			}
			set
			{
				m_Depth = value;
			}
		}
		
		public double LeftSideSlope
		{
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.LeftSideSlope)
				{
					if(Math.Round(Discharge,9) <= 0.0d)
					{
						return Double.NaN;
					}
					// The right slope is passed as the known side. In EqualSideSlopes mode,
					// LeftSideSlope and RightSideSlope each make the same CalculateEqualSideSlopes
					// call and store their own copy.
					m_LeftSideSlope = m_TrapezoidalSection.CalculateSideSlope(Discharge, NormalDepth, BottomWidth, RightSideSlope, ChannelSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
				}
				else if (WorksheetSolveFor == WorksheetSolveFor.EqualSideSlopes)
				{
					if(Math.Round(Discharge,9) <= 0.0d)
					{
						return Double.NaN;
					}
					m_LeftSideSlope = m_TrapezoidalSection.CalculateEqualSideSlopes(Discharge,NormalDepth,BottomWidth,ChannelSlope,RoughnessCoefficient,KinematicViscosity,FrictionMethod);
				}
				return m_LeftSideSlope;
			}
			set
			{
				m_LeftSideSlope = value;
			}
		}
		public double RightSideSlope
		{
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.RightSideSlope)
				{
					if(Math.Round(Discharge,9) <= 0.0d)
					{
						return Double.NaN;
					}
					m_RightSideSlope = m_TrapezoidalSection.CalculateSideSlope(Discharge, NormalDepth, BottomWidth, LeftSideSlope, ChannelSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
				}
				else if (WorksheetSolveFor == WorksheetSolveFor.EqualSideSlopes)
				{
					if(Math.Round(Discharge,9) <= 0.0d)
					{
						return Double.NaN;
					}
					m_RightSideSlope = m_TrapezoidalSection.CalculateEqualSideSlopes(Discharge,NormalDepth,BottomWidth,ChannelSlope,RoughnessCoefficient,KinematicViscosity,FrictionMethod);
				}
				return m_RightSideSlope;
			}
			set
			{
				m_RightSideSlope = value;
			}
		}
		public double BottomWidth
		{
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.BottomWidth)
				{
					// Only a depth that rounds to exactly zero returns NaN here; a negative depth
					// goes on to the discharge check and the calculation.
					if(Math.Round(NormalDepth,9) == 0.0d)
					{
						return Double.NaN;
					}

					if(Math.Round(Discharge,9) <= 0.0d)
					{
						return Double.NaN;
					}
					m_BottomWidth = m_TrapezoidalSection.CalculateBottomWidth(Discharge,NormalDepth,ChannelSlope,LeftSideSlope,RightSideSlope,RoughnessCoefficient,KinematicViscosity,FrictionMethod);
				}
				return m_BottomWidth;
			}
			set
			{
				m_BottomWidth = value;
			}
		}
		
		public double Discharge
		{
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
				{
					if(Math.Round(NormalDepth,9) <= 0.0d)
					{
						return Double.NaN;
					}

					m_Discharge = m_TrapezoidalSection.CalculateDischarge(Velocity, FlowArea);

				}
				return m_Discharge;
			}
			set
			{
				m_Discharge = value;
			}
		}

		public double KinematicViscosity
		{
			get{return m_KinematicViscosity;}
			set{m_KinematicViscosity = value;}
		}

		public double Velocity
		{
			get
			{
				// When discharge is the unknown, velocity comes from slope, roughness and
				// hydraulic radius. The other branch reads Discharge, and in this mode the
				// Discharge getter reads Velocity.
				if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
				{
					return m_TrapezoidalSection.CalculateVelocityGivenHydraulicRadius(ChannelSlope,RoughnessCoefficient,HydraulicRadius,KinematicViscosity,FrictionMethod);
				}
				else 
				{
					return m_TrapezoidalSection.CalculateVelocityGivenDischarge(Discharge,FlowArea);
				}

			}
			set{ }
		}
		public double FlowArea
		{
			get
			{
				return m_TrapezoidalSection.CalculateFlowArea(NormalDepth,BottomWidth,LeftSideSlope,RightSideSlope);
			}
			set {  }
		}

		public double WettedPerimeter
		{
			get
			{
				return m_TrapezoidalSection.CalculateWettedPerimeter(NormalDepth,BottomWidth,LeftSideSlope,RightSideSlope);
			}
			set {  }
		}

		public double TopWidth
		{
			get
			{
				return m_TrapezoidalSection.CalculateTopWidth(NormalDepth, BottomWidth, LeftSideSlope, RightSideSlope);
			}
			set {  }
		}

		public double FrictionFactor
		{
			get
			{
				// Only Darcy-Weisbach uses a friction factor; other methods get 0, and that 0 is
				// passed into the roughness solve.
				if(FrictionMethod is DarcyWeisbach)
				{
					return ((DarcyWeisbach)FrictionMethod).SolveForFrictionFactor(Velocity,HydraulicRadius,ChannelSlope,ReynoldsNumber);
				}
				return 0.0;
			}
		}

		public double ReynoldsNumber
		{
			get
			{
				if(FrictionMethod is DarcyWeisbach)
				{
					return ((DarcyWeisbach)FrictionMethod).SolveForReynoldsNumber(Velocity,HydraulicRadius,KinematicViscosity);
				}
				return 0.0;
			}
		}

		public double HydraulicRadius
		{
			get
			{
				// Area over wetted perimeter. Both are recomputed from the current depth, so in
				// NormalDepth mode each read of this property runs the depth solve twice.
				return m_TrapezoidalSection.CalculateHydraulicRadiusGivenFlowArea(FlowArea, WettedPerimeter);
			}
		}


		public WorksheetSolveFor WorksheetSolveFor
		{
			get
			{ 
				return m_WorksheetSolveFor; 
			}
			set
			{
				 m_WorksheetSolveFor= value;
			}
		}

		public IFrictionMethod FrictionMethod
		{
			// Mannings, HazenWilliams and Kutters return shared Instance objects. Each
			// Darcy-Weisbach read builds a new object, so FrictionFactor's type test and its cast
			// use two separate instances. Any other value falls back to Manning's.
			get
			{
				switch (SelectedFrictionMethod)
				{
					case SelectedFrictionMethod.Mannings:
						return Mannings.Instance;
					case SelectedFrictionMethod.HazenWilliams:
						return HazenWilliams.Instance;
					case SelectedFrictionMethod.Kutters:
						return Kutters.Instance;
					case SelectedFrictionMethod.DarcyWeisbachColebrookWhite:
						return new DarcyWeisbach(new ColeBrookWhite(false));
					case SelectedFrictionMethod.DarcyWeisbachSwameeJain:
						return new DarcyWeisbach(new SwameeJain(false));
					default:
						return Mannings.Instance;
				}

			}
		}

		public SelectedFrictionMethod SelectedFrictionMethod
		{
			get
			{ 
				return m_SelectedFrictionMethod; 
			}
			set
			{
				m_SelectedFrictionMethod = value;
			}
		}

		#endregion

	}
}
