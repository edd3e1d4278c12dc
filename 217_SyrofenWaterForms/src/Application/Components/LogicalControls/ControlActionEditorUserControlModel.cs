/*
 * Wraps a control-action list-view model and a domain project so that an action editor can reach
 * the list's editor model and check the project's state. It owns nothing and creates nothing. The
 * editor model comes from the list-view model, which builds it on first access. IsDisposed is
 * simply the list-view model's own flag.
 */
using Syrofen.Framework.Application;
using Syrofen.Water.Forms.EditorModel.Components.LogicalControls;

namespace Syrofen.Water.Forms.Application.Components.LogicalControls
{
    public class ControlActionEditorUserControlModel : SyrofenUserControlModel
    {
        /// <summary>
        /// Shared with the tab page that creates this object. Disposing that list-view model makes
        /// IsDisposed here return true.
        /// </summary>
        private ControlActionListViewControlModel m_controlActionListViewControlModel = null;
        private IDomainProject m_associatedProject = null;

        public ControlActionEditorUserControlModel(string name,
                                                       IApplicationModel aapplicationModel,
                                                       ControlActionListViewControlModel controlActionListViewControlModel,
                                                       IDomainProject associatedProject)
            : base(name, aapplicationModel)
        {
            m_associatedProject = associatedProject;
            m_controlActionListViewControlModel = controlActionListViewControlModel;
        }

        public ControlActionListViewControlModel ControlActionListViewControlModel
        {
            get
            {
                return m_controlActionListViewControlModel;
            }
        }

        public ControlActionEditorModel ControlActionEditorModel
        {
            get
            {
                // Reading this through the list-view model builds the editor model if none exists
                // yet, including after the list-view model was disposed.
                return ControlActionListViewControlModel.ControlActionEditorModel;
            }
        }

        public bool IsOpen
        {
            get
            {
                // This is false when no project was supplied, so callers need no separate null
                // check.
                return AssociatedProject != null && AssociatedProject.IsOpen;
            }
        }

        public bool IsDisposed
        {
            get
            {
                // This is also true before anything has requested the editor model, because the
                // list-view model only tracks whether its field is null.
                return this.ControlActionListViewControlModel.IsDisposed;
            }
        }

        private IDomainProject AssociatedProject
        {
            get
            {
                return m_associatedProject;
            }
        }



    }
}
