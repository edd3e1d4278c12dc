/*
 * Describes the editable fields of an energy pricing element and the rules that lock some of them.
 * InitializeFieldDefinitions adds definitions in a fixed order. Most fields come from the manager
 * as a support element manager: plain, unitized, time-of-day, choice and collection (sub-table)
 * fields. Two delegates read the current bound values of the peak-charge flags and the tariff
 * type. From these they decide whether the peak-charge fields and the advanced peak-charge flag
 * can be edited. New, edit and remove are always allowed, and the report key is the model's name.
 */
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Water.Forms.EditorModel.Collections.Components;

namespace Syrofen.Water.Forms.EditorModel.Components
{
	public class EnergyPricingEditorModel : DomainElementEditorModelBase, IReportEditorModel
	{
		public EnergyPricingEditorModel( IModelingElementManager amanager, 
										 NumericPresentationManager anpm, 
										 DomainElementEventChannel achannel, 
										 UndoManager aundomanager,
										 IDomainProject aprojectDomain)
			: base("EnergyPricingEditorModel", 61, amanager, anpm, achannel, aundomanager, aprojectDomain)
		{
		}

		public IList ReportFieldDefinitions()
		{
			return FieldDefinitions;
		}

		public override bool AllowNew
		{ 
			get { return true; }
		}
		
		public override bool AllowEdit
		{ 
			get { return true; }
		}
		
		public override bool AllowRemove
		{ 
			get { return true; }
		}

		/// <summary>
		/// Reads the Label field for the current element, and returns an empty string when
		/// ElementId is zero or negative.
		/// </summary>
		public string ElementLabel  
		{
			get
			{
				if ( ElementId > 0 )
				{
					IField @field = Manager.ModelingElementField( "Label" );
					return ( string ) @field.GetValue( ElementId );
				}
				else
				{
					return "";
				}
			}
		}

		public string ReportTypeKey
		{
			get
			{
				return Name;
			}
		}

		protected override void InitializeFieldDefinitions()
		{
			IEditField dataField = null;

			// ElementID
			IField idField = Manager.ModelingElementField( "ElementID" );
			// ElementID is shown with a default of 0 and made read-only right after it is added,
			// through the last item in the list.
			FieldDefinitions.Add( new DomainFieldDefinition( this, idField, idField.Name, 0 ) );
			(( FieldDefinitionBase ) FieldDefinitions[ FieldDefinitions.Count - 1] ).ReadOnly = true;

			// Label
			dataField = ( IEditField ) Manager.ModelingElementField( "Label" );
			FieldDefinitions.Add( new DomainFieldDefinition( this, dataField, dataField.Name, dataField.DefaultValue ) );

			// Notes
			dataField = ( IEditField ) Manager.ModelingElementField( "Notes" );
			FieldDefinitions.Add( new DomainFieldDefinition( this, dataField, dataField.Name, dataField.DefaultValue ) );

			// ENERGY_PRICING_INCLUDE_PEAK_DEMAND_CHARGE
			dataField = GetField( "EnergyPricing_IncludePeakDemandCharge" );
			FieldDefinitions.Add( new DomainFieldDefinition( this, dataField, dataField.Name, dataField.DefaultValue ) );

			// ENERGY_PRICING_PEAK_DEMAND_CHARGE
			dataField = GetField( "EnergyPricing_PeakDemandCharge" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, dataField, dataField.Name, dataField.DefaultValue, NumericPresentationManager[ ( ( IDomainField ) dataField ).FieldType.NumericFormatterName ] ) );
			( ( FieldDefinitionBase ) FieldDefinitions[ FieldDefinitions.Count -1 ] ).ReadOnlyDelegate = SimplePeakChargesDelegate;

			// ENERGY_PRICING_BILLING_PERIOD
			dataField = GetField( "EnergyPricing_BillingPeriod" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, dataField, dataField.Name, dataField.DefaultValue, NumericPresentationManager[ ( ( IDomainField ) dataField ).FieldType.NumericFormatterName ] ) );
			( ( FieldDefinitionBase ) FieldDefinitions[ FieldDefinitions.Count -1 ] ).ReadOnlyDelegate = SimplePeakChargesDelegate;

			// ENERGY_PRICING_START_TIME
			dataField = GetField( "EnergyPricing_EnergyPricingStartTime" );
			// The start time is edited as a time of day and shown with the current culture's short
			// time pattern, so its display changes with the user's locale.
			FieldDefinitions.Add( new DomainDateTimeFieldDefinition( this, dataField, dataField.Name, dataField.DefaultValue ) );
			( ( DomainDateTimeFieldDefinition ) FieldDefinitions[ FieldDefinitions.Count - 1 ] ).Format = DateTimeFormat.Time;
			( ( DomainDateTimeFieldDefinition ) FieldDefinitions[ FieldDefinitions.Count - 1 ] ).CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;

			// ENERGY_PRICING_START_ENERGY_PRICE
			dataField = ( IEditField ) EnergyPricingElementManager.SupportElementField ( "EnergyPricing_StartEnergyPrice" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, dataField, dataField.Name, dataField.DefaultValue, NumericPresentationManager[ ( ( IDomainField ) dataField ).FieldType.NumericFormatterName ] ) );

			// PatternCurve
			FieldDefinitions.Add( NewPatterCurveFieldDefinition() );

			// Pattern count
			IField countField = GetField( "EnergyPriceCurveCount" );
			// The curve count is display-only, with a default of 0 and read-only set straight
			// after it is added.
			FieldDefinitions.Add( new DomainFieldDefinition( this, countField, countField.Name, 0 ) );
			( ( FieldDefinitionBase ) FieldDefinitions[ FieldDefinitions.Count - 1] ).ReadOnly = true;

			// PriceScheduleField
			dataField = ( IEditField ) EnergyPricingElementManager.SupportElementField ( "TariffType" );
			// Tariff type and peak charge type use the factory's choice definitions built from the
			// enumerated fields, and SimplePeakChargesDelegate reads the TariffType value back by
			// name.
			FieldDefinitions.Add( ChoiceFieldDefinitionFactory.New( dataField.Name, this, ( IEnumeratedField ) dataField ) );

			dataField = ( IEditField ) EnergyPricingElementManager.SupportElementField( "PeakChargeType" );
			FieldDefinitions.Add ( ChoiceFieldDefinitionFactory.New( dataField.Name, this, ( IEnumeratedField ) dataField ) );

			// ENERGY_PRICING_ABOVE_RANGE_ENERGY_PRICE
			dataField = ( IEditField ) EnergyPricingElementManager.SupportElementField ( "EnergyPricing_AboveRangeEnergyPrice" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, dataField, dataField.Name, dataField.DefaultValue, NumericPresentationManager[ ( ( IDomainField ) dataField ).FieldType.NumericFormatterName ] ) );

			// ENERGY_PRICING_BILLING_DEMAND
			dataField = ( IEditField ) EnergyPricingElementManager.SupportElementField ( "EnergyPricing_BillingDemand" );
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, dataField, dataField.Name, dataField.DefaultValue, NumericPresentationManager[ ( ( IDomainField ) dataField ).FieldType.NumericFormatterName ] ) );

			// BlockRateCurve
			dataField = (IEditField) EnergyPricingElementManager.SupportElementField ( "BlockRateCurve" );
			// Block rate and demand-based block rate curves are edited as sub-tables through the
			// given table model types.
			FieldDefinitions.Add( new CollectionDomainFieldDefinition( dataField.Name, typeof( EnergyPricingBlockRateCurveTableModel ), this, NumericPresentationManager, dataField, dataField.Name ) );

			// BlockRateBasedOnDemandCurve
			dataField = (IEditField) EnergyPricingElementManager.SupportElementField ( "BlockRateBasedOnDemandCurve" );
			FieldDefinitions.Add( new CollectionDomainFieldDefinition( dataField.Name, typeof( EnergyPricingBlockRateBasedOnDemandCurveTableModel ), this, NumericPresentationManager, dataField, dataField.Name ) );

			// EnergyPricing_EnergyPrice
			dataField = EnergyPricingElementManager.SupportElementField ( "EnergyPricing_EnergyPrice" ) as IEditField;
			FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, dataField, dataField.Name, dataField.DefaultValue, NumericPresentationManager[ ( dataField as IDomainField ).FieldType.NumericFormatterName ] ) );

			// EnergyPricing_UseAdvancedPeakCharges
			dataField = GetField( "EnergyPricing_UseAdvancedPeakCharges" );
			FieldDefinitions.Add( new DomainFieldDefinition( this, dataField, dataField.Name, dataField.DefaultValue ) );
			( ( FieldDefinitionBase ) FieldDefinitions[ FieldDefinitions.Count -1 ] ).ReadOnlyDelegate = IncludePeakDemandChargeDelegate;

			// ClockTimePeakCharges
			dataField = ( IEditField ) EnergyPricingElementManager.SupportElementField ( "ClockTimePeakCharges" );
			FieldDefinitions.Add( new CollectionDomainFieldDefinition( dataField.Name, typeof( ClockTimePeakChargesTableEditorModel ), this, NumericPresentationManager, dataField, dataField.Name ) );

			// SimulationTimePeakCharges
			dataField = ( IEditField ) EnergyPricingElementManager.SupportElementField ( "SimulationTimePeakCharges" );
			FieldDefinitions.Add( new CollectionDomainFieldDefinition( dataField.Name, typeof( SimulationTimePeakChargesTableEditorModel ), this, NumericPresentationManager, dataField, dataField.Name ) );
		}

		private CollectionDomainFieldDefinition NewPatterCurveFieldDefinition()
		{
			IEditField dataField = GetField( "EnergyPriceCurve" );
			CollectionDomainFieldDefinition fieldDefinition = new CollectionDomainFieldDefinition( dataField.Name, typeof( EnergyPricingCurveTableEditorModel ), this, NumericPresentationManager, dataField, dataField.Name );
			return fieldDefinition;
		}

		/// <summary>
		/// The "as" cast gives null instead of throwing when the field is not editable.
		/// </summary>
		private IEditField GetField( string fieldName )
		{
			return EnergyPricingElementManager.SupportElementField ( fieldName ) as IEditField;
		}
		
		/// <summary>
		/// Returns true while no field definitions exist, so calls made before initialization do
		/// not look up missing bindings. After that it returns the negation of the
		/// include-peak-demand-charge value, which must be a non-null bool.
		/// </summary>
		private bool IncludePeakDemandChargeDelegate( IFieldDefinition afd, int aintId )
		{
			if ( FieldDefinitions.Count == 0 )
				return true;
			IBindingFieldDefinition bindingFieldDef = BindingFieldDefinitionNamed ( "EnergyPricing_IncludePeakDemandCharge" );

			return !( bool ) bindingFieldDef.Value;
		}

		/// <summary>
		/// Returns false only when the peak charge is included and is not overridden by advanced
		/// charges. For block-rate tariffs, include=true with advanced=false gives false, and
		/// include=true with advanced=true gives true. For other tariffs, including a null tariff,
		/// any include=true gives false.
		/// </summary>
		private bool SimplePeakChargesDelegate( IFieldDefinition afd, int aintId )
		{
			if ( FieldDefinitions.Count == 0 )
				return true;
			
			IBindingFieldDefinition includePeakDemandChargesBindingFieldDef = BindingFieldDefinitionNamed ( "EnergyPricing_IncludePeakDemandCharge" );
			bool includePeakDemandCharge = ( bool) includePeakDemandChargesBindingFieldDef.Value;

			IBindingFieldDefinition useAdvancedPeakChargesBindingFieldDef = BindingFieldDefinitionNamed ( "EnergyPricing_UseAdvancedPeakCharges" );
			bool useAdvancedPeakCharges = ( bool )useAdvancedPeakChargesBindingFieldDef.Value;

			IBindingFieldDefinition tariffTypeBindingFieldDef = BindingFieldDefinitionNamed ( "TariffType" );
			// A null tariff value is read as TwoPart, so it follows the default branch.
			TariffType tariffType = tariffTypeBindingFieldDef.Value == null ? TariffType.TwoPart : ( TariffType ) tariffTypeBindingFieldDef.Value;
			
			switch ( tariffType )
			{
				case TariffType.BlockRateType:
				case TariffType.BlockRateBasedOnDemandType:
				{
					// This condition reduces to includePeakDemandCharge &&
					// !useAdvancedPeakCharges.
					if ( includePeakDemandCharge && !( includePeakDemandCharge && useAdvancedPeakCharges ) )
						return false;
					else
						return true;

				}

				default:
				{
					if ( includePeakDemandCharge )
						return false;
					else 
						return true;
				}
			}
		}

		/// <summary>
		/// Casts Manager to ISupportElementManager on every access, and throws if the manager is of
		/// another type.
		/// </summary>
		private ISupportElementManager EnergyPricingElementManager
		{
			get
			{
				return ( ISupportElementManager ) Manager;
			}
		}
	}
}
