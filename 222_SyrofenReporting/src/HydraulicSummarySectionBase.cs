/*
 * Base for hydraulic summary detail sections. A derived section adds calculation options, each
 * read from the options record the scenario uses for a named calculation engine, and the title
 * comes from a text resource.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.Framework.Support;
using Syrofen.Support.Units;

namespace Syrofen.Reporting
{
    public abstract class HydraulicSummarySectionBase : DetailsReportSectionBase
    {
        #region Constructors

        public HydraulicSummarySectionBase(IDomainProject domainProject, int scenarioID)
            : base(domainProject, scenarioID, SectionType.HydraulicSummary)
        {
        }

        #endregion

        #region Pseudo-Private Methods

        protected void AddHydraulicSummaryOption(IScenario scenario, String calculationEngineName, string fieldName)
        {
            // The scenario supplies the options record ID for the engine, and the engine's options
            // manager supplies the field by name. The pair is passed to AddSectionItem; the other
            // overload also passes a DateTimeType.
            int recordID = scenario.CalculationOptionsID(calculationEngineName);
            IField field = DomainProject.DomainDataSet.ScenarioManager.CalculationOptionsManager(calculationEngineName).CalculationOptionsField(fieldName);
            AddSectionItem(field, recordID);
        }

        protected void AddHydraulicSummaryOption(IScenario scenario, String calculationEngineName, string fieldName, DateTimeType dateTimeType)
        {
            int recordID = scenario.CalculationOptionsID(calculationEngineName);
            IField field = DomainProject.DomainDataSet.ScenarioManager.CalculationOptionsManager(calculationEngineName).CalculationOptionsField(fieldName);
            AddSectionItem(field, recordID, dateTimeType);
        }
        #endregion

        #region Private Properties

        public override string SectionTitle
        {
            get { return TextManager.Current["hr_Section_HydraulicSummary"]; }
        }

        #endregion
    }
}
