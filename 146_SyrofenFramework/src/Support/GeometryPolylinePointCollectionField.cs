/*
 * Wraps a polyline geometry field so its points can be edited as a
 * GeometryPolylinePointCollection. GetValue builds a new collection from the stored points with
 * the field's storage and working units, and SetValue writes a collection's points back through
 * SetPoints. Before each non-empty write, it caches the geometry currently stored, and
 * DefaultValue returns that cache. An edit that removes every point therefore puts back the
 * previous geometry; before any such write, the default is two origin points.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.Framework.Support
{
	public class GeometryPolylinePointCollectionField : IField, IEditField
	{
		private IGeometryPolylineField m_fieldGeometryPolyline;
		private GeometryPoint[] m_pointsDefault;
		/// <summary>
		/// There is one cache per field object, not per ID, so it holds the geometry of whichever
		/// ID was last written with points.
		/// </summary>
		private GeometryPolylinePointCollection m_collectionDefaultGeometry;

		public GeometryPolylinePointCollectionField(IGeometryPolylineField afieldGeometryPolyline)
		{
			m_fieldGeometryPolyline = afieldGeometryPolyline;
		}

		public object GetValue(int id)
		{
			GeometryPoint[] points = (GeometryPoint[])PolylineField.GetValue(id);
			return new GeometryPolylinePointCollection(points, PolylineField.StorageUnitIndex, PolylineField.WorkingUnitIndex);
		}

		public int Id
		{
			get { return PolylineField.Id; }
		}

		public string Notes
		{
			get { return PolylineField.Notes; }
			set { PolylineField.Notes = value; }
		}

		public IDictionary GetValues()
		{
			return null;
		}

		public IDictionary GetValues(HmIDCollection ids)
		{
			return null;
		}

		public string Name
		{
			get { return PolylineField.Name; }
		}

		public FieldDataType FieldDataType
		{
			get { return FieldDataType.Geometry; }
		}

		public string Label
		{
			get { return TextManager.Current["domainGeometryFieldLabel"]; }
			set { return; }
		}

		public string Category
		{
			get { return PolylineField.Category; }
			set { return; }
		}

		public void SetValues(SetValuesOperation operation, object value)
		{
			throw new System.InvalidOperationException("SetValues not supported.");
		}

		public void SetValue(int id, object value)
		{
			if (value is GeometryPolylinePointCollection)
			{
				if (((GeometryPolylinePointCollection)value).Count > 0)
				{
					// Read before SetPoints so it captures the geometry that is about to be
					// replaced.
					m_collectionDefaultGeometry = (GeometryPolylinePointCollection)GetValue(id);
					PolylineField.SetPoints(id, ((GeometryPolylinePointCollection)value).GeometryPoints());
					return;
				}

				// we use the DefaultValue field when the user deletes all the
				// points in a pipe
				PolylineField.SetPoints(id, ((GeometryPolylinePointCollection)DefaultValue).GeometryPoints());
				return;
			}
			throw new System.InvalidOperationException("Unexpected value in SetValue: " + value.GetType().ToString());
		}

		public object DefaultValue
		{
			get
			{
				// Built only when neither the default array nor the cache exists; after a
				// non-empty write, the cached geometry is returned instead.
				if (m_pointsDefault == null && m_collectionDefaultGeometry == null)
				{
					m_pointsDefault = new GeometryPoint[2];
					m_pointsDefault[0] = new GeometryPoint(0, 0);
					m_pointsDefault[1] = new GeometryPoint(0, 0);
					// Unlike the polygon default, both origin points are kept, giving a two-point
					// line.
					m_collectionDefaultGeometry = new GeometryPolylinePointCollection(m_pointsDefault, UnitConversionManager.UnitIndex.None, UnitConversionManager.UnitIndex.None);
				}
				return m_collectionDefaultGeometry;
			}
		}

		private IGeometryPolylineField PolylineField
		{
			get { return m_fieldGeometryPolyline; }
		}
	}
}
