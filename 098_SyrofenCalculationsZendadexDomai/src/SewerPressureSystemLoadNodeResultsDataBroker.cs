/*
 * Serves the calculated load of sewer pressure-system nodes by reusing demand results from a water
 * demand-node broker and flipping their sign. GetValue handles one element and one time step. It
 * asks the pressure connection for the element's results reader and checks that the node is
 * present. It then returns the negated demand for the one field it knows, and NaN for anything
 * else. GetValuesForElementIDs splits the requested IDs into groups per output reader and fills
 * each group through GetValue. GetValuesOverTime reads every pressure time step from the reader
 * and maps those values onto the connection's overall time steps, or returns a single value when
 * the scenario's gravity reader is not the EPS kind.
 */
using System;
using System.Collections;
using System.Globalization;

using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Pressure;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Pressure.NumericalEngine;

namespace Syrofen.Calculations.Zendadex.Domain
{
    public class SewerPressureSystemLoadNodeResultsDataBroker : WaterResultRecordDataBrokerBase
    {
        #region Private Members

        /// <summary>
        /// Demand broker built on this broker's connection; GetValue reads node demand through it
        /// rather than from the pressure reader directly.
        /// </summary>
        private WaterDemandNodeRecordDataBroker m_DemandNodeResultDataBroker;

        #endregion //Private Members

        #region Constructor
        public SewerPressureSystemLoadNodeResultsDataBroker(IResultDataConnection connection)
            : base(connection, "PressureSystemLoadableNodeResults")
        {
            m_DemandNodeResultDataBroker = new
                                              WaterDemandNodeRecordDataBroker(connection);
        }
        #endregion //Constructor

        #region Overrides
        /// <summary>
        /// Every path returns a boxed Double: the negated demand when the reader holds the node and
        /// the field is the calculated load, otherwise NaN. The reader is found per scenario and
        /// element, so a node absent from that reader gives NaN rather than an error.
        /// </summary>
        public override Object GetValue(Int32 elementID, Int32 scenarioID,
                                        String fieldTypeName, Int32 timeStep)
        {
            PressureResultsReader reader = ((IPressureResultDataConnection)ResultDataConnection)
                          .OutputReader(scenarioID, elementID);


            if (reader != null && reader.NodeIDExists(elementID.ToString()))
            {

                if (fieldTypeName == "PressureSystemLoadableNodeResults_CalculatedLoad")
                {
                    // The cast assumes the demand broker returns a boxed Double for this field;
                    // for example, a stored demand of 2.5 comes back as -2.5.
                    Double demand =
                            (Double)m_DemandNodeResultDataBroker.GetValue(elementID,
                                scenarioID, "IdahoDemandNodeResults_NodeDemand", timeStep);
                    //demand is positive for sewer system - and must be negative for PDA
                    return (demand * -1);

                }
                else { return double.NaN; }
            }
            else
            {
                return double.NaN;
            }
        }
        #endregion Overrides

        /// <summary>
        /// Without results for the scenario, every requested ID maps to NaN. Otherwise the
        /// connection groups the IDs by output reader, each group is evaluated through GetValue,
        /// and the group values are merged into one dictionary typed from the field's data type.
        /// </summary>
        public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID,
                                                           String fieldTypeName, int timeStep)
        {
            if (ResultDataConnection.HasResults(scenarioID))
            {
                IFieldType fieldType = (ResultDataConnection.DomainDataSet)
                                    .DomainDataSetType()
                                    .ResultRecordType(ResultRecordTypeName)
                                    .FieldType(fieldTypeName);

                IDictionary calculatedValues = TypeLibrary.NewTypedDictionaryFor(fieldType.FieldDataType(), elementIDs.Count);

                IDictionary readersToIDsHashTable =
                    ((ZendadexResultDataConnection)ResultDataConnection)
                             .OutputReader(scenarioID, elementIDs);


                foreach (HmIDCollection IDs in readersToIDsHashTable.Values)
                {
                    IDictionary subValues =
                        GetValuesForElementIDsImpl(IDs, scenarioID, fieldTypeName, timeStep);

                    HmIDCollection.IHmIDCollectionEnumerator idEnumerator = IDs.GetEnumerator();
                    while (idEnumerator.MoveNext())
                    {
                        // An ID listed under more than one reader keeps the value from the first
                        // group visited; IDictionary.Add would throw on a second insert of the
                        // same key.
                        if (!calculatedValues.Contains(idEnumerator.Current))
                        {
                            calculatedValues.Add(idEnumerator.Current, subValues[idEnumerator.Current]);
                        }
                    }
                }

                return calculatedValues;
            }
            else
            {
                return base.NaNDoubleHashtable(elementIDs);
            }
        }

        /// <summary>
        /// Yields one Double per overall time step of the connection, with NaN wherever a step has
        /// no matching pressure step, or a one-element array when the gravity reader is not an EPS
        /// reader.
        /// </summary>
        public override Array GetValuesOverTime(Int32 elementID, Int32 scenarioID,
                                                String fieldTypeName)
        {
            IGravityOutputReaderWrapper iGravityOutputReader = (IGravityOutputReaderWrapper)
                               ((ZendadexResultDataConnection)ResultDataConnection)
                                .GetOutputReaderFor(scenarioID);

            GravityOutputReaderBase sewerGravityOutputReader =
                                            iGravityOutputReader.GetOutputReaderFor(scenarioID);

            if (!(sewerGravityOutputReader is SewerGravityEPSOutputReader))
            {
                //non-pressure systems have one set of results
                return new Double[]{(Double)
                            GetValue(elementID, scenarioID, fieldTypeName, 0)};
            }


            PressureResultsReader reader = ((IPressureResultDataConnection)ResultDataConnection)
                          .OutputReader(scenarioID,elementID);

            if (reader != null && reader.NodeIDExists(elementID.ToString()))
            {

                // Only the length of this list is used; it sets how many entries the result holds.
                Double[] inputTimes = ((ZendadexResultDataConnection)ResultDataConnection)
                          .UberTimeStepsInSeconds(scenarioID);
                Int32 inputLength = inputTimes.Length;
                Double[] timeStepValues = base.NewValuesOverTimeArray(inputLength);

                Double[] allTimeStepValues = null;
                if (fieldTypeName == "PressureSystemLoadableNodeResults_CalculatedLoad")
                {
                    // The reader's demand array is indexed by its own pressure time steps, not by
                    // the overall steps; negating it in place gives the same sign as GetValue.
                    allTimeStepValues = reader.GetDemandsForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                    for (int i = 0; allTimeStepValues != null && i < allTimeStepValues.Length; i++)
                    {
                        //demand is positive for sewer system - and must be negative for PDA
                        allTimeStepValues[i] *= -1;  
                    }
                }
                else
                {
                    return base.NaNDoubleArray(scenarioID);
                }

                // A null demand array gives an all-NaN array sized by the base for the scenario.
                if (allTimeStepValues == null)
                {
                    return base.NaNDoubleArray(scenarioID);
                }

                // Each overall step index i is translated into an index in the pressure result
                // file chosen for this element. Example: translated indices 0, 1, -1, 2 for four
                // steps give d0, d1, NaN, d2.
                for (Int32 i = 0; i < inputLength; i++)
                {
                    Int32 Sce1PressureResultFileIndex =
                         ((ZendadexResultDataConnection)ResultDataConnection)
                                         .GetPressureResultFileIndexGivenElementID(scenarioID, elementID);

                    Int32 translatedTimeStepIndex =
                         ((ZendadexResultDataConnection)ResultDataConnection)
                                         .GetTranslatedPressureTimeStepIndex(scenarioID,
                                                                       Sce1PressureResultFileIndex,
                                                                       i);
                    if (translatedTimeStepIndex == -1)
                    {
                        timeStepValues[i] = Double.NaN;
                    }
                    else
                    {
                        timeStepValues[i] = allTimeStepValues[translatedTimeStepIndex];
                    }

                }

                return timeStepValues;
            }
            else
            {
                return base.NaNDoubleArray(scenarioID);
            }
        }

        #region Private Members
        /// <summary>
        /// Fills a dictionary typed from the field's data type by calling GetValue for each ID at
        /// the same time step; the caller checks for scenario results first.
        /// </summary>
        private IDictionary GetValuesForElementIDsImpl(HmIDCollection elementIDs, int scenarioID, String fieldTypeName, int timeStep)
        {
            IFieldType fieldType = (ResultDataConnection.DomainDataSet)
                                .DomainDataSetType()
                                .ResultRecordType(ResultRecordTypeName)
                                .FieldType(fieldTypeName);

            IDictionary values = TypeLibrary.NewTypedDictionaryFor(fieldType.FieldDataType(), elementIDs.Count);

            for (Int32 i = 0; i < elementIDs.Count; i++)
                values[elementIDs[i]] = GetValue(elementIDs[i], scenarioID, fieldTypeName, timeStep);

            return values;
        }
        #endregion Private Members
    }
}
