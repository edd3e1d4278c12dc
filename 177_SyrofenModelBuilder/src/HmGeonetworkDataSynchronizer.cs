/*
 * Synchronizes model elements in from a geometric network, taking pipe end nodes from network
 * connectivity rather than from start and stop fields. As each node is associated with its row,
 * the node's network element ID (EID) is recorded against its domain element Id. GetPipeTopology
 * later asks the network for a pipe's from and to junction EIDs and looks them up in that map.
 * Pipe geometry for all edges is loaded at most once, in SynchronizePipes, from the database type.
 * It is keyed by EID, the same key GetPipeGeometryKey returns for each pipe row.
 */
using System.Collections;
using System.Windows.Forms;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using ESRI.ArcGIS.Geodatabase;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.ModelBuilder.Support;

namespace Syrofen.ModelBuilder
{
	/// <summary>
	/// Summary description for HmGeonetworkDataSynchronizer.
	/// </summary>
	public class HmGeonetworkDataSynchronizer : HmGeodatabaseDataSynchronizer
	{
		/// <summary>
		/// Opened on first use by the Network property and reused afterwards.
		/// </summary>
		private IGeometricNetwork           m_geonetwork = null;
		/// <summary>
		/// Edge EID to polyline points; null until SynchronizePipes loads it, and not reloaded once
		/// set.
		/// </summary>
		private GeometryPolylineDictionary  m_pipeGeometryMap=null;

		/// <summary>
		/// Junction EID to domain element Id, filled by AssociateNodeWithRow; a later node with the
		/// same EID overwrites the earlier entry.
		/// </summary>
		private Hashtable                     m_nodeeidmap = new Hashtable();

		public HmGeonetworkDataSynchronizer(IExternalDatabaseLink aexdblink) : base(aexdblink)
		{
		}

        /// <summary>
        /// Geometry lookups use the row's EID column, matching the EID keys of the map gathered
        /// from the network.
        /// </summary>
        protected override object GetPipeGeometryKey(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor, IDomainElement apipe)
		{
			return databaseAccessor.GetFieldValue(HmExternalDatabaseLibrary.EIDField);
		}

		protected override void AddLinkProgressIndicatorTasks(SyncDirection syncDirection)
		{
			// A task is added only when SynchronizePipes will gather geometry, so the task count
			// matches the IncrementTask done by the gather.
			if (ShouldProcessPipeGeometry())
			{
				ProgressIndicator.AddTask(TextManager.Current["MBSyncProgressTextForGatheringGeoNetworkGeometry"]);
			}
			base.AddLinkProgressIndicatorTasks(syncDirection);
		}

		protected override bool SynchronizePipes()
		{
			// Gathering runs only when a selected polyline link exists and no map is cached yet;
			// an abort before it stops pipe sync by returning false.
			if (ShouldProcessPipeGeometry() && m_pipeGeometryMap == null)
			{
				if (ProgressIndicator.IsAborted)
				{
					return false;
				}
				HmGeonetworkExternalDatabaseType exdbType = (HmGeonetworkExternalDatabaseType)ExternalDatabaseLink.ExternalDatabaseType;
				m_pipeGeometryMap = exdbType.GetPipeGeometryMap(ExternalDatabaseLink, ProgressIndicator);
			}
			return base.SynchronizePipes();
		}

        protected override GeometryPolylineDictionary GetPipeGeometryMap(IExternalTableLink atablelink, IDatabaseRecordAccessor databaseAccessor)
		{
			return m_pipeGeometryMap;
		}

        protected override void AssociateNodeWithRow(IDomainElement anode, IDatabaseRecordAccessor databaseAccessor)
		{
			base.AssociateNodeWithRow(anode, databaseAccessor);
			int nodeEID = (int) databaseAccessor.GetFieldValue(HmExternalDatabaseLibrary.EIDField);
			m_nodeeidmap[nodeEID] = anode.Id;
		}

        protected override PipeTopologyStatusType GetPipeTopology(GeometryPolylineDictionary ageomap, 
                                                                    IExternalTableLink atablelink, 
                                                                    IDatabaseRecordAccessor databaseAccessor,
                                                                    IDomainElement apipe, 
                                                                    ref int astartid, 
                                                                    ref int astopid, 
                                                                    ref string astartlabel, 
                                                                    ref string astoplabel, 
                                                                    bool shouldCreateNodes,
                                                                    bool isOneToMany)
		{
			// Get FromCell and ToCell NetEIDs
			// We'll need to do a couple of things.  First we need to get the EID of the link
			// then get the from and to cells for that link from the network.

			int fromCellEID = -1;
			int toCellEID   = -1;

			// If the EID is not an int, such as DBNull for a feature with no network element, both
			// junction EIDs stay -1.
			object rowEID = databaseAccessor.GetFieldValue(HmExternalDatabaseLibrary.EIDField);
			if (rowEID is int)
			{
				((INetTopology)Network).GetFromToJunctionEIDs((int)rowEID, out fromCellEID, out toCellEID);
			}

			object startidobj = m_nodeeidmap[fromCellEID];
			// Example: a from-junction EID of 12, where node Id 40 was associated with EID 12,
			// gives astartid 40; an unmapped EID gives -1, which is passed on to the base method.
			astartid = startidobj == null ? -1 : (int)startidobj;

			object astopidobj = m_nodeeidmap[toCellEID];

			astopid  = astopidobj == null ? -1 : (int)astopidobj;
			return base.GetPipeTopology(ageomap, atablelink, databaseAccessor, apipe, ref astartid, ref astopid, 
                             ref astartlabel, ref astoplabel, shouldCreateNodes, isOneToMany);
		}

		/// <summary>
		/// The cast requires the link's database type to be HmGeonetworkExternalDatabaseType.
		/// </summary>
		private INetwork Network
		{
			get
			{
				if (m_geonetwork == null)
				{
					m_geonetwork = ((HmGeonetworkExternalDatabaseType)ExternalDatabaseLink.ExternalDatabaseType).GetGeometricNetwork(ExternalDatabaseLink);
				}
				return m_geonetwork.Network;
			}
		}

		private bool ShouldProcessPipeGeometry()
		{
			foreach (IExternalTableLink atablelink in ExternalDatabaseLink.ExternalTableLinksSelected)
			{
				// A link counts only if its element type has polyline shape and it is also flagged
				// IsSelected.
				if (DataSet.DomainDataSetType().DomainElementType(atablelink.ElementType).DomainElementShapeType() == 
					DomainElementShapeType.Polyline && atablelink.IsSelected)
				{
					return true;
				}
			}

			return false;
		}


	}
}
