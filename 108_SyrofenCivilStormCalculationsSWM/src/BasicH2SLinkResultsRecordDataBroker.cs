/*
 * Serves per-link water-quality statistics from a scenario's SW2 result reader: H2S and BOD at
 * inlet and outlet, and detention time. A value is produced only when the reader is open, supports
 * water quality and the element is a mapped link; otherwise NaN is returned. GetLinkValue picks
 * one helper per statistic by field name, and each helper reads link statistics by link index, so
 * the result is the same for every time step. The time series takes its length from the inlet
 * depth series and fills every slot with that constant.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class BasicH2SLinkResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        BoundedResultsHelper _BoundedResultHelper;

        public BasicH2SLinkResultsRecordDataBroker( SWMMResultDataConnection resultDataConnection, BoundedResultsHelper boundedResultsHelper ) :
            base( resultDataConnection, "BasicH2SLinkResults" )
        {
            _BoundedResultHelper = boundedResultsHelper;
        }

        public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
        {
            SW2ResultReader reader = SWMMResultDataConnection.SWOutputReader( scenarioID );
            if ( reader.IsOpen() && reader.SupportsWaterQuality && SWMMResultDataConnection.IsMappedLink( elementID, scenarioID ) )
            {
                return GetLinkValue( elementID, scenarioID, fieldTypeName, timeStep, reader );
            }
            else
            {
                return Double.NaN;
            }
        }

        public override Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
        {
            SW2ResultReader reader = SWMMResultDataConnection.SWOutputReader( scenarioID );
            if ( reader.IsOpen() && reader.SupportsWaterQuality && SWMMResultDataConnection.IsMappedLink( elementID, scenarioID ) )
            {
                // The index is looked up only after the mapping check, so LinkIndex is asked only
                // about mapped links.
                Int32 index = this.SWMMResultDataConnection.LinkIndex( elementID, scenarioID );
                //
                // Read the depths:
                //
                var values =FloatArrayToDoubleArray( reader.DynamicResults.GetLinkValuesOverTime( index, SW2LinkResults.DepthIn ) );
                //
                // Get a constant value:
                //
                double valueToFill = ( double )GetLinkValue( elementID, scenarioID, fieldTypeName, 0, reader );
                //
                // Fill the new Array with the constant value:
                //
                for ( int i = 0; i < values.Length; i++ )
                {
                    values[ i ] = valueToFill;
                }
                return values;
            }
            return NaNDoubleArray( scenarioID );
        }

        /// <summary>
        /// Maps the link ID to its index and selects the statistic by field name. Any name not
        /// listed returns NaN boxed as a double, so the cast to double in GetValuesOverTime still
        /// succeeds.
        /// </summary>
        object GetLinkValue( int elementID, int scenarioID, string fieldTypeName, int timeStep, ISW2ResultReader sw2reader )
        {
            int elementIndex = this.SWMMResultDataConnection.LinkIndex( elementID, scenarioID );
            switch ( fieldTypeName )
            {
                //
                // Values over link:  These do not change at all across the simulation...
                //

                case "BasicH2SLinkResults_H2SConcentrationIn":
                    return LinkH2Sin( timeStep, elementIndex, sw2reader );

                case "BasicH2SLinkResults_H2SConcentrationOut":
                    return LinkH2Sout( timeStep, elementIndex, sw2reader );

                case "BasicH2SLinkResults_BODConcentrationIn":
                    return LinkBODin( timeStep, elementIndex, sw2reader );

                case "BasicH2SLinkResults_BODConcentrationOut":
                    return LinkBODout( timeStep, elementIndex, sw2reader );

                case "BasicH2SLinkResults_DetentionTime":
                    return LinkDetentionTime( timeStep, elementIndex, sw2reader );

                default:
                    return Double.NaN;
            }
        }

        #region Link Results

        /// <summary>
        /// None of these helpers uses timeStep; each reads a single link statistic at the given
        /// index.
        /// </summary>
        double LinkH2Sin( int timeStep, int elementIndex, ISW2ResultReader sw2reader )
        {
            return sw2reader.LinkStatistics.GetResult( LinkStatistics.H2Sin, elementIndex );
        }

        double LinkH2Sout( int timeStep, int elementIndex, ISW2ResultReader sw2reader )
        {
            return sw2reader.LinkStatistics.GetResult( LinkStatistics.H2Sout, elementIndex );
        }

        double LinkBODin( int timeStep, int elementIndex, ISW2ResultReader sw2reader )
        {
            return sw2reader.LinkStatistics.GetResult( LinkStatistics.BODin, elementIndex );
        }

        double LinkBODout( int timeStep, int elementIndex, ISW2ResultReader sw2reader )
        {
            return sw2reader.LinkStatistics.GetResult( LinkStatistics.BODout, elementIndex );
        }

        double LinkDetentionTime( int timeStep, int elementIndex, ISW2ResultReader sw2reader )
        {
            return sw2reader.LinkStatistics.GetResult( LinkStatistics.DetentionTime, elementIndex );
        }

        #endregion
    }
}
