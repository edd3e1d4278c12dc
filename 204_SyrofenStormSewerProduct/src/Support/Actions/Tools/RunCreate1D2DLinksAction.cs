/*
 * Opens the 1D-2D link creation editor without blocking. When the editor closes, the owner window
 * is re-enabled and a project data change is announced. The form model comes from the
 * application's editor form model factory. This requires the application model to be a
 * GraphicalApplicationModel whose factory is a StormSewerProductEditorFormModelFactory.
 */
using System;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.Support.Application;
using Syrofen.StormSewerProduct.Application.Components.Mesh;
using Syrofen.StormSewerProduct.Forms.Components.Mesh;
using Syrofen.StormSewer.Application;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
    public class RunCreate1D2DLinksAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
    {
        /// <summary>
        /// Used only by the close handler, which takes the owner window and the event channel from
        /// its application model.
        /// </summary>
        StormSewerParentFormUIModelBase m_parentFormUIModel;
        #region Constructors
        public RunCreate1D2DLinksAction(IQueryGraphicalApplicationState queryGraphicalApplicationState,
             StormSewerParentFormUIModelBase parentFormUIModel)
            : base("Create1D2DLinksAction", queryGraphicalApplicationState)
        {
            m_parentFormUIModel = parentFormUIModel;
        }
        #endregion
        #region FeaturingTrackingActionBase Members
        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.ToolsLink1D2DConnections; }
        }
        #endregion

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryGraphicalApplicationState)
        {
            IDomainApplicationModel applicationModel =
                queryGraphicalApplicationState.QueryApplicationModel<IDomainApplicationModel>();

            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            Create1D2DLinksFormModel formModel = ((StormSewerProductEditorFormModelFactory)((GraphicalApplicationModel)applicationModel)
                .EditorFormModelFactory).NewCreate1D2DLinksFormModel();
           Create1D2DLinksEditorForm form = new Create1D2DLinksEditorForm(formModel);
            // Each execution attaches the handler to the new form it creates.
            form.Closed += HandleCreate1D2DLinksEditorForm_Closed;
            // Show returns at once, so ExecuteImpl returns true before the user has finished, and
            // the follow-up work lives in the close handler.
            FormLibrary.Show(form, applicationModel.UserInterface.OwnerWindow);
            return true;
        }

        protected override void OnAfterExecute(IQueryGraphicalApplicationState queryApplicationState)
        {
            base.OnAfterExecute(queryApplicationState);
        }

        private void HandleCreate1D2DLinksEditorForm_Closed(object sender, EventArgs e)
        {
            // Re-enables the owner window first, then tells application listeners the project data
            // changed, whatever was done in the editor.
            Syrofen.Framework.Windows.Forms.Library.FormLibrary.EnableOwnerWindow(m_parentFormUIModel.ApplicationModel.UserInterface.OwnerWindow);
            m_parentFormUIModel.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this,
                ApplicationChangeType.ProjectDataChanged);
        }

    }
}
