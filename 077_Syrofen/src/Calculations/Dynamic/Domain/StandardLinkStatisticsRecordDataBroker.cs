using System;

using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

using Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
    /// <summary>
    /// Broker to return results from a FLD result file for any element.
    /// </summary>
    public class StandardLinkStatisticsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        /// <summary>
        /// Gets a result value for the specified input parameters.
        /// </summary>
        /// <param name="elementID">Id of the element.</param>
        /// <param name="scenarioID">Id of the scenario.</param>
        /// <param name="fieldTypeName">Name of the field type.</param>
        /// <param name="timeStep">Time step, which is only required for dynamic element table record data.</param>
        /// <returns>Result value.</returns>
        public override Object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);

            if (reader.IsOpen() && reader.IsLinkValid(elementID))
            {
                int sectionIndex;

                // For a gutter the gutter index is used. For a pipe the middle section is used,
                // which is the integer mean of the first and last section indices. For example,
                // sections 4 and 9 give 6.
                if (reader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(elementID))
                    sectionIndex = (int)(reader.ElementIDIndexMap.GutterIdGutterIndexMap[elementID]);
                else
                    sectionIndex =
                        ((int)(reader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[elementID]) + (int)(reader.ElementIDIndexMap.LinkIdLastSectionIndexMap[elementID]))/2;

                switch (fieldTypeName)
                {
                    case "StandardLinkStatistics_LinkMaxFlow":
                        // Gutter and section statistics use separate index spaces, so each case
                        // checks again which kind the element is.
                        if (reader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(elementID))
                        {
                            int timeIndex = reader.Statistics.GetTimeIndexOfGutterMaxFlow(sectionIndex);
                            return reader.DynamicResults.GetDoubleGutterResult(timeIndex, sectionIndex, GutterResultFields.Flow);

                        }
                        else
                        {
                            int timeIndex = reader.Statistics.GetTimeIndexOfSectionMaxFlow(sectionIndex);
                            return reader.DynamicResults.GetDoubleSectionResult(timeIndex, sectionIndex, SectionResultFields.Flow);
                        }
                    // Time to max velocity is taken as the time of max flow, so it returns the
                    // same value as LinkTimeToMaxFlow.
                    case "StandardLinkStatistics_LinkTimeToMaxVelocity":
                        if (reader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(elementID))
                        {
                            int timeIndex = reader.Statistics.GetTimeIndexOfGutterMaxFlow(sectionIndex);
                            return ConverResultTimeIndexToTime(scenarioID, timeIndex);
                        }
                        else
                        {
                            int timeIndex = reader.Statistics.GetTimeIndexOfSectionMaxFlow(sectionIndex);
                            return ConverResultTimeIndexToTime(scenarioID, timeIndex);
                        }
                    // Max velocity is read at the time step of max flow, not at that velocity's
                    // own peak.
                    case "StandardLinkStatistics_LinkMaxVelocity":
                        if (reader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(elementID))
                        {
                            int timeIndex = reader.Statistics.GetTimeIndexOfGutterMaxFlow(sectionIndex);
                            return reader.DynamicResults.GetDoubleGutterResult(timeIndex, sectionIndex, GutterResultFields.VelocityBelowGutterInvert);
                        }
                        else
                        {
                            int timeIndex = reader.Statistics.GetTimeIndexOfSectionMaxFlow(sectionIndex);
                            return reader.DynamicResults.GetDoubleSectionResult(timeIndex, sectionIndex, SectionResultFields.Velocity);
                        }
                    case "StandardLinkStatistics_LinkTimeToMaxFlow":
                        if (reader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(elementID))
                        {
                            int timeIndex = reader.Statistics.GetTimeIndexOfGutterMaxFlow(sectionIndex);
                            return ConverResultTimeIndexToTime(scenarioID, timeIndex);
                        }
                        else
                        {
                            int timeIndex = reader.Statistics.GetTimeIndexOfSectionMaxFlow(sectionIndex);
                            return ConverResultTimeIndexToTime(scenarioID, timeIndex);
                        }
                    default:
                        throw new IndexOutOfRangeException();
                }
            }

            // An element that is not valid, or a reader that is not open, gives NaN and not an
            // exception. An unknown field name still throws.
            return Double.NaN;
        }

        /// <summary>
        /// Gets all values for the specified input parameters.  This is a convenience method that saves one database access if all
        /// values over time are desired.
        /// </summary>
        /// <param name="elementID">Id of the element.</param>
        /// <param name="scenarioID">Id of the scenario.</param>
        /// <param name="fieldTypeName">Name of the field type.</param>
        /// <returns>Result value.</returns>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // Statistics are single values over the run, so no time series is offered.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public StandardLinkStatisticsRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StandardLinkStatistics")
        {

        }
    }
}
