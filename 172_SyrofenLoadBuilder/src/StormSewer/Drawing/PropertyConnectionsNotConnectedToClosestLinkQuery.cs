/*
 * Finds property connections whose geometrically nearest link does not match the link they are
 * joined to in the topology. Execute configures a nearest-link engine with the node and link
 * layers, the element type filters and an exclusion rule for inactive property connections, then
 * runs it. It also builds a map from property connection to associated link by walking the start
 * and stop nodes of lateral links. Each engine result is checked against that map, and mismatches
 * or unmapped connections are returned. The engine and the result container are created lazily on
 * first use, and only the engine is released by Dispose.
 */
using Syrofen.Domain;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Library;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Syrofen.LoadBuilder.StormSewer.Drawing
{
    /// <summary>
    /// Class containing utility methods to and from closest links in SWS.
    /// </summary>
    public class PropertyConnectionsNotConnectedToClosestLinkQuery : IDisposable
    {
        #region Fields
        /// <summary>
        /// Makes a second Dispose call do nothing.
        /// </summary>
        private bool disposedValue = false;
        /// <summary>
        /// Created on first access through Engine and owned by this object; released in
        /// Dispose(true).
        /// </summary>
        private NearestLinkWithNearestElementEngine m_engine;
        /// <summary>
        /// Created once on first access and reused by every later Execute call; Dispose does not
        /// release it.
        /// </summary>
        private NearestLinkWithNearestElementResults m_nearestLinkResults;

        private readonly IDataSet m_activeDataSet;
        private readonly IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Selects whether Execute resolves layers through GetFeaturePath or uses the plain layer
        /// names.
        /// </summary>
        private bool m_isArcGISPlatform;

        /// <summary>
        /// Plain layer names used off ArcGIS, passed to DataLayer as they are.
        /// </summary>
        private const string LINK_LAYER_NAME = @"Conduit\Channel\All Elements";
        private const string LINK_ID_FIELD_NAME = "ElementID";

        private const string NODE_LAYER_NAME = @"Property Connection\All Elements";
        private const string NODE_ID_FIELD_NAME = "ElementID";

        /// <summary>
        /// On ArcGIS, each backslash-separated part becomes its own path, so the link name yields
        /// two paths and the node name yields one.
        /// </summary>
        private const string ARCGIS_LINK_LAYER_NAME = @"Conduit\Channel";
        private const string ARCGIS_NODE_LAYER_NAME = @"Property_Connection";
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="domainDataSet">The active domain dataset</param>
        /// <param name="activeDataSet">The calculations active dataset.</param>
        /// <param name="isArcGISPlatform">The query is running on ArcGIS Platfrom.</param>
        public PropertyConnectionsNotConnectedToClosestLinkQuery(IDomainDataSet domainDataSet, IDataSet activeDataSet, bool isArcGISPlatform)
        {
            m_domainDataSet = domainDataSet;
            m_activeDataSet = activeDataSet;
            m_isArcGISPlatform = isArcGISPlatform;
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// The Dispose method performs the actual work of releasing the managed and
        /// unmanaged resources.
        /// </summary>
        /// <param name="disposing"><see langword="true"/> indicates this method is called from the Dispose method.
        /// <see langword="false"/> indicates this method is called from the object's finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Only the engine is freed; the result container and the temporary dictionaries
                // are not held here.
                if (disposing)
                {
                    // Free other state (managed objects).
                    DisposeLibrary.SafeDispose(ref m_engine);
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Actual implementation of the IDisposable interface
        /// </summary>
        public void Dispose()
        {
            // Passes true so the managed engine is released.
            Dispose(true);
        }
        #endregion

        #region Methods
        /// <summary>
        /// The steps run in order: set the active domain dataset, collect inactive IDs, resolve the
        /// layers, configure the engine, then run it. Only after the run is each processed result
        /// compared with the topology map. The returned collection holds each flagged property
        /// connection ID.
        /// </summary>
        public HmIDCollection Execute(IMessageHandler messageHandler, IProgressIndicator progressIndicator)
        {
            LoadBuilderLibrary.SetActiveDomainDataSet(DomainDataSet);

            // Only the source type is searched. Its IDs feed the node validation below, so the
            // engine skips inactive property connections.
            var invalidPropertyConnectionIds = GetInactiveElementIds(SourceNodeTypeIds.Cast<int>().ToArray());

            // With path P on ArcGIS, the node layer path becomes P\Property_Connection.
            IDataLayer layerNodes = ActiveDataSet.DataLayer(IsArcGISPlatform ? GetFeaturePath(ActiveDataSet.Path, ARCGIS_NODE_LAYER_NAME) : NODE_LAYER_NAME);
            IDataLayer layerLinks = ActiveDataSet.DataLayer(IsArcGISPlatform ? GetFeaturePath(ActiveDataSet.Path, ARCGIS_LINK_LAYER_NAME) : LINK_LAYER_NAME);

            // Both layers use the same ID field name, so engine IDs match domain element IDs in
            // the topology map.
            Engine.InitializeNodeLayer(layerNodes, NODE_ID_FIELD_NAME, SourceNodeTypeIds);
            Engine.InitializeLinkLayer(layerLinks, LINK_ID_FIELD_NAME, TargetLinkTypeIds);
            // The target node types are the end nodes the engine accepts on links.
            Engine.SetLinksNodeTypeIDs(TargetNodeTypeIds);

            // The closure captures the set, so a node passes validation only if it is not
            // inactive.
            Engine.SetNodeLayerValidation(nodeId => !invalidPropertyConnectionIds.Contains(nodeId));
            
            PropertyConnectionNearestElementLibrary.SetLinksValidation(Engine, DomainDataSet, TargetLinkTypeIds);
                        
            Engine.InitializeUserNotifications(messageHandler, progressIndicator);
            // Results are written into the lazily created container, which the loop below reads.
            Engine.Run(NearestLinkResults);

            IDictionary<int, int> dictionaryPcToAssociatedLinkID = CreatePropertyConnectionToAssociatedLinkMap(DomainDataSet);

            var invalidPropertyConnectionIDCollection = new HmIDCollection();
            
            foreach (var nearestLinkResult in NearestLinkResults.PropertyConnectionProcessedResults)
            {
                int pcID = nearestLinkResult.PropertyConnectionID;
                // When the nearest element is a node rather than a link, its node ID is compared
                // instead. This matches the map, where an ordinary end node is stored as the
                // associated element itself.
                int nearestLinkID = (nearestLinkResult.IsLinkElement) ? nearestLinkResult.NearestLinkID : nearestLinkResult.NearestNodeID;

                int expectedLinkID;

                // A connection with no mapped link is flagged, as is a mismatch. For example, with
                // map 10→55, a nearest link of 55 passes, while 56 flags connection 10.
                if (!dictionaryPcToAssociatedLinkID.TryGetValue(pcID, out expectedLinkID) || nearestLinkID != expectedLinkID)
                {
                    invalidPropertyConnectionIDCollection.Add(pcID);
                }
            }

            DisposeLibrary.SafeDispose(ref dictionaryPcToAssociatedLinkID);

            return invalidPropertyConnectionIDCollection;
        }

        /// <summary>
        /// Joins path with each backslash-separated part of layerName, separated by semicolons. For
        /// example, path D with "Conduit\Channel" gives "D\Conduit;D\Channel".
        /// </summary>
        private string GetFeaturePath(string path, string layerName)
        {
            string outputPath = string.Empty;

            var layers = layerName.Split('\\');
            foreach (var layer in layers)
            {
                // The emptiness of the accumulated string, not the loop position, decides whether
                // a separator is added.
                if (string.IsNullOrEmpty(outputPath))
                {
                    outputPath += Path.Combine(path, layer);
                }
                else
                {
                    outputPath += ";" + Path.Combine(path, layer);
                }
            }

            return outputPath;
        }

        /// <summary>
        /// Creates a Dictionary of Property Connection ID to Link ID where the Property Connection ID is connected to the Link ID.
        /// </summary>
        private IDictionary<int, int> CreatePropertyConnectionToAssociatedLinkMap(IDomainDataSet domainDataSet)
        {
            // For each lateral link, one end is recorded as its property connection and the other
            // as its associated element. A tap node end is replaced by the link it references.
            // Only complete pairs survive, and the first pair seen for a property connection wins.
            IDomainElementManager managerDomainElementNode = domainDataSet.DomainElementManager((int)DomainElementType.PropertyConnectionElementManager);
            IDomainElementManager managerDomainElementPipe = domainDataSet.DomainElementManager((int)DomainElementType.LateralLinkElementManager);
            int initialCapacity = Math.Max(managerDomainElementPipe.Count, managerDomainElementNode.Count);

            // One entry per pipe; nothing is associated yet.
            IDictionary<int, Pair> dictionaryPCtoAssociatedLink = DictionaryLibrary.NewDictionary<int, Pair>(initialCapacity);
            // Every lateral ID gets an empty Pair up front. The indexer lookups below require
            // every key in the start and stop values to be one of these IDs, or they throw.
            HmIDCollection pipeIds = managerDomainElementPipe.ElementIDs();
            for (int i = 0, count = pipeIds.Count; i < count; i++)
            {
                dictionaryPCtoAssociatedLink.Add(pipeIds[i], new Pair());
            }

            // Get all the property connection Ids.
            var pcIdSet = new HashSet<int>(managerDomainElementNode.ElementIDs().ToArray());

            // Get the reference node link for the Start fields.
            IDomainElementManager managerRefDomainElement = domainDataSet.DomainElementManager((int)DomainElementType.TapNodeElementManager);
            // Its values map each tap node ID to the link it references; it is used to redirect
            // tap node ends to that link.
            IField fieldRefReferenceNodeID = managerRefDomainElement.DomainElementField("HMITopologyReferenceNodeLinkID", "HMIDataSetTopology");

            // Get the reference node to link dictionary
            IDictionary valuesRefReferenceNodeID = fieldRefReferenceNodeID.GetValues();

            // Get the Topology Start fields.
            IField fieldPipeStartNode = managerDomainElementPipe.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");

            //Get the pipe Id to Start Node dictionary
            IDictionary valuesStartNode = fieldPipeStartNode.GetValues();

            // Iterate through all pipes and look at their start node.
            // If the node is a property connection, it is recorded as the pipe's property connection.
            // Otherwise it is the associated element; for a reference node, its link is used instead.
            IDictionaryEnumerator enumerator = valuesStartNode.GetEnumerator();
            // Checks are made in a fixed order: property connection first, then tap node, then any
            // other node as the associated element itself.
            while (enumerator.MoveNext())
            {
                //skip null values because HmiIToDictionaryAdapter threw exception when enumerator attempted to enumerate null value.
                if (enumerator.Value != null)
                {
                    // The casts assume non-null values are boxed ints.
                    var id = (int)enumerator.Value;
                    var key = (int)enumerator.Key;
                    if (pcIdSet.Contains(id))
                    {
                        dictionaryPCtoAssociatedLink[key].PropertyConnection = id;
                    }
                    else if (valuesRefReferenceNodeID.Contains(id))
                    {
                        // Casting to int? keeps a null reference as null, which leaves the pair
                        // invalid.
                        dictionaryPCtoAssociatedLink[key].AssociatedLink = (int?)valuesRefReferenceNodeID[id];
                    }
                    else
                    {
                        dictionaryPCtoAssociatedLink[key].AssociatedLink = id;
                    }
                }
            }
            DisposeLibrary.SafeDispose(ref valuesStartNode);
            // Get the Topology Stop fields.
            IField fieldPipeStopNode = managerDomainElementPipe.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

            //Get the pipe ID to Stop node dictionary.
            IDictionary valuesStopNode = fieldPipeStopNode.GetValues();
            // The stop pass uses the same rules. If both ends fall into the same role, the stop
            // node overwrites what the start pass stored.
            enumerator = valuesStopNode.GetEnumerator();
            while (enumerator.MoveNext())
            {
                //skip null values because HmiIToDictionaryAdapter threw exception when enumerator attempted to enumerate null value.
                if (enumerator.Value != null)
                {
                    var id = (int)enumerator.Value;
                    var key = (int)enumerator.Key;
                    if (pcIdSet.Contains(id))
                    {
                        dictionaryPCtoAssociatedLink[key].PropertyConnection = id;
                    }
                    else if (valuesRefReferenceNodeID.Contains(id))
                    {
                        dictionaryPCtoAssociatedLink[key].AssociatedLink = (int?)valuesRefReferenceNodeID[id];
                    }
                    else
                    {
                        dictionaryPCtoAssociatedLink[key].AssociatedLink = id;
                    }
                }
            }
            DisposeLibrary.SafeDispose(ref valuesStopNode);
            var dictionaryPCToLink = DictionaryLibrary.NewDictionary<int, int>(dictionaryPCtoAssociatedLink.Count);
            // Enumeration order of the pair dictionary decides which lateral wins when two share a
            // property connection.
            foreach (var pair in dictionaryPCtoAssociatedLink.Values)
            {
                //Skip element if it is not a valid property connection to associated link.
                if (!pair.IsInvalid && !dictionaryPCToLink.ContainsKey(pair.PropertyConnection))
                {
                    // Value is present here because IsInvalid is false only when AssociatedLink
                    // has a value.
                    dictionaryPCToLink.Add(pair.PropertyConnection, pair.AssociatedLink.Value);
                }
            }
            DisposeLibrary.SafeDispose(ref dictionaryPCtoAssociatedLink);
            return dictionaryPCToLink;
        }

        /// <summary>
        /// Returns the union of IDs whose active-topology flag equals false across all given types;
        /// an empty array gives an empty set.
        /// </summary>
        private HashSet<int> GetInactiveElementIds(int[] domainElementTypeIds)
        {
            HashSet<int> elementIds = new HashSet<int>();

            foreach (int domainElementTypeId in domainElementTypeIds)
            {
                IDomainElementManager domainElementManager = DomainDataSet.DomainElementManager(domainElementTypeId);
                IField fieldIsInactive = domainElementManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                FilterContextCollection filters = new FilterContextCollection();
                filters.Add(fieldIsInactive, ComparisonOperator.EqualTo, false);
                IHmIDDelayedCollection elementsCollection = domainElementManager.SelectElementIDs(new SortContextCollection(), filters);
                int count = elementsCollection.Count;
                for (int i = 0; i < count; i++)
                {
                    elementIds.Add(elementsCollection[i]);
                }
                DisposeLibrary.SafeDispose(ref elementsCollection);
            }
            return elementIds;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Created once and reused, so the engine in every Execute call writes into the same
        /// instance.
        /// </summary>
        private NearestLinkWithNearestElementResults NearestLinkResults
        {
            get
            {
                if (m_nearestLinkResults == null)
                {
                    m_nearestLinkResults = new NearestLinkWithNearestElementResults();
                }
                return m_nearestLinkResults;
            }
        }

        /// <summary>
        /// Each access builds a new collection. It is used both for the inactive lookup and for the
        /// node layer filter.
        /// </summary>
        private HmIDCollection SourceNodeTypeIds
        {
            get
            {
                var idCollection = new HmIDCollection();
                idCollection.Add(810);
                return idCollection;
            }
        }

        private HmIDCollection TargetLinkTypeIds
        {
            get
            {
                var idCollection = new HmIDCollection();
                idCollection.Add(3);
                idCollection.Add(4);
                return idCollection;
            }
        }

        private HmIDCollection TargetNodeTypeIds
        {
            get
            {
                var idCollection = new HmIDCollection();
                // Add all Applicable node types
                idCollection.Add(2);
                idCollection.Add(1);
                idCollection.Add(15);
                idCollection.Add(9);
                idCollection.Add(800);
                return idCollection;
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        private IDataSet ActiveDataSet
        {
            get { return m_activeDataSet; }
        }

        /// <summary>
        /// Created on first access with the domain dataset captured at construction.
        /// </summary>
        private NearestLinkWithNearestElementEngine Engine
        {
            get
            {
                if (m_engine == null)
                {
                    m_engine = new NearestLinkWithNearestElementEngine(DomainDataSet);
                }
                return m_engine;
            }
        }
        private bool IsArcGISPlatform
        {
            get
            {
                return m_isArcGISPlatform;
            }
        }
        #endregion

        #region Class Pair
        /// <summary>
        /// Holds the two roles gathered for one lateral link; a PropertyConnection of 0 means no
        /// property connection end was found.
        /// </summary>
        class Pair
        {
            public Pair()
            {
            }

            public int PropertyConnection
            {
                get;
                set;
            }
            public int? AssociatedLink
            {
                get;
                set;
            }

            public bool IsInvalid
            {
                get
                {
                    // For example, PropertyConnection 12 with AssociatedLink null is invalid, and
                    // PropertyConnection 12 with AssociatedLink 40 is valid.
                    return PropertyConnection == 0 || !AssociatedLink.HasValue;
                }
            }

        }
        #endregion
    }
}
