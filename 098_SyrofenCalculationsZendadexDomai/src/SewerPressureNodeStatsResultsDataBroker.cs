/*
 * Reads the maximum-pressure statistic of pressure nodes for a scenario. GetValuesForElementIDs
 * builds a typed dictionary by calling GetValue once per element. GetValue asks the pressure
 * result connection for an output reader and returns double.NaN when there is no reader, the node
 * is absent or the field is not the maximum-pressure field.
 */
using System;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Domain;
using System.Globalization;
using System.Collections;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Zendadex.Domain
{
    public class SewerPressureNodeStatsResultsDataBroker : WaterStorageNodeRecordDataBroker
    {
        public SewerPressureNodeStatsResultsDataBroker(IResultDataConnection connection)
            : base(connection, "PressureNodeStatisticResults")
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // this to see if the element actually didn't have a result (ie: communication link)
            var reader = ((Syrofen.Calculations.Pressure.NumericalEngine.IPressureResultDataConnection)(ResultDataConnection)).OutputReader(scenarioID, elementID);
            // Node IDs are looked up as strings, so invariant culture keeps the key text the same
            // under any current culture.
            string elemIDString = elementID.ToString(CultureInfo.InvariantCulture);
            if ((reader != null) && reader.NodeIDExists(elemIDString))
            {
                switch (fieldTypeName)
                {
                    // This is the only field that yields a value; every other field name falls
                    // through to NaN.
                    case "PressureNodeStatisticResults_MaximumPressure":
                        return reader.GetMaxPressure(elemIDString);

                    default:
                        return double.NaN;
                }
            }
            else
                return double.NaN;
        }
        
        /// <summary>
        /// Gets all the values at the specified indices for the specified field type field.
        /// </summary>
        /// <param name="elementIDs"></param>
        /// <param name="scenarioID"></param>
        /// <param name="fieldTypeName"></param>
        /// <param name="timeStep"></param>
        /// <returns></returns>
        public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            // Without results for the scenario, the base helper gives each ID a NaN entry.
            if (ResultDataConnection.HasResults(scenarioID))
            {
                IDictionary returnData;
                IFieldType fieldType = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(
                    "PressureNodeStatisticResults").FieldType(fieldTypeName);
                // The dictionary's value type follows the field's declared data type and is
                // presized to the number of IDs.
                returnData = TypeLibrary.NewTypedDictionaryFor(fieldType.FieldDataType(), elementIDs.Count);


                for (int i = 0; i < elementIDs.Count; i++)
                {
                    // A repeated ID writes the same key again, so the dictionary holds one entry
                    // per distinct ID.
                    returnData[elementIDs[i]] = GetValue(elementIDs[i], scenarioID, fieldTypeName, timeStep);
                }

                return returnData;
            }
            else
                return NaNDoubleHashtable(elementIDs);
        }
    }
}
