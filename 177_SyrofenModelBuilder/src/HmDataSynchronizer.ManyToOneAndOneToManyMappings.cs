/*
 * Rebuilds pipe geometry and topology where GIS records and model link elements do not map one to
 * one. SyncManyToOneMappings joins several GIS polylines into one element's geometry in one of two
 * ways: when the table maps the start and stop fields, it walks a chain built from those node
 * values; otherwise it keeps attaching whichever remaining polyline end lies nearest.
 * SyncOneToManyMappings works the other way round: it chains the links that share one GIS record
 * through their start and stop nodes, places those nodes on the single GIS polyline, cuts that
 * polyline among the links and moves each touching link end onto its node. Both report the IDs
 * they touched through elementIDs. The many-to-one path also records finished elements in
 * m_manyToOneProcessedElements, so a later call for the same element returns at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.ModelBuilder.Support;

namespace Syrofen.ModelBuilder
{
    public partial class HmDataSynchronizer : HmDataSynchronizerBase, IDataSynchronizer
    {
        /// <summary>
        /// Gives one element the combined geometry of all GIS records linked to it. On success the
        /// element's polyline is written, its ID is the only entry in elementIDs and operation is
        /// SyncOperationUpdated; every early return leaves operation at SyncOperationNone with an
        /// empty elementIDs. Which path builds the geometry depends on whether
        /// GetStartAndStopsForLinks returns null, which it does when the start or stop field is not
        /// mapped.
        /// </summary>
        private SyncResult SyncManyToOneMappings(GeometryPolylineDictionary geomap, IExternalTableLink tableLink,
                                                 IExternalDatabaseType externalDatabaseType, IDomainElement aelement,
                                                 ref int astartid, ref int astopid, ref string astartlabel,
                                                 ref string astoplabel, bool shouldCreateMissingTopologyNode,
                                                 out SyncElementOperation operation,
                                                 out IDictionary<int, bool> elementIDs)
        {
            // Outputs are set first so every early return below hands back a defined, empty
            // result.
            operation = SyncElementOperation.SyncOperationNone;
            elementIDs = new Dictionary<int, bool>();
            //Processed links
            if (m_manyToOneProcessedElements.Contains(aelement.Id)) // Already updated/processed
            {
                return SyncResult.SyncOK;
            }

            // A GIS ID shared with another element means the records cannot simply be joined into
            // this one, so the element is rejected here without being added to the processed set.
            if (IsManyToManyMapping(aelement.Id))
            {
                return SyncResult.SyncUnableToUpdateGeometryDueToManyToManyMapping;
            }

            // The table is loaded once here and used to turn each GIS ID of the element into the
            // key-field value of its row; those key values index geomap from here on.
            DataTable dataTable = externalDatabaseType.GetDataTable(tableLink, null);

            List<object> keyFieldValuesForGisId = GetKeyFieldValuesForGisId(tableLink, externalDatabaseType, aelement,
                                                                            dataTable);

            Dictionary<object, GenericPair<object, object>> keyFieldToStartStops = GetStartAndStopsForLinks(tableLink, externalDatabaseType, keyFieldValuesForGisId, geomap);

            GeometryPoint[] geometryPointArray;
            // Non-null means both the start and stop fields are mapped, so each record's node
            // values are known and the chain can be followed by topology instead of by distance.
            if (keyFieldToStartStops != null)
            {
                //Update st-end points coordinates
                GeometryPolylineDictionary geoPointForKey = GetModifiedGeometryBasedOnNodePositions(keyFieldToStartStops, geomap);

                // Null comes only from a null or empty geomap; the element is still added to the
                // processed set so later calls skip it instead of failing again.
                if (geoPointForKey == null)
                {
                    m_manyToOneProcessedElements.Add(aelement.Id); // Mark all elements to not process
                    return SyncResult.SyncSkippedDueToMissingGeoInformationForPipes;
                }

                // The two nodes that appear once across all records are the outer ends of the
                // chain and become the element's new start and stop.
                GenericPair<object, object> edgeNodes = GetEdgeNodes(keyFieldToStartStops);
                // The point-to-record map is built from the snapped copy, so record ends that
                // share a node meet at the same point, and the points touched by only one record
                // are the chain ends.
                Dictionary<GeometryPoint, List<object>> pointToPipeInGISDict = GeneratePointToPipeInDataSourceDict(geoPointForKey, keyFieldValuesForGisId);
                List<GeometryPoint> endPoints = GetEndpoints(pointToPipeInGISDict);

                // m_nodemap is indexed by the string form of each node value and only the first
                // element listed for it is used; a value absent from the map throws here.
                int startId = m_nodemap[edgeNodes.First.ToString()][0].Id;
                int stopId = m_nodemap[edgeNodes.Second.ToString()][0].Id;
                //pipe handling
                bool hasTopologyChanged;
                // Topology is set before the geometry is built, and the same start and stop IDs
                // decide which end the concatenation walks from.
                SetTopology(aelement, (int)tableLink.DomainElementTypeID, startId, stopId, out hasTopologyChanged);
                geometryPointArray = BuildNewPipeGeometryByConcatOfPipesInDatabase(geomap, keyFieldValuesForGisId, pointToPipeInGISDict, endPoints, startId, stopId);
            }
            else
            {
                // Without node values the records are joined purely by distance; the first and
                // last vertices are then replaced by the positions of the element's current start
                // and stop nodes, read from the topology fields.
                geometryPointArray = GetCombinedGeometryByProximity(keyFieldValuesForGisId, geomap);
                try
                {
                    // Updating geometry endpoints for case when there is no start/stop defined in the tale
                    object startNodeId = DataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager).DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology").GetValue(aelement.Id);
                    object stopNodeId = DataSet.DomainElementManager((int)DomainElementType.BaseLinkElementManager).DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology").GetValue(aelement.Id);

                    object startNodeGeometry = m_CachedGeometryNodeField.GetValue((int)startNodeId);
                    object stopNodeGeometry = m_CachedGeometryNodeField.GetValue((int)stopNodeId);

                    geometryPointArray[0] = (GeometryPoint)startNodeGeometry;
                    geometryPointArray[geometryPointArray.Length - 1] = (GeometryPoint)stopNodeGeometry;
                }
                catch
                {
                    // Any failure in the block above, such as a missing node ID or a value that is
                    // not a GeometryPoint, is only traced at debug level; the proximity geometry
                    // is then written with its own end vertices.
                    TraceLibrary.WriteLine(HmTraceLevel.Debug, "Could not find start/stop information in dataset");
                }
            }

            // The pipe field is chosen by the table link's element type, and the ID joins the
            // processed set only after SetPoints returns.
            IGeometryPolylineField geometryField = GetCachedGeometryPipeField(tableLink.ElementType);
            geometryField.SetPoints(aelement.Id, geometryPointArray);
            m_manyToOneProcessedElements.Add(aelement.Id);
            elementIDs[aelement.Id] = true;
            operation = SyncElementOperation.SyncOperationUpdated;
            return SyncResult.SyncOK;
        }

        /// <summary>
        /// Greedy chaining: starting from the first key's polyline, each pass finds the remaining
        /// polyline whose first or last vertex lies closest to either end of the path so far,
        /// orients it to touch that end and attaches it there. The key list must hold at least one
        /// entry, because First() throws on an empty list, and every key must be present in geomap.
        /// </summary>
        private GeometryPoint[] GetCombinedGeometryByProximity(List<object> keyFieldValuesForGisId, GeometryPolylineDictionary geomap)
        {
            // Copying into a set drops duplicate keys, so a key listed twice is attached only
            // once, and the loop below runs once per distinct remaining key.
            HashSet<object> candidates = new HashSet<object>();
            foreach (var val in keyFieldValuesForGisId)
            {
                candidates.Add(val);
            }

            List<GeometryPoint> outputPath = new List<GeometryPoint>();
            // pick arbitrary one as starting point
            object start = keyFieldValuesForGisId.First();
            candidates.Remove(start);

            // left and right track the two open ends of outputPath and are refreshed after every
            // attachment.
            GeometryPoint left = geomap[start][0].ToPoint2D();
            GeometryPoint right = geomap[start][geomap[start].Count - 1].ToPoint2D();
            outputPath.AddRange(geomap[start].ToGeometryPoint2DArray());

            while (candidates.Count > 0)
            {
                List<EndPoint> endpointsClosestToLeft = GetDistancesToEndpoints(left, candidates, geomap);
                // Sorting by distance puts the nearest end of any candidate at index 0; among
                // equal distances the pick is not fixed.
                endpointsClosestToLeft.Sort((a, b) => a.Distance.CompareTo(b.Distance));

                List<EndPoint> endpointsClosestToRight = GetDistancesToEndpoints(right, candidates, geomap);
                endpointsClosestToRight.Sort((a, b) => a.Distance.CompareTo(b.Distance));

                object key = null;

                // The comparison is strict, so when both ends are equally near, the candidate is
                // attached at the right end.
                if (endpointsClosestToLeft[0].Distance < endpointsClosestToRight[0].Distance)
                {
                    key = endpointsClosestToLeft[0].Key;
                    ModelBuilderCoordinatesList line = geomap[key];

                    List<GeometryPoint> path = new List<GeometryPoint>();

                    // To prepend, the candidate's last vertex must be the one touching left; if
                    // its first vertex was the nearer one, the line is reversed so that vertex
                    // becomes the last.
                    if (endpointsClosestToLeft[0].IsFirst)
                    {
                        ModelBuilderCoordinatesList reversedLine = new ModelBuilderCoordinatesList();
                        for (int i = line.Count - 1; i >= 0; --i)
                        {
                            reversedLine.Add(line[i]);
                        }
                        line = reversedLine;
                    }

                    // Every vertex but the touching one is always taken; the touching vertex is
                    // added only when its gap to left is larger than SAME_POINT_THRESHOLD, since
                    // otherwise the current left vertex already stands for it.
                    for (int i = 0; i < line.Count - 1; ++i)
                    {
                        path.Add(line[i].ToPoint2D());
                    }

                    // Kind of a hack - this prevents generation of zero length pipes
                    if (endpointsClosestToLeft[0].Distance > SAME_POINT_THRESHOLD)
                    {
                        path.Add(line[line.Count - 1].ToPoint2D());
                    }

                    // The new piece goes in front of the existing path and then becomes the path,
                    // so left moves to the far end of the attached line.
                    path.AddRange(outputPath);
                    outputPath = path;

                    left = outputPath.First<GeometryPoint>();
                    right = outputPath.Last<GeometryPoint>();
                }
                else
                {
                    key = endpointsClosestToRight[0].Key;
                    ModelBuilderCoordinatesList line = geomap[key];

                    // Appending mirrors the left case: the line is reversed when its last vertex
                    // was the nearer one, so the touching vertex comes first.
                    if (!endpointsClosestToRight[0].IsFirst)
                    {
                        ModelBuilderCoordinatesList reversedLine = new ModelBuilderCoordinatesList();
                        for (int i = line.Count - 1; i >= 0; --i)
                        {
                            reversedLine.Add(line[i]);
                        }
                        line = reversedLine;
                    }

                    // Worked case: path (0,0)-(10,0) and candidate (20,0)-(10,0). The candidate's
                    // last vertex is 0 from right, nearer than the 10 from left, so this branch
                    // reverses it to (10,0)-(20,0). When that gap is within SAME_POINT_THRESHOLD,
                    // (10,0) is skipped and the path becomes (0,0)-(10,0)-(20,0).
                    if (endpointsClosestToRight[0].Distance > SAME_POINT_THRESHOLD)
                    {
                        outputPath.Add(line[0].ToPoint2D());
                    }

                    for (int i = 1; i < line.Count; ++i)
                    {
                        outputPath.Add(line[i].ToPoint2D());
                    }

                    left = outputPath.First<GeometryPoint>();
                    right = outputPath.Last<GeometryPoint>();
                }

                // Removal follows either branch; once no candidates remain, the joined vertices
                // are returned as an array.
                candidates.Remove(key);
            }

            return outputPath.ToArray();
        }

        /// <summary>
        /// Returns two entries per candidate, one for its first vertex and one for its last, each
        /// flagged by IsFirst and carrying its distance from point. The caller reads index 0, which
        /// exists while candidates holds at least one key.
        /// </summary>
        private List<EndPoint> GetDistancesToEndpoints(GeometryPoint point, HashSet<object> candidates, GeometryPolylineDictionary geomap)
        {
            List<EndPoint> retVal = new List<EndPoint>();
            foreach (object key in candidates)
            {
                GeometryPoint first = geomap[key][0].ToPoint2D();
                EndPoint firstElem = new EndPoint(key, true, GeometryLibrary.GetDistance(point.X, point.Y, first.X, first.Y));

                GeometryPoint last = geomap[key][geomap[key].Count - 1].ToPoint2D();
                EndPoint lastElem = new EndPoint(key, false, GeometryLibrary.GetDistance(point.X, point.Y, last.X, last.Y));

                retVal.Add(firstElem);
                retVal.Add(lastElem);
            }

            return retVal;
        }

        /// <summary>
        /// Finds the chain ends from start/stop pairs: a node shared by two consecutive records is
        /// counted twice, an outer end once. For records A (1 to 2) and B (2 to 3) the counts are
        /// 1, 2 and 1, so nodes 1 and 3 remain. At least two once-only nodes are required because
        /// nodes[0] and nodes[1] are read; a closed ring has none.
        /// </summary>
        private GenericPair<object, object> GetEdgeNodes(Dictionary<object, GenericPair<object, object>> keyFieldToStartStops)
        {
            // Get occurrences of each node - we want to pick the ones that appear exactly once
            Dictionary<object, int> nodeOccurrence = new Dictionary<object, int>();
            // Each record adds one to its start node and one to its stop node.
            foreach (object key in keyFieldToStartStops.Keys)
            {
                object start = keyFieldToStartStops[key].First;
                object stop = keyFieldToStartStops[key].Second;

                if (!nodeOccurrence.ContainsKey(start))
                {
                    nodeOccurrence[start] = 0;
                }
                ++nodeOccurrence[start];

                if (!nodeOccurrence.ContainsKey(stop))
                {
                    nodeOccurrence[stop] = 0;
                }
                ++nodeOccurrence[stop];
            }

            // Populate a list of edge nodes
            List<object> nodes = new List<object>(2);
            foreach (object n in nodeOccurrence.Keys)
            {
                if (nodeOccurrence[n] == 1)
                {
                    // This occurs only once - must be an end node
                    nodes.Add(n);
                }
            }

            GenericPair<object, object> edgeNodes = new GenericPair<object, object>();

            // Arbitrarily decide start and stop
            foreach (object key in keyFieldToStartStops.Keys)
            {
                if (keyFieldToStartStops[key].First == nodes[0])
                {
                    edgeNodes.First = nodes[0];
                    edgeNodes.Second = nodes[1];
                    return edgeNodes;
                }
            }

            edgeNodes.First = nodes[1];
            edgeNodes.Second = nodes[0];
            return edgeNodes;
        }


        /// <summary>
        /// Sets endpoints for reach to be equal to matching node coordinates
        /// </summary>
        private GeometryPolylineDictionary GetModifiedGeometryBasedOnNodePositions(
            Dictionary<object, GenericPair<object, object>> keyFieldToStartStops,
            GeometryPolylineDictionary geomap)
        {
            // This null is what makes the many-to-one sync skip the element.
            if (geomap == null || geomap.Count < 1)
                return null;

            GeometryPolylineDictionary geoPointForKey = new GeometryPolylineDictionary();
            foreach (object key in keyFieldToStartStops.Keys)
            {
                // Each record gets a new polyline: its first vertex comes from m_nodeGeoMap for
                // the start value, its interior vertices are copied from geomap, and its last
                // vertex comes from m_nodeGeoMap for the stop value. A two-vertex record ends up
                // as just the two node positions; geomap itself is only read.
                geoPointForKey[key] = new ModelBuilderCoordinatesList();
                //Set first element as node position
                geoPointForKey[key].Add(m_nodeGeoMap[keyFieldToStartStops[key].First]);

                for (int index = 1; index < geomap[key].Count - 1; index++)
                {
                    geoPointForKey[key].Add(geomap[key][index]);
                }

                //Set last element as node position
                geoPointForKey[key].Add(m_nodeGeoMap[keyFieldToStartStops[key].Second]);
            }

            return geoPointForKey;
        }

        /// <summary>
        /// Maps each GIS ID linked to the element to the key-field value of its row in dataTable,
        /// keeping the column's own type; these values are then used as geomap keys. A GIS ID with
        /// no row makes rows[0] throw, and with several matching rows only the first is used.
        /// </summary>
        private List<object> GetKeyFieldValuesForGisId(IExternalTableLink tableLink,
                                                       IExternalDatabaseType externalDatabaseType,
                                                       IDomainElement element, DataTable dataTable)
        {
            IDomainDataSetGISIDLinks ldataSet = (IDomainDataSetGISIDLinks)DataSet;

            StringCollection gisids = ldataSet.GetGISIDsForElementID(element.Id);
            List<object> retVal = new List<object>();

            foreach (string gisId in gisids)
            {
                DataRow[] rows = dataTable.Select(string.Format("[{0}] = '{1}'", tableLink.KeyField, EscapeFilterValue(gisId)));
                retVal.Add(rows[0][tableLink.KeyField]);
            }

            return retVal;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside the quoted literal of a
        /// DataTable.Select filter, so a'b becomes a''b; Convert.ToString turns a null value into
        /// an empty string.
        /// </summary>
        private static string EscapeFilterValue(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// Returns null when either the start or the stop field is unmapped, and that null selects
        /// the proximity path in SyncManyToOneMappings. Otherwise each key is mapped to its row's
        /// start and stop values as stored; a repeated key keeps the last row read.
        /// </summary>
        private Dictionary<object, GenericPair<object, object>> GetStartAndStopsForLinks(IExternalTableLink tableLink,
                                                                                      IExternalDatabaseType
                                                                                          externalDatabaseType,
                                                                                      List<object> gisIds,
                                                                                      GeometryPolylineDictionary geomap)
        {
            GeometryPolylineDictionary retVal = new GeometryPolylineDictionary();

            string stopField = tableLink.ElementTypeDefinition.StopField;
            string startField = tableLink.ElementTypeDefinition.StartField;

            if (!IsFieldMapped(stopField) || !IsFieldMapped(startField))
                return null;

            Dictionary<object, GenericPair<object, object>> keyFieldToStartStop = new Dictionary<object, GenericPair<object, object>>();

            IDomainDataSetSearch dataSetSearch = (IDomainDataSetSearch) DataSet;
            DomainElementType domainElementType = tableLink.DomainElementTypeID;
            DomainElementType nodeType = GetDefaultNodeElementType(domainElementType);

            foreach (object gisId in gisIds)
            {
                // GetDataTable is called again for every key rather than once for the loop.
                DataRow[] rows = externalDatabaseType.GetDataTable(tableLink, null).Select(string.Format("[{0}] = '{1}'", tableLink.KeyField, EscapeFilterValue(gisId)));
                object keyFieldValue = rows[0][tableLink.KeyField];
                object startFieldValue = rows[0][startField];
                object stopFieldValue = rows[0][stopField];
                
                keyFieldToStartStop[keyFieldValue] = new GenericPair<object, object>(startFieldValue, stopFieldValue);
            }

            return keyFieldToStartStop;
        }

        /// <summary>
        /// A point touched by only one record is an open end; for a simple chain of records this
        /// yields two points, while junction points carry two keys and are dropped.
        /// </summary>
        private static List<GeometryPoint> GetEndpoints(Dictionary<GeometryPoint, List<object>> pointToPipeInGISDict)
        {
            List<GeometryPoint> retVal = new List<GeometryPoint>();
            foreach (GeometryPoint point in pointToPipeInGISDict.Keys)
            {
                if (pointToPipeInGISDict[point].Count == 1)
                {
                    // This is an endpoint
                    retVal.Add(point);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Walks the chain from one end: the start node's position is used when it equals
        /// endPoints[0], otherwise the stop node's position. At each point it takes the record not
        /// yet used, adds that record's interior vertices from geomap and moves on to the record's
        /// last vertex, so each record is followed in its own vertex order. Each node's position is
        /// read from the node field of that node's own element type.
        /// </summary>
        private GeometryPoint[] BuildNewPipeGeometryByConcatOfPipesInDatabase(GeometryPolylineDictionary geomap, List<object> labels, Dictionary<GeometryPoint, List<object>> pointToPipeInGISDict, List<GeometryPoint> endPoints, int startId, int stopId)
        {
            int reachId = DataSet.DomainElementTypeID(startId);
            IGeometryPointField startCachedPointField = GetCachedGeometryNodeField(reachId);
            reachId = DataSet.DomainElementTypeID(stopId);
            IGeometryPointField stopCachedPointField = GetCachedGeometryNodeField(reachId);

            GeometryPoint startGeometryPoint = startCachedPointField.GetPoint(startId);
            GeometryPoint stopGeometryPoint = stopCachedPointField.GetPoint(stopId);

            GeometryPoint firstPoint = startGeometryPoint;
            if (startGeometryPoint != endPoints[0])
            {
                firstPoint = stopGeometryPoint;
            }

            List<GeometryPoint> retVal = new List<GeometryPoint>();
            GeometryPoint currentPoint = firstPoint;
            object key = pointToPipeInGISDict[currentPoint][0];
            // Records already taken are remembered so the walk never goes back along the record it
            // arrived on.
            HashSet<object> processedLinkKeys = new HashSet<object>();

            // Runs once per segment in an open chain, one less than the number of distinct end
            // points; the final end point is added after the loop.
            for (int i = 0; i < pointToPipeInGISDict.Count - 1; ++i)
            {
                retVal.Add(currentPoint);

                // Every unused key at the point is marked used and the last of them in list order
                // is chosen; at an interior junction one key is already used, so the other one is
                // taken.
                foreach (object potentialKey in pointToPipeInGISDict[currentPoint])
                {
                    if (!processedLinkKeys.Contains(potentialKey))
                    {
                        key = potentialKey;
                        processedLinkKeys.Add(potentialKey);
                    }
                }

                ModelBuilderCoordinatesList line = geomap[key];
                GeometryPoint[] points = line.ToGeometryPoint2DArray();
                for (int j = 1; j < points.Count() - 1; ++j)
                {
                    retVal.Add(points[j]);
                }

                // Example: records A (0,0)-(5,1)-(10,0) and B (10,0)-(20,0) give three points and
                // two passes. The first pass adds (0,0) and (5,1), the second adds (10,0), and
                // (20,0) is added after the loop.
                currentPoint = points.Last<GeometryPoint>();
            }

            retVal.Add(currentPoint);

            return retVal.ToArray();
        }

        /// <summary>
        /// Indexes each record by its first and last vertex; a point where two records meet lists
        /// both keys, so the number of keys at a point tells ends from junctions.
        /// </summary>
        private Dictionary<GeometryPoint, List<object>> GeneratePointToPipeInDataSourceDict(GeometryPolylineDictionary geomap, List<object> keys)
        {
            Dictionary<GeometryPoint, List<object>> retVal = new Dictionary<GeometryPoint, List<object>>();
            foreach (object key in keys)
            {
                ModelBuilderCoordinatesList coordinatesList = geomap[key];
                GeometryPoint[] points = coordinatesList.ToGeometryPoint2DArray();

                if (!retVal.ContainsKey(points[0]))
                {
                    retVal[points[0]] = new List<object>();
                }

                retVal[points[0]].Add(key);

                if (!retVal.ContainsKey(points.Last<GeometryPoint>()))
                {
                    retVal[points.Last<GeometryPoint>()] = new List<object>();
                }

                retVal[points.Last<GeometryPoint>()].Add(key);
            }

            return retVal;
        }

        /// <summary>
        /// True as soon as any GIS ID of the element is linked to more than one element; an element
        /// with no GIS IDs yields false.
        /// </summary>
        private bool IsManyToManyMapping(int id)
        {
            StringCollection gisIds = ((IDomainDataSetGISIDLinks)DataSet).GetGISIDsForElementID(id);
            foreach (string gisId in gisIds)
            {
                HmIDCollection elementIdCollection =
                    ((IDomainDataSetGISIDLinks)DataSet).GetElementIDsForGISID(gisId);
                if (elementIdCollection.Count > 1)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Handles one GIS record split across several links. The links sharing the element's first
        /// GIS ID are chained through their start and stop nodes, and
        /// TraverseLinksForDistancesOfNewNodes fills finalChain and distancesOfNewNodes from the
        /// two chain ends. Each node then gets a position on the GIS polyline from SetNodePosition,
        /// the polyline is cut into one piece per link, and the link ends are moved onto their
        /// nodes.
        /// </summary>
        private SyncResult SyncOneToManyMappings(GeometryPolylineDictionary geomap,
                                                 IExternalTableLink tableLink,
                                                 IExternalDatabaseType externalDatabaseType, IDomainElement aelement,
                                                 ref int astartid,
                                                 ref int astopid, ref string astartlabel, ref string astoplabel,
                                                 bool shouldCreateMissingTopologyNode,
                                                 out SyncElementOperation operation,
                                                 out IDictionary<int, bool> elementIDs)
        {
            int elementId = aelement.Id;
            StringCollection gisIds = ((IDomainDataSetGISIDLinks) DataSet).GetGISIDsForElementID(elementId);
            // Only the first GIS ID is used; an element with no GIS IDs makes gisIds[0] throw.
            HmIDCollection linkIds = ((IDomainDataSetGISIDLinks) DataSet).GetElementIDsForGISID(gisIds[0]);
            Dictionary<int, List<int>> nodesLinks = new Dictionary<int, List<int>>();

            // These cached start and stop dictionaries are written back below, so later reads in
            // this call see the repaired node IDs.
            IHmIDToObjectDictionary nodesStart =
                (IHmIDToObjectDictionary)GetCachedStartNodeIDField(tableLink.ElementType).GetValues();
            IHmIDToObjectDictionary nodesEnd =
                (IHmIDToObjectDictionary)GetCachedStopNodeIDField(tableLink.ElementType).GetValues();

            // Only links present in both cached dictionaries take part in the chain.
            foreach (int id in linkIds)
            {
                if (nodesStart.Contains(id) && nodesEnd.Contains(id))
                {
                    int nodeIdFirst;
                    int nodeIdSecond;
                    // A link missing either node has its topology resolved by GetPipeTopology;
                    // each ID it returns above zero is written both to the dataset topology field
                    // and to the cached dictionary.
                    if (nodesStart[id] == null || nodesEnd[id] == null)
                    {
                        IModelingElement element =
                            DataSet.DomainElementManager((int) tableLink.DomainElementTypeID).Element(id);
                        int startId = -1;
                        int stopId = -1;
                        string startLabel = null;
                        string stopLabel = null;
                        PipeTopologyStatusType pipeTopologyStatusType = GetPipeTopology(geomap,
                                                                                        tableLink,
                                                                                        externalDatabaseType,
                                                                                        (IDomainElement)element,
                                                                                        ref startId,
                                                                                        ref stopId,
                                                                                        ref startLabel,
                                                                                        ref stopLabel,
                                                                                        shouldCreateMissingTopologyNode,
                                                                                        true);
                        if (stopId > 0)
                        {
                            IDomainElementManager manager = DataSet.DomainElementManager(aelement.DomainElementTypeID);
                            IEditField field = (IEditField)manager.DomainElementField("HMITopologyStopNodeID",
                                                                                      "HMIDataSetTopology");
                            field.SetValue(id, stopId);
                            nodesEnd[id] = stopId;
                        }

                        if (startId > 0)
                        {
                            IDomainElementManager manager = DataSet.DomainElementManager(aelement.DomainElementTypeID);
                            IEditField field = (IEditField)manager.DomainElementField("HMITopologyStartNodeID",
                                                                                      "HMIDataSetTopology");
                            field.SetValue(id, startId);
                            nodesStart[id] = startId;
                        }
                    }

                    nodeIdFirst = (int) nodesStart[id];
                    nodeIdSecond = (int) nodesEnd[id];

                    // nodesLinks maps each node to the links touching it; in a simple chain the
                    // end nodes get one link and the inner nodes two.
                    if (!nodesLinks.ContainsKey(nodeIdFirst))
                        nodesLinks[nodeIdFirst] = new List<int>();
                    nodesLinks[nodeIdFirst].Add(id);

                    if (!nodesLinks.ContainsKey(nodeIdSecond))
                        nodesLinks[nodeIdSecond] = new List<int>();
                    nodesLinks[nodeIdSecond].Add(id);
                }
            }

            List<int> loneNodesList = new List<int>(2);

            foreach (int id in nodesLinks.Keys)
            {
                if (nodesLinks[id].Count == 1)
                {
                    loneNodesList.Add(id);
                }
            }

            //Cannot build geometry based on topology as something went wrong
            if (loneNodesList.Count != 2)
            {
                // With anything other than exactly two once-linked nodes, such as a branch, a ring
                // or a gap, no geometry is written and elementIDs stays empty.
                operation = SyncElementOperation.SyncOperationNone;
                elementIDs = new Dictionary<int, bool>();
                return SyncResult.SyncUnableToUpdateTopologyDueToManyToManyMapping;
            }

            // starterLink and endLink receive node IDs: the lone node that is the start node of
            // its only link becomes starterLink. For links 10 (node 1 to 2) and 11 (node 2 to 3),
            // nodes 1 and 3 are lone; if loneNodesList is [3, 1], link 11 starts at 2, not 3, so
            // starterLink is 1 and endLink is 3.
            int firstLoneLink = nodesLinks[loneNodesList[0]][0];
            int secondLoneLink = nodesLinks[loneNodesList[1]][0];

            int starterLink = -1;
            int endLink = -1;

            //Get first and last link in geometry chain
            if ((int) nodesStart[firstLoneLink] == loneNodesList[0])
            {
                starterLink = loneNodesList[0];
                endLink = loneNodesList[1];
            }
            else
            {
                starterLink = loneNodesList[1];
                endLink = loneNodesList[0];
            }

            Dictionary<int, double> distancesOfNewNodes = new Dictionary<int, double>();
            List<int> finalChain = new List<int>();
            double finalLength = TraverseLinksForDistancesOfNewNodes(tableLink, gisIds[0], starterLink, endLink,
                                                                     finalChain, distancesOfNewNodes);

            object labelKey = GetPipeGeometryKey(tableLink, externalDatabaseType, aelement);
            // The element's GIS polyline and its measured length are passed with finalLength to
            // SetNodePosition for every node placed below.
            GeometryPoint[] geometry = geomap[labelKey].ToGeometryPoint2DArray();
            //Distance between points after projecting
            double geometryLength = MathLibrary.CalculatePolylineLength(geometry);

            List<KeyValuePair<int, GeometryPoint>> nodePositions = new List<KeyValuePair<int, GeometryPoint>>();
            Dictionary<int, int> nodeIdToSegmentDict = new Dictionary<int, int>();

            // With the start and stop fields mapped, the end node IDs come from GetPipeTopology
            // through the ref parameters; otherwise the lone chain-end nodes found above are used.
            if (IsFieldMapped(tableLink.ElementTypeDefinition.StartField) &&
                IsFieldMapped(tableLink.ElementTypeDefinition.StopField))
            {
                PipeTopologyStatusType pipeTopologyStatusType = GetPipeTopology(geomap,
                                                                                tableLink,
                                                                                externalDatabaseType,
                                                                                aelement,
                                                                                ref astartid,
                                                                                ref astopid,
                                                                                ref astartlabel,
                                                                                ref astoplabel,
                                                                                shouldCreateMissingTopologyNode,
                                                                                true);
            }
            else
            {
                astartid = starterLink;
                astopid = endLink;
            }

            // Each node in distancesOfNewNodes gets a position, and the two chain-end nodes are
            // entered under astartid and astopid. Entries follow the enumeration order of
            // distancesOfNewNodes, and each call receives nodeIdToSegmentDict, which the split
            // below reads.
            foreach (var node in distancesOfNewNodes)
            {
                if (node.Key == starterLink)
                {
                    nodePositions.Add(new KeyValuePair<int, GeometryPoint>(astartid,
                                                                           SetNodePosition(
                                                                               new KeyValuePair<int, double>(astartid,
                                                                                                             node.Value),
                                                                               finalLength, geometryLength, geometry,
                                                                               nodeIdToSegmentDict)));
                }
                else if (node.Key == endLink)
                {
                    nodePositions.Add(new KeyValuePair<int, GeometryPoint>(astopid,
                                                                           SetNodePosition(
                                                                               new KeyValuePair<int, double>(astopid,
                                                                                                             node.Value),
                                                                               finalLength, geometryLength, geometry,
                                                                               nodeIdToSegmentDict)));
                }
                else
                {
                    nodePositions.Add(new KeyValuePair<int, GeometryPoint>(node.Key,
                                                                           SetNodePosition(node, finalLength,
                                                                                           geometryLength, geometry,
                                                                                           nodeIdToSegmentDict)));
                }
            }

            // Cuts the GIS polyline at the node positions and hands the pieces to finalChain's
            // links in order; the elementIDs it creates becomes the output.
            SyncPipeGeometryForOneToManyMapping(finalChain, nodePositions, geometry, tableLink, nodeIdToSegmentDict,
                                                out elementIDs);

            // An empty chain gets no topology or end-point changes, yet reports
            // SyncOperationUpdated alongside the failure result.
            if (finalChain.Count == 0)
            {
                operation = SyncElementOperation.SyncOperationUpdated;
                return SyncResult.SyncUnableToUpdateGeometryDueToOneToManyMapping;
            }

            // The chain's outer entries are pointed at the resolved start and stop nodes in the
            // cached dictionaries, and nodePositions[1] and the second-to-last entry serve as the
            // inner neighbours; these indexes need nodePositions to hold at least two entries.
            nodesStart[finalChain[0]] = astartid;
            nodesEnd[finalChain.Last<int>()] = astopid;

            DomainElementType domainElementTypeID = tableLink.DomainElementTypeID;
            DomainElementType nodeType = GetDefaultNodeElementType(domainElementTypeID);
            IDomainElementManager nodeManager = DataSet.DomainElementManager((int) nodeType);

            bool hasChanged = false;
            IDomainElement firstNode =
                (IDomainElement)nodeManager.Element(finalChain[0]);
            IDomainElement lastNode =
                (IDomainElement)nodeManager.Element(finalChain.Last<int>());

            SetTopology(firstNode, firstNode.DomainElementTypeID, astartid, nodePositions[1].Key, out hasChanged);
            SetTopology(lastNode, lastNode.DomainElementTypeID, nodePositions[nodePositions.Count - 2].Key, astopid,
                        out hasChanged);
            // Finally every link touching a positioned node gets its matching end vertex moved
            // onto that node.
            FixUpPipeGeometry(nodePositions, elementIDs);

            operation = SyncElementOperation.SyncOperationUpdated;
            return SyncResult.SyncOK;
        }

        /// <summary>
        /// For each node, links arriving at it get their last vertex set to its position and links
        /// leaving it get their first vertex set; a link with no vertices is written back
        /// unchanged. Every link touched is added to DomainElementsModified and elementIDs, so
        /// links outside the chain that meet these nodes are reported too.
        /// </summary>
        private void FixUpPipeGeometry(List<KeyValuePair<int, GeometryPoint>> nodePositions,
                                       IDictionary<int, bool> elementIDs)
        {
            IDomainDataSetSearch dataSetSearch = (IDomainDataSetSearch) DataSet;
            foreach (KeyValuePair<int, GeometryPoint> pair in nodePositions)
            {
                int nodeId = pair.Key;

                HmIDCollection incomingLinksIDs = dataSetSearch.GetIncomingLinkIDsToNode(nodeId);

                foreach (int pipeId in incomingLinksIDs)
                {
                    IGeometryPolylineField pipeField =
                        GetCachedGeometryPipeField(DataSet.DomainElementTypeID(pipeId));
                    GeometryPoint[] pointsOfPipe = pipeField.GetPoints(pipeId);

                    if (pointsOfPipe.Length != 0)
                    {
                        pointsOfPipe[pointsOfPipe.Length - 1] = pair.Value;
                    }

                    pipeField.SetPoints(pipeId, pointsOfPipe);

                    DomainElementsModified.Add(pipeId);
                    elementIDs[pipeId] = true;
                }

                HmIDCollection outgoingLinksIDs = dataSetSearch.GetOutcomingLinkIDsFromNode(nodeId);

                foreach (int pipeId in outgoingLinksIDs)
                {
                    IGeometryPolylineField pipeField =
                        GetCachedGeometryPipeField(DataSet.DomainElementTypeID(pipeId));
                    GeometryPoint[] pointsOfPipe = pipeField.GetPoints(pipeId);

                    if (pointsOfPipe.Length != 0)
                    {
                        pointsOfPipe[0] = pair.Value;
                    }

                    pipeField.SetPoints(pipeId, pointsOfPipe);

                    DomainElementsModified.Add(pipeId);
                    elementIDs[pipeId] = true;
                }
            }
        }

        /// <summary>
        /// The i-th piece from GetSplitGeometriesFromNewLineGeometry goes to the i-th link, so the
        /// split must give at least as many pieces as listOfLinks holds, in the same order.
        /// elementIDs starts empty and lists exactly the links written here.
        /// </summary>
        private void SyncPipeGeometryForOneToManyMapping(List<int> listOfLinks,
                                                         List<KeyValuePair<int, GeometryPoint>>
                                                             nodePositions,
                                                         GeometryPoint[] newLineGeometry, IExternalTableLink tableLink,
                                                         Dictionary<int, int> nodeIdToSegmentDict,
                                                         out IDictionary<int, bool> elementIDs)
        {
            IGeometryPolylineField pipeGeomField = GetCachedGeometryPipeField(tableLink.ElementType);
            List<List<GeometryPoint>> splittedPipes = GetSplitGeometriesFromNewLineGeometry(newLineGeometry,
                                                                                            nodePositions,
                                                                                            nodeIdToSegmentDict);
            elementIDs = new Dictionary<int, bool>();
            for (int i = 0; i < listOfLinks.Count(); i++)
            {
                pipeGeomField.SetPoints(listOfLinks[i], splittedPipes[i].ToArray());
                DomainElementsModified.Add(listOfLinks[i]);
                elementIDs[listOfLinks[i]] = true;
            }
        }
    }
}
