using Syrofen.Support.Support;
using Syrofen.Support.Plugin.ApplicationHost;
using Syrofen.Support.Users;
using Syrofen.Support.Plugin.PluginSupport;
using Syrofen.Support.User;
using Syrofen.Support.User.SerializableRecords;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support.User;
using Syrofen.Framework.Manager;
using Syrofen.Framework.About;
using Syrofen.Framework.FileApplication;
using Syrofen.Framework.Plugin.ApplicationHost;
using Syrofen.Framework.Plugin.PluginSupport;
using Syrofen.Framework.Plugin.PluginMigration;
using Syrofen.Framework.Application;
using Syrofen.Framework.Application.Template;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.ReportDefinition;
using Syrofen.Framework.Datatypes;
using Syrofen.Framework.Plugin.PluginMigration.Project;
using Syrofen.Support.Units;
using Syrofen.Support.GeneralPurposeDataControls;
using Syrofen.Framework.Support.ExtendedArgumentParser;
using Syrofen.Framework.Support.ReportLayout;
using Syrofen.Support.Library;
using Syrofen.Domain.Control;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support.Metadata;

namespace Syrofen.Reporting
{
    /// <summary>
    /// Root of all report sections. It holds the project and scenario and switches the active
    /// scenario around data reads.
    /// </summary>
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

        /// <summary>
        /// A ScenarioID of 0 means data is read under whichever scenario is active, so nothing is
        /// switched or saved. Calls must be paired with AfterReadData, placed in a finally.
        /// </summary>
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
            // Zero in either ID means nothing was switched, so the active scenario is left alone.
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
