/*
 * Supplies the display values for a calculation-options comparison summary of one numerical engine
 * type. The Current properties read the calculation options each compared scenario uses now, and
 * the Result properties read the header stored with the comparison. A scenario that no longer
 * exists gets the deleted label from the base class.
 */
using Syrofen.Support.Support;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.Application
{
    public class CalculationOptionsSummary : ComparisonSummaryBase
    {
        #region Fields

        private string numericalEngineTypeName;
        private IScenarioComparisonCalculationOptionsReader reader;

        #endregion

        #region Constructors

        public CalculationOptionsSummary(IScenarioComparison comparison, IDomainDataSet domainDataSet, string numericalEngineTypeName) : base(comparison, domainDataSet)
        {
            this.numericalEngineTypeName = numericalEngineTypeName;
            // Uses the engine type name assigned just above; the reader is fetched once and serves
            // every Result property.
            this.reader = Comparison.ComparisonResultConnection.GetCalculationOptionsReader(NumericalEngineTypeName);
        }

        #endregion

        #region Summary Properties

        public string CurrentCalculationOptions1 
        {
            get { return CalcOptionsIdLabel(Comparison.ScenarioID1); }
        }

        public string CurrentCalculationOptions2 
        {
            get { return CalcOptionsIdLabel(Comparison.ScenarioID2); }
        }

        public string ResultCalculationOptions1 
        {
            get { return IdLabel(Reader.Header.CalculationOptionsID1); }
        }

        public string ResultCalculationOptions2 
        {
            get { return IdLabel(Reader.Header.CalculationOptionsID2); }
        }

        public int ResultFieldCount 
        {
            get { return Reader.Header.FieldDifferentCount; }
        }

        public string TimeStamp 
        {
            // Formats with the general short date and time pattern of the current culture.
            get { return Reader.Header.TimeStamp.ToString("g"); }
        }

        #endregion

        /// <summary>
        /// An existing scenario is shown through the localized calculation-options scenario label
        /// with its label inserted; a missing id falls back to the deleted label.
        /// </summary>
        protected override string ScenarioLabel(int elementId)
        {
            if (DomainDataSet.ScenarioManager.Exists(elementId))
            {
                IModelingElement scenario = DomainDataSet.ScenarioManager.Element(elementId);
                return TextManager.Current["hsc.info.CalculationOptionsScenarioLabel", scenario.Label];
            }

            return DefaultDeletedLabel(elementId);
        }

        /// <summary>
        /// Existence is checked first so that a deleted scenario yields the deleted label;
        /// otherwise the scenario's calculation options id for this engine type is labelled.
        /// </summary>
        private string CalcOptionsIdLabel(int scenarioID)
        {
            if (DomainDataSet.ScenarioManager.Exists(scenarioID))
            {
                IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
                return IdLabel(scenario.CalculationOptionsID(NumericalEngineTypeName));
            }
            return DefaultDeletedLabel(scenarioID);
        }

        #region Properties

        private string NumericalEngineTypeName
        {
            get { return numericalEngineTypeName; }
        }

        private IScenarioComparisonCalculationOptionsReader Reader
        {
            get { return reader; }
        }
        
        #endregion
    }
}
