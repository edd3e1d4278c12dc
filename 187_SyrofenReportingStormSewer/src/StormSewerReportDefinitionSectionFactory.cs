/*
 * Supplies the storm sewer report sections for a scenario by overriding the section hooks of
 * ReportDefinitionSectionFactoryBase. The summary and network-inventory hooks build their own
 * section objects from the domain project. The inventory hooks ask the query application state for
 * a table model for the scenario and wrap it in a GenericCollectionReportSection with a localized
 * title. GetTimeStepIndex maps a time in seconds to its position among the engine's result time
 * steps.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Reporting.StormSewer
{
    public class StormSewerReportDefinitionSectionFactory
        : ReportDefinitionSectionFactoryBase
    {
        public StormSewerReportDefinitionSectionFactory(IDomainProject project, IQueryReportApplicationState queryReportApplicationState)
            : base(project, queryReportApplicationState)
        { }

        protected override int GetTimeStepIndex(int timeInSeconds, int scenarioID)
        {
            // Time steps come from the result connection of the engine named
            // "IxsalioProductEngine". The scenario summary section reads its calculation options
            // under that same engine name.
            double[] timeStepArray = DomainProject.DomainDataSet.NumericalEngine("IxsalioProductEngine").ResultDataConnection.TimeStepsInSeconds(scenarioID);
            for (int i = 0; i < timeStepArray.Length; i++)
            {
                // Each step is rounded with Convert.ToInt32 before an exact compare, so the first
                // step that rounds to the requested second wins. For steps {0, 900.4, 1800}, a
                // request for 900 returns 1.
                if (Convert.ToInt32(timeStepArray[i])==timeInSeconds)
                {
                    return i;
                }
            }
            // A time that matches no step falls back to index 0, the first step. With the steps
            // above, a request for 1799 returns 0, as does any request on an empty array.
            return 0;

        }

        protected override IReportDefinitionSection NewScenarioSummarySection(int scenarioID)
        {
            return new StormSewerScenarioSummarySection(DomainProject, scenarioID);
        }

        protected override IReportDefinitionSection NewHydraulicSummarySection(int scenarioID)
        {
            return new StormSewerHydraulicSummarySection(DomainProject, scenarioID);
        }
        protected override IReportDefinitionSection NewWaterQualitySummarySection(int scenarioID)
        {
            // Returns null where the other summary hooks return a section object.
            return null;
        }
        protected override IReportDefinitionSection NewNetworkInventorySection(int scenarioID)
        {
            return new StormSewerNetworkInventorySection(DomainProject, scenarioID, SectionType.StormSewerNetworkProperties);
        }
        protected override IReportDefinitionSection NewTransientNetworkInventorySection(int scenarioID)
        {
            return null;
        }

        /// <summary>
        /// The list holds at most one section and is empty when the pressure pipe model is too
        /// small.
        /// </summary>
        protected override System.Collections.Generic.IList<IReportDefinitionSection> NewPressurePipeInventorySection(int scenarioID)
        {
            System.Collections.Generic.IList<IReportDefinitionSection> sections = new System.Collections.Generic.List<IReportDefinitionSection>();

            AddPressurePipeTable(sections, scenarioID);

            return sections;
        }

        protected override System.Collections.Generic.IList<IReportDefinitionSection> NewConduitInventorySection(int scenarioID)
        {
            System.Collections.Generic.IList<IReportDefinitionSection> sections = new System.Collections.Generic.List<IReportDefinitionSection>();

            // The -1 passed as the shape argument differs from AddConduitTable, which passes the
            // numeric value of a ConduitShapeEnum.
            ITableEditorModel model = QueryApplicationState.QueryConduitInventory<ITableEditorModel>(scenarioID, -1);
            // A section is added only when the model holds more than one entry, so a model with
            // zero or one entry leaves the list empty. The lateral and pressure pipe tables below
            // use the same test.
            if (model.Count > 1)
            {
                GenericCollectionReportSection section = new GenericCollectionReportSection(DomainProject, scenarioID, model, TextManager.Current["ConduitPipeInventory"]);
                sections.Add(section);
            }

            return sections;
        }

        protected override System.Collections.Generic.IList<IReportDefinitionSection> NewLateralInventorySection(int scenarioID)
        {
            System.Collections.Generic.IList<IReportDefinitionSection> sections = new System.Collections.Generic.List<IReportDefinitionSection>();

            ITableEditorModel model = QueryApplicationState.QueryLateralInventory<ITableEditorModel>(scenarioID);
            if (model.Count > 1)
            {
                GenericCollectionReportSection section = new GenericCollectionReportSection(DomainProject, scenarioID, model, TextManager.Current["hr_LateralInventoryTitle"]);
                sections.Add(section);
            }
            return sections;
        }

        /// <summary>
        /// Queries the conduit inventory for a single shape. The title's text key is
        /// "hr_ConduitInventoryTitle_" followed by the enum member's name.
        /// </summary>
        private void AddConduitTable(System.Collections.Generic.IList<IReportDefinitionSection> sections, int scenarioID, ConduitShapeEnum shape)
        {
            ITableEditorModel model = QueryApplicationState.QueryConduitInventory<ITableEditorModel>(scenarioID, (int)shape);
            if (model.Count > 1)
            {
                GenericCollectionReportSection section = new GenericCollectionReportSection(DomainProject, scenarioID, model, TextManager.Current["hr_ConduitInventoryTitle_" + shape.ToString()]);
                sections.Add(section);
            }
        }
        private void AddPressurePipeTable(System.Collections.Generic.IList<IReportDefinitionSection> sections, int scenarioID)
        {
            ITableEditorModel model = QueryApplicationState.QueryPressurePipeInventory<ITableEditorModel>(scenarioID);
            if (model.Count > 1)
            {
                GenericCollectionReportSection section = new GenericCollectionReportSection(DomainProject, scenarioID, model, TextManager.Current["hr_PressurePipeInventoryTitle"]);
                sections.Add(section);
            }
        }
    }
}
