using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NetTopologySuite.Algorithm.Distance;
using Syrofen.Domain;
using Syrofen.LoadBuilder.Calculations.Data.MapObjectsLT;
using Syrofen.Shapefile;
using Syrofen.Support.Mixed.Geometry;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using GeometryPoint = Syrofen.Support.Support.GeometryPoint;

namespace Syrofen.LoadBuilder.Calculations.Data.Domain
{
	/// <summary>
	/// The search half of the layer: the elements' geometry (in the display length unit), the
	/// nearest point and polyline searches on range trees of it, and the shapefile of the elements
	/// that the other filters run on.
	/// </summary>
	public partial class DomainShpDataLayer
	{
		#region Geometry of the current element

		public override GeometryPoint GetCentroid()
		{
			if (!m_isDomainManagerDataMode)
			{
				return base.GetCentroid();
			}
			object geometry = ElementGeometry(m_elementIDs[m_pos]);
			if (geometry is GeometryPoint)
			{
				return (GeometryPoint)geometry;
			}
			return base.GetCentroid();
		}

		public override object GetGeometryShape()
		{
			return m_isDomainManagerDataMode ? ElementGeometry(m_elementIDs[m_pos]) : base.GetGeometryShape();
		}

		public override IntPtr GetGeometryShapeNative()
		{
			return m_isDomainManagerDataMode ? GeometryNative(ElementGeometry(m_elementIDs[m_pos])) : base.GetGeometryShapeNative();
		}

		/// <summary>
		/// The element's geometry: a point, the points of a polyline, or a polygon's rings; null
		/// when none is stored.
		/// </summary>
		private object ElementGeometry(int elementID)
		{
			int elementTypeID = ElementIDToElementTypeIDMap[elementID];
			IField geometryField;
			if (!ElementTypeIDToGeometryFieldMap.TryGetValue(elementTypeID, out geometryField))
			{
				geometryField = m_dataSet.DomainElementManager(elementTypeID).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
				IUnitizedField unitizedField = geometryField as IUnitizedField;
				if (unitizedField != null)
				{
					unitizedField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(
						Unit.FromDimensionEnum(Dimension.Length, (int)LoadBuilderLibrary.DisplayLengthUnit));
				}
				ElementTypeIDToGeometryFieldMap[elementTypeID] = geometryField;
			}
			return geometryField.GetValue(elementID);
		}

		private IntPtr GeometryNative(object geometry)
		{
			if (geometry is GeometryPoint)
			{
				return MapObjectsLTDataTools.GetGeometryNative((GeometryPoint)geometry);
			}
			if (geometry is GeometryPoint[])
			{
				GeometryPoint[] points = (GeometryPoint[])geometry;
				return (ShapeType == DomainElementShapeType.Polygon)
					? MapObjectsLTDataTools.GetGeometryNative((IList)new GeometryPoint[][] { points })
					: MapObjectsLTDataTools.GetGeometryNative(points);
			}
			return (geometry is IList) ? MapObjectsLTDataTools.GetGeometryNative((IList)geometry) : IntPtr.Zero;
		}

		/// <summary>
		/// Reads the points and the asked-for field values of every element, when the points are
		/// the layer's elements rather than a shapefile's records. ElementID is the element's ID.
		/// </summary>
		protected override void InitializeGeometryPointsForPolygonContainsPointRangeTree(IList<GeometryPoint> listGeometryPoints,
			IList<IDictionary<string, object>> listFieldNameToValueMap, IList<string> listFieldName)
		{
			if (IsShapefileReaderValid())
			{
				base.InitializeGeometryPointsForPolygonContainsPointRangeTree(listGeometryPoints, listFieldNameToValueMap, listFieldName);
				return;
			}
			for (int index = 0; index < m_elementIDs.Count; index++)
			{
				int elementID = m_elementIDs[index];
				object point = ElementGeometry(elementID);
				if (!(point is GeometryPoint))
				{
					continue;
				}
				IDictionary<string, object> fieldNameToValue = new Dictionary<string, object>();
				foreach (string fieldName in listFieldName)
				{
					fieldNameToValue[fieldName] = fieldName.Equals("ElementID") ? elementID
						: m_dataSet.DomainElementManager(ElementIDToElementTypeIDMap[elementID]).ModelingElementField(fieldName).GetValue(elementID);
				}
				listGeometryPoints.Add((GeometryPoint)point);
				listFieldNameToValueMap.Add(fieldNameToValue);
			}
		}

		#endregion

		#region Nearest searches

		/// <summary>
		/// Puts every element's point into the point searcher's range tree, once.
		/// </summary>
		private unsafe void InitializePointSearcher()
		{
			if (m_PointSearcher != null)
			{
				return;
			}
			NativeNearestSearch search = new NativeNearestSearch();
			search.Searcher = new ClosestPoint2DToPointSearcher();
			for (int index = 0; index < m_elementIDs.Count; index++)
			{
				object point = ElementGeometry(m_elementIDs[index]);
				if (point is GeometryPoint && IsValidNumber(((GeometryPoint)point).X) && IsValidNumber(((GeometryPoint)point).Y))
				{
					search.RangeTree.AddPoint((GeometryPoint)point, m_elementIDs[index]);
				}
			}
			m_maxDistance = search.RangeTree.GetMaxDistance();
			m_PointSearcher = NativeHmNet.NewSearch(search);
		}

		/// <summary>
		/// The element nearest the point; 0 when the layer has no points.
		/// </summary>
		private unsafe void SearchNearestPoint(GeometryPoint point)
		{
			NativeNearestSearch search = NativeHmNet.Search(m_PointSearcher);
			ClosestPoint2DToPointSearcher searcher = (ClosestPoint2DToPointSearcher)search.Searcher;
			// The search range needs only reach an element that is surely no nearer than the
			// nearest: the tree's diagonal plus the way from the point to any element.
			searcher.Setup(point, m_maxDistance + DistanceToFirstElement(point));
			search.RangeTree.Traverse(searcher, null);
			m_nearestHmID = searcher.GetClosestPointFound();
		}

		/// <summary>
		/// Puts every element's polyline that the filter's ID check lets through into the range
		/// tree, once, with a searcher for the polyline nearest a point (toPoint) or nearest a
		/// polyline.
		/// </summary>
		private unsafe void InitializePolylineRangeTree(bool toPoint, SpatialFilterContext context)
		{
			if (m_RangeTree == null)
			{
				NativeNearestSearch search = new NativeNearestSearch();
				for (int index = 0; index < m_elementIDs.Count; index++)
				{
					int elementID = m_elementIDs[index];
					if (context.IsValidID != null && !context.IsValidID(elementID))
					{
						continue;
					}
					search.RangeTree.AddPolyline(ElementGeometry(elementID) as GeometryPoint[], elementID);
				}
				m_maxDistance = search.RangeTree.GetMaxDistance();
				m_RangeTree = NativeHmNet.NewSearch(search);
			}
			NativeNearestSearch polylineSearch = NativeHmNet.Search(m_RangeTree);
			if (toPoint != (polylineSearch.Searcher is ClosestPolyline2DToPointSearcher))
			{
				IDisposable oldSearcher = polylineSearch.Searcher as IDisposable;
				if (oldSearcher != null)
				{
					oldSearcher.Dispose();
				}
				polylineSearch.Searcher = toPoint ? new ClosestPolyline2DToPointSearcher() : new ClosePolylines2DToPolylineSearcher();
			}
			m_PolylineSearcher = m_RangeTree;
		}

		private unsafe void SearchNearestPolyline(GeometryPoint point)
		{
			NativeNearestSearch search = NativeHmNet.Search(m_RangeTree);
			ClosestPolyline2DToPointSearcher searcher = (ClosestPolyline2DToPointSearcher)search.Searcher;
			searcher.Setup(point, m_maxDistance + DistanceToFirstElement(point));
			search.RangeTree.Traverse(searcher, null);
			m_nearestHmID = searcher.GetClosestPolylineFound();
		}

		/// <summary>
		/// The element's polyline nearest the given one (least Hausdorff distance).
		/// </summary>
		private unsafe void SearchNearestPolyline(GeometryPoint[] polyline)
		{
			NativeNearestSearch search = NativeHmNet.Search(m_RangeTree);
			ClosePolylines2DToPolylineSearcher searcher = (ClosePolylines2DToPolylineSearcher)search.Searcher;
			searcher.Setup(polyline, m_maxDistance + DistanceToFirstElement(polyline));
			search.RangeTree.Traverse(searcher, null);
			IList<int> found = new List<int>();
			searcher.GetClosestPolylineFound(found);
			m_nearestHmID = found.Count > 0 ? found[0] : 0;
		}

		private double DistanceToFirstElement(GeometryPoint point)
		{
			return DistanceToFirstElement(new GeometryPoint[] { point });
		}

		/// <summary>
		/// The Hausdorff distance from the points to the first element that has geometry (0 when
		/// none has).
		/// </summary>
		private double DistanceToFirstElement(GeometryPoint[] points)
		{
			for (int index = 0; index < m_elementIDs.Count; index++)
			{
				IntPtr element = GeometryNative(ElementGeometry(m_elementIDs[index]));
				if (element == IntPtr.Zero)
				{
					continue;
				}
				IntPtr given = (points.Length == 1) ? MapObjectsLTDataTools.GetGeometryNative(points[0]) : MapObjectsLTDataTools.GetGeometryNative(points);
				try
				{
					unsafe
					{
						return DiscreteHausdorffDistance.Distance(NativeHmNet.ToGeometry((NativeGeometry*)given), NativeHmNet.ToGeometry((NativeGeometry*)element));
					}
				}
				finally
				{
					MapObjectsLTDataTools.FreeGeometryStatic(given);
					MapObjectsLTDataTools.FreeGeometryStatic(element);
				}
			}
			return 0.0;
		}

		#endregion

		#region Shapefile of the elements

		/// <summary>
		/// Writes the elements, with their IDs in an ElementID field, to a shapefile in the
		/// temporary folder and reads the layer from it from then on; done once. Dispose deletes the
		/// files.
		/// </summary>
		private void CreateShapefile()
		{
			if (m_shpFileName != null)
			{
				return;
			}
			m_shpFileName = Path.Combine(Path.GetTempPath(), "LoadBuilder" + Guid.NewGuid().ToString("N") + ".shp");
			ShapeType shapeType = ShapeType == DomainElementShapeType.Polygon ? Syrofen.Shapefile.ShapeType.Polygon
				: ShapeType == DomainElementShapeType.Polyline ? Syrofen.Shapefile.ShapeType.Polyline : Syrofen.Shapefile.ShapeType.Point;
			ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
			try
			{
				if (!writer.CreateDataFile(m_shpFileName, new DBFFieldInfo[] { new DBFFieldInfo("ElementID", DBFFieldType.Numeric) }, true, shapeType))
				{
					throw new IOException(m_shpFileName);
				}
				for (int index = 0; index < m_elementIDs.Count; index++)
				{
					object geometry = ElementGeometry(m_elementIDs[index]);
					if (geometry == null)
					{
						continue;
					}
					writer.AddRecordBegin();
					writer.WriteFieldData(m_elementIDs[index], "ElementID");
					if (geometry is GeometryPoint)
						writer.WritePointGeometry((GeometryPoint)geometry);
					else if (shapeType == Syrofen.Shapefile.ShapeType.Polygon)
						writer.WritePolygonGeometry(geometry as IList ?? new GeometryPoint[][] { (GeometryPoint[])geometry });
					else
						writer.WritePolylineGeometry((GeometryPoint[])geometry);
					writer.AddRecordEnd();
				}
			}
			finally
			{
				writer.Close();
			}
			Open(m_shpFileName);
			m_isDomainManagerDataMode = false;
		}

		#endregion
	}
}
