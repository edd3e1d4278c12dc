/*
 * A result broker that holds no data: any request for a single value returns NaN, and any request
 * for values over time returns an empty array.
 */
using System;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.StormDerivedEngine
{
    public class NullResultRecordDataBroker : ResultRecordDataBrokerBase
    {
        public NullResultRecordDataBroker(IResultDataConnection resultDataConnection, string resultRecordTypeName)
            :base(resultDataConnection, resultRecordTypeName)
        {}

        /// <summary>
        /// NaN is returned for every element, scenario, field and time step.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            return double.NaN;
        }

        /// <summary>
        /// An empty double array is returned rather than null, so callers can iterate over it.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            return new double[0];
        }
    }
}
