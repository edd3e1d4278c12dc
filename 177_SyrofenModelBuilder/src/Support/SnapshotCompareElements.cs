/*
 * Holds one snapshot row per element, with its attribute row and a point, 2D polyline, 3D polyline
 * or polygon geometry, and compares elements between two snapshots: Equals checks geometry first,
 * then each named field. The SetChangeState and SetAcceptState methods write diff columns into the
 * row's own table, adding each column the first time it is needed. CompareSummary collects the
 * results of a comparison, and Convert maps them onto another element type. GeometryWriterHelper
 * writes either model coordinates or a snapshot element's geometry into a shapefile writer's
 * current record.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using Syrofen.Shapefile;
using Syrofen.Support.Support;

namespace Syrofen.ModelBuilder.Support
{
	/// <summary>
	/// One row of a snapshot with its geometry. The diff columns of the row are &lt;STATE&gt; (ADDED,
	/// DELETED, MODIFIED or UNMODIFIED), &lt;CHANGES&gt; (one '0' or '1' for the geometry, then one per
	/// compared field) and &lt;ACCEPT&gt;.
	/// </summary>
	public abstract class GeoElementBase
	{
		public DataRow FieldData { get; set; }

		protected abstract bool GeometryEquals(GeoElementBase other);

		public bool Equals(GeoElementBase other, List<string> compareFields)
		{
			// Geometry is checked first, so a moved element returns false without reading any
			// field. Fields are compared with object.Equals, so two DBNull values count as equal,
			// and a field missing from either row throws.
			if (!GeometryEquals(other))
				return false;
			foreach (string field in compareFields)
			{
				if (!FieldData[field].Equals(other.FieldData[field]))
					return false;
			}
			return true;
		}

		public void SetChangeState(string state)
		{
			SetDiffValue("<STATE>", typeof(string), state);
		}

		/// <summary>
		/// Marks this element modified against the element before it, noting what changed.
		/// </summary>
		public void SetChangeState(GeoElementBase before, List<string> compareFields)
		{
			StringBuilder changes = new StringBuilder();
			// The first character is for geometry, then one per field in compareFields order. For
			// example, a moved element with fields A and B where only B changed gives "101".
			changes.Append(GeometryEquals(before) ? '0' : '1');
			foreach (string field in compareFields)
				changes.Append(FieldData[field].Equals(before.FieldData[field]) ? '0' : '1');
			SetChangeState("MODIFIED");
			SetDiffValue("<CHANGES>", typeof(string), changes.ToString());
		}

		public void SetAcceptState(bool accept)
		{
			SetDiffValue("<ACCEPT>", typeof(bool), accept);
		}

		private void SetDiffValue(string column, Type type, object value)
		{
			// The column is added to the whole shared table, so rows that are never marked hold
			// DBNull in it.
			if (!FieldData.Table.Columns.Contains(column))
				FieldData.Table.Columns.Add(column, type);
			FieldData[column] = value;
		}

		protected static bool SamePoints(GeometryPoint[][] a, GeometryPoint[][] b)
		{
			// Two null geometries are equal, but one null and one present are not.
			if (a == null || b == null)
				return a == b;
			if (a.Length != b.Length)
				return false;
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i].Length != b[i].Length)
					return false;
				for (int j = 0; j < a[i].Length; j++)
				{
					// Only X and Y are compared here. The 3D polyline uses its own loop, which
					// also compares Z.
					if (a[i][j].X != b[i][j].X || a[i][j].Y != b[i][j].Y)
						return false;
				}
			}
			return true;
		}
	}

	public class PointElement : GeoElementBase
	{
		public GeometryPoint PointGeometry { get; set; }

		public static PointElement Convert(GeoElementBase element)
		{
			return (PointElement)element;
		}

		protected override bool GeometryEquals(GeoElementBase other)
		{
			// The cast throws if the other element is of another subclass, so both sides of a
			// comparison must share one element type.
			PointElement point = (PointElement)other;
			return PointGeometry.X == point.PointGeometry.X && PointGeometry.Y == point.PointGeometry.Y;
		}
	}

	public class PolylineElement : GeoElementBase
	{
		public GeometryPoint[][] PolylineGeometry { get; set; }

		public static PolylineElement Convert(GeoElementBase element)
		{
			return (PolylineElement)element;
		}

		protected override bool GeometryEquals(GeoElementBase other)
		{
			return SamePoints(PolylineGeometry, ((PolylineElement)other).PolylineGeometry);
		}
	}

	public class PolylineElement3D : GeoElementBase
	{
		public GeometryPoint3D[][] PolylineGeometry { get; set; }

		public static PolylineElement3D Convert(GeoElementBase element)
		{
			return (PolylineElement3D)element;
		}

		protected override bool GeometryEquals(GeoElementBase other)
		{
			GeometryPoint3D[][] a = PolylineGeometry, b = ((PolylineElement3D)other).PolylineGeometry;
			if (a == null || b == null)
				return a == b;
			if (a.Length != b.Length)
				return false;
			for (int i = 0; i < a.Length; i++)
			{
				if (a[i].Length != b[i].Length)
					return false;
				for (int j = 0; j < a[i].Length; j++)
				{
					if (a[i][j].X != b[i][j].X || a[i][j].Y != b[i][j].Y || a[i][j].Z != b[i][j].Z)
						return false;
				}
			}
			return true;
		}
	}

	public class PolygonElement : GeoElementBase
	{
		public GeometryPoint[][] PolygonGeometry { get; set; }

		public static PolygonElement Convert(GeoElementBase element)
		{
			return (PolygonElement)element;
		}

		protected override bool GeometryEquals(GeoElementBase other)
		{
			return SamePoints(PolygonGeometry, ((PolygonElement)other).PolygonGeometry);
		}
	}

	/// <summary>
	/// The outcome of comparing two snapshots: the elements added, removed, modified (before and
	/// after) and unchanged, and those left out of each snapshot for a repeated key.
	/// </summary>
	public class CompareSummary<T> where T : GeoElementBase
	{
		public List<T> Added { get; } = new List<T>();
		public List<T> Removed { get; } = new List<T>();
		public List<GenericPair<T, T>> Modified { get; } = new List<GenericPair<T, T>>();
		public List<T> Unchanged { get; } = new List<T>();
		public List<T> IgnoredBefore { get; } = new List<T>();
		public List<T> IgnoredAfter { get; } = new List<T>();

		/// <summary>
		/// Unchanged and ignored elements do not count as changes.
		/// </summary>
		public bool HasChanges()
		{
			return Added.Count > 0 || Removed.Count > 0 || Modified.Count > 0;
		}

		public CompareSummary<TOut> Convert<TOut>(Func<T, TOut> convert) where TOut : GeoElementBase
		{
			CompareSummary<TOut> result = new CompareSummary<TOut>();
			result.Added.AddRange(Added.ConvertAll(e => convert(e)));
			result.Removed.AddRange(Removed.ConvertAll(e => convert(e)));
			result.Unchanged.AddRange(Unchanged.ConvertAll(e => convert(e)));
			result.IgnoredBefore.AddRange(IgnoredBefore.ConvertAll(e => convert(e)));
			result.IgnoredAfter.AddRange(IgnoredAfter.ConvertAll(e => convert(e)));
			// Each pair is converted member by member, so First and Second keep their places in
			// the new summary.
			foreach (GenericPair<T, T> pair in Modified)
				result.Modified.Add(new GenericPair<TOut, TOut>() { First = convert(pair.First), Second = convert(pair.Second) });
			return result;
		}
	}

	/// <summary>
	/// Writes the geometry of a model element or snapshot element into the current record of a
	/// shapefile.
	/// </summary>
	public static class GeometryWriterHelper
	{
		public delegate void WriteGeometryToShapefile<T>(T geometry, ShapefileDataSourceWriter writer);

		public static void WriteNodeToShapefile(ModelBuilderCoordinates point, ShapefileDataSourceWriter writer)
		{
			if (point.Is3D)
				writer.WritePointGeometry(point.ToPoint3D());
			else
				writer.WritePointGeometry(point.ToPoint2D());
		}

		public static void WritePolylineToShapefile(ModelBuilderCoordinatesList line, ShapefileDataSourceWriter writer)
		{
			// Whether the line is 3D is decided by its first point only. An empty list is written
			// as a 2D polyline.
			if (line.Count > 0 && line[0].Is3D)
				writer.WritePolylineGeometry(line.ToGeometryPoint3DArray());
			else
				writer.WritePolylineGeometry(line.ToGeometryPoint2DArray());
		}

		public static void WritePolygonToShapefile(ModelBuilderCoordinatesList polygon, ShapefileDataSourceWriter writer)
		{
			// Polygons are always written with 2D points, whatever the coordinates hold.
			writer.WritePolygonGeometry(polygon.ToGeometryPoint2DArray());
		}

		public static void WritePointElementToShapefile(PointElement element, ShapefileDataSourceWriter writer)
		{
			writer.WritePointGeometry(element.PointGeometry);
		}

		public static void WritePolylineElementToShapefile(PolylineElement element, ShapefileDataSourceWriter writer)
		{
			writer.WritePolylineGeometry(element.PolylineGeometry);
		}

		public static void WritePolylineElement3DToShapefile(PolylineElement3D element, ShapefileDataSourceWriter writer)
		{
			writer.WritePolylineGeometry(element.PolylineGeometry);
		}

		public static void WritePolygonElementToShapefile(PolygonElement element, ShapefileDataSourceWriter writer)
		{
			writer.WritePolygonGeometry(element.PolygonGeometry);
		}
	}
}
