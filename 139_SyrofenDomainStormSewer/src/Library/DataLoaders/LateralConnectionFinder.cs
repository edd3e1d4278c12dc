/*
 * Answers topology questions about laterals, tap nodes and catchments. It finds the nodes at a
 * lateral's ends, the nodes a link or node reaches through laterals, the outgoing links that are
 * not laterals, and the catchments that drain to a node. Each lookup is backed by a map built on
 * first use from a field's values in the data set. The forward maps (lateral to start or stop
 * node) are the field values as read. The reverse maps are built by inverting those values into
 * ElementAssociationsMap lists. All maps are cached for the finder's lifetime, so data changed
 * after the first use is not reflected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using StormLib = Syrofen.Domain.StormSewer.Library;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
    public class LateralConnectionFinder
    {
        /// <summary>
        /// Reverse maps from a node to the laterals that stop or start at it, built by inverting
        /// the lateral stop and start node fields.
        /// </summary>
        ElementAssociationsMap _StopNodeToLateralLinkMap;
        ElementAssociationsMap _StartNodeToLateralLinkMap;
        /// <summary>
        /// Maps a link to the tap nodes whose reference link is that link.
        /// </summary>
        ElementAssociationsMap _LinkToTapMap;
        /// <summary>
        /// Lateral ID to its stop and start node, exactly as read from the topology fields.
        /// </summary>
        IDictionary _LateralStopNodeMap;
        IDictionary _LateralStartNodeMap;
        /// <summary>
        /// Maps a node to the catchments whose outflow node it is.
        /// </summary>
        ElementAssociationsMap _NodeToCatchmentMap;

        IDomainDataSet _DataSet;

        public LateralConnectionFinder(IDomainDataSet dataSet)
        {
            _DataSet = dataSet;
        }

        /// <summary>
        /// Expects latID to be a lateral that has both topology end nodes set, because the map
        /// values are unboxed straight to int.
        /// </summary>
        public void GetBoundingLateralNodes(int latID, out int startID, out int stopID)
        {
            startID = (int)LateralToStartNodeMap[latID];
            stopID = (int)LateralToStopNodeMap[latID];
        }

        /// <summary>
        /// Filters the data set's outgoing links from nodeID by element type and drops the
        /// laterals. The order follows the search result.
        /// </summary>
        public IList<int> GetAllOutgoingNonLateralLinksForNode(int nodeID)
        {
            IDomainDataSetSearch dsSearch = (IDomainDataSetSearch)_DataSet;
            HmIDCollection outgoingLinks = dsSearch.GetOutcomingLinkIDsFromNode(nodeID);
            List<int> nonLateralLinks = new List<int>(outgoingLinks.Count);

            foreach(int link in outgoingLinks)
            {
                DomainElementType domType = (DomainElementType)_DataSet.DomainElementTypeID(link);

                if (domType != DomainElementType.LateralLinkElementManager)
                {
                    nonLateralLinks.Add(link);
                }
            }

            return nonLateralLinks;
        }

        /// <summary>
        /// For each tap node on the link, collects every node laterally connected to it. Duplicates
        /// are not removed, so a node reached through two taps appears twice.
        /// </summary>
        public IList<int> GetAllLaterallyConnectedNodesForLink(int linkID)
        {
            List<int> laterallyConnectedNodes = new List<int>();
            List<int> tapNodeIDs = LinkToTapMap[linkID];

            foreach (int tapNode in tapNodeIDs)
            {
                laterallyConnectedNodes.AddRange(GetAllLaterallyConnectedNodesForNode(tapNode));
            }

            return laterallyConnectedNodes;
        }

        /// <summary>
        /// Walks laterals in both directions. A lateral that stops at nodeID contributes its start
        /// node, and one that starts at nodeID contributes its stop node. For example, with lateral
        /// 7 running from node 3 to node 10, asking for node 10 finds 7 in the stop map and returns
        /// 3, while asking for node 3 returns 10.
        /// </summary>
        public IList<int> GetAllLaterallyConnectedNodesForNode(int nodeID)
        {
            List<int> latsAttachedToStopNodes = StopNodeToLateralMap[nodeID];
            List<int> laterallyConnectedNodes = new List<int>();

            laterallyConnectedNodes.AddRange(GetNodeIDsForLinks(latsAttachedToStopNodes, true));

            List<int> latsAttachedToStartNodes = StartNodeToLateralMap[nodeID];

            laterallyConnectedNodes.AddRange(GetNodeIDsForLinks(latsAttachedToStartNodes, false));

            return laterallyConnectedNodes;
        }

        IList<int> GetNodeIDsForLinks(IList<int> linkIDs, bool findStart)
        {
            IList<int> nodeIDs = new List<int>(linkIDs.Count);

            foreach (int linkID in linkIDs)
            {
                nodeIDs.Add(GetNodeIDForLink(linkID, findStart));
            }

            return nodeIDs;
        }
        /// <summary>
        /// findStart selects the start-node map; otherwise the stop-node map is used.
        /// </summary>
        int GetNodeIDForLink(int linkID, bool findStart)
        {
            IDictionary map = findStart ? LateralToStartNodeMap : LateralToStopNodeMap;

            return (int)map[linkID];
        }

        /// <summary>
        /// Gives an empty list when no catchment drains to the node.
        /// </summary>
        public IList<int> GetAllCatchmentsForNode(int nodeID)
        {
            return NodeToCatchmentMap[nodeID];
        }

        #region Map Properties

        /// <summary>
        /// Each map property builds its map on first read and reuses it on every later read.
        /// </summary>
        ElementAssociationsMap NodeToCatchmentMap
        {
            get
            {
                if (_NodeToCatchmentMap == null)
                {
                    InitializeNodeToCatchmentIDMap();
                }

                return _NodeToCatchmentMap;
            }
        }

        ElementAssociationsMap LinkToTapMap
        {
            get
            {
                if (_LinkToTapMap == null)
                {
                    InitializeLinkToTapMap();
                }

                return _LinkToTapMap;
            }
        }

        ElementAssociationsMap StopNodeToLateralMap
        {
            get
            {
                if (_StopNodeToLateralLinkMap == null)
                {
                    InitializeStopNodeToLateralMap();
                }

                return _StopNodeToLateralLinkMap;
            }
        }

        ElementAssociationsMap StartNodeToLateralMap
        {
            get
            {
                if (_StartNodeToLateralLinkMap == null)
                {
                    InitializeStartNodeToLateralMap();
                }

                return _StartNodeToLateralLinkMap;
            }
        }

        /// <summary>
        /// Raw field values keyed by lateral ID. The node-to-lateral maps are built by inverting
        /// these.
        /// </summary>
        IDictionary LateralToStartNodeMap
        {
            get
            {
                if (_LateralStartNodeMap == null)
                {
                    _LateralStartNodeMap = GetValues("HMITopologyStartNodeID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.LateralLinkElementManager);
                }

                return _LateralStartNodeMap;
            }
        }

        IDictionary LateralToStopNodeMap
        {
            get
            {
                if (_LateralStopNodeMap == null)
                {
                    _LateralStopNodeMap = GetValues("HMITopologyStopNodeID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.LateralLinkElementManager);
                }

                return _LateralStopNodeMap;
            }
        }

        #endregion

        #region Initialize Maps

        void InitializeStopNodeToLateralMap()
        {
            _StopNodeToLateralLinkMap = new ElementAssociationsMap();

            InvertDictionary(_StopNodeToLateralLinkMap, LateralToStopNodeMap);
        }

        void InitializeStartNodeToLateralMap()
        {
            _StartNodeToLateralLinkMap = new ElementAssociationsMap();

            InvertDictionary(_StartNodeToLateralLinkMap, LateralToStartNodeMap);
        }

        void InitializeLinkToTapMap()
        {
            _LinkToTapMap = new ElementAssociationsMap();

            FillOutMap(_LinkToTapMap, "HMITopologyReferenceNodeLinkID", AlternativeType.HMIDataSetTopologyAlternative, DomainElementType.TapNodeElementManager);
        }

        void InitializeNodeToCatchmentIDMap()
        {
            _NodeToCatchmentMap = new ElementAssociationsMap();

            FillOutMap(_NodeToCatchmentMap, "Hydrologic_OutflowNode", AlternativeType.HydrologicAlternative, DomainElementType.CatchmentElementManager);
        }

        /// <summary>
        /// Reads every value of the field and inverts it. The resulting map goes from the
        /// referenced element held in the field to the elements that hold it.
        /// </summary>
        void FillOutMap(ElementAssociationsMap map, string fieldLabel, AlternativeType altType, DomainElementType domType)
        {
            IDictionary dictionary = GetValues(fieldLabel, altType, domType);

            InvertDictionary(map, dictionary);
        }

        IDictionary GetValues(string fieldLabel, AlternativeType altType, DomainElementType domType)
        {
            IField field = _DataSet.FieldManager.DomainElementField(fieldLabel, (int)altType, (int)domType);

            return field.GetValues();
        }

        /// <summary>
        /// Entries with a null value are skipped. Each remaining key is added under its value, so
        /// keys that share a value end up in one list. For example, {5→3, 6→3, 8→null} gives 3 → 5
        /// and 6.
        /// </summary>
        void InvertDictionary(ElementAssociationsMap map, IDictionary referenceMap)
        {
            IDictionaryEnumerator enumerator = referenceMap.GetEnumerator();

            while (enumerator.MoveNext())
            {
                if (enumerator.Value != null)
                    map.AddElement((int)enumerator.Value, (int)enumerator.Key);
            }
        }

        #endregion

        #region Hashmap Class

        /// <summary>
        /// Multimap from a parent ID to its child IDs, such as from a node to its laterals.
        /// </summary>
        internal class ElementAssociationsMap
        {
            Dictionary<int, List<int>> _SourceMap = new Dictionary<int, List<int>>();

            /// <summary>
            /// A missing ID yields a new empty list instead of throwing, so callers can iterate
            /// without checks. Adding to that empty list does not change the map.
            /// </summary>
            internal List<int> this[int linkID]
            {
                get
                {
                    if (_SourceMap.ContainsKey(linkID))
                    {
                        return _SourceMap[linkID];
                    }

                    return new List<int>(0);
                }
            }

            /// <summary>
            /// Duplicate pairs are kept, so the same child can appear twice under one parent.
            /// </summary>
            public void AddElement(int parentElementID, int childElementID)
            {
                if (_SourceMap.ContainsKey(parentElementID))
                {
                    _SourceMap[parentElementID].Add(childElementID);
                }
                else
                {
                    List<int> newElements = new List<int>();

                    newElements.Add(childElementID);

                    _SourceMap.Add(parentElementID, newElements);
                }
            }
        }

        #endregion
    }
}
