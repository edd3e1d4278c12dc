// Stand-in for ESRI ArcObjects' Geometry (outside GIS host library, not rebuilt): the declarations that
// 177's geodatabase sources name. Points and point collections hold their coordinates in memory.
using System.Collections.Generic;

namespace ESRI.ArcGIS.Geometry
{
	public enum esriGeometryType { esriGeometryNull = 0, esriGeometryPoint = 1, esriGeometryMultipoint = 2, esriGeometryPolyline = 3, esriGeometryPolygon = 4 }

	public partial interface IGeometry { }

	public partial interface IPoint : IGeometry
	{
		double X { get; set; }
		double Y { get; set; }
		double Z { get; set; }
		bool IsEmpty { get; }
	}

	public interface IEnumVertex
	{
		void Next(out IPoint point, out int partIndex, out int vertexIndex);
		void Reset();
	}

	public partial interface IPointCollection
	{
		int PointCount { get; }
		IEnumVertex EnumVertices { get; }
		void AddPoint(IPoint point, ref object before, ref object after);
	}

	public partial interface IGeometryCollection
	{
		IGeometry get_Geometry(int index);
	}

	public partial interface ISegmentCollection { }

	public partial class PointClass : IPoint
	{
		private bool m_IsEmpty = true;
		private double m_X, m_Y, m_Z;

		public double X { get { return m_X; } set { m_X = value; m_IsEmpty = false; } }
		public double Y { get { return m_Y; } set { m_Y = value; m_IsEmpty = false; } }
		public double Z { get { return m_Z; } set { m_Z = value; m_IsEmpty = false; } }
		public bool IsEmpty { get { return m_IsEmpty; } }
	}

	/// <summary>A one-part line or ring of copied points.</summary>
	public partial class PointCollectionBase : IPointCollection, IGeometry
	{
		private readonly List<IPoint> m_Points = new List<IPoint>();

		public int PointCount { get { return m_Points.Count; } }

		public IEnumVertex EnumVertices { get { return new VertexEnumerator(m_Points); } }

		/// <summary>
		/// The before and after arguments are ignored, so each point is appended at the end. In
		/// ArcObjects, either argument names the vertex to insert in front of or behind.
		/// </summary>
		public void AddPoint(IPoint point, ref object before, ref object after)
		{
			m_Points.Add(new PointClass { X = point.X, Y = point.Y, Z = point.Z });
		}

		private class VertexEnumerator : IEnumVertex
		{
			private readonly List<IPoint> m_Points;
			private int m_Index;

			public VertexEnumerator(List<IPoint> points)
			{
				m_Points = points;
			}

			public void Next(out IPoint point, out int partIndex, out int vertexIndex)
			{
				partIndex = m_Index < m_Points.Count ? 0 : -1;
				vertexIndex = m_Index < m_Points.Count ? m_Index : -1;
				point = m_Index < m_Points.Count ? m_Points[m_Index++] : null;
			}

			public void Reset()
			{
				m_Index = 0;
			}
		}
	}

	public partial class PolylineClass : PointCollectionBase { }

	public partial class PolygonClass : PointCollectionBase { }
}

namespace ESRI.ArcGIS.Geometry
{
	// 219's tools fill the workspace's spatial cache over an envelope around the clicked point, and read the
	// corners of the rectangle dragged on the map.
	public interface IEnvelope : IGeometry
	{
		double XMin { get; set; }
		double YMin { get; set; }
		double XMax { get; set; }
		double YMax { get; set; }
		IPoint LowerLeft { get; }
		IPoint UpperRight { get; }
		void PutCoords(double XMin, double YMin, double XMax, double YMax);
	}

	public class EnvelopeClass : IEnvelope
	{
		public double XMin { get; set; }
		public double YMin { get; set; }
		public double XMax { get; set; }
		public double YMax { get; set; }
		public ISpatialReference SpatialReference { get; set; }
		public esriGeometryDimension Dimension { get { return esriGeometryDimension.esriGeometry2Dimension; } }
		public IPoint LowerLeft { get { return new PointClass { X = XMin, Y = YMin }; } }
		public IPoint UpperRight { get { return new PointClass { X = XMax, Y = YMax }; } }

		public void PutCoords(double xMin, double yMin, double xMax, double yMax)
		{
			XMin = xMin; YMin = yMin; XMax = xMax; YMax = yMax;
		}
	}
}
