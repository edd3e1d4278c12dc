/*
 * Returns the branch number of a node or link from a scenario's FLD output index maps. The
 * element's domain type decides whether the node map or the link map is used. A closed reader, an
 * invalid element or an unlisted type gives 0. Series over time are not available and give the
 * NaNDoubleArray result.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using _OutputReader = Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
  /// <summary>
  /// The results <seealso cref="ResultRecordDataBroker"/> encapsulates branch results for elements with FLD results.
  /// </summary>
  [SuppressMessage( "Microsoft.Design" ,"CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable" )]
  internal sealed class FloodwaveElementDataBroker :FLDResultRecordDataBrokerBase
  {
      public FloodwaveElementDataBroker( FLDResultDataConnection resultDataConnection )
      : base( resultDataConnection ,"FloodwaveElementResults" )
    {}

    /// <summary>
    /// The field name is checked only after the reader and element checks, so an unknown name
    /// throws only for a valid element in an open reader.
    /// </summary>
    public override object GetValue( int elementID ,int scenarioID ,string fieldTypeName ,int timeStep )
    {
      _OutputReader.DWOutputReader reader = this.FLDResultDataConnection.OutputReader( scenarioID );
      if ( reader.IsOpen() )
      {
        if ( reader.IsLinkValid( elementID ) || reader.IsNodeValid( elementID ) )
        {
          if ( String.Compare( fieldTypeName ,"FloodwaveElementResults_BranchID" ,StringComparison.Ordinal ) == 0 )
          {
            // Node-like types read NodeIdBranchNumberMap and link-like types read
            // LinkIdBranchNumberMap; the value is returned as stored in the map, and a type not
            // listed gives 0.
            switch ( this.FLDResultDataConnection.DomainDataSet.DomainElementTypeID( elementID ) )
            {
              case ( int )HmFldElementType.Bridge:
              case ( int )HmFldElementType.Junction:
              case ( int )HmFldElementType.OutflowPlaceholder:
              case ( int )HmFldElementType.InflowNode:
              case ( int )HmFldElementType.PondFullArea:
              case ( int )HmFldElementType.Pond:
              case ( int )HmFldElementType.InternalBoundary:
                return reader.ElementIDIndexMap.NodeIdBranchNumberMap[elementID];
              case ( int )HmFldElementType.Conduit:
              case ( int )HmFldElementType.Gutter:
              case ( int )HmFldElementType.OutFlowCalculation:
              case ( int )HmFldElementType.Stream:
                return reader.ElementIDIndexMap.LinkIdBranchNumberMap[elementID];
              default:
                return 0;
            }
          }
          else
            throw new IndexOutOfRangeException();
        }
        else
          return 0;
      }
      else
        return 0;
    }

    /// <summary>
    /// Branch numbers do not change over time, so every field and element gives the same fallback
    /// array.
    /// </summary>
    public override Array GetValuesOverTime( int elementID ,int scenarioID ,string fieldTypeName )
    {
      return this.NaNDoubleArray( scenarioID );
    }
  }
}
