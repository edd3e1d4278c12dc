using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.SCADA.Domain.Application;
using Syrofen.SCADA.Forms.Domain.Signals;
using Syrofen.SCADA.Forms.EditorModel;
using Syrofen.SCADA.Forms.EditorModel.Datasources;
using Syrofen.SCADA.Forms.EditorModel.Signals;
using Syrofen.SCADA.Forms.Application.Datasources;
using Syrofen.SCADA.Forms.Support;

namespace Syrofen.SCADA.Forms.Application
{
   /// <summary>
   /// The Controller for the ScadaTreeViewControlModel model. Used by SCADAEditorForm.
   /// </summary>
   public class ScadaTreeViewControlModel : ScadaControlModelBase
   {
      /// <summary>
      /// The default constructor.
      /// </summary>
      public ScadaTreeViewControlModel(
         IApplicationModel applicationModel,
         UndoManager undoManager,
         IMessageHandler messageHandler,
         ScadaDatasourceEditorModel dataSourceEditorModel,
         ScadaSignalEditorModel signalEditorModel)
         : base("ScadaSignal", applicationModel)
      {
         // These models are shared with the owning form model, which disposes them; Dispose here
         // only drops the references.
         this.DatasourceEditorModel = dataSourceEditorModel;
         this.SignalEditorModel = signalEditorModel;
         this.UndoManager = undoManager;
         this.MessageHandler = messageHandler;
      }

      /// <summary>
      /// Adds a new <see cref="IScadaDatasource"/> of the specified type to the <see cref="ScadaTreeModel"/>.
      /// </summary>
      public void AddDatabaseSource()
      {
        // A null parent adds the element at the top level of the tree, where datasource nodes
        // live.
        this.ScadaTreeModel.AddElement(null, (int)ScadaDatasourceType.Database);
      }

      /// <summary>
      /// Adds a new <see cref="IScadaDatasource"/> of the specified type to the <see cref="ScadaTreeModel"/>.
      /// </summary>
      public void AddCitectDatasource()
      {
        this.ScadaTreeModel.AddElement(null, (int)ScadaDatasourceType.Citect);
      }

      /// <summary>
      /// Adds a new <see cref="IScadaDatasource"/> of the specified type to the <see cref="ScadaTreeModel"/>.
      /// </summary>
      public void AddOpcHistoricalSource()
      {
        this.ScadaTreeModel.AddElement(null, (int)ScadaDatasourceType.OPCHistorical);
      }

      /// <summary>
      /// Adds a new <see cref="IScadaDatasource"/> of the specified type to the <see cref="ScadaTreeModel"/>.
      /// </summary>
      public void AddOpcRealTimeSource()
      {
        this.ScadaTreeModel.AddElement(null, (int)ScadaDatasourceType.OPCRealTime);
      }

      /// <summary>
      /// Refreshes the currently selected node in the <see cref="ScadaTreeModel"/>.
      /// </summary>
      public void RefreshSelectedNode()
      {
        // Reading ScadaTreeModel creates the tree model on first use.
        ScadaTreeModel.RefreshSelectedNode();
      }


      /// <summary> Disposes this instance. </summary>
      public override void Dispose()
      {
        // Only the tree model is disposed here; the editor models and handler are just released
        // because the form model owns them.
        if (null != m_treeModel)
        {
          m_treeModel.Dispose();
        }
        // Clearing the field lets the lazy getter build a fresh tree model if it is read after
        // Dispose.
        m_treeModel = null;
        DatasourceEditorModel = null;
        SignalEditorModel = null;
        MessageHandler = null;
        base.Dispose();
      }

      /// <summary> 
      /// Returns the associated <see cref="ScadaTreeModel"/> that represents the 
      /// tree of datasources available for signals and data.
      /// </summary>
      public ScadaTreeModel ScadaTreeModel
      {
        get
        {
          if (null == m_treeModel)
          {
            // The tree is built from the same editor models and undo manager as the control, so
            // tree edits share one undo history.
            m_treeModel = new ScadaTreeModel(
              CurrentProject,
              DatasourceEditorModel,
              SignalEditorModel,
              UndoManager,
              MessageHandler);
          }
          return m_treeModel;
        }
      }

        /// <summary>
        /// Represents the associated <see cref="ScadaDatasourceEditorModel"/> containing
        /// the current project's <see cref="ScadaDatasource"/>s.
        /// </summary>
        private ScadaDatasourceEditorModel DatasourceEditorModel { get; set; }

        /// <summary>
        /// Represents the associated <see cref="ScadaSignalEditorModel"/> containing the
        /// current project's <see cref="ScadaSignal"/>s.
        /// </summary>
        private ScadaSignalEditorModel SignalEditorModel { get; set; }


        /// <summary>
        /// Returns the associated ScadaTreeModel used as the datasource for the
        ///  ScadaTreeView on the ScadaTreeViewControl.
        /// </summary>
        private ScadaTreeModel m_treeModel;

        /// <summary>
        /// Used for grouping and undoing user edits and actions.
        /// </summary>
        private UndoManager UndoManager { get; set; }

      /// <summary>
      /// Contains the user's message handling options
      /// </summary>
      private IMessageHandler MessageHandler { get; set; }
    }
}
