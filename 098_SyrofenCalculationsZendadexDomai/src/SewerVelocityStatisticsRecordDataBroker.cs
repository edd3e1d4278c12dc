/*
 * Answers the max-velocity and time-to-max-velocity statistics for an element by first deciding
 * which result source holds it. Gravity nodes, boundaries that are not gravity structures, and
 * conduits are read from the gravity output reader's statistics. For nodes and boundaries whose
 * reader is not a SewerGravityEPSOutputReader, max velocity is instead taken from another record
 * broker at step 0. Elements matching none of these are looked up in the scenario's pressure
 * results reader, which also supplies time to max velocity. An unknown field, a closed reader or
 * an element found nowhere yields NaN.
 */
using System.Globalization;

using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Zendadex.Domain
{
	/// <summary>
	/// Implements access into the basicVelocityResults record (for velocity related results)
	/// </summary>
	public class SewerVelocityStatisticsRecordDataBroker : StormSewerResultRecordDataBrokerBase
	{
		public SewerVelocityStatisticsRecordDataBroker( IResultDataConnection resultDataConnection )
			: base( resultDataConnection, "VelocityStatistics" )
		{
		}
		public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
		{
			IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
			GravityOutputReaderBase gravityOutputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);
			// The type ID is needed only to keep gravity structure elements out of the boundary
			// branch below.
			int elementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID( elementID );

			if( gravityOutputReader.IsOpen() )
			{
				if( gravityOutputReader.IsGravityNodeValid( elementID ) )
				{
                    switch (fieldTypeName)
					{
                        case "VelocityStatistics_TimeToMaxVelocity":
                            // Is a gravity output reader and is GPS
                            if (gravityOutputReader is SewerGravityEPSOutputReader)
                            {
                                return ((GravityOutputStatisticsReaderBase)gravityOutputReader.Statistics).StatisticsDoubleResultFor(
                                    ElementResultType.GravityNode, elementID, fieldTypeName);
                            }
						// For a reader other than SewerGravityEPSOutputReader, this break leads to
						// the return of 0d after the switch, not to NaN.
						break;
                        case "VelocityStatistics_MaxVelocity":
                            if (gravityOutputReader is SewerGravityEPSOutputReader)
						    {
							    return ((GravityOutputStatisticsReaderBase)gravityOutputReader.Statistics).StatisticsDoubleResultFor(
								    ElementResultType.GravityNode, elementID, fieldTypeName);
						    }
						    else
						    {
								// Max velocity for a gravity node under such a reader is delegated
								// to the BoundingVelocityResults broker's VelocityIn value at step
								// 0.
								return ResultDataConnection.ResultRecordDataBroker( "BoundingVelocityResults" ).GetValue( elementID, scenarioID, "BoundingVelocityResults_VelocityIn", 0 );
                            }
                        default:
                            return double.NaN;
					}
					// Reached only through the break in the TimeToMaxVelocity case, so that field
					// reads 0 for gravity nodes under any reader other than
					// SewerGravityEPSOutputReader.
					return 0d;
				}
				else if( gravityOutputReader.IsBoundaryValid( elementID ) && elementTypeID != (int)DomainElementType.GravityStructureElementManager )
				{
					switch( fieldTypeName )
					{
                        case "VelocityStatistics_TimeToMaxVelocity":
                            // The check uses the header version number modulo 1000. For example,
                            // 2003 gives 3 and returns NaN, while 1004 gives 4 and continues.
                            if (gravityOutputReader.Header.VersionNumber % 1000 < 4)
                            {
                                return double.NaN;
                            }

                            // Is a gravity output reader and is GPS
                            if (gravityOutputReader is SewerGravityEPSOutputReader)
                            {
                                return ((GravityOutputStatisticsReaderBase)gravityOutputReader.Statistics).StatisticsDoubleResultFor(
                                    ElementResultType.Boundary, elementID, fieldTypeName);
                            }
                            // As in the gravity node branch, this break returns 0d after the
                            // switch.
                            break;
                        case "VelocityStatistics_MaxVelocity":
                            if( gravityOutputReader.Header.VersionNumber % 1000 < 4 )
							{
								return double.NaN;
							}

                            if (gravityOutputReader is SewerGravityEPSOutputReader)
						    {
							    return ((GravityOutputStatisticsReaderBase)gravityOutputReader.Statistics).StatisticsDoubleResultFor( 
								    ElementResultType.Boundary, elementID, fieldTypeName );
						    }
						    else
						    {
							    // Boundaries under a reader other than SewerGravityEPSOutputReader
							    // take their max velocity from the BasicVelocityResults broker's
							    // Velocity field at step 0.
							    return ResultDataConnection.ResultRecordDataBroker( "BasicVelocityResults" ).GetValue( elementID, scenarioID, "BasicVelocityResults_Velocity", 0 );
						    }
                        default:
                            return double.NaN;
					}
					return 0d;
				}
				else if( gravityOutputReader.IsConduitValid( elementID ) )
				{
                    // Conduits read both statistics without checking the reader's type, and every
                    // other field gives NaN.
                    if (fieldTypeName == "VelocityStatistics_TimeToMaxVelocity" || fieldTypeName == "VelocityStatistics_MaxVelocity")
					{
                        return ((GravityOutputStatisticsReaderBase)gravityOutputReader.Statistics).StatisticsDoubleResultFor(
                            ElementResultType.Conduit, elementID, fieldTypeName);
					}
                    else
                    {
                        return double.NaN;
                    }
				}
                else
                {
                     // Elements the gravity reader does not know are looked up in the pressure
                     // results, whose reader is chosen per scenario and element and keys elements
                     // by their ID string.
                     PressureResultsReader resultsReader = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);
                     string currentElemID = elementID.ToString( CultureInfo.InvariantCulture );

                     if( resultsReader != null )
                     {
                          // Is a node?
                          if( resultsReader.NodeIDExists( currentElemID ) == true ||
                              resultsReader.LinkIDExists( currentElemID ) == true )
                          {
                                     switch( fieldTypeName )
                                     {
                                         case "VelocityStatistics_MaxVelocity":
                                              {
                                                   return resultsReader.GetMaxVelocity( currentElemID );
                                              }
                                         case "VelocityStatistics_TimeToMaxVelocity":
                                              {
                                                   // The pressure reader's time of max velocity is
                                                   // divided by 3600. For example, 5400 becomes 1.5.
                                                   return resultsReader.GetTimeOfMaxVelocity( currentElemID ) / 3600d;
                                              }
                                         // This field is listed explicitly but shares the NaN
                                         // result of the default case.
                                         case "VelocityStatistics_Velocity":
                                         default:
                                              {
                                                   return double.NaN;
                                              }
                                     }
                                }
                          }
                     }
            }
			// Reached when the gravity reader is closed, or when the pressure reader is null or
			// lacks the element as a node or link.
			return double.NaN;

		}

		/// <summary>
		/// Finds the element's type, asks that type's element manager for its
		/// Physical_InvertElevation field in the Physical group, and reads the element's double
		/// value from it.
		/// </summary>
		private double GetInvertElevationOfGravityNodeInFeet(int scenarioID, int elementID)
		{
			
			int elementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
			IUnitizedField invertElevationField = (IUnitizedField)
				ResultDataConnection.DomainDataSet.DomainElementManager(elementTypeID)
				.DomainElementField("Physical_InvertElevation", "Physical");

			return invertElevationField.GetDoubleValue(elementID);
		}
	}
}
