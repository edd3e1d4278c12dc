using System;
using System.Collections.Generic;
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;
using Syrofen.Domain;
using Syrofen.LoadBuilder.Calculations.Data.MapObjectsLT;
using Syrofen.LoadBuilder.Calculations.Data.Shapefile;
using Syrofen.Shapefile;
using Syrofen.Support.Support;
using IField = ESRI.ArcGIS.Geodatabase.IField;
using ShapefileShapeType = Syrofen.Shapefile.ShapeType;

namespace Syrofen.LoadBuilder.Calculations.Data.Esri
{
	/// <summary>
	/// A feature class of the host's geodatabase as a load builder layer (EsriDataSet
	/// and EsriDataTools open it): its features, with the attribute fields a shapefile can
	/// hold, are copied once to a shapefile in a folder of its own in the temporary folder, and the
	/// shapefile layer reads, filters and measures them from there, as it does the model's elements
	/// (DomainShpDataLayer). Dispose deletes the folder.
	/// </summary>
	public sealed class EsriDataLayer : HShpDataLayer
	{
		private string m_name;
		private IFeatureDataset m_featureDataset;
		private string m_folder;

		public void Open(IFeatureClass featureClass)
		{
			m_name = ((IDataset)featureClass).Name;
			m_featureDataset = featureClass.FeatureDataset;
			m_folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "LoadBuilder" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(m_folder);
			string fileName = System.IO.Path.Combine(m_folder, m_name + ".shp");

			IFields classFields = featureClass.Fields;
			List<int> indices = new List<int>();
			List<DBFFieldInfo> fields = new List<DBFFieldInfo>();
			for (int index = 0; index < classFields.FieldCount; index++)
			{
				IField field = classFields.get_Field(index);
				FieldDataType type;
				if (TryGetFieldDataType(field.Type, out type))
				{
					indices.Add(index);
					fields.Add(new DBFFieldInfo(field.Name, MapObjectsLTLibrary.GetDBFFieldType(type)));
				}
			}

			ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
			try
			{
				if (!writer.CreateDataFile(fileName, fields.ToArray(), true, ShapefileShapeTypeOf(featureClass.ShapeType)))
				{
					throw new IOException(fileName);
				}
				IFeatureCursor cursor = featureClass.Search(null, false);
				for (IFeature feature = cursor.NextFeature(); feature != null; feature = cursor.NextFeature())
				{
					writer.AddRecordBegin();
					for (int i = 0; i < indices.Count; i++)
					{
						object value = feature.get_Value(indices[i]);
						if (value != null && value != DBNull.Value)
						{
							writer.WriteFieldData(value, fields[i].FieldName);
						}
					}
					WriteShape(writer, feature.Shape);
					writer.AddRecordEnd();
				}
			}
			finally
			{
				writer.Close();
			}
			Open(fileName);
		}

		public override string Name
		{
			get { return m_name; }
		}

		/// <summary>A new data set on the class's feature dataset (its callers dispose it).</summary>
		public override IDataSet GetDataSet()
		{
			EsriDataSet dataSet = new EsriDataSet();
			dataSet.Open(m_featureDataset);
			return dataSet;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing && m_folder != null && Directory.Exists(m_folder))
			{
				Directory.Delete(m_folder, true);
				m_folder = null;
			}
		}

		private static bool TryGetFieldDataType(esriFieldType fieldType, out FieldDataType type)
		{
			switch (fieldType)
			{
				case esriFieldType.esriFieldTypeOID:
				case esriFieldType.esriFieldTypeSmallInteger:
				case esriFieldType.esriFieldTypeInteger:
					type = FieldDataType.Integer;
					return true;
				case esriFieldType.esriFieldTypeSingle:
				case esriFieldType.esriFieldTypeDouble:
					type = FieldDataType.Real;
					return true;
				case esriFieldType.esriFieldTypeString:
					type = FieldDataType.Text;
					return true;
			}
			type = FieldDataType.Text;
			return false;
		}

		private static ShapefileShapeType ShapefileShapeTypeOf(esriGeometryType geometryType)
		{
			switch (geometryType)
			{
				case esriGeometryType.esriGeometryPoint:
					return ShapefileShapeType.Point;
				case esriGeometryType.esriGeometryPolyline:
					return ShapefileShapeType.Polyline;
				case esriGeometryType.esriGeometryPolygon:
					return ShapefileShapeType.Polygon;
			}
			throw new NotSupportedException(geometryType.ToString());
		}

		/// <summary>A point, or the vertices of a line or of a polygon's ring.</summary>
		private static void WriteShape(ShapefileDataSourceWriter writer, IGeometry shape)
		{
			IPoint point = shape as IPoint;
			if (point != null)
			{
				writer.WritePointGeometry(new GeometryPoint(point.X, point.Y));
				return;
			}
			IPointCollection points = shape as IPointCollection;
			if (points == null)
			{
				return;
			}
			List<GeometryPoint> vertices = new List<GeometryPoint>();
			for (int i = 0; i < points.PointCount; i++)
			{
				vertices.Add(new GeometryPoint(points.get_Point(i).X, points.get_Point(i).Y));
			}
			if (shape is IPolygon)
			{
				// A shapefile's ring ends on its first vertex.
				if (vertices.Count > 0 && !vertices[0].Equals(vertices[vertices.Count - 1]))
				{
					vertices.Add(vertices[0]);
				}
				writer.WritePolygonGeometry(vertices.ToArray());
			}
			else
			{
				writer.WritePolylineGeometry(vertices.ToArray());
			}
		}
	}
}
