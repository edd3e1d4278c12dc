/*
 * Supplies the display values for a summary of an alternative-type comparison. The Current
 * properties read each compared scenario's present alternative id from the data set, and the
 * Result properties read the header stored by the comparison, so the two can be shown side by
 * side. A scenario that no longer exists gets the base class's deleted label.
 */
using Syrofen.Support.Support;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.Application
{
    public class AlternativeSummary : ComparisonSummaryBase
    {
        #region Fields

        private int alternativeTypeID;
        private IScenarioComparisonAlternativeTypeReader reader;

        #endregion

        #region Constructors

        public AlternativeSummary(IScenarioComparison comparison, IDomainDataSet domainDataSet, int alternativeTypeID) : base(comparison, domainDataSet)
        {
            this.alternativeTypeID = alternativeTypeID;
            // The reader is fetched once using the type id assigned on the line above, and every
            // Result property reads its header.
            this.reader = Comparison.ComparisonResultConnection.GetAlternativeTypeReader(AlternativeTypeID);
        }

        #endregion

        #region Summary Properties

        public string CurrentAlternative1
        {
            get { return AlternativeIdLabel(Comparison.ScenarioID1); }
        }

        public string CurrentAlternative2
        {
            get { return AlternativeIdLabel(Comparison.ScenarioID2); }
        }
        
        public string ResultAlternative1
        {
            get { return IdLabel(Reader.Header.AlternativeID1); }
        }

        public string ResultAlternative2
        {
            get { return IdLabel(Reader.Header.AlternativeID2); }
        }

        public int ResultFieldCount
        {
            get { return Reader.Header.FieldDifferentCount; }
        }

        public int ResultDomainElementCount
        {
            get { return Reader.Header.DomainElementDifferentCount; }
        }

        public double ResultComparisonTimeInSeconds
        {
            get { return Reader.Header.CompareTime.TotalSeconds; }
        }

        public string TimeStamp
        {
            // The "g" format gives the general date with short time in the current culture.
            get { return Reader.Header.TimeStamp.ToString("g"); }
        }

        #endregion

        /// <summary>
        /// An existing scenario is shown through the localized alternative-scenario label with the
        /// scenario's label inserted; a missing id falls back to the deleted label.
        /// </summary>
        protected override string ScenarioLabel(int elementId)
        {
            if (DomainDataSet.ScenarioManager.Exists(elementId))
            {
                IModelingElement scenario = DomainDataSet.ScenarioManager.Element(elementId);
                return TextManager.Current["hsc.info.AlternativeScenarioLabel", scenario.Label];
            }

            return DefaultDeletedLabel(elementId);
        }

        /// <summary>
        /// Checks existence first so that a deleted scenario yields the deleted label and is not
        /// dereferenced; otherwise it labels the alternative id the scenario currently uses for
        /// this type.
        /// </summary>
        private string AlternativeIdLabel(int scenarioID)
        {
            if (DomainDataSet.ScenarioManager.Exists(scenarioID))
            {
                IScenario scenario = DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
                return IdLabel(scenario.AlternativeID(AlternativeTypeID));
            }
            return DefaultDeletedLabel(scenarioID);
        }

        #region Properties

        private int AlternativeTypeID
        {
            get { return alternativeTypeID; }
        }

        private IScenarioComparisonAlternativeTypeReader Reader
        {
            get { return reader; }
        }
        
        #endregion
    }
}
