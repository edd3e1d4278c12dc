/*
 * Abstract factory for report sections: each derived class builds the project properties, scenario
 * summary, network inventory and element details sections from loosely typed arguments whose
 * meaning it defines. The network inventory yields a collection of sections rather than a single
 * one. The domain application model given to the constructor is kept for those subclasses.
 */
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
    public abstract class ReportSectionFactoryBase
    {
        public abstract IReportSection NewProjectPropertiesSection(params object[] args);
        public abstract IReportSection NewScenarioSummarySection(params object[] args);
        public abstract ReportSectionCollection NewNetworkInventorysection(params object[] args);
        public abstract IReportSection NewElementDetailsSection(params object[] args);

        public ReportSectionFactoryBase(IDomainApplicationModel domainApplicationModel)
        {
            m_domainApplicationModel = domainApplicationModel;
        }

        protected IDomainApplicationModel DomainApplicationModel
        {
            get { return m_domainApplicationModel; }
        }

        private IDomainApplicationModel m_domainApplicationModel;
    }
}
