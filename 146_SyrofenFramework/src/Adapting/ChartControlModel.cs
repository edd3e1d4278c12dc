/*
 * Gives chart controls the scenario manager of the current project. The project is looked up again
 * on each access, not cached, so it follows project changes.
 */
using System.Windows.Forms;

using Syrofen.Framework.Library;
using Syrofen.Framework.Application;

using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    public class ChartControlModel
    {
        private IDomainApplicationModel m_domainApplicationModel;

        public ChartControlModel(IDomainApplicationModel domainApplicationModel)
        {
            m_domainApplicationModel = domainApplicationModel;
        }

        public IScenarioManager ScenarioManager
        {
            get
            {
                return (m_domainApplicationModel.ProjectManager.CurrentProject as IDomainProject).ScenarioManager;
            }
        }
    }
}
