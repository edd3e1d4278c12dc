/*
 * Answers every single-step query with NaN and every over-time query with the array NaNDoubleArray
 * builds for the scenario, regardless of element or field.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Dynamic.Domain
{
	public class NullRecordDataBroker : FLDResultRecordDataBrokerBase
	{
        /// <summary>
        /// Element, field and time step are ignored.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            return double.NaN;
        }
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
           return NaNDoubleArray(scenarioID);
        }
        public NullRecordDataBroker(FLDResultDataConnection resultDataConnection, string resultRecordTypeName)
            : base(resultDataConnection, resultRecordTypeName)
		{
          
        }
	}
}
