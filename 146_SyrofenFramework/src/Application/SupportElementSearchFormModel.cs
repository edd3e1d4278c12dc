/*
 * Search form model that keeps the base form's behaviour and only changes the search object it
 * builds, passing the project's data set and the allowed element type IDs to a
 * SupportElementSearch.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Application
{
    public class SupportElementSearchFormModel : DomainElementSearchFormModel
    {
        public SupportElementSearchFormModel(HmIDCollection validDomainElementTypeIds)
            : base(validDomainElementTypeIds)
        {
        }

        public SupportElementSearchFormModel(HmIDCollection validDomainElementTypeIds, IDomainProject domainProject)
            : base(validDomainElementTypeIds, domainProject)
        {
        }

        protected override IDomainElementSearch NewDomainElementSearch()
        {
            // The `as` cast passes null if the data set does not implement IDomainDataSetSearch.
            return new SupportElementSearch(DomainProject.DomainDataSet as IDomainDataSetSearch, ValidElementTypeIds);
        }
    }
}
