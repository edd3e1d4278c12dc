using System;
using System.Collections;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.ModelBuilder.Support;
using Syrofen.ModelBuilder.Domain;



namespace Syrofen.ModelBuilder
 {

	#region HmGeodatabaseDataSynchronizer object

	/// <summary>
	/// Synchronizes data in a geodatabase with a model.
	/// </summary>
	public class HmGeodatabaseDataSynchronizer : HmDataSynchronizer
	{
        #region Fields
        /// <summary>
        /// Built lazily by SpatialLocator from every valid endpoint node type, then kept up to date
        /// as nodes are added.
        /// </summary>
        private HmSpatialNodeLocator			m_locator;
        #endregion

        #region Constructor
        /// <summary>Initializes a geodatabase sychronizer.</summary>
        /// <param name="aexdblink">The external database link whose data is to be synchronized.</param>
		public HmGeodatabaseDataSynchronizer(IExternalDatabaseLink aexdblink) : base(aexdblink)
		{
		}
        #endregion

        #region Methods
		#region Node Functions

		protected override void AddNodeToMap(IDomainElement anode, int domainType)
		{
			base.AddNodeToMap(anode, domainType);
			// Nodes are added only once the locator exists. Before that, the first SpatialLocator
			// access loads every node from the managers anyway, so nothing is missed.
			if (m_locator != null)
				SpatialLocator.AddNode(anode);
		}

        /// <summary>
        /// Gets the node geometry key.
        /// </summary>
        /// <param name="atablelink">The atablelink.</param>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="anode">The anode.</param>
        protected override object GetNodeGeometryKey(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IDomainElement anode)
		{
			// external ID for Geodatabase table links represents an ObjectID, which
			// is a LONG INT field in Access, or an INT in SQL Server
			return databaseAccessor.GetFieldValue(atablelink.GeometryKeyField);
		}

		#endregion

		#region Pipe Functions

		// returns an objectID or 'glue' id for a pipe
		/// <summary>
		/// Gets the pipe geometry key.
		/// </summary>
		/// <param name="atablelink">The atablelink.</param>
		/// <param name="databaseAccessor">The database accessor.</param>
		/// <param name="apipe">The apipe.</param>
		protected override object GetPipeGeometryKey(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IDomainElement apipe)
		{
			return databaseAccessor.GetFieldValue(atablelink.GeometryKeyField);
		}


		#endregion

		#region Polygon Methods

		/// <summary>
		/// Gets the polygon geometry key.
		/// </summary>
		/// <param name="atablelink">The atablelink.</param>
		/// <param name="databaseAccessor">The database accessor.</param>
		/// <param name="apolygon">The apolygon.</param>
		protected override object GetPolygonGeometryKey(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, 
			IDomainElement apolygon)
		{
			return databaseAccessor.GetFieldValue(atablelink.GeometryKeyField);
		}
		
		#endregion

		#region Topology Methods

        /// <summary>
        /// Gets the pipe topology.
        /// </summary>
        /// <param name="ageomap">The ageomap.</param>
        /// <param name="atablelink">The atablelink.</param>
        /// <param name="databaseAccessor">The database accessor.</param>
        /// <param name="apipe">The apipe.</param>
        /// <param name="astartid">The astartid.</param>
        /// <param name="astopid">The astopid.</param>
        /// <param name="astartlabel">The astartlabel.</param>
        /// <param name="astoplabel">The astoplabel.</param>
        /// <param name="shouldCreateNodes">if set to <c>true</c> [should create nodes].</param>
        /// <param name="isOneToMany">if set to <c>true</c> [is one to many].</param>
        protected override PipeTopologyStatusType GetPipeTopology(GeometryPolylineDictionary ageomap, IExternalTableLink atablelink,
			IDatabaseRecordAccessor databaseAccessor, IDomainElement apipe, 
			ref int astartid, ref int astopid, 
			ref string astartlabel, ref string astoplabel,
			bool shouldCreateNodes, bool isOneToMany)
		{
			string typeName = HmModelBuilderDomainLibrary.GetDomainTypeName(atablelink.DomainElementTypeID);

			// The base lookup is always called with node creation turned off. Any missing end
			// nodes are created below, after the spatial search has had a chance.
			PipeTopologyStatusType retVal = base.GetPipeTopology(ageomap, atablelink, databaseAccessor, apipe,
				ref astartid, ref astopid, ref astartlabel, ref astoplabel, false, isOneToMany);

			// found both nodes or nodes are same
			if (retVal == PipeTopologyStatusType.True || retVal == PipeTopologyStatusType.SameEndpoints)
			{
				return retVal;
			}

			// no fields given in the table record, should we set spatially
			// add case b/c our topology rules require a Pipe to have 2 topology nodes -->
			// can't just set one node here, the pipe wouldn't work

			// e.g. if a given table link doesn't contain information about start / stop nodes
			// we check to see if the user has set spatial links AND has told us to create the
			// otherwise missing node

			// if the user said no spatial links at all, don't even bother looking for this information
			// below
			if (!ExternalDatabaseLink.SpatialOptions.ShouldEstablishConnectivitySpatially && 
				!ExternalDatabaseLink.SpatialOptions.ShouldCreateMissingTopologyNode)
			{
				return PipeTopologyStatusType.False;
			}

			// Bug #2047 - provided you're not creating nodes, not sure what the point is in spatially
			// locating nodes if one of the defs. has one node referenced via fields, but it's still causing
			// problems in some cases (which we don't want to make any overriding decisions about to avoid
			// bugs in other areas of the app)
			if (!ExternalDatabaseLink.SpatialOptions.ShouldEstablishConnectivitySpatially)
			{
				// Without spatial connectivity, a missing node is created only when both start and
				// stop fields are mapped. If either one is none, the pipe gets no topology.
				if (HmExternalDatabaseLibrary.IsNoneField(atablelink.ElementTypeDefinition.StartField) || 
					HmExternalDatabaseLibrary.IsNoneField(atablelink.ElementTypeDefinition.StopField))
				{
					return PipeTopologyStatusType.False;
				}
			}

			// if we don't create the node, don't bother to find the nodes at the endpoints
			bool isPath;
			ModelBuilderCoordinatesList polylineGeometry = GetPipeGeometry(atablelink, ageomap, ExternalDatabaseLink.ExternalDatabaseType, 
				apipe, out isPath);
			// Without a geometry there is no end point to search from or to create a node at.
			if(polylineGeometry == null)
			{
				AddStatusResult(SyncResult.SyncUnableToLocateGeometry, atablelink, apipe.Id, SyncElementOperation.SyncOperationNone, apipe.Label);
				return PipeTopologyStatusType.False;
			}

			// The search tolerance is given in feet.
			double tolerance = ExternalDatabaseLink.SpatialOptions.ToleranceInFeet;

			// has to be def'd outside start / stop it's used for both topology choices
			DomainElementType defaultNodeTypeID = GetDefaultNodeElementType((DomainElementType)apipe.DomainElementTypeID);
			IDomainElementManager nodeEM = DataSet.DomainElementManager((int)defaultNodeTypeID);
			bool isAddingDefaultStartNode = false;
			bool isAddingDefaultStopNode = false;

			if (astartid == -1)
			{
				ModelBuilderCoordinates pt = polylineGeometry[0];
				IDomainElement snapResultNode = null;

				IEditField connectionField = (IEditField) DataSet.DomainElementManager(atablelink.ElementType)
					                                                                   .DomainElementField("HMITopologyStartNodeID",
					                                                                                       "HMIDataSetTopology");


				// When syncing on GIS IDs, the start node already stored on the pipe is reused,
				// but only if it still exists, is a domain element and has GIS IDs.
				if (ExternalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs")
				{
					object startConnectionValue = connectionField.GetValue(apipe.Id);
					if (startConnectionValue is int)
					{
						int gisid = (int)startConnectionValue;
						if (DataSet.Exists(gisid) && DataSet.ModelingElementType(gisid) == ModelingElementType.DomainElement)
						{
							IList gisids = ((IDomainDataSetGISIDLinks) DataSet).GetGISIDsForElementID(gisid);
							if (gisids.Count > 0)
							{
								snapResultNode = DataSet.DomainElementManager(DataSet.DomainElementTypeID(gisid)).Element(gisid) as IDomainElement;
							}
						}
					}
				}

				IGeometryPolylineField polylineGeometryField = GetCachedGeometryPipeField(atablelink.ElementType);
				GeometryPoint[] shapepoints = polylineGeometryField.GetPoints(apipe.Id);

				IDomainElement spatialNode;
				// One-to-many records take the end point from the stored shape points of the model
				// pipe. Other records use the first vertex of the geometry read from the source.
				if (isOneToMany)
				{
					// The stop id is passed in so the search can rule out the opposite end node.
					// The not-found warning is added only when no stored node was recovered above.
					spatialNode = LookForNodeInTolerance(shapepoints[0], tolerance, astopid, atablelink, apipe, true, snapResultNode == null);
				}
				else
				{
					spatialNode = LookForNodeInTolerance(pt.ToPoint2D(), tolerance, astopid, atablelink, apipe, true, snapResultNode == null);
				}

				// A node found within tolerance overrides the node recovered from the stored GIS
				// ID.
				if (spatialNode != null)
					snapResultNode = spatialNode;

				//if both LookForNodeInTolerance & Above ID from control failed 
				if (snapResultNode != null)
				{
					astartid = snapResultNode.Id;
					connectionField.SetValue(apipe.Id, astartid);
				}
				else
				{
					// otherwise - create a new one
					if (ShouldCreateNodeEndpoint(shouldCreateNodes, astartlabel, apipe, true))
					{
						ModelBuilderCoordinates newCoords = 
							isOneToMany ? new ModelBuilderCoordinates(shapepoints[0]) : pt;

						CreateNodeOfDefaultTypeAtPoint(newCoords, nodeEM, ref astartid, ref astartlabel, atablelink.ElementTypeDefinition.MissingNodeFeatureDefinition);
						// A node id of 0 or less means the node was not created. The pipe's start
						// field is then left unchanged, and the failure is reported.
						if (astartid > 0)
						{
							connectionField.SetValue(apipe.Id, astartid);
							isAddingDefaultStartNode = true;
						}
						else
						{
							AddStatusResult(SyncResult.SyncUnableToCreateDefaultStartNode, atablelink, apipe.Id, 
								SyncElementOperation.SyncOperationNone, apipe.Label, astartlabel);
						}
					}
				}
			}
			else
			{
				// The start id was already resolved, so it is written to the pipe's start node
				// field.
				IEditField connectionField = (IEditField) DataSet.DomainElementManager(atablelink.ElementType)
					.DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");

                connectionField.SetValue(apipe.Id, astartid);
			}

			if (astopid == -1)
			{
				ModelBuilderCoordinates pt = polylineGeometry[polylineGeometry.Count - 1];
				IDomainElement snapResultNode = null;

				IEditField connectionField = (IEditField) DataSet.DomainElementManager(atablelink.ElementType)
					.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

				if (ExternalDatabaseLink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs")
				{
					object stopConnectionValue = connectionField.GetValue(apipe.Id);
					if (stopConnectionValue is int)
					{
						int gisid = (int)stopConnectionValue;
						if (DataSet.Exists(gisid) && DataSet.ModelingElementType(gisid) == ModelingElementType.DomainElement)
						{
							IList gisids = ((IDomainDataSetGISIDLinks) DataSet).GetGISIDsForElementID(gisid);
							if (gisids.Count > 0)
							{
								snapResultNode = DataSet.DomainElementManager(DataSet.DomainElementTypeID(gisid)).Element(gisid) as IDomainElement;
							}
						}
					}
				}

				// The stop end mirrors the start end, using the last vertex or shape point and
				// checking against the start id.
				IGeometryPolylineField polylineGeometryField = GetCachedGeometryPipeField(atablelink.ElementType);
				GeometryPoint[] shapepoints = polylineGeometryField.GetPoints(apipe.Id);
				IDomainElement spatialNode;
				if (isOneToMany)
				{
					spatialNode = LookForNodeInTolerance(shapepoints[shapepoints.Length - 1], tolerance, astartid, atablelink, apipe, false, snapResultNode == null);
				}
				else
				{
					spatialNode = LookForNodeInTolerance(pt.ToPoint2D(), tolerance, astartid, atablelink, apipe, false, snapResultNode == null);
				}

				if (spatialNode != null)
					snapResultNode = spatialNode;

				if (snapResultNode != null)
				{
					astopid = snapResultNode.Id;
					connectionField.SetValue(apipe.Id, astopid);
				}
				else
				{
					if (ShouldCreateNodeEndpoint(shouldCreateNodes, astoplabel, apipe, false))
					{
						ModelBuilderCoordinates newCoords = 
							isOneToMany ? new ModelBuilderCoordinates(shapepoints[shapepoints.Length - 1]) : pt;

						CreateNodeOfDefaultTypeAtPoint(newCoords, nodeEM, ref astopid, ref astoplabel, atablelink.ElementTypeDefinition.MissingNodeFeatureDefinition);
						if (astopid > 0)
						{
							connectionField.SetValue(apipe.Id, astopid);
							isAddingDefaultStopNode = true;
						}
						else
						{
							AddStatusResult(SyncResult.SyncUnableToCreateDefaultStopNode, atablelink, apipe.Id, 
								SyncElementOperation.SyncOperationNone, apipe.Label, astoplabel);
						}
					}
					else
					{
						// if we're not creating spacial links and we've already added a default node
						// it's not valid so we need to remove it
						if (isAddingDefaultStartNode)
						{
							// astartid still holds the deleted node's id, so the final status
							// check reports True, not False.
							nodeEM.Delete(astartid);
							isAddingDefaultStartNode = false;
						}
					}
				}
			}
			else
			{
				IEditField connectionField = (IEditField) DataSet.DomainElementManager(atablelink.ElementType)
					.DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");

                connectionField.SetValue(apipe.Id, astopid);
			}

			PipeTopologyStatusType status = PipeTopologyStatusType.False;
			// The status is Created when either end node was created in this call. It is True when
			// both ends were found, and False when either end is still missing.
			if (astartid != -1 && astopid != -1)
			{
				status = PipeTopologyStatusType.True;
				if (isAddingDefaultStartNode)
				{
					AddStatusResult(SyncResult.SyncCreateDefaultStartNode, atablelink, apipe.Id, 
						SyncElementOperation.SyncOperationNone, apipe.Label, astartlabel);
					status = PipeTopologyStatusType.Created;
				}

				if (isAddingDefaultStopNode)
				{
					AddStatusResult(SyncResult.SyncCreateDefaultStopNode, atablelink, apipe.Id, 
						SyncElementOperation.SyncOperationNone, apipe.Label, astoplabel);
					status = PipeTopologyStatusType.Created;
				}
			}

			return status;
		}

        /// <summary>
        /// Determines whether [should create node endpoint] [the specified should create nodes].
        /// </summary>
        /// <param name="shouldCreateNodes">if set to <c>true</c> [should create nodes].</param>
        /// <param name="nodeLabelFromDataSource">The node label from data source.</param>
        /// <param name="link">The link.</param>
        /// <param name="isStartNode">if set to <c>true</c> [is start node].</param>
        /// <returns>
        /// 	<c>true</c> if [should create node endpoint] [the specified should create nodes]; otherwise, <c>false</c>.
        /// </returns>
        protected override bool ShouldCreateNodeEndpoint(bool shouldCreateNodes, string nodeLabelFromDataSource, IDomainElement link, bool isStartNode)
		{
			bool retVal = base.ShouldCreateNodeEndpoint(shouldCreateNodes, nodeLabelFromDataSource, link, isStartNode);
			if(!retVal && shouldCreateNodes)
			{
				// When the caller allows node creation, enabling spatial connectivity alone is
				// enough to create the missing end, even if the base rule refuses.
				retVal = ExternalDatabaseLink.SpatialOptions.ShouldEstablishConnectivitySpatially;
			}
			return retVal;
		}
	
        /// <summary>
        /// Creates the node of default type at point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="nodeElementManager">The node element manager.</param>
        /// <param name="nodeId">The node id.</param>
        /// <param name="nodeLabel">The node label.</param>
        /// <param name="featureDefinition">The feature definition.</param>
        protected override void CreateNodeOfDefaultTypeAtPoint(IModelBuilderCoordinates point, IDomainElementManager nodeElementManager, 
			ref int nodeId, ref string nodeLabel, string featureDefinition)
		{
			// if we aren't using ModelingElementGISIDs to sync nodes on, we should generate a new ID
			if (ExternalDatabaseLink.SyncOptions.InternalKeyField != "HMIModelingElementGISIDs")
			{
				if (nodeLabel == null || nodeLabel.Length <= 0)
				{
					nodeLabel = NextUniqueNodeLabel(nodeElementManager.DomainElementType().Id);
				}
			}
			
			base.CreateNodeOfDefaultTypeAtPoint(point, nodeElementManager, ref nodeId, ref nodeLabel, featureDefinition);
		}
	
		private IDomainElement LookForNodeInTolerance(GeometryPoint apoint, double atolerance, int aopposeiteEndpoint,
			IExternalTableLink atablelink, IDomainElement apipe, 
			bool isStartNode, bool addWarningIfNotFound)
		{
			IDomainElement retVal = null;

            if (ExternalDatabaseLink.SpatialOptions.ShouldEstablishConnectivitySpatially)
            {
                retVal = SpatialLocator.ClosestNodeTo(apoint.X, apoint.Y, atolerance, aopposeiteEndpoint);
                // The non-short-circuit & is harmless here, because both sides are plain booleans.
                if (retVal == null & addWarningIfNotFound)
                {
                    SyncResult msg = isStartNode ? SyncResult.SyncNoStartNodeWithinTolerance : SyncResult.SyncNoStopNodeWithinTolerance;
                    AddStatusResult(msg, atablelink, apipe.Id, SyncElementOperation.SyncOperationNone, apipe.Label);
                }
            }
			
			return retVal;
		}

        /// <summary>
        /// Adds the nodes from manager to spatial locator.
        /// </summary>
        /// <param name="domainElementType">Type of the domain element.</param>
		private void AddNodesFromManagerToSpatialLocator(int domainElementType)
		{
			IDomainElementManager nodeManager = DataSet.DomainElementManager(domainElementType);
			foreach (IModelingElement node in nodeManager.Elements())
			{
				IDomainElement el = (IDomainElement) node;
				m_locator.AddNode(el);
			}
		}
		#endregion

        #region Properties
		#region Spatial Locator Property
        /// <summary>
        /// Gets the spatial locator.
        /// </summary>
        /// <value>The spatial locator.</value>
        private HmSpatialNodeLocator SpatialLocator
		{
			get
			{
				if (m_locator == null)
				{
					// The first access scans every valid endpoint node type in the data set, so
					// its cost grows with the number of nodes.
					m_locator = new HmSpatialNodeLocator(ExternalDatabaseLink.SpatialOptions.CoordinateUnit);
					ArrayList validNodeTypes = HmModelBuilderDomainLibrary.GetValidEndpointNodeTypes(DataSet);
					foreach (DomainElementType type in validNodeTypes)
					{
						AddNodesFromManagerToSpatialLocator((int)type);
					}
				}
				return m_locator;
			}
		}

		#endregion
		#endregion
		#endregion
    }
    #endregion
}
