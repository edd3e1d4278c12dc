/*
 * Serves node surface inflow results from the dynamic engine's saved output, either at one time
 * step or across all of them. Each lookup gets the scenario's output reader, gives NaN when the
 * reader is closed or the node is not valid, and accepts only the total surface inflow field name.
 * A private pair of helpers reads flows from the summed hydrograph.
 */
using System;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Support.User;
using Syrofen.Domain;
namespace Syrofen.Calculations.Dynamic.Domain
{
    /// <summary>
    /// Summary description for SurfaceInflowNodeRecordDataBroker.
    /// </summary>
    public sealed class SurfaceInflowNodeRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        /// <summary>
        /// Gets the double value of the specified InflowNodeResult field type.
        /// </summary>

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
            // A closed reader or an invalid node counts as no result rather than an error.
            if (reader.IsOpen() && reader.IsNodeValid(elementID))
            {
                if (fieldTypeName == "SurfaceInflowNodeResult_TotalSurfaceInflow")
                {
                    return reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, NodeResultFields.SurfaceInflows);
                }
                // Reached for any other field name while the node is valid.
                throw new IndexOutOfRangeException();
            }
            return double.NaN;
        }

        /// <summary>
        /// Gets a value array of the specified FieldType.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
            if (reader.IsOpen() && reader.IsNodeValid(elementID))
            {
                if (fieldTypeName == "SurfaceInflowNodeResult_TotalSurfaceInflow")
                {
                    return reader.NodeResults.GetDoubleNodeResultOverTime(elementID,NodeResultFields.SurfaceInflows);
                }
                throw new IndexOutOfRangeException();
            }
            // This is the same no-result case as in GetValue, returned as an array.
            return NaNDoubleArray(scenarioID);
        }

        private double[] GetFlows(int elementID, int scenarioID)
        {
            object[] results=FLDResultDataConnection.DMWHydrographOutputReader(scenarioID).GetSummedHydrograph(elementID, scenarioID, false);
            // The summed hydrograph comes back as an object array whose second entry holds the
            // flows.
            return (double[])results[1];
        }
        private double GetFlowAt(int elementID, int scenarioID, int timeStepID)
        {
            double[] flows = GetFlows(elementID, scenarioID);
            // timeStepID indexes the flow array directly, so it must lie within that array's
            // length.
            return flows[timeStepID];
        }

        #region Constructors and Destructor

        /// <summary>
        /// Registers with the base class under the SurfaceInflowNodeResult record type name.
        /// </summary>
        public SurfaceInflowNodeRecordDataBroker(FLDResultDataConnection resultDataConnection) : base(resultDataConnection,"SurfaceInflowNodeResult")
        {
        }
        #endregion
    }
}
