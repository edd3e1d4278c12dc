using System;
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.SCADA.Forms.EditorModel.Datasources;
using Syrofen.SCADA.Forms.EditorModel.Signals;
using Syrofen.SCADA.Forms.Library;

namespace Syrofen.SCADA.Forms.Application.Signals
{
   /// <summary> A historical signal preview user control. </summary>
   public class HistoricalSignalPreviewUserControlModel : PreviewUserControlModelBase
   {
      /// <summary> Creates a historical signal preview user control model. </summary>
      /// <param name="applicationModel"> The application model. </param>
      /// <param name="datasourceEditorModel"> Data source editor model. </param>
      /// <param name="signalEditorModel"> The signal editor model. </param>
      /// <param name="scadaTreeModel"> The scada tree model. </param>
      /// <param name="undoManager"> The undo manager. </param>
      public HistoricalSignalPreviewUserControlModel( IApplicationModel applicationModel, ScadaDatasourceEditorModel datasourceEditorModel, ScadaSignalEditorModel signalEditorModel, EditorModel.ScadaTreeModel scadaTreeModel, UndoManager undoManager, NumericPresentationManager npm )
         : base( "HistoricalSignalPreviewUserControlModel", applicationModel, datasourceEditorModel, signalEditorModel, scadaTreeModel, undoManager, npm )
      {}

      #region Methods

      /// <summary>
      /// Gets or sets a value indicating whether questionable values should be included when
      /// displayed.</summary>
      public bool IncludeQuestionableValues { get; set; }

      /// <summary>
      /// Check to see if the historical data table needs updating.
      /// </summary>
      /// <returns>whether the data should be updated or not </returns>
      public bool HistoricalDataNeedsUpdating()
      {
         return SignalEditorModel.HistoricalDataNeedsUpdating();
      }

      /// <summary>
      /// Creates the graph model for the given historical table model, leaving out questionable values unless they are included.
      /// </summary>
      public IGraphModel GetHistoricalGraphModel( ITableEditorModel tableModel )
      {
         if ( tableModel != null )
         {
            // The flag is inverted because NewGraphModel takes a value that excludes questionable
            // values.
            return ( (SignalHistoricalDataTableModel)tableModel ).NewGraphModel(
                  DatasourceEditorModel.ElementId, SignalEditorModel.ElementId, CurrentProject.DomainDataSet,
                  !IncludeQuestionableValues,
                  ( (ProjectBase)CurrentProject ).GraphElementManager );
         }
         return null;
      }



      public ITableEditorModel NullHistoricalValuesTableModel()
      {
         if ( null == ScadaTreeModel.SelectedNodeModel )
         {
            return null;
         }

         IScadaDatasourceTreeNodeModel parentNode = null;

         // A signal node is resolved to its datasource parent; any other node is assumed to be a
         // datasource, and the cast throws if it is not.
         if ( ScadaTreeModel.SelectedNodeModel is ScadaSignalTreeNodeModel )
         {
            ScadaSignalTreeNodeModel sel = (ScadaSignalTreeNodeModel)ScadaTreeModel.SelectedNodeModel;
            parentNode = (IScadaDatasourceTreeNodeModel)sel.Parent;
         }
         else
         {
            parentNode = (IScadaDatasourceTreeNodeModel)ScadaTreeModel.SelectedNodeModel;
         }


         IScadaSourceAdapter scadaSource = parentNode.ScadaSource;

         // Returns an empty table shaped for this source, used when there is no data to show.
         IDataTableManager dataTableManager = new SignalHistoricalDataTableManager(scadaSource, SCADAFormsLibrary.NewEmptyDataTable(scadaSource));

         return  new SignalHistoricalDataTableModel(dataTableManager, scadaSource, SCADANumericPresentationManager);
      }

      /// <summary>
      /// Determine is Questionable is used for the selected item (which may be a datasource or a signal, that supports Quality)
      /// </summary>
      /// <returns>true if quality is used for this selection</returns>
      public bool IsQuestionableUsed()
      {
         if ( (ScadaTreeModel.SelectedNodeModel == null) )
            return false;

         IScadaDatasourceTreeNodeModel dataSourceModel = null;
          if ( ScadaTreeModel.SelectedNodeModel is ScadaSignalTreeNodeModel )
         {
            ScadaSignalTreeNodeModel sel = (ScadaSignalTreeNodeModel)ScadaTreeModel.SelectedNodeModel;
            dataSourceModel = (IScadaDatasourceTreeNodeModel)sel.Parent;
         }
         else
         {
            dataSourceModel = (IScadaDatasourceTreeNodeModel)ScadaTreeModel.SelectedNodeModel;
         }
         IScadaSourceAdapter scadaSource = dataSourceModel.ScadaSource;
         // Questionable values count as used only when the source names a questionable field.
         return !string.IsNullOrEmpty(scadaSource.SignalQuestionableField);
      }

      /// <summary>
      /// Gets the editor model for the reviewing historical data values
      /// </summary>
      /// <param name="overrideRefresh">When true this will return the model regardless of auto refresh setting, otherwise an empty model is returned if auto refresh is off</param>
      /// <returns>The editor model for the historical data</returns>
      /// <remarks> Note, we return the DataView in the IScadaSourceAdapter interface, because we figured that was the most general
      /// form to return the DataTable. But then we re-extract the DataTable from there. We could change the interface, but
      /// it seems that if we did, we might as well return a DataTable to begin with. </remarks>
      public ITableEditorModel GetHistoricalValuesTableModel( bool overrideRefresh )
      {
         #region Setup
         int dataSourceId = DatasourceEditorModel.ElementId;

         // Assumes the selected node is a signal; the cast throws if a datasource node is
         // selected.
         ScadaSignalTreeNodeModel signalTreeModel = (ScadaSignalTreeNodeModel)ScadaTreeModel.SelectedNodeModel;
         IScadaDatasourceTreeNodeModel parentNode = (IScadaDatasourceTreeNodeModel)signalTreeModel.Parent;
         #endregion

         // An empty table is returned when no signal is loaded (ElementId -1), or when auto
         // refresh is off and the caller did not override it.
         if ( SignalEditorModel.ElementId == -1 || ( !AutoRefresh && !overrideRefresh ) )
         {
            IScadaSourceAdapter scadaSource = parentNode.ScadaSource;
            IDataTableManager dataTableManager = new SignalHistoricalDataTableManager(
               scadaSource, SCADAFormsLibrary.NewEmptyDataTable(parentNode.ScadaSource));
            return new SignalHistoricalDataTableModel(dataTableManager, parentNode.ScadaSource, SCADANumericPresentationManager);
         }

         // Pending signal edits are committed before the query reads the range and format fields.
         SignalEditorModel.Commit();

         #region Output Field Assignments
         IBindingFieldDefinition startDate = DatasourceFieldDefinitionNamed("ScadaDataSource_HistoricalStartDate");
         IBindingFieldDefinition startTime = DatasourceFieldDefinitionNamed("ScadaDataSource_HistoricalStartTime");
         IBindingFieldDefinition endDate = DatasourceFieldDefinitionNamed("ScadaDataSource_HistoricalEndDate");
         IBindingFieldDefinition endTime = DatasourceFieldDefinitionNamed("ScadaDataSource_HistoricalEndTime"); 
         IBindingFieldDefinition sourceFormat = DatasourceFieldDefinitionNamed("SourceFormat");

         DateTime gmumStartDate = (DateTime)startDate.Value;
         DateTime gmumStartTime = (DateTime)startTime.Value;
         DateTime gmumEndDate = (DateTime)endDate.Value;
         DateTime gmumEndTime = (DateTime)endTime.Value;
         // The date comes from the date field and the hour and minute from the time field, with
         // seconds set to zero. For example, 2020-03-05 with 14:37:22 gives 2020-03-05 14:37:00.
         DateTime dtStartDate = new DateTime(gmumStartDate.Year, gmumStartDate.Month, gmumStartDate.Day, gmumStartTime.Hour, gmumStartTime.Minute, 0);
         DateTime dtEndDate = new DateTime(gmumEndDate.Year, gmumEndDate.Month, gmumEndDate.Day, gmumEndTime.Hour, gmumEndTime.Minute, 0);
         #endregion

         if ( !parentNode.ScadaSource.IsOpen() )
         {
            parentNode.ScadaSource.Open();
         }
         // Returns null when there are no results or no columns; a table with columns but no rows
         // still produces a model.
         DataView dvTempResults = parentNode.ScadaSource.RetrieveData(signalTreeModel.SignalName, dtStartDate, dtEndDate);

         if ( dvTempResults != null && dvTempResults.Table != null && dvTempResults.Table.Columns.Count > 0 )
         {
            DataTable dataTable = null;
            bool resetScadaSource = false;
            string originalSignalName = string.Empty;
            string originalValueName = string.Empty;
            string originalQuestionableName = string.Empty;
            bool originalIsQuestionableAvailable = false;

            if (ScadaSourceFormatType.Multiple == (ScadaSourceFormatType)sourceFormat.Value)
            {
               // The field names are swapped to the fixed defaults while the table is built, and
               // the finally block restores them even if building the model throws.
               SetSourceDefaults(parentNode.ScadaSource, out originalSignalName, out originalValueName, out originalIsQuestionableAvailable, out originalQuestionableName);

               // GetMultivalueDataTable runs outside the try, so if it throws, the swapped field
               // names are restored here before the exception is passed on.
               try
               {
                  dataTable = GetMultivalueDataTable(parentNode.ScadaSource, dvTempResults);
               }
               catch
               {
                  ResetScadaSource(parentNode.ScadaSource, originalSignalName, originalValueName, originalIsQuestionableAvailable, originalQuestionableName);
                  throw;
               }
               resetScadaSource = true;
            }
            else
            {
               // Rows are sorted by time ascending. Only the default view is sorted; the table's
               // own row order is not changed.
               dvTempResults.Table.DefaultView.Sort = parentNode.ScadaSource.SignalDateTimeField + " ASC";
               dvTempResults.Table.DefaultView.ApplyDefaultSort = true;
               dataTable = dvTempResults.Table.DefaultView.Table;
            }

            try
            {
               IDataTableManager dataTableManager = new SignalHistoricalDataTableManager( parentNode.ScadaSource, dataTable );
               return new SignalHistoricalDataTableModel(dataTableManager, parentNode.ScadaSource, SCADANumericPresentationManager);
            }
            finally
            {
               if ( resetScadaSource )
               {
                  ResetScadaSource(parentNode.ScadaSource, originalSignalName, originalValueName, originalIsQuestionableAvailable, originalQuestionableName);
               }
            }
         }

         return null;
      }

      /// <summary>
      /// Saves the current field names to the out parameters and then sets Name and Value with no
      /// questionable field. IsQuestionableAvailable is saved but not changed.
      /// </summary>
      private void SetSourceDefaults(IScadaSourceAdapter scadaSource, out string signalName, out string valueName, out bool isQuestionableAvailable, out string questionableName )
      {
         // Place holders.... restore later...
         signalName = scadaSource.SignalNameField;
         valueName = scadaSource.SignalValueField;
         isQuestionableAvailable = scadaSource.IsQuestionableAvailable;
         questionableName = scadaSource.SignalQuestionableField;

         // Reset to the default
         scadaSource.SignalNameField = "Name";
         scadaSource.SignalValueField = "Value";
         scadaSource.SignalQuestionableField = String.Empty;
      }

      private void ResetScadaSource(IScadaSourceAdapter scadaSource, string signalNameField, string valueNameField, bool isQuestionableAvailable, string questionalNameField)
      {
         scadaSource.SignalNameField = signalNameField;
         scadaSource.SignalValueField = valueNameField;
         scadaSource.SignalQuestionableField = questionalNameField;
      }

      private DataTable GetMultivalueDataTable(IScadaSourceAdapter scadaSource, DataView dvTempResults)
      {
         int paramCount = 0;

         // Zero rows gives a paramCount of zero, and the loop then adds nothing.
         if (dvTempResults.Count > 0)
         {
            paramCount = dvTempResults[0].Row.ItemArray.Length;
         }
         object[] tempValues = new object[5];
         DataTable dataTable = CreateOutputDataTable(scadaSource);
         dataTable.BeginLoadData ();

         try
         {
            foreach (DataRowView row in dvTempResults)
            {
               // Columns are read by position: 0 is name, 1 is value, 2 is raw value, 3 is time
               // and 4 is questionable.
               tempValues = new object[5];
               tempValues[0] = row[0].ToString(); //Name
               tempValues[1] = row[1]; //Value
               tempValues[2] = row[2]; //Raw Value - this should not be used, just for placement purposes.
                  
               DateTime transitionDate = SCADAFormsLibrary.GetCultureIndependentDateTime(row[3]);

               // An invalid time aborts the whole table; the finally block still accepts the rows
               // loaded so far.
               if (!SCADAFormsLibrary.CheckIfValidDate(transitionDate))
                  throw new Exception();

               tempValues[3] = transitionDate; //DateTime
               
               if (paramCount > 4)//If the query only returns the first three fields, set Questionable to false.
               {
                   tempValues[4] = SCADAFormsLibrary.ConvertToBoolean(row[4].ToString()); //Questionable
               }
               else
               {
                  // With no questionable column, a NaN or missing value counts as questionable.
                  // Other numeric values are converted to double before the check.
                  tempValues[4] = row[1] == null || row[1] is DBNull || Double.IsNaN(Convert.ToDouble(row[1], System.Globalization.CultureInfo.InvariantCulture)); //Questionable
               }

               dataTable.Rows.Add(tempValues);
            } 
         }
         finally
         {
            // AcceptChanges leaves the rows unchanged, so the table has no pending edits.
            dataTable.AcceptChanges();
            dataTable.EndLoadData();
         }

         return dataTable;
      }

      private DataTable CreateOutputDataTable(IScadaSourceAdapter scadaSource)
      {
         // Setup the results table.  Extra text string is to handle null returns from the query
         DataTable dataTable = new DataTable();
         dataTable.Locale = System.Globalization.CultureInfo.InvariantCulture;

         dataTable.Columns.Add( scadaSource.SignalNameField );
         dataTable.Columns.Add( scadaSource.SignalValueField, typeof( double ) );
         dataTable.Columns.Add( scadaSource.SignalRawValueField, typeof( string ) );
         dataTable.Columns.Add( scadaSource.SignalDateTimeField, typeof( DateTime ) );
         // Adding this column depends on the field name in force at the time. Inside the
         // multivalue path it is empty, and DataTable then gives the column a default name.
         dataTable.Columns.Add( scadaSource.SignalQuestionableField, typeof( bool ) );
         return dataTable;
      }

      #endregion
   }
}
