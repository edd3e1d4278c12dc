/*
 * Solves uniform flow in a rectangular closed box section. The WorksheetSolveFor value picks one
 * unknown: that getter computes it through a BoxSection helper and stores it, while every other
 * input getter returns the value last set. Derived getters such as FlowArea, Velocity,
 * FroudeNumber and CriticalSlope recompute from those properties on every read and ignore
 * assignment. Because the getters call one another, the mode also decides which formula runs.
 * Velocity uses the friction equation only when discharge is the unknown; otherwise it divides
 * Discharge by FlowArea, so the solved property never reads itself. Invalid geometry or flow
 * yields Double.NaN rather than an exception.
 */
namespace Syrofen.FlowMaster.Domain.RatingElements.Pipes
{
    using System;
	using Syrofen.Hydraulics.UniformFlowSections;
	using Syrofen.Hydraulics.FrictionMethods;

	/// <summary>
	/// Holds one worksheet's box inputs. Set Height, BottomWidth, the friction method, viscosity
	/// and the mode before reading the solved property, because unset fields stay 0 and fail the
	/// guards.
	/// </summary>
	public class BoxRatingElement : RatingElementBase
	{
		public BoxRatingElement()
		{
			m_BoxSection = new BoxSection();
		}

		public double RoughnessCoefficient
		{
			get
			{
				// Roughness is back-calculated from the entered slope, depth and discharge, and
				// each failed guard returns NaN without changing the stored value. The comparisons
				// round to 9 decimals so floating residue is ignored: a depth of 1.0000000001
				// against a height of 1.0 rounds equal and passes.
				if (WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient)
				{
					//We cannot have a zero diameter pipe and zero depth in a Worksheet
					if (Math.Round(Depth, 9) > Math.Round(Height, 9))
					{
						return Double.NaN;
					}

					if (Math.Round(Height, 9) <= 0.0)
					{
						return Double.NaN;
					}

					if (Math.Round(Depth, 9) <= 0.0)
					{
						return Double.NaN;
					}
                    
                    if (Math.Round(Discharge, 9) <= 0.0)
                    {
                        return Double.NaN;
                    }
                    
					// Velocity here is Discharge / FlowArea because the mode is not Discharge.
					// FrictionFactor is 0 unless a Darcy–Weisbach method is selected.
					m_RoughnessCoefficient = m_BoxSection.CalculateRoughnessCoefficient(
						ChannelSlope,
						Velocity,
						HydraulicRadius,
						FrictionMethod,
						FrictionFactor,
						m_KinematicViscosity);

                }
                else if (WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness)
                {

                    // Full-flow roughness treats the box as running full, since Depth returns
                    // Height in this mode, so only height and discharge need checking.
                    if (Math.Round(Height, 9) <= 0.0)
                    {
                        return Double.NaN;
                    }

					if (Math.Round(Height, 9) <= 0.0)
					{
						return Double.NaN;
					}

					if (Math.Round(Discharge, 9) <= 0.0)
                    {
                        return Double.NaN;
                    }

                    // The area is taken at Depth, which equals Height here. Velocity uses
                    // DischargeFull, which in this mode returns the entered discharge.
                    double flowArea = m_BoxSection.CalculateFlowAreaGivenDepthGivenBottomWidth(Depth, Height, BottomWidth);
                    double velocity = m_BoxSection.CalculateVelocityGivenDischarge(DischargeFull, flowArea);
                    // The perimeter is evaluated with the depth argument set to Height, which
                    // gives the full-section value.
                    double wettedPerimeter = m_BoxSection.CalculateWettedPerimeterGivenDepthGivenBottomWidth(Height, BottomWidth, Height);

                    double manningsNFullPipe = m_BoxSection.CalculateRoughnessCoefficient(
                        ChannelSlope,
                        velocity,
                        flowArea/wettedPerimeter,
                        FrictionMethod,
                        FrictionFactor,
                        KinematicViscosity);

                    // The result is stored and returned, and each later read in this mode
                    // recomputes it rather than reusing it.
                    m_RoughnessCoefficient = m_BoxSection.CalculateRoughnessCoefficient(
                        ChannelSlope,
                        velocity,
                        flowArea/wettedPerimeter,
                        FrictionMethod,
                        FrictionFactor,
                        KinematicViscosity);
                }

                return m_RoughnessCoefficient;
            }
            set
            {
                // Input value. The getter overwrites it whenever it solves successfully in a
                // roughness mode.
                m_RoughnessCoefficient = value;
            }
        }

		public double ChannelSlope
		{
			get
			{
				// Slope is the unknown: it is the friction slope that carries the entered
				// discharge at the entered depth and roughness.
				if (WorksheetSolveFor == WorksheetSolveFor.ChannelSlope)
				{
					if ((WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness) ||
						(WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient))
					{
						// A roughness that rounds to zero or below gives NaN before any slope
						// formula runs.
						if (Math.Round(RoughnessCoefficient, 9) <= 0.0)
						{
							return Double.NaN;
						}
					}

					//We cannot have a zero diameter pipe and zero depth in a Worksheet
					if (Math.Round(Depth, 9) > Math.Round(Height, 9))
					{
						return Double.NaN;
					}

					if (Math.Round(Height, 9) <= 0.0)
					{
						return Double.NaN;
					}

					if (Math.Round(Discharge, 9) <= 0.0)
					{
						return Double.NaN;
					}

					if (Math.Round(Depth, 9) <= 0.0)
					{
						return Double.NaN;
					}

					// Velocity is Discharge / FlowArea in this mode, so the friction slope matches
					// the entered flow.
					m_ChannelSlope = m_BoxSection.CalculateFrictionSlope(Velocity,
						RoughnessCoefficient,
						HydraulicRadius,
						FrictionMethod, KinematicViscosity);
				}
				else if (WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope)
				{
					if ((WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness) ||
						(WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient))
					{
						if (RoughnessCoefficient <= 0.0)
						{
							return Double.NaN;
						}					
					}

				    if (Math.Round(Discharge, 9) <= 0)
				    {
				        return Double.NaN;
				    }

					//We cannot have a zero diameter pipe and zero depth in a Worksheet
					if (Math.Round(Depth, 9) > Math.Round(Height, 9))
					{
						return Double.NaN;
					}

					if (Math.Round(Height, 9) <= 0.0)
					{
						return Double.NaN;
					}

					// Full-flow slope uses the full box. Depth returns Height here, so FlowArea
					// and WettedPerimeter are full-section values, and DischargeFull returns the
					// entered discharge.
					m_ChannelSlope = m_BoxSection.CalculateSlopeFull(Height,
						FlowArea,
						WettedPerimeter,
						DischargeFull,
						RoughnessCoefficient,                        
						KinematicViscosity,
						FrictionMethod);
				}

				return m_ChannelSlope;
			}
			set
			{
				m_ChannelSlope = value;
			}
		}

		public double Depth
		{
            get
            {
                // Depth is solved from discharge. No depth-above-height check is made here because
                // Depth itself is the output.
                if (WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
                {
                    if ((WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness) ||
                        (WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient))
                    {
                        if (Math.Round(RoughnessCoefficient, 9) <= 0.0)
                        {
                            return Double.NaN;
                        }
                    }

                    if (Math.Round(Height, 9) <= 0.0)
					{
						return Double.NaN;
					}

					if (Math.Round(Discharge, 9) <= 0.0)
					{
						return Double.NaN;
					}

					// TopWidth is passed as the surface width and equals BottomWidth for the
					// vertical walls.
					m_Depth = m_BoxSection.CalculateDepth(
						Height,
						RoughnessCoefficient,
						ChannelSlope,
						TopWidth,
						Discharge, 
						KinematicViscosity, 
						FrictionMethod);

                }
                else if ((WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity) ||
                     (WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope) ||
                     (WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness))
                {
                    // In full-flow modes the box is taken as flowing full, so depth mirrors Height
                    // and the stored depth is overwritten on each read.
                    m_Depth = Height;
                }
                return m_Depth;
			}	
			set
			{
				m_Depth = value;
			}
		}

		public double Discharge
		{
            get
            {
                // Both modes solve for discharge. In FullFlowCapacity, Depth returns Height, so
                // the result is the full-box capacity.
                if ((WorksheetSolveFor == WorksheetSolveFor.Discharge) ||
                    (WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity))
                {
                    if ((WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness) ||
                        (WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient))
                    {
                        if (RoughnessCoefficient <= 0.0)
                        {
                            return Double.NaN;
                        }
                    }

                    //We cannot have a zero diameter pipe and zero depth in a Worksheet
					if (Math.Round(Depth, 9) > Math.Round(Height, 9))
                    {
                        return Double.NaN;
                    }

					if (Math.Round(Height, 9) <= 0.0)
                    {
                        return Double.NaN;
                    }

                    // Velocity comes from the friction equation in these modes, so discharge is
                    // that friction velocity times the flow area.
                    m_Discharge = m_BoxSection.CalculateDischarge(Velocity, FlowArea);
    
                }
                return m_Discharge;

            }
			set
			{
				m_Discharge = value;
			}
		}

		public double Height
		{
			get
			{
				return m_Height;
			}
			set
			{
				m_Height = value;
			}
		}

		public double BottomWidth
		{
			get
			{
                // Bottom width is solved from roughness, slope, depth and discharge. FlowArea and
                // the other derived getters then use the solved width.
                if (WorksheetSolveFor == WorksheetSolveFor.BottomWidth)
				{
                    if ((WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness) ||
                        (WorksheetSolveFor != Domain.WorksheetSolveFor.RoughnessCoefficient))
                    {
                        if (Math.Round(RoughnessCoefficient, 9) <= 0.0)
                        {
                            return Double.NaN;
                        }
                    }

					//We cannot have a zero diameter pipe and zero depth in a Worksheet
					if (Math.Round(Depth, 9) > Math.Round(Height, 9))
					{
						return Double.NaN;
					}

					if (Math.Round(Height, 9) <= 0.0)
					{
						return Double.NaN;
					}

					if (Math.Round(Discharge, 9) <= 0.0)
					{
                        return Double.NaN;
					}

					m_BottomWidth = m_BoxSection.CalculateBottomWidth(RoughnessCoefficient,
						ChannelSlope,
						Depth,
						Discharge,
						KinematicViscosity,
						FrictionMethod);
				}

				return m_BottomWidth;
			}
			set
			{
				m_BottomWidth = value;
			}
		}

		public double FlowArea
		{
			get
			{
				// A depth above the crown is capped to the full rectangle. For example, width 2,
				// height 1.5 and depth 2 give 2 × 1.5 = 3.
				if (Depth > Height)
				{
					return BottomWidth * Height;
				}

				return m_BoxSection.CalculateFlowAreaGivenDepthGivenBottomWidth(Depth, Height, BottomWidth);
			}
			// Assignments are ignored, and the area is always recomputed from Depth, Height and
			// BottomWidth.
			set
			{
			}
		}

		public double WettedPerimeter
		{
			get
			{
				return m_BoxSection.CalculateWettedPerimeterGivenDepthGivenBottomWidth(Depth, BottomWidth, Height);
				
			}
			set
			{
			}
		}

		public double TopWidth
		{
			get
			{
				// Vertical walls make the water-surface width equal the bottom width at every
				// depth.
				return BottomWidth;
			}
			set
			{
			}
		}

		public double CriticalDepth
		{
			get
			{
				return m_BoxSection.CalculateCriticalDepth(Depth, Discharge, TopWidth, Height);
			}
			set
			{
			}
		}

		public double PercentFull
		{
            get
            {
                return m_BoxSection.CalculatePercentFull(Depth, Height);
            }
			set
			{

			}
		}

		public double CriticalSlope
		{
			get
			{
				// Area and perimeter are evaluated at critical depth, not normal depth, before the
				// critical slope is computed.
				double wettedPerimeterCritical = m_BoxSection.CalculateWettedPerimeterGivenDepthGivenBottomWidth(CriticalDepth, BottomWidth, Height);
				double flowAreaCritical = m_BoxSection.CalculateFlowAreaGivenDepthGivenBottomWidth(CriticalDepth, Height, BottomWidth);

				return m_BoxSection.CalculateCriticalSlope(RoughnessCoefficient,
					CriticalDepth,
					Depth,
					ChannelSlope,
					FrictionMethod,
					flowAreaCritical,
					TopWidth,
					wettedPerimeterCritical,
					KinematicViscosity);              
			}
			set
			{
			}
		}

		public double Velocity
		{
			get
			{
                // When discharge is the unknown, velocity comes from slope, roughness and
                // hydraulic radius. Any other mode derives it from the known discharge, so
                // Discharge and Velocity never call each other in a loop.
                if ((WorksheetSolveFor == WorksheetSolveFor.Discharge) ||
                    (WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity))
                {
                    return m_BoxSection.CalculateVelocityGivenHydraulicRadius(ChannelSlope,
                        RoughnessCoefficient,
                        HydraulicRadius,
                        KinematicViscosity,
                        FrictionMethod);
                }
                
                return m_BoxSection.CalculateVelocityGivenDischarge(Discharge,
                    FlowArea);
			}
			set
			{
			}
		}

		public double VelocityHead
		{
			get
			{
				return m_BoxSection.CalculateVelocityHead(Velocity);
			}
			set
			{

			}
		}

		public double SpecificEnergy
		{
			get
			{
				return m_BoxSection.CalculateSpecificEnergy(Depth, VelocityHead);
			}
			set
			{
			}
		}

		/// <summary>
		/// Ratio of inertial forces to gravity.
		/// </summary>
		public double FroudeNumber
		{
			get
			{
				return m_BoxSection.CalculateFroudeNumberGivenDepth(Depth, Discharge, TopWidth,
					FlowArea);
			}
			set
			{
			}
		}

		public double DischargeFull
		{
			get
			{
                // In these two modes the entered discharge is treated as the full-flow discharge
                // and returned directly.
                if ((WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness) ||
                    (WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope))
                {
                    return m_Discharge;
                }

				// The full section is a closed rectangle. For example, height 1 and width 2 give
				// area 2 and perimeter 2 × (1 + 2) = 6, so the hydraulic radius is 1/3.
				double flowAreaFull = Height * TopWidth;
				double wettedPerimeterFull = 2.0 * (Height + TopWidth);

				return m_BoxSection.CalculateDischargeFull(Height, flowAreaFull, wettedPerimeterFull, ChannelSlope, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
			}
			set
			{
			}
		}

		public double SlopeFull
		{
            get
            {
                // Uses the same closed-rectangle full area and perimeter as DischargeFull to find
                // the slope that carries DischargeFull when the box is full.
                return m_BoxSection.CalculateSlopeFull(Height, Height * TopWidth, 2.0 * (Height + TopWidth), DischargeFull, RoughnessCoefficient, KinematicViscosity, FrictionMethod);
            }
			set
			{
			}
		}

		public FlowType FlowType
		{
			get
			{
				return m_BoxSection.CalculateFlowTypeGivenFroudeNumber(FroudeNumber, Depth, CriticalDepth);
			}
            set
            {
            }
		}

		public double HydraulicRadius
		{
            get
            {
                // This is plain double division, so a zero perimeter yields infinity or NaN rather
                // than an exception.
                return FlowArea / WettedPerimeter;
            }
        }

        public IFrictionMethod FrictionMethod
        {
            get
            {
                // The Darcy–Weisbach variants are constructed anew on each read, while the other
                // methods return shared instances. An unrecognized value falls back to Manning's.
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

		public double FrictionFactor
		{
            get
            {
                // Only Darcy–Weisbach solves a friction factor, from velocity, hydraulic radius,
                // slope and Reynolds number. Other methods report 0.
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

		public double ReynoldsNumber
		{
            get
            {
                // The Reynolds number is computed only for Darcy–Weisbach; other methods report 0.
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

		/// <summary>
		/// The backing fields hold the entered inputs and, for the mode's unknown, the last solved
		/// value.
		/// </summary>
		double m_Discharge;
		double m_Depth;
		double m_RoughnessCoefficient;
		double m_ChannelSlope;
		double m_BottomWidth;
		double m_Height;
		double m_KinematicViscosity;
		BoxSection m_BoxSection;
		SelectedFrictionMethod m_SelectedFrictionMethod;
		WorksheetSolveFor m_WorksheetSolveFor;
	}
}
