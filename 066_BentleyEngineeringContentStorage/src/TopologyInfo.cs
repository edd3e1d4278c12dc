/*
 * Holds metadata describing a topology and its feature layers for the Oracle storage backend.
 * ECTopologyInfo takes its name, owner, id, tolerance, SRID and sequence names once in its
 * constructor and exposes them through getters. Its layer list is the only part that changes, and
 * it grows through AddLayer. Each ECTopologyLayerInfo is likewise fixed at construction, with its
 * layer type text turned into an ECLayerType value on the way in. Callers build the topology
 * object, add its layers, then read them back as an array.
 */
using System;
using System.Collections;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;

namespace Bentley.EngineeringContent.Storage.Oracle
{
	public class ECTopologyInfo : IECTopologyInfo
	{
		string	m_name;
		string	m_owner;
		int		m_ID;
		double	m_tolerance;
		int		m_SRID;
		string	m_nodeSeq;
		string  m_edgeSeq;
		string	m_faceSeq;
		string  m_tgSeq;
		/// <summary>
		/// Layers are kept in insertion order and never removed, so GetTopoLayerInfo reads them
		/// back in that order.
		/// </summary>
		ArrayList m_layers = new ArrayList();

		public ECTopologyInfo(string topoName, string owner, int topoID,
			double tol, int srid,
			string nodeSeq, string edgeSeq, string faceSeq,
			string topoGeomSeq)
		{
			m_name     = topoName;
			m_owner    = owner;
			m_ID       = topoID;
			m_tolerance = tol;
			m_SRID     = srid;
			m_nodeSeq  = nodeSeq;
			m_edgeSeq  = edgeSeq;
			m_faceSeq  = faceSeq;
			m_tgSeq    = topoGeomSeq;
		}		

		#region IECTopologyInfo Members

		public string Name
		{
			get{return m_name;}
		}

		public string Owner
		{
			get{return m_owner;}
		}

		public int      Id
		{
			get{return m_ID;}
		}

		public double	Tolerance
		{
			get{return m_tolerance;}
		}

		public int		SRID
		{
			get{return m_SRID;}
		}

		public string   NodeSequence
		{
			get {return m_nodeSeq;}
		}
		
		public string	EdgeSequence
		{
			get {return m_edgeSeq;}
		}
		
		public string	FaceSequence
		{
			get {return m_faceSeq;}
		}
		
		public string	TgSequence
		{
			get {return m_tgSeq;}
		}
		
		public void AddLayer(IECTopoLayerInfo layer)
		{
			m_layers.Add(layer);
		}

		public IECTopoLayerInfo[] GetTopoLayerInfo()
		{
			// The array's runtime element type is ECTopologyLayerInfo, so CopyTo only succeeds
			// when every added layer is that class; any other IECTopoLayerInfo implementation
			// makes it throw.
			IECTopoLayerInfo[] layers = new ECTopologyLayerInfo[m_layers.Count];
			// A fresh array is returned on each call, so replacing its slots leaves m_layers
			// unchanged, while the layer objects themselves are shared. With no layers added, the
			// result is an empty array, not null.
			m_layers.CopyTo(layers);
			return layers;
		}
		#endregion
	}
   
	public class ECTopologyLayerInfo : IECTopoLayerInfo
	{
		string  m_tableName;
		string  m_layerTableOwner;
		string  m_columnName;
		int     m_layerId;
		ECLayerType m_layerType;
		int		m_layerLevel;
		int     m_childLayerId;

		public ECTopologyLayerInfo(string tablename, string owner, string colName,
			int layerId, string layerType, int level, int childLayerId)
		{
			m_tableName      = tablename;
			m_layerTableOwner = owner;
			m_columnName     = colName;
			m_layerId        = layerId;
			// Converting here makes an unrecognised type string fail when the layer is
			// constructed, rather than when LayerType is read.
			m_layerType      = GetLayerType(layerType);
			m_layerLevel     = level;
			m_childLayerId   = childLayerId;
		}
 
		private ECLayerType GetLayerType(string layerType)
		{

			// Matching ignores case, so "polygon" and "Polygon" both map to LAYERTYPE_Polygon; a null type
			// string throws NullReferenceException here rather than ArgumentException.
			switch (layerType.ToUpper()) 
			{
				case "POINT":
					return ECLayerType.LAYERTYPE_Point;
				case "LINE":
					return ECLayerType.LAYERTYPE_Line;
				case "CURVE":
					return ECLayerType.LAYERTYPE_Curve;
				case "POLYGON":
					return ECLayerType.LAYERTYPE_Polygon;
				// The stored keyword is COLLECTION and the enum member is LAYERTYPE_Collection.
				case "COLLECTION":
					return ECLayerType.LAYERTYPE_Collection;
			}
			// Any other text, such as "SURFACE", reaches this throw, with the original string as
			// the message.
			throw new ArgumentException(layerType);
		}

		#region IECTopoLayerInfo Members

		public string LayerTableName
		{
			get{return m_tableName;}
		}

		public string LayerTableOwner
		{
			get{return m_layerTableOwner;}
		}

		public string TopoColumnName
		{
			get{return m_columnName;}
		}

		public int      LayerId
		{
			get{return m_layerId;}
		}

		public ECLayerType	LayerType
		{
			get{return m_layerType;}
		}

		public int		LayerLevel
		{
			get{return m_layerLevel;}
		}
		
		public int      ChildLayerId
		{
			get{return m_childLayerId;}
		}

		#endregion
	}
}
