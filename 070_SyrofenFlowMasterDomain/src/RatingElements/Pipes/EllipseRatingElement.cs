using System;
using Syrofen.Domain;
using Syrofen.FlowMaster.Domain;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;

namespace Syrofen.FlowMaster.Domain.RatingElements.Pipes
{
	/// <summary>
	/// Worksheet for a closed elliptical section; each property whose value WorksheetSolveFor names
	/// is computed from the others on read, and every other one returns the stored value.
	/// </summary>
	public class EllipseRatingElement : RatingElementBase
	{
		#region private fields

		/// <summary>
		/// Fraction of the samples that bounds the lower and upper coefficient bands; the
		/// constructor sets it to 0.01, so it stays NaN only if that line is removed.
		/// </summary>
		private double m_UpperLowerThreshold = double.NaN;

		private double m_Discharge;
		private double m_Depth;
		private double m_RoughnessCoefficient;
		private double m_ChannelSlope;
		private double m_Rise;
		private double m_Span;
		private double m_KinematicViscosity;

		/// <summary>
		/// Number of width-height pairs generated when integrating up the shape of the section
		/// </summary>
		private int m_PrecisionSamples;

		/// <summary>
		/// Coefficients generated from the first <see cref="m_PrecisionSamples"/> * <see cref="m_UpperLowerThreshold"/> width-height pairs.
		/// </summary>
		private double[] m_LowerCoefficients;

		/// <summary>
		/// Coefficients generated from all <see cref="m_PrecisionSamples"/> width-height pairs.
		/// </summary>
		private double[] m_MiddleCoefficients;

		/// <summary>
		/// Coefficients generated from the width-height pairs above <see cref="m_PrecisionSamples"/> * (1 - <see cref="m_UpperLowerThreshold"/>).
		/// </summary>
		private double[] m_UpperCoefficients;

		private EllipseSection m_EllipseSection;

		private WorksheetSolveFor m_WorksheetSolveFor;

		private SelectedFrictionMethod m_SelectedFrictionMethod;

		#endregion

		#region constructors
		public EllipseRatingElement()
			: base()
		{
			m_EllipseSection = new EllipseSection();
			
			// With 1000 samples and a 0.01 threshold the lower band covers samples 0 to 10 and the
			// upper band samples 990 to 1000.
			m_PrecisionSamples = 1000;

            // Changing this after any coefficient array is built has no effect, because those
            // arrays are cached on first use.
            m_UpperLowerThreshold = 0.01;
		}
		#endregion
		#region properties

		public double RoughnessCoefficient
		{
			get
			{
				// Full-flow roughness shares this path; Depth reads back as Rise in that mode, so
				// the depth check below passes whenever Rise is positive.
				if (WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient || WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness)
				{
                    // Depth value cannot be greater than ellipse rise value
                    if (Math.Round(Depth, 9) > Math.Round(Rise, 9))
                    {
                        return Double.NaN;
                    }

                    // Rise cannot be zero
                    if (Math.Round(Rise, 9) <= 0)
                    {
                        return Double.NaN;
                    }

                    // Span cannot be zero
                    if (Math.Round(Span, 9) <= 0)
                    {
                        return Double.NaN;
                    }

                    // Depth cannot be zero
                    if (Math.Round(Depth, 9) <= 0)
                    {
                        return Double.NaN;
                    }

                    // Discharge cannot be equal to zero
                    if (Math.Round(Discharge, 9) <= 0)
                    {
                        return Double.NaN;
                    }

					// Velocity and HydraulicRadius are read from Discharge and Depth, which are
					// inputs in this mode, so this does not recurse into itself.
					m_RoughnessCoefficient = m_EllipseSection.CalculateRoughnessCoefficient(ChannelSlope, Velocity, HydraulicRadius, FrictionMethod, FrictionFactor, KinematicViscosity);
				}
				return m_RoughnessCoefficient;
			}
			set
			{
				m_RoughnessCoefficient = value;
			}
		}

		public double ChannelSlope
		{
			get
			{
				// Full-flow slope also lands here; Depth reads back as Rise, so the slope applies
				// to the full section.
				if (WorksheetSolveFor == WorksheetSolveFor.ChannelSlope || WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope)
				{
					// If we are solving for something other than roughness or full flow roughness,
					// make sure there is a positive roughness coefficient to use.
					if ((WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness) || (WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient))
					{
						// If the roughness coefficient has some problem, this slope value will likely have a problem as well.
						if (RoughnessCoefficient <= 0)
						{
							return Double.NaN;
						}
					}

                    // Depth value cannot be greater than ellipse rise value
                    if (Math.Round(Depth, 9) > Math.Round(Rise, 9))
                    {
                        return Double.NaN;
                    }

                    // Rise cannot be zero
                    if (Math.Round(Rise, 9) <= 0)
                    {
                        return Double.NaN;
                    }

                    // Span cannot be zero
                    if (Math.Round(Span, 9) <= 0)
                    {
                        return Double.NaN;
                    }

					// Discharge cannot be equal to or less than zero
					if (Math.Round(Discharge, 9) <= 0)
					{
						return Double.NaN;
					}

					// Depth cannot be zero
					if (Math.Round(Depth, 9) <= 0)
					{
						return Double.NaN;
					}

					m_ChannelSlope = m_EllipseSection.CalculateFrictionSlope(Velocity, RoughnessCoefficient, HydraulicRadius, FrictionMethod, KinematicViscosity);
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
				// Depth is found from the coefficient tables, which are built through the lazy
				// getters on first use.
				if (WorksheetSolveFor == WorksheetSolveFor.NormalDepth)
				{
					// If we are solving for something other than roughness or full flow roughness,
					// make sure there is a positive roughness coefficient to use.
                    if ((WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness) || (WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient))
                    {
                        if (Math.Round(RoughnessCoefficient, 9) <= 0)
                        {
                            return Double.NaN;
                        }
                    }

                    // Rise cannot be zero
                    if (Math.Round(Rise, 9) <= 0)
                    {
                        return Double.NaN;
                    }

                    // Span cannot be zero
                    if (Math.Round(Span, 9) <= 0)
                    {
                        return Double.NaN;
                    }

					// Discharge cannot be equal to or less than zero
					if (Math.Round(Discharge, 9) <= 0)
					{
						return Double.NaN;
					}

					m_Depth = m_EllipseSection.CalculateDepth(RoughnessCoefficient, ChannelSlope, Span, Rise, Discharge, KinematicViscosity, m_UpperLowerThreshold, LowerCoefficients, MiddleCoefficients, UpperCoefficients, FrictionMethod);
				}
				else if (WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity || WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope || WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness)
				{
					m_Depth = Rise;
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
				// Full-flow capacity uses this path with Depth fixed to Rise; Velocity is then
				// taken from the friction method, not from Discharge, which avoids circular reads.
				if (WorksheetSolveFor == WorksheetSolveFor.Discharge || WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity)
				{
					// If we are solving for something other than roughness or full flow roughness,
					// make sure there is a positive roughness coefficient to use.
					if ((WorksheetSolveFor != WorksheetSolveFor.FullFlowRoughness) || (WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient))
					{
						if (Math.Round(RoughnessCoefficient, 9) <= 0)
						{
							return Double.NaN;
						}
					}

                    // Depth value cannot be greater than ellipse rise value
                    if (Math.Round(Depth, 9) > Math.Round(Rise, 9))
                    {
                        return Double.NaN;
                    }

                    // Rise cannot be zero
                    if (Math.Round(Rise, 9) <= 0)
                    {
                        return Double.NaN;
                    }

                    // Span cannot be zero
                    if (Math.Round(Span, 9) <= 0)
                    {
                        return Double.NaN;
                    }

					// Discharge is the area times the velocity, so both come from the same depth.
					m_Discharge = m_EllipseSection.CalculateDischarge(Velocity, FlowArea);
				}
				return m_Discharge;
			}
			set
			{
				m_Discharge = value;
			}
		}

		public double Rise
		{
			get
			{
				return m_Rise;
			}

			set
			{
				m_Rise = value;
				m_LowerCoefficients = null;
				m_MiddleCoefficients = null;
				m_UpperCoefficients = null;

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
				m_LowerCoefficients = null;
				m_MiddleCoefficients = null;
				m_UpperCoefficients = null;

			} 
		}

		public double FlowArea
		{
			get 
			{ 
				return m_EllipseSection.CalculateFlowAreaGivenDepth(Depth, Rise, Span); 
			}
			set
			{
			}
		}

		public double WettedPerimeter
		{
			get 
			{ 
				// Wetted perimeter uses the cached coefficient bands, which are rebuilt after
				// Rise or Span change.
				return m_EllipseSection.CalculateWettedPerimeterGivenCoefficients(Depth, Rise, m_UpperLowerThreshold, LowerCoefficients, MiddleCoefficients, UpperCoefficients); 
			}
			set
			{
			}
		}

		public double TopWidth
		{
			get 
			{
				return m_EllipseSection.CalculateTopWidthGivenDepth(Depth, Rise, Span); 
			}
			set
			{
			}
		}

		public double CriticalDepth
		{
			get 
			{ 
				return m_EllipseSection.CalculateCriticalDepth(Depth, Discharge, TopWidth, Span, Rise); 
			}
			set
			{
			}
		}

		public double PercentFull
		{
			get { return m_EllipseSection.CalculatePercentFull(Depth, Rise); }
			set
			{
			}
		}

		public double CriticalSlope
		{
			get
			{
				// Area, width and perimeter are taken at critical depth, not at the current depth,
				// before the critical slope is solved.
				double area = m_EllipseSection.CalculateFlowAreaGivenDepth(CriticalDepth, Rise, Span);
				double width = m_EllipseSection.CalculateTopWidthGivenDepth(CriticalDepth, Rise, Span);
				double perimeter = m_EllipseSection.CalculateWettedPerimeterGivenCoefficients(CriticalDepth, Rise, m_UpperLowerThreshold, LowerCoefficients, MiddleCoefficients, UpperCoefficients);

				return m_EllipseSection.CalculateCriticalSlope(RoughnessCoefficient, CriticalDepth, Depth, ChannelSlope, FrictionMethod, area, width, perimeter, KinematicViscosity);
			}
			set
			{
			}
		}

		public double Velocity
		{
			get
			{
				// When discharge is the unknown the velocity must come from slope and roughness;
				// any other mode divides the known discharge by the area.
				if (WorksheetSolveFor == WorksheetSolveFor.Discharge || WorksheetSolveFor == WorksheetSolveFor.FullFlowCapacity)
				{
					return m_EllipseSection.CalculateVelocityGivenHydraulicRadius(ChannelSlope, RoughnessCoefficient, HydraulicRadius, KinematicViscosity, FrictionMethod);
				}
				return m_EllipseSection.CalculateVelocityGivenDischarge(Discharge, FlowArea);
			}
			set
			{
			}
		}

		public double VelocityHead
		{
			get 
			{ 
				return m_EllipseSection.CalculateVelocityHead(Velocity); 
			}
			set
			{
			}
		}

		public double SpecificEnergy
		{
			get 
			{ 
				return m_EllipseSection.CalculateSpecificEnergy(Depth, VelocityHead); 
			}
			set
			{
			}
		}

		public double FroudeNumber
		{
			get 
			{ 
				return m_EllipseSection.CalculateFroudeNumberGivenDepth(Depth, Discharge, TopWidth, FlowArea); 
			}
			set
			{
			}
		}

		public double DischargeFull
		{
			get 
			{
				// In full-flow slope and roughness modes the entered discharge already is the
				// full-flow discharge, so it is returned as given.
				if (WorksheetSolveFor == WorksheetSolveFor.FullFlowRoughness || WorksheetSolveFor == WorksheetSolveFor.FullFlowSlope)
				{
					return Discharge;
				}

				return m_EllipseSection.CalculateDischargeFullEllipse(FullFlowArea, Depth, Rise, Span, ChannelSlope, RoughnessCoefficient, FrictionFactor, FrictionMethod, KinematicViscosity, m_UpperLowerThreshold, LowerCoefficients, MiddleCoefficients, UpperCoefficients);
			}
			set
			{
			}
		}

		public double SlopeFull
		{
			get 
			{ 
				// The rise is divided by 12 before it is passed on.
				return m_EllipseSection.CalculateSlopeFull(Rise / 12, FlowArea, WettedPerimeter, DischargeFull, RoughnessCoefficient, KinematicViscosity, FrictionMethod); 
			}
			set
			{
			}
		}

		public double MaxDischarge
		{
			get 
			{ 
				return m_EllipseSection.CalculateMaxDischarge(Rise, Span, ChannelSlope, RoughnessCoefficient, FrictionMethod, KinematicViscosity); 
			}
			set 
			{
			}
		}

		public FlowType FlowType
		{
			get 
			{
				return m_EllipseSection.CalculateFlowTypeGivenFroudeNumber(FroudeNumber, Depth, CriticalDepth); 
			}
			set
			{
			}
		}

		public double FullFlowArea
		{
			get
			{
				return m_EllipseSection.CalculateFullArea(Rise, Span);
			}
		}

		public double HydraulicRadius
		{
			// Gives NaN or infinity when the wetted perimeter is zero, for example at zero depth.
			get { return FlowArea / WettedPerimeter; }
		}

		public IFrictionMethod FrictionMethod
		{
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
						// The flag passed here is false, while the pressure pipe passes true to
						// the same solvers.
						return new DarcyWeisbach(new ColeBrookWhite(false));
					case SelectedFrictionMethod.DarcyWeisbachSwameeJain:
						return new DarcyWeisbach(new SwameeJain(false));
					// Any enum value not listed falls back to Manning's.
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
				// FrictionMethod builds a new Darcy-Weisbach object on every read, so the cast
				// uses a different instance from the type check; this works only because neither
				// keeps state that matters between them.
				if (FrictionMethod is DarcyWeisbach)
				{
					return ((DarcyWeisbach)FrictionMethod).SolveForFrictionFactor(Velocity, HydraulicRadius, ChannelSlope, ReynoldsNumber);
				}
				// Methods other than Darcy-Weisbach have no friction factor, so zero is returned.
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
        /// Built on first read and reset when Rise or Span change; later changes to the sample
        /// settings are not picked up.
        /// </summary>
        private double[] LowerCoefficients
        {
            get
            {
                if (m_LowerCoefficients == null)
                {
                    // The bound is cut toward zero: 1000 * 0.01 gives 10.
                    m_LowerCoefficients = m_EllipseSection.CalculateCoefficientsWithinRange(Rise, Span, 0, (int)(m_PrecisionSamples * m_UpperLowerThreshold), m_PrecisionSamples);
                }
                return m_LowerCoefficients;
            }
        }

        private double[] MiddleCoefficients
        {
            get
            {
                if (m_MiddleCoefficients == null)
                {
                    m_MiddleCoefficients = m_EllipseSection.CalculateCoefficients(Rise, Span, m_PrecisionSamples);
                }
                return m_MiddleCoefficients;
            }
        }

        private double[] UpperCoefficients
        {
            get
            {
                if (m_UpperCoefficients == null)
                {
                    // 1000 * (1 - 0.01) gives 990, so the band covers samples 990 to 1000.
                    m_UpperCoefficients = m_EllipseSection.CalculateCoefficientsWithinRange(Rise, Span, (int)(m_PrecisionSamples * (1 - m_UpperLowerThreshold)), m_PrecisionSamples, m_PrecisionSamples);
                }
                return m_UpperCoefficients;
            }
        }

		#endregion
	}
}
