/*
 * Solves uniform flow in a circular pipe. WorksheetSolveFor picks which property is the unknown;
 * that getter computes and stores it through a CircularSection helper, and every other input
 * returns its stored value. Geometry derives from Diameter and NormalDepth through the private
 * Theta angle, which feeds FlowArea and WettedPerimeter and hence HydraulicRadius. Full-flow modes
 * fix NormalDepth at Diameter. Invalid inputs return Double.NaN rather than throwing.
 */
namespace Syrofen.FlowMaster.Domain.RatingElements.Pipes
{
	using System;
	using Syrofen.Hydraulics.UniformFlowSections;
	using Syrofen.Hydraulics.FrictionMethods;

	public class CircularRatingElement : RatingElementBase
	{
		public CircularRatingElement()
		{
			m_CircularSection = new CircularSection();
		}
		
		#region Members

		/// <summary>
		/// Percent roughness for open channel.
		/// </summary>
		public double RoughnessCoefficient
		{
			get
			{
                // Both roughness modes share one path. In FullFlowRoughness, NormalDepth returns
                // Diameter, so the depth checks pass for any positive diameter and the pipe is
                // treated as full.
                if ((WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient) || (WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness))
				{
					//We cannot have a zero diameter pipe and zero depth in a Worksheet
					if (Math.Round(Diameter, 9) <= 0.0)
					{
						return Double.NaN;
					}

					if (Math.Round(NormalDepth, 9) <= 0.0)
					{
						return Double.NaN;
					}

					if (Math.Round(NormalDepth, 9) > Math.Round(Diameter, 9))
					{
						return Double.NaN;
					}

					if (Math.Round(Discharge, 9) <= 0.0)
					{
						return Double.NaN;
					}

					// Velocity is Discharge / FlowArea here, so the roughness found is the one
					// that carries the entered discharge.
					m_Roughness = m_CircularSection.CalculateRoughnessCoefficient(
						ChannelSlope,
						Velocity,
						HydraulicRadius,
						FrictionMethod, 
						FrictionFactor,
						KinematicViscosity);
				}
				return m_Roughness;
			}
			set
			{
				m_Roughness = value;
			}
		}

		/// <summary>
		/// Steepness of channel bottom measured by normal depth of water in channel.
		/// </summary>
		public double ChannelSlope
		{
			get
			{
				// These are the slope modes. The guards round to 9 decimals, so residue such as
				// 1e-12 counts as zero.
				if ((WorksheetSolveFor == WorksheetSolveFor.ChannelSlope) || (WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope))
				{
					//We cannot have a zero diameter pipe and zero depth in a Worksheet
					if (Math.Round(Diameter, 9) <= 0.0)
					{
						return Double.NaN;
					}

                    if (Math.Round(Discharge, 9) <= 0.0)
					{
						return Double.NaN;
					}

					if (Math.Round(Discharge, 9) == 0.0 && WorksheetSolveFor == Domain.WorksheetSolveFor.FullFlowSlope)
					{
						return Double.NaN;
					}

					// The depth check applies only to ChannelSlope because in FullFlowSlope
					// NormalDepth returns Diameter, which has already been checked as positive.
					if (Math.Round(NormalDepth, 9) <= 0.0 && WorksheetSolveFor == Domain.WorksheetSolveFor.ChannelSlope)
					{
						return Double.NaN;
					}

					if (Math.Round(NormalDepth, 9) > Math.Round(Diameter, 9))
					{
						return Double.NaN;
					}

					m_ChannelSlope = m_CircularSection.CalculateFrictionSlope(Velocity, RoughnessCoefficient, HydraulicRadius, FrictionMethod, KinematicViscosity);
				}
				return m_ChannelSlope;
			}
			set
			{
				m_ChannelSlope = value;
			}
		}

		/// <summary>
		/// Measurement of open channel water depth.
		/// </summary>
		public double NormalDepth
		{
			get
			{
				// Depth is solved from roughness, slope, diameter and discharge. There is no depth
				// guard because depth is the output.
				if (WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
				{
					if (Math.Round(Discharge, 9) <= 0.0)
					{
						return Double.NaN;
					}
					
					m_Depth = m_CircularSection.CalculateDepth(RoughnessCoefficient,
							ChannelSlope,
							Diameter,
							Discharge,
							KinematicViscosity,
							FrictionMethod);

				}
				else if( (WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity) 
					|| (WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope) 
					|| (WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness) 
					|| (WorksheetSolveFor == WorksheetSolveFor.FullFlowDiameter) )
				{
					// Full-flow modes, including FullFlowDiameter, treat the pipe as flowing full
					// and overwrite the stored depth with Diameter on each read.
					m_Depth = Diameter;
				}

				return m_Depth;
			}
			set
			{
				m_Depth = value;
			}
		}

		/// <summary>
		/// Diameter of the open channel.
		/// </summary>
		public double Diameter
		{
			get
			{
				if (WorksheetSolveFor == WorksheetSolveFor.Diameter)
				{
					if (Math.Round(Discharge, 9) <= 0.0)
					{
						return Double.NaN;
					}
					// Solving the diameter for a part-full pipe reads the stored NormalDepth,
					// which stays an input in this mode.
					m_Diameter = m_CircularSection.CalculateDiameter(
                        RoughnessCoefficient,
						ChannelSlope,
						NormalDepth,
						Discharge,
						KinematicViscosity,
						FrictionMethod);
				}
				else if (WorksheetSolveFor == WorksheetSolveFor.FullFlowDiameter)
				{
					if (Math.Round(Discharge, 9) <= 0.0)
					{
						return Double.NaN;
					}

					// The full-flow formula takes no depth. This matters because NormalDepth
					// returns Diameter in this mode, and reading it here would recurse.
					m_Diameter = m_CircularSection.CalculateFullFlowDiameter(
						RoughnessCoefficient,
						ChannelSlope,
						Discharge,
						KinematicViscosity,
						FrictionMethod);
				}
				return m_Diameter;
			}
			set
			{
				m_Diameter = value;
			}
		}

		/// <summary>
		/// Quantity of water flowing past a point in the open channel during a certain period of time.
		/// </summary>
		public double Discharge
		{
			get
			{
				// In FullFlowCapacity, NormalDepth equals Diameter, so the result is the full-pipe
				// capacity.
				if ((WorksheetSolveFor == WorksheetSolveFor.Discharge)
					|| (WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity))
				{
					//We cannot have a zero diameter pipe and zero depth in a Worksheet
					if (Math.Round(Diameter, 9) <= 0.0)
					{
						return Double.NaN;
					}

					if (Math.Round(NormalDepth, 9) <= 0.0)
					{
						return Double.NaN;
					}

					if (Math.Round(NormalDepth, 9) > Math.Round(Diameter, 9) )
					{
						return Double.NaN;
					}

					// Velocity comes from the friction equation in these modes, so discharge is
					// that velocity times the flow area.
					m_Discharge = m_CircularSection.CalculateDischarge(Velocity, FlowArea);
				}
				return m_Discharge;
			}
			set
			{
				m_Discharge = value;
			}
		}

		public double FlowArea
		{
            get
            {
                // The area is computed from Diameter and the angle Theta, so it follows both the
                // diameter and depth getters.
                return m_CircularSection.CalculateFlowArea(Diameter, Theta);
            }
			
			set
			{
			}
		}

		public double WettedPerimeter
		{
			get
			{
				m_WettedPerimeter = m_CircularSection.CalculateWettedPerimeter(Theta, Diameter);
				return m_WettedPerimeter;
			}
			set
			{
			}
		}

		public double TopWidth
		{
			get
			{
				return m_CircularSection.CalculateTopWidth(NormalDepth, Diameter);
			}
			set
			{
			}
		}

		/// <summary>
		/// Average speed of water in the open channel.
		/// </summary>
		public double Velocity
		{
            get
            {
                // Friction velocity is used only when discharge is the unknown; otherwise velocity
                // is Discharge / FlowArea, so Velocity and Discharge never call each other in a
                // cycle.
                if ((WorksheetSolveFor == WorksheetSolveFor.Discharge)
                    || (WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity))
                {
                    return m_CircularSection.CalculateVelocityGivenHydraulicRadius(ChannelSlope, RoughnessCoefficient, 
                        HydraulicRadius, KinematicViscosity, FrictionMethod);
                }

                return m_CircularSection.CalculateVelocityGivenDischarge(Discharge, FlowArea);
            }
			set
			{
			}
		}

		/// <summary>
		/// Uniform kinematic viscosity.
		/// </summary>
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
		/// Resistance to flow offered by water flowing over the surface of boundaries.
		/// </summary>
		public double FrictionFactor
		{
			get
			{
                // The friction factor is solved only for Darcy–Weisbach. Other methods report 0,
                // and the roughness formula then receives 0.
                if (FrictionMethod is DarcyWeisbach)
                {
                    return ((DarcyWeisbach)FrictionMethod).SolveForFrictionFactor(Velocity, HydraulicRadius, ChannelSlope, ReynoldsNumber);
                }
                else
                {
                    return 0;
                }
			}
        }

		/// <summary>
		/// Ratio of inertial forces to viscous forces.
		/// </summary>
		public double ReynoldsNumber
		{
            get
            {
                if (FrictionMethod is DarcyWeisbach)
                {
                    return ((DarcyWeisbach)FrictionMethod).SolveForReynoldsNumber(Velocity, HydraulicRadius, KinematicViscosity);
                }
                else
                {
                    return 0;
                }
			}
		}

		/// <summary>
		/// Offered resistance to water flow.
		/// </summary>
		public IFrictionMethod FrictionMethod
		{
			get
			{
				// The Darcy–Weisbach variants are built new on each read. An unknown selection
				// falls back to Manning's.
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

		#endregion
		
		#region Private Members

		/// <summary>
		/// This angle is derived from diameter and normal depth. FlowArea and WettedPerimeter both
		/// start from it, so it tracks whichever of those two is being solved.
		/// </summary>
		private double Theta
		{
			get
			{
				return m_CircularSection.CalculateTheta(Diameter, NormalDepth);
			}
		}
		
		private double HydraulicRadius
		{
            get
            {
                // Hydraulic radius from area and perimeter, each recomputed on this read.
                return m_CircularSection.CalculateHydraulicRadiusGivenFlowArea(FlowArea, WettedPerimeter);
            }
		}
		
		#endregion
		
		/// <summary>
		/// The backing fields hold the entered inputs and, for the mode's unknown, the last solved
		/// value.
		/// </summary>
		double m_Roughness;
		double m_ChannelSlope;
		double m_Depth;
		double m_Diameter;
		double m_Discharge;
		double m_KinematicViscosity;
		double m_WettedPerimeter;
		SelectedFrictionMethod m_SelectedFrictionMethod;
		WorksheetSolveFor m_WorksheetSolveFor;
		CircularSection m_CircularSection;
	}
}
