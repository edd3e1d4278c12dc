/*
 * Manages the per-element data of pressure pipe worksheet elements, each of which is a set of 24
 * named edit fields such as pressures, elevations, grades, velocity and friction values. Each
 * field is looked up by name through the base class's SupportElementField the first time its
 * property is read, and the result is cached in a private member. Values for one element are read
 * and written through GetValue and SetValue with an element id. Values for the whole field come
 * back as an IDictionary from GetValues. Copy duplicates every field from one element id to
 * another, and NewModelingElement builds element objects bound to this manager.
 */
using System.Collections;
using System.Data;
using System.Data.Common;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Domain
{
	/// <summary>
	/// Field properties and dictionary methods resolve fields lazily, so nothing here needs the
	/// fields to exist until one is first used.
	/// </summary>
	public class PressurePipeWorksheetElementManager : WorksheetElementManager
	{
		public PressurePipeWorksheetElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker) : base(domainDataSet, supportElementManagerDataBroker) 
		{
			// AssignFields does nothing, so the constructor resolves no fields, and each property
			// resolves its own field on first access.
			AssignFields();
		}

		#region Fields

		/// <summary>
		/// Cache for the Pressure1 field. It stays null until Pressure1Field is first read, and the
		/// remaining members below follow the same rule for their own properties.
		/// </summary>
		private IEditField m_pressure1;
		private IEditField m_pressure2;
		private IEditField m_elevation1;
		private IEditField m_elevation2;
		private IEditField m_length;
		private IEditField m_roughnesscoefficient;
		private IEditField m_roughnessheight;
		private IEditField m_diameter;
		private IEditField m_discharge;
		private IEditField m_headLoss;
		private IEditField m_energyGrade1;
		private IEditField m_energyGrade2;
		private IEditField m_hydraulicGrade1;
		private IEditField m_hydraulicGrade2;
		private IEditField m_flowArea;
		private IEditField m_wettedPerimeter;
		private IEditField m_velocity;
		private IEditField m_velocityHead;
		private IEditField m_frictionSlope;
		private IEditField m_reynoldsnumber;
		private IEditField m_selectedfrictionmethod;
		private IEditField m_kinematicViscosity;
		private IEditField m_specificWeight;
		private IEditField m_frictionFactor;
		#endregion 

		/// <summary>
		/// Runs the base copy first, then copies every one of this class's 24 fields. A field added
		/// to this class but not listed here would be left unchanged on the destination when an
		/// element is copied.
		/// </summary>
		public override void Copy( int destinationID, int sourceID )
		{
			base.Copy( destinationID, sourceID );
			// Each line reads the source element's value and writes it unchanged to the
			// destination, so a value of any type or null passes straight through.
			DiameterField.SetValue( destinationID, DiameterField.GetValue( sourceID ) );
			DischargeField.SetValue( destinationID, DischargeField.GetValue( sourceID ) );
			Elevation1Field.SetValue( destinationID, Elevation1Field.GetValue( sourceID ) );
			Elevation2Field.SetValue( destinationID, Elevation2Field.GetValue( sourceID ) );
			EnergyGrade1Field.SetValue( destinationID, EnergyGrade1Field.GetValue( sourceID ) );
			EnergyGrade2Field.SetValue( destinationID, EnergyGrade2Field.GetValue( sourceID ) );
			FlowAreaField.SetValue( destinationID, FlowAreaField.GetValue( sourceID ) );
			FrictionFactorField.SetValue( destinationID, FrictionFactorField.GetValue( sourceID ) );
			FrictionSlopeField.SetValue( destinationID, FrictionSlopeField.GetValue( sourceID ) );
			HeadLossField.SetValue( destinationID, HeadLossField.GetValue( sourceID ) );
			HydraulicGrade1Field.SetValue( destinationID, HydraulicGrade1Field.GetValue( sourceID ) );
			HydraulicGrade2Field.SetValue( destinationID, HydraulicGrade2Field.GetValue( sourceID ) );
			KinematicViscosityField.SetValue( destinationID, KinematicViscosityField.GetValue( sourceID ) );
			LengthField.SetValue( destinationID, LengthField.GetValue( sourceID ) );
			Pressure1Field.SetValue( destinationID, Pressure1Field.GetValue( sourceID ) );
			Pressure2Field.SetValue( destinationID, Pressure2Field.GetValue( sourceID ) );
			ReynoldsNumberField.SetValue( destinationID, ReynoldsNumberField.GetValue( sourceID ) );
			RoughnessCoefficientField.SetValue( destinationID, RoughnessCoefficientField.GetValue( sourceID ) );
			RoughnessHeightField.SetValue( destinationID, RoughnessHeightField.GetValue( sourceID ) );
			SelectedFrictionMethodField.SetValue( destinationID, SelectedFrictionMethodField.GetValue( sourceID ) );
			SpecificWeightField.SetValue( destinationID, SpecificWeightField.GetValue( sourceID ) );
			VelocityField.SetValue( destinationID, VelocityField.GetValue( sourceID ) );
			VelocityHeadField.SetValue( destinationID, VelocityHeadField.GetValue( sourceID ) );
			WettedPerimeterField.SetValue( destinationID, WettedPerimeterField.GetValue( sourceID ) );
		}

		#region Methods

		/// <summary>
		/// Factory the base class uses to create element objects. Each element receives its id,
		/// this manager and the data broker, so it reads its values through the fields defined
		/// here.
		/// </summary>
		protected override IModelingElement NewModelingElement( int aid )
		{
			return new PressurePipeWorksheetElement( aid, this, SupportElementManagerDataBroker );
		}

		private void AssignFields()
		{
		}

		#endregion

		#region Public Field Properties

		/// <summary>
		/// Every property follows this pattern: if the cached member is null, it looks up the field
		/// by name, casts it to IEditField and stores it. If the lookup returns something that is
		/// not an IEditField, the cast throws. If the lookup returns null, nothing is cached and
		/// the next read looks it up again.
		/// </summary>
		public IEditField Pressure1Field
		{
			get
			{
				if( m_pressure1 == null )
				{
					// The string must match the name the base class looks up. A misspelled name
					// only shows up when this property is first read.
					m_pressure1 = (IEditField)SupportElementField( "Pressure1" );
				}
				return m_pressure1;
			}
		}
		public IEditField Pressure2Field
		{
			get
			{
				if( m_pressure2 == null )
				{
					m_pressure2 = (IEditField)SupportElementField( "Pressure2" );
				}
				return m_pressure2;
			}
		}
		public IEditField Elevation1Field
		{
			get
			{
				if( m_elevation1 == null )
				{
					m_elevation1 = (IEditField)SupportElementField( "Elevation1" );
				}
				return m_elevation1;
			}
		}
		public IEditField Elevation2Field
		{
			get
			{
				if( m_elevation2 == null )
				{
					m_elevation2 = (IEditField)SupportElementField( "Elevation2" );
				}
				return m_elevation2;
			}
		}
		public IEditField LengthField
		{
			get
			{
				if( m_length == null )
				{
					m_length = (IEditField)SupportElementField( "Length" );
				}
				return m_length;
			}
		}
		/// <summary>
		/// Diameter is used by Copy and has no matching IDictionary method below, so callers
		/// needing all diameters call DiameterField.GetValues() directly.
		/// </summary>
		public IEditField DiameterField
		{
			get
			{
				if( m_diameter == null )
				{
					m_diameter = (IEditField)SupportElementField( "Diameter" );
				}
				return m_diameter;
			}
		}
		public IEditField RoughnessCoefficientField
		{
			get
			{
				if( m_roughnesscoefficient == null )
				{
					m_roughnesscoefficient = (IEditField)SupportElementField( "RoughnessCoefficient" );
				}
				return m_roughnesscoefficient;
			}
		}
		/// <summary>
		/// RoughnessHeight and RoughnessCoefficient are separate fields with separate caches, and
		/// Copy copies both.
		/// </summary>
		public IEditField RoughnessHeightField
		{
			get
			{
				if( m_roughnessheight == null )
				{
					m_roughnessheight = (IEditField)SupportElementField( "RoughnessHeight" );
				}
				return m_roughnessheight;
			}
		}
		public IEditField DischargeField
		{
			get
			{
				if( m_discharge == null )
				{
					m_discharge = (IEditField)SupportElementField( "Discharge" );
				}
				return m_discharge;
			}
		}
		public IEditField HeadLossField
		{
			get
			{
				if( m_headLoss == null )
				{
					m_headLoss = (IEditField)SupportElementField( "HeadLoss" );
				}
				return m_headLoss;
			}
		}
		public IEditField EnergyGrade1Field
		{
			get
			{
				if( m_energyGrade1 == null )
				{
					m_energyGrade1 = (IEditField)SupportElementField( "EnergyGrade1" );
				}
				return m_energyGrade1;
			}
		}
		public IEditField EnergyGrade2Field
		{
			get
			{
				if( m_energyGrade2 == null )
				{
					m_energyGrade2 = (IEditField)SupportElementField( "EnergyGrade2" );
				}
				return m_energyGrade2;
			}
		}
		/// <summary>
		/// The grade fields come in pairs, 1 and 2, alongside Pressure1/2 and Elevation1/2, and
		/// each member of a pair is cached and copied independently.
		/// </summary>
		public IEditField HydraulicGrade1Field
		{
			get
			{
				if( m_hydraulicGrade1 == null )
				{
					m_hydraulicGrade1 = (IEditField)SupportElementField( "HydraulicGrade1" );
				}
				return m_hydraulicGrade1;
			}
		}
		public IEditField HydraulicGrade2Field
		{
			get
			{
				if( m_hydraulicGrade2 == null )
				{
					m_hydraulicGrade2 = (IEditField)SupportElementField( "HydraulicGrade2" );
				}
				return m_hydraulicGrade2;
			}
		}
		public IEditField FlowAreaField
		{
			get
			{
				if( m_flowArea == null )
				{
					m_flowArea = (IEditField)SupportElementField( "FlowArea" );
				}
				return m_flowArea;
			}
		}
		public IEditField WettedPerimeterField
		{
			get
			{
				if( m_wettedPerimeter == null )
				{
					m_wettedPerimeter = (IEditField)SupportElementField( "WettedPerimeter" );
				}
				return m_wettedPerimeter;
			}
		}
		public IEditField VelocityField
		{
			get
			{
				if( m_velocity == null )
				{
					m_velocity = (IEditField)SupportElementField( "Velocity" );
				}
				return m_velocity;
			}
		}
		public IEditField VelocityHeadField
		{
			get
			{
				if( m_velocityHead == null )
				{
					m_velocityHead = (IEditField)SupportElementField( "VelocityHead" );
				}
				return m_velocityHead;
			}
		}
		public IEditField FrictionSlopeField
		{
			get
			{
				if( m_frictionSlope == null )
				{
					m_frictionSlope = (IEditField)SupportElementField( "FrictionSlope" );
				}
				return m_frictionSlope;
			}
		}
		public IEditField KinematicViscosityField
		{
			get
			{
				if( m_kinematicViscosity == null )
				{
					m_kinematicViscosity = (IEditField)SupportElementField( "KinematicViscosity" );
				}
				return m_kinematicViscosity;
			}
		}
		public IEditField SpecificWeightField
		{
			get
			{
				if( m_specificWeight == null )
				{
					m_specificWeight = (IEditField)SupportElementField( "SpecificWeight" );
				}
				return m_specificWeight;
			}
		}
		/// <summary>
		/// FrictionFactor is resolved under the name "FrictionFactor", which is independent of
		/// SelectedFrictionMethod, so setting one does not change the other here.
		/// </summary>
		public IEditField FrictionFactorField
		{
			get
			{
				if( m_frictionFactor == null )
				{
					m_frictionFactor = (IEditField)SupportElementField( "FrictionFactor" );
				}
				return m_frictionFactor;
			}
		}
		public IEditField ReynoldsNumberField
		{
			get
			{
				if( m_reynoldsnumber == null )
				{
					m_reynoldsnumber = (IEditField)SupportElementField( "ReynoldsNumber" );
				}
				return m_reynoldsnumber;
			}
		}
		/// <summary>
		/// This field is handled exactly like the numeric ones. Its values are copied verbatim, and
		/// the code does not check them.
		/// </summary>
		public IEditField SelectedFrictionMethodField
		{
			get
			{
				if( m_selectedfrictionmethod == null )
				{
					m_selectedfrictionmethod = (IEditField)SupportElementField( "SelectedFrictionMethod" );
				}
				return m_selectedfrictionmethod;
			}
		}
		#endregion

		#region Public Field Methods

		/// <summary>
		/// Each dictionary method goes through its property, so calling one first also triggers the
		/// lazy lookup of that field, then returns GetValues for the field.
		/// </summary>
		public IDictionary Pressure1()
		{
			return Pressure1Field.GetValues();
		}
		public IDictionary Pressure2()
		{
			return Pressure2Field.GetValues();
		}
		public IDictionary Elevation1()
		{
			return Elevation1Field.GetValues();
		}
		public IDictionary Elevation2()
		{
			return Elevation2Field.GetValues();
		}
		/// <summary>
		/// Length() is a method returning an IDictionary, not a count or size. It is the Length
		/// field's values.
		/// </summary>
		public IDictionary Length()
		{
			return LengthField.GetValues();
		}
		public IDictionary RoughnessCoefficient()
		{
			return RoughnessCoefficientField.GetValues();
		}
		public IDictionary RoughnessHeight()
		{
			return RoughnessHeightField.GetValues();
		}
		/// <summary>
		/// Discharge() has the same lookup-then-GetValues path as the others. A failed cast in
		/// DischargeField would throw here as well.
		/// </summary>
		public IDictionary Discharge()
		{
			return DischargeField.GetValues();
		}
		public IDictionary HeadLoss()
		{
			return HeadLossField.GetValues();
		}
		public IDictionary EnergyGrade1()
		{
			return EnergyGrade1Field.GetValues();
		}
		public IDictionary EnergyGrade2()
		{
			return EnergyGrade2Field.GetValues();
		}
		public IDictionary HydraulicGrade1()
		{
			return HydraulicGrade1Field.GetValues();
		}
		public IDictionary HydraulicGrade2()
		{
			return HydraulicGrade2Field.GetValues();
		}
		public IDictionary FlowArea()
		{
			return FlowAreaField.GetValues();
		}
		public IDictionary WettedPerimeter()
		{
			return WettedPerimeterField.GetValues();
		}
		public IDictionary Velocity()
		{
			return VelocityField.GetValues();
		}
		/// <summary>
		/// This method is spelled Velocityhead with a lowercase h, unlike the VelocityHeadField
		/// property, and callers must use this exact casing.
		/// </summary>
		public IDictionary Velocityhead()
		{
			return VelocityHeadField.GetValues();
		}
		public IDictionary FrictionSlope()
		{
			return FrictionSlopeField.GetValues();
		}
		public IDictionary KinematicViscosity()
		{
			return KinematicViscosityField.GetValues();
		}
		public IDictionary SpecificWeight()
		{
			return SpecificWeightField.GetValues();
		}
		/// <summary>
		/// FrictionFactor() and ReynoldsNumber() read fields whose names match their properties,
		/// "FrictionFactor" and "ReynoldsNumber".
		/// </summary>
		public IDictionary FrictionFactor()
		{
			return FrictionFactorField.GetValues();
		}
		public IDictionary ReynoldsNumber()
		{
			return ReynoldsNumberField.GetValues();
		}
		/// <summary>
		/// The last dictionary method. There are 23 such methods for the 24 fields, because
		/// Diameter has none.
		/// </summary>
		public IDictionary SelectedFrictionMethod()
		{
			return SelectedFrictionMethodField.GetValues();
		}
		#endregion
	}

}
