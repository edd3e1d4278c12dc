/*
 * Three brokers turn the dynamic simulation output for one scenario into per-element result
 * values: overflowing and surcharged flags as booleans, and velocities as doubles. In each broker,
 * GetValue answers a single time step and GetValuesOverTime answers every step. Both start from
 * the scenario's DWOutputReader and return NaN, or the base class's NaN array, when that reader is
 * not open or the element is neither a valid node nor a valid link. An element ID is turned into a
 * position in the output through the reader's ElementIDIndexMap: a node has one section, an
 * ordinary link has a first and a last section, and a gutter link has a gutter index. Status flags
 * are tested bitwise against ElementStatus values, taken either from the per-step DynamicStatus
 * field or from the accumulated status held by the Summary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain;
using Syrofen.Calculations.Dynamic.OutputReader;
using Syrofen.Framework;

namespace Syrofen.Calculations.Dynamic.Domain
{
    /* Basic Overflowing Result Record */
    /// <summary>
    /// This broker class is responsible to generate the result(Overflowing) corresponding to the design domain element identified by the given id.
    /// </summary>
    public sealed class FLDBasicOverflowingResultsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        /// <summary>
        /// Returns a boxed bool for a valid node or link and a boxed double NaN otherwise, so
        /// callers must handle both types. Each flag test masks the status with IsOverflowing and
        /// compares the result with that same value. A status carrying IsOverflowing together with
        /// other bits gives true, and any status without that bit gives false, whatever else is
        /// set.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            // The reader is fetched by scenario on every call, and nothing is kept between calls.
            DWOutputReader outputReader = this.FLDResultDataConnection.OutputReader(scenarioID);
            if (!outputReader.IsOpen()) 
            {
                return double.NaN;
            }

            // The -1 is only a starting value; every branch that returns a flag assigns the real
            // index first.
            int sectionIndex = -1;
            // Nodes are tested before links, so an ID that is valid as both is answered as a node.
            if (outputReader.IsNodeValid(elementID))
            {
                switch (fieldTypeName)
                { 
                    // The "ever" flag comes from the Summary's accumulated section status, so
                    // timeStep plays no part in this case.
                    case "BasicOverflowingResults_EverOverflowing":
                        {
                            // The map lookup is cast to int, so the node must have an entry in
                            // NodeIdSectionIndexMap for this to succeed.
                            sectionIndex = (int)outputReader.ElementIDIndexMap.NodeIdSectionIndexMap[elementID];
                            int statusValue = outputReader.Summary.GetAccumulatedSectionStatus(sectionIndex) ;

                            return ((statusValue & (int)ElementStatus.IsOverflowing) == (int)ElementStatus.IsOverflowing);
                        }
                    // The per-step flag reads the DynamicStatus field of the node's section at the
                    // requested timeStep.
                    case "BasicOverflowingResults_IsOverflowing":
                        {
                            sectionIndex = (int)outputReader.ElementIDIndexMap.NodeIdSectionIndexMap[elementID];
                            int statusValue = outputReader.DynamicResults.TimeStepBroker.SectionInt32ResultAt(timeStep, sectionIndex, (int)SectionResultFields.DynamicStatus);

                            return ((statusValue & (int)ElementStatus.IsOverflowing) == (int)ElementStatus.IsOverflowing);
                        }
                    // Only the two BasicOverflowingResults field names are accepted; any other
                    // name ends in an exception instead of NaN.
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
            else if (outputReader.IsLinkValid(elementID))
            {
                // For links, gutter links are told apart from other links by their domain element
                // type, not by the reader's maps.
                switch(fieldTypeName)
                {
                    case "BasicOverflowingResults_EverOverflowing":  
                        {
                            int statusValue;
                            // A gutter link uses its gutter index and the Summary's accumulated
                            // gutter status. Every other link uses its last section and the
                            // accumulated section status.
                            if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GutterLinkElementManager)
                            {
                                sectionIndex = (int)outputReader.ElementIDIndexMap.GutterIdGutterIndexMap[elementID];
                                statusValue = outputReader.Summary.GetAccumulatedGutterStatus(sectionIndex);
                            }
                            else
                            {
                                sectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdLastSectionIndexMap[elementID];
                                statusValue = outputReader.Summary.GetAccumulatedSectionStatus(sectionIndex);
                            }
                            return ((statusValue & (int)ElementStatus.IsOverflowing) == (int)ElementStatus.IsOverflowing);
                        }
                    case "BasicOverflowingResults_IsOverflowing":
                        {
                            // The index is chosen as in the "ever" case: the gutter index for
                            // gutter links and the last section for other links. The status is
                            // then read from DynamicStatus at timeStep.
                            if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GutterLinkElementManager)
                            {
                                sectionIndex = (int)outputReader.ElementIDIndexMap.GutterIdGutterIndexMap[elementID];
                            }
                            else
                            {
                                sectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdLastSectionIndexMap[elementID];
                            }
                            int statusValue = outputReader.DynamicResults.TimeStepBroker.SectionInt32ResultAt(timeStep, sectionIndex, (int)SectionResultFields.DynamicStatus);
                            return ((statusValue & (int)ElementStatus.IsOverflowing) == (int)ElementStatus.IsOverflowing);
                        }
                    // An unknown field name on a link throws, just as it does on a node.
                    default:
                        throw new IndexOutOfRangeException();
                }
            }

            // Reached only when the reader is open but the ID is neither a valid node nor a valid
            // link.
            return double.NaN;
        }

        /// <summary>
        /// Returns one bool per entry of the element's DynamicStatus series, so the array length
        /// follows that series. A closed reader or an unknown element gives the base class's NaN
        /// array for the scenario instead.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            int sectionIndex = -1;

            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);
            if (!outputReader.IsOpen()) 
            {
                return NaNDoubleArray(scenarioID);
            }

            if (outputReader.IsNodeValid(elementID))
            {
                int[] results;
                bool[] returnValues;

                switch (fieldTypeName){ 
                    // Unlike GetValue, which reads the Summary, this case builds the "ever" flag
                    // from the per-step series. The scan stops at the first overflowing step, and
                    // that result is copied into every entry. For example, statuses [none,
                    // overflowing, none] stop at index 1 and give [true, true, true]. A series
                    // with no overflow leaves false and gives all false, and an empty series gives
                    // an empty array.
                    case "BasicOverflowingResults_EverOverflowing":
                        {
                            sectionIndex = (int)outputReader.ElementIDIndexMap.NodeIdSectionIndexMap[elementID];
                            results = outputReader.DynamicResults.GetInt32SectionResultOverTime(sectionIndex, SectionResultFields.DynamicStatus);
                            returnValues = new bool[results.Length];
                            bool _isOverflowing = false;
                            for(int i = 0; i < returnValues.Length; ++i)
                            {
                                _isOverflowing = ((results[i] & (int)ElementStatus.IsOverflowing) == (int)ElementStatus.IsOverflowing);
                                if(_isOverflowing){ break; }
                            }
                            for(int i = 0; i < returnValues.Length; ++i)
                            {
                                returnValues[i] = _isOverflowing;
                            }

                            return returnValues;
                        }
                    // Each entry is the overflow bit of the same step, so the output follows the
                    // status series step by step.
                    case "BasicOverflowingResults_IsOverflowing":
                        {
                            sectionIndex = (int)outputReader.ElementIDIndexMap.NodeIdSectionIndexMap[elementID];
                            results = outputReader.DynamicResults.GetInt32SectionResultOverTime(sectionIndex, SectionResultFields.DynamicStatus);
                            returnValues = new bool[results.Length];
                            for(int i = 0; i < returnValues.Length; ++i)
                            {
                                returnValues[i] = ((results[i] & (int)ElementStatus.IsOverflowing) == (int)ElementStatus.IsOverflowing);
                            }
                            return returnValues;
                        }
                    default:
                        throw new IndexOutOfRangeException();
                }
            }
            else if (outputReader.IsLinkValid(elementID))
            {
                switch (fieldTypeName)
                { 
                    // Same scan-then-fill steps as for nodes. The series index is the gutter index
                    // for gutter links and the last section for all other links.
                    case "BasicOverflowingResults_EverOverflowing":
                        {
                            if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GutterLinkElementManager)
                            {
                                sectionIndex = (int)outputReader.ElementIDIndexMap.GutterIdGutterIndexMap[elementID];
                            }
                            else
                            {
                                sectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdLastSectionIndexMap[elementID];
                            }
                            int[] results = outputReader.DynamicResults.GetInt32SectionResultOverTime(sectionIndex, SectionResultFields.DynamicStatus);
                            bool[] returnValues = new bool[results.Length];
                            bool _isOverflowing = false;
                            for (int i = 0; i < returnValues.Length; ++i)
                            {
                                _isOverflowing = ((results[i] & (int)ElementStatus.IsOverflowing) == (int)ElementStatus.IsOverflowing);
                                if (_isOverflowing) { break; }
                            }
                            for (int i = 0; i < returnValues.Length; ++i)
                            {
                                returnValues[i] = _isOverflowing;
                            }

                            return returnValues;
                        }
                    // Per-step flags for a link, with the index chosen as in the "ever" case
                    // above.
                    case "BasicOverflowingResults_IsOverflowing":
                        {
                            if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GutterLinkElementManager)
                            {
                                sectionIndex = (int)outputReader.ElementIDIndexMap.GutterIdGutterIndexMap[elementID];
                            }
                            else
                            {
                                sectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdLastSectionIndexMap[elementID];
                            }
                            int[] results = outputReader.DynamicResults.GetInt32SectionResultOverTime(sectionIndex, SectionResultFields.DynamicStatus);
                            bool[] returnValues = new bool[results.Length];
                            for (int i = 0; i < returnValues.Length; ++i)
                            {
                                returnValues[i] = ((results[i] & (int)ElementStatus.IsOverflowing) == (int)ElementStatus.IsOverflowing);
                            }
                            return returnValues;
                        }
                    // Unknown field names throw here as well.
                    default:
                        throw new IndexOutOfRangeException();
                }
            }

            // Fallback for an open reader when the ID is neither a valid node nor a valid link.
            return NaNDoubleArray(scenarioID);
        }

        #region Private and public methods

        /// <summary>
        /// The "BasicOverflowingResults" passed to the base matches the prefix of both field names
        /// the switch statements accept.
        /// </summary>
        public FLDBasicOverflowingResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, "BasicOverflowingResults")
        {
        }

        #endregion
    }


    /* Basic Surcharged Result Record */
    /// <summary>
    /// This broker class is responsible to generate the result(Surcharged) corresponding to the design domain element identified by the given id.
    /// </summary>
    class FLDBasicSurchargeResultsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        /// <summary>
        /// A node counts as surcharged only when its own section is surcharged and so is the
        /// adjoining section of each considered connected link. The switch first tests the node and
        /// returns false early. A break means the node passed, and the link check below decides the
        /// result. Links give true if either their first or last section is surcharged; gutter
        /// links use their own gutter status.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);
            if (!outputReader.IsOpen())
            {
                return double.NaN;
            }

            int sectionIndex = -1;
            if (outputReader.IsNodeValid(elementID))
            {
                // The node's section index is looked up before the field name is checked. A node
                // missing from the map therefore fails here even when the field name is unknown.
                sectionIndex = (int)outputReader.ElementIDIndexMap.NodeIdSectionIndexMap[elementID];

                switch (fieldTypeName)
                {
                    case "BasicSurchargedResults_IsEverSurcharged":
                        {
                            int statusValue = outputReader.Summary.GetAccumulatedSectionStatus(sectionIndex);
                            if ((statusValue & (int)ElementStatus.IsSurcharged) != (int)ElementStatus.IsSurcharged)
                            {
                                return false;
                            }
                            // The node is surcharged over the run, so control falls through to the
                            // connected-link test.
                            break;
                        }
                    case "BasicSurchargedResults_IsSurcharged":
                        {
                            int statusValue = outputReader.DynamicResults.TimeStepBroker.SectionInt32ResultAt(timeStep, sectionIndex, (int)SectionResultFields.DynamicStatus);
                            // The inverted test gives the same outcome as the "ever" case: break
                            // on surcharged and return false otherwise.
                            if ((statusValue & (int)ElementStatus.IsSurcharged) == (int)ElementStatus.IsSurcharged)
                            {
                                break;
                            }

                            return false;
                        }
                    default:
                        throw new IndexOutOfRangeException();
                }

                // Both incoming and outgoing links are collected. A link that shows up in both
                // lists is checked twice, which cannot change an all-must-hold result.
                HmIDCollection connectedLinks = GetConnectedLinksToNode(elementID);
                // The stop node field is read through the base link type in the topology alternative (the
                // field manager takes the alternative, then the element type). It tells which end of
                // each link touches this node.
                IField topologyStopNodeField = FLDResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager);

                for (int i = 0; i < connectedLinks.Count; ++i)
                {
                    int linkId = connectedLinks[i];
                    // Links with no entry in the first-section map are skipped and have no effect
                    // on the result.
                    if (outputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap.Contains(linkId))
                    {
                        // A link whose first section is the node's own section index is skipped,
                        // because that section was already tested above.
                        if ((int)outputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[linkId] != sectionIndex)
                        {
                            // The link's stop node and its direction flag decide which end section
                            // touches this node; see GetSectionIndexForLink.
                            int linkStopNodeId = (int)topologyStopNodeField.GetValue(linkId);
                            int linkSectionIndex = GetSectionIndexForLink(scenarioID, linkStopNodeId, elementID, linkId);
                            int linkStatusValue;
                            // The link end is read the same way as the node: per step at timeStep
                            // for the per-step field, and accumulated from the Summary for the
                            // "ever" field.
                            if (fieldTypeName == "BasicSurchargedResults_IsSurcharged")
                            {
                                linkStatusValue = outputReader.DynamicResults.TimeStepBroker.SectionInt32ResultAt(timeStep, linkSectionIndex, (int)SectionResultFields.DynamicStatus);
                            }
                            else
                            {
                                linkStatusValue = outputReader.Summary.GetAccumulatedSectionStatus(linkSectionIndex);
                            }
                            if ((linkStatusValue & (int)ElementStatus.IsSurcharged) != (int)ElementStatus.IsSurcharged)
                            {
                                return false;
                            }
                        }
                    }
                }

                // Reached only when the node and every considered link end are surcharged. A node
                // with no considered links is decided by its own status alone. For example, a
                // surcharged node with two links, one of whose adjoining ends is not surcharged,
                // returns false at the loop above.
                return true;
            }
            else if (outputReader.IsLinkValid(elementID))
            {
                switch (fieldTypeName)
                {
                    // For an ordinary link, the "ever" flag is true when the accumulated status of
                    // either the first or the last section carries IsSurcharged.
                    case "BasicSurchargedResults_IsEverSurcharged":
                        {
                            if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GutterLinkElementManager)
                            {
                                sectionIndex = (int)outputReader.ElementIDIndexMap.GutterIdGutterIndexMap[elementID];
                                int gutterStatusValue = outputReader.Summary.GetAccumulatedGutterStatus(sectionIndex);
                                return ((gutterStatusValue & (int)ElementStatus.IsSurcharged) == (int)ElementStatus.IsSurcharged);
                            }
                            else
                            {
                                int firstSectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[elementID];
                                int lastSectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdLastSectionIndexMap[elementID];

                                int firstSectionStatus = outputReader.Summary.GetAccumulatedSectionStatus(firstSectionIndex);
                                int lastSectionStatus = outputReader.Summary.GetAccumulatedSectionStatus(lastSectionIndex);

                                return ((firstSectionStatus & (int)ElementStatus.IsSurcharged) == (int)ElementStatus.IsSurcharged ||
                                    (lastSectionStatus & (int)ElementStatus.IsSurcharged) == (int)ElementStatus.IsSurcharged);
                            }
                        }
                    case "BasicSurchargedResults_IsSurcharged":
                        {
                            // Gutter links read their per-step status through the gutter accessor
                            // with GutterResultFields.DynamicStatus. Other links OR together the
                            // per-step status of their first and last sections.
                            if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GutterLinkElementManager)
                            {
                                sectionIndex = (int)outputReader.ElementIDIndexMap.GutterIdGutterIndexMap[elementID];
                                int gutterStatus = outputReader.DynamicResults.TimeStepBroker.GutterInt32ResultAt(timeStep, sectionIndex, (int)GutterResultFields.DynamicStatus);
                                return ((gutterStatus & (int)ElementStatus.IsSurcharged) == (int)ElementStatus.IsSurcharged);
                            }
                            else
                            {
                                int firstSectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[elementID];
                                int lastSectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdLastSectionIndexMap[elementID];

                                int firstSectionStatus = outputReader.DynamicResults.TimeStepBroker.SectionInt32ResultAt(timeStep, firstSectionIndex, (int)SectionResultFields.DynamicStatus);
                                int lastSectionStatus = outputReader.DynamicResults.TimeStepBroker.SectionInt32ResultAt(timeStep, lastSectionIndex, (int)SectionResultFields.DynamicStatus);

                                return ((firstSectionStatus & (int)ElementStatus.IsSurcharged) == (int)ElementStatus.IsSurcharged ||
                                    (lastSectionStatus & (int)ElementStatus.IsSurcharged) == (int)ElementStatus.IsSurcharged);
                            }
                        }
                    default:
                        throw new IndexOutOfRangeException();
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// The outgoing IDs are appended to the incoming collection returned by the search, and
        /// that same collection is returned. The order is incoming first, then outgoing.
        /// </summary>
        private HmIDCollection GetConnectedLinksToNode(int nodeId)
        {
            IDomainDataSetSearch domainDataSetSearch = FLDResultDataConnection.DomainDataSet as IDomainDataSetSearch;
            HmIDCollection incomingLinks = domainDataSetSearch.GetIncomingLinkIDsToNode(nodeId);
            HmIDCollection outgoingLinks = domainDataSetSearch.GetOutcomingLinkIDsFromNode(nodeId);
            incomingLinks.AddRange(outgoingLinks);

            return incomingLinks;
        }

        /// <summary>
        /// Picks the section of linkId that touches elementID. If the node is the link's stop node,
        /// a link running the same direction as the UI gives its last section and a reversed link
        /// gives its first. If the node is the start node, the choice is the other way round. For
        /// example, a reversed link that starts at the node gives its last section.
        /// </summary>
        private int GetSectionIndexForLink(int scenarioID, int stopNodeId, int elementID, int linkId)
        {
            // The reader is fetched again from scenarioID, so only the reader for this scenario's
            // output is used.
            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);

            // Every branch below assigns this value, so -1 is never returned.
            int nodeSectionIndex = -1;

            if (stopNodeId == elementID)
            {
                if ((bool)outputReader.ElementIDIndexMap.LinkIdSameDirectionAsUIMap[linkId])
                {
                    nodeSectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdLastSectionIndexMap[linkId];
                }
                else
                {
                    nodeSectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[linkId];
                }
            }
            else
            {
                if ((bool)outputReader.ElementIDIndexMap.LinkIdSameDirectionAsUIMap[linkId])
                {
                    nodeSectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[linkId];
                }
                else
                {
                    nodeSectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdLastSectionIndexMap[linkId];
                }
            }

            return nodeSectionIndex;
        }


        /// <summary>
        /// Builds one bool per time step, sized from Footer.NumberOfTimeSteps, using the same node
        /// and link rules as GetValue. The node and link series read here are indexed up to that
        /// step count.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            // Shared by the node and link branches below as a scratch holder for one status value
            // at a time.
            int statusValue;

            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);
            if (!outputReader.IsOpen())
            {
                return NaNDoubleArray(scenarioID);
            }

            int sectionIndex = -1;
            if (outputReader.IsNodeValid(elementID))
            {
                sectionIndex = (int)outputReader.ElementIDIndexMap.NodeIdSectionIndexMap[elementID];
                // The node's series and each collected link series must hold at least
                // NumberOfTimeSteps entries for the loops below.
                bool[] returnValues = new bool[outputReader.Footer.NumberOfTimeSteps];

                switch (fieldTypeName)
                {
                    // If the node's accumulated status lacks IsSurcharged, an all-false array is
                    // returned and the links are not read.
                    case "BasicSurchargedResults_IsEverSurcharged":
                        {
                            statusValue = outputReader.Summary.GetAccumulatedSectionStatus(sectionIndex);
                            if ((statusValue & (int)ElementStatus.IsSurcharged) != (int)ElementStatus.IsSurcharged)
                            {
                                for (int i = 0; i < returnValues.Length; ++i)
                                {
                                    returnValues[i] = false;
                                }
                                return returnValues;
                            }
                            // The node passed over the run; the link series decide which step, if
                            // any, counts.
                            break;
                        }
                    // No test here: the node's own status is read step by step after the links
                    // have been gathered.
                    case "BasicSurchargedResults_IsSurcharged":
                        {
                            // For this case the node's own per-step status and the adjoining link
                            // sections together decide each step.
                            break;
                        }
                    default:
                        throw new IndexOutOfRangeException();
                }

                HmIDCollection connectedLinks = GetConnectedLinksToNode(elementID);
                IField topologyStopNodeField = FLDResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID", (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.BaseLinkElementManager);
                
                // Holds one int[] DynamicStatus series for each considered link end. The capacity
                // is only a size hint.
                ArrayList surchargedTimeSteps = new ArrayList(connectedLinks.Count);

                for (int i = 0; i < connectedLinks.Count; ++i)
                {
                    int linkId = connectedLinks[i];
                    // Same filters as GetValue: skip links without a first-section entry, and skip
                    // any link whose first section is the node's own section.
                    if (outputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap.Contains(linkId))
                    {
                        if ((int)outputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[linkId] != sectionIndex)
                        {
                            int linkStopNodeId = (int)topologyStopNodeField.GetValue(linkId);
                            int linkSectionIndex = GetSectionIndexForLink(scenarioID, linkStopNodeId, elementID, linkId);

                            int[] linkResults = outputReader.DynamicResults.GetInt32SectionResultOverTime(linkSectionIndex, SectionResultFields.DynamicStatus);

                            surchargedTimeSteps.Add(linkResults);
                        }
                    }
                }

                // Per step: true only if the node's own section and every collected link section
                // are surcharged at that step.
                if (fieldTypeName == "BasicSurchargedResults_IsSurcharged")
                {
                    // Example: at some step the node is surcharged, link A's end is surcharged and
                    // link B's end is not. That step then gives false, and a step where all three
                    // are surcharged gives true.
                    int[] nodeResults = outputReader.DynamicResults.GetInt32SectionResultOverTime(sectionIndex, SectionResultFields.DynamicStatus);
                    for (int i = 0; i < outputReader.Footer.NumberOfTimeSteps; ++i)
                    {
                        bool isSurchargedAtTimeStep = (nodeResults[i] & (int)ElementStatus.IsSurcharged) == (int)ElementStatus.IsSurcharged;
                        for (int j = 0; j < surchargedTimeSteps.Count; ++j)
                        {
                            statusValue = ((int[])surchargedTimeSteps[j])[i];

                            if ((statusValue & (int)ElementStatus.IsSurcharged) != (int)ElementStatus.IsSurcharged)
                            {
                                isSurchargedAtTimeStep = false;
                            }
                        }

                        returnValues[i] = isSurchargedAtTimeStep;
                    }

                    return returnValues;
                }

                // For the "ever" case, it looks for the first step at which every collected link
                // series is surcharged; the node's own per-step series is not read here. With no
                // collected links the first step already passes, so the result is all true. With
                // zero time steps the flag stays false and the array is empty.
                bool _isSurcharged = false;
                for (int i = 0; i < outputReader.Footer.NumberOfTimeSteps; ++i)
                {
                    _isSurcharged = true;
                    for (int j = 0; j < surchargedTimeSteps.Count; ++j)
                    {
                        statusValue = ((int[])surchargedTimeSteps[j])[i];

                        if ((statusValue & (int)ElementStatus.IsSurcharged) != (int)ElementStatus.IsSurcharged)
                        {
                            _isSurcharged = false;
                        }
                    }

                    if (_isSurcharged)
                    {
                        break;
                    }
                }

                // The single "ever" answer is copied into every step.
                for (int i = 0; i < returnValues.Length; ++i)
                {
                    returnValues[i] = _isSurcharged;
                }

                return returnValues;
            }
            else if (outputReader.IsLinkValid(elementID))
            {
                switch (fieldTypeName)
                {
                    case "BasicSurchargedResults_IsEverSurcharged":
                        {
                            // A gutter link's "ever" flag comes from the accumulated gutter status
                            // and is repeated for every step counted by the Footer.
                            if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GutterLinkElementManager)
                            {
                                sectionIndex = (int)outputReader.ElementIDIndexMap.GutterIdGutterIndexMap[elementID];
                                statusValue = outputReader.Summary.GetAccumulatedGutterStatus(sectionIndex);

                                int numberOfTimeSteps = outputReader.Footer.NumberOfTimeSteps;

                                bool[] returnValues = new bool[numberOfTimeSteps];
                                bool _isSurcharged = (statusValue & (int)ElementStatus.IsSurcharged) == (int)ElementStatus.IsSurcharged;

                                for (int i = 0; i < numberOfTimeSteps; ++i)
                                {
                                    returnValues[i] = _isSurcharged;
                                }

                                return returnValues;
                            }
                            else
                            {
                                // For an ordinary link, the scan stops at the first step where
                                // either end section is surcharged, and that answer fills every
                                // entry. With no such step the last test leaves false.
                                int firstSectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[elementID];
                                int lastSectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdLastSectionIndexMap[elementID];

                                int[] firstSectionResults = outputReader.DynamicResults.GetInt32SectionResultOverTime(firstSectionIndex, SectionResultFields.DynamicStatus);
                                int[] lastSectionResults = outputReader.DynamicResults.GetInt32SectionResultOverTime(lastSectionIndex, SectionResultFields.DynamicStatus);

                                // The length here follows the first section's series, not the
                                // Footer's step count.
                                bool[] returnValues = new bool[firstSectionResults.Length];
                                bool _isSurcharged = false;
                                for(int i = 0; i < returnValues.Length; ++i)
                                {
                                    _isSurcharged = 
                                        (firstSectionResults[i] & (int)ElementStatus.IsSurcharged) == (int)ElementStatus.IsSurcharged ||
                                        (lastSectionResults[i] & (int)ElementStatus.IsSurcharged) == (int)ElementStatus.IsSurcharged;

                                    if (_isSurcharged)
                                    {
                                        break;
                                    }
                                }

                                for(int i = 0; i < returnValues.Length; ++i)
                                {
                                    returnValues[i] = _isSurcharged;
                                }

                                return returnValues;
                            }
                        }
                    case "BasicSurchargedResults_IsSurcharged":
                        {
                            if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.GutterLinkElementManager)
                            {
                                sectionIndex = (int)outputReader.ElementIDIndexMap.GutterIdGutterIndexMap[elementID];
                                // The output is sized from the Footer, but the loop runs over the
                                // gutter series. If the series is shorter, the remaining entries
                                // keep their default of false.
                                int[] gutterResults = outputReader.DynamicResults.GetInt32GutterResultOverTime(sectionIndex, GutterResultFields.DynamicStatus);

                                bool[] returnValues = new bool[outputReader.Footer.NumberOfTimeSteps];
                                for (int i = 0; i < gutterResults.Length; ++i)
                                {
                                    bool _isSurcharged = (gutterResults[i] & (int)ElementStatus.IsSurcharged) == (int)ElementStatus.IsSurcharged;
                                    returnValues[i] = _isSurcharged;
                                }

                                return returnValues;
                            }
                            else
                            {
                                int firstSectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdFirstSectionIndexMap[elementID];
                                int lastSectionIndex = (int)outputReader.ElementIDIndexMap.LinkIdLastSectionIndexMap[elementID];

                                int[] firstSectionResults = outputReader.DynamicResults.GetInt32SectionResultOverTime(firstSectionIndex, SectionResultFields.DynamicStatus);
                                int[] lastSectionResults = outputReader.DynamicResults.GetInt32SectionResultOverTime(lastSectionIndex, SectionResultFields.DynamicStatus);

                                // Each step is true when either the first or the last section is
                                // surcharged at that step.
                                bool[] returnValues = new bool[outputReader.Footer.NumberOfTimeSteps];
                                for (int i = 0; i < returnValues.Length; ++i)
                                {
                                    bool _isSurcharged =
                                        (firstSectionResults[i] & (int)ElementStatus.IsSurcharged) == (int)ElementStatus.IsSurcharged ||
                                        (lastSectionResults[i] & (int)ElementStatus.IsSurcharged) == (int)ElementStatus.IsSurcharged;

                                    returnValues[i] = _isSurcharged;
                                }

                                return returnValues;
                            }
                        }
                    default:
                        // Only the two BasicSurchargedResults field names are accepted.
                        throw new IndexOutOfRangeException();
                }
            }

            return NaNDoubleArray(scenarioID);
        }

        #region Private and public methods

        /// <summary>
        /// The "BasicSurchargedResults" passed to the base matches the prefix of the field names
        /// handled above.
        /// </summary>
        public FLDBasicSurchargeResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)
            : base(resultDataConnection, "BasicSurchargedResults")
        {
        }

        #endregion
    }


    /* Basic Velocity Result Record */
    /// <summary>
    /// This broker class is responsible to generate the result(Velocity) corresponding to the design domain element identified by the given id.
    /// </summary>
    public class FLDBasicVelocityResultsRecordDataBroker : FLDResultRecordDataBrokerBase
    {
        /// <summary>
        /// Returns a velocity as a boxed double, or NaN. Headwalls are handled first, and that path
        /// does not check fieldTypeName. For other elements, links are tested before nodes, the
        /// reverse of the order used by the flag brokers.
        /// </summary>
        public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
        {
            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);
            if (!outputReader.IsOpen())
            {
                return double.NaN;
            }

            // The type ID is cast to DomainElementType so it can be compared with Headwall.
            DomainElementType domainElementType = (DomainElementType)FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            if (domainElementType == DomainElementType.Headwall)
            {
                IDomainElementManager headwallElementManager = FLDResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
                // The boundary type is read from a derived result field of the headwall element
                // manager, not from an input field.
                IField heawalBoundaryTypeField = headwallElementManager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                int headwallBoundaryType = (int)heawalBoundaryTypeField.GetValue(elementID);

                // A free-falling headwall reports the velocity of its upstream pond node, not its
                // own.
                if (headwallBoundaryType == (int)HeadwallBoundaryType.FreeFalling)
                {
                    IField _upStreamPondIdField = headwallElementManager.DomainElementField("Physical_UpstreamPondID", "Physical");

                    // The pond ID stays 0 when the field value is null or not an int. Only a
                    // positive ID is used; anything else gives NaN.
                    int upStreamPondId = 0;
                    object value = _upStreamPondIdField.GetValue(elementID);
                    if (value != null && (value is int))
                    {
                        upStreamPondId = (int)value;
                    }

                    if (upStreamPondId > 0)
                    {
                        return outputReader.NodeResults.GetDoubleNodeResult(timeStep, upStreamPondId, SectionResultFields.Velocity);
                    }

                    return double.NaN;
                }
                // Any other boundary type reads the headwall's own node velocity at timeStep.
                return outputReader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.Velocity);
            }

            if (outputReader.IsLinkValid(elementID))
            {
                if (fieldTypeName == "BasicVelocityResults_Velocity")
                {
                    // A link counts as a gutter here when the gutter index map contains it, not by
                    // its element type, and its gutter velocity is read by element ID.
                    if (outputReader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(elementID))
                    {
                        return outputReader.LinkResults.GetDoubleGutterResult(timeStep, elementID, GutterResultFields.Velocity);
                    }

                    // Ordinary links report the velocity of their middle section.
                    return outputReader.LinkResults.GetDoubleLinkResult(timeStep, elementID, SectionResultFields.Velocity, SectionPositions.MiddleSection);
                }
                else
                {
                    throw new IndexOutOfRangeException();
                }
            }
            else if (outputReader.IsNodeValid(elementID))
            {
                if (fieldTypeName == "BasicVelocityResults_Velocity")
                {
                    // Valid nodes read their node velocity at timeStep.
                    return outputReader.NodeResults.GetDoubleNodeResult(timeStep, elementID, SectionResultFields.Velocity);
                }
                else
                {
                    throw new IndexOutOfRangeException();
                }
            }

            // Reached only when the element is not a headwall and is neither a valid link nor a
            // valid node.
            return double.NaN;
        }

        /// <summary>
        /// Same choices as GetValue, but each read returns the whole series over time.
        /// NaNDoubleArray fills the cases that have no series.
        /// </summary>
        public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
        {
            DWOutputReader outputReader = FLDResultDataConnection.OutputReader(scenarioID);
            if (!outputReader.IsOpen())
            {
                return NaNDoubleArray(scenarioID);
            }

            DomainElementType domainElementType = (DomainElementType)FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
            if (domainElementType == DomainElementType.Headwall)
            {
                IDomainElementManager headwallElementManager = FLDResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.Headwall);
                IField heawalBoundaryTypeField = headwallElementManager.ResultField("HeadwallBoundaryType", "HeadwallNodeDerivedResults");
                int headwallBoundaryType = (int)heawalBoundaryTypeField.GetValue(elementID);

                if (headwallBoundaryType == (int)HeadwallBoundaryType.FreeFalling)
                {
                    IField _upStreamPondIdField = headwallElementManager.DomainElementField("Physical_UpstreamPondID", "Physical");

                    // Same rule as GetValue: a missing, non-int or non-positive pond ID gives the
                    // NaN array.
                    int upStreamPondId = 0;
                    object value = _upStreamPondIdField.GetValue(elementID);
                    if (value != null && (value is int))
                    {
                        upStreamPondId = (int)value;
                    }

                    if (upStreamPondId > 0)
                    {
                        return outputReader.NodeResults.GetDoubleNodeResultOverTime(upStreamPondId, SectionResultFields.Velocity);
                    }

                    return NaNDoubleArray(scenarioID);
                    
                }
                // Headwalls that are not free-falling return their own node velocity series.
                return outputReader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Velocity);

            }

            else if (outputReader.IsLinkValid(elementID))
            {
                if (fieldTypeName == "BasicVelocityResults_Velocity")
                {
                    // Gutter membership is again taken from the gutter index map; ordinary links
                    // use the middle section's series.
                    if (outputReader.ElementIDIndexMap.GutterIdGutterIndexMap.Contains(elementID))
                    {
                        return outputReader.LinkResults.GetDoubleGutterResultOverTime(elementID, GutterResultFields.Velocity);
                    }

                    return outputReader.LinkResults.GetDoubleLinkResultOverTime(elementID, SectionResultFields.Velocity, SectionPositions.MiddleSection);
                }
                else
                {
                    throw new IndexOutOfRangeException();
                }
            }
            else if (outputReader.IsNodeValid(elementID))
            {
                if (fieldTypeName == "BasicVelocityResults_Velocity")
                {
                    // Valid nodes return their node velocity series.
                    return outputReader.NodeResults.GetDoubleNodeResultOverTime(elementID, SectionResultFields.Velocity);
                }
                else
                {
                    throw new IndexOutOfRangeException();
                }
            }

            // Fallback for an element that is not a headwall and is neither a valid link nor a
            // valid node.
            return NaNDoubleArray(scenarioID);
        }

        #region Private and public methods

        /// <summary>
        /// The "BasicVelocityResults" passed to the base matches the prefix of the single field
        /// name this broker accepts.
        /// </summary>
        public FLDBasicVelocityResultsRecordDataBroker(FLDResultDataConnection resultDataConnection)

            : base(resultDataConnection, "BasicVelocityResults")
        {
        }

        #endregion
    }
}
