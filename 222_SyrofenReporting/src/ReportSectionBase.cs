/*
 * Common root of report sections, holding the project, the scenario and the section type.
 * BeforeReadData and AfterReadData bracket reads: the first makes the section's scenario active
 * and remembers the previous one, and the second puts the previous one back.
 */
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;
using Syrofen.Support.Library;
using Syrofen.Framework.Adapting;

namespace Syrofen.Reporting
{
    public abstract class ReportSectionBase : IReportDefinitionSection
    {
        public ReportSectionBase(IDomainProject domainProject, int scenarioID, SectionType sectionType)
        {
            DomainProject = domainProject;
            ScenarioID = scenarioID;
            SectionType = sectionType;
        }

        public abstract string SectionTitle { get; }

        public SectionType SectionType { get; private set; }

        protected void BeforeReadData()
        {
            if (ScenarioID != 0)
            {
                ActiveScenarioID = DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID;
                DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID = ScenarioID;
            }
        }

        protected void AfterReadData()
        {
            // Nothing is restored when ScenarioID is 0, because BeforeReadData switched nothing,
            // or when the remembered scenario ID is 0.
            if (ActiveScenarioID != 0 && ScenarioID != 0)
            {
                DomainProject.DomainDataSet.ScenarioManager.ActiveScenarioID = ActiveScenarioID;
            }
        }

        protected int ScenarioID { get; private set; }

        protected IDomainProject DomainProject { get; private set; }

        private int ActiveScenarioID { get; set; }
    }
}
