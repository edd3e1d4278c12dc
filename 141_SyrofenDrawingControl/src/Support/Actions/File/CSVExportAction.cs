/*
 * Exports one or more flex tables to CSV files, one FileExportFromFlextableTool call per table,
 * and reports each table as a task on a shared progress form. The constructor stores a
 * caller-built payload in m_data, and both methods read it by position. ExecuteImpl stops at the
 * first table that fails. TestExport only checks that files can be created at the export location,
 * and removes each test file straight away.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Grid.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System.IO;
using FlexTableFormModel = Syrofen.Framework.Windows.Forms.Application.FlexTableFormModel;

namespace Syrofen.Drawing.Control.Support.Actions.File
{
   /// <summary>
   /// Actions which executes when CSV Export is clicked on context menu of the current flextable.
   /// </summary>
   public class CSVExportAction : ActionBase<bool, IQueryApplicationState>, ITestableExportAction
   {
      /// <summary>
      /// Positional payload: slot 0 holds the table data (a list of strings for TestExport, a table
      /// dictionary for ExecuteImpl), slot 1 the export location string, slot 2 the progress form.
      /// </summary>
      object m_data;

      /// <summary>
      /// Returns the new instance of CSVExportAction object.
      /// </summary>
      /// <param name="applicationState">Application state implementing IQueryApplicationState.</param>
      /// <param name="data"></param>
      public CSVExportAction(IQueryApplicationState queryApplicationState, object data)
         : base("CSVExportAction", queryApplicationState)
      {
         m_data = data;
      }

      /// <summary>
      /// Performs a test save, checking if files can actually be made, and deleting them right after.
      /// </summary>
      public void TestExport()
      {
         var delimiters = (List<string>)((object[])m_data)[0];
         // A null or empty list is replaced with the single entry "testexport", so at least one
         // test file is always attempted.
         if (delimiters == null || delimiters.Count == 0) delimiters = new List<string>() { "testexport" };
         var exportLocation = ((object[])m_data)[1] as string;
         var delimiter = ",";
         foreach (string currentDelimiter in delimiters)
         {
            // The test file path comes from the "csvPath" text entry, filled in with the export
            // location and the current list entry.
            var csvPath = TextManager.Current["csvPath", exportLocation, currentDelimiter];
            // Passing false overwrites any existing file. Failing to create the file is the actual
            // check, and the exception goes to the caller.
            StreamWriter csvWriter = new StreamWriter(csvPath, false);
            var headers = new string[] { "test", "test" };
            csvWriter.WriteLine(string.Join(delimiter, headers));
            csvWriter.Close();
            // The writer is closed before the delete, because it still holds the file open until
            // then.
            System.IO.File.Delete(csvPath);
         }
      }

      /// <summary>
      /// Execute does the actual exporting part of CSV Export.
      /// </summary>
      /// <param name="queryApplicationState">Returns the exportation action translated into a bool.</param>
      /// <returns></returns>
      protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
      {
         // Any payload that is not an object array makes the export return false without touching
         // the progress form.
         if(m_data == null || !(m_data is object[])) return false;
         object[] inputs = (object[])m_data;
         Dictionary<ITableEditorModel, Syrofen.Domain.DataExchange.IModel.Forms.Support.FlexTableExportInformationHolder> models = (Dictionary<ITableEditorModel, Syrofen.Domain.DataExchange.IModel.Forms.Support.FlexTableExportInformationHolder>)inputs[0];
         // An empty dictionary also returns false before any task is added.
         if (models.Count < 1) return false;
         ITableEditorModel[] tables = models.Keys.ToArray();

         ProgressIndicatorForm progressForm = (ProgressIndicatorForm)inputs[2];
         string exportLocation = (string)inputs[1];

         foreach (var tableEditorModel in tables)
         {
            var tableData = models[tableEditorModel];
            FlexTableFormModel formModel = tableData.FormModel;
            HmIDCollection ids = tableData.IDs;
            System.Collections.IDictionary topologyActiveValues = tableData.TopologyActiveValues;
            bool isFullTableModelExport = tableData.IsFullTableModelExport;
            bool excludeTopologyInactiveElements = tableData.ExcludeTopologyInactiveElements;
            FileExportFromFlextableTool tool = new FileExportFromFlextableTool(formModel);
            // The task label is the element type label for the table's element type ID. The cast
            // requires the table to be a TableEditorModelWrapperBase.
            progressForm.AddTask(Syrofen.Support.Support.TextManager.Current["ExportToFile", ((IDomainProject)formModel.CurrentProject).DomainDataSet.DomainElementManager(((TableEditorModelWrapperBase)tableEditorModel).ElementTypeID).DomainElementType().Label]);
            progressForm.IncrementTask();
            // A failed table returns false at once. Its task is not ended, Done is not called, and
            // files from earlier tables remain.
            if (!tool.ExportTableModelCSV(tableEditorModel, exportLocation, progressForm, ids, topologyActiveValues, isFullTableModelExport, excludeTopologyInactiveElements)) return false;
            progressForm.EndTask();
         }
         // Done is reached only after every table has exported.
         progressForm.Done();
         return true;
      }
   }
}
