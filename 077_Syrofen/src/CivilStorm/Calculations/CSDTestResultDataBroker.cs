/*
 * Answers dynamic result queries with made-up values instead of stored data. GetValue derives a
 * number from the scenario ID alone, and GetValuesOverTime always throws.
 */
using System;
using Syrofen.Calculations.HydrologyHydraulics;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.CivilStorm.Calculations
{
    public class CSDTestResultDataBroker : DynamicResultRecordDataBrokerBase
    {
        public CSDTestResultDataBroker(IResultDataConnection dataConnection, string resultRecordType) : base(dataConnection, resultRecordType)
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // For example, scenario 3 yields 300.0, boxed as a double. The element ID, field name
            // and time step never change the result.
            return scenarioID*100.0;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // Any time-series request ends in a plain Exception, so callers of this broker cannot
            // use GetValuesOverTime.
            throw new Exception("The method or operation is not implemented.");
        }

    }
}
