using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.SCADA.Domain;
using Syrofen.SCADA.Forms.EditorModel.Datasources;
using Syrofen.SCADA.Forms.EditorModel.Signals;

namespace Syrofen.SCADA.Forms.Application.Signals
{
   /// <summary>
   /// Preview of a signal's current values; it follows the signal editor's position and refreshes
   /// the value model when it changes.
   /// </summary>
   public class RealTimeSignalPreviewUserControlModel : PreviewUserControlModelBase
   {
      private SignalRealTimeValueEditorModel m_editorModel;
      public event PositionChangeHandler PositionChanged;

      public RealTimeSignalPreviewUserControlModel(IApplicationModel applicationModel, ScadaDatasourceEditorModel datasourceEditorModel, ScadaSignalEditorModel signalEditorModel, EditorModel.ScadaTreeModel scadaTreeModel, UndoManager undoManager, NumericPresentationManager npm)
         : base("ScadaSignal", applicationModel, datasourceEditorModel, signalEditorModel, scadaTreeModel, undoManager, npm)
      {
         // Paired with the unsubscribe in Dispose; without it, this model would stay referenced by
         // the signal editor model after disposal.
         SignalEditorModel.PositionChanged += SignalEditorModel_PositionChanged;
      }

      public void SetAutoRefresh(bool autoRefresh)
      {
         SignalRealTimeValueEditorModel.SetAutoRefresh( autoRefresh );
      }

      public override void Dispose()
      {
         SignalEditorModel.PositionChanged -= SignalEditorModel_PositionChanged;

         // The value model is created lazily, so it may never have been built.
         if ( m_editorModel != null )
         {
            m_editorModel.Dispose();
         }

         m_editorModel = null;

         base.Dispose();
      }

      private SignalRealTimeValueEditorModel SignalRealTimeValueEditorModel
      {
         get
         {
            // The model is built on first use because it needs CurrentProject, which is read
            // through the application model.
            if ( m_editorModel == null )
            {
               m_editorModel = NewSignalRealTimeValueEditorModel();
            }
            return m_editorModel;
         }
      }

      private SignalRealTimeValueEditorModel NewSignalRealTimeValueEditorModel()
      {
         ISupportElementManager supportManager = CurrentProject.DomainDataSet.SupportElementManager((int)SupportElementType.ScadaSignal);
         return new SignalRealTimeValueEditorModel(GetDatasourceID,
             GetScadaSource, supportManager, CurrentNumericPresentationManager, DomainApplicationModel.SupportElementEventChannel, UndoManager, CurrentProject);
      }

      public IBindingFieldDefinition FieldDefinitionNamed(string name)
      {
         return SignalRealTimeValueEditorModel.BindingFieldDefinitionNamed( name );
      }

      /// <summary>
      /// Determine If we can get for the selected item (which may be a datasource or a signal, that supports Quality)
      /// </summary>
      /// <returns>true if this object supports quality</returns>
      public bool IsQualityFieldAvailable()
      {
         if ( (null == ScadaTreeModel.SelectedNodeModel) )
            return false;

         IScadaDatasourceTreeNodeModel dataSourceModel = ScadaTreeModel.SelectedNodeModel as IScadaDatasourceTreeNodeModel;

         // When a signal is selected, its parent datasource node is used. If neither the node nor
         // its parent is a datasource, quality is not available.
         IScadaTreeNodeModel treeNodeModel = ScadaTreeModel.SelectedNodeModel as IScadaTreeNodeModel;
         if ( dataSourceModel == null && treeNodeModel != null )
            dataSourceModel = treeNodeModel.Parent as IScadaDatasourceTreeNodeModel;

         if ( dataSourceModel == null )
            return false;

         return dataSourceModel.ScadaSource.IsQuestionableAvailable;
      }

      private void OnPositionChanged(int position)
      {
         if ( PositionChanged != null )
         {
            PositionChanged(this, new PositionEventArgs(position));
         }
      }

      private void SignalEditorModel_PositionChanged(object aobject, PositionEventArgs apea)
      {
         // The element ID is pushed to the value model, and the position change is passed on to
         // this model's subscribers.
         SignalRealTimeValueEditorModel.UpdateElementID(SignalEditorModel.ElementId);
         OnPositionChanged(apea.Position);
      }
   }
}
