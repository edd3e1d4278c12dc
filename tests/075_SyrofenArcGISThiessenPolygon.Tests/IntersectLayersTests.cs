/*
 * Checks IntersectLayers.DoIntersection on two in-memory polygon classes: a 10×10 intersect square
 * and two overlay squares, only one of which overlaps it. PolygonClass and AddSquare build the
 * inputs. The single resulting piece is read back from the output workspace, which is opened under
 * the fixed geodatabase path, and its area and attributes are checked.
 */
using System;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using Syrofen.ArcGIS.ThiessenPolygon.Support;

using Xunit;

namespace Syrofen.ArcGIS.ThiessenPolygon.Tests
{
	[Collection("Sequential")]
	public class IntersectLayersTests
	{
		// The output geodatabase, dataset and class that DoIntersection writes to.
		private const string OutputDatabase = "C:\\WRHWorking\\Samples\\LoadbuilderTest\\LoadBuild44a.MDB";

		/// <summary>
		/// Each class gets OBJECTID and Shape first and then one string field per attribute, so
		/// attribute values start at field index 2.
		/// </summary>
		private static IFeatureClass PolygonClass(MemoryWorkspace workspace, string name, params string[] attributes)
		{
			IFieldsEdit fields = new FieldsClass();
			fields.AddField(new FieldClass { Name = "OBJECTID", Type = esriFieldType.esriFieldTypeOID });
			fields.AddField(new FieldClass { Name = "Shape", Type = esriFieldType.esriFieldTypeGeometry });
			foreach (string attribute in attributes)
				fields.AddField(new FieldClass { Name = attribute, AliasName = attribute, Type = esriFieldType.esriFieldTypeString });
			return workspace.CreateFeatureClass(name, fields, null, null, esriFeatureType.esriFTSimple, "Shape", "");
		}

		private static void AddSquare(IFeatureClass featureClass, double x, double y, double size, params object[] values)
		{
			IPointCollection ring = new PolygonClass();
			object missing = Type.Missing;
			// The four corners of a square with side size and lower-left corner (x, y).
			foreach (double[] c in new[] { new[] { x, y }, new[] { x, y + size }, new[] { x + size, y + size }, new[] { x + size, y } })
				ring.AddPoint(new PointClass { X = c[0], Y = c[1] }, ref missing, ref missing);
			IFeatureBuffer buffer = featureClass.CreateFeatureBuffer();
			buffer.Shape = (IGeometry)ring;
			for (int i = 0; i < values.Length; i++)
				buffer.set_Value(2 + i, values[i]);
			featureClass.Insert(true).InsertFeature(buffer);
		}

		/// <summary>
		/// Each intersect polygon is cut by every overlay polygon it meets; the piece carries the
		/// intersect polygon's attributes and the overlay's, a clashing overlay name renamed.
		/// </summary>
		[Fact]
		public void IntersectionWritesOnePiecePerOverlappingPair()
		{
			MemoryWorkspace source = new MemoryWorkspace(System.IO.Path.GetRandomFileName());
			MemoryWorkspace output = new MemoryWorkspace(OutputDatabase);
			try
			{
				// Creates the base dataset in the output workspace before DoIntersection runs.
				output.CreateFeatureDataset("base", null);
				IFeatureClass polygons = PolygonClass(source, "polygons", "NAME");
				AddSquare(polygons, 0, 0, 10, "P1");
				IFeatureClass zones = PolygonClass(source, "zones", "NAME", "ZONE");
				// Z1 spans x 5 to 15 against P1's 0 to 10, a 5×10 overlap, while Z2 at (30, 30)
				// does not meet P1.
				AddSquare(zones, 5, 0, 10, "Z1", "north");
				AddSquare(zones, 30, 30, 10, "Z2", "south");

				IntersectLayers.Current.DoIntersection(polygons, zones);

				IFeatureClass result = output.OpenFeatureClass("outputFClass1");
				IFeatureCursor cursor = result.Search(null, false);
				IFeature piece = cursor.NextFeature();
				Assert.Null(cursor.NextFeature());
				// The single piece is the 5×10 overlap, so its area is 50, checked to 6 decimal
				// places.
				Assert.Equal(50, ((IArea)piece.Shape).Area, 6);
				Assert.Equal("P1", piece.get_Value(result.Fields.FindField("NAME")));
				// The overlay's NAME clashes with the intersect class's NAME and comes out as
				// NAME10, while ZONE has no clash and keeps its name.
				Assert.Equal("Z1", piece.get_Value(result.Fields.FindField("NAME10")));
				Assert.Equal("north", piece.get_Value(result.Fields.FindField("ZONE")));
			}
			finally
			{
				output.Close();
				source.Close();
				IntersectLayers.FinalizeSingleton();
			}
		}
	}
}
