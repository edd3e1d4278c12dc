/*
 * Serves inflow node results from the solver's results file, drawing on two sections of the file.
 * Flow values at a time step come from the Network section, as the Total field for inflow or the
 * Outflow field for outflow. The peak outflow, time to peak and total volume come from the Ponds
 * section, per element. Each method first gets the scenario's opened reader from the base class.
 * Only GetValue reaches the pond figures. The bulk methods fall back to the base class for field
 * names they do not handle, while GetValuesOverTime serves only the three flow fields.
 * GetMinMaxValues reads header statistics for the flow fields alone.
 */
using System;
using System.Collections;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyAndHydraulics.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;
using OutputSectionType = Syrofen.Calculations.HHSolver.Domain.OutputSectionType;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Nodes
{
    public class StandardInflowNodeResultsRecordDataBroker : HHResultRecordDataBrokerBase
    {
        /// <summary>
        /// This element type ID is passed to the Network section for single-element reads, in place
        /// of a lookup in the domain data set.
        /// </summary>
        private const int StandardInflowNodeElementType = 7;

        public StandardInflowNodeResultsRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StandardInflowNodeResults")
        {
        }

        #region IResultRecordDataBroker implementation.

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // NaN is returned when there is no opened reader, the element is not in the results
            // header, or the field name matches no case.
            object returnValue = Double.NaN;

            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);
            if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
            {
                // Both sections are fetched before the switch, whichever field is asked for. A
                // Network field never uses the pond reader, and a pond field never uses the
                // network reader.
                ITimeVariantFileSectionReader networkResultsSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;
                IPondFileSectionReader pondResultsSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.Ponds) as IPondFileSectionReader;

                switch (fieldTypeName)
                {
                    case "StandardInflowNodeResults_TotalInflowResult":
                        returnValue = networkResultsSection.GetValueAt(elementID, StandardInflowNodeElementType, timeStep,
                                                                       TimeVariantFieldType.Total);
                        break;
                    // The "TotalOutflowResult" and "TotalOutflow" names both read the Outflow
                    // field, so both give the same value for the same element and time step.
                    case "StandardInflowNodeResults_TotalOutflowResult":
                        returnValue = networkResultsSection.GetValueAt(elementID, StandardInflowNodeElementType, timeStep,
                                                                       TimeVariantFieldType.Outflow);
                        break;
                    case "StandardInflowNodeResults_TotalOutflow":
                        returnValue = networkResultsSection.GetValueAt(elementID, StandardInflowNodeElementType, timeStep,
                                                                       TimeVariantFieldType.Outflow);
                        break;
                    case "StandardInflowNodeResults_TotalPeakOutflow":
                        // The pond figures are per element and are not indexed by time step, so
                        // timeStep does not reach these getters.
                        returnValue = pondResultsSection.GetTotalPeakFlow(elementID);
                        break;
                    case "StandardInflowNodeResults_TotalTimetoPeak":
                        returnValue = pondResultsSection.GetTotalTimeToPeak(elementID);
                        break;
                    case "StandardInflowNodeResults_TotalVolume":
                        returnValue = pondResultsSection.GetTotalVolume(elementID);
                        break;
                }
            }

            return returnValue;
        }

        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            // If no reader is open, this empty hashtable is returned as is, and the base class is
            // not consulted even for fallback fields.
            IHmIDToDoubleDictionary returnValue = new HmIDToDoubleHashtable();

            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);
            if (resultsFileReader != null)
            {
                ITimeVariantFileSectionReader networkResultsSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;
                switch (fieldTypeName)
                {
                    case "StandardInflowNodeResults_TotalInflowResult":
                        returnValue = networkResultsSection.GetValuesAt(
                            domainElementTypeIDs, timeStep, TimeVariantFieldType.Total);
                        break;
                    case "StandardInflowNodeResults_TotalOutflowResult":
                        returnValue = networkResultsSection.GetValuesAt(
                            domainElementTypeIDs, timeStep, TimeVariantFieldType.Outflow);
                        break;
                    case "StandardInflowNodeResults_TotalOutflow":
                        returnValue = networkResultsSection.GetValuesAt(
                            domainElementTypeIDs, timeStep, TimeVariantFieldType.Outflow);
                        break;
                    // Any other field name is delegated to the base class. The cast assumes the
                    // base returns an IHmIDToDoubleDictionary.
                    default:
                        returnValue = (IHmIDToDoubleDictionary)base.GetValues(domainElementTypeIDs, scenarioID, fieldTypeName, timeStep);
                        break;
                }
            }

            return returnValue;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // The empty array is kept for the pond fields and unknown names, because the switch
            // has no default case and no base fallback.
            Array returnValue = new double[0];

            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);
            if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
            {
                ITimeVariantFileSectionReader networkResultsSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;
                // Only the three network flow fields have a series over time. Each one uses the
                // fixed element type with the Total or Outflow field.
                switch (fieldTypeName)
                {
                    case "StandardInflowNodeResults_TotalInflowResult":
                        returnValue = networkResultsSection.GetValuesOverTime(elementID, StandardInflowNodeElementType,
                                                                              TimeVariantFieldType.Total);
                        break;
                    case "StandardInflowNodeResults_TotalOutflowResult":
                        returnValue = networkResultsSection.GetValuesOverTime(elementID, StandardInflowNodeElementType,
                                                                              TimeVariantFieldType.Outflow);
                        break;
                    case "StandardInflowNodeResults_TotalOutflow":
                        returnValue = networkResultsSection.GetValuesOverTime(elementID, StandardInflowNodeElementType,
                                                                              TimeVariantFieldType.Outflow);
                        break;
                }
            }

            return returnValue;
        }

        public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName,
                                                           int timeStep)
        {
            // This mirrors GetValues but is keyed by element IDs. The same rule applies: the base
            // fallback runs only when a reader is open.
            IHmIDToDoubleDictionary returnValue = new HmIDToDoubleHashtable();

            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);
            if (resultsFileReader != null)
            {
                ITimeVariantFileSectionReader networkResultsSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;
                switch (fieldTypeName)
                {
                    case "StandardInflowNodeResults_TotalInflowResult":
                        returnValue = networkResultsSection.GetValuesForElementIds(elementIDs, timeStep, TimeVariantFieldType.Total);
                        break;
                    case "StandardInflowNodeResults_TotalOutflowResult":
                        returnValue = networkResultsSection.GetValuesForElementIds(elementIDs, timeStep, TimeVariantFieldType.Outflow);
                        break;
                    case "StandardInflowNodeResults_TotalOutflow":
                        returnValue = networkResultsSection.GetValuesForElementIds(elementIDs, timeStep, TimeVariantFieldType.Outflow);
                        break;
                    // Field names outside the three flow fields go to the base implementation,
                    // which is cast to the dictionary type.
                    default:
                        returnValue =
                            (IHmIDToDoubleDictionary)base.GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, timeStep);
                        break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// This method returns false without touching the reader for any field other than the three
        /// flow fields, so the pond figures never get header min and max values.
        /// </summary>
        protected override bool GetMinMaxValues(int scenarioID, int elementTypeID, string fieldTypeName, ref double max, ref double min)
        {
            // Both bounds start at 0, so a NaN statistic leaves its bound at 0, and an unsupported
            // field returns with both at 0.
            max = 0;
            min = 0;
            bool foundMinMax = false;

            // This choice of field decides which header statistic is read. Inflow maps to Total,
            // and both outflow names map to Outflow.
            TimeVariantFieldType fieldType;
            //for this network result type we just support total inflow, total outflow & total pond outflow
            switch (fieldTypeName)
            {
                case "StandardInflowNodeResults_TotalInflowResult":
                    fieldType = TimeVariantFieldType.Total;
                    break;
                case "StandardInflowNodeResults_TotalOutflowResult":
                    fieldType = TimeVariantFieldType.Outflow;
                    break;
                case "StandardInflowNodeResults_TotalOutflow":
                    fieldType = TimeVariantFieldType.Outflow;
                    break;
                default:
                    return foundMinMax;
            }

            // The reader is only opened once the field name is known to be supported.
            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);
            if (resultsFileReader != null)
            {
                ITimeVariantHeaderFileSectionReader networkResultsSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantHeaderFileSectionReader;

                // The statistics are keyed by the caller's elementTypeID, not by the fixed
                // constant that the single-element reads use.
                double minValue = networkResultsSection.Header.StatisticFor(
                    elementTypeID, StatisticType.Minimum, fieldType);
                double maxValue = networkResultsSection.Header.StatisticFor(
                    elementTypeID, StatisticType.Maximum, fieldType);

                if (!Double.IsNaN(minValue))
                {
                    min = minValue;
                }
                if (!Double.IsNaN(maxValue))
                {
                    max = maxValue;
                }

                // Once a reader exists, the result is true even when both statistics were NaN. For
                // example, a NaN maximum and a minimum of 2.0 give min 2.0, max 0, and a return of
                // true.
                foundMinMax = true;
            }

            return foundMinMax;
        }

        #endregion
    }
}
