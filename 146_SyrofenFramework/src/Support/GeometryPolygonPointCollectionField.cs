/*
 * Wraps a polygon geometry field so its first ring can be edited as a
 * GeometryPolygonPointCollection. GetValue builds a new collection from ring 0, using the polygon
 * field's storage and working units. SetValue writes an edited collection back through SetRings,
 * asking it to re-append its first point to close the ring. Bulk SetValues is not supported, and
 * Notes is the only setter passed on to the wrapped field.
 */
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.Framework.Support
{
	public class GeometryPolygonPointCollectionField : IField, IEditField
	{
		private IGeometryPolygonField m_fieldGeometryPolygon;

		public GeometryPolygonPointCollectionField(IGeometryPolygonField afieldGeometryPolygon)
		{
			m_fieldGeometryPolygon = afieldGeometryPolygon;
		}

		public object GetValue(int id)
		{
			// Only ring 0 is read, and SetValue writes back a single ring.
			GeometryPoint[][] points = (GeometryPoint[][])PolygonField.GetValue(id);
			return new GeometryPolygonPointCollection(points[0], PolygonField.StorageUnitIndex, PolygonField.WorkingUnitIndex);
		}

		public int Id
		{
			get { return PolygonField.Id; }
		}

		public string Notes
		{
			get { return PolygonField.Notes; }
			set { PolygonField.Notes = value; }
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
			get { return PolygonField.Name; }
		}

		public FieldDataType FieldDataType
		{
			get { return FieldDataType.Geometry; }
		}

		public string Label
		{
			// The label comes from the shared text resource, not from the wrapped field.
			get { return TextManager.Current["domainGeometryFieldLabel"]; }
			set { return; }
		}

		public string Category
		{
			get { return PolygonField.Category; }
			set { return; }
		}

		public void SetValues(SetValuesOperation operation, object value)
		{
			throw new System.InvalidOperationException("SetValues not supported.");
		}

		public void SetValue(int id, object value)
		{
			if (value is GeometryPolygonPointCollection)
			{
				// GeometryPoints(true) also adds the closing point to the passed collection's own
				// list.
				PolygonField.SetRings(id, ((GeometryPolygonPointCollection)value).GeometryPoints(true));
				return;
			}
			// Any value other than a polygon point collection is rejected.
			throw new System.InvalidOperationException("Unexpected value in SetValue: " + value.GetType().ToString());
		}

		public object DefaultValue
		{
			get
			{
				// The default value is created afresh on each read, from two origin points. The
				// collection drops the last point, so the default holds one vertex.
				GeometryPoint[] pointsDefault = new GeometryPoint[2];
				pointsDefault[0] = new GeometryPoint(0, 0);
				pointsDefault[1] = new GeometryPoint(0, 0);
				return new GeometryPolygonPointCollection(pointsDefault, UnitConversionManager.UnitIndex.None, UnitConversionManager.UnitIndex.None);
			}
		}

		private IGeometryPolygonField PolygonField
		{
			get { return m_fieldGeometryPolygon; }
		}
	 }
}
