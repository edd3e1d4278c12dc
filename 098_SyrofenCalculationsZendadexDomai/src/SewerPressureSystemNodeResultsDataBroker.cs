/*
 * Returns the calculated hydraulic grade of sewer pressure-system nodes, taking single values from
 * a water node broker and series over time from the pressure results reader. GetValue checks that
 * the element's pressure reader holds the node. It then forwards the one supported field to the
 * node broker under that broker's field name, and gives NaN for anything else.
 * GetValuesForElementIDs groups the requested IDs by output reader and evaluates each ID through
 * GetValue. GetValuesOverTime maps the reader's per-step grades onto the connection's overall time
 * steps, or returns one value when the gravity reader is not EPS.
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
    public class SewerPressureSystemNodeResultsDataBroker : WaterResultRecordDataBrokerBase
    {
        #region Private Members

        /// <summary>
        /// Node broker on the same connection; GetValue reads hydraulic grade through it and
        /// returns its result unchanged, without a cast.
        /// </summary>
        private WaterNodeRecordDataBroker m_IdahoNodeResultDataBroker;

        #endregion //Private Members

        #region Constructor
        public SewerPressureSystemNodeResultsDataBroker(IResultDataConnection connection)
            : base(connection, "PressureSystemNodeResults")
        {
            m_IdahoNodeResultDataBroker = new WaterNodeRecordDataBroker(connection);
        }
        #endregion //Constructor


        #region Overrides
        /// <summary>
        /// With no scenario results, every ID maps to NaN. With results, each reader's group of IDs
        /// is evaluated separately and merged; an ID found in several groups keeps the first value,
        /// since the Contains check keeps Add from getting a duplicate key.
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
        /// Unlike the time-series path, this reads the grade from the node broker and passes the
        /// caller's time step through untranslated.
        /// </summary>
        public override Object GetValue(Int32 elementID, Int32 scenarioID,
                                        String fieldTypeName, Int32 timeStep)
        {
            PressureResultsReader reader = ((IPressureResultDataConnection)ResultDataConnection)
                                   .OutputReader(scenarioID, elementID);


            // The reader looks nodes up by the element ID as a string, so an element it does not
            // hold gives NaN.
            if (reader != null && reader.NodeIDExists(elementID.ToString()))
            {
                if (fieldTypeName == "PressureSystemNodeResults_CalculatedHydraulicGrade")
                {
                    return
                         m_IdahoNodeResultDataBroker.GetValue(elementID,
                            scenarioID, "IdahoNodeResults_NodeRendatia", timeStep);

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
        /// The result has one entry per overall time step of the connection; steps that do not
        /// translate to a pressure step become NaN.
        /// </summary>
        public override Array GetValuesOverTime(Int32 elementID,
                                                Int32 scenarioID, String fieldTypeName)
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
                          .OutputReader(scenarioID, elementID);


            if (reader != null && reader.NodeIDExists(elementID.ToString()))
            {

                Double[] inputTimes = ((ZendadexResultDataConnection)ResultDataConnection)
                          .UberTimeStepsInSeconds(scenarioID);
                Int32 inputLength = inputTimes.Length;
                // A plain array, so the loop below writes every entry before it is returned.
                Double[] timeStepValues = new
                                            Double[inputLength];


                Double[] allTimeStepValues = null;

                if (fieldTypeName == "PressureSystemNodeResults_CalculatedHydraulicGrade")
                {
                   // The reader returns grades indexed by its own pressure time steps, which the
                   // loop below remaps.
                   allTimeStepValues= reader.GetHydraulicGradesForAllTimeSteps(elementID.ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                  return base.NaNDoubleArray(scenarioID);
                }

                // No grade array means no usable series, so the whole result is NaN.
                if (allTimeStepValues == null)
                {
                    return base.NaNDoubleArray(scenarioID);
                }

                for (Int32 i = 0; i < inputLength; i++)
                {
                    // The pressure result file index is looked up from the scenario and element,
                    // then used with step i to find the matching pressure step. Example: three
                    // overall steps translating to 2, -1 and 4 give grades[2], NaN, grades[4].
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
        /// Fills a typed dictionary by calling GetValue for each ID at one time step; callers check
        /// for scenario results before using it.
        /// </summary>
        private IDictionary GetValuesForElementIDsImpl(HmIDCollection elementIDs,
                                                       int scenarioID, String fieldTypeName, int timeStep)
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
