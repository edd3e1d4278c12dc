/*
 * Reads link flow results for one scenario from a dynamic-simulation output reader. It answers
 * single-value, time-series, per-time-step batch and min/max queries for a small set of flow field
 * names. Each query chooses a source: gutter link elements read a gutter flow field directly,
 * while other links read flow at the end section and, where FLDResultLibrary reports an
 * overtopping weir, add the weir flow measured at the start section. The single-element queries
 * return NaN values when the reader is closed or the link is invalid, and every query throws
 * IndexOutOfRangeException for a field name it does not handle.
 */
using System;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Dynamic.Domain
{
    /// <summary>
    /// The accepted field names differ by query: GetValue and GetValuesOverTime also accept
    /// GutterFlowResults_StopFlow, while the batch and min/max queries accept only
    /// BasicFlowResults_Flow and GutterFlowResults_StartFlow.
    /// </summary>
    internal class FLDBasicFlowResultsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        /// <summary>
        /// Returns the combined flow for one link at one time step. A closed reader or an invalid
        /// link yields Double.NaN instead of an exception, but a valid link with an unhandled field
        /// name throws.
        /// </summary>
        public override Object GetValue(Int32 elementID, Int32 scenarioID, String fieldTypeName, Int32 timeStep)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
            if (reader.IsOpen() && reader.IsLinkValid(elementID))
            {
                // All three names read the same data, the gutter Flow field or the section
                // FlowVolume field, so start and stop gutter flow return identical values here.
                if (fieldTypeName == "BasicFlowResults_Flow" || fieldTypeName == "GutterFlowResults_StartFlow" ||
                    fieldTypeName == "GutterFlowResults_StopFlow")
                {
                    return
                        GetLinkResult(reader, elementID, scenarioID, timeStep, GutterResultFields.Flow,
                                      SectionResultFields.FlowVolume);
                }

                throw new IndexOutOfRangeException();
            }

            return Double.NaN;
        }

        /// <summary>
        /// Time-series counterpart of GetValue, following the same checks. When the reader is
        /// closed or the link is invalid it returns NaNDoubleArray(scenarioID) instead of a single
        /// NaN.
        /// </summary>
        public override Array GetValuesOverTime(Int32 elementID, Int32 scenarioID, String fieldTypeName)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
            if (reader.IsOpen() && reader.IsLinkValid(elementID))
            {
                if (fieldTypeName == "BasicFlowResults_Flow" || fieldTypeName == "GutterFlowResults_StartFlow" ||
                    fieldTypeName == "GutterFlowResults_StopFlow")
                {
                    return GetLinkResultsOverTime(reader, elementID, scenarioID, GutterResultFields.Flow,
                                                  SectionResultFields.FlowVolume);
                }

                throw new IndexOutOfRangeException();
            }

            return NaNDoubleArray(scenarioID);
        }

        /// <summary>
        /// Unlike the single-element methods, this method does not call IsOpen or IsLinkValid
        /// before reading.
        /// </summary>
        protected override IHmIDToDoubleDictionary GetValuesForValidElementIDs(HmIDCollection elementIDs, Int32 scenarioID, String fieldTypeName, Int32 timeStep)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);
            IHmIDToDoubleDictionary results = null;
            if (fieldTypeName == "BasicFlowResults_Flow" || fieldTypeName == "GutterFlowResults_StartFlow")
            {
                results = GetLinkResults(reader, elementIDs, scenarioID, timeStep, GutterResultFields.Flow, SectionResultFields.FlowVolume);
            }
            else
            {
                throw new IndexOutOfRangeException();
            }
            return results;
        }

        /// <summary>
        /// The ref max and min are only written when the field name is accepted. For any other name
        /// the method throws before touching them.
        /// </summary>
        protected override Boolean GetMinMaxValues(Int32 scenarioID, HmIDCollection ids, String fieldTypeName, HmIDCollection domainElementTypeIDs, ref Double max, ref Double min)
        {
            Boolean gotMinMax = false;

            if (fieldTypeName == "BasicFlowResults_Flow" || fieldTypeName == "GutterFlowResults_StartFlow")
            {
                gotMinMax = GetLinkMinMax(scenarioID, ids, GutterResultFields.Flow, SectionResultFields.FlowVolume, out max, out min);
            }
            else
            {
                throw new IndexOutOfRangeException();
            }
            return gotMinMax;
        }

        public FLDBasicFlowResultsRecordDataBroker(FLDResultDataConnection resultDataConnection, String resultRecordName) :
            base(resultDataConnection, resultRecordName)
        {
        }

        /// <summary>
        /// Gutter links return the gutter field as read. Other links return the end-section value
        /// plus, for FlowVolume on a link with an overtopping weir, the start-section weir flow.
        /// For example, an end-section flow of 2.5 and a weir flow of 0.4 give 2.9.
        /// </summary>
        internal Double GetLinkResult(DWOutputReader reader, Int32 elementID, Int32 scenarioID, Int32 timeStep, GutterResultFields gutterField, SectionResultFields sectionField)
        {
            if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GutterLinkElementManager)
            {
                return reader.LinkResults.GetDoubleGutterResult(timeStep, elementID, gutterField);
            }

            Double singleLinkResult = reader.LinkResults.GetDoubleLinkResult(timeStep, elementID, sectionField,
                                                                          SectionPositions.EndSection);

            // Weir flow is added only when FlowVolume is requested. Other section fields are
            // returned unchanged, even on links that have a weir.
            if (sectionField == SectionResultFields.FlowVolume 
                && FLDResultLibrary.HasOvertoppingWeir(FLDResultDataConnection.DomainDataSet,elementID,scenarioID))
            {
                Double weirFlow = reader.LinkResults.GetDoubleLinkResult(timeStep, elementID,
                                                                             SectionResultFields.OvertoppingWeirFlow, 
                                                                             SectionPositions.StartSection);
                singleLinkResult += weirFlow;
            }

            return singleLinkResult;
        }

        /// <summary>
        /// Same source selection as GetLinkResult, applied to whole time series instead of one
        /// step.
        /// </summary>
        private Double[] GetLinkResultsOverTime(DWOutputReader reader, Int32 elementID, Int32 scenarioID, GutterResultFields gutterField, SectionResultFields sectionField)
        {
            if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GutterLinkElementManager)
            {
                return reader.LinkResults.GetDoubleGutterResultOverTime(elementID, gutterField);
            }

            Double[] linkResultsOverTime = reader.LinkResults.GetDoubleLinkResultOverTime(elementID, sectionField, 
                                                                                          SectionPositions.EndSection);

            if (sectionField == SectionResultFields.FlowVolume
                && FLDResultLibrary.HasOvertoppingWeir(FLDResultDataConnection.DomainDataSet, elementID, scenarioID))
            {
                Double[] weirFlowOverTime = reader.LinkResults.GetDoubleLinkResultOverTime(elementID,
                                                                                           SectionResultFields.OvertoppingWeirFlow,
                                                                                           SectionPositions.StartSection);
                // Sums element by element on the time-step index, so the weir series must be at
                // least as long as the flow series.
                for (Int32 i = 0; i < linkResultsOverTime.Length; i++)
                {
                    linkResultsOverTime[i] += weirFlowOverTime[i];
                }
            }

            return linkResultsOverTime;
        }

        /// <summary>
        /// Finds the extremes across all IDs and all time steps.
        /// </summary>
        private Boolean GetLinkMinMax(Int32 scenarioID, HmIDCollection ids, GutterResultFields gutterField, 
                                      SectionResultFields sectionField, out Double max, out Double min)
        {
            DWOutputReader reader = FLDResultDataConnection.OutputReader(scenarioID);

            IDomainDataSet dataSet = FLDResultDataConnection.DomainDataSet;
            DWMaxMinValues minMaxValues = null;

            // The type of the first ID decides the path for the whole collection, so callers must
            // pass IDs of a single element type.
            if (dataSet.DomainElementTypeID(ids[0]) == (int)DomainElementType.GutterLinkElementManager)
            {
                minMaxValues = reader.LinkResults.GetMinMaxGutterValues(ids, gutterField);
            }
            else
            {
                Boolean isDone = false;

                // The single GetMinMaxSectionValues call is used unless at least one link has a
                // weir. In that case the combined flow has to be rebuilt at every time step, so
                // GetMinMaxWithWeirFlow is used instead.
                if (sectionField == SectionResultFields.FlowVolume)
                {
                    Int32 weirCount;
                    IHmIDToObjectDictionary weirExistsMap = FLDResultLibrary.GetOvertoppingWeirBooleanMap(dataSet, ids, scenarioID, out weirCount);
                    if (weirCount > 0)
                    {
                        minMaxValues = GetMinMaxWithWeirFlow(dataSet, reader, ids, weirExistsMap, weirCount, scenarioID);
                        isDone = true;
                    }
                }

                if (!isDone)
                {
                    minMaxValues = reader.LinkResults.GetMinMaxSectionValues(ids, sectionField,
                                                                             SectionPositions.EndSection);
                }
            }

            // Every path that completes returns true.
            max = minMaxValues.MaxValue;
            min = minMaxValues.MinValue;
            return true;
        }

        /// <summary>
        /// Batch form of GetLinkResult for one time step. It uses the same first-ID rule as
        /// GetLinkMinMax to choose between gutter and section reading.
        /// </summary>
        private IHmIDToDoubleDictionary GetLinkResults(DWOutputReader reader, HmIDCollection ids, 
            Int32 scenarioID, Int32 timeStep, GutterResultFields gutterField, SectionResultFields sectionField)
        {
            IDomainDataSet dataSet = FLDResultDataConnection.DomainDataSet;
            if (dataSet.DomainElementTypeID(ids[0]) == (int)DomainElementType.GutterLinkElementManager)
            {
                IHmIDToDoubleDictionary gutterResults = reader.LinkResults.GetDoubleGutterResults(timeStep, ids, gutterField);
                return gutterResults;
            }

            // The weir map is built only for FlowVolume. If no ID in the collection has a weir,
            // the single batch read below is returned as is.
            if (sectionField == SectionResultFields.FlowVolume)
            {
                Int32 weirElementCount;
                IHmIDToObjectDictionary weirExistsMap = FLDResultLibrary.GetOvertoppingWeirBooleanMap(dataSet, ids, scenarioID, out weirElementCount);
                if (weirElementCount > 0)
                {
                    return GetFlowPlusWeirFlowAtTimeStep(reader, ids, weirExistsMap, weirElementCount, scenarioID, timeStep);
                    
                }

            }

            return reader.LinkResults.GetDoubleLinkResults(timeStep, ids, sectionField,
                                                           SectionPositions.EndSection);
        }

        /// <summary>
        /// Builds a new dictionary of downstream flow for each ID, adding the upstream-end weir
        /// flow where the map flags a weir. The numElementsWithWeir and scenarioID arguments are
        /// not read here.
        /// </summary>
        private IHmIDToDoubleDictionary GetFlowPlusWeirFlowAtTimeStep(DWOutputReader reader, HmIDCollection ids, 
            IHmIDToObjectDictionary weirExistsMap, Int32 numElementsWithWeir, Int32 scenarioID, Int32 timeStep)
        {
            // Reads every end-section flow in one batch call. Weir flow is then read one ID at a
            // time, only for the IDs the map flags.
            IHmIDToDoubleDictionary flowResults = reader.LinkResults.GetDoubleLinkResults(timeStep, ids,
                                                                                          SectionResultFields.FlowVolume,
                                                                                          SectionPositions.EndSection);

            IHmIDToDoubleDictionary flowPlusWeirResults = new HmIDToDoubleHashtable(ids.Count);
            
            for (Int32 i = 0; i < ids.Count; i++)
            {
                Int32 id = ids[i];
                Double flow = flowResults[id];
                // Map values are cast to Boolean, so every ID in ids needs an entry holding a
                // Boolean.
                if ((Boolean)weirExistsMap[id])
                {
                    flow += reader.LinkResults.GetDoubleLinkResult(timeStep, id,
                                                                   SectionResultFields.OvertoppingWeirFlow,
                                                                   SectionPositions.StartSection);
                }
                flowPlusWeirResults[id] = flow;
            }

            return flowPlusWeirResults;
        }

        /// <summary>
        /// Scans every time step from 0 to NumberOfTimeSteps - 1, building the combined dictionary
        /// for each step and folding each value into running extremes. For example, values 3.0 and
        /// -1.5 at step 0 and 4.2 at step 1 give a max of 4.2 and a min of -1.5.
        /// </summary>
        private DWMaxMinValues GetMinMaxWithWeirFlow(IDomainDataSet dataSet, DWOutputReader reader, HmIDCollection ids, 
            IHmIDToObjectDictionary weirExistsMap, Int32 numElementsWithWeir, Int32 scenarioID)
        {
            // The seeds start at the opposite extremes so the first value replaces both. With zero
            // time steps the result keeps min at Double.MaxValue and max at Double.MinValue.
            Double maxTemp = Double.MinValue;
            Double minTemp = Double.MaxValue;

            for (Int32 i = 0; i < reader.Footer.NumberOfTimeSteps; i++)
            {
                IHmIDToDoubleDictionary flowPlusWeirResults = GetFlowPlusWeirFlowAtTimeStep(reader, ids, weirExistsMap, 
                    numElementsWithWeir, scenarioID, i);

                // Indexes ids by position up to the dictionary's count, which relies on the
                // dictionary holding one entry per ID.
                for (Int32 j = 0; j < flowPlusWeirResults.Count; j++)
                {
                    Double flowPlusWeirAtTS = flowPlusWeirResults[ids[j]];
                    minTemp = Math.Min(minTemp, flowPlusWeirAtTS);
                    maxTemp = Math.Max(maxTemp, flowPlusWeirAtTS);
                }
            }

            DWMaxMinValues values = new DWMaxMinValues();
            values.MinValue = minTemp;
            values.MaxValue = maxTemp;

            return values;
        }
    }
}
