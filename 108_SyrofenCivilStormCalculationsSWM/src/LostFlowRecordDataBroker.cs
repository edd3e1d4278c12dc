/*
 * Reads lost flow at nodes from the scenario's SWMM output. A single step takes the sixth output
 * of the node's dynamic record, while a series takes the node's flooding values over time; both
 * use the index chosen by GetNodeIndex. A closed reader or an unmapped node gives NaN or a
 * NaN-filled array. An unknown field gives NaN for a single step but throws
 * IndexOutOfRangeException for a series.
 */
using System;
using Syrofen.Calculations.SWMM5;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class LostFlowRecordDataBroker : SWMMResultRecordDataBrokerBase
    {
        #region Constructor(s)

        public LostFlowRecordDataBroker( SWMMResultDataConnection resultDataConnection )
            : base( resultDataConnection, "LostFlowResults" )
        {
        }

        #endregion

        #region SWMMResultRecordDataBrokerBase Members

        public override object GetValue( int elementID, int scenarioID, 
            string fieldTypeName, int timeStep )
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader(
                scenarioID );

            // The mapping check uses the ID as given, while the index below may come from the
            // negated ID.
            if ( reader.IsOpen() && SWMMResultDataConnection.IsMappedNode( elementID, scenarioID ) )
            {
                int nodeID = GetNodeIndex( elementID, scenarioID );

                float elev, initDepth, finalDepth, totalInflow, discharge, lostFlow;
                float[] inflows;

                // The whole record is read before the field name is checked, and only the sixth
                // output is used.
                reader.DynamicResults.NodeResult.GetValues(nodeID, timeStep,
                    out elev, out initDepth, out finalDepth, out discharge, out totalInflow, out lostFlow, 
                    out inflows);

                switch ( fieldTypeName )
                {
                    case "LostFlowResults_ResultLostFlow":
                        return Convert.ToDouble( lostFlow ); 

                    default:
                        return double.NaN;
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// Prefers the node mapped under the negated element ID when one exists, otherwise uses the
        /// ID as given. Example: for element 42, the index of -42 is used if -42 is mapped, else
        /// that of 42.
        /// </summary>
        private int GetNodeIndex( int elementID, int scenarioID )
        {
            if ( this.SWMMResultDataConnection.IsMappedNode( -elementID, scenarioID ) )
            {
                return this.SWMMResultDataConnection.NodeIndex( -elementID, 
                    scenarioID );
            }

            return this.SWMMResultDataConnection.NodeIndex( elementID, scenarioID );
        }

        public override Array GetValuesOverTime( int elementID, int scenarioID, 
            string fieldTypeName )
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader(
               scenarioID );

            if ( reader.IsOpen() && SWMMResultDataConnection.IsMappedNode( elementID, scenarioID ) )
            {
                int nodeIndex = GetNodeIndex( elementID, scenarioID );

                // The flooding series is read before the field is checked, even for a name that
                // then throws.
                float[] flooding = reader.DynamicResults.NodeResult.GetFloodingOverTime( nodeIndex );
                double[] lostFlowAtNodeOverTime = null;
                switch ( fieldTypeName )
                {
                    case "LostFlowResults_ResultLostFlow":
                        lostFlowAtNodeOverTime = ArrayLibrary.ToDoubleArray( flooding );
                        break;

                    default:
                        throw new IndexOutOfRangeException();
                }
                return lostFlowAtNodeOverTime;
            }

            return NaNDoubleArray( scenarioID );
        }

        #endregion
    }
}
