/*
 * Fills a scenario summary section with captioned text items. The items start with the scenario
 * element's ID, label and notes. Each alternative type the scenario uses follows, given by a fixed
 * key string, and then the calculation options for one numerical engine. Captions are looked up
 * through TextManager.Current, and the items are added in the order of the calls.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain;

namespace Syrofen.Reporting.StormSewer
{
    public class StormSewerScenarioSummarySection : ScenarioSummarySectionBase
    {
        public StormSewerScenarioSummarySection(IDomainProject domainProject, int scenarioID)
            :base(domainProject, scenarioID)
        { }

        protected override void InitializeSectionItemsImpl()
        {

            IModelingElement element = DomainProject.DomainDataSet.ScenarioManager.Element(ScenarioID);
            // The ID is formatted with the invariant culture, so its text does not follow the
            // user's locale.
            AddSectionItem(TextManager.Current["hr_ID"],element.Id.ToString(System.Globalization.CultureInfo.InvariantCulture));
            AddSectionItem(TextManager.Current["hr_Label"], element.Label);
            AddSectionItem(TextManager.Current["hr_Notes"], element.Notes);
            // The "as" cast gives null when the element is not an IScenario. That value is passed
            // unchanged to every AddAlternative and AddCalculationOptions call below.
            IScenario scenario = element as IScenario;

            // Each call pairs a localized caption with the key string that names an alternative
            // type on the scenario.
            AddAlternative(scenario, TextManager.Current["hr_SS_ActiveTopology"], "HMIActiveTopology");
            AddAlternative(scenario, TextManager.Current["hr_SS_UserDataExtensions"], "HMIUserDefinedExtensions");
            AddAlternative(scenario, TextManager.Current["hr_SS_Physical"], "Physical");
            AddAlternative(scenario, TextManager.Current["hh_SS_BoundaryCondition"], "BoundaryCondition");
            AddAlternative(scenario, TextManager.Current["hr_SS_InitialSettings"], "InitialSettings");
            AddAlternative(scenario, TextManager.Current["hr_SS_Hydrologic"], "Hydrologic");
            AddAlternative(scenario, TextManager.Current["hr_SS_Output"], "Output");
            AddAlternative(scenario, TextManager.Current["hr_SS_InfiltrationAndInflow"], "InfiltrationAndInflow");
            AddAlternative(scenario, TextManager.Current["hr_SS_RainfallRunoff"], "RainfallRunoff");
            AddAlternative(scenario, TextManager.Current["hr_SS_WaterQuality"], "WaterQuality");
            AddAlternative(scenario, TextManager.Current["hr_SS_SanitaryLoading"], "SanitaryLoading");
            AddAlternative(scenario, TextManager.Current["hh_SS_Headloss"], "Headloss");
            AddAlternative(scenario, TextManager.Current["hr_SS_Operational"], "Operational");
            AddAlternative(scenario, TextManager.Current["hh_SS_Design"], "Design");
            AddAlternative(scenario, TextManager.Current["hh_SS_SystemFlows"], "SystemFlows");
            AddAlternative(scenario, TextManager.Current["hr_SS_SCADA"], "Scada");
            
            // The options are read under "IxsalioProductEngine". The factory's GetTimeStepIndex
            // reads result time steps from the engine of that same name.
            AddCalculationOptions(scenario, TextManager.Current["hr_SS_IxsalioProductOpts"], "IxsalioProductEngine");
        }
    }
}
