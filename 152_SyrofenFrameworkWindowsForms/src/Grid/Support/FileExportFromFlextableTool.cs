using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using NetTopologySuite.IO.Esri.Dbf;
using NetTopologySuite.IO.Esri.Dbf.Fields;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;

namespace Syrofen.Framework.Windows.Forms.Grid.Support
{
	/// <summary>
	/// Writes the rows of a flex table to a file, each cell as the table shows it: delimited text
	/// (a heading line of column labels, then a line a row), a shapefile of the rows' elements (the
	/// element's geometry with the row's values as attributes), or the rows alone as a dBASE table.
	/// </summary>
	public class FileExportFromFlextableTool
	{
		private readonly SyrofenFormModel m_formModel;

		public FileExportFromFlextableTool(SyrofenFormModel formModel)
		{
			m_formModel = formModel;
		}

		public void ExportToFile(ITableEditorModel tableModel, string fileName, IProgressIndicator progressIndicator, string delimiter)
		{
			List<ColumnDefinition> columns = Columns(tableModel);
			using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
			{
				writer.WriteLine(string.Join(delimiter, columns.Select(c => Quoted(c.Label, delimiter))));
				ForEachRow(tableModel, progressIndicator, fileName, row =>
					writer.WriteLine(string.Join(delimiter, columns.Select(c => Quoted(TableModelLibrary.GetCellDisplayValue(tableModel, c, row), delimiter)))));
			}
		}

		/// <summary>
		/// Gives false, writing nothing, where the table's elements have no geometry.
		/// </summary>
		public bool ExportToShapefile(ITableEditorModel tableModel, string fileName, IProgressIndicator progressIndicator)
		{
			IDomainElementEditorModel elementModel = tableModel as IDomainElementEditorModel;
			IDomainProject project = m_formModel is FlexTableFormModel ? ((FlexTableFormModel)m_formModel).CurrentProject as IDomainProject : null;
			if (elementModel == null || project == null)
			{
				return false;
			}

			IField geometryField = project.DomainDataSet.DomainElementManager(elementModel.ElementTypeID).DomainElementField("HMIGeometry");
			if (!(geometryField is IGeometryPointField || geometryField is IGeometryPolylineField || geometryField is IGeometryPolygonField))
			{
				return false;
			}

			List<ColumnDefinition> columns = Columns(tableModel);
			List<DbfField> fields = NewDbfFields(columns);
			GeometryFactory factory = new GeometryFactory();
			List<IFeature> features = new List<IFeature>();
			ForEachRow(tableModel, progressIndicator, fileName, row =>
			{
				AttributesTable attributes = new AttributesTable();
				for (int i = 0; i < fields.Count; i++)
				{
					attributes.Add(fields[i].Name, TableModelLibrary.GetCellDisplayValue(tableModel, columns[i], row));
				}
				features.Add(new Feature(NewGeometry(factory, geometryField, elementModel.ElementIdAt(row)), attributes));
			});
			if (features.Count == 0)
			{
				return false;
			}

			Shapefile.WriteAllFeatures(features, fileName);
			return true;
		}

		/// <summary>
		/// The rows go into the dBASE file beside fileName, with no geometry.
		/// </summary>
		public bool ExportTableModelDBF(ITableEditorModel tableModel, string fileName, IProgressIndicator progressIndicator)
		{
			List<ColumnDefinition> columns = Columns(tableModel);
			List<DbfField> fields = NewDbfFields(columns);
			using (DbfWriter writer = new DbfWriter(Path.ChangeExtension(fileName, ".dbf"), fields))
			{
				ForEachRow(tableModel, progressIndicator, fileName, row =>
				{
					for (int i = 0; i < fields.Count; i++)
					{
						fields[i].Value = TableModelLibrary.GetCellDisplayValue(tableModel, columns[i], row);
					}
					writer.Write();
				});
			}
			return true;
		}

		private static List<ColumnDefinition> Columns(ITableEditorModel tableModel)
		{
			return tableModel.ColumnDefinitions.Cast<ColumnDefinition>().ToList();
		}

		/// <summary>
		/// A value holding the delimiter or a quote is put in quotes, its quotes doubled.
		/// </summary>
		private static string Quoted(string value, string delimiter)
		{
			return value.Contains(delimiter) || value.Contains("\"") ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
		}

		private static void ForEachRow(ITableEditorModel tableModel, IProgressIndicator progressIndicator, string fileName, Action<int> writeRow)
		{
			if (progressIndicator != null)
			{
				progressIndicator.AddTask(TextManager.Current["ExportToFile", Path.GetFileName(fileName)]);
				progressIndicator.IncrementTask();
				progressIndicator.BeginTask(tableModel.Count);
			}
			for (int row = 0; row < tableModel.Count; row++)
			{
				if (progressIndicator != null && progressIndicator.IsAborted)
				{
					break;
				}
				writeRow(row);
				if (progressIndicator != null)
				{
					progressIndicator.IncrementStep();
				}
			}
			if (progressIndicator != null)
			{
				progressIndicator.EndTask();
				progressIndicator.Done();
			}
		}

		/// <summary>
		/// Values are kept as shown, as text; dBASE names are at most 10 characters, made unique.
		/// </summary>
		private static List<DbfField> NewDbfFields(List<ColumnDefinition> columns)
		{
			List<DbfField> fields = new List<DbfField>();
			HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (ColumnDefinition column in columns)
			{
				string name = new string(column.Label.Where(char.IsLetterOrDigit).Take(10).ToArray());
				if (name.Length == 0)
				{
					name = "Field";
				}
				for (int n = 1; !names.Add(name); n++)
				{
					string suffix = n.ToString();
					name = name.Substring(0, Math.Min(name.Length, 10 - suffix.Length)) + suffix;
				}
				fields.Add(new DbfCharacterField(name, 254));
			}
			return fields;
		}

		private static Geometry NewGeometry(GeometryFactory factory, IField geometryField, int elementId)
		{
			if (geometryField is IGeometryPointField)
			{
				GeometryPoint point = ((IGeometryPointField)geometryField).GetPoint(elementId);
				return factory.CreatePoint(new Coordinate(point.x, point.y));
			}
			if (geometryField is IGeometryPolylineField)
			{
				return factory.CreateLineString(((IGeometryPolylineField)geometryField).GetPoints(elementId).Select(p => new Coordinate(p.x, p.y)).ToArray());
			}
			GeometryPoint[][] rings = ((IGeometryPolygonField)geometryField).GetRings(elementId);
			return factory.CreatePolygon(
				factory.CreateLinearRing(rings[0].Select(p => new Coordinate(p.x, p.y)).ToArray()),
				rings.Skip(1).Select(r => factory.CreateLinearRing(r.Select(p => new Coordinate(p.x, p.y)).ToArray())).ToArray());
		}
	}
}
