/*
 * Synchronizes pipe records from an external table into the model's pipe elements and handles the
 * polygon and node bookkeeping around them. SynchronizePipes walks each selected pipe table link,
 * reads the records and their polyline geometry, and calls SyncPipe once per record. SyncPipe
 * finds, restores or creates the matching pipes, resolves their end-node topology, copies field
 * values, and then calls SynchronizePipeGeometry. The per-run maps (new-key map, pipe, polygon and
 * node maps, start/stop node lists) are fields shared with the rest of the class, and several of
 * them are filled in one step and read in a later one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms;
using Syrofen.ModelBuilder.Domain;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// The HmDataSynchronizer object takes a list of  HMExternalTableLinkFromGeodatabase objects and synchronizes the given features
	/// in the elemnt linkedlist with their corralted georealtionaldatabase table and records.
	/// </summary>
	public partial class HmDataSynchronizer : HmDataSynchronizerBase, IDataSynchronizer
	{
		#region Instance Member - Methods

		#region Virtual Methods

		/// <summary>
		/// Builds the pipe's vertex array so its two end vertices sit on the actual start and stop
		/// nodes and its interior vertices come from the external geometry. It writes the array
		/// only when it differs from the stored one. wasModified is true only when a write
		/// happened.
		/// </summary>
		protected virtual void SynchronizePipeGeometry(IExternalTableLink atablelink, GeometryPolylineDictionary amap,
			IDatabaseRecordAccessor databaseAccessor, IDomainElement apipe, bool newPipe, out bool wasModified)
		{
			wasModified = false;

			// True only in snapshot-diff mode for an existing pipe whose row reports unchanged
			// geometry. In that case the model's stored vertices are kept and only their ends are
			// re-snapped to the nodes.
			bool reverseControlPoints = m_SyncingSnapshotDiff &&
				GeometryUnmodifiedInSnapshotDiffRow(databaseAccessor) && !newPipe;

			// The start node's position is read in the spatial options' coordinate unit. This
			// keeps it comparable with the control points, which are measured in that unit. When
			// the pipe has no start node, the point and coordinates stay null.
			IField startNodeIdField = GetCachedStartNodeIDField(atablelink.ElementType);
			object realStartNodeId = startNodeIdField.GetValue(apipe.Id);
			GeometryPoint? realStartNodePoint = null;
			ModelBuilderCoordinates realStartNodeCoords = null;
			if (realStartNodeId != null)
			{
				int realid = (int)realStartNodeId;
				int realtype = DataSet.DomainElementTypeID(realid);
				IGeometryPointField geofield = (IGeometryPointField)DataSet.DomainElementManager(realtype)
					.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				geofield.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.Current
					.UnitIndexFor(ExternalDatabaseLink.SpatialOptions.CoordinateUnit);
				realStartNodePoint = geofield.GetPoint(realid);
				realStartNodeCoords = m_RealGeometryHelper.GetRealGeometryPoint(realid, realtype);
			}

			// Same lookup as for the start node, applied to the stop node.
			IField stopNodeIdField = GetCachedStopNodeIDField(atablelink.ElementType);
			object realStopNodeId = stopNodeIdField.GetValue(apipe.Id);
			GeometryPoint? realStopNodePoint = null;
			ModelBuilderCoordinates realStopNodeCoords = null;
			if (realStopNodeId != null)
			{
				int realid = (int)stopNodeIdField.GetValue(apipe.Id);
				int realtype = DataSet.DomainElementTypeID(realid);
				IGeometryPointField geofield = (IGeometryPointField)DataSet.DomainElementManager(realtype)
					.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				geofield.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.Current
					.UnitIndexFor(ExternalDatabaseLink.SpatialOptions.CoordinateUnit);
				realStopNodePoint = geofield.GetPoint(realid);
				realStopNodeCoords = m_RealGeometryHelper.GetRealGeometryPoint(realid, realtype);
			}

			bool pipeIsFragmented;
			// Null when the geometry map has no entry for this record's key.
			ModelBuilderCoordinatesList controlPoints = GetPipeGeometry(atablelink, amap, databaseAccessor, apipe, out pipeIsFragmented);
			if (pipeIsFragmented)
			{
				//If we don't do this (or something like it), Get/SetPoints points will throw an exception later
				AddStatusResultForElement(SyncResult.SyncMultiPartPipeVerticesDisconnected, atablelink,
					apipe.Id, SyncElementOperation.SyncOperationNone);
			}

			//Reverse the points if necessary (check our first control point against the start node, see if that's closer than our stop node)
			if (controlPoints != null && realStartNodePoint.HasValue && realStopNodePoint.HasValue)
			{
				// Orients the external polyline to the pipe's direction. For example, with the
				// start node at (0,0), the stop node at (10,0) and a first control point at (9,0),
				// the distances are 9 to the start and 1 to the stop, so the list is reversed and
				// its first point ends up nearest the start node.
				ModelBuilderCoordinates firstPipePoint = controlPoints[0];
				double firstPipeToStartDistance = GeometryLibrary.GetDistance(firstPipePoint.X, firstPipePoint.Y,
					realStartNodePoint.Value.X, realStartNodePoint.Value.Y);
				double firstPipeToStopDistance = GeometryLibrary.GetDistance(
					firstPipePoint.X, firstPipePoint.Y,
					realStopNodePoint.Value.X, realStopNodePoint.Value.Y);
				if (firstPipeToStartDistance > firstPipeToStopDistance)
				{
					controlPoints.Reverse();
				}
			}

			//Do setup for both cases, start in the shapefile and start in the model
			IGeometryPolylineField linegeofield = GetCachedGeometryPipeField(atablelink.ElementType);
			// New pipes have no stored geometry, so oldpoints stays null. The comparison below
			// then treats them as changed whenever points are produced.
			GeometryPoint[] oldpoints = null;
			if (!newPipe)
			{
				oldpoints = linegeofield.GetPoints(apipe.Id);
			}

			GeometryPoint[] points;

			//If we don't have data for the target
			//OR we're doing a snapshot diff pipe, and the model already has geometry
			if ((controlPoints == null || reverseControlPoints) && oldpoints != null)
			{
				// The array is cloned so that oldpoints keeps the stored vertices for the change
				// comparison below. Only the two ends are overwritten with the node positions.
				points = (GeometryPoint[])oldpoints.Clone();
				if (realStartNodePoint.HasValue)
				{
					points[0] = realStartNodePoint.Value;
				}
				if (realStopNodePoint.HasValue)
				{
					points[points.Length - 1] = realStopNodePoint.Value;
				}
			}
			else
			{
				// The array always has at least two vertices. For example, four control points
				// give points[0] = start node, points[1..2] = control points 1 and 2, and
				// points[3] = stop node. The first and last control points are replaced by the
				// node positions. With one control point, there are just the two node vertices.
				int numpoints = (controlPoints == null || controlPoints.Count < 2) ? 2 : controlPoints.Count;
				points = new GeometryPoint[numpoints];
				// If a node is missing, its end vertex keeps the GeometryPoint default value.
				if (realStartNodePoint.HasValue)
				{
					points[0] = realStartNodePoint.Value;
				}
				if (realStopNodePoint.HasValue)
				{
					points[numpoints - 1] = realStopNodePoint.Value;
				}
				if (controlPoints == null)
				{
					// Without external geometry, the real-geometry list is built from the two node
					// coordinates. This keeps it the same length as the two-vertex array.
					controlPoints = new ModelBuilderCoordinatesList();
					controlPoints.Add(realStartNodeCoords);
					controlPoints.Add(realStopNodeCoords);
				}
				for (int i = 1; i < numpoints - 1; i++)
				{
					ModelBuilderCoordinates point = controlPoints[i];
					points[i] = point.ToPoint2D();
				}
			}

			//Update if something changed
			if (SupportLibrary.IsGeometryDifferent(oldpoints, points))
			{
				// The model polyline and the real-geometry helper are updated together, and only
				// on a change, so both stay in step with each other.
				linegeofield.SetPoints(apipe.Id, points);
				wasModified = true;
				m_RealGeometryHelper.SetPolyine(apipe.Id, atablelink.ElementType, controlPoints);
			}
		}

		/// <summary>
		/// Synchronizes the geometry of a polygonal element (tank, pond, reservoir, etc).
		/// </summary>
		/// <param name="atablelink"></param>
		/// <param name="amap"></param>
		/// <param name="databaseAccessor"></param>
		/// <param name="apolygon"></param>
		/// <param name="newPolygon"></param>
		/// <param name="wasElementModified">True if the element was changed when synchronizing its geometry.</param>
		/// <returns>True if the data was found in the external database, false otherwise.</returns>
		protected virtual bool SynchronizePolygonGeometry(IExternalTableLink atablelink, IDictionary amap, IExternalDatabaseType databaseAccessor,
			IDomainElement apolygon, bool newPolygon, out bool wasElementModified)
		{
			// Returns false when there is nothing to apply: a snapshot-diff row with unchanged
			// geometry, no map entry for an existing polygon, or an empty point set. Returns true
			// whenever geometry data was found, even if the stored rings already matched.
			wasElementModified = false;

			if (m_SyncingSnapshotDiff &&
			    GeometryUnmodifiedInSnapshotDiffRow(databaseAccessor) && !newPolygon)
			{
				return false;
			}

			object polyGeomkey = GetPolygonGeometryKey(atablelink, databaseAccessor, apolygon);
			bool containsPolyGeomKey = amap.Contains(polyGeomkey);
			object data = null;
			if (containsPolyGeomKey)
			{
				data = amap[polyGeomkey];
			}
			else
			{
				// A new polygon with no mapped geometry gets a default shape built from
				// GeometryPoint.Empty. This happens only when the database type does not support
				// implicit pipe topology.
				if (newPolygon && !databaseAccessor.SupportsImplicitPipeTopology)
				{
					data = GeometryPoint.Empty;
				}
			}
			if (data == null)
			{
				return false;
			}

			IEditField polygonField = (IEditField)GetCachedGeometryPolygonField(atablelink.ElementType);

			ArrayList points = null;

			// The map value can be a single point (used to build a default shape), a coordinates
			// list, or a plain ArrayList of GeometryPoint.
			if (data is GeometryPoint)
			{
				points = BuildDefaultPolygonGeometry((GeometryPoint)data);
			}
			else if (data is ModelBuilderCoordinatesList)
			{
				points = new ArrayList();
				points.AddRange(((ModelBuilderCoordinatesList)data).ToGeometryPoint2DArray());
				if(points.Count == 0)
					return false;
			}
			else
			{
				points = (ArrayList)data;
				if (points.Count == 0)
					return false;
			}

			// The polygon is written as a single ring.
			GeometryPoint[][] columns = new GeometryPoint[1][];
			GeometryPoint[] arr;
			// Closes the ring when it is open. For example, A,B,C,D with A≠D becomes A,B,C,D,A,
			// and two points A,B become A,B,A. Inputs with fewer than three points always get the
			// first point appended, even when it already equals the last one.
			if (points.Count < 3 || (GeometryPoint)points[0] != (GeometryPoint)points[points.Count - 1])
			{
				arr = new GeometryPoint[points.Count + 1]; // ring must be closed (NetTopologySuite does validation and throws exception)
				int i = 0;
				foreach (GeometryPoint pt in points)
				{
					arr[i++] = pt;
				}
				arr[i] = arr[0];
			}
			else
			{
				arr = (GeometryPoint[])points.ToArray(typeof(GeometryPoint));
			}
			columns[0] = arr;

			GeometryPoint[][] oldpoints = null;
			if (!newPolygon)
			{
				oldpoints = ((IGeometryPolygonField)polygonField).GetRings(apolygon.Id);
			}

			bool areRingsDifferent = SupportLibrary.IsGeometryDifferent(columns, oldpoints);

			if (areRingsDifferent)
			{
				polygonField.SetValue(apolygon.Id, columns);
				wasElementModified = true;
			}

			return true;
		}

		/// <summary>
		/// Reads the current record's key field. Being virtual, derived synchronizers can key the
		/// geometry map differently. SyncPipe itself always keys elements by the table link's key
		/// field.
		/// </summary>
		protected virtual object GetPipeGeometryKey(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IDomainElement apipe)
		{
			return databaseAccessor.GetFieldValue(atablelink.KeyField);
		}

		protected virtual object GetPolygonGeometryKey(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IDomainElement apolygon)
		{
			return databaseAccessor.GetFieldValue(atablelink.KeyField);
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Looks up the record's polyline by key and passes it through
		/// TransformPointListIfNecessary. Fragmentation is reported only by
		/// HmSpatialExternalDatabaseType accessors; for every other accessor it is false.
		/// </summary>
		protected ModelBuilderCoordinatesList GetPipeGeometry(IExternalTableLink atablelink, GeometryPolylineDictionary amap, IDatabaseRecordAccessor databaseAccessor, IDomainElement apipe, out bool pipeIsFragmented)
		{
			ModelBuilderCoordinatesList retval;
			object key = GetPipeGeometryKey(atablelink, databaseAccessor, apipe);

			if (amap.Contains(key))
			{
				retval = TransformPointListIfNecessary(amap[key]);
			}
			else
			{
				retval = null;
			}

			if (databaseAccessor is HmSpatialExternalDatabaseType)
			{
				pipeIsFragmented = ((HmSpatialExternalDatabaseType)databaseAccessor).GetPipeGeometryIsFragmented(key);
			}
			else
			{
				pipeIsFragmented = false;
			}

			return retval;

		}

		/// <summary>
		/// Gets the pipes from the map for a given element type and GISID.
		/// </summary>
		/// <param name="aelementType"></param>
		/// <param name="alabel"></param>
		/// <returns></returns>
		protected ModelingElementCollection GetPipes(DomainElementType aelementType, string alabel)
		{
			// Returns the pipes indexed under this element type and key value in the pipe map,
			// which SyncPipe updates when it creates a pipe.
			return m_pipemap[aelementType, alabel];
		}

		/// <summary>
		/// Gets the polygons from the map for a given element type and GISID.
		/// </summary>
		/// <param name="aelementType"></param>
		/// <param name="alabel"></param>
		/// <returns></returns>
		protected ModelingElementCollection GetPolygons(DomainElementType aelementType, string alabel)
		{
			return m_polygonmap[aelementType, alabel];
		}

		/// <summary>
		/// Adds a node to the node map or to the standalone node map.
		/// </summary>
		/// <param name="anode"></param>
		/// <param name="domainType"></param>
		protected virtual void AddNodeToMap(IDomainElement anode, int domainType)
		{
			// Node types that are valid pipe endpoints go into m_nodemap, and all other node types
			// go into the standalone map. Both are indexed by the type's internal key field.
			IField field = GetInternalKeyField(domainType);
			if (HmModelBuilderDomainLibrary.IsValidEndpointNodeType(domainType))
			{
				m_nodemap.AddElement(anode, field);
			}
			else
			{
				m_standaloneNodeMap.AddElement(anode, field);
			}
		}

		/// <summary>
		/// Removes a node from the node map or from the standalone node map.
		/// </summary>
		/// <param name="anode"></param>
		/// <param name="domainType"></param>
		protected virtual void RemoveNodeFromMap(IDomainElement anode, int domainType)
		{
			// Removal uses the element's type and Label, and uses the IsValidEndpointNodeType
			// overload that also takes the element.
			if (HmModelBuilderDomainLibrary.IsValidEndpointNodeType(anode, domainType))
			{
				m_nodemap.RemoveElement((DomainElementType)anode.DomainElementTypeID, anode.Label);
			}
			else
			{
				m_standaloneNodeMap.RemoveElement((DomainElementType)anode.DomainElementTypeID, anode.Label);
			}
		}

		/// <summary>
		/// Adds a polygon to the map.
		/// </summary>
		/// <param name="apolygon"></param>
		protected virtual void AddPolygonToMap(IDomainElement apolygon)
		{
			m_polygonmap.AddElement(apolygon, GetInternalKeyField(apolygon.DomainElementTypeID));
		}

		/// <summary>
		/// Removes a polygon from the map.
		/// </summary>
		/// <param name="apolygon"></param>
		protected virtual void RemoveLinkFromMap(IDomainElement apolygon)
		{
			// Removes the element from the polygon map by type and Label.
			m_polygonmap.RemoveElement((DomainElementType)apolygon.DomainElementTypeID, apolygon.Label);
		}

		/// <summary>
		/// Adds a new element key to the collection of new element keys.
		/// </summary>
		/// <param name="key">The key (usually a GISID) to store.</param>
		/// <param name="type"></param>
		protected void AddNewElementKeyToMap(string key, HmEnumExternalTableLinkTypes type)
		{
			// Creates the inner dictionary for a link type on first use. Dictionary.Add throws on
			// a repeated key, so callers check HasElementKeyBeenAddedInThisRun first, as SyncPipe
			// does. The stored value is never read; only the key's presence matters.
			IDictionary<string, object> typedict;
			if (!m_newElementKeyMap.TryGetValue(type, out typedict))
			{
				typedict = new Dictionary<string, object>();
				m_newElementKeyMap.Add(type, typedict);
			}
			typedict.Add(key, this);
		}

		/// <summary>
		/// Determines whether a key has already been used to generate a new element this synchronization run.
		/// </summary>
		/// <param name="key"></param>
		/// <param name="type"></param>
		/// <returns></returns>
		protected bool HasElementKeyBeenAddedInThisRun(string key, HmEnumExternalTableLinkTypes type)
		{
			IDictionary<string, object> typedict;
			if (!m_newElementKeyMap.TryGetValue(type, out typedict))
			{
				return false;
			}
			else
			{
				return typedict.ContainsKey(key);
			}
		}

		/// <summary>
		/// Updates the start and stop node maps for a pipe.
		/// </summary>
		/// <param name="linkType"></param>
		/// <param name="elementID"></param>
		/// <param name="startNodeID"></param>
		/// <param name="stopNodeID"></param>
		protected void UpdateStartAndStopNodeMapsForPipe(int linkType, int elementID,
			int startNodeID, int stopNodeID)
		{
			// Each node id maps to an ArrayList of the pipe ids that start (or stop) there. A pipe
			// is appended once per call, so calling twice for the same pipe lists it twice.
			if (!m_startnodemap.ContainsKey(startNodeID))
			{
				m_startnodemap[startNodeID] = new ArrayList();
			}
			((ArrayList)m_startnodemap[startNodeID]).Add(elementID);

			if (!m_stopnodemap.ContainsKey(stopNodeID))
			{
				m_stopnodemap[stopNodeID] = new ArrayList();
			}
			((ArrayList)m_stopnodemap[stopNodeID]).Add(elementID);
		}

		/// <summary>
		/// Empty in this class. Because it is virtual, a derived synchronizer can supply the
		/// behavior.
		/// </summary>
		protected virtual void AssociateNodeWithRow(IDomainElement aelement, IDatabaseRecordAccessor databaseAccessor)
		{
		}

		/// <summary>
		/// Empty in this class. Because it is virtual, a derived synchronizer can supply the
		/// behavior.
		/// </summary>
		protected virtual void AssociatePolygonWithRow(IDomainElement aelement, IDatabaseRecordAccessor databaseAccessor)
		{
		}

		/// <summary>
		/// Returns the data set's element types that use the given shape type.
		/// </summary>
		protected ArrayList GetElementTypesForShapeType(DomainElementShapeType shapeType)
		{
			return HmModelBuilderDomainLibrary.GetElementTypesForShapeType(shapeType, DataSet);
		}

		#endregion

		#region Synchronization Methods

		/// <summary>
		/// Returns true if any record created, updated, restored or deleted a pipe. On abort it
		/// returns early with whatever result has been gathered so far.
		/// </summary>
		protected virtual bool SynchronizePipes()
		{
			bool result = false;

			IList groupedLinks = ExternalDatabaseLink.GetGroupedExternalTableLinksSelected();
			// Carries the previous pipe link's fully-processed state into the next link's read. It
			// is recalculated after each link's records are synced.
			bool isElementTypeFullyProcessed = true;
			for (int linkIndex = 0; linkIndex < groupedLinks.Count; linkIndex++)
			{
				IExternalTableLink atablelink = (IExternalTableLink)groupedLinks[linkIndex];
				if (ProgressIndicator.IsAborted)
				{
					return result;
				}
				if (!IsTableForPipes(atablelink))
				{
				}
				//skip
				else
				{
					bool hasUnprocessedRecords = false;
					ProgressIndicator.IncrementTask();
					ValidateFieldLinks(atablelink);

					GeometryPolylineDictionary geomap;
					if (ReadSourceDataAndGeometry(atablelink, out geomap, isElementTypeFullyProcessed,
						GetPipeGeometryMap))
					{
						// Records are processed in distance order unless this is the geonetwork
						// synchronizer. Sorting is then dropped again when the geometry map is
						// empty, so the record count comes from the database instead.
						bool shouldSortPipesByDistance = !(this is HmGeonetworkDataSynchronizer);

						SortedList sortedPipesByDistance = null;
						if (shouldSortPipesByDistance)
						{
							sortedPipesByDistance = GetPipesSortedByDistance(geomap);
							shouldSortPipesByDistance = geomap.Count > 0;
						}

						IExternalDatabaseType externalDatabase = ExternalDatabaseLink.ExternalDatabaseType;

						HmClosestMatchingGeometrySearcher spatialJoinSearcher = null;
						if (ExternalDatabaseLink.SyncOptions.SpatialJoin)
						{
							int elementTypeID = (int)atablelink.DomainElementTypeID;
							ModelingElementCollection allelementsinmodel =
								DataSet.DomainElementManager(elementTypeID).Elements();
							IGeometryPolylineField geofield = GetCachedGeometryPipeField(elementTypeID);

							if (shouldSortPipesByDistance)
							{
								spatialJoinSearcher = new HmClosestMatchingGeometrySearcher(
									geofield, allelementsinmodel,
									sortedPipesByDistance, atablelink.KeyField, geomap);
							}
							else
							{
								spatialJoinSearcher = new HmClosestMatchingGeometrySearcher(
									geofield, allelementsinmodel,
									externalDatabase, atablelink.KeyField, geomap);
							}
							// The search matches external features to model pipes within the
							// spatial-join tolerance. Without sorting, it walks the external
							// database, so the record pointer is reset before the record loop
							// below.
							spatialJoinSearcher.Search(ExternalDatabaseLink.SyncOptions.SpatialJoinTolerance);

							//Performed so the external database interator is reset
							externalDatabase.ResetRecordPointer();
						}

						int recordCount = shouldSortPipesByDistance
							? sortedPipesByDistance.Count
							: externalDatabase.GetNumRecords();
						ProgressIndicator.BeginTask(recordCount);

						var bulkLoadResult = UseBulkLoadTechniquesIfNeeded(recordCount);
						switch (bulkLoadResult)
						{
							case ModelBuilderSyncAction.Abort:
								// An abort here takes effect at the top of the first loop
								// iteration, which returns before any record is synced.
								ProgressIndicator.IsAborted = true;
								break;
						}

						for (int rec = 0; rec < recordCount; rec++)
						{
							if (ProgressIndicator.IsAborted)
							{
								return result;
							}
							ProgressIndicator.IncrementStep();

							//Find the link associated with the record, skip record if link does not exist
							if (shouldSortPipesByDistance)
							{
								// The sorted list's values are record keys, and Find positions the
								// database on the matching record.
								object key = sortedPipesByDistance.GetByIndex(rec);

								if (!externalDatabase.Find(key))
								{
									// A key that cannot be found is flagged for the missing-key
									// warning only when no non-blank where clause is active. With
									// a filter, a missing record is expected.
									if (!atablelink.UseWhereClause)
									{
										//for memo records
										hasUnprocessedRecords = true;
									}
									else if (atablelink.WhereClause == null)
									{
										//for memo records
										hasUnprocessedRecords = true;
									}
									else if (atablelink.WhereClause.Trim().Equals(string.Empty))
									{
										//for memo records
										hasUnprocessedRecords = true;
									}
									continue;
								}
								else
								{
									if (spatialJoinSearcher != null)
									{
										// Lets the searcher return the matches for this position
										// in the sorted list.
										spatialJoinSearcher.SortedPipeListIndex = rec;
									}
								}
							}
							else
							{
								externalDatabase.MoveTo(rec);
							}

							SyncElementOperation operation;
							IDictionary<int, bool> elementIDs;
							SyncResult status = SyncPipe(externalDatabase, atablelink, geomap, out operation,
								out elementIDs, spatialJoinSearcher, shouldSortPipesByDistance);

							AddStatusResultForElement(status, atablelink, elementIDs, operation);
							// Only a successful status with a real operation counts as a change.
							// Create failures are added to the unprocessed-records warning.
							if (status == SyncResult.SyncOK && operation != SyncElementOperation.SyncOperationNone)
							{
								result = true;
							}
							else if (status == SyncResult.SyncCreateFail)
							{
								hasUnprocessedRecords = true;
							}
						}

						isElementTypeFullyProcessed =
							IsElementTypeFullyProcessed(groupedLinks, linkIndex);
						// Deleting model elements that had no matching record is attempted only
						// after the last link for this element type. Doing it earlier would remove
						// pipes that a later link still covers.
						if (isElementTypeFullyProcessed && DeleteElementsFromModel(atablelink))
						{
							result = true;
						}

						if (hasUnprocessedRecords)
						{
							AddStatusResult(SyncResult.SyncMissingKeyWarning, atablelink, -1,
								SyncElementOperation.SyncOperationNone, "");
						}

						ProgressIndicator.EndTask();
						CleanCaches(isElementTypeFullyProcessed);
					}
				}
			}
			return result;
		}

		protected IDomainElement CreateNode(IDomainElementManager nodeElementManager, string nodeLabel)
		{
			// The new id is recorded in DomainElementsAdded before any fields are set.
			int nodeid = nodeElementManager.Add();
			DomainElementsAdded.Add(nodeid);
			int typeID = nodeElementManager.DomainElementType().Id;

			// Initialize IsActive field, if needed
			IEditField isActiveField = GetCachedIsActiveNodeField(typeID);
			bool isActiveFieldMapped = GetIsActiveFieldMapped(typeID);
			// IsActive defaults to true only when the field exists and is not mapped. A mapped
			// value is left for the field import.
			if (isActiveField != null && !isActiveFieldMapped)
			{
				SyncFieldInBasic(isActiveField, nodeid, true);
			}

			IDomainElement node = (IDomainElement)(nodeElementManager.Element(nodeid));

			if (node != null)
			{
				IField internalKeyField = GetInternalKeyField(nodeElementManager.DomainElementType().Id);
				if (internalKeyField is IEditField)
				{
					// With the GISID key, the label is registered as a GISID link on the data set.
					// Other editable key fields receive it directly. A null label is not
					// registered as a GISID.
					if (internalKeyField.Name == "HMIModelingElementGISIDs")
					{
						if (nodeLabel != null)
						{
							((IDomainDataSetGISIDLinks)DataSet).AddGISIDToElementID(node.Id, nodeLabel);
						}
					}
					else
					{
						((internalKeyField) as IEditField).SetValue(node.Id, nodeLabel);
					}
					// When the key field is Label itself, the SetValue above has already set it.
					if (internalKeyField.Name != "Label")
					{
						node.Label = nodeLabel; //sets just the label no matter what
					}
				}
				else
				{
					node.Label = nodeLabel; //sets just the label no matter what
				}
			}
			return node;
		}

		protected bool IsFirstGISIDForElement(int elementId, string gisID)
		{
			// An element with exactly one GISID returns true without comparing. Otherwise the
			// result depends on the order of GetGISIDsForElementID. For example, with GISIDs
			// ["P1","P2"], "P1" is first and "P2" is not.
			var gisIdCount = (int) GISIDCountField.GetValue(elementId);
			if (gisIdCount == 1)
			{
				return true;
			}

			var gisIDs = ((IDomainDataSetGISIDLinks)DataSet).GetGISIDsForElementID(elementId);
			if (gisIDs.Count == 0)
			{
				// Shouldn't happen, can't call this method for non-existent features
				return false;
			}

			return gisIDs[0] == gisID;
		}

		#region SyncPipe...

		/// <summary>
		/// Synchronizes a record to a pipe without a spatial join searcher.
		/// </summary>
		/// <param name="databaseAccessor"></param>
		/// <param name="tableLink"></param>
		/// <param name="geomap"></param>
		/// <param name="operation"></param>
		/// <param name="elementIDs"></param>
		/// <returns></returns>
		protected virtual SyncResult SyncPipe(IDatabaseRecordAccessor databaseAccessor,
			IExternalTableLink tableLink, GeometryPolylineDictionary geomap,
			out SyncElementOperation operation, out IDictionary<int, bool> elementIDs)
		{
			// Equivalent to the full overload with no spatial-join searcher and unsorted
			// processing.
			return SyncPipe(databaseAccessor, tableLink, geomap, out operation, out elementIDs, null, false);
		}

		/// <summary>
		/// For a given record in an external database, synchronizes that record to an element in the model.
		/// </summary>
		/// <param name="databaseAccessor"></param>
		/// <param name="tableLink"></param>
		/// <param name="geomap">Map of any geometry data obtained from a shapefile</param>
		/// <param name="operation"></param>
		/// <param name="elementIDs"></param>
		/// <param name="searcher"></param>
		/// <param name="shouldProcessPipesSortedByDistance"></param>
		/// <returns></returns>
		protected virtual SyncResult SyncPipe(IDatabaseRecordAccessor databaseAccessor,
			IExternalTableLink tableLink, GeometryPolylineDictionary geomap,
			out SyncElementOperation operation, out IDictionary<int, bool> elementIDs,
			HmClosestMatchingGeometrySearcher searcher,
			bool shouldProcessPipesSortedByDistance)
		{
			IDomainElement aelement = null;
			SyncResult result = SyncResult.SyncOK;
			elementIDs = new Dictionary<int, bool>(1);

			operation = SyncElementOperation.SyncOperationNone;
			// The key is read from the link's external database cursor, not from the
			// databaseAccessor argument.
			object key = ExternalDatabaseLink.ExternalDatabaseType.GetFieldValue(tableLink.KeyField);

			string databaseKeyString = key.ToString(); //conversion to native C# string for *much* faster hashtable lookups

			// An empty key returns before the key is recorded for this run.
			if (databaseKeyString.Length == 0)
			{
				return SyncResult.SyncMissingKey;
			}

			if (HasElementKeyBeenAddedInThisRun(databaseKeyString, HmEnumExternalTableLinkTypes.Polyline))
			{
				// A repeated key is not rejected. The record is still processed, and this status
				// is returned at the end unless a later step replaces it.
				result = SyncResult.SyncDuplicateKeyFound;
			}
			else
			{
				AddNewElementKeyToMap(databaseKeyString, HmEnumExternalTableLinkTypes.Polyline);
			}

			ModelingElementCollection elements = GetPipes(tableLink.DomainElementTypeID, databaseKeyString);

			// If we're in selection set mode then make sure the ids in question were in the selection set.  If not then just return as if we found no ids.
			if (m_selectionSetIdsDict != null)
			{
				ModelingElementCollection selectElements = new ModelingElementCollection();
				if (elements != null)
				{
					foreach (IModelingElement element in elements)
					{
						if (m_selectionSetIdsDict.Contains(element.Id))
						{
							selectElements.Add(element);
						}
					}
				}
				if (selectElements.Count == 0)
				{
					return SyncResult.SyncOK;
				}
				else
				{
					elements = selectElements;
				}
			}

			// A snapshot-diff row that ProcessSnapshotDiffRow fully handles ends the record here.
			if (ProcessSnapshotDiffRow(databaseAccessor, elements))
			{
				return SyncResult.SyncOK;
			}

			// With a searcher, the spatial matches replace the elements found by key, including
			// when there are no matches.
			if(searcher != null)
			{
				ModelingElementCollection closestMatchingElements;
				if(shouldProcessPipesSortedByDistance)
				{
					closestMatchingElements = searcher.MatchingSortedPipesInModel();
				}
				else
				{
					closestMatchingElements = searcher.MatchingElementsInModel(databaseAccessor);
				}

				elements = closestMatchingElements;
			}

			int startNodeId = -1;
			int stopNodeId = -1;
			string alabel = null;
			string alabel2 = null;
			bool changedTypes = false;
			PipeTopologyStatusType setupTopologyBefore = PipeTopologyStatusType.False;

			// In GISID mode, a key that was deleted earlier is skipped unless recreating is
			// allowed. If it is allowed, the old elements are restored rather than a new pipe
			// being created, and restored elements count as added.
			if (ExternalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs")
			{
				if (elements == null || elements.Count == 0)
				{
					bool bIsDeletedGISID = IsDeletedGISID(databaseKeyString);
					if (!ExternalDatabaseLink.SyncOptions.RecreateDeletedGISIDs && bIsDeletedGISID)
					{
						return SyncResult.SyncCreateSkippedDueToDeletedGISID;
					}
					
					if(bIsDeletedGISID)
					{
						elements = RestoreDeletedElements(databaseKeyString, (int) tableLink.DomainElementTypeID);
						if (elements.Count > 0)
						{
							changedTypes = true;
							operation = SyncElementOperation.SyncOperationRestored;
							foreach (IModelingElement element in elements)
							{
								IDomainElement blah = (IDomainElement)element;
								DomainElementsAdded.Add(blah.Id);
							}
						}
					}
				}
			}

			if (elements == null || elements.Count == 0)
			{ //create new pipe

				// Declining the add prompt yields a statistics-only failure.
				if (!ShouldAddRecord(GetAddElementPrompt(databaseKeyString, tableLink)))
				{
					return SyncResult.SyncCreateFailStatisticsOnly;
				}
				try
				{
					// The link is created with both node ids at -1. GetPipeTopology then fills in
					// the real start and stop ids and labels.
					aelement = CreateLink(databaseKeyString, startNodeId, stopNodeId, tableLink.DomainElementTypeID);
					elementIDs[aelement.Id] = true;
					changedTypes = true;

					// note:if failure the element is deleted <<<<<

					setupTopologyBefore = GetPipeTopology(geomap, tableLink, ExternalDatabaseLink.ExternalDatabaseType,
						aelement, ref startNodeId, ref stopNodeId, ref alabel, ref alabel2,
						ExternalDatabaseLink.SpatialOptions.ShouldCreateMissingTopologyNode, false);
					// A new pipe without valid topology, or with both ends on the same node, is
					// removed again before the failure status is returned.
					if (setupTopologyBefore == PipeTopologyStatusType.False || setupTopologyBefore == PipeTopologyStatusType.SameEndpoints)
					{
						this.RemoveLinkElement(aelement);
						if (setupTopologyBefore == PipeTopologyStatusType.SameEndpoints)
						{
							return SyncResult.SyncCreateFailSameEndPoints;
						}
						return SyncResult.SyncMissingTopologyCreate;
					}

				}
				catch
				{
					// Any exception during creation or topology setup is reported as a create
					// failure.
					return SyncResult.SyncPipeCreateFail;
				}

				if (aelement != null)
				{
					operation = SyncElementOperation.SyncOperationCreated;
					m_pipemap.AddElement(aelement, tableLink.InternalKeyField);

					if (elements == null || elements.Count == 0)
					{
						if (searcher != null)
						{
							elements = new ModelingElementCollection(1);
							elements.Add(aelement);
						}
						else
						{
							// Re-querying the pipe map now finds the pipe that was just added
							// above. With a searcher, the new element is used directly.
							elements = GetPipes(tableLink.DomainElementTypeID, databaseKeyString);
						}
					}

					// The downstream map links the start node to the new pipe.
					UpdateImplicitDownstreamLinkIDMap(startNodeId, aelement.Id);
				}
			}
			else
			{ //update the pipes

				// Every matched element is marked as processed so that the later deletion pass
				// keeps it. elementIDs starts as changedTypes, which is true only for restored
				// elements.
				foreach (IModelingElement element in elements)
				{
					IDomainElement blah = (IDomainElement)element;
					elementIDs[blah.Id] = changedTypes;
					MarkElementRecordProcessed(blah.Id);
				}

				aelement = (IDomainElement)elements[0];
				// Topology is set only for a one-to-one match. That means a single element, and in
				// GISID mode an element that has exactly one GISID. Other cases go to the
				// many-to-one or one-to-many handlers.
				if (elements.Count == 1
					&& (ExternalDatabaseLink.SyncOptions.InternalKeyField != "HMIModelingElementGISIDs"
						|| ((int) GISIDCountField.GetValue(aelement.Id)) == 1))
				{
					setupTopologyBefore = GetPipeTopology(geomap, tableLink, ExternalDatabaseLink.ExternalDatabaseType,
						aelement, ref startNodeId, ref stopNodeId, ref alabel, ref alabel2,
						ExternalDatabaseLink.SpatialOptions.ShouldCreateMissingTopologyNode, false);

					if (!changedTypes)
					{
						operation = SyncElementOperation.SyncOperationUpdated;
					}

					switch (setupTopologyBefore)
					{
						// Missing topology or same endpoints only sets a failure status and falls
						// through to the field update. No status is set when either endpoint field
						// is mapped to None.
						case PipeTopologyStatusType.False:
						case PipeTopologyStatusType.SameEndpoints:
							{
								if (setupTopologyBefore == PipeTopologyStatusType.SameEndpoints)
								{
									result = SyncResult.SyncUpdateFailSameEndPoints;
								}
								else if (HmExternalDatabaseLibrary.IsNoneField(tableLink.ElementTypeDefinition.StartField) ||
										 HmExternalDatabaseLibrary.IsNoneField(tableLink.ElementTypeDefinition.StopField))
								{
									// It's okay to not assign topology if we have fields mapped to None
								}
								else
								{
									result = SyncResult.SyncMissingTopologyUpdate;
								}
							}
							break;
						default:
							{
								bool okayToUpdateRecord;
								bool setTopology;
								try
								{
									// okayToUpdateRecord marks the element as changed. An
									// exception, or SetTopology returning false, ends the record
									// with no operation and skips both the field and geometry
									// sync.
									setTopology = SetTopology(aelement, aelement.DomainElementTypeID,
										startNodeId, stopNodeId, out okayToUpdateRecord);
									if (okayToUpdateRecord)
									{
										elementIDs[aelement.Id] = true;
									}

								}
								catch
								{
									setTopology = false;
									result = SyncResult.SyncPipeUpdateFail; //invalid from end is also handled
								}
								if (setTopology)
								{ // maintain the downstream id map

									UpdateImplicitDownstreamLinkIDMap(startNodeId, aelement.Id);
								}
								else
								{
									operation = SyncElementOperation.SyncOperationNone;
									return result;
								}
							}
							break;
					}
				}
				else
				{
					int numGisIDs = ((IDomainDataSetGISIDLinks)DataSet).GetGISIDsForElementID(aelement.Id).Count;
					// When the element carries several GISIDs, many records feed one pipe.
					// Otherwise several pipes share this one key.
					if (numGisIDs > 1)
					{
						// Many-to-one mapping
						result = SyncManyToOneMappings(geomap, tableLink, ExternalDatabaseLink.ExternalDatabaseType,
							aelement, ref startNodeId, ref stopNodeId, ref alabel, ref alabel2,
							ExternalDatabaseLink.SpatialOptions.ShouldCreateMissingTopologyNode, out operation, out elementIDs);
					}
					else
					{
						// One-to-many mapping
						result = SyncOneToManyMappings(geomap, tableLink, ExternalDatabaseLink.ExternalDatabaseType,
							aelement, ref startNodeId, ref stopNodeId, ref alabel, ref alabel2,
							ExternalDatabaseLink.SpatialOptions.ShouldCreateMissingTopologyNode, out operation, out elementIDs);
					}
				}
			}


			if (aelement != null)
			{ //update the fields

				// Fields are synced for new or restored elements when adding is enabled, or for
				// any element when updating is enabled.
				if ((ExternalDatabaseLink.SyncOptions.AddElements && changedTypes) ||
					ExternalDatabaseLink.SyncOptions.UpdateElements)
				{

					bool isGISIDsField =
						ExternalDatabaseLink.SyncOptions.InternalKeyField ==
						"HMIModelingElementGISIDs";
					
					// One record driving several pipes is cascaded only in GISID mode with the
					// cascade option set. Otherwise the record is skipped.
					if(elements.Count > 1)
					{
						if(!(isGISIDsField && ExternalDatabaseLink.SyncOptions.CascadeUpdatesOnOneToManyMappings))
						{
							return SyncResult.SyncSkippedCascadeOneToManyMappingsDisabled;
						}
					}

					foreach (IModelingElement element in elements)
					{
						IDomainElement currentElement = (IDomainElement)element;
						if (changedTypes)
						{
							ShouldUpdateRecordAnswersMap[currentElement.Id] = true;
						}

						// In GISID mode, only the element's first GISID supplies field values.
						// This stops a pipe fed by several records from taking values from each of
						// them in turn.
						if (!isGISIDsField || IsFirstGISIDForElement(currentElement.Id, databaseKeyString))
						{
							bool changed;
							SyncFieldLinksIn(tableLink, ExternalDatabaseLink.ExternalDatabaseType, databaseKeyString, currentElement.Id, out changed);
							if (changed && !changedTypes)
							{
								operation = SyncElementOperation.SyncOperationUpdated;
								DomainElementsModified.Add(currentElement.Id);
								elementIDs[currentElement.Id] = true;
							}
						}

					}

				// check if the aelement is a link then update geometry control points
				// updating prematurely (before setTopologyAfter) causes problems
				if (elements.Count == 1
					&& (ExternalDatabaseLink.SyncOptions.InternalKeyField != "HMIModelingElementGISIDs"
						|| ((int) GISIDCountField.GetValue(aelement.Id)) == 1))
				{
					// Geometry is synced after topology and fields, for the same one-to-one case
					// as topology. A pipe counts as new only when this record created it.
					bool wasMod;
					SynchronizePipeGeometry(tableLink, geomap, ExternalDatabaseLink.ExternalDatabaseType,
						aelement, operation == SyncElementOperation.SyncOperationCreated, out wasMod);
					if (wasMod)
					{
						elementIDs[aelement.Id] = true;

						if (!changedTypes)
						{
							operation = SyncElementOperation.SyncOperationUpdated;
							// The field loop may already have added this id as the last entry in
							// the list. Checking only the last entry avoids adding it twice in a
							// row.
							if (DomainElementsModified.Count == 0 ||
								DomainElementsModified[DomainElementsModified.Count - 1] !=
								aelement.Id)
							{
								// In cases where we're updating a pipe and some fields,
								// we've already added this element's id to DomainElementsModified
								// during field updates, so this is a check.
								DomainElementsModified.Add(aelement.Id);
							}
						}
					}

				}
				}
				else
				{
					// When neither adding nor updating applies, the record is reported as making
					// no change.
					operation = SyncElementOperation.SyncOperationNone;
				}
			}

			return result;
		}

		#endregion

		#endregion
		#endregion
	}
}
