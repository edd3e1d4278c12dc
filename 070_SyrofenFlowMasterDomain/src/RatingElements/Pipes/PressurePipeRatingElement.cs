/*
 * Models a full circular pipe under pressure between two points, one and two. WorksheetSolveFor
 * picks the single property that is computed when read. Other values come from their setters, and
 * Length, RoughnessCoefficient and Diameter report NaN when what was stored is not positive. The
 * getters read one another: a solved value pulls in Headloss, FrictionSlope, Velocity and the
 * pressure heads, and these in turn read the stored inputs. So results mean something only once
 * all inputs have been set. The branches in Headloss, FrictionSlope and Velocity are chosen so
 * that none of them ever reads the property being solved for.
 */
using System;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Domain;
using Syrofen.Hydraulics.Bernoulli;

namespace Syrofen.FlowMaster.Domain.RatingElements.Pipes
{
	public class PressurePipeRatingElement : RatingElementBase
	{
		#region private fields
		
		private double m_Pressure1;
		private double m_Pressure2;
		private double m_Elevation1;
		private double m_Elevation2;
		private double m_Length;
		private double m_RoughnessCoefficient;
		private double m_Diameter;
		private double m_Discharge;
		private double m_KinematicViscosity;
		private double m_SpecificWeight;
		
		private WorksheetSolveFor m_WorksheetSolveFor;
		
		/// <summary>
		/// Created once in the constructor and shared by every getter. All of the hydraulic
		/// formulas live in this object.
		/// </summary>
		private FullCircularSection m_PressurePipeSection;

		private SelectedFrictionMethod m_SelectedFrictionMethod;

		#endregion

		#region constructors
		
		public PressurePipeRatingElement()
			: base()
		{
			m_PressurePipeSection = new FullCircularSection();
		}
	
		#endregion
		#region properties

		public double Pressure1
		{
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.Pressure1)
				{
					// Discharge cannot be equal to or less than zero
					if (Math.Round(Discharge, 9) <= 0)
					{
						return Double.NaN;
					}
					// Specific weight cannot be equal to or less than zero
					if (Math.Round(SpecificWeight, 9) <= 0)
					{
						return Double.NaN;
					}

					// In this mode Headloss takes the Length times FrictionSlope branch, and
					// PressureHead1 is never read. This keeps the unknown pressure from feeding
					// back into itself.
					m_Pressure1 = m_PressurePipeSection.CalculatePressure1(SpecificWeight, PressureHead2, Elevation2, Headloss, Elevation1);
				}
				return m_Pressure1;
			}
			set
			{
				m_Pressure1 = value;
			}
		}

		public double Pressure2
		{
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.Pressure2)
				{
					// Discharge cannot be equal to or less than zero
					if (Math.Round(Discharge, 9) <= 0)
					{
						return Double.NaN;
					}
					// Specific weight cannot be equal to or less than zero
					if (Math.Round(SpecificWeight, 9) <= 0)
					{
						return Double.NaN;
					}

					// Mirrors Pressure1: point two's pressure comes from point one's pressure head
					// and elevation, less the headloss found from Length and FrictionSlope.
					m_Pressure2 = m_PressurePipeSection.CalculatePressure2(SpecificWeight, PressureHead1, Elevation1, Headloss, Elevation2);
				}
				return m_Pressure2;
			}
			set
			{
				m_Pressure2 = value;
			}
		}

		public double Elevation1
		{
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.Elevation1)
				{
					// Discharge cannot be equal to or less than zero
					if (Math.Round(Discharge, 9) <= 0)
					{
						return Double.NaN;
					}
					// Specific weight cannot be equal to or less than zero
					if (Math.Round(SpecificWeight, 9) <= 0)
					{
						return Double.NaN;
					}
					
					// Elevation1 is not read here, so the solve does not loop. PressureHead1 reads
					// the stored Pressure1 because Pressure1 is not the solved property in this
					// mode.
					m_Elevation1 = m_PressurePipeSection.CalculateElevation1(PressureHead2, Elevation2, Headloss, PressureHead1);
				}
				return m_Elevation1;
			}
			set
			{
				m_Elevation1 = value;
			}
		}

		public double Elevation2
		{
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.Elevation2)
				{
					// Discharge cannot be equal to or less than zero
					if (Math.Round(Discharge, 9) <= 0)
					{
						return Double.NaN;
					}
					// Specific weight cannot be equal to or less than zero
					if (Math.Round(SpecificWeight, 9) <= 0)
					{
						return Double.NaN;
					}
					// Mirrors Elevation1, with the two ends swapped.
					m_Elevation2 = m_PressurePipeSection.CalculateElevation2(PressureHead1, Elevation1, Headloss, PressureHead2);
				}
				return m_Elevation2;
			}
			set
			{
				m_Elevation2 = value;
			}
		}

		public double Length
		{
			get
			{
                if (WorksheetSolveFor == WorksheetSolveFor.Length)
				{
					// Discharge cannot be equal to or less than zero
					if (Math.Round(Discharge, 9) <= 0)
					{
						return Double.NaN;
					}
					// Specific weight cannot be equal to or less than zero
					if (Math.Round(SpecificWeight, 9) <= 0)
					{
						return Double.NaN;
					}

					// In this mode Headloss comes from the pressure heads and elevations at both
					// ends. FrictionSlope comes from the friction formula using Velocity and
					// roughness, so neither of them reads Length.
					m_Length = m_PressurePipeSection.CalculateLength(Headloss, FrictionSlope);
				}

				// Because && binds tighter than ||, a NaN length returns NaN in every mode. A
				// length that is not positive returns NaN only when Length is not being solved.
				// For example, a solved length of -5 is returned as -5, while a stored -5 becomes
				// NaN.
				if (WorksheetSolveFor != WorksheetSolveFor.Length && Math.Round(m_Length, 9) <= 0 || double.IsNaN(m_Length))
				{
					return Double.NaN;
				}

				return m_Length;
			}
			set
			{
				m_Length = value;
			}
		}

		public double RoughnessCoefficient
		{
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient)
				{
					// Discharge cannot be equal to or less than zero
					if (Math.Round(Discharge, 9) <= 0)
					{
						return Double.NaN;
					}
					// Specific weight cannot be equal to or less than zero
					if (Math.Round(SpecificWeight, 9) <= 0)
					{
						return Double.NaN;
					}

					// FrictionSlope in this mode is the drop in hydraulic grade over Length, so
					// the roughness is backed out from conditions measured at the two ends.
					m_RoughnessCoefficient = m_PressurePipeSection.CalculateRoughnessCoefficient(FrictionSlope, Velocity, HydraulicRadius, FrictionMethod, FrictionFactor, KinematicViscosity);
				}

				// zero roughness coefficients are not allowed
				if ((WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient) && Math.Round(m_RoughnessCoefficient, 9) <= 0)
				{
					return Double.NaN;
				}

				return m_RoughnessCoefficient;
			}
			set
			{
				m_RoughnessCoefficient = value;
			}
		}

		public double Diameter
		{
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.Diameter)
				{
					// Discharge cannot be equal to or less than zero
					if (Math.Round(Discharge, 9) <= 0)
					{
						return Double.NaN;
					}
					// Specific weight cannot be equal to or less than zero
					if (Math.Round(SpecificWeight, 9) <= 0)
					{
						return Double.NaN;
					}

					// FrictionSlope here uses the hydraulic grades and Length and does not need
					// Diameter. The stored Diameter is never read, so FlowArea and HydraulicRadius
					// are not read during this solve.
					m_Diameter = m_PressurePipeSection.CalculateDiameter(Discharge, FrictionSlope, Length, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
					
					
				}

				// Zero diameters are not allowed
				if (WorksheetSolveFor != WorksheetSolveFor.Diameter && (Math.Round(m_Diameter, 9) <= 0 || double.IsNaN(m_Diameter)))
				{
					return Double.NaN;
				}

				return m_Diameter;
			}
			set
			{
				m_Diameter = value;
			}
		}

		public double Discharge
		{
			get
			{
                if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
				{
					// Specific weight cannot be equal to or less than zero
					if (Math.Round(SpecificWeight, 9) <= 0)
					{
						return Double.NaN;
					}
					
					// Velocity in this mode comes from the friction formula (slope, roughness and
					// hydraulic radius), and FlowArea comes from the stored Diameter. Their
					// product gives the discharge.
					m_Discharge = m_PressurePipeSection.CalculateDischarge(Velocity, FlowArea);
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
        /// The stored value is used only when FrictionMethod is Darcy-Weisbach. Any other method
        /// returns the fixed constant below, so the setter has no effect for those methods.
        /// </summary>
        public double SpecificWeight
        {
            get
            {
                // Only Darcy-Weisbach uses the specific weight that was set.
                if (FrictionMethod is DarcyWeisbach)
                {
                    return m_SpecificWeight;
                }
                else // Return nominal specific weight
                {
                    return 0.433543;
                }
            }
            set
            {
                m_SpecificWeight = value;
            }
        }

		public double FrictionSlope
		{
			get
			{
                // Calculate slope from hydraulic grade
                if (WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient || WorksheetSolveFor == WorksheetSolveFor.Diameter || WorksheetSolveFor == WorksheetSolveFor.Discharge)
				{
					// These three modes use the hydraulic-grade form because the friction formula
					// would need the very roughness, diameter or velocity that is unknown.
					return m_PressurePipeSection.CalculateFrictionSlope(HydraulicGrade1, HydraulicGrade2, Length);
				}
                // The remaining modes already know the roughness and the pipe geometry, so the
                // slope comes from the friction formula.
                return m_PressurePipeSection.CalculateFrictionSlope(Velocity, RoughnessCoefficient, HydraulicRadius, FrictionMethod, KinematicViscosity);
			}
		}

		public double FlowArea
		{
			get
			{
				return m_PressurePipeSection.CalculateFlowArea(Diameter);
			}
		}

		public double FrictionFactor
		{
			get
			{
				if (FrictionMethod is DarcyWeisbach)
				{
					return ((DarcyWeisbach)FrictionMethod).SolveForFrictionFactor(Velocity, HydraulicRadius, FrictionSlope, ReynoldsNumber);
				}

				return 0;
			}
		}

		public double ReynoldsNumber
		{
			get
			{
				if (FrictionMethod is DarcyWeisbach)
				{
					return ((DarcyWeisbach)FrictionMethod).SolveForReynoldsNumber(Velocity, HydraulicRadius, KinematicViscosity);
				}

				return 0;
			}
		}

		public double Headloss
		{
			get
			{
				// Calculate headloss from pressure heads and elevations
                if (WorksheetSolveFor != WorksheetSolveFor.Pressure1 && WorksheetSolveFor != WorksheetSolveFor.Pressure2 && WorksheetSolveFor != WorksheetSolveFor.Elevation1 && WorksheetSolveFor != WorksheetSolveFor.Elevation2)
				{
					// When pressures and elevations at both ends are inputs, headloss is the
					// difference in total head between them.
					return m_PressurePipeSection.CalculateHeadloss(PressureHead1, Elevation1, PressureHead2, Elevation2);
				}
                // When a pressure or elevation is the unknown, headloss is taken as Length times
                // FrictionSlope so that it does not depend on that unknown.
                return m_PressurePipeSection.CalculateHeadloss(Length, FrictionSlope);
			}
		}

		public double HydraulicGrade1
		{
			get
			{
				// Reads Pressure1 through its getter, so in Pressure1 mode this triggers the
				// pressure solve.
				return m_PressurePipeSection.CalculateHydraulicGrade(Pressure1, Elevation1, SpecificWeight);
			}
		}

		public double HydraulicGrade2
		{
			get
			{
				return m_PressurePipeSection.CalculateHydraulicGrade(Pressure2, Elevation2, SpecificWeight);
			}
		}

		public double PressureHead1
		{
			get
			{
				return m_PressurePipeSection.CalculatePressureHead(Pressure1, SpecificWeight);
			}
		}

		public double PressureHead2
		{
			get
			{
				return m_PressurePipeSection.CalculatePressureHead(Pressure2, SpecificWeight);
			}
		}

		public double Velocity
		{
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.Discharge)
				{
					// In Discharge mode, velocity comes from the friction relation. In every other
					// mode, velocity is Discharge divided by FlowArea.
					return m_PressurePipeSection.CalculateVelocity(FrictionSlope, RoughnessCoefficient, HydraulicRadius, KinematicViscosity, FrictionMethod);
				}
				return m_PressurePipeSection.CalculateVelocityGivenDischarge(Discharge, FlowArea);
			}
		}

		public double WettedPerimeter
		{
			get
			{
				return m_PressurePipeSection.CalculateWettedPerimeter(Diameter);
			}
		}

		public double HydraulicRadius
		{
			get
			{
				return m_PressurePipeSection.CalculateHydraulicRadiusGivenFlowArea(FlowArea, WettedPerimeter);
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
				m_WorksheetSolveFor = value;
			}
		}

		public IFrictionMethod FrictionMethod
		{
			get
			{
				// Evaluated on every read. The two Darcy-Weisbach choices build a new object each
				// time, and any unlisted value falls back to Manning's.
				switch (SelectedFrictionMethod)
				{
					case SelectedFrictionMethod.Mannings:
						return Mannings.Instance;
					case SelectedFrictionMethod.HazenWilliams:
						return HazenWilliams.Instance;
					case SelectedFrictionMethod.Kutters:
						return Kutters.Instance;
					case SelectedFrictionMethod.DarcyWeisbachColebrookWhite:
						return new DarcyWeisbach(new ColeBrookWhite(true));
					case SelectedFrictionMethod.DarcyWeisbachSwameeJain:
						return new DarcyWeisbach(new SwameeJain(true));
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
