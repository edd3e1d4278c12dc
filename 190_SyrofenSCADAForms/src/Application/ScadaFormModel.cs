using System;
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Mapping;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Domain.OPC;
using Syrofen.SCADA.Forms.Application.Datasources;
using Syrofen.SCADA.Forms.Application.Signals;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.SCADA.Forms.EditorModel;
using Syrofen.SCADA.Forms.EditorModel.Datasources;
using Syrofen.SCADA.Forms.EditorModel.Signals;
using Syrofen.SCADA.Forms.Support;

namespace Syrofen.SCADA.Forms.Application
{
   /// <summary>
   /// Form model (the controller) associated with <see cref="SCADAEditorForm"/>.
   /// </summary>
   public class ScadaFormModel : ScadaFormModelBase
   {
		#region Constructors

		/// <summary>
		/// Constructor which initializes a new instance of <see cref="ScadaFormModel"/>.
		/// </summary>
		/// <param name="applicationModel">The <see cref="IApplicationModel"/> to which the form
		/// and this form model belong.</param>
		public ScadaFormModel(
			IApplicationModel applicationModel,
			IMessageHandler messageHandler
		)
			: base("SCADAEditorForm", applicationModel)
		{
			// The handler is kept for form models this class creates, such as the datasource form
			// models and the tree view control model.
			this.MessageHandler = messageHandler;

			// One undo manager is shared by the datasource and signal editor models, the tree and
			// every preview, so Cancel can roll back all of their edits in one loop.
			this.UndoManager = new ScadaUndoManager();
			this.UndoActionCountDelegate = new UndoActionCountDelegate(this.GetActionCount);

			// The dirty flag is captured before any edit so Cancel can restore a clean project
			// that was clean on entry.
			this.WasProjectDirty = this.CurrentProject.IsDirty;

			this.SCADANumericPresentationManager = new NumericPresentationManager();
			this.LoadSCADANumericPresentationManager();

         // The licensing context is static on ScadaAdapter, so each new editor replaces the one
         // set by any earlier instance.
         ScadaAdapter.SCADALicensingContext =
            new SCADALicensingContext("ScadaFormModel", applicationModel.Description.DisplayVersion, 0, applicationModel.LicensedFeatureSet, messageHandler);
		}

		#endregion

		#region IDisposable members
		/// <summary>
		/// Begin SCADA editor session by adding a <see cref=" ScadaUndoManager"/> 
		/// event to count user UndoActions.
		/// </summary>
		public override void Begin()
		{
			// Subscribing here rather than in the constructor means only actions done during the
			// session change ActionCount.
			this.UndoManager.UndoChanged += new UndoChangeHandler(this.UndoManager_UndoChanged);
			base.Begin();
		}

		/// <summary>
		/// Called when the user clicks the OK button on the <see cref="Form"/> associated with
		/// this <see cref="ScadaFormModel"/>. Commits changes.
		/// </summary>
		public override void Ok()
		{
			// Signals are committed before datasources, and both are committed before the refresh
			// notification so listeners see the committed signals.
			this.SignalEditorModel.Commit();
			this.DatasourceEditorModel.Commit();

			this.DomainApplicationModel.SupportElementEventChannel.NotifyElementsRefresh((int)SupportElementType.ScadaSignal, this.CurrentProject);

			base.Ok();
		}

		/// <summary>
		/// Called when the user clicks the Cancel button on the <see cref="Form"/> you could
		/// model this class after, if you were to model a class with a <see cref="Form"/>. 
		/// Closes without committing changes.
		/// </summary>
		public override void Cancel()
		{
			// The editor models and tree are disposed before undoing, so the undo loop below works
			// on the project and not on their cached views.
			this.DatasourceEditorModel.Dispose();
			this.SignalEditorModel.Dispose();
			this.ScadaTreeViewControlModel.Dispose();

         // The handler is detached first so undoing every action does not also drive ActionCount
         // down.
         this.UndoManager.UndoChanged -= this.UndoManager_UndoChanged;
			// Every action is undone, including any made before Begin, until the shared manager
			// reports nothing left.
			while (this.UndoManager.CanUndo())
			{
				this.UndoManager.Undo();
			}

			// Undoing leaves the project marked dirty; it is only made clean when it was clean
			// before the editor opened.
			if (!this.WasProjectDirty)
			{
				((ProjectBase)this.CurrentProject).MakeClean();
			}
			base.Cancel();
		}

		/// <summary>
		/// Resets the datasource of the selected node, or of its parent when a signal is selected;
		/// a selection with no datasource node does nothing.
		/// </summary>
		public override void End()
		{
			// Reading ScadaTreeViewControlModel creates the tree model if it does not exist yet.
			ScadaTreeNodeModelBase selection = this.ScadaTreeViewControlModel.ScadaTreeModel.SelectedNodeModel as ScadaTreeNodeModelBase;
			IScadaDatasourceTreeNodeModel selectedNode = null;
			if (selection != null)
			{
				if (selection.Parent == null)
					selectedNode = selection as IScadaDatasourceTreeNodeModel;
				else
					selectedNode = selection.Parent as IScadaDatasourceTreeNodeModel;
			}
			if (selectedNode != null)
			{
				selectedNode.ResetDatasource();
			}
			base.End();
		}

		/// <summary>
		/// Releases any resources associated with this <see cref="ScadaFormModel"/>. Call this
		/// method after closing the form that is associated with this editor model (if
		/// applicable).
		/// </summary>
		public override void Dispose()
		{
         // Each owned model is disposed at most once and then nulled, so a second Dispose call or
         // a later lazy getter starts from null.
         if (null != this.m_dataSourceEditorModel)
			{
            this.m_dataSourceEditorModel.Dispose();
			}
         this.m_dataSourceEditorModel = null;

			if (null != this.m_signalEditorModel)
			{
				this.m_signalEditorModel.Dispose();
			}

         this.m_signalEditorModel = null;

			if (null != this.m_controlModel)
			{
				this.m_controlModel.Dispose();
			}

         this.m_controlModel = null;

         if (null != this.m_realtimeValuesTable)
         {
            this.m_realtimeValuesTable.Dispose();
         }

         this.m_realtimeValuesTable = null;

         // Removing a handler that was already removed in Cancel is harmless for a .NET event.
         this.UndoManager.UndoChanged -= this.UndoManager_UndoChanged;
			base.Dispose();
		}
		#endregion

		#region Datasource Methods
		/// <summary>
		/// Creates a new datasource of the specified <see cref="ScadaDatasourceType"/>
		/// and returns its corresponding form model.
		/// </summary>
		/// <param name="datasourceType">The type of datasource that the returned   
		/// form model represents.</param>
		/// <returns>A <see cref="ScadaDatasourceFormModelBase"/> model for the
		/// specified <paramref name="datasourceType"/></returns>
		public ScadaDatasourceFormModelBase NewDatasourceFormModel(IScadaDatasourceTreeNodeModel node, ScadaDatasourceType datasourceType, int dataSourceID,
			bool isNew)
		{
			// An unlisted datasource type leaves this null, and callers get null back.
			ScadaDatasourceFormModelBase formModel = null;

			switch (datasourceType)
			{
				case (ScadaDatasourceType.Database):
					formModel = new ScadaDatabaseDatasourceFormModel(this.ApplicationModel, this.MessageHandler, isNew, dataSourceID, node.ScadaSource, this.UndoManager, this.UndoActionCountDelegate);
					break;

				case (ScadaDatasourceType.Citect):
					formModel = new ScadaCitectDatasourceFormModel(this.ApplicationModel, this.MessageHandler, isNew, dataSourceID, node.ScadaSource, this.UndoManager, this.UndoActionCountDelegate);
					break;

				case (ScadaDatasourceType.OPCHistorical):
					formModel = new ScadaOpcHDADatasourceFormModel(this.ApplicationModel, this.MessageHandler, isNew, dataSourceID, node.ScadaSource, this.UndoManager, this.UndoActionCountDelegate);
					break;

				case (ScadaDatasourceType.OPCRealTime):
					formModel = new ScadaOpcDADatasourceFormModel(this.ApplicationModel, this.MessageHandler, isNew, dataSourceID, node.ScadaSource, this.UndoManager, this.UndoActionCountDelegate);
					break;
			}
			return formModel;
		}

		#endregion

		#region PreviewUCM methods
		/// <summary>
		/// Returns a new HistoricalSignalPreviewUserControlModel
		/// </summary>
		public PreviewUserControlModelBase NewHistoricalSignalPreviewUserControlModel()
		{
			// All previews share the editor models, tree model and undo manager of this form, so
			// their edits are undone together on Cancel.
			return new HistoricalSignalPreviewUserControlModel(this.ApplicationModel, this.DatasourceEditorModel, this.SignalEditorModel, this.ScadaTreeViewControlModel.ScadaTreeModel,
				this.UndoManager, this.SCADANumericPresentationManager);
		}


		/// <summary>
		/// Returns a new RealtimeDatasourcePreviewUserControlModel
		/// </summary>
		public PreviewUserControlModelBase NewRealtimeDatasourcePreviewUserControlModel()
		{
			return new RealtimeDatasourcePreviewUserControlModel(this.ApplicationModel, this.DatasourceEditorModel, this.SignalEditorModel, this.ScadaTreeViewControlModel.ScadaTreeModel, 
				this.UndoManager, this.SCADANumericPresentationManager);
		}
		/// <summary>
		/// Returns a new HistoricalDatasourcePreviewUserControlModel
		/// </summary>
		public PreviewUserControlModelBase NewHistoricalDatasourcePreviewUserControlModel()
		{
			return new HistoricalDatasourcePreviewUserControlModel(this.ApplicationModel, this.DatasourceEditorModel, this.SignalEditorModel, this.ScadaTreeViewControlModel.ScadaTreeModel, 
				this.UndoManager, this.SCADANumericPresentationManager);
		}

		/// <summary>
		/// Returns a new RealtimeSignalPreviewUserControlModel
		/// </summary>
		public PreviewUserControlModelBase NewRealTimeSignalPreviewUserControlModel()
		{
			return new RealTimeSignalPreviewUserControlModel(this.ApplicationModel, this.DatasourceEditorModel, this.SignalEditorModel, this.ScadaTreeViewControlModel.ScadaTreeModel,
				this.UndoManager, this.SCADANumericPresentationManager);
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Removes the datasource with the given ID through the datasource editor model.
		/// </summary>
		public void DeleteDatasource(int dataSourceID)
		{
			this.DatasourceEditorModel.Delete(dataSourceID);
		}

		/// <summary>
		/// Moves both editor models to the given IDs so bound fields show that datasource and
		/// signal.
		/// </summary>
		public void SetActiveID(int datasourceID, int signalID)
		{
			this.DatasourceEditorModel.SetPositionForID(datasourceID);
			this.SignalEditorModel.SetPositionForID(signalID);
		}

		/// <summary>
		/// The cast assumes the field holds a bool for the current datasource element; a null value
		/// would throw.
		/// </summary>
		public bool SupportsHistoricalData()
		{
			IDomainFieldDefinition fieldDefinition = this.DatasourceEditorModel.FieldDefinitionNamed("ScadaDataSource_SupportsHistoricalData") as IDomainFieldDefinition;
			return (bool)fieldDefinition.GetValue(this.DatasourceEditorModel.ElementId);
		}

		/// <summary>
		/// The cast assumes the field holds a bool for the current datasource element; a null value
		/// would throw.
		/// </summary>
		public bool SupportsRealtimeData()
		{
			IDomainFieldDefinition fieldDefinition = this.DatasourceEditorModel.FieldDefinitionNamed("ScadaDataSource_SupportsRealtimeData") as IDomainFieldDefinition;
			return (bool)fieldDefinition.GetValue(this.DatasourceEditorModel.ElementId);
		}
		#endregion

		#region Misc

      /// <summary>
      /// Opens the datasource of the new selection if its connection is valid and not open yet. Datasource equals the node on either the main level or an child.
      /// </summary>
      /// <param name="selection">New selection in ScadaTreeModel.</param>
      /// <param name="previousSelection">Old selection in ScadaTreeModel.</param>
		public void CloseAndOpenDatasource(ITreeNodeModel selection, ITreeNodeModel previousSelection)
		{
			// A signal node resolves to its parent datasource node; any other node is treated as
			// the datasource itself.
			ITreeNodeModel owner = null;
			if (selection != null)
			{
				//check if it has a parent if if not it is the datasource selection
				if (selection.Type == (int)ScadaTreeNodeType.Signal)
				{
					owner = ((IScadaTreeNodeModel)selection).Parent;
				}
				else
				{
					owner = selection;
				}

			}
			if (owner != null)
			{
				try
				{
					 // The cast assumes the owner is a datasource node; a different node type
					 // throws and is swallowed below.
					 IScadaSourceAdapter scadaSource = ((IScadaDatasourceTreeNodeModel)owner).ScadaSource;
					//Opens the connection if the new selection has a valid connection and the connection to the datasource wasn't already open.
					 if (IsConnectionValid(scadaSource) && !scadaSource.IsOpen())
					 {
						 // Any failure while opening is swallowed so a bad connection does not
						 // break tree selection.
						 scadaSource.Open();
					 }
				}
				catch
				{
				}
			}
		}
		#endregion

      #region HelpId

      /// <summary>
      /// Returns the HelpId associatied with this editor model.
      /// </summary>
      public override string HelpId
      {
         // The help ID is fixed for this editor.
         get { return "81070"; }
      }
      #endregion //HelpId

		#region Properties

      /// <summary>
      /// Represents the ScadaTreeViewControlModel shared by the preview forms added to the application.
      /// </summary>
      public ScadaTreeViewControlModel ScadaTreeViewControlModel
      {
         get
         {
            if (null == this.m_controlModel)
            {
               // Created lazily so it shares the same editor models and undo manager as this form
               // model.
               this.m_controlModel = new ScadaTreeViewControlModel(
                   this.DomainApplicationModel,
                   this.UndoManager,
                   this.MessageHandler,
                   this.DatasourceEditorModel,
                   this.SignalEditorModel);
            }
            return this.m_controlModel;
         }
      }

      #endregion  //Properties

		#region private methods

		/// <summary>
		/// Loads the SCADA numeric presentation manager with the integer formatter of the
		/// project and a date time formatter based on the datasource's historical start time.
		/// </summary>
		private void LoadSCADANumericPresentationManager()
		{
         // The integer formatter is copied from the project's own presentation manager.
         this.SCADANumericPresentationManager.AddFormatter(
            CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Number)]
            );
         // So is the four-decimal formatter that the signal values' table (SignalHistoricalDataTableModel) asks for.
         this.SCADANumericPresentationManager.AddFormatter(
            CurrentNumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.FourDecimalPlaces)]
            );
			// The formatter takes its base time from GetStartDateTime, which is evaluated each
			// time the delegate is called.
			DateTimeFormatter dateTimeHourFormatter = new DateTimeFormatter(
				 //ID's can't match the ID's already in the main project or errors will happen in other forms with duplicate ID.
				 107,
				 "datetime",
				 "f",
				 2,
				 Unit.Hours,
				 Unit.Hours,
				 new BaseDateTimeDelegate(this.GetStartDateTime));
			dateTimeHourFormatter.SetDateTimeFormat(DateTimeFormats.ShortDate);
			this.SCADANumericPresentationManager.AddFormatter(dateTimeHourFormatter);
		}

		/// <summary>
		/// Gets the Datasource Datetime HistoricalStartTime
		/// </summary>
		private DateTime GetStartDateTime()
		{
			// Falls back to the current time when no tree node is selected.
			ScadaTreeNodeModelBase selectedNode = null;
			selectedNode = this.ScadaTreeViewControlModel.ScadaTreeModel.SelectedNodeModel as ScadaTreeNodeModelBase;
			if (selectedNode != null)
			{
				// This value is never returned; the start time of the selected datasource is used
				// instead.
				DateTime baseDateTime = DateTime.Now;
				ISupportElementManager manager = this.CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
				IField date = manager.SupportElementField("ScadaDataSource_HistoricalStartDate");
				IField time = manager.SupportElementField("ScadaDataSource_HistoricalStartTime");
				DateTime startDate = (DateTime)date.GetValue(selectedNode.DatasourceID);
				DateTime startTime = (DateTime)time.GetValue(selectedNode.DatasourceID);
				// Date is taken from one field and hour and minute from the other, seconds
				// dropped: a date of 3 May and a time of 14:25:40 give 3 May 14:25:00.
				return new DateTime(startDate.Year, startDate.Month, startDate.Day, startTime.Hour, startTime.Minute, 0);
			}

			return DateTime.Now;
		}

		/// <summary>
		/// A database source's connection must contain a string to be valid; other sources are always valid.
		/// </summary>
		/// <param name="scadaSource">The source to check.</param>
		private bool IsConnectionValid(IScadaSourceAdapter scadaSource)
		{
			// Only database sources need a non-empty connection string; every other source type
			// counts as valid.
			return !(scadaSource is IScadaDatabaseSourceAdapter) || !String.IsNullOrEmpty(((IScadaDatabaseSourceAdapter)scadaSource).GetDBConnection().ConnectionString);
		}

		/// <summary>
		/// Returns a new ScadaDatasourceEditorModel.
		/// </summary>
		private ScadaDatasourceEditorModel NewScadaDatasourceEditorModel()
		{
			ISupportElementManager manager = this.CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaDataSource);
			return new ScadaDatasourceEditorModel(
				manager,
				this.CurrentNumericPresentationManager,
				this.DomainApplicationModel.SupportElementEventChannel,
				this.UndoManager,
				this.UndoActionCountDelegate,
				this.CurrentProject);
		}

		/// <summary>
		/// Returns a new ScadaSignalEditorModel.
		/// </summary>
		private ScadaSignalEditorModel NewScadaSignalEditorModel()
		{
			// Unlike the datasource editor model, the signal editor model does not receive the
			// action count delegate.
			ISupportElementManager manager = this.CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal);
			ScadaSignalEditorModel signalEditorModel = new ScadaSignalEditorModel(
				manager,
				this.CurrentNumericPresentationManager,
				this.DomainApplicationModel.SupportElementEventChannel,
				this.UndoManager,
				this.CurrentProject);
			return signalEditorModel;
		}

		/// <summary>
		/// Returns total number of actions on the UndoManager.
		/// </summary>
		private int GetActionCount()
		{
			// ActionCount rises by one on each RedoDone event and falls by one on each Undoing
			// event.
			return this.ActionCount;
		}
		#endregion Private Methods

		#region Private Properties
		private IMessageHandler MessageHandler { get; set; }

      /// <summary>
      /// Represents the <see cref="ScadaDatasourceEditorModel"/> for loading
      /// and editing <see cref="ScadaDatasources"/> from the project and
      /// performing fine-grained undo operations.
      /// </summary>
      private ScadaDatasourceEditorModel DatasourceEditorModel
      {
         get
         {
            if (null == this.m_dataSourceEditorModel)
            {
               this.m_dataSourceEditorModel = this.NewScadaDatasourceEditorModel();
            }
            return this.m_dataSourceEditorModel;
         }
      }

      /// <summary>
      /// Represents the <see cref="ScadaSignalEditorModel"/> for loading
      /// and editing <see cref="ScadaSignal"/>s from the project and performing
      /// fine-grained undo operations.
      /// </summary>
      private ScadaSignalEditorModel SignalEditorModel
      {
         get
         {
            if (null == this.m_signalEditorModel)
            {
               this.m_signalEditorModel = this.NewScadaSignalEditorModel();
            }
            return this.m_signalEditorModel;
         }
      }

		private int ActionCount { get; set; }
		private int StartingActionCount { get; set; }
		private ScadaUndoManager UndoManager { get; set; }
		private UndoActionCountDelegate UndoActionCountDelegate { get; set; }
		private NumericPresentationManager SCADANumericPresentationManager { get; set;}
		private bool WasProjectDirty { get; set; }
		#endregion

		#region Event Handlers

		/// <summary>
		/// Handler for the <see cref="ScadaUndoManager"/>. Used fro tracking if user has had actions.
		/// </summary>
		private void UndoManager_UndoChanged(object aobject, UndoChangedEventArgs e)
		{
   // Other undo event types leave the count unchanged.
   if (((ScadaUndoChangedEventArgs)e).UndoRedoType == UndoRedoType.Redoing)
			{
				this.ActionCount = this.ActionCount + 1;
			}
    else if (((ScadaUndoChangedEventArgs)e).UndoRedoType == UndoRedoType.Undoing)
			{
				this.ActionCount = this.ActionCount - 1;
			}
		}

      #endregion
      /// <summary>
      /// Represents a <see cref="ScadaDatasourceEditorModel"/> for loading
      /// and editing <see cref="ScadaDatasource"/>s from the project and
      /// performing fine-grained undo operations.
      /// </summary>
      private ScadaDatasourceEditorModel m_dataSourceEditorModel;
      /// <summary>
      /// Represents a <see cref="ScadaSignalEditorModel"/> for loading
      /// and editing <see cref="ScadaSignal"/>s from the project and performing
      /// fine-grained undo operations.
      /// </summary>
      private ScadaSignalEditorModel m_signalEditorModel;


      /// <summary>
      /// Represents this form's the ScadaTreeViewControlModel. Null when this form model 
      /// was not the catalyst for launching a form that uses ScadaTreeViewControlModel
      /// </summary>
      private ScadaTreeViewControlModel m_controlModel;

      /// <summary>
      /// Represents a <see cref="DatasourceRealTimeValuesTableModel"/> for writing values to the OPC datasource
      /// </summary>
      private DatasourceRealTimeValuesTableModel m_realtimeValuesTable;
  }
}
