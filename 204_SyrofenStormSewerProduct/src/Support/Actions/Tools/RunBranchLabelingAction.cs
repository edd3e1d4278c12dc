/*
 * Edits the project's branch labeling settings and then numbers pipes according to them.
 * ExecuteImpl records feature usage and shows the settings dialog, and on OK it runs
 * BranchLabelingPipeNumberingAction through the project's undo manager. When a test unit is
 * running, the dialog is skipped and the numbering runs directly with the settings as stored.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Drawing.Control;
using Syrofen.Drawing.Control.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Reporting;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Application.Components;
using Syrofen.StormSewerProduct.Support.Network;
using Syrofen.StormSewerProduct.Support.Tools;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewerProduct.Forms.Components;

namespace Syrofen.StormSewerProduct.Support.Actions.Tools
{
    public class RunBranchLabelingAction : FeatureTrackingActionBase<bool, IQueryGraphicalApplicationState>
    {
        #region Constructors

        public RunBranchLabelingAction(IQueryGraphicalApplicationState queryGraphicalApplicationState)
            : base("BranchLabeling", queryGraphicalApplicationState)
        {
        }

        #endregion

        #region FeaturingTrackingActionBase Members

        protected override Guid FeatureTrackingMark
        {
            get { return FeatureTrackingGUIDs.ToolsBranchLabeling; }
        }

        #endregion

        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryGraphicalApplicationState)
        {
            IDomainApplicationModel applicationModel =
                queryGraphicalApplicationState.QueryApplicationModel<IDomainApplicationModel>();

            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);

            IDomainProject project = queryGraphicalApplicationState.QueryCurrentProject<IDomainProject>();

            // The direct cast requires the current project to be a StormSewerProductProject. The
            // form model edits this settings object in place.
            BranchLabelingSetting setting = ((StormSewerProductProject)project).BranchLabelingSetting;

            BranchLabelingSettingFormModel formModel = new BranchLabelingSettingFormModel(applicationModel, setting);
            BranchLabelingSettingEditorForm form = new BranchLabelingSettingEditorForm(formModel);

            // Under test runs the modal dialog is bypassed, so the numbering runs without user
            // input.
            if (!TestUnitPermission.IsTestUnitRunning())
            {
                if (FormLibrary.ShowDialog(form, applicationModel.UserInterface.OwnerWindow,
                            true) == System.Windows.Forms.DialogResult.OK)
                {
                    BranchLabelingPipeNumberingAction action = new BranchLabelingPipeNumberingAction(queryGraphicalApplicationState);

                    // The numbering goes through DoAction with the project's undo manager rather
                    // than running on its own.
                    action.DoAction(project.UndoManager);
                }
            }
            else
            {
                BranchLabelingPipeNumberingAction action = new BranchLabelingPipeNumberingAction(queryGraphicalApplicationState);

                action.DoAction(project.UndoManager);
            }

            // Returns true even when the dialog is cancelled and no numbering is done.
            return true;
        }

        /// <summary>
        /// Adds no behavior beyond the base implementation.
        /// </summary>
        protected override void OnAfterExecute(IQueryGraphicalApplicationState queryApplicationState)
        {
            base.OnAfterExecute(queryApplicationState);
        }
    }
}
