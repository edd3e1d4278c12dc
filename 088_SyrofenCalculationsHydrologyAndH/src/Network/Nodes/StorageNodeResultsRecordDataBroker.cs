/*
 * Serves storage node volume results from the solver's results file. Every reading method
 * recognises only the "StorageNodeResults_StorageNodeVolume" field, read as the Volume field of
 * the Network section. Each call gets the scenario's opened reader from the base class.
 * Single-element reads look up the element's domain element type ID in the result connection's
 * domain data set. Bulk reads pass the ID collection unchanged to the section. GetMinMaxValues
 * reads minimum and maximum Volume statistics for an element type from the section header.
 */
using System;
using System.Collections;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;
using OutputSectionType = Syrofen.Calculations.HHSolver.Domain.OutputSectionType;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Nodes
{
    public class StorageNodeResultsRecordDataBroker : HHResultRecordDataBrokerBase
    {
        public StorageNodeResultsRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StorageNodeResults")
        {
        }

        #region IResultRecordDataBroker implementation.

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // NaN is returned when the field name differs, no reader is open, or the element is
            // not listed in the results header.
            object returnValue = Double.NaN;

            if (fieldTypeName == "StorageNodeResults_StorageNodeVolume")
            {
                IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

                if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
                {
                    ITimeVariantFileSectionReader networkResultsSection =
                        resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;

                    // The Network section is addressed by the element ID together with its domain
                    // element type ID, so the type is looked up for each call.
                    returnValue = networkResultsSection.GetValueAt(
                        elementID, ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID),
                        timeStep, TimeVariantFieldType.Volume);
                }
            }

            return returnValue;
        }

        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            // If the field does not match or no reader is open, this empty hashtable is returned
            // instead of null.
            IHmIDToDoubleDictionary returnValue = new HmIDToDoubleHashtable();

            if (fieldTypeName == "StorageNodeResults_StorageNodeVolume")
            {
                IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

                if (resultsFileReader != null)
                {
                    ITimeVariantFileSectionReader networkResultsSection =
                        resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;

                    // There is no header check here. The section determines which of the given
                    // domain element type IDs have values.
                    returnValue = networkResultsSection.GetValuesAt(
                        domainElementTypeIDs, timeStep, TimeVariantFieldType.Volume);
                }
            }

            return returnValue;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // A zero-length array is returned when no series can be read, so callers can iterate
            // without a null check.
            Array returnValue = new double[0];

            if (fieldTypeName == "StorageNodeResults_StorageNodeVolume")
            {
                IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

                if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
                {
                    ITimeVariantFileSectionReader networkResultsSection =
                        resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;
                    returnValue = networkResultsSection.GetValuesOverTime(
                        elementID, ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID),
                        TimeVariantFieldType.Volume);
                }
            }

            return returnValue;
        }

        public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            // This is the same as GetValues, except that it is keyed by element IDs through the
            // section's GetValuesForElementIds.
            IHmIDToDoubleDictionary returnValue = new HmIDToDoubleHashtable();

            if (fieldTypeName == "StorageNodeResults_StorageNodeVolume")
            {
                IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

                if (resultsFileReader != null)
                {
                    ITimeVariantFileSectionReader networkResultsSection =
                        resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;

                    returnValue = networkResultsSection.GetValuesForElementIds(
                        elementIDs, timeStep, TimeVariantFieldType.Volume);
                }
            }

            return returnValue;
        }

        protected override bool GetMinMaxValues(int scenarioID, int elementTypeID, string fieldTypeName, ref double max, ref double min)
        {
            // Both bounds start at 0, and a NaN statistic leaves its bound at that value.
            max = 0;
            min = 0;
            bool foundMinMax = false;

            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);
            if (resultsFileReader != null)
            {
                ITimeVariantHeaderFileSectionReader networkResultsSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantHeaderFileSectionReader;

                // The bounds come from header statistics for the Volume field of the given element
                // type, not from scanning the time steps.
                double minValue = networkResultsSection.Header.StatisticFor(
                    elementTypeID, StatisticType.Minimum, TimeVariantFieldType.Volume);
                double maxValue = networkResultsSection.Header.StatisticFor(
                    elementTypeID, StatisticType.Maximum, TimeVariantFieldType.Volume);

                if (!Double.IsNaN(minValue))
                {
                    min = minValue;
                }
                if (!Double.IsNaN(maxValue))
                {
                    max = maxValue;
                }

                // Whenever a reader exists, the result is true, even if both statistics were NaN.
                // For example, a minimum of 0.5 and a maximum of 40.0 are both copied out and the
                // method returns true.
                foundMinMax = true;
            }

            return foundMinMax;
        }

        #endregion
    }
}
