// Stand-in for Microsoft.Office.Interop.Excel (the COM interop of Microsoft Excel, an outside
// program): the interfaces and enumerations that the flex-table Excel export uses. Excel is not
// installed here, so creating the application fails with the COM error "class not registered"
// (REGDB_E_CLASSNOTREG), as the real interop does on a machine without Excel.
using System.Runtime.InteropServices;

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
	/// The Excel application. Excel is not registered on this machine: creating it throws the
	/// COM "class not registered" error.
	/// </summary>
	public class ApplicationClass : Application
	{
		const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

		public ApplicationClass()
		{
			throw new COMException("Retrieving the COM class factory for Excel.Application failed: class not registered.", REGDB_E_CLASSNOTREG);
		}

		public bool DisplayAlerts { get; set; }

		public Workbooks Workbooks { get { return null; } }

		public Sheets Worksheets { get { return null; } }

		public void Quit()
		{
		}
	}
}
