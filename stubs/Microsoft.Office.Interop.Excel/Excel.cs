// Stand-in for Microsoft.Office.Interop.Excel (the COM interop of Microsoft Excel, an outside
// program): the interfaces and enumerations that the flex-table Excel export uses (141's
// ExcelExportAction, 152's FileExportFromFlextableTool), and an application that does their work
// itself: its workbooks and sheets are kept in memory with Excel's rules (a new workbook holds
// "Sheet1", a sheet added with no position goes before the active one and becomes active,
// sheet names are unique and at most 31 characters, a value set on a range fills it from a
// 2-D array or repeats a single value, a text that reads as a number is stored as a number), and
// SaveAs writes the workbook through NPOI: .xlsx for xlOpenXMLWorkbook, .xls for
// xlWorkbookNormal, the active sheet as text for xlCSV.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Microsoft.Office.Interop.Excel
{
	public enum XlReferenceStyle { xlA1 = 1, xlR1C1 = -4150 }

	public enum XlRangeValueDataType { xlRangeValueDefault = 10, xlRangeValueXMLSpreadsheet = 11, xlRangeValueMSPersistXML = 12 }

	public enum XlFileFormat { xlWorkbookNormal = -4143, xlCSV = 6, xlOpenXMLWorkbook = 51 }

	public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }

	public interface Application
	{
		bool DisplayAlerts { get; set; }
		Workbooks Workbooks { get; }
		Sheets Worksheets { get; }
		void Quit();
	}

	public interface Workbooks
	{
		Workbook Add(object template);
	}

	public interface Workbook
	{
		Sheets Worksheets { get; }
		void SaveAs(object filename, object fileFormat, object password, object writeResPassword, object readOnlyRecommended,
			object createBackup, XlSaveAsAccessMode accessMode, object conflictResolution, object addToMru, object textCodepage,
			object textVisualLayout, object local);
		void Close(object saveChanges, object filename, object routeWorkbook);
	}

	public interface Sheets
	{
		int Count { get; }
		object this[object index] { get; }
		object Add(object before, object after, object count, object type);
	}

	public interface Worksheet
	{
		string Name { get; set; }
		Range UsedRange { get; }
		Range get_Range(object cell1, object cell2);
		void Activate();
	}

	public interface Range
	{
		string get_Address(object rowAbsolute, object columnAbsolute, XlReferenceStyle referenceStyle, object external, object relativeTo);
		Range get_Resize(object rowSize, object columnSize);
		void set_Value(object rangeValueDataType, object value);
	}

	/// <summary>
	/// The Excel application: its workbooks live in this process.
	/// </summary>
	public class ApplicationClass : Application
	{
		// Excel's answer to a call it refuses (a bad sheet name, a bad reference, a missing index).
		internal const int VBA_E_IGNORE = unchecked((int)0x800A03EC);

		private readonly WorkbookCollection m_workbooks;

		public ApplicationClass()
		{
			m_workbooks = new WorkbookCollection(this);
		}

		/// <summary>
		/// DisplayAlerts is only stored here and never read: no prompt is ever shown, and SaveAs
		/// overwrites an existing file whatever its value, whereas Excel asks before overwriting
		/// while it is true.
		/// </summary>
		public bool DisplayAlerts { get; set; }

		public Workbooks Workbooks { get { return m_workbooks; } }

		/// <summary>The sheets of the active (last added, still open) workbook.</summary>
		public Sheets Worksheets
		{
			get
			{
				WorkbookImpl active = m_workbooks.Active;
				return active == null ? null : active.Worksheets;
			}
		}

		public void Quit()
		{
			m_workbooks.CloseAll();
		}

		internal static COMException Refused(string message)
		{
			return new COMException(message, VBA_E_IGNORE);
		}

		internal static bool IsMissing(object value)
		{
			return value == null || value is System.Reflection.Missing;
		}
	}

	internal sealed class WorkbookCollection : Workbooks
	{
		private readonly List<WorkbookImpl> m_open = new List<WorkbookImpl>();

		public WorkbookCollection(ApplicationClass application)
		{
		}

		public WorkbookImpl Active { get { return m_open.Count == 0 ? null : m_open[m_open.Count - 1]; } }

		public Workbook Add(object template)
		{
			// In this stub any template argument is refused, whereas Excel opens a new workbook
			// from a template file or an XlWBATemplate value.
			if (!ApplicationClass.IsMissing(template))
				throw ApplicationClass.Refused("Workbooks.Add from a template is not supported by this stand-in.");
			WorkbookImpl workbook = new WorkbookImpl(this);
			m_open.Add(workbook);
			return workbook;
		}

		public void Remove(WorkbookImpl workbook)
		{
			m_open.Remove(workbook);
		}

		public void CloseAll()
		{
			m_open.Clear();
		}
	}

	internal sealed class WorkbookImpl : Workbook
	{
		private readonly WorkbookCollection m_owner;
		private readonly SheetCollection m_sheets;
		private string m_fullName;
		private XlFileFormat m_fileFormat = XlFileFormat.xlOpenXMLWorkbook;

		public WorkbookImpl(WorkbookCollection owner)
		{
			m_owner = owner;
			m_sheets = new SheetCollection(this);
			m_sheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
			Saved = true;
		}

		public bool Saved { get; set; }

		public Sheets Worksheets { get { return m_sheets; } }

		public SheetCollection SheetList { get { return m_sheets; } }

		/// <summary>
		/// Only filename and fileFormat are used in this stub; the password, write password, access
		/// mode, backup, codepage, local and other arguments are ignored, whereas Excel applies
		/// them.
		/// </summary>
		public void SaveAs(object filename, object fileFormat, object password, object writeResPassword, object readOnlyRecommended,
			object createBackup, XlSaveAsAccessMode accessMode, object conflictResolution, object addToMru, object textCodepage,
			object textVisualLayout, object local)
		{
			if (ApplicationClass.IsMissing(filename))
				throw ApplicationClass.Refused("SaveAs needs a file name.");
			string path = Path.GetFullPath(Convert.ToString(filename, CultureInfo.InvariantCulture));
			XlFileFormat format;
			if (!ApplicationClass.IsMissing(fileFormat))
				format = (XlFileFormat)Convert.ToInt32(fileFormat, CultureInfo.InvariantCulture);
			else
				format = string.Equals(Path.GetExtension(path), ".xls", StringComparison.OrdinalIgnoreCase) ? XlFileFormat.xlWorkbookNormal
					: string.Equals(Path.GetExtension(path), ".csv", StringComparison.OrdinalIgnoreCase) ? XlFileFormat.xlCSV : XlFileFormat.xlOpenXMLWorkbook;
			Write(path, format);
			m_fullName = path;
			m_fileFormat = format;
			Saved = true;
		}

		public void Close(object saveChanges, object filename, object routeWorkbook)
		{
			bool save = !ApplicationClass.IsMissing(saveChanges) && Convert.ToBoolean(saveChanges, CultureInfo.InvariantCulture);
			if (save && !Saved)
			{
				string path = m_fullName ?? (ApplicationClass.IsMissing(filename) ? null : Convert.ToString(filename, CultureInfo.InvariantCulture));
				if (path == null)
					throw ApplicationClass.Refused("The workbook has no file to be saved to.");
				Write(Path.GetFullPath(path), m_fileFormat);
			}
			m_owner.Remove(this);
		}

		private void Write(string path, XlFileFormat format)
		{
			if (format == XlFileFormat.xlCSV)
			{
				File.WriteAllText(path, m_sheets.ActiveSheet.ToCsv(), Encoding.Default);
				return;
			}
			// Any other XlFileFormat value is refused in this stub, though Excel can save in many
			// more formats.
			if (format != XlFileFormat.xlOpenXMLWorkbook && format != XlFileFormat.xlWorkbookNormal)
				throw ApplicationClass.Refused("The file format " + format + " is not supported by this stand-in.");

			IWorkbook book = format == XlFileFormat.xlWorkbookNormal ? new HSSFWorkbook() : new XSSFWorkbook();
			ICellStyle dateStyle = book.CreateCellStyle();
			dateStyle.DataFormat = book.CreateDataFormat().GetFormat("m/d/yyyy h:mm");
			foreach (WorksheetImpl sheet in m_sheets.List)
				sheet.WriteTo(book.CreateSheet(sheet.Name), dateStyle);
			int active = m_sheets.List.IndexOf(m_sheets.ActiveSheet);
			book.SetActiveSheet(active);
			book.SetSelectedTab(active);
			using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
				book.Write(stream);
		}
	}

	internal sealed class SheetCollection : Sheets
	{
		private readonly WorkbookImpl m_workbook;
		private readonly List<WorksheetImpl> m_sheets = new List<WorksheetImpl>();
		private int m_lastNumber;

		public SheetCollection(WorkbookImpl workbook)
		{
			m_workbook = workbook;
		}

		public List<WorksheetImpl> List { get { return m_sheets; } }

		public WorksheetImpl ActiveSheet { get; set; }

		public WorkbookImpl Workbook { get { return m_workbook; } }

		public int Count { get { return m_sheets.Count; } }

		/// <summary>A sheet by its 1-based position or by its name.</summary>
		public object this[object index]
		{
			get
			{
				if (index is string)
				{
					WorksheetImpl named = m_sheets.FirstOrDefault(s => string.Equals(s.Name, (string)index, StringComparison.OrdinalIgnoreCase));
					if (named == null)
						throw ApplicationClass.Refused("No sheet is named " + index + ".");
					return named;
				}
				int position = Convert.ToInt32(index, CultureInfo.InvariantCulture);
				if (position < 1 || position > m_sheets.Count)
					throw ApplicationClass.Refused("No sheet at position " + position + ".");
				return m_sheets[position - 1];
			}
		}

		/// <summary>
		/// Adds a sheet before the sheet given as before, or after the one given as after, else
		/// before the active sheet; the new sheet becomes the active one.
		/// </summary>
		public object Add(object before, object after, object count, object type)
		{
			// The type argument is ignored in this stub, so every added sheet is a worksheet,
			// whereas Excel can also add chart and other kinds of sheet.
			int times = ApplicationClass.IsMissing(count) ? 1 : Convert.ToInt32(count, CultureInfo.InvariantCulture);
			WorksheetImpl added = null;
			for (int i = 0; i < times; i++)
			{
				int position;
				if (!ApplicationClass.IsMissing(before))
					position = PositionOf(before);
				else if (!ApplicationClass.IsMissing(after))
					position = PositionOf(after) + 1;
				else
					position = ActiveSheet == null ? 0 : m_sheets.IndexOf(ActiveSheet);
				string name;
				do
				{
					name = "Sheet" + (++m_lastNumber).ToString(CultureInfo.InvariantCulture);
				}
				while (m_sheets.Any(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)));
				added = new WorksheetImpl(this, name);
				m_sheets.Insert(position, added);
				ActiveSheet = added;
			}
			m_workbook.Saved = false;
			return added;
		}

		private int PositionOf(object sheet)
		{
			int position = m_sheets.IndexOf(sheet as WorksheetImpl);
			if (position < 0)
				throw ApplicationClass.Refused("The sheet is not in this workbook.");
			return position;
		}
	}

	internal sealed class WorksheetImpl : Worksheet
	{
		private static readonly char[] s_forbidden = { ':', '\\', '/', '?', '*', '[', ']' };

		private readonly SheetCollection m_sheets;
		private readonly SortedDictionary<long, object> m_cells = new SortedDictionary<long, object>();
		private string m_name;

		public WorksheetImpl(SheetCollection sheets, string name)
		{
			m_sheets = sheets;
			m_name = name;
		}

		public string Name
		{
			get { return m_name; }
			set
			{
				if (string.IsNullOrEmpty(value) || value.Length > 31 || value.IndexOfAny(s_forbidden) >= 0 || value.StartsWith("'") || value.EndsWith("'"))
					throw ApplicationClass.Refused("'" + value + "' is not a valid sheet name.");
				if (m_sheets.List.Any(s => s != this && string.Equals(s.Name, value, StringComparison.OrdinalIgnoreCase)))
					throw ApplicationClass.Refused("A sheet named '" + value + "' is already in the workbook.");
				m_name = value;
				m_sheets.Workbook.Saved = false;
			}
		}

		/// <summary>The cells from the first used row and column to the last ones ($A$1 on an empty sheet).</summary>
		public Range UsedRange
		{
			get
			{
				if (m_cells.Count == 0)
					return new RangeImpl(this, 1, 1, 1, 1);
				int firstRow = int.MaxValue, lastRow = 0, firstColumn = int.MaxValue, lastColumn = 0;
				foreach (long key in m_cells.Keys)
				{
					int row = (int)(key >> 16), column = (int)(key & 0xFFFF);
					firstRow = Math.Min(firstRow, row);
					lastRow = Math.Max(lastRow, row);
					firstColumn = Math.Min(firstColumn, column);
					lastColumn = Math.Max(lastColumn, column);
				}
				return new RangeImpl(this, firstRow, firstColumn, lastRow - firstRow + 1, lastColumn - firstColumn + 1);
			}
		}

		/// <summary>The range an A1 reference names ("B2", "$B$2", "A1:C3"), or the box over two references.</summary>
		public Range get_Range(object cell1, object cell2)
		{
			int row1, column1, row2, column2;
			// Only A1 reference text is understood here, so a Range object or a defined name given
			// as cell1 or cell2 makes this stub refuse the call, whereas Excel accepts both.
			ParseArea(Convert.ToString(cell1, CultureInfo.InvariantCulture), out row1, out column1, out row2, out column2);
			if (!ApplicationClass.IsMissing(cell2))
			{
				int row3, column3, row4, column4;
				ParseArea(Convert.ToString(cell2, CultureInfo.InvariantCulture), out row3, out column3, out row4, out column4);
				row1 = Math.Min(row1, row3);
				column1 = Math.Min(column1, column3);
				row2 = Math.Max(row2, row4);
				column2 = Math.Max(column2, column4);
			}
			return new RangeImpl(this, row1, column1, row2 - row1 + 1, column2 - column1 + 1);
		}

		public void Activate()
		{
			m_sheets.ActiveSheet = this;
		}

		public void SetCell(int row, int column, object value)
		{
			long key = ((long)row << 16) | (uint)column;
			if (value == null || (value is string && ((string)value).Length == 0))
				m_cells.Remove(key);
			else
				m_cells[key] = value;
			m_sheets.Workbook.Saved = false;
		}

		public void WriteTo(ISheet sheet, ICellStyle dateStyle)
		{
			foreach (KeyValuePair<long, object> cell in m_cells)
			{
				int rowIndex = (int)(cell.Key >> 16) - 1;
				IRow row = sheet.GetRow(rowIndex) ?? sheet.CreateRow(rowIndex);
				ICell target = row.CreateCell((int)(cell.Key & 0xFFFF) - 1);
				object value = cell.Value;
				if (value is bool)
					target.SetCellValue((bool)value);
				else if (value is DateTime)
				{
					target.SetCellValue((DateTime)value);
					target.CellStyle = dateStyle;
				}
				else if (value is string)
					target.SetCellValue((string)value);
				else
					target.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
			}
		}

		public string ToCsv()
		{
			StringBuilder text = new StringBuilder();
			if (m_cells.Count == 0)
				return string.Empty;
			Range used = UsedRange;
			RangeImpl area = (RangeImpl)used;
			// This stub always uses the current culture's list separator, whereas Excel, when
			// saving as CSV from code, uses a comma unless the local argument of SaveAs is true.
			string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
			for (int row = area.Row; row < area.Row + area.Rows; row++)
			{
				List<string> fields = new List<string>();
				for (int column = area.Column; column < area.Column + area.Columns; column++)
				{
					object value;
					m_cells.TryGetValue(((long)row << 16) | (uint)column, out value);
					string field = Convert.ToString(value, CultureInfo.CurrentCulture) ?? string.Empty;
					if (field.IndexOf(separator, StringComparison.Ordinal) >= 0 || field.IndexOf('"') >= 0 || field.IndexOf('\n') >= 0)
						field = "\"" + field.Replace("\"", "\"\"") + "\"";
					fields.Add(field);
				}
				text.Append(string.Join(separator, fields)).Append("\r\n");
			}
			return text.ToString();
		}

		private static void ParseArea(string reference, out int row1, out int column1, out int row2, out int column2)
		{
			string[] parts = (reference ?? string.Empty).Split(':');
			if (parts.Length > 2)
				throw ApplicationClass.Refused("'" + reference + "' is not a cell reference.");
			ParseCell(reference, parts[0], out row1, out column1);
			if (parts.Length == 2)
				ParseCell(reference, parts[1], out row2, out column2);
			else
			{
				row2 = row1;
				column2 = column1;
			}
			if (row2 < row1) { int t = row1; row1 = row2; row2 = t; }
			if (column2 < column1) { int t = column1; column1 = column2; column2 = t; }
		}

		private static void ParseCell(string reference, string cell, out int row, out int column)
		{
			Match match = Regex.Match(cell.Trim(), @"^\$?([A-Za-z]{1,3})\$?([0-9]{1,7})$");
			if (!match.Success)
				throw ApplicationClass.Refused("'" + reference + "' is not a cell reference.");
			column = 0;
			foreach (char letter in match.Groups[1].Value.ToUpperInvariant())
				column = column * 26 + (letter - 'A' + 1);
			row = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
			if (row < 1 || row > 1048576 || column > 16384)
				throw ApplicationClass.Refused("'" + reference + "' is outside the sheet.");
		}
	}

	internal sealed class RangeImpl : Range
	{
		private readonly WorksheetImpl m_sheet;

		public RangeImpl(WorksheetImpl sheet, int row, int column, int rows, int columns)
		{
			m_sheet = sheet;
			Row = row;
			Column = column;
			Rows = rows;
			Columns = columns;
		}

		public int Row { get; private set; }
		public int Column { get; private set; }
		public int Rows { get; private set; }
		public int Columns { get; private set; }

		public string get_Address(object rowAbsolute, object columnAbsolute, XlReferenceStyle referenceStyle, object external, object relativeTo)
		{
			bool absoluteRow = ApplicationClass.IsMissing(rowAbsolute) || Convert.ToBoolean(rowAbsolute, CultureInfo.InvariantCulture);
			bool absoluteColumn = ApplicationClass.IsMissing(columnAbsolute) || Convert.ToBoolean(columnAbsolute, CultureInfo.InvariantCulture);
			string first, last;
			if (referenceStyle == XlReferenceStyle.xlR1C1)
			{
				// R1C1 addresses are always written in absolute form here, and relativeTo is
				// ignored, whereas Excel writes R[n]C[n] offsets from relativeTo when rows or
				// columns are relative.
				first = "R" + Row + "C" + Column;
				last = "R" + (Row + Rows - 1) + "C" + (Column + Columns - 1);
			}
			else
			{
				first = A1(Row, Column, absoluteRow, absoluteColumn);
				last = A1(Row + Rows - 1, Column + Columns - 1, absoluteRow, absoluteColumn);
			}
			string address = Rows == 1 && Columns == 1 ? first : first + ":" + last;
			// An external address here carries only the quoted sheet name, whereas Excel also puts
			// the workbook name in brackets before it and quotes the sheet name only where needed.
			bool withSheet = !ApplicationClass.IsMissing(external) && Convert.ToBoolean(external, CultureInfo.InvariantCulture);
			return withSheet ? "'" + m_sheet.Name + "'!" + address : address;
		}

		public Range get_Resize(object rowSize, object columnSize)
		{
			int rows = ApplicationClass.IsMissing(rowSize) ? Rows : Convert.ToInt32(rowSize, CultureInfo.InvariantCulture);
			int columns = ApplicationClass.IsMissing(columnSize) ? Columns : Convert.ToInt32(columnSize, CultureInfo.InvariantCulture);
			if (rows < 1 || columns < 1)
				throw ApplicationClass.Refused("A range holds at least one cell.");
			return new RangeImpl(m_sheet, Row, Column, rows, columns);
		}

		/// <summary>
		/// Fills the range from a 2-D array (cells past the array's end get #N/A, as in Excel), or
		/// puts one value in each of its cells.
		/// </summary>
		public void set_Value(object rangeValueDataType, object value)
		{
			Array array = value as Array;
			// A one-dimensional array is refused in this stub, whereas Excel spreads it across the
			// range's row.
			if (array != null && array.Rank != 2)
				throw ApplicationClass.Refused("A range takes a two-dimensional array.");
			for (int row = 0; row < Rows; row++)
			{
				for (int column = 0; column < Columns; column++)
				{
					// The filler for cells past the array's end is stored as the text "#N/A", not
					// as Excel's error value, so it is written to the file as a text cell.
					object cell;
					if (array == null)
						cell = value;
					else if (row < array.GetLength(0) && column < array.GetLength(1))
						cell = array.GetValue(array.GetLowerBound(0) + row, array.GetLowerBound(1) + column);
					else
						cell = "#N/A";
					m_sheet.SetCell(Row + row, Column + column, Entered(cell));
				}
			}
		}

		// A text is taken as Excel takes a typed entry: one that reads as a number is a number.
		private static object Entered(object value)
		{
			string text = value as string;
			if (text == null)
				return value;
			double number;
			// Only numbers are recognised in this stub. Text such as TRUE, a date, or an entry
			// that starts with = stays text here, whereas Excel would enter a boolean, a date or a
			// formula.
			if (text.Trim().Length > 0 && double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out number))
				return number;
			return text;
		}

		private static string A1(int row, int column, bool absoluteRow, bool absoluteColumn)
		{
			string letters = string.Empty;
			for (int c = column; c > 0; c = (c - 1) / 26)
				letters = (char)('A' + (c - 1) % 26) + letters;
			return (absoluteColumn ? "$" : string.Empty) + letters + (absoluteRow ? "$" : string.Empty) + row.ToString(CultureInfo.InvariantCulture);
		}
	}
}
