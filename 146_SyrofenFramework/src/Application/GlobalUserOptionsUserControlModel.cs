
/*
 * Serves as the model behind the global options dialog. It creates one graphical editor model over
 * the application's user options on first use and gives it a private undo manager. Ok commits the
 * edit and Cancel cancels it, and both raise three application-change notifications when the
 * editor still reports dirty afterwards. It also exposes product and context flags read from the
 * application model for the view.
 */
namespace Syrofen.Framework.Application
{

public class GlobalUserOptionsUserControlModel : SyrofenUserControlModel 
    {
        /// <summary>
        /// Created lazily by the GraphicalDomainGlobalUserOptionsEditorModel property and released
        /// in Dispose.
        /// </summary>
        private GraphicalDomainGlobalUserOptionsEditorModel m_GlobalOptionsEditorModel;
        private Syrofen.Framework.Support.IUndoableActionManager m_undomanagerLocal;

        #region Constructor
        // this enables sharing of undo manager across UserControl and the three tabs hosting the child controls
        public GlobalUserOptionsUserControlModel(IApplicationModel amodel) :base("GlobalUserOptions", amodel)
        {
            // Created in the constructor so that it exists before the lazy getter attaches it to
            // the editor model.
            m_undomanagerLocal = new Syrofen.Framework.Support.UndoManager(1);
        }

        #endregion
        #region Member Functions
        /// <summary>
        /// Called when they hit the cancel button.
        /// </summary>
        public override void Cancel()
        {
            // Reached through the property, so calling Cancel before the editor was ever used
            // creates one first. If the editor is still dirty after CancelEdit, the last action in
            // the local undo manager is undone and the views are notified.
            GraphicalDomainGlobalUserOptionsEditorModel.CancelEdit();

            // If canceling restored dirty state, fix the view.
            // This Updates the view to show undo.
            if (GraphicalDomainGlobalUserOptionsEditorModel.IsDirty == true)
            {
                LocalUndoManager.Undo();
                NotifyApplicationChanged();
            }
        }

        /// <summary>
        /// Called when they hit the ok button.
        /// </summary>
        public override void Ok()
        {
            // Commit runs before the dirty check, and the application is notified only when the
            // editor still reports dirty afterwards.
            GraphicalDomainGlobalUserOptionsEditorModel.Commit();

            // If commiting completed a dirty edit, fix the view.
            if (GraphicalDomainGlobalUserOptionsEditorModel.IsDirty == true)
            {
                NotifyApplicationChanged();
            }
        }

        /// <summary>
        /// Dispose the model - for instances where the form not shown modally.
        /// </summary>
        public override void Dispose()
        {
            // Uses the field rather than the property, so an editor model that was never created
            // is not created just to be disposed.
            if (m_GlobalOptionsEditorModel != null)
                m_GlobalOptionsEditorModel.Dispose();
        }
        #endregion

        public bool IsAutoCADObserving { get { return ApplicationModel.Context.IsAutoCADObserving; } }

        public bool SupportsVariousDisplayStyles { get { return ApplicationModel.SupportsVariousDrawingStyles; } }

        public Syrofen.Framework.Application.GraphicalDomainGlobalUserOptionsEditorModel GraphicalDomainGlobalUserOptionsEditorModel
        {
            get
            {
                if (m_GlobalOptionsEditorModel == null)
                {
                    // Requires ApplicationModel to be a DomainApplicationModel and its UserOptions
                    // to be GraphicalDomainGlobalUserOptions; otherwise the casts throw
                    // InvalidCastException.
                    m_GlobalOptionsEditorModel = new GraphicalDomainGlobalUserOptionsEditorModel((GraphicalDomainGlobalUserOptions)((DomainApplicationModel)this.ApplicationModel).UserOptions, this.DomainApplicationModel.ApplicationEventChannel);
                    m_GlobalOptionsEditorModel.UndoManager = LocalUndoManager;
                }

                return m_GlobalOptionsEditorModel;

            }
        }

        public StoredResponseViewerFormModel StoredResponseViewerFormModel 
        { 
            get 
            {
                // Returns a new model instance on every read.
                return new Syrofen.Framework.Application.StoredResponseViewerFormModel(ApplicationModel);
            } 
        }


        public bool SupportsLayoutOptions 
        { 
            get 
            {
                // True unless the product is one of the two excluded values.
                return (Syrofen.Support.Support.HmiProductBeta)ApplicationDescription.HmiProduct != Syrofen.Support.Support.HmiProductBeta.CulvertMaster && (Syrofen.Support.Support.HmiProductBeta)ApplicationDescription.HmiProduct != Syrofen.Support.Support.HmiProductBeta.Montana;
            } 
        }

        private Syrofen.Framework.Support.IUndoableActionManager LocalUndoManager { get { return this.m_undomanagerLocal; } }

        private void NotifyApplicationChanged()
        {
            // Raises three change types in order: inactive topology display, status pane and
            // window colour.
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( this, ApplicationChangeType.DisplayInactiveTopology );
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( this, ApplicationChangeType.ShowStatusPane );
            ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged( this, ApplicationChangeType.WindowColor );
        }
    }

}
