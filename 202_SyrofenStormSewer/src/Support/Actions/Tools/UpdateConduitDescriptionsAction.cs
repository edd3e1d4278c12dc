/*
 * Regenerates the description labels of every conduit in the current project through the storm
 * sewer layout controller. Progress display, a result message and a temporary filter override are
 * optional, and all are fixed at construction. Feature tracking is marked and the context set
 * first, the labelling is skipped while a test unit is running, and the context is reset
 * afterwards in either case. The action always returns true.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer.Drawing;
using Syrofen.Support.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Library;
using Syrofen.Domain;
using DevExpress;
using Syrofen.Drawing.Control.Support;
using Syrofen.Framework.Application;

namespace Syrofen.StormSewer.Support.Actions.Tools
{
    public class UpdateConduitDescriptionsAction : ActionBase<bool, IQueryGraphicalApplicationState>
    {
        private bool m_showProgress;
        private bool m_showResult;
        private bool m_overrideFilter;
        private bool m_refreshUI;
        public UpdateConduitDescriptionsAction(IQueryGraphicalApplicationState queryApplicationState, bool showProgress, bool showResult,
                                          bool overrideFilter, bool refresh)
            : base("UpdateConduitDescriptionsAction", queryApplicationState)
        {
            m_showProgress = showProgress;
            m_showResult = showResult;
            m_overrideFilter = overrideFilter;
            m_refreshUI = refresh;
        }
        
        protected override bool ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
				IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            
				applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ToolsConduitDescription);
				ContextManager.Context = FeatureTrackingGUIDs.ToolsConduitDescription;

			if (!TestUnitPermission.IsTestUnitRunning())
			{
				IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
				// All conduit IDs from this manager are passed below, so every conduit is
				// relabelled, not just the selected ones.
				IDomainElementManager elements = project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);

				StormSewerLayoutControllerBase controller = queryApplicationState.QueryLayoutController<StormSewerLayoutControllerBase>();
				// The controller's own OverrideFilter is saved here and restored in the finally
				// block, so an exception during labelling cannot leave it replaced.
				bool previousOverrideFilter = controller.OverrideFilter;
				controller.OverrideFilter = this.OverrideFilter;
				try
				{
					// Progress is shown only when it was requested and the project is larger than
					// ProjectSize.Tiny.
					controller.HandleConduitShapeLabel(elements, elements.ElementIDs(), this.ShowProgress && project.ProjectSize > ProjectSize.Tiny, applicationModel.UserInterface.OwnerWindow as IWin32Window, this.RefreshUI);
				}
				finally
				{
					controller.OverrideFilter = previousOverrideFilter;
				}

				// The message is chosen by conduit count: zero conduits shows the
				// nothing-to-update text and any other count shows the updated text. Neither
				// message appears unless ShowResult is set.
				if (elements.Count > 0)
				{
					if (this.ShowResult)
					{
						MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow, TextManager.Current["ConduitDescriptionsUpdatedMsg"], applicationModel.Description.Label);
					}
				}
				else
				{
					if (this.ShowResult)
					{
						MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow, TextManager.Current["NoConduitDescriptionsToUpdateMsg"], applicationModel.Description.Label);
					}
				}
			}
				ContextManager.ResetContext();
            return true;
        }

        /// <summary>
        /// Read-only views of the constructor flags; nothing here changes them after construction.
        /// </summary>
        bool ShowProgress { get { return m_showProgress; } }
        bool ShowResult { get { return m_showResult; } }
        bool OverrideFilter { get { return m_overrideFilter; } }
        bool RefreshUI { get { return m_refreshUI; } }
    }
}
