/*
 * Validates one energy pricing element of the current water project and returns a localized
 * message for the first problem found, or an empty string when there is none. ValidateForErrors
 * applies hard rules for each tariff type: the curve must have points, prices must not be
 * negative, and the x values must not decrease. ValidateForWarnings applies softer rules, such as
 * prices above zero and a time-of-day curve that ends within the scenario's largest time step.
 * Values come from the project's energy pricing element manager and, for some fields, from the
 * editor model owned by the list view control model passed to the constructor.
 */
using System.Collections;
using Syrofen.Water.Forms.EditorModel.Components;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Water.Forms.Application;

namespace Syrofen.Water.Forms.Application.Components
{
  public class EnergyPricingFormModel : SyrofenFormModel
  {
    #region Constructors
    
    public EnergyPricingFormModel(IApplicationModel aapplicationModel, EnergyPricingListViewControlModel listViewControlModel) 
      : base("EnergyPricingFormModel", aapplicationModel)
    {
      this.m_energyPricingListViewControlModel = listViewControlModel;
    }
    #endregion

    /// <summary>
    /// The method returns at the first failed rule, so at most one message comes back; a tariff
    /// type with no case here, such as constant, always passes.
    /// </summary>
    public string ValidateForErrors( int energyPricingId )
    {
      ISupportElementManager energyPricingElementManager = 
        ( (WaterProjectBase)DomainApplicationModel.ProjectManager.CurrentProject ).EnergyPricingElementManager;

      // The tariff type decides which curve field and which column names are checked below.
      TariffType tariffType = (TariffType)energyPricingElementManager.SupportElementField( "TariffType" ).GetValue( energyPricingId );

      switch ( tariffType )
      {
        // For time-of-day, the start price is read as a string through the editor model's field
        // definition and parsed, while the curve points are read from the element's collection
        // field.
        case TariffType.TimeOfDayType:
          {

            // check start energy price
            double startEnergyPrice = double.Parse( ((IDomainFieldDefinition)EnergyPricingEditorModel.FieldDefinitionNamed( "EnergyPricing_StartEnergyPrice" )).GetValue( energyPricingId ) as string );
           
            // check energy price curve
            ICollectionFieldListManager energyPriceCurveListManager =
              (ICollectionFieldListManager)energyPricingElementManager.SupportElementField( "EnergyPriceCurve" ).GetValue(energyPricingId);
            IUnitizedField energyPriceCurveEnergyPriceField =
              (IUnitizedField)energyPriceCurveListManager.Field( "EnergyPriceCurve_EnergyPrice" );
            IField energyPriceCurveTimeFromStartField =
              energyPriceCurveListManager.Field( "EnergyPriceCurve_TimeFromStart" );

            // Both arrays are sized by the number of price values, and times are read at the same
            // row indexes.
            IDictionary energyPricingValueList = energyPriceCurveEnergyPriceField.GetValues();
            if ( energyPricingValueList.Count == 0 )
            {
              return TextManager.Current[ "EnergyPricingPatternMustHaveOnePoint" ];
            }
            
            double[] enerygyPricingValues = new double[ energyPricingValueList.Count ];
            double[] timeFromStartValues = new double[ energyPricingValueList.Count ];

            // The loop returns at the first negative price, before any later rows are read.
            for ( int i = 0; i < energyPricingValueList.Count; ++i )
            {
              enerygyPricingValues[ i ] = energyPriceCurveEnergyPriceField.GetDoubleValue( i );
              timeFromStartValues[ i ] = (double)energyPriceCurveTimeFromStartField.GetValue( i );

              if ( enerygyPricingValues[ i ] < 0 )
              {
                return TextManager.Current[ "EnergyPricesCannotBeNegative" ];
              }
            }

            // The first time must not be exactly zero; times 0, 6, 12 fail here even though they
            // increase.
            if ( timeFromStartValues[ 0 ] == 0 )
            {
              return TextManager.Current[ "EnergyPricingFirstTimeFromStartShouldBeNonZero" ];
            }
            // Equal neighbours pass and only a strict drop fails, so times 6, 6, 12 are accepted,
            // while 6, 4, 12 are rejected at i = 0.
            for( int i = 0; i < timeFromStartValues.Length-1; ++i)
            {//subtract 1 from length since we are comparing with next value
              if ( timeFromStartValues[ i+1 ] < timeFromStartValues[ i ] )
              {
                return TextManager.Current[ "EnergyPricingTimesFromStartMustBeIncreasing" ];
              }
            }

            // This is an exact double comparison: with a start price of 0.10, last prices 0.12,
            // 0.10 pass and 0.12, 0.11 fail.
            if ( enerygyPricingValues[ enerygyPricingValues.Length - 1 ] != startEnergyPrice )
            {
              return TextManager.Current[ "EnergyPricingStartPriceMustEqualLastPrice" ];
            }

          }
          break;

        // For block rate, the same non-empty, non-negative and non-decreasing checks apply; the
        // second array holds the energy use column here.
        case TariffType.BlockRateType:
          {
            // check block rate curve
            ICollectionFieldListManager blockRateCurveListManager =
              (ICollectionFieldListManager)energyPricingElementManager.SupportElementField( "BlockRateCurve" ).GetValue( energyPricingId );
            IUnitizedField blockRateCurveEnergyPriceField =
              (IUnitizedField)blockRateCurveListManager.Field( "BlockRateCurve_EnergyPrice" );
            IField blockRateCurveTimeFromStartField =
              blockRateCurveListManager.Field( "BlockRateCurve_EnergyUse" );

            IDictionary energyPricingValueList = blockRateCurveEnergyPriceField.GetValues();
            if ( energyPricingValueList.Count == 0 )
            {
              return TextManager.Current[ "EnergyPricingPatternMustHaveOnePoint" ];
            }

            double[] enerygyPricingValues = new double[ energyPricingValueList.Count ];
            double[] timeFromStartValues = new double[ energyPricingValueList.Count ];

            for ( int i = 0; i < blockRateCurveListManager.Count; ++i )
            {
              enerygyPricingValues[ i ] = blockRateCurveEnergyPriceField.GetDoubleValue( i );
              timeFromStartValues[ i ] = (double)blockRateCurveTimeFromStartField.GetValue( i );

              if ( enerygyPricingValues[ i ] < 0 )
              {
                return TextManager.Current[ "EnergyPricesCannotBeNegative" ];
              }
            }

            for( int i = 0; i < timeFromStartValues.Length-1; ++i)
            { //subtract 1 from length since we are comparing with next value
              if ( timeFromStartValues[ i+1 ] < timeFromStartValues[ i ] )
              {
                return TextManager.Current[ "EnergyUseMustBeIncreasing" ];
              }
            }
          }
          break;

        // This case repeats the block rate checks on energy use per demand, then also requires the
        // element's billing demand to be above zero.
        case TariffType.BlockRateBasedOnDemandType:
          {

            // check block rate curve
            ICollectionFieldListManager blockRateCurveListManager =
              (ICollectionFieldListManager)energyPricingElementManager.SupportElementField( "BlockRateBasedOnDemandCurve" ).GetValue( energyPricingId );
            IUnitizedField blockRateCurveEnergyPriceField =
              (IUnitizedField)blockRateCurveListManager.Field( "BlockRateBasedOnDemandCurve_EnergyPrice" );
            IField blockRateCurveTimeFromStartField =
              blockRateCurveListManager.Field( "BlockRateBasedOnDemandCurve_EnergyUsePerDemand" );
            
            IDictionary energyPricingValueList = blockRateCurveEnergyPriceField.GetValues();
            if (energyPricingValueList.Count == 0)
            {
                return TextManager.Current["EnergyPricingPatternMustHaveOnePoint"];
            }

            double[] enerygyPricingValues = new double[ energyPricingValueList.Count ];
            double[] timeFromStartValues = new double[ energyPricingValueList.Count ];

            for (int i = 0; i < blockRateCurveListManager.Count; ++i)
            {
              enerygyPricingValues[i] = blockRateCurveEnergyPriceField.GetDoubleValue( i );
              timeFromStartValues[i] = (double)blockRateCurveTimeFromStartField.GetValue( i );

              if ( enerygyPricingValues[ i ] < 0 )
              {
                return TextManager.Current[ "EnergyPricesCannotBeNegative" ];
              }
            }

            for ( int i = 0; i < timeFromStartValues.Length - 1; ++i )
            {//subtract 1 from length since we are comparing with next value
              if ( timeFromStartValues[ i + 1 ] < timeFromStartValues[ i ] )
              {
                return TextManager.Current[ "EnergyUseMustBeIncreasing" ];
              }
            }

            // check billing demand
            IField billingDemandField = energyPricingElementManager.SupportElementField( "EnergyPricing_BillingDemand" );

            double billingDemand = (double)billingDemandField.GetValue(energyPricingId);
            // Zero is rejected as well as negative values.
            if (billingDemand <= 0)            
            {
              return TextManager.Current[ "BillingDemandMustBeGreaterThanZero" ];
            }
          }
          break;
      }

      return string.Empty;
    }

    /// <summary>
    /// Warnings follow the same first-problem-wins pattern; only the time-of-day case uses the
    /// scenario id, to look up the largest time step.
    /// </summary>
    public string ValidateForWarnings( int energyPricingId, int scenarioId )
    {
      ISupportElementManager energyPricingElementManager =
        ( (WaterProjectBase)DomainApplicationModel.ProjectManager.CurrentProject ).EnergyPricingElementManager;

      TariffType tariffType = (TariffType)energyPricingElementManager.SupportElementField( "TariffType" ).GetValue( energyPricingId );
      switch ( tariffType )
      {
        case TariffType.TimeOfDayType:
          {
            // check energy price curve
            ICollectionFieldListManager energyPriceCurveListManager =
              (ICollectionFieldListManager)energyPricingElementManager.SupportElementField( "EnergyPriceCurve" ).GetValue( energyPricingId );
            IUnitizedField energyPriceCurveEnergyPriceField =
              (IUnitizedField)energyPriceCurveListManager.Field( "EnergyPriceCurve_EnergyPrice" );
            IField energyPriceCurveTimeFromStartField =
              energyPriceCurveListManager.Field( "EnergyPriceCurve_TimeFromStart" );

            // Here the start price is read through the unitized field's double getter rather than
            // by parsing a string.
            IUnitizedField startPriceField = (IUnitizedField)energyPricingElementManager.SupportElementField( "EnergyPricing_StartEnergyPrice" );
            double startPrice = startPriceField.GetDoubleValue( energyPricingId );
            
            // A zero or negative start price warns before the curve is looked at.
            if ( startPrice <= 0 )
            {
              return TextManager.Current[ "energyStartPriceShouldBeGreaterThanZero" ];
            }
            // The count comes from the time column here, and an empty curve skips the duration
            // check below.
            int timeOfPricingCount = energyPriceCurveTimeFromStartField.GetValues().Count;
            double[] timeOfPricingList = new double[ timeOfPricingCount ];
            double[] priceAtTime = new double[ timeOfPricingCount ];

            for ( int i = 0; i < timeOfPricingCount; ++i )
            {
              priceAtTime[ i ] = energyPriceCurveEnergyPriceField.GetDoubleValue( i );
              timeOfPricingList[ i ] = (double)energyPriceCurveTimeFromStartField.GetValue( i );
            }

            // The method warns when the last curve time is greater than the scenario's largest
            // time step, for example a last time of 30 against a step of 24; only the last entry
            // is compared.
            if ( timeOfPricingCount > 0 && EnergyPricingListViewControlModel.GetLargestTimeStep( scenarioId ) < timeOfPricingList [timeOfPricingList.Length - 1] )
            {
              return TextManager.Current[ "EnergyPricingPricingExceedsEPSDuration" ];
            }
          }
          break;

        // Constant tariffs are checked only in this method; the price is parsed from the editor
        // model's string value and must be above zero.
        case TariffType.ConstantType:
          double energyPrice = double.Parse( ((IDomainFieldDefinition)EnergyPricingEditorModel.FieldDefinitionNamed( "EnergyPricing_EnergyPrice" )).GetValue( energyPricingId ) as string );

          if ( energyPrice <= 0 )
          {
            return TextManager.Current[ "energyPriceShouldBeGreaterThanZero" ];
          }
          break;

        // Both block rate kinds share one check: the above-range energy price must be above zero.
        case TariffType.BlockRateBasedOnDemandType:
        case TariffType.BlockRateType:
          double aboveRangeEnergyPrice = double.Parse( ((IDomainFieldDefinition)EnergyPricingEditorModel.FieldDefinitionNamed( "EnergyPricing_AboveRangeEnergyPrice" )).GetValue( energyPricingId ) as string );

          if ( aboveRangeEnergyPrice <= 0 )
          {
            return TextManager.Current[ "aboveRangeEnergyPriceShouldBeGreaterThanZero" ];
          }
          break;
      }

      return string.Empty;
    }

    /// <summary>
    /// Set by the constructor; the editor model and the largest time step are both reached through
    /// it.
    /// </summary>
    private EnergyPricingListViewControlModel m_energyPricingListViewControlModel;

    #region Properties
    
    public EnergyPricingListViewControlModel EnergyPricingListViewControlModel
    {
      get { return this.m_energyPricingListViewControlModel; }
    }
    
    public EnergyPricingEditorModel EnergyPricingEditorModel
    {
      // The editor model is not stored here but read through the list view control model on every
      // access.
      get { return this.EnergyPricingListViewControlModel.EnergyPricingListViewEditorModel; }
    }

    /// <summary>
    /// The value is read from the current project on every call, so it reflects the scenario active
    /// at that moment.
    /// </summary>
    public int ActiveScenarioId
    {
      get 
      {
        IDomainProject project = (IDomainProject)this.DomainApplicationModel.ProjectManager.CurrentProject;
        return project.ScenarioManager.ActiveScenarioID;
      }
    }
    #endregion
    

    #region CreateDialog

    /// <summary>
    /// Builds the advanced peak charge form model on the same application model and passes it the
    /// given editor model unchanged.
    /// </summary>
    public AdvancedPeakChargeEditorFormModel NewAdvancedPeakChargeEditorFormModel( IEditorModel energyPricingEditorModel )
    {
      return new AdvancedPeakChargeEditorFormModel( DomainApplicationModel, energyPricingEditorModel );
    }

    /// <summary>
    /// Gets the application model for water.
    /// </summary>
    /// <value>The water application model.</value>
    public IWaterApplicationModel WaterApplicationModel
    {
      get
      {
        // This is a direct cast, so an application model of another type throws
        // InvalidCastException.
        return (IWaterApplicationModel)this.DomainApplicationModel;
      }
    }

    #endregion
  }
}
