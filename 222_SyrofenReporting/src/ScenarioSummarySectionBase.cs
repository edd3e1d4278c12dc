using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Reporting
{
    /// <summary>
    /// Details section under the scenario summary title. Subclasses list the scenario's own
    /// fields, the alternatives it uses and its calculation options, in the order they add them.
    /// </summary>
    public abstract class ScenarioSummarySectionBase : DetailsReportSectionBase
    {
        public ScenarioSummarySectionBase(IDomainProject domainProject, int scenarioID)
            : base(domainProject, scenarioID, SectionType.ScenarioSummary)
        {
        }

        public override string SectionTitle
        {
            get { return TextManager.Current["hr_Section_ScenarioSummary"]; }
        }

        /// <summary>
        /// Adds the label of the alternative of the named type that the scenario uses.
        /// </summary>
        protected void AddAlternative(IScenario scenario, string label, string alternativeTypeName)
        {
            AddSectionItem(label, DomainProject.DomainDataSet.AlternativeManager(alternativeTypeName), scenario.AlternativeID(alternativeTypeName));
        }

        /// <summary>
        /// Adds the label of the calculation options the scenario uses for the named engine.
        /// </summary>
        protected void AddCalculationOptions(IScenario scenario, string label, string numericalEngineTypeName)
        {
            AddSectionItem(label, DomainProject.DomainDataSet.ScenarioManager.CalculationOptionsManager(numericalEngineTypeName), scenario.CalculationOptionsID(numericalEngineTypeName));
        }
    }
}
