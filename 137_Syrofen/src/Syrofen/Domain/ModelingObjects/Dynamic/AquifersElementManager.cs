using System.Collections;

using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	/// <summary>
	///  AquifersElementManager
	/// </summary>
	public class AquifersElementManager : SupportElementManagerBase
	{
		#region Private Field Data
		/// <summary>
		/// These cache the field handles. They start null and are filled on first property access.
		/// </summary>
		private IEditField aquifers_aquiferconductivityfield;
		private IEditField aquifers_bottomelevationfield;
		private IEditField aquifers_conductivityslopefield;
		private IEditField aquifers_fieldcapacityfield;
		private IEditField aquifers_lowerevaporationdepthfield;
		private IEditField aquifers_lowergroundwaterlossratefield;
		private IEditField aquifers_porosityfield;
		private IEditField aquifers_tensionslopefield;
		private IEditField aquifers_unsaturatedzonemoisturefield;
		private IEditField aquifers_upperevaporationfractionfield;
		private IEditField aquifers_watertableelevationfield;
		private IEditField aquifers_wiltingpointfield;
		#endregion

		/// <summary>
		///  AquifersElementManager constructor.
		/// </summary>
		public AquifersElementManager( IDomainDataSet domainDataSet, Syrofen.Domain.DataObjects.ISupportElementManagerDataBroker supportElementManagerDataBroker ) : base( domainDataSet, supportElementManagerDataBroker)
		{
			// AssignFields runs during construction, after the base constructor. It does no work
			// as shown, so each field handle is instead resolved lazily by its property on first
			// use.
			AssignFields();
		}

		#region Aquifers_AquiferConductivity Values
		/// <summary>
		///  Gets the list of Aquifers Aquifers Conductivity field values.
		/// </summary>
		public IDictionary Aquifers_AquiferConductivitys()
		{
			// Returns whatever GetValues yields for the field as a non-generic IDictionary. Keys
			// and values are untyped objects, so callers must cast each entry themselves.
			return Aquifers_AquiferConductivityField.GetValues();
		}
		#endregion
		#region Aquifers_BottomElevation Values
		/// <summary>
		///  Gets the list of Aquifers Bottom Elevation field values.
		/// </summary>
		public IDictionary Aquifers_BottomElevations()
		{
			return Aquifers_BottomElevationField.GetValues();
		}
		#endregion
		#region Aquifers_ConductivitySlope Values
		/// <summary>
		///  Gets the list of Aquifers Conductivity Slope field values.
		/// </summary>
		public IDictionary Aquifers_ConductivitySlopes()
		{
			return Aquifers_ConductivitySlopeField.GetValues();
		}
		#endregion
		#region Aquifers_FieldCapacity Values
		/// <summary>
		///  Gets the list of Aquifers Field Capacity field values.
		/// </summary>
		public IDictionary Aquifers_FieldCapacitys()
		{
			return Aquifers_FieldCapacityField.GetValues();
		}
		#endregion
		#region Aquifers_LowerEvaporationDepth Values
		/// <summary>
		///  Gets the list of Aquifers Lower Evaporation Depth field values.
		/// </summary>
		public IDictionary Aquifers_LowerEvaporationDepths()
		{
			return Aquifers_LowerEvaporationDepthField.GetValues();
		}
		#endregion
		#region Aquifers_LowerGroundwaterLossRate Values
		/// <summary>
		///  Gets the list of Aquifers Lower Groundwater Loss Rate field values.
		/// </summary>
		public IDictionary Aquifers_LowerGroundwaterLossRates()
		{
			return Aquifers_LowerGroundwaterLossRateField.GetValues();
		}
		#endregion
		#region Aquifers_Porosity Values
		/// <summary>
		///  Gets the list of Aquifers Porosity field values.
		/// </summary>
		public IDictionary Aquifers_Porositys()
		{
			return Aquifers_PorosityField.GetValues();
		}
		#endregion
		#region Aquifers_TensionSlope Values
		/// <summary>
		///  Gets the list of Aquifers Tension Slope field values.
		/// </summary>
		public IDictionary Aquifers_TensionSlopes()
		{
			return Aquifers_TensionSlopeField.GetValues();
		}
		#endregion
		#region Aquifers_UnsaturatedZoneMoisture Values
		/// <summary>
		///  Gets the list of Aquifers Unsaturated Zone Moisture field values.
		/// </summary>
		public IDictionary Aquifers_UnsaturatedZoneMoistures()
		{
			return Aquifers_UnsaturatedZoneMoistureField.GetValues();
		}
		#endregion
		#region Aquifers_UpperEvaporationFraction Values
		/// <summary>
		///  Gets the list of Aquifers Upper Evaporation Fraction field values.
		/// </summary>
		public IDictionary Aquifers_UpperEvaporationFractions()
		{
			return Aquifers_UpperEvaporationFractionField.GetValues();
		}
		#endregion
		#region Aquifers_WaterTableElevation Values
		/// <summary>
		///  Gets the list of Aquifers Water Table Elevation field values.
		/// </summary>
		public IDictionary Aquifers_WaterTableElevations()
		{
			return Aquifers_WaterTableElevationField.GetValues();
		}
		#endregion
		#region Aquifers_WiltingPoint Values
		/// <summary>
		///  Gets the list of Aquifers Wilting Point field values.
		/// </summary>
		public IDictionary Aquifers_WiltingPoints()
		{
			return Aquifers_WiltingPointField.GetValues();
		}
		#endregion
		

		#region Aquifers_AquiferConductivity Field
		/// <summary>
		///  Accesses the actual Aquifers Aquifers Conductivity field.
		/// </summary>
		public IEditField Aquifers_AquiferConductivityField
		{
			get
			{
				// Each field handle is looked up by name once, on first access, and cached in its
				// backing variable. Later accesses reuse that handle without another lookup.
				if( aquifers_aquiferconductivityfield == null )
				{
					// The name must match the stored field name exactly. If SupportElementField
					// returns something that is not an IEditField, the cast throws, and if it
					// returns null the null is returned and looked up again next time.
					aquifers_aquiferconductivityfield = (IEditField)SupportElementField( "Aquifers_AquiferConductivity" );
				}

				return aquifers_aquiferconductivityfield;
			}
			set
			{
				// The setter replaces the cached handle. Assigning null does not clear the field
				// for good: the next get looks it up by name again.
				aquifers_aquiferconductivityfield = value;
			}
		}
		#endregion
		#region Aquifers_BottomElevation Field
		/// <summary>
		///  Accesses the actual Aquifers Bottom Elevation field.
		/// </summary>
		public IEditField Aquifers_BottomElevationField
		{
			get
			{
				if( aquifers_bottomelevationfield == null )
				{
					aquifers_bottomelevationfield = (IEditField)SupportElementField( "Aquifers_BottomElevation" );
				}

				return aquifers_bottomelevationfield;
			}
			set
			{
				aquifers_bottomelevationfield = value;
			}
		}
		#endregion
		#region Aquifers_ConductivitySlope Field
		/// <summary>
		///  Accesses the actual Aquifers Conductivity Slope field.
		/// </summary>
		public IEditField Aquifers_ConductivitySlopeField
		{
			get
			{
				if( aquifers_conductivityslopefield == null )
				{
					aquifers_conductivityslopefield = (IEditField)SupportElementField( "Aquifers_ConductivitySlope" );
				}

				return aquifers_conductivityslopefield;
			}
			set
			{
				aquifers_conductivityslopefield = value;
			}
		}
		#endregion
		#region Aquifers_FieldCapacity Field
		/// <summary>
		///  Accesses the actual Aquifers Field Capacity field.
		/// </summary>
		public IEditField Aquifers_FieldCapacityField
		{
			get
			{
				if( aquifers_fieldcapacityfield == null )
				{
					aquifers_fieldcapacityfield = (IEditField)SupportElementField( "Aquifers_FieldCapacity" );
				}

				return aquifers_fieldcapacityfield;
			}
			set
			{
				aquifers_fieldcapacityfield = value;
			}
		}
		#endregion
		#region Aquifers_LowerEvaporationDepth Field
		/// <summary>
		///  Accesses the actual Aquifers Lower Evaporation Depth field.
		/// </summary>
		public IEditField Aquifers_LowerEvaporationDepthField
		{
			get
			{
				if( aquifers_lowerevaporationdepthfield == null )
				{
					aquifers_lowerevaporationdepthfield = (IEditField)SupportElementField( "Aquifers_LowerEvaporationDepth" );
				}

				return aquifers_lowerevaporationdepthfield;
			}
			set
			{
				aquifers_lowerevaporationdepthfield = value;
			}
		}
		#endregion
		#region Aquifers_LowerGroundwaterLossRate Field
		/// <summary>
		///  Accesses the actual Aquifers Lower Groundwater Loss Rate field.
		/// </summary>
		public IEditField Aquifers_LowerGroundwaterLossRateField
		{
			get
			{
				if( aquifers_lowergroundwaterlossratefield == null )
				{
					aquifers_lowergroundwaterlossratefield = (IEditField)SupportElementField( "Aquifers_LowerGroundwaterLossRate" );
				}

				return aquifers_lowergroundwaterlossratefield;
			}
			set
			{
				aquifers_lowergroundwaterlossratefield = value;
			}
		}
		#endregion
		#region Aquifers_Porosity Field
		/// <summary>
		///  Accesses the actual Aquifers Porosity field.
		/// </summary>
		public IEditField Aquifers_PorosityField
		{
			get
			{
				if( aquifers_porosityfield == null )
				{
					aquifers_porosityfield = (IEditField)SupportElementField( "Aquifers_Porosity" );
				}

				return aquifers_porosityfield;
			}
			set
			{
				aquifers_porosityfield = value;
			}
		}
		#endregion
		#region Aquifers_TensionSlope Field
		/// <summary>
		///  Accesses the actual Aquifers Tension Slope field.
		/// </summary>
		public IEditField Aquifers_TensionSlopeField
		{
			get
			{
				if( aquifers_tensionslopefield == null )
				{
					aquifers_tensionslopefield = (IEditField)SupportElementField( "Aquifers_TensionSlope" );
				}

				return aquifers_tensionslopefield;
			}
			set
			{
				aquifers_tensionslopefield = value;
			}
		}
		#endregion
		#region Aquifers_UnsaturatedZoneMoisture Field
		/// <summary>
		///  Accesses the actual Aquifers Unsaturated Zone Moisture field.
		/// </summary>
		public IEditField Aquifers_UnsaturatedZoneMoistureField
		{
			get
			{
				if( aquifers_unsaturatedzonemoisturefield == null )
				{
					aquifers_unsaturatedzonemoisturefield = (IEditField)SupportElementField( "Aquifers_UnsaturatedZoneMoisture" );
				}

				return aquifers_unsaturatedzonemoisturefield;
			}
			set
			{
				aquifers_unsaturatedzonemoisturefield = value;
			}
		}
		#endregion
		#region Aquifers_UpperEvaporationFraction Field
		/// <summary>
		///  Accesses the actual Aquifers Upper Evaporation Fraction field.
		/// </summary>
		public IEditField Aquifers_UpperEvaporationFractionField
		{
			get
			{
				if( aquifers_upperevaporationfractionfield == null )
				{
					aquifers_upperevaporationfractionfield = (IEditField)SupportElementField( "Aquifers_UpperEvaporationFraction" );
				}

				return aquifers_upperevaporationfractionfield;
			}
			set
			{
				aquifers_upperevaporationfractionfield = value;
			}
		}
		#endregion
		#region Aquifers_WaterTableElevation Field
		/// <summary>
		///  Accesses the actual Aquifers Water Table Elevation field.
		/// </summary>
		public IEditField Aquifers_WaterTableElevationField
		{
			get
			{
				if( aquifers_watertableelevationfield == null )
				{
					aquifers_watertableelevationfield = (IEditField)SupportElementField( "Aquifers_WaterTableElevation" );
				}

				return aquifers_watertableelevationfield;
			}
			set
			{
				aquifers_watertableelevationfield = value;
			}
		}
		#endregion
		#region Aquifers_WiltingPoint Field
		/// <summary>
		///  Accesses the actual Aquifers Wilting Point field.
		/// </summary>
		public IEditField Aquifers_WiltingPointField
		{
			get
			{
				if( aquifers_wiltingpointfield == null )
				{
					aquifers_wiltingpointfield = (IEditField)SupportElementField( "Aquifers_WiltingPoint" );
				}

				return aquifers_wiltingpointfield;
			}
			set
			{
				aquifers_wiltingpointfield = value;
			}
		}
		#endregion

		#region SupportElementManagerBase Overrides
		/// <summary>
		/// The base class calls this factory to create elements. It passes this manager, so the
		/// element's cast back to AquifersElementManager always succeeds for elements made here.
		/// </summary>
		protected override IModelingElement NewModelingElement( int aid )
		{
			return new AquifersElement( aid, this, SupportElementManagerDataBroker );
		}
		#endregion
	
		/// <summary>
		///  Assigns fields to their appropriate handles.
		/// </summary>
		private void AssignFields()
		{
		}
	}
}
