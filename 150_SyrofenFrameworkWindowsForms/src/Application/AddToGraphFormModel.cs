namespace Syrofen.Framework.Windows.Forms.Application
{
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Windows.Forms.Adapting;
    using Syrofen.Support.User;

    /// <summary>
    /// Model of the Add to Graph dialog: the tree of the current project's graphs, from which the
    /// user picks the graph that the selected elements are added to.
    /// </summary>
    public class AddToGraphFormModel : SyrofenFormModel, IMessageHandler
    {
        private GraphTreeEditorModel m_graphTreeModel;

        public AddToGraphFormModel(IApplicationModel amodel)
            : base("AddToGraphFormModel", amodel)
        {
        }

        /// <summary>Created on first use over the current project's graph manager.</summary>
        public GraphTreeEditorModel GraphTreeModel
        {
            get
            {
                if (m_graphTreeModel == null)
                {
                    IProject project = ProjectApplicationModel == null ? null : ProjectApplicationModel.ProjectManager.CurrentProject;
                    m_graphTreeModel = new GraphTreeEditorModel(this, project is ProjectBase ? ((ProjectBase)project).GraphElementManager : null, null);
                    m_graphTreeModel.CurrentProject = project as ProjectBase;
                }
                return m_graphTreeModel;
            }
        }

        public void ShowWarning(string astringMessage)
        {
            IMessageHandler handler = ApplicationModel.UserInterface as IMessageHandler;
            if (handler != null)
            {
                handler.ShowWarning(astringMessage);
            }
        }

        public override void Dispose()
        {
            if (m_graphTreeModel != null)
            {
                m_graphTreeModel.Dispose();
                m_graphTreeModel = null;
            }
            base.Dispose();
        }
    }
}
