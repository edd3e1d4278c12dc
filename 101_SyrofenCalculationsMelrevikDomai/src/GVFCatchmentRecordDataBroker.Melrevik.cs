/*
 * Serves catchment results from the scenario's GVF output reader, plus a C×A value derived from
 * model input. The constructor caches the rational C coefficient field and the
 * area-definition-type field. C×A takes the catchment's unified area in acres and multiplies it by
 * either the catchment's single C or a composite C built from its subarea collection. The
 * composite falls back to the single C when the subarea percentages miss the total area by more
 * than 0.1%. Rational flow, flow time and intensity are read per time step. Any other field name,
 * a closed reader or an invalid catchment returns double.NaN.
 */
namespace Syrofen.Calculations.Melrevik.Domain
{
  #region Using Directives

  using Syrofen.Calculations.StormSewer.Domain;
  using Syrofen.Domain;
  using Syrofen.Domain.ModelingObjects;
  using Syrofen.Calculations.StormSewer.OutputReader;
  using Syrofen.Support.Support;
  using Syrofen.Calculations.HHSolver.Domain.Common.Hydrology;
  using Syrofen.Calculations.HHSolver.Domain;
  using Syrofen.Domain.StormSewer;
  using Syrofen.Calculations.GVFResultReader;
  using Syrofen.Support.NumericalMethods;

  #endregion

  public class GVFCatchmentRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    #region Construction

    public GVFCatchmentRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
      : this(resultDataConnection, "GVFCatchmentResults")
    { }

    public GVFCatchmentRecordDataBroker( MelrevikResultDataConnection resultDataConnection,
                                         string standardResultRecordName )
      : base(resultDataConnection, standardResultRecordName)
    { 
      // Both fields are looked up once here and reused by GetRationalCByAreaType and GetCompositeC
      // on every query.
      m_RationalCCoeffField = ( IUnitizedField ) resultDataConnection.DomainDataSet.DomainElementManager( ( int ) DomainElementType.CatchmentElementManager ).DomainElementField( "RationalMethodType_RationalCCoefficient", "Hydrologic" );
      m_AreaDefTypeField = resultDataConnection.DomainDataSet.DomainElementManager( ( int ) DomainElementType.CatchmentElementManager ).DomainElementField( "AreaDefinitionType", "Hydrologic" );
    }
    #endregion

    private IField m_RationalCCoeffField = null;
    private IField m_AreaDefTypeField = null;
    #region Member Overrides

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper) StormSewerResultDataConnection.GetOutputReaderFor( scenarioID );
      GVFOutputReader outputReader = (GVFOutputReader) outputReaderWrapper.GetOutputReaderFor( scenarioID );
      if (outputReader.IsOpen() && outputReader.IsCatchmentValid(elementID))
      {
        switch (fieldTypeName)
        {
          case "GVFCatchmentResults_CatchmentCA":
             IUnitizedField unifiedAreaField = ( IUnitizedField ) base.ResultDataConnection.DomainDataSet.DomainElementManager( ( int ) DomainElementType.CatchmentElementManager ).ResultField( "GravityDerivedPolygonResults_UnifiedArea", "GravityDerivedPolygonResults" );
             // Setting the working unit to acres makes GetDoubleValue return acres, so the product
             // below is C times acres.
             unifiedAreaField.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Acres;
             double totalCatchmentArea = unifiedAreaField.GetDoubleValue(elementID);


             double rationalCBaseOnAreaType = GetRationalCByAreaType(elementID, totalCatchmentArea); 
             return ( totalCatchmentArea * rationalCBaseOnAreaType );

          case "GVFCatchmentResults_CatchmentRationalFlow":
          case "GVFCatchmentResults_CatchmentFlowTime":
          case "GVFCatchmentResults_CatchmentIntensity":
          {
            return ( outputReader.GetDoubleResult( timeStep, ElementResultType.Catchment, elementID, fieldTypeName ) );
          }
          default:
            return ( double.NaN );
        }
      }
      return ( double.NaN );
    }

    private double GetRationalCByAreaType(int catchmentId, double totalAreaAcres)
    {
       AreaDefinitionTypeEnum areaDefinitionType = ( AreaDefinitionTypeEnum ) m_AreaDefTypeField.GetValue( catchmentId );
       // A Basic area definition uses the catchment's single C. Every other area definition type
       // goes through the subarea composite.
       if ( areaDefinitionType == AreaDefinitionTypeEnum.Basic ) return ( double ) m_RationalCCoeffField.GetValue( catchmentId );
       else return ( GetCompositeC( catchmentId, totalAreaAcres ) );     
    }

    private double GetCompositeC(int catchmentId, double totalAreaAcres)
    {
      IField compositeCSubareaField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField( "SubareaCollection", "Hydrologic", "Catchment" );
      // The collection value is a list manager whose fields are indexed by subarea row, from 0 to
      // Count-1.
      ICollectionFieldListManager fieldListManager = ( ICollectionFieldListManager ) compositeCSubareaField.GetValue( catchmentId );
      IUnitizedField subAreaPct = fieldListManager.Field( "SubareaCollection_PercentOfTotalArea" ) as IUnitizedField;
      // Percent is read in PCNT units, so GetDoubleValue is divided by 100 before it is multiplied by the total area.
      subAreaPct.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.PercentPercent;
      IUnitizedField subareaRunoff = fieldListManager.Field( "SubareaCollection_RunoffCoefficient" ) as IUnitizedField;
      
      double compositeC = 0;
      double accumulatedAreaBasedOnPct = 0;
      // Total Subarea, these value need to be sum up and comparison with the catchment total area.
      ICAreaDataCollection compositeCAreaCollection = new CAreaDataCollection( fieldListManager.Count );
      for ( int i = 0 ; i < fieldListManager.Count ; i++ )
      {
        // Each subarea's area is its percent share of the total, so 40 percent of 12 acres is 4.8
        // acres. The area and its runoff C are added as a pair, and the collection works out the
        // composite when Compute runs.
        double areaThisSubArea = subAreaPct.GetDoubleValue( i ) / 100.0 * totalAreaAcres;
        accumulatedAreaBasedOnPct +=  areaThisSubArea;
        double runoffCThisSubArea = subareaRunoff.GetDoubleValue( i );
         compositeCAreaCollection.Add( runoffCThisSubArea, areaThisSubArea );       
      }
      // CompositeC is read only after Compute has run over all the added pairs.
      compositeCAreaCollection.Compute();
      compositeC =  compositeCAreaCollection.CompositeC;


       // The subarea percentages must match the total within 0.1 percent either way. With 10
       // acres, a sum of 10.02 exceeds 10.01, and a sum of 9.98 falls short because 9.98*1.001 is
       // below 10. Both cases return the catchment's single C instead of the composite. An empty
       // collection sums to 0, so it also falls back for any positive area.
       if ( accumulatedAreaBasedOnPct > totalAreaAcres*1.001 ){
             //? Compositing them together would be larger than the total area of the catchment?
             return ( (double) m_RationalCCoeffField.GetValue( catchmentId ) );           
       }
       else if ( totalAreaAcres > accumulatedAreaBasedOnPct *1.001 )
       {
             //? Subtotal doesnt cover the entire area of the catchment?
            return (double) m_RationalCCoeffField.GetValue( catchmentId );
       }
       else return compositeC;

    }
    #endregion
  }
}
