/*
 * Collects SWMM nodes and links by type and then numbers them to produce a topology map. AddNode
 * and AddLink store elements in per-type managers indexed by the enum value. BuildSwmmTopologyMap
 * creates a new map and runs InitializeIndexes, which numbers junctions consecutively and then
 * numbers links consecutively across the five link types in a fixed order. Elements whose
 * ElementID is not -1 are registered in the map, and each such link receives the indexes of its
 * start and stop nodes. The node and link counters live on the builder and are not reset between
 * builds.
 */
using System;
using System.Collections.Generic;

namespace Syrofen.Calculations.SWMM5.InputBuilder.SwmmTopology
{
    #region SwmmTopologyMapBuilder

    /// <summary>
    /// Builder class for Swmm Topology Map.
    /// </summary>
    public class SwmmTopologyMapBuilder
    {

        #region Fields

        /// <summary>
        /// Each slot is filled by casting an enum value to int, so every SwmmNodeType and
        /// SwmmLinkType value used must be below NODE_COUNT and LINK_COUNT respectively.
        /// </summary>
        private SwmmTopologyElementManager[] _NodeManagers = new SwmmTopologyElementManager[NODE_COUNT];
        private SwmmTopologyElementManager[] _LinkManagers = new SwmmTopologyElementManager[LINK_COUNT];
          
        private SwmmTopologyMap _TopologyMap;

        /// <summary>
        /// These counters are shared across all types, and a build starts from their current
        /// values, so a second build on the same builder continues numbering after the first.
        /// </summary>
        private int _CurrentLinkIndex;
        private int _CurrentNodeIndex;

        private const int NODE_COUNT = 4;
        private const int LINK_COUNT = 5;

        #endregion


        #region Constructors

        /// <summary>
        /// Sole constructor for a builder class.
        /// </summary>
        public SwmmTopologyMapBuilder()
        {
            InitializeManagers();
        }


        #endregion


        #region Private Methods

        private void InitializeManagers()
        {

            InitializeNodeManagers();
            InitializeLinkManagers();

        }

        private void InitializeNodeManagers()
        {
            _NodeManagers[(int)SwmmNodeType.Junction] = new SwmmTopologyElementManager();
            _NodeManagers[(int)SwmmNodeType.Outfall] = new SwmmTopologyElementManager();
            _NodeManagers[(int)SwmmNodeType.Divider] = new SwmmTopologyElementManager();
            _NodeManagers[(int)SwmmNodeType.Storage] = new SwmmTopologyElementManager();
        }

        private void InitializeLinkManagers()
        {
            _LinkManagers[(int)SwmmLinkType.Conduit] = new SwmmTopologyElementManager();
            _LinkManagers[(int)SwmmLinkType.Pump] = new SwmmTopologyElementManager();
            _LinkManagers[(int)SwmmLinkType.Orifice] = new SwmmTopologyElementManager();
            _LinkManagers[(int)SwmmLinkType.Weir] = new SwmmTopologyElementManager();
            _LinkManagers[(int)SwmmLinkType.Outlet] = new SwmmTopologyElementManager();
        }

        /// <summary>
        /// Managers are searched in array order and the first one holding the label wins, so a
        /// label added under two node types resolves to the lower-numbered type; an unknown label
        /// returns null.
        /// </summary>
        private SwmmTopologyElement FindElementWithLabel(SwmmTopologyElementManager[] managers, string label)
        {
            foreach (SwmmTopologyElementManager manager in managers)
            {
                if (manager.ContainsElement(label))
                {
                    return manager[label];
                }
            }

            return null;
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Gets the number of nodes of a particular type.
        /// </summary>
        /// <param name="nodeType">Type of node to query.</param>
        /// <returns>number of elements as an integer</returns>
        public int GetNodeCount(SwmmNodeType nodeType)
        {
            return _NodeManagers[(int)nodeType].Count;
        }

        /// <summary>
        /// Gets the number of links of a particular type.
        /// </summary>
        /// <param name="linkType">Type of link to query.</param>
        /// <returns>number of elements as an integer</returns>
        public int GetLinkCount(SwmmLinkType linkType)
        {
            return _LinkManagers[(int)linkType].Count;
        }

        /// <summary>
        /// Adds a new node element to the topology map.
        /// </summary>
        /// <param name="nodeType">Node type.</param>
        /// <param name="elementID">Identifier.</param>
        /// <returns>A newly created element.</returns>
        public SwmmNodeElement AddNode(SwmmNodeType nodeType, string elementID	)
        {
            // A new element is created even when the ID is already present; in that case it is
            // returned but not stored, so changes to it never reach the map.
            SwmmNodeElement el = new SwmmNodeElement(elementID);
            SwmmTopologyElementManager manager = _NodeManagers[(int)nodeType];
            if (!manager.ContainsElement(elementID))
            {
                _NodeManagers[(int)nodeType].AddSwmmTopologyElement(elementID, el);
            }

            return el;
        }

        /// <summary>
        /// Constructs the Swmm Topology Map
        /// from the added node and link elements.
        /// </summary>
        public SwmmTopologyMap BuildSwmmTopologyMap()
        {
            _TopologyMap = new SwmmTopologyMap();

            InitializeIndexes();

            return _TopologyMap;
        }

        /// <summary>
        /// Assigns indexes to the added node and link elements.
        /// </summary>
        public void InitializeIndexes()
        {
            InitializeNodeIndexes();
            InitializeLinkIndexes();            
        }

        private void InitializeNodeIndexes()
        {
            // Only junctions receive node indexes here; nodes added as outfalls, dividers or
            // storage are neither numbered nor registered in the map.
            CycleThroughIndexesForNodeType(SwmmNodeType.Junction);
        }

        private void CycleThroughIndexesForNodeType(SwmmNodeType nodeType)
        {
            SwmmTopologyElementManager currentManager = _NodeManagers[(int)nodeType];
            for (int i = 0; i < currentManager.Count; i++)
            {
                // Elements are numbered in insertion order, and one with ElementID -1 still takes
                // an index but is left out of the map: junctions with IDs 5, -1 and 7 get indexes
                // 0, 1 and 2, and the map receives 5 at 0 and 7 at 2.
                SwmmNodeElement el = (SwmmNodeElement)currentManager[i];
                el.SetIndex(_CurrentNodeIndex);
                if (el.ElementID != -1)
                {
                    _TopologyMap.ApplyNodeElement(el.ElementID, el);
                }

                _CurrentNodeIndex++;
            }
        }

        

        private void InitializeLinkIndexes()
        {
            //These are all of the types of objects that are in the INP file that we
            //have been able to identify so far.
            CycleThroughIndexesForLinkType(SwmmLinkType.Conduit);
            CycleThroughIndexesForLinkType(SwmmLinkType.Pump);
            CycleThroughIndexesForLinkType(SwmmLinkType.Orifice);
            CycleThroughIndexesForLinkType(SwmmLinkType.Weir);
            CycleThroughIndexesForLinkType(SwmmLinkType.Outlet);
        }

        private void CycleThroughIndexesForLinkType(SwmmLinkType linkType)
        {
            SwmmTopologyElementManager currentManager = _LinkManagers[(int)linkType];
            for (int i = 0; i < currentManager.Count; i++)
            {
                SwmmLinkElement el = (SwmmLinkElement)currentManager[i];                
                el.SetIndex(_CurrentLinkIndex);

                if (el.ElementID != -1)
                {
                    _TopologyMap.ApplyLinkElement(el.ElementID, el);
                    // Start and stop labels are looked up across all node managers, so a link's
                    // end nodes are expected to be added before the build; their indexes come from
                    // the node pass, which InitializeIndexes runs first.
                    int startIndex =  FindElementWithLabel(_NodeManagers, el.StartNodeLabel).Index;
                    int endIndex = FindElementWithLabel(_NodeManagers, el.StopNodeLabel).Index;
                    el.SetBoundingIndexes(startIndex, endIndex);
                }
                _CurrentLinkIndex++;
            }
        }


        /// <summary>
        /// Adds a new Link element to the topology map.
        /// </summary>
        /// <param name="linkType">Link type.</param>
        /// <param name="elementID">Identifier.</param>
        /// <returns>A newly created element.</returns>
        public SwmmLinkElement AddLink(SwmmLinkType linkType, string elementID)
        {
            SwmmLinkElement element = new SwmmLinkElement(elementID);
            SwmmTopologyElementManager manager = _LinkManagers[(int)linkType];
            if (!manager.ContainsElement(elementID))
            {
                manager.AddSwmmTopologyElement(elementID, element);
            }

            return element;
        }
        

        #endregion

        #region SwmmTopologyElementManager class

        /// <summary>
        /// Holds each element twice: in a dictionary for lookup by label and in a list for lookup
        /// by insertion position, which the index passes iterate.
        /// </summary>
        class SwmmTopologyElementManager
        {
            private List<SwmmTopologyElement> _ElementList = new List<SwmmTopologyElement>();
            private Dictionary<string, SwmmTopologyElement> _Data = new Dictionary<string, SwmmTopologyElement>();

            public void AddSwmmTopologyElement(string elementID, SwmmTopologyElement el)
            {
                // Dictionary.Add throws on a duplicate label before the list is touched, so the
                // list and dictionary stay the same size and Count matches both; AddNode and
                // AddLink check ContainsElement first to avoid the throw.
                _Data.Add(elementID, el);
                _ElementList.Add(el);
            }
                        
            public SwmmTopologyElement this[string elementLabel]
            {
                get
                {
                    return _Data[elementLabel];
                }
            }

            public bool ContainsElement(string elementLabel)
            {
                return (_Data.ContainsKey(elementLabel));
            }
            
            public SwmmTopologyElement this[int index]
            {
                get
                {
                    return _ElementList[index];
                }
            }

            public int Count
            {
                get
                {
                    return _Data.Count;
                }
            }  
            
        }

        #endregion

    }

    #endregion

}
