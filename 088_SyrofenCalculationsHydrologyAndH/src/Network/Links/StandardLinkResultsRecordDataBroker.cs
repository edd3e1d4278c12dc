/*
 * Serves link discharge results from the solver's results file. Every reading method recognises
 * only the "StandardLinkResults_StandardLinkDischarge" field. Each method gets the scenario's
 * opened reader from the base class and reads the Total field of the Network section.
 * Single-element reads look up the element's domain element type ID from the result connection's
 * domain data set and pass it along with the element ID. Bulk reads hand the whole ID collection
 * to the section. GetMinMaxValues takes whole-run minimum and maximum statistics from that
 * section's header for a given element type.
 */
using System;
using System.Collections;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;
using OutputSectionType = Syrofen.Calculations.HHSolver.Domain.OutputSectionType;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain.Network.Links
{
    public class StandardLinkResultsRecordDataBroker : HHResultRecordDataBrokerBase
    {
        public StandardLinkResultsRecordDataBroker(IResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StandardLinkResults")
        {
        }

        #region IResultRecordDataBroker implementation.

        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // NaN is the result for any other field name, a scenario without an opened reader, or
            // an element missing from the results header.
            object returnValue = Double.NaN;

            if (fieldTypeName == "StandardLinkResults_StandardLinkDischarge")
            {
                IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

                if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
                {
                    ITimeVariantFileSectionReader networkResultsSection =
                        resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;

                    // The section is keyed by element ID together with its domain element type ID,
                    // so the type is looked up from the domain data set for each call.
                    returnValue = networkResultsSection.GetValueAt(
                        elementID, ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID),
                        timeStep, TimeVariantFieldType.Total);
                }
            }

            return returnValue;
        }

        public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            // An empty hashtable is returned when the field name does not match or no reader is
            // open. Callers get an empty map rather than null.
            IHmIDToDoubleDictionary returnValue = new HmIDToDoubleHashtable();

            if (fieldTypeName == "StandardLinkResults_StandardLinkDischarge")
            {
                IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

                if (resultsFileReader != null)
                {
                    ITimeVariantFileSectionReader networkResultsSection =
                        resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;

                    // This does no header membership check. The section itself decides which of
                    // the given domain element type IDs yield values.
                    returnValue = networkResultsSection.GetValuesAt(
                        domainElementTypeIDs, timeStep, TimeVariantFieldType.Total);
                }
            }

            return returnValue;
        }

        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // A zero-length double array stands for no series, so callers can iterate the result
            // without a null check.
            Array returnValue = new double[0];

            if (fieldTypeName == "StandardLinkResults_StandardLinkDischarge")
            {
                IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

                if (resultsFileReader != null && resultsFileReader.HeaderSection.ContainsElement(elementID))
                {
                    ITimeVariantFileSectionReader networkResultsSection =
                        resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;

                    returnValue = networkResultsSection.GetValuesOverTime(
                        elementID, ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID), TimeVariantFieldType.Total);
                }
            }

            return returnValue;
        }

        public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
        {
            // This has the same shape as GetValues, but it is keyed by element IDs and passed to
            // the section's GetValuesForElementIds.
            IHmIDToDoubleDictionary returnValue = new HmIDToDoubleHashtable();

            if (fieldTypeName == "StandardLinkResults_StandardLinkDischarge")
            {
                IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);

                if (resultsFileReader != null)
                {
                    ITimeVariantFileSectionReader networkResultsSection =
                        resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantFileSectionReader;

                    returnValue = networkResultsSection.GetValuesForElementIds(elementIDs, timeStep, TimeVariantFieldType.Total);
                }
            }

            return returnValue;
        }

        protected override bool GetMinMaxValues(int scenarioID, int elementTypeID, string fieldTypeName, ref double max, ref double min)
        {
            // Both outputs start at 0, so a statistic that comes back as NaN leaves its bound at
            // 0.
            max = 0;
            min = 0;
            bool foundMinMax = false;

            IHHResultsFileReader resultsFileReader = GetOpenedResultsFileReaderFor(scenarioID);
            if (resultsFileReader != null)
            {
                ITimeVariantHeaderFileSectionReader networkResultsSection =
                    resultsFileReader.GetSectionOfType(OutputSectionType.Network) as ITimeVariantHeaderFileSectionReader;

                // The statistics come from the Network section header for the Total field of the
                // given element type, not from a scan of the time steps.
                double minValue = networkResultsSection.Header.StatisticFor(
                    elementTypeID, StatisticType.Minimum, TimeVariantFieldType.Total);
                double maxValue = networkResultsSection.Header.StatisticFor(
                    elementTypeID, StatisticType.Maximum, TimeVariantFieldType.Total);

                if (!Double.IsNaN(minValue))
                {
                    min = minValue;
                }
                if (!Double.IsNaN(maxValue))
                {
                    max = maxValue;
                }

                // True is reported whenever a reader exists, even if both statistics were NaN. For
                // example, a NaN minimum and a maximum of 12.5 give min 0, max 12.5, and a return
                // of true.
                foundMinMax = true;
            }

            return foundMinMax;
        }

        #endregion
    }
}
