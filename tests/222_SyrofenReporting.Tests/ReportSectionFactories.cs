/*
 * Supplies the two section factories that the report tests pass to the report builder and editor.
 * ModelSectionFactory answers every time with step index 0 and builds only the scenario summary,
 * as a ModelScenarioSummarySection. Every other section it is asked for comes back as null or as
 * an empty list. DrawingSectionFactory likewise returns null for any map view section.
 */
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Reporting.Presentation.XtraReports.Reports;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.Tests
{
    /// <summary>
    /// The product's part of the report definition's section factory, as a product without
    /// results (one time step) and with no product-specific inventories gives it.
    /// </summary>
    internal sealed class ModelSectionFactory : ReportDefinitionSectionFactoryBase
    {
        public ModelSectionFactory(IDomainProject project, IQueryReportApplicationState state)
            : base(project, state)
        {
        }

        protected override int GetTimeStepIndex(int timeInSeconds, int scenarioID)
        {
            return 0;
        }

        protected override IReportDefinitionSection NewScenarioSummarySection(int scenarioID)
        {
            return new ModelScenarioSummarySection(DomainProject, scenarioID);
        }

        /// <summary>
        /// These overrides give null for single sections and an empty list for inventories; the
        /// list-returning ones never give null.
        /// </summary>
        protected override IReportDefinitionSection NewHydraulicSummarySection(int scenarioID) { return null; }
        protected override IReportDefinitionSection NewWaterQualitySummarySection(int scenarioID) { return null; }
        protected override IReportDefinitionSection NewNetworkInventorySection(int scenarioID) { return null; }
        protected override IReportDefinitionSection NewTransientNetworkInventorySection(int scenarioID) { return null; }
        protected override IList<IReportDefinitionSection> NewPressurePipeInventorySection(int scenarioID) { return new List<IReportDefinitionSection>(); }
        protected override IList<IReportDefinitionSection> NewConduitInventorySection(int scenarioID) { return new List<IReportDefinitionSection>(); }
        protected override IList<IReportDefinitionSection> NewLateralInventorySection(int scenarioID) { return new List<IReportDefinitionSection>(); }
    }

    /// <summary>
    /// The scenario's ID, label and notes.
    /// </summary>
    internal sealed class ModelScenarioSummarySection : ScenarioSummarySectionBase
    {
        public ModelScenarioSummarySection(IDomainProject project, int scenarioID)
            : base(project, scenarioID)
        {
        }

        protected override void InitializeSectionItemsImpl()
        {
            // The scenario is looked up by ScenarioID. The three items take their captions from
            // TextManager's keys and are added in the order ID, label, notes.
            IModelingElement scenario = DomainProject.DomainDataSet.ScenarioManager.Element(ScenarioID);
            AddSectionItem(TextManager.Current["hr_ID"], scenario.Id.ToString());
            AddSectionItem(TextManager.Current["hr_Label"], scenario.Label);
            AddSectionItem(TextManager.Current["hr_Notes"], scenario.Notes);
        }
    }

    /// <summary>
    /// The drawing's part of the XtraReports section factory: this model has no named views.
    /// </summary>
    internal sealed class DrawingSectionFactory : XRReportSectionFactoryBase
    {
        public DrawingSectionFactory(IApplicationModel applicationModel)
            : base(applicationModel)
        {
        }

        /// <summary>
        /// No map view section is built; every request for one returns null.
        /// </summary>
        protected override IReportSection NewMapViewSection(IReportGenerator generator, IReportDefinitionSection sectionDefinition)
        {
            return null;
        }
    }
}
