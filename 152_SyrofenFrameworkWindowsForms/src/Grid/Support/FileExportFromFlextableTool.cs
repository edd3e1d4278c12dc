/*
 * Each export reads the table's ColumnDefinitions in order and takes every cell's text from
 * TableModelLibrary.GetCellDisplayValue. ExportToFile, ExportToShapefile and ExportTableModelDBF
 * walk every row through ForEachRow, which drives the optional progress indicator and stops early
 * on abort. ExportTableModelCSV and ExportToExcel instead choose their rows first with
 * ExportedRows, filtering by ids and topology flags, and give false on abort. The element types,
 * the geometry and the sheet and file labels all come from the current project. That project is
 * reached only when the form model is a FlexTableFormModel whose CurrentProject is an
 * IDomainProject.
 */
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

using Excel = Microsoft.Office.Interop.Excel;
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
		/// <summary>
		/// Used only to reach the current project; any other kind of form model makes
		/// ExportToShapefile give false and the labels fall back to tableModel.Label.
		/// </summary>
		private readonly SyrofenFormModel m_formModel;

		public FileExportFromFlextableTool(SyrofenFormModel formModel)
		{
			m_formModel = formModel;
		}

		public void ExportToFile(ITableEditorModel tableModel, string fileName, IProgressIndicator progressIndicator, string delimiter)
		{
			List<ColumnDefinition> columns = Columns(tableModel);
			// Any existing file is overwritten (append is false), and the text is written as
			// UTF-8.
			using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
			{
				// Heading line first: with delimiter ";" and columns labelled Name and A;B, the
				// line is Name;"A;B".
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

			// The element type's geometry field; any field other than point, polyline or polygon
			// returns false before a row is read.
			IField geometryField = project.DomainDataSet.DomainElementManager(elementModel.ElementTypeID).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
			if (!(geometryField is IGeometryPointField || geometryField is IGeometryPolylineField || geometryField is IGeometryPolygonField))
			{
				return false;
			}

			List<ColumnDefinition> columns = Columns(tableModel);
			// Attribute names are the dBASE field names, not the raw labels, so a label "Pipe
			// Length (m)" is stored as PipeLength.
			List<DbfField> fields = NewDbfFields(columns);
			GeometryFactory factory = new GeometryFactory();
			List<IFeature> features = new List<IFeature>();
			ForEachRow(tableModel, progressIndicator, fileName, row =>
			{
				AttributesTable attributes = new AttributesTable();
				for (int i = 0; i < fields.Count; i++)
				{
					// fields and columns share an index, because NewDbfFields makes one field for
					// each column, in the same order.
					attributes.Add(fields[i].Name, TableModelLibrary.GetCellDisplayValue(tableModel, columns[i], row));
				}
				// The geometry is read by the row's element id, not by the row index.
				features.Add(new Feature(NewGeometry(factory, geometryField, elementModel.ElementIdAt(row)), attributes));
			});
			// An empty table, or an abort before the first row, leaves no features, so no file is
			// written.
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
			// Only the extension is swapped, so both "out.shp" and "out" give "out.dbf".
			using (DbfWriter writer = new DbfWriter(Path.ChangeExtension(fileName, ".dbf"), fields))
			{
				ForEachRow(tableModel, progressIndicator, fileName, row =>
				{
					for (int i = 0; i < fields.Count; i++)
					{
						// Each field's Value is overwritten for this row, and Write then stores
						// the current values as one record, so the values must be set before
						// Write.
						fields[i].Value = TableModelLibrary.GetCellDisplayValue(tableModel, columns[i], row);
					}
					writer.Write();
				});
			}
			return true;
		}

		/// <summary>
		/// Writes the table's rows, comma delimited, to the file the text "csvPath" names for the
		/// export folder and the table's element type. Only the rows of ids are written, unless the
		/// whole table is exported; with excludeTopologyInactiveElements, rows whose element
		/// topologyActiveValues marks inactive are left out. False where the export was aborted.
		/// </summary>
		public bool ExportTableModelCSV(ITableEditorModel tableModel, string exportLocation, IProgressIndicator progressIndicator, HmIDCollection ids, System.Collections.IDictionary topologyActiveValues, bool isFullTableModelExport, bool excludeTopologyInactiveElements)
		{
			const string delimiter = ",";
			List<ColumnDefinition> columns = Columns(tableModel);
			// Rows are chosen before the file is opened and stay in table order.
			List<int> rows = ExportedRows(tableModel, ids, topologyActiveValues, isFullTableModelExport, excludeTopologyInactiveElements);
			// The path is the text found under "csvPath", with the export folder and the element
			// type label passed as its arguments.
			string fileName = TextManager.Current["csvPath", exportLocation, ElementTypeLabel(tableModel)];
			using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
			{
				writer.WriteLine(string.Join(delimiter, columns.Select(c => Quoted(c.Label, delimiter))));
				foreach (int row in rows)
				{
					// Abort is checked before each row; returning inside the using block still
					// closes the file, which keeps the rows already written.
					if (progressIndicator != null && progressIndicator.IsAborted)
					{
						return false;
					}
					writer.WriteLine(string.Join(delimiter, columns.Select(c => Quoted(TableModelLibrary.GetCellDisplayValue(tableModel, c, row), delimiter))));
				}
			}
			return true;
		}

		/// <summary>
		/// Writes the table's rows (chosen as for ExportTableModelCSV) into the worksheet, a heading
		/// row of column labels first; the sheet is named after the table's element type.
		/// </summary>
		public bool ExportToExcel(ITableEditorModel tableModel, string exportLocation, IProgressIndicator progressIndicator, Excel.Worksheet worksheet, HmIDCollection ids, System.Collections.IDictionary topologyActiveValues, bool isFullTableModelExport, bool excludeTopologyInactiveElements, string specialTableTag)
		{
			List<ColumnDefinition> columns = Columns(tableModel);
			List<int> rows = ExportedRows(tableModel, ids, topologyActiveValues, isFullTableModelExport, excludeTopologyInactiveElements);
			// Row 0 holds the labels, so data row i goes to values[i + 1]; 3 rows of 4 columns
			// make a 4 by 4 array.
			object[,] values = new object[rows.Count + 1, columns.Count];
			for (int column = 0; column < columns.Count; column++)
			{
				values[0, column] = columns[column].Label;
			}
			for (int i = 0; i < rows.Count; i++)
			{
				if (progressIndicator != null && progressIndicator.IsAborted)
				{
					// On abort nothing reaches the sheet, because the values are written only
					// after this loop.
					return false;
				}
				for (int column = 0; column < columns.Count; column++)
				{
					values[i + 1, column] = TableModelLibrary.GetCellDisplayValue(tableModel, columns[column], rows[i]);
				}
			}
			worksheet.Name = ElementTypeLabel(tableModel);
			// A single bulk write: A1 is resized to the array's size, so 4 rows by 4 columns fill
			// A1:D4.
			worksheet.get_Range("A1", Type.Missing).get_Resize(values.GetLength(0), values.GetLength(1)).set_Value(Excel.XlRangeValueDataType.xlRangeValueDefault, values);
			return true;
		}

		private List<int> ExportedRows(ITableEditorModel tableModel, HmIDCollection ids, System.Collections.IDictionary topologyActiveValues, bool isFullTableModelExport, bool excludeTopologyInactiveElements)
		{
			IDomainElementEditorModel elementModel = tableModel as IDomainElementEditorModel;
			List<int> rows = new List<int>();
			for (int row = 0; row < tableModel.Count; row++)
			{
				// A table that is not an element model has no ids, so all of its rows are kept.
				if (elementModel != null)
				{
					int id = elementModel.ElementIdAt(row);
					// Unless the whole table is exported, a null ids keeps every row and a
					// non-null ids keeps only the listed elements.
					if (!isFullTableModelExport && ids != null && !ids.Contains(id))
					{
						continue;
					}
					// Only an entry holding the boolean false drops the row; an id missing from
					// the dictionary, or any other value, keeps it.
					if (excludeTopologyInactiveElements && topologyActiveValues != null && topologyActiveValues.Contains(id) && false.Equals(topologyActiveValues[id]))
					{
						continue;
					}
				}
				rows.Add(row);
			}
			return rows;
		}

		private string ElementTypeLabel(ITableEditorModel tableModel)
		{
			IDomainElementEditorModel elementModel = tableModel as IDomainElementEditorModel;
			IDomainProject project = m_formModel is FlexTableFormModel ? ((FlexTableFormModel)m_formModel).CurrentProject as IDomainProject : null;
			// Falls back to the table's own label when the table is not an element model or there
			// is no project.
			return elementModel != null && project != null ? project.DomainDataSet.DomainElementManager(elementModel.ElementTypeID).DomainElementType().Label : tableModel.Label;
		}

		private static List<ColumnDefinition> Columns(ITableEditorModel tableModel)
		{
			// Cast throws InvalidCastException if any column definition is not a ColumnDefinition.
			return tableModel.ColumnDefinitions.Cast<ColumnDefinition>().ToList();
		}

		/// <summary>
		/// A value holding the delimiter or a quote is put in quotes, its quotes doubled.
		/// </summary>
		private static string Quoted(string value, string delimiter)
		{
			// With delimiter "," the value 5" tall becomes "5"" tall", and a value with neither a
			// delimiter nor a quote is returned unchanged.
			return value.Contains(delimiter) || value.Contains("\"") ? "\"" + value.Replace("\"", "\"\"") + "\"" : value;
		}

		private static void ForEachRow(ITableEditorModel tableModel, IProgressIndicator progressIndicator, string fileName, Action<int> writeRow)
		{
			if (progressIndicator != null)
			{
				// One progress task per export, named after the file; BeginTask gets the row
				// count, so each IncrementStep stands for one row.
				progressIndicator.AddTask(TextManager.Current["ExportToFile", Path.GetFileName(fileName)]);
				progressIndicator.IncrementTask();
				progressIndicator.BeginTask(tableModel.Count);
			}
			for (int row = 0; row < tableModel.Count; row++)
			{
				if (progressIndicator != null && progressIndicator.IsAborted)
				{
					// An abort ends the loop but not the export: rows already handed to writeRow
					// stay, and the caller goes on to write what it gathered.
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
				// EndTask and Done run whether or not the loop was aborted.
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
				// Keeps only the letters and digits of the label, at most ten of them, so "Flow
				// (l/s)" gives Flowls.
				string name = new string(column.Label.Where(char.IsLetterOrDigit).Take(10).ToArray());
				if (name.Length == 0)
				{
					// A label with no letters or digits, such as "%", gets the name Field.
					name = "Field";
				}
				// Names clash ignoring case. Each retry cuts the previous try to make room and
				// appends n, so a second "Size" becomes Size1, and then Size12 if Size1 is taken
				// too.
				for (int n = 1; !names.Add(name); n++)
				{
					string suffix = n.ToString();
					name = name.Substring(0, Math.Min(name.Length, 10 - suffix.Length)) + suffix;
				}
				// Every field is a character field 254 wide, so numbers are stored as their
				// displayed text.
				fields.Add(new DbfCharacterField(name, 254));
			}
			return fields;
		}

		private static Geometry NewGeometry(GeometryFactory factory, IField geometryField, int elementId)
		{
			if (geometryField is IGeometryPointField)
			{
				GeometryPoint point = ((IGeometryPointField)geometryField).GetPoint(elementId);
				// Only x and y are carried into the coordinate.
				return factory.CreatePoint(new Coordinate(point.x, point.y));
			}
			if (geometryField is IGeometryPolylineField)
			{
				return factory.CreateLineString(((IGeometryPolylineField)geometryField).GetPoints(elementId).Select(p => new Coordinate(p.x, p.y)).ToArray());
			}
			// Anything that is not a point or a polyline is treated as a polygon, since
			// ExportToShapefile passes only those three kinds; the first ring is the shell and the
			// others become holes.
			GeometryPoint[][] rings = ((IGeometryPolygonField)geometryField).GetRings(elementId);
			return factory.CreatePolygon(
				factory.CreateLinearRing(rings[0].Select(p => new Coordinate(p.x, p.y)).ToArray()),
				rings.Skip(1).Select(r => factory.CreateLinearRing(r.Select(p => new Coordinate(p.x, p.y)).ToArray())).ToArray());
		}
	}
}
