/*
 * Records the geometry written for each feature key and a per-OID flag marking fragmented pipe
 * geometry, for spatial external databases. Sync-in uses a geodatabase synchronizer, and every
 * other direction defers to the base type. Both caches are created lazily on first write.
 * InitializeTableRecords clears both caches, so they only hold data for the table currently being
 * processed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Shapefile;
using Syrofen.ModelBuilder.Support;
using Syrofen.Support.Units;

namespace Syrofen.ModelBuilder
{
	public abstract class HmSpatialExternalDatabaseType : HmExternalDatabaseType
	{	
		protected const string GEOMETRY_FIELD_NAME = "Shape";
		
		public HmSpatialExternalDatabaseType(HmEnumExternalDatabaseTypes aenumid, string alabel, string aextension, string aconnectionString)
			: base(aenumid, alabel, aextension, aconnectionString) { }

		public override bool SupportsImplicitNodeGeometry(IExternalDatabaseLink databaseLink)
		{
			return true;
		}

		/// <summary>
		/// Only SyncIn gets the geodatabase synchronizer; any other direction gets whatever the
		/// base type returns.
		/// </summary>
		public override IDataSynchronizer GetSynchronizer(IExternalDatabaseLink aexdblink, SyncDirection syncDirection)
		{
			if (syncDirection == SyncDirection.SyncIn) 
			{
				return new HmGeodatabaseDataSynchronizer(aexdblink);
			}
			else
			{
				return base.GetSynchronizer(aexdblink, syncDirection);
			}
		}

		public override void InitializeTableRecords(IExternalTableLink tableLink, IExternalDatabaseLink aexdblink, SyncDirection direction)
		{
			// Clearing both caches before each table means neither geometry nor fragment flags
			// from an earlier table carry over; the next write recreates them.
			m_UpdatedGeometry = null;
			m_PipeIsFragmentedMap = null;
			base.InitializeTableRecords(tableLink, aexdblink, direction);
		}

		/// <summary>
		/// Every geometry is recorded by key, but only Point table links also pass it to the base
		/// type.
		/// </summary>
		public override void SetGeometry(string keyValue, IExternalTableLink tableLink, IModelBuilderCoordinates coordinates)
		{
			UpdatedGeometry[keyValue] = coordinates;

			if (tableLink.TableLinkType == HmEnumExternalTableLinkTypes.Point)
			{
				base.SetGeometry(keyValue, tableLink, coordinates);
			}
		}

		/// <summary>
		/// The base call runs first, then the point list is recorded; a later write with the same
		/// key replaces the earlier entry.
		/// </summary>
		public override void SetLinkGeometry(string keyValue, IExternalTableLink tableLink, Syrofen.ModelBuilder.Support.ModelBuilderCoordinatesList points, bool shouldWriteTopology, string startNode, string stopNode, int linkId, IStatusResultTracker statusTracker)
		{
			base.SetLinkGeometry(keyValue, tableLink, points, shouldWriteTopology, startNode, stopNode, linkId, statusTracker);
			UpdatedGeometry[keyValue] = points;
		}

		/// <summary>
		/// Polygon geometry is only recorded here and is not forwarded to the base type.
		/// </summary>
		public override void SetPolygonGeometry(string keyValue, IExternalTableLink tableLink, GeometryPoint[][] points)
		{
			UpdatedGeometry[keyValue] = points;
		}

		protected Hashtable UpdatedGeometry
		{
			get
			{
				if (m_UpdatedGeometry == null)
				{
					m_UpdatedGeometry = new Hashtable();
				}

				return m_UpdatedGeometry;
			}
		}

		/// <summary>
		/// A map that was never created or an OID never marked both read as not fragmented.
		/// </summary>
		public bool GetPipeGeometryIsFragmented(object OID)
		{
			if (m_PipeIsFragmentedMap == null || !m_PipeIsFragmentedMap.ContainsKey(OID))
			{
				return false;
			}
			return m_PipeIsFragmentedMap[OID];
		}

		/// <summary>
		/// Only true is ever stored, so once an OID is marked fragmented it stays so until
		/// InitializeTableRecords drops the map.
		/// </summary>
		public void SetPipeGeometryIsFragmented(object OID, bool isFragmented)
		{
			if (isFragmented)
			{
				if (m_PipeIsFragmentedMap == null)
				{
					m_PipeIsFragmentedMap = new Dictionary<object, bool>();
				}
				m_PipeIsFragmentedMap[OID] = isFragmented;
			}
		}

		private Hashtable m_UpdatedGeometry;
		private Dictionary<Object, bool> m_PipeIsFragmentedMap;
	}
}
