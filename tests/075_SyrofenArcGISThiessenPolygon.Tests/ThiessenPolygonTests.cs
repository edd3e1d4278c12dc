using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using Syrofen.ArcGIS.ThiessenPolygon;
using Syrofen.ArcGIS.ThiessenPolygon.Application;
using Syrofen.ArcGIS.ThiessenPolygon.Support;

using Xunit;

namespace Syrofen.ArcGIS.ThiessenPolygon.Tests
{
	[Collection("Sequential")]
	public class ThiessenPolygonTests
	{
		private static IPoint Point(double x, double y)
		{
			return new PointClass { X = x, Y = y };
		}

		/// <summary>
		/// The host's run: the nodes and output workspace are set as Initialize sets them, the dialog
		/// opens through ShowApplication and is confirmed, and Finalize hands back a feature class
		/// with one polygon per node, each holding its own node and the node's ID.
		/// </summary>
		[Fact]
		public void GeneratorMakesOnePolygonPerPoint()
		{
			double[][] sites = { new[] { 0.0, 0.0 }, new[] { 100.0, 0.0 }, new[] { 0.0, 100.0 }, new[] { 100.0, 100.0 }, new[] { 50.0, 40.0 } };
			CreatePolygonLayer layer = CreatePolygonLayer.Current;
			layer.OutputWorkspace = new MemoryWorkspace(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
			layer.arrayHmID.Clear();
			layer.m_PolygonPoint.Clear();
			for (int i = 0; i < sites.Length; i++)
			{
				layer.arrayHmID.Add(101 + i);
				layer.m_PolygonPoint.Add(Point(sites[i][0], sites[i][1]));
			}

			HThiessenPolygon generator = new HThiessenPolygon(null);
			using (Form host = new Form())
			using (Timer confirm = new Timer { Interval = 200 })
			{
				confirm.Tick += delegate
				{
					TPForm dialog = System.Windows.Forms.Application.OpenForms.OfType<TPForm>().FirstOrDefault();
					if (dialog != null)
					{
						confirm.Stop();
						((Button)dialog.AcceptButton).PerformClick();
					}
				};
				confirm.Start();
				generator.ShowApplication(host.Handle.ToInt32(), null, null);
			}
			object result;
			Assert.True(generator.Finalize(out result));

			IFeatureClass featureClass = (IFeatureClass)result;
			int idField = featureClass.Fields.FindField("NodeID");
			List<IFeature> features = new List<IFeature>();
			IFeatureCursor cursor = featureClass.Search(null, false);
			for (IFeature f = cursor.NextFeature(); f != null; f = cursor.NextFeature())
				features.Add(f);
			Assert.Equal(sites.Length, features.Count);
			for (int i = 0; i < sites.Length; i++)
			{
				IFeature feature = features.Single(f => (int)f.get_Value(idField) == 101 + i);
				Assert.True(((IRelationalOperator)feature.Shape).Contains(Point(sites[i][0], sites[i][1])));
				Assert.True(((IArea)feature.Shape).Area > 0);
			}
			// The cells tile the buffered outline without overlap: the middle point's cell is the
			// diamond-like region nearer to it than to the corners.
			IFeature middle = features.Single(f => (int)f.get_Value(idField) == 105);
			Assert.False(((IRelationalOperator)middle.Shape).Contains(Point(5, 5)));
			Assert.True(((IRelationalOperator)middle.Shape).Contains(Point(50, 60)));
		}

		/// <summary>
		/// The outline round the points is built from every point, whatever their order (the sort
		/// once wrote one point over another).
		/// </summary>
		[Fact]
		public void OutlineKeepsEveryPointWhenSorting()
		{
			IPointCollection points = new MultipointClass();
			object missing = Type.Missing;
			foreach (IPoint p in new[] { Point(10, 0), Point(0, 10), Point(0, 0), Point(10, 10) })
				points.AddPoint(p, ref missing, ref missing);

			IPolygon outline = CreatePolygonLayer.Current.PointToPolygon(points);

			Assert.Equal(100, ((IArea)outline).Area, 6);
		}

		/// <summary>
		/// The link ID type is that of the named field; a name no field has gives integer.
		/// </summary>
		[Fact]
		public void LinkIDTakesTheNamedFieldsType()
		{
			IFieldsEdit fields = new FieldsClass();
			fields.AddField(new FieldClass { Name = "Label", Type = esriFieldType.esriFieldTypeString });
			IFeatureClass featureClass = new MemoryWorkspace("w").CreateFeatureClass("nodes", fields, null, null, esriFeatureType.esriFTSimple, "Shape", "");
			IFeature feature = featureClass.CreateFeature();

			ArcObjectsLibrary.Current.GetLinkID(feature, "Label");
			Assert.Equal(esriFieldType.esriFieldTypeString, ArcObjectsLibrary.Current.LinkID);
			ArcObjectsLibrary.Current.GetLinkID(feature, "Missing");
			Assert.Equal(esriFieldType.esriFieldTypeInteger, ArcObjectsLibrary.Current.LinkID);
			ArcObjectsLibrary.FinalizeSingleton();
		}
	}
}
