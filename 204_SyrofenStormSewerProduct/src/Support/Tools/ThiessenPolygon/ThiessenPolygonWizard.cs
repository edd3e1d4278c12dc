using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Shapefile;

namespace Syrofen.StormSewerProduct.Support.Tools
{
	/// <summary>
	/// The Thiessen polygon tool (its caller is OpenThiessenPolygonAction): each node of
	/// the input (the selected ones of the input's node managers, or all of them when none is
	/// selected) gets the polygon of the points nearer to it than to any other node, within the
	/// nodes' extent widened by a buffer percentage; the polygons are written to a polygon shapefile
	/// with the node's ID and label, for the load builder to allocate loads by.
	/// </summary>
	public class ThiessenPolygonWizard : Form
	{
		private readonly TextBox textBoxFileName = new TextBox();
		private readonly NumericUpDown numericUpDownBuffer = new NumericUpDown();

		private ThiessenPolygonWizard()
		{
			Text = TextManager.Current["ThiessenPolygonWizard"];
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(420, 110);
			MinimizeBox = MaximizeBox = false;

			Label labelFile = new Label { Text = "Output shapefile:", Left = 10, Top = 14, Width = 110 };
			textBoxFileName.SetBounds(120, 10, 240, 20);
			Button buttonBrowse = new Button { Text = "...", Left = 365, Top = 9, Width = 40 };
			buttonBrowse.Click += delegate
			{
				using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Shapefile (*.shp)|*.shp", FileName = textBoxFileName.Text })
				{
					if (dialog.ShowDialog(this) == DialogResult.OK)
						textBoxFileName.Text = dialog.FileName;
				}
			};
			Label labelBuffer = new Label { Text = "Buffer (%):", Left = 10, Top = 44, Width = 110 };
			numericUpDownBuffer.SetBounds(120, 40, 80, 20);
			numericUpDownBuffer.Maximum = 1000;
			numericUpDownBuffer.Value = 10;
			Button buttonOK = new Button { Text = "OK", Left = 250, Top = 75, Width = 75, DialogResult = DialogResult.OK };
			Button buttonCancel = new Button { Text = "Cancel", Left = 330, Top = 75, Width = 75, DialogResult = DialogResult.Cancel };
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
			Controls.AddRange(new Control[] { labelFile, textBoxFileName, buttonBrowse, labelBuffer, numericUpDownBuffer, buttonOK, buttonCancel });
		}

		/// <summary>
		/// Asks for the output file and buffer, then writes the polygons; OK when they were written.
		/// </summary>
		public static DialogResult Show(InputContext input, IApplicationModel applicationModel)
		{
			using (ThiessenPolygonWizard wizard = new ThiessenPolygonWizard())
			{
				if (wizard.ShowDialog(applicationModel.UserInterface.OwnerWindow as IWin32Window) != DialogResult.OK ||
					wizard.textBoxFileName.Text.Trim().Length == 0)
				{
					return DialogResult.Cancel;
				}
				WritePolygons(input, wizard.textBoxFileName.Text.Trim(), (double)wizard.numericUpDownBuffer.Value);
				return DialogResult.OK;
			}
		}

		/// <summary>Writes one polygon per node of the input; returns the number written.</summary>
		public static int WritePolygons(InputContext input, string shapefileName, double bufferPercent)
		{
			List<int> ids = new List<int>();
			List<string> labels = new List<string>();
			List<GeometryPoint> points = new List<GeometryPoint>();
			foreach (IDomainElementManager manager in input.NodeManagers)
			{
				if (manager == null)
					continue;
				foreach (int id in manager.ElementIDs())
				{
					if (!IsInput(input, manager, id))
						continue;
					ids.Add(id);
					labels.Add(manager.Element(id).Label);
					points.Add((GeometryPoint)manager.DomainElementField("HMIGeometry", "HmiDataSetGeometry").GetValue(id));
				}
			}

			List<GeometryPoint[]> polygons = ThiessenPolygons(points, bufferPercent);

			ShapefileDataSourceWriter writer = new ShapefileDataSourceWriter();
			try
			{
				DBFFieldInfo label = new DBFFieldInfo("LABEL", DBFFieldType.Text);
				label.FieldLength = 50;
				writer.CreateDataFile(shapefileName, new DBFFieldInfo[] { new DBFFieldInfo("ID", DBFFieldType.Numeric), label }, true, ShapeType.Polygon);
				for (int i = 0; i < polygons.Count; i++)
				{
					writer.AddRecordBegin();
					writer.WriteFieldData(ids[i], "ID");
					writer.WriteFieldData(labels[i], "LABEL");
					writer.WritePolygonGeometry(polygons[i]);
					writer.AddRecordEnd();
				}
			}
			finally
			{
				writer.Close();
				((IDisposable)writer).Dispose();
			}
			return polygons.Count;
		}

		private static bool IsInput(InputContext input, IDomainElementManager manager, int id)
		{
			bool anySelected = false;
			if (input.SelectedElements != null)
			{
				foreach (ElementIdentifier selected in input.SelectedElements)
				{
					foreach (IDomainElementManager nodeManager in input.NodeManagers)
					{
						if (nodeManager != null && nodeManager.Exists(selected.ID))
						{
							anySelected = true;
							if (selected.ID == id)
								return true;
						}
					}
				}
			}
			return !anySelected;
		}

		/// <summary>
		/// Each point's cell (closed ring): the extent widened by the buffer percentage of its larger
		/// side, cut by the half-plane nearer to the point for every other point.
		/// </summary>
		public static List<GeometryPoint[]> ThiessenPolygons(IList<GeometryPoint> points, double bufferPercent)
		{
			List<GeometryPoint[]> cells = new List<GeometryPoint[]>();
			if (points.Count == 0)
				return cells;
			double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
			foreach (GeometryPoint p in points)
			{
				minX = Math.Min(minX, p.X); maxX = Math.Max(maxX, p.X);
				minY = Math.Min(minY, p.Y); maxY = Math.Max(maxY, p.Y);
			}
			double buffer = Math.Max(Math.Max(maxX - minX, maxY - minY), 1.0) * bufferPercent / 100.0;
			minX -= buffer; minY -= buffer; maxX += buffer; maxY += buffer;

			for (int i = 0; i < points.Count; i++)
			{
				List<GeometryPoint> cell = new List<GeometryPoint> {
					new GeometryPoint(minX, minY), new GeometryPoint(maxX, minY), new GeometryPoint(maxX, maxY), new GeometryPoint(minX, maxY) };
				for (int j = 0; j < points.Count && cell.Count > 0; j++)
				{
					if (j != i && (points[j].X != points[i].X || points[j].Y != points[i].Y))
						cell = Clip(cell, points[i], points[j]);
				}
				if (cell.Count > 0)
					cell.Add(cell[0]);
				cells.Add(cell.ToArray());
			}
			return cells;
		}

		/// <summary>The part of the convex ring nearer to p than to q (Sutherland-Hodgman on the bisector).</summary>
		private static List<GeometryPoint> Clip(List<GeometryPoint> ring, GeometryPoint p, GeometryPoint q)
		{
			double dx = q.X - p.X, dy = q.Y - p.Y;
			double mx = (p.X + q.X) / 2.0, my = (p.Y + q.Y) / 2.0;
			Func<GeometryPoint, double> side = v => (v.X - mx) * dx + (v.Y - my) * dy;
			List<GeometryPoint> result = new List<GeometryPoint>();
			for (int k = 0; k < ring.Count; k++)
			{
				GeometryPoint a = ring[k], b = ring[(k + 1) % ring.Count];
				double sa = side(a), sb = side(b);
				if (sa <= 0)
					result.Add(a);
				if ((sa < 0 && sb > 0) || (sa > 0 && sb < 0))
				{
					double t = sa / (sa - sb);
					result.Add(new GeometryPoint(a.X + t * (b.X - a.X), a.Y + t * (b.Y - a.Y)));
				}
			}
			return result;
		}
	}
}
