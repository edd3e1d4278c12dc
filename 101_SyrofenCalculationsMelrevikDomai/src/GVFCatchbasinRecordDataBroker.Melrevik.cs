/*
 * Serves catch-basin results for gravity nodes by mixing output-reader values with
 * physical-alternative input fields registered in InitializeFields. Captured flow sums two
 * intercepted components. Gutter spread is suppressed for catalog inlets whose catalog type is a
 * ditch. Ditch top width is computed only for those same inlets, from side slope, bottom width and
 * gutter depth. Other field names go straight to the reader. A closed reader or an invalid node
 * gives double.NaN.
 */
namespace Syrofen.Calculations.Melrevik.Domain
{
  #region Using Directives


  using Syrofen.Calculations.Support;
  using Syrofen.Calculations.GVFResultReader;
  using Syrofen.Calculations.StormSewer.Domain;
  using Syrofen.Domain;
  using Syrofen.Domain.ModelingObjects;
  using Syrofen.Support.Support;
  using Syrofen.Calculations.StormSewer.OutputReader;

  #endregion

  public class GVFCatchbasinRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    #region Construction

    public GVFCatchbasinRecordDataBroker( MelrevikResultDataConnection resultDataConnection )
      : base( resultDataConnection, "GVFCatchBasinResults" )
    { }

    #endregion

    #region Member Overrides
    /// <summary>
    /// CATALOG_INLET is compared with the element's InletType field value. DITCH_INLET is compared
    /// with the inlet type read from the catalog entry.
    /// </summary>
    private const int CATALOG_INLET = 3;
    private const int DITCH_INLET = 2;

    public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
    {
      IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper) StormSewerResultDataConnection.GetOutputReaderFor( scenarioID );
      GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor( scenarioID );

      if (outputReader.IsOpen() && outputReader.IsGravityNodeValid( elementID ))
      {
        switch (fieldTypeName)
        {
          case "GVFCatchBasinResults_CapturedFlow":
             // Both intercepted components are read at time step 0, not the requested timeStep, so
             // this value is the same for every step.
             double r = outputReader.GetDoubleResult( 0, StormSewer.OutputReader.ElementResultType.GravityNode, elementID, "GVFInterceptedFlowResults_InterceptedRationalFlow" );
             double a = outputReader.GetDoubleResult( 0, StormSewer.OutputReader.ElementResultType.GravityNode, elementID, "GVFInterceptedFlowResults_InterceptedAdditionalFlow" );
             return r + a;

          case "GVFCatchBasinResults_GutterSpread":
            return ( GetGutterSpread( outputReader, elementID, scenarioID, timeStep ) );

          case "GVFCatchBasinResults_DitchTopWidth":
            return ( GetDitchTopWidth( outputReader, elementID, scenarioID ) );
          default:
             return outputReader.GetDoubleResult( timeStep, ElementResultType.GravityNode, elementID, fieldTypeName );

        }
      }
      return ( double.NaN );
     }
      /// <summary> Initializes dependent fields. </summary>
      protected override void InitializeFields()
      {
        // Registers the four catch-basin physical-alternative fields that GetGutterSpread and
        // GetDitchTopWidth later read with GetFieldValue.
        base.AddAlternativeField( "Physical_DitchBottomWidth", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative );
        base.AddAlternativeField( "Physical_DitchSideSlope", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative );
        base.AddAlternativeField( "InletType", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative );
        base.AddAlternativeField( "CatalogInletType_InletID", DomainElementType.CatchBasinElementManager, AlternativeType.PhysicalAlternative );
      }

      private double GetGutterSpread(GravityOutputReaderBase outputReader, int elementID, int scenarioID, int timeStep)
      {
        // The scenario's active physical alternative supplies the element's inlet type and, for
        // catalog inlets, the catalog entry ID.
        int alternativeID = GetAltID( AlternativeType.PhysicalAlternative, scenarioID );
        int gvfInletType = ( int ) GetFieldValue( "InletType", elementID, alternativeID );

        if (gvfInletType == CATALOG_INLET)
        {
          // The catalog entry ID is resolved to its own inlet type through a support-element
          // field. Only a catalog entry of ditch type suppresses the spread.
          IField catalogInletField = ResultDataConnection.DomainDataSet.FieldManager.SupportElementField( "InletType", 103 );
          int catalogInletTypeId = ( int ) GetFieldValue( "CatalogInletType_InletID", elementID, alternativeID );
	        int catalogInletType = ( int ) catalogInletField.GetValue( catalogInletTypeId );

          if ( catalogInletType == DITCH_INLET )
          {
            return ( double.NaN );
            
          }
        }
        // Non-catalog inlets and non-ditch catalog inlets fall through to the stored gutter spread
        // at the requested time step.
        return outputReader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, "CatchBasinGutterResults_Spread");
      }

      private double GetDitchTopWidth( GravityOutputReaderBase outputReader, int elementID, int scenarioID )
      {
        int alternativeID = GetAltID( AlternativeType.PhysicalAlternative, scenarioID );
        int gvfInletType = ( int ) GetFieldValue( "InletType", elementID, alternativeID );

        if ( gvfInletType == CATALOG_INLET )
        {
          IField catalogInletField = ResultDataConnection.DomainDataSet.FieldManager.SupportElementField( "InletType", 103 );
          int catalogInletTypeId = ( int ) GetFieldValue( "CatalogInletType_InletID", elementID, alternativeID );
          int catalogInletType = ( int ) catalogInletField.GetValue( catalogInletTypeId );
          if ( catalogInletType == DITCH_INLET )
          {
            // Top width is the bottom width plus a horizontal run on each side. With side slope 3,
            // gutter depth 0.5 and bottom width 2, each side adds 1.5, giving 2*1.5+2 = 5.0.
            // Gutter depth is read at time step 0 because this method takes no time step.
            double sideSlope = ( double ) GetFieldValue( "Physical_DitchSideSlope", elementID, alternativeID );

            double bottomWidth = ( double ) GetFieldValue( "Physical_DitchBottomWidth", elementID, alternativeID );

            double gutterDepth = outputReader.GetDoubleResult( 0, ElementResultType.GravityNode, elementID, "GVFCatchBasinResults_GutterDepth" );

            double horzDistance =  sideSlope * gutterDepth;

            return 2 * horzDistance + bottomWidth;
          }
          else return ( double.NaN );
        }
        else return ( double.NaN );     
        
      }

    #endregion
  }
}
