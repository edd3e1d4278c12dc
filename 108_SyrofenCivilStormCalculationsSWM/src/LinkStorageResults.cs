/*
 * Reads link flow volumes from the scenario's SWMM output through the SWMMResultDataConnection.
 * Only the "LinkStorageResults_FlowVolume" field is served, either at one time step from the
 * link's dynamic record or as a whole series. Any other field, an element not mapped as a link or
 * a closed reader gives NaN or a NaN-filled array. The element ID is turned into the output's link
 * index with LinkIndex before any read.
 */
using System;
using Syrofen.Calculations.SWMM5;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public class LinkStorageResults : SWMMResultRecordDataBrokerBase
    {
        #region Constructor(s)

        public LinkStorageResults( SWMMResultDataConnection resultDataConnection )
            : base( resultDataConnection, "LinkStorageResults" )
        {
        }

        #endregion

        #region SWMMResultRecordDataBrokerBase Members

        public override object GetValue( int elementID, int scenarioID, string fieldTypeName, int timeStep )
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader( scenarioID );
            // All three conditions must hold; otherwise the result is NaN.
            if ( reader.IsOpen() && SWMMResultDataConnection.IsMappedLink( elementID, scenarioID )
                && fieldTypeName == "LinkStorageResults_FlowVolume" )
            {
                return GetFlowVolume( reader, elementID, scenarioID, timeStep );
            }

            return double.NaN;
        }

        /// <summary>
        /// Reads the full link record at the step and keeps only its fifth output, flowVolume; the
        /// other outputs are discarded.
        /// </summary>
        private double GetFlowVolume( SWMMResultReader reader, int elementID, int scenarioID, int timeStepIndex )
        {
            float flow, lengtheningStep, capacity, froude, flowVolume, flowVelocity;
            float[] pollutantConcentration;

            int linkIndex = SWMMResultDataConnection.LinkIndex( elementID, scenarioID );

            reader.DynamicResults.LinkResult.GetValues( linkIndex, timeStepIndex,
                out flow, out lengtheningStep, out capacity, 
                out froude, out flowVolume, out flowVelocity, out pollutantConcentration );

            return flowVolume;
        }

        public override Array GetValuesOverTime( int elementID, int scenarioID,
            string fieldTypeName )
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader( scenarioID );
            if ( reader.IsOpen() && SWMMResultDataConnection.IsMappedLink( elementID, scenarioID ) )
            {
                int linkIndex = SWMMResultDataConnection.LinkIndex( elementID, scenarioID );

                if ( fieldTypeName == "LinkStorageResults_FlowVolume" )
                {
                    // The float volume series is widened to double before it is returned.
                    return FloatArrayToDoubleArray( reader.DynamicResults.LinkResult.GetVolumesOverTime( linkIndex ) );
                }
            }

            // Returned alike for a closed reader, an unmapped link and an unknown field.
            return NaNDoubleArray( scenarioID );
        }

        #endregion
    }
}
