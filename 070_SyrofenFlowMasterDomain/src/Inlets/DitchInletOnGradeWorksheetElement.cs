/*
 * Models a grate inlet in a trapezoidal ditch on grade as a worksheet element whose inputs and
 * results all live in fields of its manager, keyed by Id. Each numeric property keeps a
 * NaN-initialised cache. A getter either loads an input from the manager or computes a result from
 * other properties, using a trapezoidal-section calculator and a channel-on-grade calculator, then
 * stores it through its own setter so the manager copy is updated too. Reading one result pulls in
 * everything it depends on, starting from the normal depth found by Manning's equation.
 * WorksheetSolveFor picks whether Efficiency or GrateLength is the solved result, and Solve reads
 * every result so all of them get persisted.
 */
using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

using Syrofen.Hydraulics;
using Syrofen.Hydraulics.InletElements;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;

using Syrofen.FlowMaster.Domain.RatingElements;

namespace Syrofen.FlowMaster.Domain.Inlets
{
	/// <summary>
	/// A cached value stays until a setter overwrites it. Nothing in this class resets a cache to
	/// NaN, so changing an input through its setter does not by itself clear results that were
	/// already computed from the old input.
	/// </summary>
	public class DitchInletOnGradeWorksheetElement : WorksheetElement
	{
		/// <summary>
		/// Every property casts Manager to DitchInletOnGradeWorksheetElementManager, so the manager
		/// passed here must be of that type or the first property read throws an
		/// InvalidCastException.
		/// </summary>
		public DitchInletOnGradeWorksheetElement( int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker ) : base( id, manager, dataBroker ) 
		{ }

		#region Overridden Methods

		/// <summary>
		/// Reads each result property once and discards the value; what matters is the side effect
		/// of each getter computing its value and writing it to the manager. Efficiency comes first
		/// so its input checks run before the rest of the chain. In GrateLength mode, the
		/// GrateLength read makes the equivalent checks. Any exception from a check propagates out
		/// of Solve.
		/// </summary>
		public override void Solve() 
		{
			double tempDouble = Efficiency;
			tempDouble = GrateLength;
			tempDouble = InterceptedFlow;
			tempDouble = BypassFlow;
			tempDouble = FlowArea;
			tempDouble = WettedPerimeter;
			tempDouble = TopWidth;
			tempDouble = Velocity;
			tempDouble = SplashOverVelocity;
			tempDouble = FrontalFlowFactor;
			tempDouble = SideFlowFactor;
			tempDouble = GrateFlowRatio;
			tempDouble = ActiveGrateLength;
			tempDouble = CriticalDepth;
			tempDouble = CriticalSlope;
			tempDouble = FroudeNumber;
			// FlowType has no cache; every read reclassifies the flow and stores the label again.
			string tempString = FlowType;
			tempDouble = SpecificEnergy;
			tempDouble = VelocityHead;
			// FlowArea already read Depth above, so this read only returns the cached normal
			// depth.
			tempDouble = Depth;

			// Only a warning: the message is set when the grate length, solved or entered, is
			// above 4.5, and all computed values stay in place.
			if ( GrateLength > 4.5 )
			{
				CalculationMessages = TextManager.Current[ "fmGrateLengthShouldBeReasonable" ];
			}
		}

		/// <summary>
		/// NaN means the value has not yet been read from the manager; the getter fills it on first
		/// use.
		/// </summary>
		private double m_RoughnessCoefficient		= Double.NaN;
		/// <summary>
		/// Manning's n, used by Depth and CriticalSlope. The setter updates both the cache and the
		/// stored field, so later reads skip the manager.
		/// </summary>
		public double RoughnessCoefficient 
		{
			get 
			{
				if ( Double.IsNaN( m_RoughnessCoefficient ) ) 
				{
					m_RoughnessCoefficient = (double)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).RoughnessCoefficientField.GetValue( Id );
				}
				return m_RoughnessCoefficient;
			}
			set 
			{
				m_RoughnessCoefficient = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).RoughnessCoefficientField.SetValue( Id, value );
			}
		}

		private double m_Slope = Double.NaN;
		public double Slope 
		{
			get 
			{
				if ( Double.IsNaN( m_Slope ) ) 
				{
					m_Slope = (double)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).SlopeField.GetValue( Id );
				}
				return m_Slope;
			}
			set 
			{
				m_Slope = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).SlopeField.SetValue( Id, value );
			}
		}

		/// <summary>
		/// Side slopes feed every section calculation. When solving, at least one of the two must
		/// be positive: left 0 with right 3 passes, while both at 0 throws.
		/// </summary>
		private double m_LeftSideSlope = Double.NaN;
		public double LeftSideSlope 
		{
			get 
			{
				if ( Double.IsNaN( m_LeftSideSlope ) ) 
				{
					m_LeftSideSlope = (double)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).LeftSideSlopeField.GetValue( Id );
				}
				return m_LeftSideSlope;
			}
			set 
			{
				m_LeftSideSlope = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).LeftSideSlopeField.SetValue( Id, value );
			}
		}

		private double m_RightSideSlope = Double.NaN;
		public double RightSideSlope 
		{
			get 
			{
				if ( Double.IsNaN( m_RightSideSlope ) ) 
				{
					m_RightSideSlope = (double)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).RightSideSlopeField.GetValue( Id );
				}
				return m_RightSideSlope;
			}
			set 
			{
				m_RightSideSlope = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).RightSideSlopeField.SetValue( Id, value );
			}
		}

		/// <summary>
		/// A bottom width of zero turns off the grate-width-versus-bottom-width checks, because
		/// each of them also requires BottomWidth &gt; 0.
		/// </summary>
		private double m_BottomWidth = Double.NaN;
		public double BottomWidth 
		{
			get 
			{
				if ( Double.IsNaN( m_BottomWidth ) ) 
				{
					m_BottomWidth = (double)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).BottomWidthField.GetValue( Id );
				}
				return m_BottomWidth;
			}
			set 
			{
				m_BottomWidth = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).BottomWidthField.SetValue( Id, value );
			}
		}

		private double m_Discharge = Double.NaN;
		public double Discharge 
		{
			get 
			{
				if ( Double.IsNaN( m_Discharge ) ) 
				{
					m_Discharge = (double)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).DischargeField.GetValue( Id );
				}
				return m_Discharge;
			}
			set 
			{
				m_Discharge = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).DischargeField.SetValue( Id, value );
			}
		}

		private double m_Efficiency = Double.NaN;
		/// <summary>
		/// Whether this is a result or an input depends on WorksheetSolveFor. When solved, it
		/// combines the frontal and side flow factors with the grate flow ratio. Reading those
		/// factors pulls in Velocity, SplashOverVelocity and ActiveGrateLength, which in turn read
		/// the entered GrateLength.
		/// </summary>
		public double Efficiency 
		{
			get 
			{
				if ( Double.IsNaN( m_Efficiency ) ) 
				{
					if ( WorksheetSolveFor == WorksheetSolveFor.Efficiency )
					{
						// The checks run in this order, and the first one that fails throws with a
						// localised message. Because each check reads its property, it also
						// triggers that property's own load-time checks.
						if ( Discharge <= 0 ) { throw new Exception( TextManager.Current[ "fmDischargeMustBeGreaterThanZero" ] ); }
						if ( WorksheetSolveFor != WorksheetSolveFor.GrateLength && GrateLength <= 0 ) { throw new Exception( TextManager.Current[ "fmGrateLengthMustBeGreaterThanZero" ] ); }
						if ( GrateWidth <= 0 ) { throw new Exception( TextManager.Current[ "fmGrateWidthMustBeGreaterThanZero" ] ); }
						if ( GrateWidth > BottomWidth && BottomWidth > 0 ) { throw new Exception( TextManager.Current[ "fmGrateWidthExceedsDitchWidth" ] ); }
						if ( LeftSideSlope <= 0 && RightSideSlope <= 0 ) { throw new Exception( TextManager.Current[ "fmOneSideSlopeMustBeGreaterThanZero" ] ); }

						// The chained assignment sets the cache first, then passes the same value
						// through the setter so the manager field is written as well.
						Efficiency = m_Efficiency = m_DitchInletOnGradeCalculator.CalculateEfficiency( FrontalFlowFactor, SideFlowFactor, GrateFlowRatio, GrateFlowOption );
					}
					else
					{
						// In input mode the stored value is returned as-is, with no range check
						// here; the GrateLength solve rejects values of zero or below.
						m_Efficiency = (double)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).EfficiencyField.GetValue( Id );
					}
				}
				return m_Efficiency;
			}
			set 
			{
				m_Efficiency = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).EfficiencyField.SetValue( Id, value );
			}
		}

		private double m_GrateWidth = Double.NaN;
		public double GrateWidth 
		{
			get 
			{
				if ( Double.IsNaN( m_GrateWidth ) ) 
				{
					m_GrateWidth = (double)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).GrateWidthField.GetValue( Id );

					// Reading GrateWidth here returns the value just cached, so it does not loop.
					// If this throws, the cache stays set, so the check runs only on the first
					// read after loading.
					if ( GrateWidth > BottomWidth && BottomWidth > 0 ) { throw new Exception( TextManager.Current[ "fmGrateWidthExceedsBottomWidth" ] ); }
				}
				return m_GrateWidth;
			}
			set 
			{
				m_GrateWidth = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).GrateWidthField.SetValue( Id, value );
			}
		}

		private double m_GrateLength = Double.NaN;
		/// <summary>
		/// Mirrors Efficiency: it is solved when WorksheetSolveFor is GrateLength and is an input
		/// otherwise. The length calculation reads Velocity, GrateFlowRatio and RoadCrossSlope, and
		/// none of these reads GrateLength, so solving for it does not recurse into itself.
		/// </summary>
		public double GrateLength 
		{
			get 
			{
				if ( Double.IsNaN( m_GrateLength ) ) 
				{
					if ( WorksheetSolveFor == WorksheetSolveFor.GrateLength )
					{
						if ( Discharge <= 0 ) { throw new Exception( TextManager.Current[ "fmDischargeMustBeGreaterThanZero" ] ); }
						if ( WorksheetSolveFor != WorksheetSolveFor.Efficiency && Efficiency <= 0 ) { throw new Exception( TextManager.Current[ "fmEfficiencyMustBeGreaterThanZero" ] ); }
						if ( GrateWidth <= 0 ) { throw new Exception( TextManager.Current[ "fmGrateWidthMustBeGreaterThanZero" ] ); }
						if ( GrateWidth > BottomWidth && BottomWidth > 0 ) { throw new Exception( TextManager.Current[ "fmGrateWidthExceedsDitchWidth" ] ); }
						if ( LeftSideSlope <= 0 && RightSideSlope <= 0 ) { throw new Exception( TextManager.Current[ "fmOneSideSlopeMustBeGreaterThanZero" ] ); }

						// Efficiency here is the entered value. Clogging is range-checked on this
						// read, and Velocity triggers the normal-depth solve if it has not run
						// yet.
						GrateLength = m_GrateLength = m_DitchInletOnGradeCalculator.CalculateLength( CalcOptions.CALTRANS_NeglectGutterCrossSlopeForSideFlow, Efficiency, Clogging, GrateFlowRatio, RoadCrossSlope, Velocity, GrateType, GrateFlowOption );
					}
					else
					{
						m_GrateLength = (double)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).GrateLengthField.GetValue( Id );
					}
				}
				return m_GrateLength;
			}
			set 
			{
				m_GrateLength = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).GrateLengthField.SetValue( Id, value );
			}
		}

		/// <summary>
		/// GrateType is not cached, so each read goes to the manager. A new grate type applies to
		/// the next computation that reads it, but SplashOverVelocity and GrateLength keep any
		/// value already cached.
		/// </summary>
		public GrateType GrateType 
		{
			get 
			{
				return (GrateType)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).GrateTypeField.GetValue( Id );
			}
			set 
			{
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).GrateTypeField.SetValue( Id, value );
			}
		}

		/// <summary>
		/// GrateFlowOption is also read uncached from the manager on every access, and it is passed
		/// to both the efficiency and the length calculations.
		/// </summary>
		public GrateFlowOption GrateFlowOption 
		{
			get 
			{
				return (GrateFlowOption)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).GrateFlowOptionField.GetValue( Id );
			}
			set 
			{
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).GrateFlowOptionField.SetValue( Id, value );
			}
		}

		private double m_Clogging = Double.NaN;
		public double Clogging 
		{
			get 
			{
				if ( Double.IsNaN( m_Clogging ) ) 
				{
					m_Clogging = (double)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).CloggingField.GetValue( Id );
					// Clogging is held as a fraction from 0 up to but not including 1.0: 0.25
					// passes, while 1.0 or -0.1 throws. The cache is reset to NaN before throwing,
					// so the next read fetches and checks the stored value again.
					if ( m_Clogging >= 1.0 || m_Clogging < 0 ) { m_Clogging = Double.NaN; throw new Exception( TextManager.Current[ "fmCloggingPercentageMustBeBetween0And100" ] ); }
				}
				return m_Clogging;
			}
			set 
			{
				m_Clogging = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).CloggingField.SetValue( Id, value );
			}
		}

		private double m_InterceptedFlow = Double.NaN;
		public double InterceptedFlow 
		{
			get 
			{
				if ( Double.IsNaN( m_InterceptedFlow ) ) 
				{
					// Derived from Efficiency and Discharge. In Efficiency mode, this read runs
					// the whole efficiency chain if it has not run yet.
					InterceptedFlow = m_DitchInletOnGradeCalculator.CalculateInterceptedFlow( Efficiency, Discharge );
				}
				return m_InterceptedFlow;
			}
			set 
			{
				m_InterceptedFlow = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).InterceptedFlowField.SetValue( Id, value );
			}
		}

		private double m_BypassFlow = Double.NaN;
		public double BypassFlow 
		{
			get 
			{
				if ( Double.IsNaN( m_BypassFlow ) ) 
				{
					// Uses the InterceptedFlow property, so bypass and intercepted flow are both
					// based on the same Discharge value.
					BypassFlow = m_DitchInletOnGradeCalculator.CalculateBypassFlow( Discharge, InterceptedFlow );
				}
				return m_BypassFlow;
			}
			set 
			{
				m_BypassFlow = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).BypassFlowField.SetValue( Id, value );
			}
		}

		private double m_FlowArea = Double.NaN;
		public double FlowArea 
		{
			get 
			{
				if ( Double.IsNaN( m_FlowArea ) ) 
				{
					// Section geometry at normal depth. Reading Depth here runs the Manning's
					// depth solve on first use; WettedPerimeter and TopWidth follow the same
					// pattern.
					FlowArea = m_TrapezoidalSectionCalculator.CalculateFlowArea( Depth, BottomWidth, LeftSideSlope, RightSideSlope );
				}
				return m_FlowArea;
			}
			set 
			{
				m_FlowArea = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).FlowAreaField.SetValue( Id, value );
			}
		}

		private double m_WettedPerimeter = Double.NaN;
		public double WettedPerimeter 
		{
			get 
			{
				if ( Double.IsNaN( m_WettedPerimeter ) ) 
				{
					WettedPerimeter = m_TrapezoidalSectionCalculator.CalculateWettedPerimeter( Depth, BottomWidth, LeftSideSlope, RightSideSlope );
				}
				return m_WettedPerimeter;
			}
			set 
			{
				m_WettedPerimeter = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).WettedPerimeterField.SetValue( Id, value );
			}
		}

		private double m_TopWidth = Double.NaN;
		public double TopWidth 
		{
			get 
			{
				if ( Double.IsNaN( m_TopWidth ) ) 
				{
					TopWidth = m_TrapezoidalSectionCalculator.CalculateTopWidth( Depth, BottomWidth, LeftSideSlope, RightSideSlope );
				}
				return m_TopWidth;
			}
			set 
			{
				m_TopWidth = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).TopWidthField.SetValue( Id, value );
			}
		}

		private double m_Velocity = Double.NaN;
		public double Velocity 
		{
			get 
			{
				if ( Double.IsNaN( m_Velocity ) ) 
				{
					// Mean velocity comes from Discharge and the flow area at normal depth, and it
					// feeds the splash-over comparison, the side flow factor, the velocity head
					// and the length solve.
					Velocity = m_TrapezoidalSectionCalculator.CalculateVelocityGivenDischarge( Discharge, FlowArea );
				}
				return m_Velocity;
			}
			set 
			{
				m_Velocity = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).VelocityField.SetValue( Id, value );
			}
		}

		private double m_SplashOverVelocity = Double.NaN;
		public double SplashOverVelocity 
		{
			get 
			{
				if ( Double.IsNaN( m_SplashOverVelocity ) ) 
				{
					// Depends on the active length after clogging, not on the full grate length,
					// so clogging changes the splash-over velocity.
					SplashOverVelocity = m_DitchInletOnGradeCalculator.CalculateSplashOverVelocity( GrateType, ActiveGrateLength );
				}
				return m_SplashOverVelocity;
			}
			set 
			{
				m_SplashOverVelocity = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).SplashOverVelocityField.SetValue( Id, value );
			}
		}

		private double m_FrontalFlowFactor = Double.NaN;
		public double FrontalFlowFactor 
		{
			get 
			{
				if ( Double.IsNaN( m_FrontalFlowFactor ) ) 
				{
					// Compares ditch velocity with the splash-over velocity; both must be resolved
					// first, and the second one pulls in GrateType, GrateLength and Clogging.
					FrontalFlowFactor = m_DitchInletOnGradeCalculator.CalculateFrontalFlowRatio( Velocity, SplashOverVelocity );
				}
				return m_FrontalFlowFactor;
			}
			set 
			{
				m_FrontalFlowFactor = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).FrontalFlowFactorField.SetValue( Id, value );
			}
		}

		private double m_SideFlowFactor = Double.NaN;
		public double SideFlowFactor 
		{
			get 
			{
				if ( Double.IsNaN( m_SideFlowFactor ) ) 
				{
					// Uses the private RoadCrossSlope derived from the ditch geometry, together
					// with velocity and the active grate length.
					SideFlowFactor = m_DitchInletOnGradeCalculator.CalculateSideFlowRatio( Velocity, RoadCrossSlope, ActiveGrateLength );
				}
				return m_SideFlowFactor;
			}
			set 
			{
				m_SideFlowFactor = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).SideFlowFactorField.SetValue( Id, value );
			}
		}

		private double m_GrateFlowRatio = Double.NaN;
		public double GrateFlowRatio 
		{
			get 
			{
				if ( Double.IsNaN( m_GrateFlowRatio ) ) 
				{
					// The grate flow ratio depends on the grate width relative to the section at
					// normal depth, so it reads Depth as well as the geometry inputs.
					GrateFlowRatio = m_DitchInletOnGradeCalculator.CalculateGrateFlowRatio( GrateWidth, LeftSideSlope, RightSideSlope, Depth, BottomWidth );
				}
				return m_GrateFlowRatio;
			}
			set 
			{
				m_GrateFlowRatio = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).GrateFlowRatioField.SetValue( Id, value );
			}
		}

		private double m_ActiveGrateLength = Double.NaN;
		public double ActiveGrateLength 
		{
			get 
			{
				if ( Double.IsNaN( m_ActiveGrateLength ) ) 
				{
					// Applies Clogging to GrateLength. Reading Clogging here enforces its range
					// check before any value reaches the calculator.
					ActiveGrateLength = m_DitchInletOnGradeCalculator.CalculateActiveGrateLength( GrateLength, Clogging );
				}
				return m_ActiveGrateLength;
			}
			set 
			{
				m_ActiveGrateLength = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).ActiveGrateLengthField.SetValue( Id, value );
			}
		}

		private double m_CriticalDepth = Double.NaN;
		public double CriticalDepth 
		{
			get 
			{
				if ( Double.IsNaN( m_CriticalDepth ) ) 
				{
					// Critical depth gets the normal depth and its top width as extra arguments
					// alongside discharge and geometry.
					CriticalDepth = m_TrapezoidalSectionCalculator.CalculateCriticalDepth( Depth, Discharge, TopWidth, BottomWidth, LeftSideSlope, RightSideSlope );
				}
				return m_CriticalDepth;
			}
			set 
			{
				m_CriticalDepth = value;

				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).CriticalDepthField.SetValue( Id, value );
			}
		}

		private double m_CriticalSlope = Double.NaN;
		public double CriticalSlope 
		{
			get 
			{
				if ( Double.IsNaN( m_CriticalSlope ) ) 
				{
					IFrictionMethod frictionCalculator = Mannings.Instance;
					// Wetted perimeter, area and top width are rebuilt at the critical depth
					// instead of using the cached properties, because those hold values at normal
					// depth.
					double wettedPerimeter = m_TrapezoidalSectionCalculator.CalculateWettedPerimeter( CriticalDepth, BottomWidth, LeftSideSlope, RightSideSlope );
					double flowArea = m_TrapezoidalSectionCalculator.CalculateFlowArea( CriticalDepth, BottomWidth, LeftSideSlope, RightSideSlope );
					double topWidth = m_TrapezoidalSectionCalculator.CalculateTopWidth( CriticalDepth, BottomWidth, LeftSideSlope, RightSideSlope );
					CriticalSlope = m_TrapezoidalSectionCalculator.CalculateCriticalSlope( RoughnessCoefficient, CriticalDepth, Depth, Slope, frictionCalculator,
						flowArea, topWidth, wettedPerimeter, 1.0804e-05 );
				}
				return m_CriticalSlope;
			}
			set 
			{
				m_CriticalSlope = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).CriticalSlopeField.SetValue( Id, value );
			}
		}

		private double m_FroudeNumber = Double.NaN;
		public double FroudeNumber 
		{
			get 
			{
				if ( Double.IsNaN( m_FroudeNumber ) ) 
				{
					// The Froude number is evaluated at normal depth using Discharge, TopWidth and
					// FlowArea.
					FroudeNumber = m_TrapezoidalSectionCalculator.CalculateFroudeNumberGivenDepth( Depth, Discharge, TopWidth, FlowArea );
				}
				return m_FroudeNumber;
			}
			set 
			{
				m_FroudeNumber = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).FroudeNumberField.SetValue( Id, value );
			}
		}

		public string FlowType 
		{
			get 
			{
				// Classifies the flow from the Froude number, normal depth and critical depth,
				// writes the matching localised label through the setter, then returns what the
				// manager holds. If the result matches none of the three cases, the previously
				// stored label is returned.
				switch( m_TrapezoidalSectionCalculator.CalculateFlowTypeGivenFroudeNumber( FroudeNumber, Depth, CriticalDepth ) )
				{
					case Syrofen.Hydraulics.UniformFlowSections.FlowType.SubCritical:
						FlowType = TextManager.Current["fmFlowTypeSubCritical"];
						break;
					case Syrofen.Hydraulics.UniformFlowSections.FlowType.Critical:
						FlowType = TextManager.Current["fmFlowTypeCritical"];
						break;
					case Syrofen.Hydraulics.UniformFlowSections.FlowType.SuperCritical:
						FlowType = TextManager.Current["fmFlowTypeSuperCritical"];
						break;
				}

				return (string)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).FlowTypeField.GetValue( Id );
			}
			set 
			{
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).FlowTypeField.SetValue( Id, value );
			}
		}

		private double m_SpecificEnergy = Double.NaN;
		public double SpecificEnergy 
		{
			get 
			{
				if ( Double.IsNaN( m_SpecificEnergy ) ) 
				{
					// Combines normal depth with VelocityHead, which in turn depends on Velocity.
					SpecificEnergy = m_TrapezoidalSectionCalculator.CalculateSpecificEnergy( Depth, VelocityHead );
				}
				return m_SpecificEnergy;
			}
			set 
			{
				m_SpecificEnergy = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).SpecificEnergyField.SetValue( Id, value );
			}
		}

		private double m_VelocityHead = Double.NaN;
		public double VelocityHead 
		{
			get 
			{
				if ( Double.IsNaN( m_VelocityHead ) ) 
				{
					VelocityHead = m_TrapezoidalSectionCalculator.CalculateVelocityHead( Velocity );
				}
				return m_VelocityHead;
			}
			set 
			{
				m_VelocityHead = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).VelocityHeadField.SetValue( Id, value );
			}
		}

		private double m_Depth = Double.NaN;
		public double Depth 
		{
			get 
			{
				if ( Double.IsNaN( m_Depth ) ) 
				{
					// Normal depth comes from Manning's equation using roughness, bed slope,
					// section geometry and discharge. Almost every other result depends on it,
					// directly or through FlowArea and Velocity.
					IFrictionMethod frictionCalculator = Mannings.Instance;
					// The calculator is always given an elevation of 0.
					double elevation = 0; // Assume
					Depth = m_TrapezoidalSectionCalculator.CalculateDepth( RoughnessCoefficient, Slope, BottomWidth, LeftSideSlope, RightSideSlope, Discharge, elevation, frictionCalculator );
				}
				return m_Depth;
			}
			set 
			{
				m_Depth = value;
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).DepthField.SetValue( Id, value );
			}
		}

		/// <summary>
		/// The friction method is always Manning's; the setter discards assignments, so it cannot
		/// be changed for this element.
		/// </summary>
		public override SelectedFrictionMethod SelectedFrictionMethod 
		{
			get { return SelectedFrictionMethod.Mannings; }
			set {}
		}						

		private ArrayList m_RatingTableSetupCollection = new ArrayList();
		public override ArrayList RatingTableSetupCollection 
		{
			get 
			{
				// The same ArrayList instance is cleared and refilled on each read, so a list
				// returned earlier changes when the property is read again.
				m_RatingTableSetupCollection.Clear();

				ICollectionFieldListManager ratingTableSetupCollectionFieldList = (ICollectionFieldListManager)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).RatingTableSetupField.GetValue( Id );
				for ( int index = 0; index < ratingTableSetupCollectionFieldList.Count; index++ )
				{
					RatingTableSetupElement item = new RatingTableSetupElement();
					// FieldID is read as a double, like the minimum, maximum and increment
					// columns.
					item.FieldID = (double)ratingTableSetupCollectionFieldList.Field( "FieldID" ).GetValue( index );
					item.Minimum = (double)ratingTableSetupCollectionFieldList.Field( "Minimum" ).GetValue( index );
					item.Maximum = (double)ratingTableSetupCollectionFieldList.Field( "Maximum" ).GetValue( index );
					item.Increment = (double)ratingTableSetupCollectionFieldList.Field( "Increment" ).GetValue( index );
					m_RatingTableSetupCollection.Add( item );
				}
				return m_RatingTableSetupCollection;
			}
			set 
			{
				// The given list becomes the backing list. A later get clears it and refills it
				// from the manager, so the caller's list is modified too.
				m_RatingTableSetupCollection = value;

				ICollectionFieldListManager ratingTableSetupCollectionFieldList = (ICollectionFieldListManager)( ( DitchInletOnGradeWorksheetElementManager ) Manager ).RatingTableSetupField.GetValue( Id );
				// Removes every stored row by deleting index 0 until the count reaches zero, then
				// adds one row per element of the new list.
				while ( ratingTableSetupCollectionFieldList.Count != 0 )
				{
					ratingTableSetupCollectionFieldList.Delete( 0 );
				}

				IEditField FieldIDField = (IEditField) ratingTableSetupCollectionFieldList.Field( "FieldID" );
				IEditField minimumField = (IEditField) ratingTableSetupCollectionFieldList.Field( "Minimum" );
				IEditField maximumField = (IEditField) ratingTableSetupCollectionFieldList.Field( "Maximum" );
				IEditField incrementField = (IEditField) ratingTableSetupCollectionFieldList.Field( "Increment" );
				for ( int index = 0; index < m_RatingTableSetupCollection.Count; index++ )
				{
					// Add returns the new row's index, and the four column writes below use that
					// index.
					int itemIndex = ratingTableSetupCollectionFieldList.Add();
					FieldIDField.SetValue( itemIndex, ( (RatingTableSetupElement)m_RatingTableSetupCollection[ index ] ).FieldID );
					minimumField.SetValue( itemIndex, ( (RatingTableSetupElement)m_RatingTableSetupCollection[ index ] ).Minimum );
					maximumField.SetValue( itemIndex, ( (RatingTableSetupElement)m_RatingTableSetupCollection[ index ] ).Maximum );
					incrementField.SetValue( itemIndex, ( (RatingTableSetupElement)m_RatingTableSetupCollection[ index ] ).Increment );
				}
				( ( DitchInletOnGradeWorksheetElementManager ) Manager ).RatingTableSetupField.SetValue( Id, ratingTableSetupCollectionFieldList );
			}
		}						

		#endregion

		#region Miscellaneous Methods

		/// <summary>
		/// One calculator of each kind per element; every computing getter goes through one of
		/// these two instances.
		/// </summary>
		private TrapezoidalChannelOnGrade m_DitchInletOnGradeCalculator = new TrapezoidalChannelOnGrade();
		private TrapezoidalSection m_TrapezoidalSectionCalculator = new TrapezoidalSection();

		private double m_RoadCrossSlope = Double.NaN;
		/// <summary>
		/// Cached only in memory: unlike the public results, its setter does not write to the
		/// manager, so the value is not persisted.
		/// </summary>
		private double RoadCrossSlope 
		{
			get 
			{
				if ( Double.IsNaN( m_RoadCrossSlope ) ) 
				{
					RoadCrossSlope = m_DitchInletOnGradeCalculator.CalculateRoadCrossSlope( LeftSideSlope, RightSideSlope, BottomWidth, GrateWidth );
				}
				return m_RoadCrossSlope;
			}
			set 
			{
				m_RoadCrossSlope = value;
			}
		}

		/// <summary>
		/// A new worksheet solves for Efficiency, which makes GrateLength an entered value until
		/// WorksheetSolveFor is changed.
		/// </summary>
		protected override WorksheetSolveFor DefaultworksheetSolveFor 
		{
			get { return WorksheetSolveFor.Efficiency; }
		}

		#endregion
	}
}
