/*
 * Serves node hydraulic grade results from the solver's results file. Every reading method
 * recognises only the "StandardNodeResults_HydraulicGrade" field, which is read as the Elevation
 * field of the Network section. Each method gets the scenario's opened reader from the base class.
 * Single-element reads add the element's domain element type ID, taken from the result
 * connection's domain data set. Bulk reads pass the ID collection straight to the section.
 * GetMinMaxValues takes minimum and maximum Elevation statistics for an element type from the
 * section header.
 */
using System;
using System.Collections;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;
using OutputSectionType = Syrofen.Calculations.HHSolver.Domain.OutputSectionType;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Nodes
{
    public class StandardNodeResultsRecordDataBroker : HHResultRecordDataBrokerBase
    {
        public StandardNodeResultsRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StandardNodeResults")
        {
        }

        #region IResultRecordDataBroker implementation.

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // NaN is returned for any other field name, a missing reader, or an element absent
            // from the results header.
            object returnValue = Double.NaN;

            if (fieldTypeName == "StandardNodeResults_HydraulicGrade")
            {
                IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

                if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
                {
                    ITimeVariantFileSectionReader networkResultsSection =
                        resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;

                    // The section needs both the element ID and its domain element type ID, so the
                    // type is looked up from the domain data set before reading.
                    returnValue = networkResultsSection.GetValueAt(
                        elementID, ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID),
                        timeStep, TimeVariantFieldType.Elevation);
                }
            }

            return returnValue;
        }

        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            // An empty hashtable is returned when the field does not match or no reader is open,
            // so callers never receive null here.
            IHmIDToDoubleDictionary returnValue = new HmIDToDoubleHashtable();

            if (fieldTypeName == "StandardNodeResults_HydraulicGrade")
            {
                IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

                if (resultsFileReader != null)
                {
                    ITimeVariantFileSectionReader networkResultsSection =
                        resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;

                    // No header membership check is made for the bulk read. The section decides
                    // which of the given domain element type IDs produce values.
                    returnValue = networkResultsSection.GetValuesAt(
                        domainElementTypeIDs, timeStep, TimeVariantFieldType.Elevation);
                }
            }

            return returnValue;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // A zero-length array means no series. It is returned for other fields, a missing
            // reader, or an unknown element.
            Array returnValue = new double[0];

            if (fieldTypeName == "StandardNodeResults_HydraulicGrade")
            {
                IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

                if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
                {
                    ITimeVariantFileSectionReader networkResultsSection =
                        resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;

                    returnValue = networkResultsSection.GetValuesOverTime(
                        elementID, ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID), TimeVariantFieldType.Elevation);
                }
            }

            return returnValue;
        }

        public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            // This is the same flow as GetValues, but keyed by element IDs through the section's
            // GetValuesForElementIds.
            IHmIDToDoubleDictionary returnValue = new HmIDToDoubleHashtable();

            if (fieldTypeName == "StandardNodeResults_HydraulicGrade")
            {
                IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

                if (resultsFileReader != null)
                {
                    ITimeVariantFileSectionReader networkResultsSection =
                        resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;

                    returnValue = networkResultsSection.GetValuesForElementIds(elementIDs, timeStep, TimeVariantFieldType.Elevation);
                }
            }

            return returnValue;
        }

        protected override bool GetMinMaxValues(int scenarioID, int elementTypeID, string fieldTypeName, ref double max, ref double min)
        {
            // Both bounds start at 0, so a statistic that comes back as NaN leaves its bound at 0.
            max = 0;
            min = 0;
            bool foundMinMax = false;

            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);
            if (resultsFileReader != null)
            {
                ITimeVariantHeaderFileSectionReader networkResultsSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantHeaderFileSectionReader;

                // The range comes from precomputed header statistics for the Elevation field of
                // the given element type.
                double minValue = networkResultsSection.Header.StatisticFor(
                    elementTypeID, StatisticType.Minimum, TimeVariantFieldType.Elevation);
                double maxValue = networkResultsSection.Header.StatisticFor(
                    elementTypeID, StatisticType.Maximum, TimeVariantFieldType.Elevation);

                if (!Double.IsNaN(minValue))
                {
                    min = minValue;
                }
                if (!Double.IsNaN(maxValue))
                {
                    max = maxValue;
                }

                // True is returned whenever a reader exists, even with both statistics NaN. For
                // example, a minimum of 101.2 and a NaN maximum give min 101.2, max 0, and true.
                foundMinMax = true;
            }

            return foundMinMax;
        }

        #endregion
    }
}
