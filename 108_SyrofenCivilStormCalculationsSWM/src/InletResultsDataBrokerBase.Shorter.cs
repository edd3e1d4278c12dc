/*
 * Abstract broker that routes each request for a mapped node to a two-node or one-node
 * implementation supplied by a subclass, chosen by IsTwoNode. A closed output reader or an
 * unmapped element yields NaN from GetValue and NaNDoubleArray(scenarioID) from GetValuesOverTime.
 */
using System;
using Syrofen.Calculations.SWMMResultReader;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    internal abstract class InletResultsDataBrokerBase : SWMMResultRecordDataBrokerBase
    {
        /// <summary>
        /// Passes the record class name straight to the base; no state is set here.
        /// </summary>
        public InletResultsDataBrokerBase(SWMMResultDataConnection resultDataConnection,
            string resultRecordClassName) : 
            base(resultDataConnection, resultRecordClassName) { }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);

            // The reader is fetched for the scenario on each call, and both checks must pass
            // before any subclass method runs.
            if(reader.IsOpen() && SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                if(IsTwoNode(elementID, scenarioID))
                {
                    return TwoNodeGetValue(elementID, scenarioID, fieldTypeName, timeStep, reader);
                }
                else
                {
                    return OneNodeGetValue(elementID, scenarioID, fieldTypeName, timeStep, reader);
                }
            }
            
            return double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);

            // Uses the same gate as GetValue, but returns series results.
            if(reader.IsOpen() && SWMMResultDataConnection.IsMappedNode(elementID, scenarioID))
            {
                if(IsTwoNode(elementID, scenarioID))
                {
                    return TwoNodeGetValuesOverTime(elementID, scenarioID, fieldTypeName, reader);
                }
                else
                {
                    return OneNodeGetValuesOverTime(elementID, scenarioID, fieldTypeName, reader);
                }
            }

            return NaNDoubleArray(scenarioID);
        }

        #region TwoNode.

        /// <summary>
        /// Two-node methods receive the catch basin ID unchanged; splitting it into outlet and
        /// surface IDs is left to the subclass.
        /// </summary>
        protected abstract double TwoNodeGetValue(int cbID, int scenarioID, string fieldTypeName, int timeStep, SWMMResultReader reader);

        protected abstract double[] TwoNodeGetValuesOverTime(int cbID, int scenarioID, string fieldTypeName, SWMMResultReader reader);

        #endregion

        #region OneNode.

        /// <summary>
        /// One-node methods receive the node element ID together with the main reader, which has
        /// already been checked as open.
        /// </summary>
        protected abstract double OneNodeGetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep,
            SWMMResultReader reader);

        protected abstract double[] OneNodeGetValuesOverTime(int elementID, int scenarioID, string fieldTypeName,
            SWMMResultReader reader);

        #endregion
    }
}
