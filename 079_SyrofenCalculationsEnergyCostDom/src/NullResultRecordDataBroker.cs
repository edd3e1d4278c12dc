/*
 * Fallback broker for unknown record types. It ignores its arguments and answers NaN for any
 * single value and an empty array for any time series.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Calculations.EnergyCost.Domain
{
    public sealed class NullResultRecordDataBroker : ResultRecordDataBrokerBase
    {
        public NullResultRecordDataBroker(IResultDataConnection resultDataConnection, string resultBrokerName)
            : base(resultDataConnection, resultBrokerName)
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            return double.NaN;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            return new double[0];
        }
    }
}
