using System;
using System.Collections;
using Syrofen.Support.Library;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Domain;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Pressure.NumericalEngine;

namespace Syrofen.Calculations.Zendadex.Domain
{
    /// <summary>
    /// Storage flows for pressure nodes; only outflow and net inflow are supported, and both are
    /// derived from the reader's demand with the sign reversed.
    /// </summary>
    public class SewerPressureStorageNodeRecordDataBroker : WaterStorageNodeRecordDataBroker
    {
        public SewerPressureStorageNodeRecordDataBroker(IResultDataConnection connection)
            : base(connection)
        {
        }

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // this to see if the element actually didn't have a result (ie: communication link)
            var reader = ((IPressureResultDataConnection)(ResultDataConnection)).OutputReader(scenarioID, elementID);
            if ((reader != null) && reader.NodeIDExists(elementID.ToString()))
            {
                // Only the literal -1 is rejected; other negative values are passed through to the
                // base broker.
                if (timeStep == -1)
                {
                    // negative timesteps not supported, since this is time variant
                    return double.NaN;
                }

                switch (fieldTypeName)
                {
                    case "IdahoStorageResults_Outflow":
                    case "IdahoStorageResults_NetInflow":
                        // The base value is read from this broker's series, which already has the
                        // demand's sign flipped, for example a demand of 3.0 gives -3.0.
                        return (double)base.GetValue(elementID, scenarioID, fieldTypeName, timeStep);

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
            if (ResultDataConnection.HasResults(scenarioID))
            {
                IFieldType fieldType = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(
                    this.ResultRecordTypeName).FieldType(fieldTypeName);
                IDictionary returnData = TypeLibrary.NewTypedDictionaryFor(fieldType.FieldDataType(), elementIDs.Count);

                // break down the HmIDCollection into each output reader.
                // we have to do this because the order of ids returned needs to correspond to
                // the order passed in as arguments.

                IDictionary sortedElements = ((ZendadexResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementIDs);
                foreach (HmIDCollection elementIDSubset in sortedElements.Values)
                {
                    // get the results for each reader (in this case, only 1)
                    IDictionary outputReaderResults = GetValuesForElementIDsImpl(elementIDSubset, scenarioID, fieldTypeName, timeStep);

                    // put the results in the return Hash in the correct order
                    HmIDCollection.IHmIDCollectionEnumerator idEnumerator = elementIDSubset.GetEnumerator();
                    while (idEnumerator.MoveNext())
                    {
                        if (!returnData.Contains(idEnumerator.Current))
                            returnData.Add(idEnumerator.Current, outputReaderResults[idEnumerator.Current]);
                    }
                }

                return returnData;
            }
            else
                return NaNDoubleHashtable(elementIDs);
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            var seWrapper = (IGravityOutputReaderWrapper)((ZendadexResultDataConnection)ResultDataConnection).GetOutputReaderFor(scenarioID);
            var outReader = seWrapper.GetOutputReaderFor(scenarioID);

            // Steady run: a single value from step 0.
            if (!(outReader is SewerGravityEPSOutputReader))
            {
                return new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
            }

            var reader = ((IPressureResultDataConnection)(ResultDataConnection)).OutputReader(scenarioID, elementID);
            if ((reader != null) && reader.NodeIDExists(elementID.ToString()))
            {
                double[] pressureTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
                int totalNumTimeSteps = pressureTimeSteps.Length;
                double[] returnData = new double[totalNumTimeSteps];

                // Values are retrieved as an "array" of values, and then translated into
                // an array of TracedTimeSteps.
                double[] retrievedData = null;
                switch (fieldTypeName)
                {
                    case "IdahoStorageResults_Outflow":
                    case "IdahoStorageResults_NetInflow":
                        // Both fields read the raw demand series here. Its sign is flipped below
                        // when the values are translated, and GetValue reads this series.
                        retrievedData = reader.GetDemandsForAllTimeSteps(elementID.ToString());
                        break;
                    default:
                        return NaNDoubleArray(scenarioID);
                }

                if (retrievedData == null)
                {
                    return NaNDoubleArray(scenarioID);
                }

                // the retrievedData is done using pressure engine time steps.  Those time steps may
                // not exactly equal the uber time steps, so we can't use the data directly.  Create
                // the time-step traced data.
                for (int overallTimeStepIndex = 0; overallTimeStepIndex < totalNumTimeSteps; overallTimeStepIndex++)
                {
                    // Overall steps with no matching pressure step become NaN.
                    int fileIndex = ((ZendadexResultDataConnection)ResultDataConnection).GetPressureResultFileIndexGivenElementID(scenarioID, elementID);
                    int translatedIndex = ((ZendadexResultDataConnection)ResultDataConnection).GetTranslatedPressureTimeStepIndex(scenarioID, fileIndex, overallTimeStepIndex);
                    if (translatedIndex == -1)
                    {
                        returnData[overallTimeStepIndex] = double.NaN;
                    }
                    else
                    {
                        returnData[overallTimeStepIndex] = -1.0 * retrievedData[translatedIndex];
                    }
                }
                return returnData;
            }
            else
            {
                return NaNDoubleArray(scenarioID);
            }
        }
        
        private IDictionary GetValuesForElementIDsImpl(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            IFieldType fieldType = ResultDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType(
                this.ResultRecordTypeName).FieldType(fieldTypeName);
            IDictionary returnData = TypeLibrary.NewTypedDictionaryFor(fieldType.FieldDataType(), elementIDs.Count);

            for (int i = 0; i < elementIDs.Count; i++)
            {
                returnData[elementIDs[i]] = GetValue(elementIDs[i], scenarioID, fieldTypeName, timeStep);
            }

            return returnData;
        }
    }
}
