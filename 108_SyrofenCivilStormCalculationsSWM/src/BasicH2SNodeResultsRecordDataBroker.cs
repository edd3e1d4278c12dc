using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    /// <summary>
    /// Returns node H2S, BOD and detention-time statistics. These are single values for the whole
    /// run, so timeStep never changes the result.
    /// </summary>
    public class BasicH2SNodeResultsRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        BoundedResultsHelper _BoundedResultHelper;

        public BasicH2SNodeResultsRecordDataBroker( SWMMResultDataConnection resultDataConnection, BoundedResultsHelper boundedResultsHelper ) :
            base( resultDataConnection, "BasicH2SNodeResults" )
        {
            _BoundedResultHelper = boundedResultsHelper;
        }

        public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
        {
            SW2ResultReader reader = this.SWMMResultDataConnection.SWOutputReader( scenarioID );
            // The NaN result also covers results written without water quality.
            if ( reader.IsOpen() && reader.SupportsWaterQuality )
            {
                return GetNodeValue( elementID, scenarioID, fieldTypeName, timeStep, reader );
            }
            else
            {
                return Double.NaN;
            }
        }

        public override Array GetValuesOverTime( int elementID, int scenarioID, string fieldTypeName )
        {
            SW2ResultReader reader = this.SWMMResultDataConnection.SWOutputReader( scenarioID );
            // The index is resolved before the reader is checked, so a mapping lookup happens even
            // when the reader is closed.
            Int32 index = this.GetNodeIndex( elementID, scenarioID );
            if ( reader.IsOpen() && reader.SupportsWaterQuality )
            {
                //
                // Read the depths:
                //
                var values = FloatArrayToDoubleArray(reader.DynamicResults.GetNodeValuesOverTime(index, SW2NodeResults.DepthAboveInvertOffset));
                //
                // Get a constant value:
                //
                double valueToFill = ( double )GetNodeValue( elementID, scenarioID, fieldTypeName, 0, reader );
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
        /// Unknown field names return NaN. The returned value is a boxed double, which
        /// GetValuesOverTime unboxes as double.
        /// </summary>
        object GetNodeValue( int elementID, int scenarioID, string fieldTypeName, int timeStep, ISW2ResultReader sw2reader )
        {
            int elementIndex = this.GetNodeIndex( elementID, scenarioID );
            switch ( fieldTypeName )
            {
                case "BasicH2SNodeResults_H2SConcentrationOut":
                    return NodeH2Sout( timeStep, elementIndex, sw2reader );

                //
                // Note that these return constant values the entire length of the hydraulic operations timeline...
                //
                case "BasicH2SNodeResults_BODConcentrationOut":
                    return NodeBODout( timeStep, elementIndex, sw2reader );

                case "BasicH2SNodeResults_DetentionTime":
                    return NodeDetentionTime( timeStep, elementIndex, sw2reader );

                default:
                    return Double.NaN;
            }
        }

        /// <summary>
        /// A negative ID equal to minus a link ID resolves to that link's outer node when such a
        /// node is mapped. Otherwise the ID is used as given.
        /// </summary>
        int GetNodeIndex( int elementID, int scenarioID )
        {
            // OuterNodes are mapped to links.  Instead of having a duplicate :
            // OuterNodeH2SResults, OuterNodeBODResults, OuterNodeDetentionTime FieldTypes for 
            // the links as we do for the nodes,
            // we assume that if there is a negative element ID with n the value
            // of -link.ID, then we map it to the outer node (which may appear to be
            // the inlet or the outlet.

            if (SWMMResultDataConnection.IsMappedNode( -elementID, scenarioID ))
            {
                return this.SWMMResultDataConnection.NodeIndex( -elementID, scenarioID );
            }
            else
            {
                return this.SWMMResultDataConnection.NodeIndex( elementID, scenarioID );
            }
        }

        #region Node Results

        /// <summary>
        /// Returns the maximum H2S out statistic, so timeStep has no effect.
        /// </summary>
        double NodeH2Sout( int timeStep, int elementIndex, ISW2ResultReader sw2reader )
        {
            double result = sw2reader.NodeStatistics.GetResult( NodeStatistics.H2Sout, elementIndex );
            return result;
        }

        double NodeBODout( int timeStep, int elementIndex, ISW2ResultReader sw2reader )
        {
            return sw2reader.NodeStatistics.GetResult( NodeStatistics.BODout, elementIndex );
        }

        double NodeDetentionTime( int timeStep, int elementIndex, ISW2ResultReader sw2reader )
        {
            return sw2reader.NodeStatistics.GetResult( NodeStatistics.DetentionTime, elementIndex );
        }

        #endregion
    }
}
