/*
 * Serves scenario-wide results per time step: supplied, demanded and stored flow, relative flow
 * change, and iteration counts. It also builds a collection of per-iteration relative flow changes
 * into a data table. GetValuesOverTime picks the series by field name from the scenario's pressure
 * results reader, returning the NaN array when there is no reader and throwing
 * IndexOutOfRangeException for unknown names. A static batch mode, switched by BeginBatchRead and
 * EndBatchRead, lets GetPressureResultsValue cache whole flow arrays by field name so repeated
 * single-step reads reuse one array. The mode and cache are shared by every instance.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;

using Syrofen.Calculations.Scada.Domain;
using Syrofen.Calculations.Scada.ScadaReader;
using Syrofen.Calculations.Pressure.ResultsReader;

using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Domain.Application;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;

namespace Syrofen.Calculations.Pressure.Domain
{

    /// <summary>
    /// Retriever stuff
    /// </summary>
    // ***********************************************************************
    public sealed class WaterScenarioResultRecordDataBroker : WaterResultRecordDataBrokerBase
    {
        #region StaticMembers
        // -------------------------------------------------------------------
        private static bool m_batchReadMode = false;

        // -------------------------------------------------------------------
        private static IDictionary<string, double[]> m_batchReadCache = null;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="resultDataConnection">The result data connection.</param>
        // ***********************************************************************
        public WaterScenarioResultRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "HmiScenarioResultRecord")
        {
            // The flag is static, so constructing any instance turns batch mode off for all of
            // them while leaving the cache dictionary in place.
            m_batchReadMode = false;
        }
        #endregion

        /// <summary>
        /// Derived class implementation
        /// </summary>
        // ***********************************************************************
        public sealed override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            PressureResultsReader reader = WaterDataConnection.OutputReader(scenarioID, elementID);
            if (reader != null)
            {
                if (fieldTypeName.Equals("HmiScenarioResultRecord_FlowSupplied"))
                {
                    return reader.FlowSuppliedForAllTimeSteps;
                }
                else if (fieldTypeName.Equals("HmiScenarioResultRecord_FlowDemanded"))
                {
                    return reader.FlowDemandedForAllTimeSteps;
                }
                else if (fieldTypeName.Equals("HmiScenarioResultRecord_FlowStored"))
                {
                    return reader.FlowStoredForAllTimeSteps;
                }
                else if (fieldTypeName.Equals("HmiScenarioResultRecord_RelativeFlowChange"))
                {
                    return reader.RelativeFlowChangesForAllTimeSteps;
                }
                else if (fieldTypeName.Equals("HmiScenarioResultRecord_IsBalanced"))
                {
                    // An all-false array, one entry per time step, built without consulting any
                    // result.
                    return new bool[reader.TimeSteps.Length];
                }
                else if (fieldTypeName.Equals("TrialsCollection"))
                {
                    ArrayList trialCollectionArray = new ArrayList();
                    int arrayLength = reader.TimeSteps.Length;
                    for (int arrayIndex = 0; arrayIndex < arrayLength; arrayIndex++)
                    {
                        // Time steps are cast to whole seconds. Each entry is that step's trials
                        // collection, or null when the reader lacks the convergence section, and
                        // the result is an object array.
                        int timeStepInSeconds = (int) reader.TimeSteps[arrayIndex];
                        trialCollectionArray.Add(GetTrialsCollection(reader, timeStepInSeconds));
                    }
                    return trialCollectionArray.ToArray();
                }
                else if (fieldTypeName.Equals("HmiScenarioResultRecord_Trials"))
                {
                    return reader.NumberOfIterationsForAllTimeSteps;
                }


                throw new IndexOutOfRangeException();
            }

            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Starts a batch by replacing the shared cache with an empty dictionary, dropping anything
        /// cached earlier.
        /// </summary>
        public static void BeginBatchRead()
        {
            m_batchReadMode = true;
            m_batchReadCache = new Dictionary<string, double[]>();
        }

        /// <summary>
        /// Ends the batch and drops the cache; after this GetPressureResultsValue reads from the
        /// reader on every call.
        /// </summary>
        public static void EndBatchRead()
        {
            m_batchReadMode = false;
            m_batchReadCache = null;
        }

        /// <summary>
        /// Maps the three flow field names to the reader's whole-series arrays; any other name
        /// throws a general Exception.
        /// </summary>
        private double[] GetPressureResultsValues(string fieldName, PressureResultsReader reader)
        {
            if (fieldName.Equals("HmiScenarioResultRecord_FlowSupplied"))
            {
                return reader.FlowSuppliedForAllTimeSteps;
            }
            else if (fieldName.Equals("HmiScenarioResultRecord_FlowDemanded"))
            {
                return reader.FlowDemandedForAllTimeSteps;
            }
            else if (fieldName.Equals("HmiScenarioResultRecord_FlowStored"))
            {
                return reader.FlowStoredForAllTimeSteps;
            }
            throw new Exception("Unknown or unsupported pressure result field name.");
        }

        private double GetPressureResultsValue(string fieldName, PressureResultsReader reader, int timeStep)
        {
            // In batch mode the cache is keyed by field name alone, so within one batch the first
            // array read for a name serves every later call, whatever reader is passed. timeStep
            // is used as an array index here, not seconds.
            if (WaterScenarioResultRecordDataBroker.m_batchReadMode)
            {
                double[] values;
                if (WaterScenarioResultRecordDataBroker.m_batchReadCache.ContainsKey(fieldName))
                {
                    values = WaterScenarioResultRecordDataBroker.m_batchReadCache[fieldName];
                }
                else
                {
                    values = GetPressureResultsValues(fieldName, reader);
                    WaterScenarioResultRecordDataBroker.m_batchReadCache.Add(fieldName, values);
                }
                return values[timeStep];
            }
            return GetPressureResultsValues(fieldName, reader)[timeStep];
        }

        
        /// <summary>
        /// Arithmetic mean of the flows; an empty array gives 0 / 0, which is NaN for doubles.
        /// </summary>
        private double AverageFlowsOverTime(double[] flows)
        {
            double sum = 0.0;
            int flowsSize = flows.Length; 

            for (int i = 0; i < flowsSize; ++i)
            {
                sum += flows[i];
            }
            return (sum / flowsSize);
        }


        #region Private Methods

        // ***********************************************************************
        private double ApplySafetyFactor(int scenarioID, double fieldValue)
        {
            double returnValue;
            // Reads the SafetyFactor field for the scenario's stress test alternative; the as-cast
            // gives null when the element is not an IScenario, and the AlternativeID call then
            // throws NullReferenceException.
            int alternativeID = (WaterDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario).AlternativeID((int)AlternativeType.StressTestAlternative);
            double safetyFactor = Convert.ToDouble(WaterDataConnection.DomainDataSet.FieldManager.SystemRecordField("SafetyFactor", (int)AlternativeType.StressTestAlternative).GetValue(alternativeID));
            // Factors below 1 and negative products both give NaN; a factor of 1.5 with a value of
            // 10 gives 15, while a value of -2 gives NaN.
            if (safetyFactor < 1)
            {
                return Double.NaN;
            }
            returnValue = safetyFactor * fieldValue;
            if (returnValue < 0)
            {
                return Double.NaN;
            }
            return returnValue;
        }


        /// <summary>
        /// Gets the trials collection.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="timeStepInSeconds">The time step in seconds.</param>
        /// <returns></returns>
        // ***********************************************************************
        private ICollectionFieldListManager GetTrialsCollection(PressureResultsReader reader, int timeStepInSeconds)
        {
            DataTable dataTable = null;
            // Without the convergence section there is nothing to load, so null is returned before
            // any table is built.
            if (!reader.IsAdditionalTimeStepConvergenceInformationSectionPresent)
            {
                return null;
            }

            IResultFieldType resultFieldType = 
                (IResultFieldType)WaterDataConnection.DomainDataSet.DomainDataSetType().ResultRecordType("HmiScenarioResultRecord").FieldType("TrialsCollection");
            // The base class creates an empty collection and hands back its data table through the
            // out parameter; the rows added below go into that table.
            ICollectionFieldListManager returnValue = base.NewEmptyCollectionFieldListManager(resultFieldType, CollectionFieldListManagerBase.NullFilterID, out dataTable);

            int flowIndex;
            // DataColumnCollection returns null when no column has this exact name.
            DataColumn relativeFlowChangesColumnIndex = dataTable.Columns["TrialsCollection_TrialRelativeFlowChage"]; 
            // BeginLoadData suspends notifications, index maintenance and constraints until
            // EndLoadData, so the rows are added as one batch.
            dataTable.BeginLoadData();

            double[] relativeFlowChangesForAllIterations = reader.GetRelativeFlowChangesForAllIterations(timeStepInSeconds);

            // One row per solver iteration at this time step, holding that iteration's relative
            // flow change.
            for (flowIndex = 0; flowIndex < relativeFlowChangesForAllIterations.Length; ++flowIndex)
            {
                DataRow row = dataTable.NewRow();
                row[relativeFlowChangesColumnIndex] = relativeFlowChangesForAllIterations[flowIndex];

                dataTable.Rows.Add(row);
            }

            dataTable.EndLoadData();
            
            return returnValue;
        }
        #endregion
    }
}
