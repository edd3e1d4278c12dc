/*
 * Holds a project, engine type names and a scenario comparison manager from its constructor, and
 * hands them on to a single TreeEditorModel that it builds lazily on first access. It also wraps
 * the application model's user options for scenario comparison. It reads and writes the initially
 * selected comparison id through the project's own manager. Several members cast their inputs to
 * more specific types, and these casts throw if the objects passed in do not implement them.
 */
using System.Collections.Specialized;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;

namespace Syrofen.ScenarioComparison.Application
{
    /// <summary>
    /// Base class for tree view user control model.
    /// </summary>
    public class TreeViewUserControlModel : SyrofenUserControlModel
    {
        private IDomainProject m_project;
        private StringCollection m_engineTypeNames;
        /// <summary>
        /// Null until TreeEditorModel is first read, then reused for the life of this model.
        /// </summary>
        private TreeEditorModel m_TreeEditorModel;
        private IScenarioComparisonManager m_scenarioComparisonManager;

        public TreeViewUserControlModel(string name, IApplicationModel applicationModel,
            IScenarioComparisonManager scenarioComparisonManager, StringCollection engineTypeNames, IDomainProject project)
            : base(name, applicationModel)
        {
            m_project = project;
            m_engineTypeNames = engineTypeNames;
            m_scenarioComparisonManager = scenarioComparisonManager;
            
        }

        public ScenarioComparisonUserOptions GetUserOptions()
        {
            // Builds a new wrapper on each call; ApplicationModel must implement
            // IProjectApplicationModel or the cast throws InvalidCastException.
            return new ScenarioComparisonUserOptions(((IProjectApplicationModel)this.ApplicationModel).UserOptions);
        }

        public IApplicationModel GetApplicationModel()
        {
            return this.ApplicationModel;
        }

        public int InitiallySelectedId
        {
            // Goes through the project's manager rather than the one given to the constructor, so
            // the project must be an IDomainProject2 whose manager is a
            // ScenarioComparisonElementManager.
            get { return ((ScenarioComparisonElementManager)Project.ScenarioComparisonManager).InitiallySelectedComparisonId; }
            set { ((ScenarioComparisonElementManager)Project.ScenarioComparisonManager).InitiallySelectedComparisonId = value; }
        }

        public virtual string HelpID
        {
            get
            {
                return "9800"; // Default help ID. This should be modified in derived the classes.
            }
        }

        public TreeEditorModel TreeEditorModel
        {
            get
            {
                // Created on first read and cached, so every caller shares one instance.
                if (m_TreeEditorModel == null)
                {
                    m_TreeEditorModel = NewTreeEditorModel();
                }
                return m_TreeEditorModel;
            }
        }

        protected TreeEditorModel NewTreeEditorModel()
        {
            // Passes null as the name, with the same application model, manager, engine names and
            // project this model was given.
            return new TreeEditorModel(null, this.ApplicationModel,
                ScenarioComparisonManager, m_engineTypeNames, m_project);
        }


        private IDomainProject2 Project
        {
            get { return (IDomainProject2)m_project; }
        }

        private IScenarioComparisonManager ScenarioComparisonManager
        {
            get { return m_scenarioComparisonManager; }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return Project.DomainDataSet; }
        }

    }
}
