using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Syrofen.Drawing.Domain;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using System.IO;
using Syrofen.Framework.Windows.Forms.Grid.Support;
using Syrofen.Support.User;
using Excel = Microsoft.Office.Interop.Excel;
using System.Reflection;
using Syrofen.Framework.Windows.Forms.Library;
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;

namespace Syrofen.Drawing.Control.Support.Actions.File
{
   /// <summary>
   /// Actions which executes when Excel Export is clicked on context menu of the current flextable.
   /// </summary>
   public class ExcelExportAction : ActionBase<bool, IQueryApplicationState>, ITestableExportAction
   {
      object m_data;
      /// <summary>
      /// COM error raised when Excel is not registered on the machine.
      /// </summary>
      const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

      /// <summary>
      /// Returns the new instance of ExcelExportAction object.
      /// </summary>
      /// <param name="applicationState">Application state implementing IQueryApplicationState.</param>
      /// <param name="data"></param>
      public ExcelExportAction(IQueryApplicationState queryApplicationState, object data)
         : base("ExcelExportAction", queryApplicationState)
      {
         m_data = data;
      }

      /// <summary>
      /// Performs a test save, checking if excel can write, and deleting the test file right after.
      /// </summary>
      public void TestExport()
      {
         object[,] results = new object[1, 1];
         results[0, 0] = "test";

         // Slot 1 is treated as the full workbook path; the test file is saved there and then
         // deleted.
         var exportLocation = ((object[])m_data)[1] as string;
         
         Excel.Application exportedSpreadsheet = null;
         Excel.Workbook workbook = null;
         Excel.Sheets worksheets = null;
         Excel.Worksheet existingWorksheet = null;
         object missingObject = System.Reflection.Missing.Value;
         Excel.Workbooks workbooks = null;
         Excel.Range usedRange = null;
         Excel.Range destinationArray = null;

         try
         {
         // DisplayAlerts is turned off so saving over an existing file does not show a prompt.
         exportedSpreadsheet = new Excel.ApplicationClass();
         exportedSpreadsheet.DisplayAlerts = false;

         workbooks = exportedSpreadsheet.Workbooks;

         //add a new workbook
         workbook = exportedSpreadsheet.Workbooks.Add(missingObject);

         //get the first (and default) sheet for the new workbook
         worksheets = workbook.Worksheets;
         existingWorksheet = (Excel.Worksheet)worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
         

         //Get the Used range.  This is all of the cells in the worksheet that
         //have been touched (regardless of whether they actually contain any data or not).
         usedRange = existingWorksheet.UsedRange;
         string usedRangeReference = usedRange.get_Address(Type.Missing, Type.Missing, Excel.XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
         //Eventually usedRange = "$A$1"
         string[] usedRangeReferenceArray = usedRangeReference.Split(':');
         string startCell = usedRangeReferenceArray[0];
         // A one-cell used range has no colon, so the start cell is reused as the end cell.
         string endCell = usedRangeReferenceArray[usedRangeReferenceArray.Length == 2 ? 1 : 0];
         //startCell & endCell are now equal to "$A$1"
         //"$A$1" seems to refer to the top left cell in the worksheet, so we need that cell or the next (for readability) below it

         //Get the last column and use that to find the next row
         Int64 endCellNumber = Convert.ToInt64(endCell.Split('$')[2]);
         //endCellNumber now = 1

         if (endCellNumber != 1)//step the end cell up 1, if it is not on the top left corner cell already
         {
            endCellNumber++;
         }

         // The target is rebuilt from the start column and the row number, for example "A" and 1
         // give "A1".
         endCell = startCell.Split('$')[1] + endCellNumber.ToString();

         // destination array will start wherever the next line was intended to start, unless the next line is the topleft-most cell, in which case it'll start there
         destinationArray = existingWorksheet.get_Range(endCell, Type.Missing);
         destinationArray = destinationArray.get_Resize(results.GetLength(0), results.GetLength(1));
         destinationArray.set_Value(Excel.XlRangeValueDataType.xlRangeValueDefault, results);

         workbook.SaveAs(exportLocation, Excel.XlFileFormat.xlOpenXMLWorkbook, missingObject, missingObject, missingObject, missingObject, Excel.XlSaveAsAccessMode.xlExclusive, missingObject, missingObject, missingObject, missingObject, missingObject);

         workbook.Close(true, missingObject, missingObject);
         }
         finally
         {
         if(exportedSpreadsheet != null)
            exportedSpreadsheet.Quit();

         //Cleanup
         ReleaseObject(exportedSpreadsheet);
         ReleaseObject(workbooks);
         ReleaseObject(workbook);
         ReleaseObject(worksheets);
         ReleaseObject(existingWorksheet);
         ReleaseObject(usedRange);
         ReleaseObject(destinationArray);

         // Collecting after the releases lets Excel exit before the file is deleted.
         GC.Collect();
         GC.WaitForPendingFinalizers();
         }
         System.IO.File.Delete(exportLocation);
      }

      /// <summary>
      /// Execute does the actual exporting part of Excel Export.
      /// </summary>
      /// <param name="queryApplicationState">Returns the exportation action translated into a bool.</param>
      /// <returns></returns>
      protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
      {
         if(m_data == null || !(m_data is object[])) return false;
         object[] inputs = (object[])m_data;
         Dictionary<ITableEditorModel, Syrofen.Domain.DataExchange.IModel.Forms.Support.FlexTableExportInformationHolder> models = (Dictionary<ITableEditorModel, Syrofen.Domain.DataExchange.IModel.Forms.Support.FlexTableExportInformationHolder>)inputs[0];
         if (models.Count < 1) return false;
         string exportLocation = (string)inputs[1];
         ProgressIndicatorForm progressForm = (ProgressIndicatorForm)inputs[2];
         var tables = models.Keys.ToArray();

         object missingObject = System.Reflection.Missing.Value;

         Excel.Application exportedSpreadsheet = null;
         Excel.Workbook workbook = null;
         Excel.Workbooks workbooks = null;
         Excel.Sheets worksheets = null;
         Excel.Worksheet existingWorksheet = null;

         try
         {
            exportedSpreadsheet = new Excel.ApplicationClass();
            exportedSpreadsheet.DisplayAlerts = false;

            workbooks = exportedSpreadsheet.Workbooks;

            //add a new spreadsheet
            workbook = workbooks.Add(missingObject);

            //get the first (and default) sheet for the new workbook
            worksheets = workbook.Worksheets;
            existingWorksheet = (Excel.Worksheet)worksheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);

            // The first table goes on the sheet already added; each later table gets a new sheet
            // added after the current last one.
            var tableEditorModel = tables[0];
            var tableData = models[tableEditorModel];
            FlexTableFormModel formModel = tableData.FormModel;
            HmIDCollection ids = tableData.IDs;
            bool isFullTableModelExport = tableData.IsFullTableModelExport;
            System.Collections.IDictionary topologyActiveValues = tableData.TopologyActiveValues;
            bool excludeTopologyInactiveElements = tableData.ExcludeTopologyInactiveElements;
            progressForm.AddTask(TextManager.Current["ExportToFile", ((IDomainProject)formModel.CurrentProject).DomainDataSet.DomainElementManager(((TableEditorModelWrapperBase)tableEditorModel).ElementTypeID).DomainElementType().Label]);
            progressForm.IncrementTask();

            // A failed table returns false at once, but the finally block still closes Excel and
            // marks progress done.
            if (!new FileExportFromFlextableTool(formModel).ExportToExcel(tableEditorModel, exportLocation, progressForm, existingWorksheet, ids, topologyActiveValues, isFullTableModelExport, excludeTopologyInactiveElements, tableData.FormModel.FlexTableElement.SpecialTableTag)) return false;

            progressForm.EndTask();

            // Runs over the second and later tables; the 1-based counter maps to the array with
            // indexOfTable - 1.
            for (int indexOfTable = 2; indexOfTable <= tables.Length; indexOfTable++)
            {
               var tableEditorModel2 = tables[indexOfTable - 1];
               var tableData2 = models[tableEditorModel2];
               formModel = tableData2.FormModel;
               ids = tableData2.IDs;
               isFullTableModelExport = tableData2.IsFullTableModelExport;
               topologyActiveValues = tableData2.TopologyActiveValues;
               excludeTopologyInactiveElements = tableData2.ExcludeTopologyInactiveElements;
               worksheets = workbook.Worksheets;
               existingWorksheet = (Excel.Worksheet)worksheets.Add(workbook.Worksheets[workbook.Worksheets.Count], System.Type.Missing, System.Type.Missing, System.Type.Missing);
               FileExportFromFlextableTool tool = new FileExportFromFlextableTool(formModel);
               progressForm.AddTask(TextManager.Current["ExportToFile", ((IDomainProject)formModel.CurrentProject).DomainDataSet.DomainElementManager(((TableEditorModelWrapperBase)tableEditorModel2).ElementTypeID).DomainElementType().Label]);
               progressForm.IncrementTask();
               if (!tool.ExportToExcel(tableEditorModel2, exportLocation, progressForm, existingWorksheet, ids, topologyActiveValues, isFullTableModelExport, excludeTopologyInactiveElements, tableData2.FormModel.FlexTableElement.SpecialTableTag)) return false;
               progressForm.EndTask();
            }

            /* set first tab active */
            var ePlApp = exportedSpreadsheet;
            // Worksheet index 1 is the first tab in Excel's 1-based collection.
            Excel.Worksheet activeWorksheet = (ePlApp.Worksheets[1] as Excel.Worksheet);
            activeWorksheet.Activate();

            workbook.SaveAs(exportLocation, Excel.XlFileFormat.xlOpenXMLWorkbook, 
                            missingObject, missingObject, missingObject, missingObject,
                            Excel.XlSaveAsAccessMode.xlExclusive, 
                            missingObject, missingObject, 
                            missingObject, missingObject, missingObject
                            );

            workbook.Close(true, missingObject, missingObject);
         }
         catch(COMException ex)
         {
            // Only a missing Excel registration is reported; other COM errors are swallowed and
            // the method still returns true.
            if(ex.ErrorCode == REGDB_E_CLASSNOTREG)
            {
               MessageBoxLibrary.ShowWarning(
                  TextManager.Current["missingExcel2007OrLater"], models[tables[0]].FormModel.CurrentProject.Label);
            }
         }
         finally
         {
            // Excel is quit and every COM reference released on every path, otherwise the Excel
            // process can stay running.
            if(exportedSpreadsheet != null)
               exportedSpreadsheet.Quit();
            //Cleanup
            ReleaseObject(worksheets);
            ReleaseObject(existingWorksheet);
            ReleaseObject(workbooks);
            ReleaseObject(workbook);
            ReleaseObject(exportedSpreadsheet);

            GC.Collect();
            GC.WaitForPendingFinalizers();
            progressForm.Done();
         }

         return true;
      }

      /// <summary>
      /// Release failures are ignored so the cleanup always runs to completion.
      /// </summary>
      private void ReleaseObject(object obj)
      {
         if(obj == null)
            return;
         try
         {
            System.Runtime.InteropServices.Marshal.FinalReleaseComObject(obj);
         }
         catch
         {
         }
      }
   }
}
