/*
 * Backs the engine options control. Edits go through an EngineOptionsEditorModel bound to the
 * global engine user options and to a private undo manager, so Cancel can roll them back with that
 * manager alone.
 */
namespace Syrofen.Framework.Application
{
   using Syrofen.Framework.EditorModel;
   using Syrofen.Framework.Support;

   public class EngineOptionsUserControlModel : SyrofenUserControlModel
   {
      private IUndoableActionManager         m_localUndoManager;
      private EngineOptionsEditorModel       m_engineOptionsEditorModel;





      public EngineOptionsUserControlModel(IDomainApplicationModel applicationModel) : base("EngineOptionsUserControlModel", applicationModel )
      {
         m_localUndoManager = new UndoManager(1);
      }
      #region PROPERTIES


      public bool SupportsFireFlowCalculations
      {
         get { return ApplicationModel.SupportsFireFlowCalculations; }
      }


      /// <summary>
      /// Created on first access and reused afterwards; the undo manager is attached before the
      /// model is returned, so callers always get a model tied to it.
      /// </summary>
      public EngineOptionsEditorModel EngineOptionsEditorModel
      {
         get
         {
            if ( m_engineOptionsEditorModel == null )
            {
               m_engineOptionsEditorModel = new EngineOptionsEditorModel(EngineGlobalUserOptions);
               m_engineOptionsEditorModel.UndoManager = LocalUndoManager;
            }
            return m_engineOptionsEditorModel;
         }
      }

      #endregion

      /// <summary>
      /// CancelEdit runs first; if the model still reports dirty afterwards, one undo step on the
      /// local manager reverts the last recorded action.
      /// </summary>
      public override void Cancel()
      {
         EngineOptionsEditorModel.CancelEdit();
         if ( EngineOptionsEditorModel.IsDirty )
         {
            LocalUndoManager.Undo();
         }
      }

      public override void Ok()
      {
         EngineOptionsEditorModel.Commit();
      }

      /// <summary>
      /// Reading the property creates the model if none exists yet, so this always disposes one.
      /// </summary>
      public override void Dispose()
      {
         if ( EngineOptionsEditorModel != null )
         {
            EngineOptionsEditorModel.Dispose();
         }
      }

      private IUndoableActionManager LocalUndoManager
      {
          get { return m_localUndoManager; }
      }

      private IEngineGlobalUserOptions EngineGlobalUserOptions
      {
          get { return (IEngineGlobalUserOptions)DomainApplicationModel.UserOptions; }
      }
   }
}
