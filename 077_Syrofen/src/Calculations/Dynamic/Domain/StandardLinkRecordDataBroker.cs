/*
 * Serves standard link and gutter results from a scenario's FLD dynamic output reader, selected by
 * field type name strings. Each entry point gets the scenario's DWOutputReader from
 * FLDResultDataConnection, switches on the field name, and hands off to helpers that choose gutter
 * results or section results by the element's domain element type. Gutter depths become hydraulic
 * grades by adding the mean of the gutter's start and stop inverts. Discharge for non-gutter links
 * gets overtopping weir flow added wherever FLDResultLibrary reports a weir. Every section result
 * in this class is read at the end section.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Domain.ModelingObjects.Dynamic;

using Syrofen.Calculations.Support;

using Syrofen.Calculations.Dynamic.OutputReader;

namespace Syrofen.Calculations.Dynamic.Domain
{
    /// <summary>
    /// Broker to return results from a FLD result file for any element.
    /// </summary>
    public class StandardLinkRecordDataBroker : FLDResultRecordDataBrokerBase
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
            // The reader is looked up again on each call, so results always come from the scenario
            // passed in, never from a cached reader.
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);

            // A closed reader or a link with no results gives NaN instead of an exception; an
            // unknown field name throws only after this check passes.
            if (reader.IsOpen() && reader.IsLinkValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case "StandardLinkResults_ConstructedSlope":
                        // Constructed slope is worked out from the element and scenario alone; the
                        // reader and time step play no part.
                        return CalculateLinkSlope(elementID, scenarioID);
                    case "StandardLinkResults_StandardLinkDischarge":
                        return GetLinkResult(reader, elementID, scenarioID, timeStep, GutterResultFields.Flow, SectionResultFields.Flow);
                    case "StandardLinkResults_StandardLinkHydraulicGrade":
                        // Gutters report depth below the gutter invert, which GetLinkResult turns
                        // into an elevation; sections report elevation directly.
                        return GetLinkResult(reader, elementID, scenarioID, timeStep, GutterResultFields.DepthBelowGutterInvert, SectionResultFields.Elevation);
                    case "StandardLinkResults_StandardLinkVelocity":
                        return GetLinkResult(reader, elementID, scenarioID, timeStep, GutterResultFields.VelocityBelowGutterInvert, SectionResultFields.Velocity);
                    case "StandardLinkResults_IsOverflowing":
                        return FLDResultLibrary.GetIsOverToppingStatus(reader, elementID, scenarioID, timeStep, SectionPositions.EndSection);
                    case "StandardLinkResults_EverOverflowing":
                        // Ignores the time step and reads the status accumulated over the whole
                        // run.
                        return IsEverOverflowing(reader, elementID);

                    default:
                        // Field names not listed, such as those of other brokers, land here.
                        throw new IndexOutOfRangeException();
                }
            }
            else
            {
                return Double.NaN;
            }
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
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);

            if (reader.IsOpen() && reader.IsLinkValid(elementID))
            {
                // Constructed slope and ever-overflowing have no cases here, so asking for them
                // over time throws IndexOutOfRangeException.
                switch (fieldTypeName)
                {
                    case "StandardLinkResults_StandardLinkDischarge":
                        return GetLinkResultsOverTime(reader, elementID, scenarioID, GutterResultFields.Flow, SectionResultFields.Flow);
                    case "StandardLinkResults_StandardLinkHydraulicGrade":
                        return GetLinkResultsOverTime(reader, elementID, scenarioID, GutterResultFields.DepthBelowGutterInvert, SectionResultFields.Elevation);
                    case "StandardLinkResults_StandardLinkVelocity":
                        return GetLinkResultsOverTime(reader, elementID, scenarioID, GutterResultFields.VelocityBelowGutterInvert, SectionResultFields.Velocity);
                    case "StandardLinkResults_IsOverflowing":
                        return FLDResultLibrary.GetIsOverToppingStatusOverTime(reader, elementID, scenarioID, SectionPositions.EndSection);

                    default:
                        throw new IndexOutOfRangeException();
                }
            }
            else
            {
                return NaNDoubleArray(scenarioID);
            }
        }

        /// <summary>
        /// Unlike the single-value path, this method does not check whether the reader is open or
        /// the links are valid.
        /// </summary>
        protected override IHmIDToDoubleDictionary GetValuesForValidElementIDs(HmIDCollection elementIDs, int scenarioID,
            string fieldTypeName, int timeStep)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
			// Stays null for any field name other than the three below, so callers receive null
			// for those.
			IHmIDToDoubleDictionary values = null;

            switch (fieldTypeName)
            {
                case "StandardLinkResults_StandardLinkDischarge":
					values = GetLinkResults(reader, elementIDs, scenarioID, timeStep, GutterResultFields.Flow, SectionResultFields.Flow);
                    break;
                case "StandardLinkResults_StandardLinkHydraulicGrade":
                    values = GetLinkResults(reader, elementIDs, scenarioID, timeStep, GutterResultFields.DepthBelowGutterInvert, SectionResultFields.Elevation);
					break;
                case "StandardLinkResults_StandardLinkVelocity":
                    values = GetLinkResults(reader, elementIDs, scenarioID, timeStep, GutterResultFields.VelocityBelowGutterInvert, SectionResultFields.Velocity);
					break;
            }

            return values;
        }

        protected override bool GetMinMaxValues(int scenarioID, HmIDCollection ids, string fieldTypeName, 
            HmIDCollection domainElementTypeIDs, ref double max, ref double min)
        {
            // Stays false for unmatched field names, and then max and min are left as the caller
            // passed them; every matched case returns true.
            bool success = false;

            switch (fieldTypeName)
            {
                case "StandardLinkResults_StandardLinkDischarge":
                    success = GetLinkMinMax(scenarioID, ids, GutterResultFields.Flow, SectionResultFields.Flow, out max, out min);
                    break;
                case "StandardLinkResults_StandardLinkHydraulicGrade":
                    success = GetLinkMinMax(scenarioID, ids, GutterResultFields.DepthBelowGutterInvert, SectionResultFields.Elevation, out max, out min);
                    break;
                case "StandardLinkResults_StandardLinkVelocity":
                    success = GetLinkMinMax(scenarioID, ids, GutterResultFields.VelocityBelowGutterInvert, SectionResultFields.Velocity, out max, out min);
                    break;
            }

            return success;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public StandardLinkRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, "StandardLinkResults")
        {

        }

        /// <summary>
        /// Picks gutter or section results by the element's domain type. For example, a gutter
        /// depth of 0.4 with inverts 10.0 and 10.6 gives a middle elevation of 10.3 and a hydraulic
        /// grade of 10.7.
        /// </summary>
        internal double GetLinkResult(DWOutputReader reader, int elementID, int scenarioID, int timeStep, GutterResultFields gutterField, SectionResultFields sectionField)
        {
            double returnValue;

            if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GutterLinkElementManager)
            {
                returnValue = reader.LinkResults.GetDoubleGutterResult(timeStep, elementID, gutterField);

                // Only elevation needs the invert offset; gutter flow and velocity are returned
                // unchanged.
                if (sectionField == SectionResultFields.Elevation)
                {
                    returnValue += GetGutterMiddleElevation(elementID, scenarioID);
                }
            }
            else
            {
                returnValue = reader.LinkResults.GetDoubleLinkResult(timeStep, elementID, sectionField, SectionPositions.EndSection);

                // Weir flow is added only for discharge, at the same time step and end section.
                // For example, a section flow of 2.0 plus a weir flow of 0.5 returns 2.5.
                if (sectionField == SectionResultFields.Flow && FLDResultLibrary.HasOvertoppingWeir(FLDResultDataConnection.DomainDataSet, elementID, scenarioID))
                {
                    double weirFlow = reader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.OverToppingFlow, SectionPositions.EndSection);
                    returnValue += weirFlow;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Same rules as GetLinkResult, applied to the whole time series in one read per field.
        /// </summary>
        private double[] GetLinkResultsOverTime(DWOutputReader reader, int elementID, int scenarioID, GutterResultFields gutterField, SectionResultFields sectionField)
        {
            double[] returnValue;

            if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GutterLinkElementManager)
            {
                returnValue = reader.LinkResults.GetDoubleGutterResultOverTime(elementID, gutterField);

                if (sectionField == SectionResultFields.Elevation)
                {
                    // GetGutterElevations shifts the array in place, so the depth series read
                    // above becomes the elevation series.
                    returnValue = GetGutterElevations(elementID, scenarioID, returnValue);
                }
            }
            else
            {
                returnValue = reader.LinkResults.GetDoubleLinkResultOverTime(elementID, sectionField, SectionPositions.EndSection);

                if (sectionField == SectionResultFields.Flow && FLDResultLibrary.HasOvertoppingWeir(FLDResultDataConnection.DomainDataSet, elementID, scenarioID))
                {
                    double[] weirFlow = reader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.OverToppingFlow, SectionPositions.EndSection);

                    // The loop uses the length of the flow series and assumes the weir series read
                    // for the same element is just as long.
                    for (int ii = 0; ii < returnValue.Length; ++ii)
                        returnValue[ii] += weirFlow[ii];
                }
            }

            return returnValue;
        }

        /// <summary>
        /// The domain type of ids[0] picks the branch for the whole collection, so the ids are
        /// handled as all gutters or all sections.
        /// </summary>
        private bool GetLinkMinMax(int scenarioID, HmIDCollection ids, GutterResultFields gutterField, SectionResultFields sectionField, out double max, out double min)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
            IDomainDataSet dataSet = FLDResultDataConnection.DomainDataSet;
            DWMaxMinValues maxMin = null;

            if (dataSet.DomainElementTypeID(ids[0]) == (int)DomainElementType.GutterLinkElementManager)
            {
                maxMin = reader.LinkResults.GetMinMaxGutterValues(ids, gutterField);

                if (sectionField == SectionResultFields.Elevation)
                {
                    // The middle elevation of the element at the maximum shifts the max. The min
                    // is found by adding each gutter's own middle elevation to its depths.
                    double middleElevation = GetGutterMiddleElevation(maxMin.ElementIDAtMax, scenarioID);
                    maxMin.MaxValue += middleElevation;
                    // If every step of every gutter is NaN, the minimum stays at double.MaxValue.
                    double minValue = double.MaxValue;
                    for (int ii = 0; ii < ids.Count; ++ii)
                    {
                        // Steps without a result are skipped, as the reader's range skips them.
                        double[] elevations = GetGutterElevations(ids[ii], scenarioID, reader.LinkResults.GetDoubleGutterResultOverTime(ids[ii], gutterField));
                        for (int jj = 0; jj < elevations.Length; ++jj)
                            if (!double.IsNaN(elevations[jj]))
                                minValue = Math.Min(minValue, elevations[jj]);
                    }
                    maxMin.MinValue = minValue;
                }
            }
            else
            {
                // Tracks whether weir-adjusted extremes were already computed, so the plain reader
                // range is used only when they were not.
                bool hasWeirFlow = false;

                if (sectionField == SectionResultFields.Flow)
                {
                    int numberOfElementsWithWeir;
                    // The map holds a boxed bool per id telling whether that link has an
                    // overtopping weir; the count says whether any do.
                    IHmIDToObjectDictionary weirMap = FLDResultLibrary.GetOvertoppingWeirBooleanMap(dataSet, ids, scenarioID, out numberOfElementsWithWeir);

                    if (numberOfElementsWithWeir > 0)
                    {
                        // With at least one weir present, extremes are found by scanning every
                        // time step, because the reader's own range for plain section flow would
                        // miss the added weir flow.
                        maxMin = GetMinMaxWithWeirFlow(dataSet, reader, ids, weirMap, numberOfElementsWithWeir, scenarioID);
                        hasWeirFlow = true;
                    }
                }

                if (! hasWeirFlow)
                {
                    // Used for velocity and elevation, and for flow when no link in the set has a
                    // weir.
                    maxMin = reader.LinkResults.GetMinMaxSectionValues(ids, sectionField, SectionPositions.EndSection);
                }
            }

            max = maxMin.MaxValue;
            min = maxMin.MinValue;

            // Always reports success once a matched field reaches this helper.
            return true;
        }

        private IHmIDToDoubleDictionary GetLinkResults(DWOutputReader reader, HmIDCollection ids, int scenarioID, int timeStep, GutterResultFields gutterField, SectionResultFields sectionField)
        {
            IDomainDataSet dataSet = FLDResultDataConnection.DomainDataSet;

            // As in GetLinkMinMax, the first id's type decides gutter or section handling for
            // every id.
            if (dataSet.DomainElementTypeID(ids[0]) == (int)DomainElementType.GutterLinkElementManager)
            {
                IHmIDToDoubleDictionary returnValue = reader.LinkResults.GetDoubleGutterResults(timeStep, ids, gutterField);

                if (sectionField == SectionResultFields.Elevation)
                {
                    for (int ii = 0; ii < ids.Count; ++ii)
                        returnValue[ids[ii]] += GetGutterMiddleElevation(ids[ii], scenarioID);
                }

                return returnValue;
            }
            else
            {
                if (sectionField == SectionResultFields.Flow)
                {
                    int numberOfElementsWithWeir;
                    IHmIDToObjectDictionary weirMap = FLDResultLibrary.GetOvertoppingWeirBooleanMap(dataSet, ids, scenarioID, out numberOfElementsWithWeir);

                    if (numberOfElementsWithWeir > 0)
                    {
                        // Only taken when some link has a weir; otherwise the single batch read
                        // below is enough.
                        return GetFlowPlusWeirFlowAtTimeStep(reader, ids, weirMap, numberOfElementsWithWeir, scenarioID, timeStep);
                    }
                }

                return reader.LinkResults.GetDoubleLinkResults(timeStep, ids, sectionField, SectionPositions.EndSection);
            }
        }

        /// <summary>
        /// Reads flow for all ids in one batch, then adds overtopping flow one id at a time where
        /// the weir map says true. Expects a boxed bool in the map for every id, and returns a new
        /// dictionary, leaving the batch result as it was.
        /// </summary>
        private IHmIDToDoubleDictionary GetFlowPlusWeirFlowAtTimeStep(DWOutputReader reader, HmIDCollection ids, IHmIDToObjectDictionary weirExistsMap, int numElementsWithWeir, int scenarioID, int timeStep)
        {
            IHmIDToDoubleDictionary returnValue = reader.LinkResults.GetDoubleLinkResults(timeStep, ids, SectionResultFields.Flow, SectionPositions.EndSection);
            IHmIDToDoubleDictionary weirFlow = new HmIDToDoubleHashtable(ids.Count);

            for (int ii = 0; ii < ids.Count; ++ii)
            {
                int id = ids[ii];
                double flow = returnValue[id];
                if ((bool)weirExistsMap[id])
                    flow += reader.LinkResults.GetDoubleLinkResult(timeStep, id, SectionResultFields.OverToppingFlow, SectionPositions.EndSection);

                weirFlow[id] = flow;
            }

            return weirFlow;
        }

        private DWMaxMinValues GetMinMaxWithWeirFlow(IDomainDataSet dataSet, DWOutputReader reader, HmIDCollection ids, IHmIDToObjectDictionary weirExistsMap, 
            int numElementsWithWeir, int scenarioID)
        {
            // With no time steps or no ids, the result has max equal to double.MinValue and min
            // equal to double.MaxValue.
            double maxValue = double.MinValue;
            double minValue = double.MaxValue;

            // Each step costs one batch read plus one single read per weir link, so the cost grows
            // with steps times weirs.
            for (int ii = 0; ii < reader.Footer.NumberOfTimeSteps; ++ii)
            {
                IHmIDToDoubleDictionary values = GetFlowPlusWeirFlowAtTimeStep(reader, ids, weirExistsMap, numElementsWithWeir, scenarioID, ii);

                for (int jj = 0; jj < values.Count; ++jj)
                {
                    // Entries are looked up through ids[jj], which relies on the dictionary
                    // holding exactly one value per id in the collection.
                    double value = values[ids[jj]];
                    minValue = Math.Min(minValue, value);
                    maxValue = Math.Max(maxValue, value);
                }
            }

            DWMaxMinValues returnValue = new DWMaxMinValues();
            returnValue.MinValue = minValue;
            returnValue.MaxValue = maxValue;

            return returnValue;
        }

        /// <summary>
        /// The midpoint of the start and stop inverts serves as the gutter's reference elevation;
        /// for example, inverts of 10.0 and 10.6 give 10.3. StartInvert and StopInvert are read
        /// after GetResults is called for this element and scenario.
        /// </summary>
        private double GetGutterMiddleElevation(int elementID, int scenarioID)
        {
            GutterSlopeResult.GetResults(elementID, scenarioID);
            double s1 = GutterSlopeResult.StartInvert;
            double s2 = GutterSlopeResult.StopInvert;
            return (s1 + s2)/2;
        }

        /// <summary>
        /// Changes the array the caller passed in and returns that same array, so the caller's
        /// depth series is overwritten with elevations. NaN depths stay NaN.
        /// </summary>
        private double[] GetGutterElevations(int elementID, int scenarioID, double[] depths)
        {
            double middleElevation = GetGutterMiddleElevation(elementID, scenarioID);

            for (int ii = 0; ii < depths.Length; ++ii)
                depths[ii] = depths[ii] + middleElevation;

            return depths;
        }

        private bool IsEverOverflowing(DWOutputReader reader, int elementID)
        {
            bool isGutter;
            // Only the end section's index is needed; the isGutter output is not used.
            int minSectionIndex = reader.LinkResults.GetSectionIndexOfLinkResult(elementID, SectionPositions.EndSection, out isGutter);
            int status = reader.Summary.GetAccumulatedSectionStatus(minSectionIndex);
            // The test is true when the overtopping bit is set in the accumulated status at any
            // point in the run, whatever the other status bits hold.
            int test = status & FLDResultLibrary.IsOverToppingBitMask;
            return test != 0;
        }
    }

}
