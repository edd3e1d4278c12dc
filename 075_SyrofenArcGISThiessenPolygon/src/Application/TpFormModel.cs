using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

using Syrofen.ArcGIS.ThiessenPolygon.Support;
using Syrofen.Framework.Application;

namespace Syrofen.ArcGIS.ThiessenPolygon.Application
{
	/// <summary>
	/// The model behind the Thiessen-polygon dialog. It computes the Thiessen (Voronoi) cell of every
	/// node point gathered by CreatePolygonLayer, hands the cells' edges to CreatePolygonLayer in the
	/// tab-separated form its ImportPoints reads, and lets CreatePolygonLayer build the polygon feature
	/// class, clipped to the buffered outline of the points.
	/// </summary>
	public class TpFormModel
	{
		public TpFormModel(IApplicationModel applicationModel)
		{
			ApplicationModel = applicationModel;
			OutputName = "ThiessenPolygons";
			IDFieldName = "NodeID";
			BufferPercentage = 10;
		}

		public IApplicationModel ApplicationModel { get; private set; }
		public string OutputName { get; set; }
		public string IDFieldName { get; set; }
		public double BufferPercentage { get; set; }

		/// <summary>
		/// Builds the Thiessen-polygon feature class in the output workspace; true when it was made.
		/// </summary>
		public bool CreatePolygons(IWin32Window owner)
		{
			CreatePolygonLayer layer = CreatePolygonLayer.Current;
			layer.m_TPFormHandle = owner;
			layer.BufferPercentage = BufferPercentage;
			layer.Success = true;
			layer.m_TmpArrayHmID = new ArrayList(layer.arrayHmID);
			layer.m_TmpPolygonPoint = new ArrayList(layer.m_PolygonPoint);
			if (layer.OutputWorkspace == null && layer.OutGxObject is IGxDatabase)
				layer.OutputWorkspace = ((IGxDatabase)layer.OutGxObject).Workspace;

			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			try
			{
				WriteThiessenEdges(path, layer.m_TmpPolygonPoint);
				layer.ImportPoints(path);
			}
			finally
			{
				File.Delete(path);
			}

			layer.ProgressBarStart();
			IFeatureClass featureClass = layer.CreateFeatureClass((IFeatureWorkspace)layer.OutputWorkspace, OutputName, IDFieldName, esriGeometryType.esriGeometryPolygon);
			if (featureClass == null)
			{
				layer.Success = false;
				return false;
			}
			IFeatureCursor cursor = featureClass.Insert(true);
			if (!layer.HmiCreateTable(cursor, featureClass.CreateFeatureBuffer(), null, OutputName, IDFieldName))
				return false;
			cursor.Flush();
			layer.FeatureClassID = featureClass;
			return layer.Success;
		}

		/// <summary>
		/// Writes, for every point i, the edges of its Thiessen cell as pairs of lines "i, x, y" (the
		/// cells of the outer points are closed by a frame ten times the points' extent away), then
		/// the indices of the points on the convex hull, one a line.
		/// </summary>
		public static void WriteThiessenEdges(string path, IList points)
		{
			List<double[]> sites = points.Cast<IPoint>().Select(p => new[] { p.X, p.Y }).ToList();
			double minX = sites.Min(s => s[0]), maxX = sites.Max(s => s[0]);
			double minY = sites.Min(s => s[1]), maxY = sites.Max(s => s[1]);
			double margin = System.Math.Max(System.Math.Max(maxX - minX, maxY - minY), 1) * 10;
			CultureInfo inv = CultureInfo.InvariantCulture;
			using (StreamWriter writer = new StreamWriter(path))
			{
				for (int i = 0; i < sites.Count; i++)
				{
					List<double[]> cell = new List<double[]>
					{
						new[] { minX - margin, minY - margin }, new[] { maxX + margin, minY - margin },
						new[] { maxX + margin, maxY + margin }, new[] { minX - margin, maxY + margin }
					};
					for (int j = 0; j < sites.Count && cell.Count > 0; j++)
					{
						if (j == i || (sites[j][0] == sites[i][0] && sites[j][1] == sites[i][1]))
							continue;
						cell = KeepNearer(cell, sites[i], sites[j]);
					}
					for (int k = 0; k < cell.Count; k++)
					{
						double[] a = cell[k], b = cell[(k + 1) % cell.Count];
						writer.WriteLine(string.Format(inv, "{0}\t{1:R}\t{2:R}", i, a[0], a[1]));
						writer.WriteLine(string.Format(inv, "{0}\t{1:R}\t{2:R}", i, b[0], b[1]));
					}
				}
				foreach (int index in HullIndices(sites))
					writer.WriteLine(index.ToString(inv));
			}
		}

		/// <summary>The part of the convex cell nearer to site than to other.</summary>
		private static List<double[]> KeepNearer(List<double[]> cell, double[] site, double[] other)
		{
			double nx = other[0] - site[0], ny = other[1] - site[1];
			double c = (nx * (other[0] + site[0]) + ny * (other[1] + site[1])) / 2;
			List<double[]> result = new List<double[]>();
			for (int k = 0; k < cell.Count; k++)
			{
				double[] p = cell[k], q = cell[(k + 1) % cell.Count];
				double dp = nx * p[0] + ny * p[1] - c, dq = nx * q[0] + ny * q[1] - c;
				if (dp <= 0)
					result.Add(p);
				if ((dp <= 0) != (dq <= 0))
				{
					double t = dp / (dp - dq);
					result.Add(new[] { p[0] + t * (q[0] - p[0]), p[1] + t * (q[1] - p[1]) });
				}
			}
			return result;
		}

		private static IEnumerable<int> HullIndices(List<double[]> sites)
		{
			List<int> order = Enumerable.Range(0, sites.Count).OrderBy(i => sites[i][0]).ThenBy(i => sites[i][1]).ToList();
			if (order.Count < 3)
				return order;
			int[] hull = new int[order.Count * 2];
			int n = 0;
			for (int pass = 0; pass < 2; pass++)
			{
				int start = n;
				foreach (int i in pass == 0 ? order : Enumerable.Reverse(order))
				{
					while (n >= start + 2 && Cross(sites[hull[n - 2]], sites[hull[n - 1]], sites[i]) <= 0)
						n--;
					hull[n++] = i;
				}
				n--;
			}
			return hull.Take(n).Distinct();
		}

		private static double Cross(double[] a, double[] b, double[] p)
		{
			return (b[0] - a[0]) * (p[1] - a[1]) - (b[1] - a[1]) * (p[0] - a[0]);
		}
	}
}
