/*
 * Holds the Save Graph dialog's label, builds the graph tree it shows on first use, and disposes
 * that tree along with the model. The tree is built once from whichever project is current at
 * first access, so a tree already built does not follow a later project change.
 */
namespace Syrofen.Framework.Windows.Forms.Application
{
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Windows.Forms.Adapting;
    using Syrofen.Support.User;

    /// <summary>
    /// Model of the Save Graph dialog: the label of the new graph and the folder of the current
    /// project's graphs it is saved in.
    /// </summary>
    public class SaveGraphFormModel : SyrofenFormModel, IMessageHandler
    {
        private SaveGraphTreeEditorModel m_saveGraphTreeModel;

        public SaveGraphFormModel(IApplicationModel amodel, string graphLabel)
            : base("SaveGraphFormModel", amodel)
        {
            GraphLabel = graphLabel;
        }

        public string GraphLabel { get; set; }

        /// <summary>Created on first use over the current project's graph manager.</summary>
        public SaveGraphTreeEditorModel SaveGraphTreeModel
        {
            get
            {
                if (m_saveGraphTreeModel == null)
                {
                    IProject project = ProjectApplicationModel == null ? null : ProjectApplicationModel.ProjectManager.CurrentProject;
                    // No event channel is passed, so this tree is not tied to project events.
                    // Without a ProjectBase project, both the manager and CurrentProject are null.
                    m_saveGraphTreeModel = new SaveGraphTreeEditorModel(this, project is ProjectBase ? ((ProjectBase)project).GraphElementManager : null, null);
                    m_saveGraphTreeModel.CurrentProject = project as ProjectBase;
                }
                return m_saveGraphTreeModel;
            }
        }

        public void ShowWarning(string astringMessage)
        {
            // Warnings reach the user only when the user interface can show them; otherwise they
            // are dropped silently.
            IMessageHandler handler = ApplicationModel.UserInterface as IMessageHandler;
            if (handler != null)
                handler.ShowWarning(astringMessage);
        }

        public override void Dispose()
        {
            if (m_saveGraphTreeModel != null)
            {
                m_saveGraphTreeModel.Dispose();
                // Cleared after disposal so that a later access builds a fresh tree rather than
                // handing out a disposed one.
                m_saveGraphTreeModel = null;
            }
            base.Dispose();
        }
    }
}
