/*
 * Solves a full-flowing circular pressure pipe: WorksheetSolveFor names one unknown, which is
 * computed from the others, while every other input is read from the manager's field store for row
 * Id. Each property lazily fills a NaN-initialised cache field, either from its store field or
 * from a FullCircularSection formula, and writes computed results back through its own setter.
 * Getters call each other, so one read can pull a chain such as Discharge, Velocity,
 * FrictionSlope, HydraulicGrade1, Pressure1. Which branch each getter takes depends on
 * WorksheetSolveFor, and that choice keeps the chains from looping back.
 */
using System;
using System.Data;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.FlowMaster.Domain.RatingElements;
using Syrofen.Framework;
using Syrofen.Hydraulics.Bernoulli;
using Syrofen.Hydraulics.FrictionMethods;
using Syrofen.Hydraulics.UniformFlowSections;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using DarcyWeisbach = Syrofen.Hydraulics.FrictionMethods.DarcyWeisbach;

namespace Syrofen.FlowMaster.Domain
{
    /// <summary>
    /// Every property casts Manager to PressurePipeWorksheetElementManager, so an instance only
    /// works when its manager is of that type.
    /// </summary>
    public class PressurePipeWorksheetElement : WorksheetElement
	{
		#region Private Fields
		/// <summary>
		/// NaN in a cache field means not yet loaded or computed, and the getter then fills it.
		/// Setters write only to the manager store, never to these fields, so a value set after the
		/// first read is not seen by the cached getter of the same instance.
		/// </summary>
		private double m_Pressure1 = double.NaN;
		private double m_Pressure2 = double.NaN;
		private double m_Elevation1 = double.NaN;
		private double m_Elevation2 = double.NaN;
		private double m_Length = double.NaN;
		private double m_RoughnessCoefficient = double.NaN;
		private double m_Diameter = double.NaN;
		private double m_Discharge = double.NaN;
		private double m_PressureHead1 = double.NaN;
		private double m_PressureHead2 = double.NaN;
		private double m_KinematicViscosity = double.NaN;
		private double m_SpecificWeight = double.NaN;
		private double m_HeadLoss = double.NaN;
		private double m_EnergyGrade1 = double.NaN;
		private double m_EnergyGrade2 = double.NaN;
		private double m_HydraulicGrade1 = double.NaN;
		private double m_HydraulicGrade2 = double.NaN;
		private double m_FlowArea = double.NaN;
		private double m_WettedPerimeter = double.NaN;
		private double m_Velocity = double.NaN;
		private double m_VelocityHead = double.NaN;
		private double m_FrictionSlope = double.NaN;
		private double m_FrictionFactor = double.NaN;
		private double m_ReynoldsNumber = double.NaN;

		/// <summary>
		/// The getters pass all inputs to this section's Calculate methods on each call.
		/// </summary>
		private FullCircularSection m_PressurePipeSection = new FullCircularSection();
		/// <summary>
		/// Reused list that the RatingTableSetupCollection getter clears and refills on each read.
		/// </summary>
		private System.Collections.ArrayList m_RatingTableSetupCollection = new System.Collections.ArrayList();
		#endregion Private Fields

		#region Constructors
		/// <summary>
		/// Only forwards to the base; since the caches start as NaN, nothing is loaded until a
		/// property is read.
		/// </summary>
		public PressurePipeWorksheetElement(int id, IModelingElementManager manager, ISupportElementManagerDataBroker dataBroker) : base(id, manager, dataBroker)
		{
			
		}
		#endregion Constructors

		#region Solve Method
		/// <summary>
		/// Reading these properties triggers their lazy getters, which compute the unknown and the
		/// derived results and store them through the setters; the local copies are not used
		/// afterwards. An exception from any read, such as a non-positive length, stops the reads
		/// after it.
		/// </summary>
		public override void Solve()
		{
			base.Solve();

			// Read first so that an unset method (-1) is replaced by Hazen-Williams in the store
			// before any getter branches on the friction method.
			SelectedFrictionMethod frictionMethod = SelectedFrictionMethod;
			double pressure1 = Pressure1;
			double pressure2 = Pressure2;
			double elevation1 = Elevation1;
			double elevation2 = Elevation2;
			double length = Length;
			double roughnessCoefficient = RoughnessCoefficient;
			double diameter = Diameter;
			double discharge = Discharge;
			double energyGrade1 = EnergyGrade1;
			double energyGrade2 = EnergyGrade2;
			double headloss = HeadLoss;
			double wettedPerimeter = WettedPerimeter;
			double frictionFactor = FrictionFactor;
			double reynoldsNumber = ReynoldsNumber;
		}
		#endregion Solve Method

		#region Properties
		public double Pressure1
		{
			get
			{
				if ( double.IsNaN( m_Pressure1 ) )
				{
					// When Pressure1 is the unknown it comes from the other end's pressure head
					// and elevation, the head loss and this end's elevation. HeadLoss then takes
					// its length-times-friction-slope branch, so the chain never reads Pressure1
					// again.
					if ( WorksheetSolveFor == WorksheetSolveFor.Pressure1 )
					{
						// A zero or negative discharge or specific weight stops the solve with a
						// localised message before any formula runs; the same two checks open each
						// solve-for branch below, except Discharge's own.
						if ( Discharge <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmDischargeMustBeGreaterThanZero" ] );
						}
						else if ( SpecificWeight <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmSpecificWeightMustBeGreaterThanZero" ] );
						}
						else
						{
							// Assigning through the property also writes the computed pressure to
							// the manager store.
							Pressure1 = m_Pressure1 = m_PressurePipeSection.CalculatePressure1( SpecificWeight, PressureHead2, Elevation2, HeadLoss, Elevation1 );
						}
					}
					else
					{
						m_Pressure1 = (double) ((PressurePipeWorksheetElementManager) Manager).Pressure1Field.GetValue( Id );
					}
				}
				return m_Pressure1;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).Pressure1Field.SetValue( Id, value );
			}
		}

		public double Pressure2
		{
			get
			{
				if ( double.IsNaN( m_Pressure2 ) )
				{
					// Mirror of the Pressure1 solve with the two ends swapped.
					if ( WorksheetSolveFor == WorksheetSolveFor.Pressure2 )
					{
						if ( Discharge <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmDischargeMustBeGreaterThanZero" ] );
						}
						else if ( SpecificWeight <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmSpecificWeightMustBeGreaterThanZero" ] );
						}
						else
						{
							Pressure2 = m_Pressure2 = m_PressurePipeSection.CalculatePressure2( SpecificWeight, PressureHead1, Elevation1, HeadLoss, Elevation2 );
						}
					}
					else
					{
						m_Pressure2 = (double) ((PressurePipeWorksheetElementManager) Manager).Pressure2Field.GetValue( Id );
					}
				}
				return m_Pressure2;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).Pressure2Field.SetValue( Id, value );
			}
		}

		public double Elevation1
		{
			get
			{
				if ( double.IsNaN( m_Elevation1 ) )
				{
					// The specific-weight check still applies here because PressureHead1 and
					// PressureHead2 are derived from it, even though the formula takes no specific
					// weight directly.
					if ( WorksheetSolveFor == WorksheetSolveFor.Elevation1 )
					{
						if ( Discharge <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmDischargeMustBeGreaterThanZero" ] );
						}
						else if ( SpecificWeight <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmSpecificWeightMustBeGreaterThanZero" ] );
						}
						else
						{
							Elevation1 = m_Elevation1 = m_PressurePipeSection.CalculateElevation1( PressureHead2, Elevation2, HeadLoss, PressureHead1 );
						}
					}
					else
					{
						m_Elevation1 = (double) ((PressurePipeWorksheetElementManager) Manager).Elevation1Field.GetValue( Id );
					}
				}
				return m_Elevation1;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).Elevation1Field.SetValue( Id, value );
			}
		}

		public double Elevation2
		{
			get
			{
				if ( double.IsNaN( m_Elevation2 ) )
				{
					if ( WorksheetSolveFor == WorksheetSolveFor.Elevation2 )
					{
						if ( Discharge <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmDischargeMustBeGreaterThanZero" ] );
						}
						else if ( SpecificWeight <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmSpecificWeightMustBeGreaterThanZero" ] );
						}
						else
						{
							Elevation2 = m_Elevation2 = m_PressurePipeSection.CalculateElevation2( PressureHead1, Elevation1, HeadLoss, PressureHead2 );
						}
					}
					else
					{
						m_Elevation2 = (double) ((PressurePipeWorksheetElementManager) Manager).Elevation2Field.GetValue( Id );
					}
				}
				return m_Elevation2;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).Elevation2Field.SetValue( Id, value );
			}
		}

		public double Length
		{
			get
			{
				if ( double.IsNaN( m_Length ) )
				{
					// Solving for length uses HeadLoss from the pressure heads and elevations and
					// FrictionSlope from the friction equation; neither of those branches reads
					// Length.
					if ( WorksheetSolveFor == WorksheetSolveFor.Length )
					{
						if ( Discharge <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmDischargeMustBeGreaterThanZero" ] );
						}
						else if ( SpecificWeight <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmSpecificWeightMustBeGreaterThanZero" ] );
						}
						else
						{
							Length = m_Length = m_PressurePipeSection.CalculateLength( HeadLoss, FrictionSlope );
						}
					}
					else
					{
						m_Length = (double) ((PressurePipeWorksheetElementManager) Manager).LengthField.GetValue( Id );
					}
				}
				// Runs on every read outside a length solve, cached or not, so a missing (NaN) or
				// non-positive length throws each time; for example a stored 0 raises
				// fmLengthMustBeGreaterThanZero.
				if ( WorksheetSolveFor != WorksheetSolveFor.Length )
				{
					if ( m_Length <= 0 || double.IsNaN( m_Length ) )
					{
						throw new Exception( TextManager.Current[ "fmLengthMustBeGreaterThanZero" ] );
					}
				}
				return m_Length;				
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).LengthField.SetValue( Id, value );
			}
		}

		public double RoughnessCoefficient
		{
			get
			{
				if ( double.IsNaN( m_RoughnessCoefficient ) )
				{
					if ( WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient )
					{
						if ( Discharge <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmDischargeMustBeGreaterThanZero" ] );
						}
						else if ( SpecificWeight <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmSpecificWeightMustBeGreaterThanZero" ] );
						}
						else if ( ReynoldsNumber < 2000 && FrictionMethod is DarcyWeisbach )
						{
							// Below a Reynolds number of 2000 the flow is laminar, where the
							// Darcy-Weisbach friction factor does not depend on roughness; Re =
							// 1500 throws here, while Re = 2500 goes on to the formula. The type
							// test keeps other methods, whose Reynolds number reads as 0, out of
							// this branch.
							throw new Exception( TextManager.Current[ "fmLaminarFlowRoughnessInvalid" ] );
						}
						else
						{
							// Uses the measured friction slope and the friction factor derived
							// from it to back out the roughness for the chosen method.
							RoughnessCoefficient = m_RoughnessCoefficient = m_PressurePipeSection.CalculateRoughnessCoefficient( FrictionSlope, Velocity, HydraulicRadius, FrictionMethod, FrictionFactor, KinematicViscosity );
						}
					}
					else if ( SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite || SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain )
					{
						m_RoughnessCoefficient = (double) ((PressurePipeWorksheetElementManager) Manager).RoughnessHeightField.GetValue( Id );
					}
					else
					{
						m_RoughnessCoefficient = (double) ((PressurePipeWorksheetElementManager) Manager).RoughnessCoefficientField.GetValue( Id );
					}
				}
				// Outside a roughness solve, a zero or negative value throws on every read.
				if ( WorksheetSolveFor != WorksheetSolveFor.RoughnessCoefficient && m_RoughnessCoefficient <= 0 )
				{
					throw new Exception( TextManager.Current[ "fmRoughnessMustBeGreaterThanZero" ] );
				}
				return m_RoughnessCoefficient;
			}
			set
			{
				if ( SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachColebrookWhite || SelectedFrictionMethod == SelectedFrictionMethod.DarcyWeisbachSwameeJain )
				{ 
					((PressurePipeWorksheetElementManager) Manager).RoughnessHeightField.SetValue( Id, value );
				}
				else
				{				
					((PressurePipeWorksheetElementManager) Manager).RoughnessCoefficientField.SetValue( Id, value );
				}

			}
		}

		public double Diameter
		{
			get
			{
				if ( double.IsNaN( m_Diameter ) )
				{
					// Solving for diameter takes FrictionSlope from the hydraulic grades and
					// Length, so it needs both pressures, both elevations and the length as
					// inputs.
					if ( WorksheetSolveFor == WorksheetSolveFor.Diameter )
					{
						if ( Discharge <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmDischargeMustBeGreaterThanZero" ] );
						}
						else if ( SpecificWeight <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmSpecificWeightMustBeGreaterThanZero" ] );
						}
						else
						{
							Diameter = m_Diameter = m_PressurePipeSection.CalculateDiameter( Discharge, FrictionSlope, Length, RoughnessCoefficient, KinematicViscosity, FrictionMethod );
						}
					}
					else
					{
						m_Diameter = (double) ((PressurePipeWorksheetElementManager) Manager).DiameterField.GetValue( Id );
					}
				}
				// Same validation as Length: outside a diameter solve, a missing or non-positive
				// diameter throws on every read.
				if ( WorksheetSolveFor != WorksheetSolveFor.Diameter )
				{
					if ( m_Diameter <= 0 || double.IsNaN( m_Diameter ) )
					{
						throw new Exception( TextManager.Current[ "fmDiameterMustBeGreaterThanZero" ] );
					}
				}
				return m_Diameter;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).DiameterField.SetValue( Id, value );
			}
		}

		public double Discharge
		{
			get
			{
				if ( double.IsNaN( m_Discharge ) )
				{
					// This branch skips the discharge check, which would read this property again;
					// Velocity then comes from the friction equation instead of from discharge
					// over area.
					if ( WorksheetSolveFor == WorksheetSolveFor.Discharge )
					{
						if ( SpecificWeight <= 0 )
						{
							throw new Exception( TextManager.Current[ "fmSpecificWeightMustBeGreaterThanZero" ] );
						}
						else
						{
							Discharge = m_Discharge = m_PressurePipeSection.CalculateDischarge( Velocity, FlowArea );
						}
					}
					else
					{
						m_Discharge = (double) ((PressurePipeWorksheetElementManager) Manager).DischargeField.GetValue( Id );
					}				
				}
				return m_Discharge;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).DischargeField.SetValue( Id, value );
			}
		}

		public double KinematicViscosity
		{
			get
			{
				if ( double.IsNaN( m_KinematicViscosity ) )					
				{
					// Always read from the store; no branch computes it.
					m_KinematicViscosity = (double) ((PressurePipeWorksheetElementManager) Manager).KinematicViscosityField.GetValue( Id );
				}
				return m_KinematicViscosity;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).KinematicViscosityField.SetValue( Id, value );
			}
		}

		public double SpecificWeight
		{
			get
			{
				if ( double.IsNaN( m_SpecificWeight ) )
				{
					// Only the Darcy-Weisbach path reads the user's value; every other method uses
					// the fixed water value below.
					if ( FrictionMethod is DarcyWeisbach )
					{
						m_SpecificWeight = (double) ((PressurePipeWorksheetElementManager) Manager).SpecificWeightField.GetValue( Id );
						// Dividing by 144 puts the stored weight on the same scale as the fixed
						// constant, so a stored 62.4 becomes about 0.4333. The setter stores the
						// undivided value, so callers pass the stored-scale number.
						m_SpecificWeight /= 144;
					}
					else
					{
						m_SpecificWeight = 0.433543; // weight of water, w/u = 62.4 lb/ft3, specific weight, SW = 62.4/144 [ft3/ft3]
					}
				}
				return m_SpecificWeight;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).SpecificWeightField.SetValue( Id, value );
			}
		}

		public double HeadLoss
		{
			get
			{
				if ( double.IsNaN( m_HeadLoss ) )
				{
					// When a pressure or elevation is the unknown, head loss cannot come from
					// those, so it is derived from Length and the friction slope; in every other
					// case it comes from both pressure heads and elevations. The store value is
					// only written here, never read.
					if ( WorksheetSolveFor != WorksheetSolveFor.Pressure1 && WorksheetSolveFor != WorksheetSolveFor.Pressure2 && WorksheetSolveFor != WorksheetSolveFor.Elevation1 && WorksheetSolveFor != WorksheetSolveFor.Elevation2 )
					{
						HeadLoss = m_HeadLoss = m_PressurePipeSection.CalculateHeadloss( PressureHead1, Elevation1, PressureHead2, Elevation2 );
					}
					else
					{
						HeadLoss = m_HeadLoss = m_PressurePipeSection.CalculateHeadloss( Length, FrictionSlope );
					}
				}
				return m_HeadLoss;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).HeadLossField.SetValue( Id, value );
			}
		}

		public double EnergyGrade1
		{
			get
			{
				if ( double.IsNaN( m_EnergyGrade1 ) )
				{
					// Always computed, never read from the store; both ends share one VelocityHead
					// because one Diameter and Discharge give a single velocity.
					EnergyGrade1 = m_EnergyGrade1 = m_PressurePipeSection.CalculateEnergyGrade( HydraulicGrade1, VelocityHead );
				}
				return m_EnergyGrade1;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).EnergyGrade1Field.SetValue( Id, value );
			}
		}

		public double EnergyGrade2
		{
			get
			{
				if ( double.IsNaN( m_EnergyGrade2 ) )
				{
					EnergyGrade2 = m_EnergyGrade2 = m_PressurePipeSection.CalculateEnergyGrade( HydraulicGrade2, VelocityHead );
				}
				return m_EnergyGrade2;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).EnergyGrade2Field.SetValue( Id, value );
			}
		}

		public double HydraulicGrade1
		{
			get
			{
				if ( double.IsNaN( m_HydraulicGrade1 ) )
				{
					double m_tempHydraulicGrade1;
					// The computed grade is cached and written to the store through the setter;
					// because it needs Pressure1, Elevation1 and SpecificWeight, a Pressure1 or
					// Elevation1 solve runs first when either is the unknown.
					HydraulicGrade1 = m_tempHydraulicGrade1 = m_HydraulicGrade1 = m_PressurePipeSection.CalculateHydraulicGrade( Pressure1, Elevation1, SpecificWeight );
					HydraulicGrade1 = m_tempHydraulicGrade1;
				}
				return m_HydraulicGrade1;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).HydraulicGrade1Field.SetValue( Id, value );
			}
		}

		public double HydraulicGrade2
		{
			get
			{
				if ( double.IsNaN( m_HydraulicGrade2 ) )
				{
					HydraulicGrade2 = m_HydraulicGrade2 = m_PressurePipeSection.CalculateHydraulicGrade( Pressure2, Elevation2, SpecificWeight );
				}
				return m_HydraulicGrade2;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).HydraulicGrade2Field.SetValue( Id, value );
			}
		}

		public double FlowArea
		{
			get
			{
				if ( double.IsNaN( m_FlowArea ) )
				{
					// Depends on Diameter alone, so in a diameter solve it waits for that solve;
					// together with WettedPerimeter it yields HydraulicRadius.
					FlowArea = m_FlowArea = m_PressurePipeSection.CalculateFlowArea( Diameter );
				}
				return m_FlowArea;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).FlowAreaField.SetValue( Id, value );
			}
		}

		public double WettedPerimeter
		{
			get
			{
				if ( double.IsNaN( m_WettedPerimeter ) )
				{
					WettedPerimeter = m_WettedPerimeter = m_PressurePipeSection.CalculateWettedPerimeter( Diameter );
				}
				return m_WettedPerimeter;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).WettedPerimeterField.SetValue( Id, value );
			}
		}

		public double Velocity
		{
			get
			{
				if ( double.IsNaN( m_Velocity ) )
				{
					// In a discharge solve velocity comes from the friction equation and then
					// yields the discharge; in every other case it is derived from the known
					// discharge and flow area.
					if ( WorksheetSolveFor == WorksheetSolveFor.Discharge )
					{
						Velocity = m_Velocity = m_PressurePipeSection.CalculateVelocity( FrictionSlope, RoughnessCoefficient, HydraulicRadius, KinematicViscosity, FrictionMethod );
					}
					else
					{
						Velocity = m_Velocity = m_PressurePipeSection.CalculateVelocityGivenDischarge( Discharge, FlowArea );
					}
				}
				return m_Velocity;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).VelocityField.SetValue( Id, value );
			}
		}

		public double VelocityHead
		{
			get
			{
				if ( double.IsNaN( m_VelocityHead ) )
				{
					// Computed from the cached Velocity and shared by EnergyGrade1 and
					// EnergyGrade2.
					VelocityHead = m_VelocityHead = m_PressurePipeSection.CalculateVelocityHead( Velocity );
				}
				return m_VelocityHead;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).VelocityHeadField.SetValue( Id, value );
			}
		}

		public double FrictionSlope
		{
			get
			{
				if ( double.IsNaN( m_FrictionSlope ) )
				{
					// For roughness, diameter and discharge, which sit inside the friction
					// equation, the slope comes from the two hydraulic grades over Length. For the
					// other unknowns it comes from the friction equation with the known velocity
					// and roughness, and HeadLoss scales it by length in pressure and elevation
					// solves.
					if ( WorksheetSolveFor == WorksheetSolveFor.RoughnessCoefficient || WorksheetSolveFor == WorksheetSolveFor.Diameter || WorksheetSolveFor == WorksheetSolveFor.Discharge )
					{
						FrictionSlope = m_FrictionSlope = m_PressurePipeSection.CalculateFrictionSlope( HydraulicGrade1, HydraulicGrade2, Length );
					}
					else
					{
						FrictionSlope = m_FrictionSlope = m_PressurePipeSection.CalculateFrictionSlope( Velocity, RoughnessCoefficient, HydraulicRadius, FrictionMethod, KinematicViscosity );
					}
				}
				return m_FrictionSlope;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).FrictionSlopeField.SetValue( Id, value );
			}
		}


		public double PressureHead1
		{
			get
			{
				// Recomputed on every read and not cached, so a value given to the setter is
				// replaced on the next read.
				m_PressureHead1 = m_PressurePipeSection.CalculatePressureHead( Pressure1, SpecificWeight );
				return m_PressureHead1;
			}
			set { m_PressureHead1 = value; }
		}

		public double PressureHead2
		{
			get
			{
				m_PressureHead2 = m_PressurePipeSection.CalculatePressureHead( Pressure2, SpecificWeight );
				return m_PressureHead2;
			}
			set { m_PressureHead2 = value; }
		}

		public double FrictionFactor
		{
			get
			{
				// Only Darcy-Weisbach has a friction factor; other methods read 0 and their setter
				// writes nothing.
				if ( FrictionMethod is DarcyWeisbach )
				{
					if ( double.IsNaN( m_FrictionFactor ) )
					{
						// Solved from velocity, hydraulic radius, friction slope and Reynolds
						// number, so in a roughness solve it rests on the measured slope.
						FrictionFactor = m_FrictionFactor = ((DarcyWeisbach) FrictionMethod).SolveForFrictionFactor( Velocity, HydraulicRadius, FrictionSlope, ReynoldsNumber );
					}
					return m_FrictionFactor;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				if ( FrictionMethod is DarcyWeisbach )
				{
					((PressurePipeWorksheetElementManager) Manager).FrictionFactorField.SetValue( Id, value );
				}
			}
		}

		public double ReynoldsNumber
		{
			get
			{
				// Zero outside Darcy-Weisbach, and the setter then writes nothing; the roughness
				// solve's laminar check relies on the type test rather than on this 0.
				if ( FrictionMethod is DarcyWeisbach )
				{
					if ( double.IsNaN( m_ReynoldsNumber ) )
					{
						ReynoldsNumber = m_ReynoldsNumber = ((DarcyWeisbach) FrictionMethod).SolveForReynoldsNumber( Velocity, HydraulicRadius, KinematicViscosity );
					}
					return m_ReynoldsNumber;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				if ( FrictionMethod is DarcyWeisbach )
				{
					((PressurePipeWorksheetElementManager) Manager).ReynoldsNumberField.SetValue( Id, value );
				}
			}
		}

		public IFrictionMethod FrictionMethod
		{
			get
			{
				// Manning, Hazen-Williams and Kutter come back as shared instances, but each read
				// for a Darcy-Weisbach choice builds a new DarcyWeisbach with its own factor
				// equation, so the code tests the type with is rather than comparing references.
				// Any other value falls back to Manning.
				switch ( SelectedFrictionMethod )
				{
					case SelectedFrictionMethod.Mannings:
						return Mannings.Instance;
					case SelectedFrictionMethod.HazenWilliams:
						return HazenWilliams.Instance;
					case SelectedFrictionMethod.Kutters:
						return Kutters.Instance;
					case SelectedFrictionMethod.DarcyWeisbachColebrookWhite:
						return new DarcyWeisbach( new ColeBrookWhite( true ) );
					case SelectedFrictionMethod.DarcyWeisbachSwameeJain:
						return new DarcyWeisbach( new SwameeJain( true ) );
					default:
						return Mannings.Instance;
				}
			}
		}

		public override SelectedFrictionMethod SelectedFrictionMethod
		{
			get
			{
				int selectedFrictionMethod = (int) ((PressurePipeWorksheetElementManager) Manager).SelectedFrictionMethodField.GetValue( Id );
				// A stored -1 means no method was chosen; Hazen-Williams is then written to the
				// store and returned, so later reads find it directly.
				if ( selectedFrictionMethod == -1 )
				{
					SelectedFrictionMethod = SelectedFrictionMethod.HazenWilliams;
					selectedFrictionMethod = (int) SelectedFrictionMethod.HazenWilliams;
				}
				return (SelectedFrictionMethod) selectedFrictionMethod;
			}
			set
			{				
				((PressurePipeWorksheetElementManager) Manager).SelectedFrictionMethodField.SetValue( Id, value );
			}
		}

		
		public override System.Collections.ArrayList RatingTableSetupCollection
		{
			get
			{
				// Rebuilt from the store's rows into the same list object on every read, so a list
				// returned earlier is cleared and refilled by the next read.
				m_RatingTableSetupCollection.Clear();
				ICollectionFieldListManager ratingTableSetupList = (ICollectionFieldListManager) ((PressurePipeWorksheetElementManager) Manager).RatingTableSetupField.GetValue( Id );
				for (int i = 0; i < ratingTableSetupList.Count; i++)
				{						
					RatingTableSetupElement ratingTableSetupElement = new RatingTableSetupElement();
					// Each row carries four values read by column name and cast to double.
					ratingTableSetupElement.FieldID = (double)ratingTableSetupList.Field( "FieldID" ).GetValue( i );
					ratingTableSetupElement.Minimum = (double)ratingTableSetupList.Field( "Minimum" ).GetValue( i );
					ratingTableSetupElement.Maximum = (double)ratingTableSetupList.Field( "Maximum" ).GetValue( i );
					ratingTableSetupElement.Increment = (double)ratingTableSetupList.Field( "Increment" ).GetValue( i );					

					m_RatingTableSetupCollection.Add( ratingTableSetupElement );
				}
				return m_RatingTableSetupCollection;
			}
			set 
			{ 
				// The field now refers to the caller's list, so the next get clears and refills
				// that list.
				m_RatingTableSetupCollection = value;
				ICollectionFieldListManager ratingTableSetupList = (ICollectionFieldListManager) ((PressurePipeWorksheetElementManager) Manager).RatingTableSetupField.GetValue( Id );
				// Deletes row 0 until none remain, clearing every old row before the new ones go
				// in; three old rows take three deletes.
				while ( ratingTableSetupList.Count != 0 )
				{
					ratingTableSetupList.Delete( 0 );
				}
				IEditField fieldIDField = (IEditField) ratingTableSetupList.Field( "FieldID" );
				IEditField minimumField = (IEditField) ratingTableSetupList.Field( "Minimum" );
				IEditField maximumField = (IEditField) ratingTableSetupList.Field( "Maximum" );
				IEditField incrementField = (IEditField) ratingTableSetupList.Field( "Increment" );					
				for (int i = 0; i < m_RatingTableSetupCollection.Count; i++)
				{		
					// Add returns the new row's id, which the four column fields use to set its
					// values.
					int newRowID = ratingTableSetupList.Add();
					fieldIDField.SetValue( newRowID, ((RatingTableSetupElement) m_RatingTableSetupCollection[i]).FieldID );
					minimumField.SetValue( newRowID, ((RatingTableSetupElement) m_RatingTableSetupCollection[i]).Minimum );
					maximumField.SetValue( newRowID, ((RatingTableSetupElement) m_RatingTableSetupCollection[i]).Maximum );
					incrementField.SetValue( newRowID, ((RatingTableSetupElement) m_RatingTableSetupCollection[i]).Increment );								
				}					
				((PressurePipeWorksheetElementManager) Manager).RatingTableSetupField.SetValue( Id, ratingTableSetupList );				
			}
		}

		#endregion Properties

		#region Private Properties
		private double HydraulicRadius
		{
			get
			{
				// Recomputed on each read from the cached FlowArea and WettedPerimeter, so it
				// stays fixed once Diameter is known.
				return m_PressurePipeSection.CalculateHydraulicRadiusGivenFlowArea( FlowArea, WettedPerimeter );
			}
		}
		#endregion Private Properties

	}
}
